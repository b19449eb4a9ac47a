/*
 * Handles the two buttons of an icon tip panel. Editing the card opens card editing directly when
 * MyPage is the current scene; otherwise it records a MyPage jump target and asks Panel_Home to
 * jump. Choosing later switches to the card tab in MyPage and closes the panel in either case.
 */
using UnityEngine;
using DRAVOVIA.Main.UI;
using TeldaDor;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Icon_Tip : TeldaDor.AirPanel
    {

        public void OnClickEditCard()
        {
            if (GM.PM.CurrentSceneName.Equals(Conster.SceneName.MyPage.ToString()))
            {
                GM.PM.GetPage<Panel_Account_Card>().AutoEditOpen();
                this.Close();
            }
            else
            {
                GM.GJ.AddConfigur("UIJumpTarget", (int)MainMenus.MyPage, false);
                GM.PM.GetPage<Panel_Home>().PageJump();
            }
        }



        public void OnClickLater()
        {
            if (GM.PM.CurrentSceneName.Equals(Conster.SceneName.MyPage.ToString()))
            {
                GM.PM.GetPage<Panel_Mypage_Base>().OnCardTabClick();
                this.Close();
            }
            else
            {
                this.Close();
            }

        }
    }
}
