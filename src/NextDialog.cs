/*
 * The post-game dialog. Start decides whether the result announcement stays marked as unopened.
 * Retry reloads the game scene directly. The other navigation buttons fade in _FadeOutObject and
 * call their callback when the fade finishes. Clicking the fence hides the dialog.
 */
using UnityEngine;
using TeldaDor;

public class NextDialog : MonoBehaviour {

	public DRAVOVIA.Game.UI.Nomal.PopUp_Result_Offline _PopUp_Result_Offline;
	public GameObject _FadeOutObject;

	/// <summary>
	/// IsResultAnnounceNotOpen is left as it was only when _PopUp_Result_Offline is set, the game
	/// has one player, and PlayerPrefs has no OpenResultAnnounce. That visit stores 1 there, so
	/// every later visit and every other case sets the flag false.
	/// </summary>
	void Start() {
		if (_PopUp_Result_Offline != null && GM.GJ.PlayerCount == 1 )
		{
			if (PlayerPrefs.GetInt ("OpenResultAnnounce", 0) == 0) {
				PlayerPrefs.SetInt ("OpenResultAnnounce", 1);
			} else {
				GM.DBM.IsResultAnnounceNotOpen = false;
			}
		} else {
			GM.DBM.IsResultAnnounceNotOpen = false;
		}



	}
		
	public void OnFenceClicked() {
		gameObject.SetActive( false );
	}

	public void Show() {
		gameObject.SetActive( true );
	}

	public void OnRetryButtonClicked() {
		GM.PM.LoadScene( GM.DBM.gameInfo.sceneName.ToString(), false );
	}

	public void OnGoToGameSelectButtonClicked() {
		StartFadeOut( GM.PM.JumpBack2GameSelect );
	}

	public void OnGoToPlayerSelectButtonClicked() {
		StartFadeOut( GM.PM.JumpBack2PlayerSelect );
	}

	public void OnGoToTopButtonClicked() { 
		StartFadeOut( GM.PM.JumpBack2Top );
	}

	public void OnGoToMyPageButtonClicked() {
		StartFadeOut( GM.PM.JumpBack2PlayerData );
	}

	public void OnGoToSettingButtonClicked() {
		StartFadeOut( GM.PM.JumpBack2Setting );
	}

	/// <summary>
	/// Ends the current game before fading; a logged-in user goes to the Online scene, anyone else
	/// back to the top.
	/// </summary>
	public void OnOnlineClick() {
		GM.GJ.QuitGame ();
		if (GM.DBM.Logined) {
			StartFadeOut (JumpOnlineScene);
		} else {
			StartFadeOut(GM.PM.JumpBack2Top);
		}
	}

	void JumpOnlineScene () {
		PrefsUtil.ShowOnlineSplash = PrefsUtil.IsOpeningOpened;
		GM.PM.LoadScene (Conster.SceneName.Online, false);
	}

	public void StartFadeOut( EventDelegate.Callback del ) {
		TweenAlpha tween_alpha = TweenAlpha.Begin(_FadeOutObject, 0.5f, 1f, 0);
		tween_alpha.SetOnFinished( del );
	}
}
