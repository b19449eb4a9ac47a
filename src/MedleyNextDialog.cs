/*
 * Choice dialog shown after a medley. Every button first calls MedleyManager.Init. Retry and
 * player select also call ResetFirstGame and set IsMatchMod to true. Retry loads the MedleyCork
 * scene at once without calling QuitGame. Every other button calls QuitGame and passes a GM.PM
 * jump method to StartFadeOut, which runs it when the 0.5-second alpha tween on _FadeOutObject
 * ends. OnFenceClicked just hides the dialog.
 */
using UnityEngine;

public class MedleyNextDialog : MonoBehaviour {

  public GameObject _FadeOutObject;

  public void OnFenceClicked(){
    gameObject.SetActive(false);
  }

  public void Show(){
    gameObject.SetActive(true);
  }

  public void OnRetryButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    MonoSingleton<MedleyManager>.instance.ResetFirstGame();
    TeldaDor.GM.GJ.IsMatchMod = true;
    TeldaDor.GM.PM.LoadScene(Conster.SceneName.MedleyCork,false);
  }

  public void OnGoToGameSelectButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    TeldaDor.GM.GJ.QuitGame();
    StartFadeOut(TeldaDor.GM.PM.JumpBack2GameSelect);
  }

  public void OnGoToPlayerSelectButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    MonoSingleton<MedleyManager>.instance.ResetFirstGame();
    TeldaDor.GM.GJ.QuitGame();
    TeldaDor.GM.GJ.IsMatchMod = true;
    StartFadeOut(TeldaDor.GM.PM.JumpBack2PlayerSelect);
  }

  public void OnGoToTopButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    TeldaDor.GM.GJ.QuitGame();
    StartFadeOut(TeldaDor.GM.PM.JumpBack2Top);
  }
  public void OnGoToMyPageButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    TeldaDor.GM.GJ.QuitGame();
    StartFadeOut(TeldaDor.GM.PM.JumpBack2PlayerData);
  }
  public void OnGoToSettingButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    TeldaDor.GM.GJ.QuitGame();
    StartFadeOut(TeldaDor.GM.PM.JumpBack2Setting);
  }

  /// <summary>
  /// The jump method is attached as the finish callback of the tween that TweenAlpha.Begin returns.
  /// </summary>
  public void StartFadeOut(EventDelegate.Callback del){
    TweenAlpha tw = TweenAlpha.Begin(_FadeOutObject, 0.5f, 1f,0f);
    tw.SetOnFinished(del);

  }
}
