/*
 * Confirm dialog. Yes hides itself, then calls StopGame, StopBGM, QuitGame and JumpBack2Top in
 * that order. No calls DismissInBack.
 */
using UnityEngine;
using DRAVOVIA;
using TeldaDor;

public class BackToTopDialog : Dialog<BackToTopDialog> {
  
	public void OnYesButtonClicked() {
    gameObject.SetActive (false);

    GM.DBM.StopGame();
    GM.Sound.StopBGM();
    GM.GJ.QuitGame();
    GM.PM.JumpBack2Top();
	}
  


	public void OnNoButtonClicked() {
		DismissInBack();
	}
}
