/*
 * Drives the animal game's result dialog, whose buttons restart or end the game and leave the
 * scene. Each handler first calls GM.GJ to retry or quit, then starts a half-second fade and jumps
 * to the chosen screen only when the fade finishes. On start, a single-player game with a result
 * popup sets a stored first-time flag; every other case clears GM.DBM's IsResultAnnounceNotOpen.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI.Nomal
{
    public class AnimalDialog_Next : TeldaDor.AirPanel
    {
        public PopUp_Result _PopUp_Result;

        public GameObject _FadeOutObject;

        #region Unity function

        private void Start()
        {
            // OpenResultAnnounce moves from 0 to 1 only on this branch, so it runs once while the
            // stored preference lasts; later opens, several players or a missing popup take the
            // else path.
            if (_PopUp_Result != null && TeldaDor.GM.GJ.PlayerCount == 1 && PlayerPrefs.GetInt("OpenResultAnnounce", 0) == 0)
            {
                PlayerPrefs.SetInt("OpenResultAnnounce", 1);
            }else
            {
                TeldaDor.GM.DBM.IsResultAnnounceNotOpen = false;
            }
        }
        #endregion
        #region ButtonEvent
        public void OnRetryButtonClicked()
        {
            TeldaDor.GM.GJ.RetryAnimalGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2PlayerSelect));
        }

        public void OnGoToGameSelectButtonClicked()
        {
            TeldaDor.GM.GJ.QuitGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2GameSelect));
        }
        public void OnGoToAnimalSelectButtonClicked()
        {
            TeldaDor.GM.GJ.QuitGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2AnimalSelect));
        }
        public void OnGoToPlayerSelectButtonClicked()
        {
            TeldaDor.GM.GJ.QuitGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2PlayerSelect));
        }
        public void OnGoToTopButtonClicked()
        {
            TeldaDor.GM.GJ.QuitGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2Top));
        }

        public void OnGoToMyPageButtonClicked()
        {
            TeldaDor.GM.GJ.QuitGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2PlayerData));
        }

        public void OnGoToSettingButtonClicked()
        {
            TeldaDor.GM.GJ.QuitGame();
            StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2Setting));
        }

        public void OnOnlineClick()
        {
            TeldaDor.GM.GJ.QuitGame();
            // A player who is not logged in goes to the player data screen instead of the online
            // scene.
            if (TeldaDor.GM.DBM.Logined)
            {
                StartFadeOut(new EventDelegate.Callback(JumpOnlineScene));
            }
            else
            {
                StartFadeOut(new EventDelegate.Callback(TeldaDor.GM.PM.JumpBack2PlayerData));
            }

        }
        private void JumpOnlineScene()
        {
            PrefsUtil.ShowOnlineSplash = PrefsUtil.IsOpeningOpened;
            TeldaDor.GM.PM.LoadScene(Conster.SceneName.Online, true);
        }


        public void StartFadeOut(EventDelegate.Callback del)
        {
            // Tweens _FadeOutObject's alpha to 1 over 0.5 seconds; the callback runs only when the
            // tween finishes, so the scene jump waits for the fade.
            TweenAlpha alphaTween = TweenAlpha.Begin(_FadeOutObject, 0.5f, 1, 0);
            alphaTween.SetOnFinished(del);
        }
        #endregion


    }
}
