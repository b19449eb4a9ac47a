/*
 * Confirm dialog. Yes hides itself and plays UIManager's exit animation toward MyPage. No calls
 * DismissInBack.
 */
using UnityEngine;
using DRAVOVIA;

public class BackToMyPageDialog : Dialog<BackToMyPageDialog> {
	public void OnYesButtonClicked() {
    gameObject.SetActive(false);
    MonoSingleton<UIManager>.instance.PlayExitAnimation (CommonConstants.SceneName.MyPage);
	}

	public void OnNoButtonClicked() {
		DismissInBack();
	}
}
