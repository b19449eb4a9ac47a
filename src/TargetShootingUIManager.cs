/*
 * Handles leaving the target-setting screen. Both buttons store the scene to load, then play the
 * panel's frame-out and a fade-out. When the fade ends, the BGM stops and the stored scene loads.
 */
using TeldaDor;
using TeldaDor.NGUI;

public class TargetShootingUIManager : UIManager
{

    private static TargetShootingUIManager sInstance;
    private string mLoadLevelName;

    public override void OnInitialize()
    {
        
        base.OnInitialize();
        // GetInstance reads the singleton's instance, not this field.
        sInstance = this;

    }

    public static TargetShootingUIManager GetInstance
    {
        get 
        {
            // Through the singleton, which finds this scene's manager and runs its OnInitialize.
            return instance as TargetShootingUIManager;
        }
    }


    public void OnGameStartButtonClicked()
    {
        PlayExitAnimation();
        GM.Sound.PlaySE( SE.Channel.GAME_START_BUTTON ,true );
        // This is read only when FadeOutAnimationFinished runs, so it is already set by then.
        mLoadLevelName = GM.DBM.gameInfo.sceneName.ToString();
    }


    public override void OnBackButtonClicked()
    {
        mLoadLevelName = CommonConstants.SceneName.PlayerSelect.ToString();
        this.PlayExitAnimation();
    }

    private void PlayExitAnimation()
    {
        GetComponentInChildren<Panel_TargetSet>().PlayFrameOutAnimation();
        MonoSingleton<FadeOutContainer>.instance.StartFadeOut(new EventDelegate.Callback(FadeOutAnimationFinished));
    }
    
    
    void FadeOutAnimationFinished()
    {
        GM.Sound.StopBGM();
        GM.PM.LoadScene(mLoadLevelName, false);
    }
}
