/*
 * Lists payment history from the server in two paged grids, one for purchase entries and one for
 * all other entries. Open registers a single response callback and then requests the first page of
 * both the PAY and the ALL history. Each GetPuchaseHistory or GetOrderHistory call increments its
 * own page counter before making its request, and Close unregisters the callback.
 */
using UnityEngine;
using TeldaDor;
using static GBEntities;
using DRAVOVIA.NET;
using LitJson;

namespace DRAVOVIA.Main.UI.CoinShop
{
    using PayHistoryType = ShopNetController.PayHistoryType;

    public class Panel_PayHistory : AirPanel
    {
        public GameObject _Pre_PaymentItem;
        public GameObject _BtnMorePay;
        public GameObject _BtnMoreOrder;
        public UIGrid _PuchaseGrid;
        public UIGrid _OrderGrid;
        private int mCurrentPayPage = 1;
        private int mCurrentOrderPage = 1;
        public override void Open()
        {
            base.Open();
            // The counters start at 0 so that the first Get call in Open requests page 1.
            mCurrentPayPage = mCurrentOrderPage = 0;
            var Purechasecheck = false;
            GM.NM.ShopNet.Reg_GetPurchaseHistory((data) =>
            {
                _BtnMorePay.SetActive(false);
                _BtnMoreOrder.SetActive(false);
                var histories = JsonMapper.ToObject<PaymentEntity[]>(data["histories"].ToJson());
                if (histories.Length == 0)
                {
                    if (!Purechasecheck)
                        GM.PM.Toast("NotFoundHistory");
                }
                else
                {
                    Purechasecheck = true;
                }
            
                foreach (var payment in histories)
                {
                    // Rows are routed only by payment.type, with type 5 going to the purchase
                    // grid, no matter which request the response answers.
                    if (payment.type == 5)
                    {
                        NGUITools.AddChild(_PuchaseGrid.gameObject, _Pre_PaymentItem).GetComponent<PaymentItem>().Init(payment);
                    }
                    else
                    {
                        NGUITools.AddChild(_OrderGrid.gameObject, _Pre_PaymentItem).GetComponent<PaymentItem>().Init(payment);
                    }
                }
                // A full page is taken to be 50 rows. After page 1, 50 rows gives 50 / 50 = 1,
                // which equals the page, so the more button is shown and moved into the grid; 30
                // rows gives 0 and hides it.
                if (_PuchaseGrid.GetChildList().Count / 50 == mCurrentPayPage)
                {
                    _BtnMorePay.SetActive(true);
                    _BtnMorePay.transform.SetParent(_PuchaseGrid.transform);
                }
                else
                {
                    _BtnMorePay.SetActive(false);
                }
                if (_OrderGrid.GetChildList().Count / 50 == mCurrentOrderPage)
                {
                    _BtnMoreOrder.SetActive(true);
                    _BtnMoreOrder.transform.SetParent(_OrderGrid.transform);
                }
                else
                {
                    _BtnMoreOrder.SetActive(false);
                }
                // Both grids are repositioned because one callback may have added rows to either
                // of them.
                _PuchaseGrid.repositionNow = _OrderGrid.repositionNow = true;
            }, true);
            GetPuchaseHistory();
            GetOrderHistory();
        }

        public void GetPuchaseHistory()
        {
            mCurrentPayPage++;
            GM.NM.ShopNet.GetPurchaseHistory(PayHistoryType.PAY, mCurrentPayPage);
        }
        public void GetOrderHistory()
        {
            mCurrentOrderPage++;
            GM.NM.ShopNet.GetPurchaseHistory(PayHistoryType.ALL, mCurrentOrderPage);
        }

        public override void Close()
        {
            GM.NM.ShopNet.UnReg_GetPurchaseHistory();
            base.Close();
        }
    }
}
