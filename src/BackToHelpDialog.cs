/*
 * Confirm dialog. Yes hides itself and plays UIManager's exit animation toward Help. No calls
 * DismissInBack.
 */
using UnityEngine;
using DRAVOVIA;

public class BackToHelpDialog : Dialog<BackToHelpDialog> {
	public void OnYesButtonClicked() {
		gameObject.SetActive(false);
    MonoSingleton<UIManager>.instance.PlayExitAnimation (CommonConstants.SceneName.Help);
	}

	public void OnNoButtonClicked() {
		DismissInBack();
	}
}
