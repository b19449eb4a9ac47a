/*
 * Login prompt shown by Panel_Home. Refresh takes a page index and uses it in spriteList and
 * _BgColor to pick the sprite, the background color, and the two localization keys. Register and
 * Login behave like in Panel_LoginTip.
 */
using TeldaDor;
using UnityEngine;
namespace DRAVOVIA.Main.UI
{
    public class Panel_TopPageLoginTip : AirPanel
    {
        public UISprite _Sprite;
        public UILabel _Text;
        public UITexture _Bg;
        public UILabel _Text_Expln;
        /// <summary>
        /// 0白 1黑 2白
        /// </summary>
        public Color[] _BgColor;
        /// <summary>
        /// Indexed by the page number given to Refresh, so it needs at least three entries for
        /// pages 0 to 2. _BgColor needs the same.
        /// </summary>
        public string[] spriteList;

        public override void Open()
        {
            base.Open();
        }

        public void Refresh(int page)
        {
            // Open does not clear AutoRegister here; Refresh clears it instead.
            PlayerPrefsX.SetBool("AutoRegister", false);
            int index = page;
            if (page == 2)
            {
                // Page 2 overwrites its stored entry with "Mypage", which also changes what later
                // refreshes use.
                spriteList[index] = "Mypage";
            }
            _Sprite.spriteName = spriteList[index];

            // Keys are built from the sprite name; page 2 gives "MTutorialMypage" and
            // "ExplnMypage".
            _Text.GetComponentInChildren<UILocalize>().Localize("MTutorial" + spriteList[index]);
            _Bg.color = _BgColor[index];
            _Text_Expln.GetComponentInChildren<UILocalize>().Localize("Expln" + spriteList[index]);

        }

        public void Register()
        {
            PlayerPrefsX.SetBool("AutoRegister", true);
            GM.PM.LoadScene(Conster.SceneName.Login, true);
        }



        public void Login()
        {
            if (!GM.DBM.Logined && GM.DBM.IsAutoLogin)
            {
                GM.NM.UserNet.Login();
                Close();
            }
            else
            {
                GM.PM.LoadScene(Conster.SceneName.Login, true);
            }
        }
    }
}
