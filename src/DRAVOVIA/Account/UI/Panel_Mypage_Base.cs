/*
 * Switches the my-page panel among its card, friend, message, customize, family and user-editor
 * pages and keeps unused pages from piling up. On Start, a jump index that other screens store in
 * PlayerPrefs picks which tab handler runs, and the index is then cleared to 0 so the next visit
 * falls back to the default. Most tab handlers pair a GM.PM.GoPage call with ResetUI, which
 * destroys whichever of the friend and message pages the chosen tab does not use. Several handlers
 * then call OpenIconTip, which prompts users who still have the default icon or the "NO NAME"
 * nickname.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Main.UI;
using DRAVOVIA.NET;
using static GBEntities;
using LitJson;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Mypage_Base : AirPanel
    {
        void Start()
        {
            // Values 1 to 6 come from whoever set MyPageJumpIndex; 0 or any unknown value only
            // runs the icon prompt check.
            switch (PlayerPrefs.GetInt("MyPageJumpIndex", 0))
            {
                case 1:
                    OnFriendTabClick();
                    break;
                case 2:
                    OnMessageTabClick();
                    break;
                case 3:
                    OnCustomizeTabClick();
                    break;
                case 4:
                    OnFamilyTabClick();
                    break;
                // フレンド画面に移動して申請画面を開く
                case 5:
                    OnFriendTabClick2OpenFriendRequest();
                    break;
                //wordcard orbit card リストからそのまま編集画面に飛ばすもの
                case 6:
                    OnEditCardClick();
                    break;
                default:
                    OpenIconTip();
                    break;
            }
            // Clearing the key makes the jump one-shot; without it, every later Start would reopen
            // the same tab.
            PlayerPrefs.SetInt("MyPageJumpIndex", 0);
        }

        public void OpenIconTip()
        {
            // A profile counts as unset when its image path still contains "default.png" or its
            // nickname is exactly "NO NAME"; either condition opens Panel_Icon_Tip.
            if (TeldaDor.GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || TeldaDor.GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
            {
                TeldaDor.GM.PM.OpenPage<Panel_Icon_Tip>();
            }
        }

        // Top画面に戻る
        public void Go2Top()
        {
            TeldaDor.GM.PM.LoadScene(Conster.SceneName.UI);
        }

        /*********************************************************************/
        // Cardタブの表示
        public void OnCardTabClick()
        {
            TeldaDor.GM.PM.GoPage<Panel_Account_Card>();
            ResetUI();
        }
        // フレンドタブの表示
        public void OnFriendTabClick()
        {
            // Users with an unset profile get the icon prompt instead of the friends page, but
            // ResetUI(tab: 1) still destroys the message page.
            if (TeldaDor.GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || TeldaDor.GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
            {
                OpenIconTip();
            }
            else
            {
                TeldaDor.GM.PM.GoPage<Panel_Account_Friends>();
            }
            ResetUI(tab: 1);
        }

        // フレンド画面に移動して申請画面を開く
        public void OnFriendTabClick2OpenFriendRequest()
        {
            TeldaDor.GM.PM.GoPage<Panel_Account_Friends>();
            // The request view on the friends page opens only when the Tip_Friends flag is true;
            // otherwise only the friends page is shown.
            if (PlayerPrefsX.GetBool("Tip_Friends", false))
            {
                TeldaDor.GM.PM.GetPage<Panel_Account_Friends>().OnMessageClick();
            }
            ResetUI(tab: 1);
            OpenIconTip();
        }

        // メッセージタブの表示
        public void OnMessageTabClick()
        {
            TeldaDor.GM.PM.GoPage<Panel_Account_Message>();
            ResetUI(tab: 2);
            OpenIconTip();
        }
        // カスタマイズタブの表示（イメソン・テーマカスタマイズ）
        public void OnCustomizeTabClick()
        {
            TeldaDor.GM.PM.GoPage<Panel_Customize>();
            ResetUI();
            OpenIconTip();
        }
        //カードタブのちょい前編集
        public void OnEditCardClick()
        {
            // Unlike the other handlers, this one does not call GoPage; it calls AutoEditOpen on
            // the Panel_Account_Card that GetPage returns.
            TeldaDor.GM.PM.GetPage<Panel_Account_Card>().AutoEditOpen();
            ResetUI();
        }


        // ファミリータブの表示
        public void OnFamilyTabClick()
        {
            TeldaDor.GM.PM.GoPage<Panel_Account_Family>();
            ResetUI();
            OpenIconTip();
        }

        // ユーザー編集ボタンの表示
        public void OnEditUserClick()
        {
            TeldaDor.GM.PM.GoPage<Panel_User_Editor>();
            ResetUI();
        }
        // マイページ_右ボード表示
        public void ShowRightBoard()
        {
        }

        // マイページ_右ボード非表示
        public void HideRightBoard()
        {
        }
        /// <summary>
        /// Tab 0 stands for tabs that use neither the friends nor the message page, so both are
        /// destroyed. Tab 1 keeps friends and destroys message, and tab 2 does the reverse.
        /// Example: OnMessageTabClick passes 2, so only Panel_Account_Friends is destroyed.
        /// </summary>
        private void ResetUI(int tab = 0)
        {
            switch (tab)
            {
                case 0:
                    Destroy(GM.PM.GetPage<Panel_Account_Message>().gameObject);
                    Destroy(GM.PM.GetPage<Panel_Account_Friends>().gameObject);
                    break;
                case 1:
                    Destroy(GM.PM.GetPage<Panel_Account_Message>().gameObject);
                    break;
                case 2:
                    Destroy(GM.PM.GetPage<Panel_Account_Friends>().gameObject);
                    break;
                default:
                    break;
            }
        }
    }
}
