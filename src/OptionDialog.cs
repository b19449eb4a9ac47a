/*
 * An in-game options menu that hides itself on Start. Most buttons tap the LED controller, play
 * the option sound, ask UIManager to open the matching dialog, then hide this menu. The
 * player-change button skips the LED tap and calls DartsManager directly.
 */
using UnityEngine;
using TeldaDor;

public class OptionDialog : MonoSingleton<OptionDialog> {

	#region MonoBehaviour methods
	/// <summary>
	/// The object must be active when the scene starts for this Start to run and hide it; Show and
	/// Dismiss only toggle activity after that.
	/// </summary>
	void Start() {
		gameObject.SetActive( false );
	}
	#endregion

	public void Show() {
		gameObject.SetActive( true );
	}

	public void Dismiss() {
		gameObject.SetActive( false );
	}

	public void OnRoundReverseButtonClicked() {
		GM.LEDController.OptionTap ();
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		UIManager.instance.ShowRoundReverseDialog();
		// The next dialog is requested before this menu deactivates, so the two changes happen in
		// the same click.
		Dismiss();
	}

	public void OnRestartGameButtonClicked() {
		GM.LEDController.OptionTap ();
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		UIManager.instance.ShowResetGameDialog();
		Dismiss();
	}

	public void OnGameSelectButtonClicked() {
		GM.LEDController.OptionTap ();
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		UIManager.instance.ShowBackToGameSelectDialog();
		Dismiss();
	}

	public void OnTopButtonClicked() {
		GM.LEDController.OptionTap ();
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		UIManager.instance.ShowBackToTopDialog();
		Dismiss();
	}

	public void OnHowToPlayButtonClicked() {
		GM.LEDController.OptionTap ();
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		UIManager.instance.ShowHowToPlayDialog();
		Dismiss();
	}

	public void OnSNSButtonClicked() {
		GM.LEDController.OptionTap ();
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		UIManager.instance.ShowSNSDialog();
		Dismiss();
	}

	public void OnConnectToJaldaNixButtonClicked() {
	}

	public void OnPlayerChangeButtonClicked() {
		GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true );
		DartsManager.instance.ChangePlayer();
		Dismiss();
	}
}
