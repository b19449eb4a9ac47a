/*
 * Shows the coin balance and the product prices, and starts purchases. Start fills the labels and
 * subscribes to the purchase-completed event, whose handler updates the balance and shows a toast;
 * OnDisable unsubscribes. Each purchase button, and the history button, first sends users who are
 * not logged in to Panel_TollTip.
 */
using UnityEngine;
using TeldaDor;
using LitJson;

namespace DRAVOVIA.Main.UI
{
    public class Panel_CoinShop : AirPanel
    {
        public UILabel _Coins;
        public UILabel[] _Prices;

        void Start()
        {
            int i = 0;
            _Coins.text = GM.DBM.UserEntity.pointBalance.ToString();
            // Prices fill _Prices in the order ProductPrice yields them, so _Prices needs at least
            // as many labels as there are prices.
            foreach (var item in GM.DBM.ProductPrice)
            {
                _Prices[i].text = item;
                i++;
            }
            GM.DBM.OnPurchaseCompleted += OnPurchaseCompleted;
        }

        void OnDisable()
        {
            GM.DBM.OnPurchaseCompleted -= OnPurchaseCompleted;
        }

        private void OnPurchaseCompleted(bool success, JsonData data)
        {
            if (success)
            {
                // The response supplies the new balance in pointBalance and the amount to show in
                // addPoint; the toast text is addPoint followed by the localized CoinAdded text.
                GM.DBM.UserEntity.pointBalance = (int)data["pointBalance"];
                var add = GM.DBM.CheckLanguageData("CoinAdded");
                GM.PM.Toast(data["addPoint"].ToString() + add);
                _Coins.text = GM.DBM.UserEntity.pointBalance.ToString();
            }
            else
            {
                GM.PM.Toast("purchase failed!");
            }
        }

        public void OnPurchaseClick1()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            // The six purchase buttons pass the fixed pairs (1, 10), (2, 30), (3, 50), (4, 100),
            // (5, 200) and (6, 300) to Buy.
            GM.DBM.Buy(1, 10);
        }
        public void OnPurchaseClick2()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            GM.DBM.Buy(2, 30);
        }
        public void OnPurchaseClick3()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            GM.DBM.Buy(3, 50);
        }
        public void OnPurchaseClick4()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            GM.DBM.Buy(4, 100);
        }
        public void OnPurchaseClick5()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            GM.DBM.Buy(5, 200);
        }
        public void OnPurchaseClick6()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            GM.DBM.Buy(6, 300);
        }

        public void ShowHistory()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_TollTip>();
                return;
            }
            GM.PM.OpenPage<DRAVOVIA.Main.UI.CoinShop.Panel_PayHistory>();
        }
    }
}
