/*
 * Confirms a restart: Yes reloads the current scene, and No just closes the dialog.
 */
using UnityEngine;

using TeldaDor;

public class ResetGameDialog : Dialog<ResetGameDialog> {

	public void OnYesButtonClicked() {
		GM.PM.LoadScene(GM.PM.CurrentSceneName, false);
	}

	public void OnNoButtonClicked() {
		DismissInBack();
	}

}
