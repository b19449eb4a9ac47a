/*
 * Post-game menu. Each navigation button first calls GM.GJ.QuitGame, then fades _FadeOutObject's
 * alpha from 1 to 0 over half a second, and runs the chosen scene jump once the tween finishes.
 * Retry restarts the game without fading. The online button loads the Online scene only when
 * GM.DBM.Logined is true, and otherwise jumps to the top.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.NET;

namespace DRAVOVIA.Game.UI.Nomal
{
	public class DialogNext_Result : AirPanel
	{

		public PopUp_Result _PopUp_Result;
		public GameObject _FadeOutObject;

		void Start ()
		{
			// On the first single-player run with _PopUp_Result assigned, the OpenResultAnnounce
			// pref is set to 1, so this branch is taken once per install. Every other case sets
			// IsResultAnnounceNotOpen to false.
			if (_PopUp_Result != null && GM.GJ.PlayerCount == 1 && PlayerPrefs.GetInt ("OpenResultAnnounce", 0) == 0) {
				PlayerPrefs.SetInt ("OpenResultAnnounce", 1);
			} else {
				GM.DBM.IsResultAnnounceNotOpen = false;
			}
		}

		public void OnRetryButtonClicked ()
		{
			GM.GJ.RestartGame ();
		}

        public void OnGoToGameSelectButtonClicked()
        {
            GM.GJ.QuitGame();

            StartFadeOut(GM.PM.JumpBack2GameSelect);
        }

        public void OnGoToPlayerSelectButtonClicked()
        {
            GM.GJ.QuitGame();
            StartFadeOut(GM.PM.JumpBack2PlayerSelect);
        }

        public void OnGoToTopButtonClicked()
        {
            GM.GJ.QuitGame();
            StartFadeOut(GM.PM.JumpBack2Top);
        }

        public void OnGoToMyPageButtonClicked()
        {
            GM.GJ.QuitGame();
            StartFadeOut(GM.PM.JumpBack2PlayerData);
        }

        public void OnGoToSettingButtonClicked()
        {
            GM.GJ.QuitGame();
            StartFadeOut(GM.PM.JumpBack2Setting);
        }

        public void OnOnlineClick()
        {
            GM.GJ.QuitGame();
            if (GM.DBM.Logined)
                StartFadeOut(JumpOnlineScene);
            else
                StartFadeOut(GM.PM.JumpBack2Top);
        }


        void JumpOnlineScene()
        {
            // ShowOnlineSplash is copied from IsOpeningOpened before the scene loads, so the
            // Online scene sees the value already set.
            PrefsUtil.ShowOnlineSplash = PrefsUtil.IsOpeningOpened;
            GM.PM.LoadScene(Conster.SceneName.Online, false);
        }

        public void StartFadeOut(EventDelegate.Callback del)
        {
            TweenAlpha twAlpha = TweenAlpha.Begin(_FadeOutObject, 0.5f, 1f, 0f);
            twAlpha.SetOnFinished(del);
        }
    }
}
