/*
 * Drives a dialog shown after an animal game. Show and OnFenceClicked only switch its own
 * GameObject on and off. Each navigation button resets the MedleyManager singleton and calls
 * GM.GJ.QuitGame. It then hands a GM.PM jump method to StartFadeOut, which runs that method only
 * when a 0.5-second alpha tween on _FadeOutObject finishes. Retry is different: it calls
 * RetryAnimalGame and loads the battle-ready scene at once, with no fade.
 */
using UnityEngine;
using TeldaDor;

public class AnimalNextDialog : MonoBehaviour {
  public GameObject _FadeOutObject;

  public void OnFenceClicked(){
    gameObject.SetActive(false);
  }

  public void Show(){
    gameObject.SetActive(true);
  }

  public void OnRetryButtonClicked(){
    GM.GJ.RetryAnimalGame();
    MonoSingleton<MedleyManager>.instance.Init();
    GM.PM.LoadScene(Conster.SceneName.AnimalButtleReady,false);
  }

  public void OnGoToGameSelectButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    GM.GJ.QuitGame();
    StartFadeOut(GM.PM.JumpBack2GameSelect);
  }

  public void OnGoToAnimalSelectButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    GM.GJ.QuitGame();
    StartFadeOut(GM.PM.JumpBack2AnimalSelect);
  }

  public void OnGoToTopButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    GM.GJ.QuitGame();
    StartFadeOut(GM.PM.JumpBack2Top);
  }
  public void OnGoToMyPageButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    GM.GJ.QuitGame();
    StartFadeOut(GM.PM.JumpBack2PlayerData);
  }
  public void OnGoToSettingButtonClicked(){
    
    MonoSingleton<MedleyManager>.instance.Init();
    GM.GJ.QuitGame();
    StartFadeOut(GM.PM.JumpBack2Setting);
  }

  /// <summary>
  /// The callback is attached to the tween that TweenAlpha.Begin returns, so the jump waits for the
  /// 0.5-second tween to end.
  /// </summary>
  public void StartFadeOut(EventDelegate.Callback del){
    TweenAlpha tw = TweenAlpha.Begin(_FadeOutObject, 0.5f, 1f,0f);
    tw.SetOnFinished(del);

  }
}
