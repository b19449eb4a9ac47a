/*
 * Confirm dialog. Yes stops BGM, hides itself, calls StopGame and QuitGame, then
 * JumpBack2GameSelect. No calls DismissInBack.
 */
using UnityEngine;
using DRAVOVIA;
using TeldaDor;

public class BackToGameSelectDialog : Dialog<BackToGameSelectDialog> {

	public void OnYesButtonClicked() {
        GM.Sound.StopBGM();
				gameObject.SetActive(false);
        GM.DBM.StopGame();
        GM.GJ.QuitGame();
        GM.PM.JumpBack2GameSelect();
	}

	public void OnNoButtonClicked() {
		DismissInBack();
	}
}
