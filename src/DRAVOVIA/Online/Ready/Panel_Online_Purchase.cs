/*
 * Sells online access in fixed day counts through a confirmation step. A day button stores its
 * count and opens _Panel_Confirm with it. ConfirmPurchase sends the stored count and closes the
 * confirmation. The purchase reply handler is registered on Open and removed on Close. A
 * successful reply shows loading, starts the online socket setup and closes this panel, while
 * GoBack returns to the UI scene.
 */
using UnityEngine;
using TeldaDor;
using LitJson;


namespace DRAVOVIA.Online.Ready 
{
    public class Panel_Online_Purchase :AirPanel 
    {
        public AirPanel _Panel_Confirm;

        /// <summary>
        /// Defaults to 1, so a confirm before any day button buys one day.
        /// </summary>
        private int mPurchaseDay = 1;


        public override void Open()
        {
            base.Open();

            GM.NM.OnlineNet.Reg_Purchase(OnPurchase_Callback, false);

        }
        public override void Close()
        {
            base.Close();

            GM.NM.OnlineNet.UnReg_Purchase(null);        
        }

        public override void GoBack()
        {
            base.GoBack();

            GM.PM.LoadScene(Conster.SceneName.UI, false);
        }
        /// <summary>
        /// 购买天数
        /// </summary>
        /// <param name="day"></param>
        private void PurchaseDayBy(int day)
        {
            mPurchaseDay = day;
            // The count is handed to the confirm panel for display, and ConfirmPurchase later
            // reads it back from this field.
            _Panel_Confirm.OpenWith(mPurchaseDay);
        }
        /// <summary>
        /// 购买 1天
        /// </summary>
        public void Purchase1Day()
        {
            PurchaseDayBy(1);
        }
        /// <summary>
        /// 购买 10天
        /// </summary>
        public void Purchase10Day()
        {
            PurchaseDayBy(10);
        }
        /// <summary>
        /// 购买 30天
        /// </summary>
        public void Purchase30Day()
        {
            PurchaseDayBy(30);
        }
        /// <summary>
        /// 购买 65天
        /// </summary>
        public void Purchase65Day()
        {
            PurchaseDayBy(65);
        }
        /// <summary>
        /// 购买 100天
        /// </summary>
        public void Purchase100Day()
        {
            PurchaseDayBy(100);
        }
        /// <summary>
        /// 确认购买某天数
        /// </summary>
        public void ConfirmPurchase()
        {
            GM.NM.OnlineNet.Purchase(mPurchaseDay);
            _Panel_Confirm.Close();
        }
        private void OnPurchase_Callback(JsonData data)
        {
			// Type 1 is success. Type 2 (not enough coins) leaves the panel silently. Any other
			// value shows the failure toast.
			switch((int)data["type"])
            {
                case 1://购买成功，成为平台会员
                    GM.PM.Loading(true); 
                    GM.NM.OnlineNet.InitOnlineScocket();
                    this.Close();
                    break;			
                case 2://购买失败,金币不足
                     break;
                default://设备类型有误
                    GM.PM.Toast("MOnlinePurchasefailed");
                    break;
            }
        }
    }
}
