/*
 * Edit overlay for the account card. Each button opens one editor page (background, SNS, country,
 * profile summary or portrait) and closes the card. Refresh reopens the card so it reloads its
 * data, and Close gives the card its navigation back.
 */
using DRAVOVIA.Main.UI;
using TeldaDor;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Card_Edit : AirPanel
    {

        private string mOriName;

        public override void Open()
        {
            base.Open();
        }

        /// <summary>
        /// 一些按鈕讓Card頁面刷新資料
        /// </summary>
        public void Refresh()
        {
            GM.PM.GetPage<Panel_Account_Card>().Open();
        }

        /// <summary>
        /// 一些按鈕讓Card頁面關閉
        /// </summary>
        public void CloseCard()
        {
            GM.PM.GetPage<Panel_Account_Card>().Close();
        }

        /// <summary>
        /// 選擇背景按鈕
        /// </summary>
        public void OnBackgroundEditClick()
        {
            GM.PM.GetPage<Panel_Background_Edit_Card>().Open();
            // The target page opens before the card closes; the other button handlers use the same
            // order.
            CloseCard();
        }

        /// <summary>
        /// SnS按鈕
        /// </summary>
        public void OnSnSEditClick()
        {
            GM.PM.GetPage<Panel_Sns_Edit>().Open();
            CloseCard();
        }

        /// <summary>
        /// 國家按鈕
        /// </summary>
        public void OnCountryClick()
        {
            GM.PM.GetPage<Panel_Country_Edit>().Open();
            CloseCard();
        }

        /// <summary>
        /// 個人檔案按鈕
        /// </summary>
        public void OnProfileClick()
        {
            GM.PM.GetPage<Panel_Account_Summry>().Open();
            CloseCard();
        }

        /// <summary>
        /// 個人頭像打開
        /// </summary>
        public void OnPrayerIconClick()
        {
            GM.PM.GetPage<Panel_PlayerIconEdit>().Open();
            CloseCard();
        }

        /// <summary>
        /// OnEditEnd runs before base.Close. This shows the card's buttons, grid and navigation
        /// base again, which OnEditClick hid, whenever the overlay closes.
        /// </summary>
        public override void Close()
        {
            GM.PM.GetPage<Panel_Account_Card>().OnEditEnd();
            base.Close();
        }
    }
}
