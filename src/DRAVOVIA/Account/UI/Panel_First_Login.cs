/*
 * Runs the start screen, showing the tutorial slides over a background whose colour cycles. On the
 * first launch it stays on this screen. On later launches it goes straight to registration if the
 * AutoRegister flag is set, which is cleared on use, and to login otherwise. Open schedules
 * OpenThisPanel, which starts Color_Animation on the page manager. Close and OnDestroy stop that
 * coroutine through the same stored enumerator. GoToTop is called from the login flow and picks
 * the next scene from stored flags and the device connection.
 */
using System.Collections;
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_First_Login : AirPanel
    {
        private UITexture _Bg;
        public float _ChangeTime = 1;
        public float _WaitTime = 2;
        public Color[] colors;
        public GameObject _Spawn;
        public GameObject Panel_Tutorial;
        public GameObject Panel_Tutorial_First;
        private int j = 1;
        public AirPanel _SkipPanel;
        public UISprite[] Buttons;

        private void Start()
        {
            _Bg = GetComponentInChildren<UITexture>();
            // Opening first schedules the animation 0.4 seconds later, whichever branch below then
            // runs.
            Open();

            if (PlayerPrefs.GetInt("FirstLogin", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstLogin", 1);
            }
            else if (PlayerPrefsX.GetBool("AutoRegister", false))
            {
                PlayerPrefsX.SetBool("AutoRegister", false);
                OnRegisterClick();
            }
            else
            {
                OnLoginClick();
            }
        }

        private void OpenThisPanel()
        {
            // i and j are the tween's from and to colours and start one apart.
            i = 0;
            j = 1;
            _Bg.alpha = 1;
            Buttons[0].alpha = 1;
            Buttons[1].alpha = 1;
            startAnimation = Color_Animation();
            // Runs on the page manager, not on this panel, so it must be stopped there by
            // StopAnimation.
            GM.PM.StartCoroutine(startAnimation);
        }

        public override void GoBack()
        {
            base.GoBack();
            _SkipPanel.Open();
        }

        public void OnSkipClick()
        {
            _SkipPanel.Open();
        }

        public override void Open()
        {
            base.Open();
            Invoke("OpenThisPanel", 0.4f);
        }

        bool flag;
        private IEnumerator startAnimation;
        int i;

        IEnumerator Color_Animation()
        {
            // flag is never reset, so the first tutorial text and its extra wait appear only once
            // per instance.
            if (!flag)
            {
                flag = true;
                Panel_Tutorial_First.GetComponentInChildren<Panel_Tutorial>().FirstText();
                yield return new WaitForSeconds(_WaitTime);
            }

            while (Opened)
            {
                // Each round fades from colors[i] to colors[j] and adds tutorial slide j.
                iTween.ValueTo(gameObject, iTween.Hash("from", colors[i], "to", colors[j], "time", _ChangeTime,
                    "onupdate",
                    "ColorAnimation"));
                GameObject tutorial = NGUITools.AddChild(_Spawn, Panel_Tutorial);
                tutorial.GetComponentInChildren<Panel_Tutorial>().SetTextandSprite(j);
                yield return new WaitForSeconds(_WaitTime);
                // Both indices wrap at colors.Length; with three colours the pairs run (0,1),
                // (1,2), (2,0), (0,1).
                i++;
                j++;
                if (j == colors.Length)
                {
                    j = 0;
                }

                if (i == colors.Length)
                {
                    i = 0;
                }
            }
        }

       private void OnDestroy()
       {
           StopAnimation();
       }

       public override void Close()
        {
            foreach (Transform child in _Spawn.transform)
            {
                Destroy(child.gameObject);
            }

            // A zero-time tween resets the background to the first colour.
            iTween.ValueTo(gameObject, iTween.Hash("from", colors[j], "to", colors[0], "time", 0f, "onupdate",
                "ColorAnimation"));
            StopAnimation();
            base.Close();
        }

        private void StopAnimation()
        {
            if (null == startAnimation)
                return;
            GM.PM.StopCoroutine(startAnimation);
        }

        /// <summary>
        /// iTween's onupdate target; it gets the current tweened colour, and it is skipped while
        /// the background is hidden by the login or register buttons.
        /// </summary>
        void ColorAnimation(Color color)
        {
            if (_Bg.alpha == 0)
                return;
            _Bg.color = color;
        }

        public void GoToTop()
        {
            if (PlayerPrefsX.GetBool("OldPlayerSystem", false))
            {
                // OldPlayerSystem takes priority over the connection check; the other two branches
                // also set AppFirstStartUp.
                GM.PM.LoadScene(Conster.SceneName.Players2Family, true);
            }
            else if (GBBleCore.Me.IsConnected)
            {
                PlayerPrefsX.SetBool("AppFirstStartUp", true);
                GM.PM.LoadScene(Conster.SceneName.UI, true);
            }
            else
            {
                PlayerPrefsX.SetBool("AppFirstStartUp", true);
                GM.PM.LoadScene(Conster.SceneName.BleSetup, true);
            }
        }

        public void OnLoginClick()
        {
            GM.PM.GoPage<Panel_Login>(null);
            _Bg.alpha = 0;
        }

        public void OnRegisterClick()
        {
            _Bg.alpha = 0;
            GM.PM.GoPage<Panel_User_Register>(null);
        }
    }
}
