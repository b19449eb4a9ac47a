/*
 * Builds shop, download and payment requests and delivers the server replies to handlers that
 * callers register. Each reply kind has a private delegate field with two methods: a Reg_ method
 * that chains a handler, or with plus false replaces every earlier one, and an UnReg_ method that
 * removes one handler or, given null, clears the field. ReleaseDelegate clears all of these
 * fields. Each request packs name and value pairs, starting with GM.DBM.UserNo, through
 * MakeURLData and passes a fixed path and the matching field to GM.NM.CallNet. A delegate is
 * passed by its value at call time, so handlers must be registered before the request is made.
 */
using System.Collections;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.NET {
    public class ShopNetController : NetController {
#region 定义

        /// <summary>
        /// Only the member names matter on the wire: GetOfflineGameInfo and PurchaseGame send
        /// ToString() plus a suffix, so renaming a member changes the gameTag the server receives,
        /// while the numbers are never sent.
        /// </summary>
        public enum OFFLINE_GAME_TAG {
            pirate_ship = 0,
            spider = 1,
            multiple_cricket = 2,
            fun_mission = 3,
            rotation = 4,
            arrange_practice = 5,
            hyper_bull = 6,
            tresure_hunt = 7,
            tictactoe = 8,
        }

        /// <summary>
        /// GetPurchaseHistory sends this as its integer, so the numbers rather than the names reach
        /// the server; GAME, for example, goes out as type 4.
        /// </summary>
        public enum PayHistoryType {
            PAY = 1,
            ALL = 2,
            ITEM = 3,
            GAME = 4,
        }
#endregion
        /// <summary>
        /// Handlers for the category reply; GetGoodsCategory passes whatever is chained here at the
        /// moment of the call, so a handler added afterwards misses that reply.
        /// </summary>
        private NetManager.Del_RequestBack OnGetGoodsCategoryCallback;

        /// <summary>
        /// Clears the base class's delegates first, then every reply field of this class; a new
        /// reply field needs a line here or its handlers outlive the release. GetWechatProducts
        /// keeps no field, so it has nothing to clear.
        /// </summary>
        public override void ReleaseDelegate() {
            base.ReleaseDelegate();
            OnGetGoodsCategoryCallback = null;
            OnGetGoodsListCallback = null;
            OnPurchaseCallback = null;
            OnDownloadCallback = null;
            OnPurchasePrepareCallback = null;
            OnPurchaseVerifyCallback = null;
            OnGetOfflineGameInfoCallback = null;
            OnPurchaseOfflineGameCallback = null;
            OnGetPurchaseHistoryCallback = null;
            OnGetWechatPreOrderCallback = null;
            OnGetWechatPaymentResultCallback = null;
        }

        /// <summary>
        /// With plus true the handler is appended, so registering the same handler twice makes it
        /// run twice per reply; with plus false it replaces every handler chained before. The other
        /// Reg_ methods follow the same rule.
        /// </summary>
        public void Reg_GetGoodsCategory(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnGetGoodsCategoryCallback += back;
            }
            else {
                OnGetGoodsCategoryCallback = back;
            }
        }

        /// <summary>
        /// Given a handler, removes its last occurrence from the chain and leaves the chain
        /// unchanged if it is absent; given null, drops every handler. The other UnReg_ methods
        /// behave the same way.
        /// </summary>
        public void UnReg_GetGoodsCategory(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnGetGoodsCategoryCallback -= back;
            }
            else {
                OnGetGoodsCategoryCallback = null;
            }
        }

        private const string CATEGORY = "shop/category";

        /// <summary>
        /// Unlike the other requests it sends no parameters, passing null in place of the parameter
        /// table.
        /// </summary>
        public void GetGoodsCategory() {
            GM.NM.CallNet(CATEGORY, null, OnGetGoodsCategoryCallback, true, 100);
        }

        private NetManager.Del_RequestBack OnGetGoodsListCallback;

        public void Reg_GetGoodsList(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnGetGoodsListCallback += back;
            }
            else {
                OnGetGoodsListCallback = back;
            }
        }

        public void UnReg_GetGoodsList(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnGetGoodsListCallback -= back;
            }
            else {
                OnGetGoodsListCallback = null;
            }
        }

        /// <summary>
        /// Category code of the most recent GetGoodsList; it stays 0 until the first list request,
        /// so calling RemoveLastGoodListCache before then builds a key with categoryCode 0.
        /// </summary>
        private int mLastCode = 0;
        private const string LIST = "shop/list_v1";

        /// <summary>
        /// Records the code before sending so RemoveLastGoodListCache can rebuild the same
        /// parameters; a field added or changed here must be changed there too, or the two keys
        /// stop matching.
        /// </summary>
        public void GetGoodsList(int code) {
            mLastCode = code;
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "categoryCode", code,
                "version", "u54"
            });
            GM.NM.CallNet(LIST, hash_data, OnGetGoodsListCallback, true, 300);
        }

        /// <summary>
        /// The key built here has the same fields as the GetGoodsList request, so it matches the
        /// entry cached for the last category requested.
        /// </summary>
        public void RemoveLastGoodListCache() {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "categoryCode", mLastCode,
                "version", "u54"
            });
            GM.NM.RemoveDataFromCache(LIST, hash_data);
        }

        private NetManager.Del_RequestBack OnPurchaseCallback;

        public void Reg_PurchaseGood(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnPurchaseCallback += back;
            }
            else {
                OnPurchaseCallback = back;
            }
        }

        public void UnReg_PurchaseGood(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnPurchaseCallback -= back;
            }
            else {
                OnPurchaseCallback = null;
            }
        }

        private const string PURCHASE = "shop/purchase";

        /// <summary>
        /// Sends the item code through the three-argument form of CallNet, leaving at their
        /// defaults the trailing arguments that the list and download requests set.
        /// </summary>
        public void PurchaseGood(int code) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "itemCode", code,
            });
            GM.NM.CallNet(PURCHASE, hash_data, OnPurchaseCallback);
        }

        private NetManager.Del_RequestBack OnDownloadCallback;

        public void Reg_GetDownloadInfo(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnDownloadCallback += back;
            }
            else {
                OnDownloadCallback = back;
            }
        }

        public void UnReg_GetDownloadInfo(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnDownloadCallback -= back;
            }
            else {
                OnDownloadCallback = null;
            }
        }

        private const string DOWNLOAD = "shop/download";

        /// <summary>
        /// Shares OnDownloadCallback with GetAssetbundleDownloadInfo, so a handler registered for
        /// one also receives the reply of the other and cannot tell them apart by the field alone.
        /// </summary>
        public void GetNomalDownloadInfo(int code) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "itemCode", code,
            });
            GM.NM.CallNet(DOWNLOAD, hash_data, OnDownloadCallback, true, 300);
        }

        private const string DOWNLOAD_v2 = "shop/download_v2";

        /// <summary>
        /// Sends the same parameters as GetNomalDownloadInfo plus a fixed platform value of
        /// android, to the v2 path.
        /// </summary>
        public void GetAssetbundleDownloadInfo(int code) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "itemCode", code,
                "platform", "android"
            });
            GM.NM.CallNet(DOWNLOAD_v2, hash_data, OnDownloadCallback, true, 300);
        }

        private NetManager.Del_RequestBack OnPurchasePrepareCallback;

        public void Reg_PurchasePrepare(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnPurchasePrepareCallback += back;
            }
            else {
                OnPurchasePrepareCallback = back;
            }
        }

        public void UnReg_PurchasePrepare(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnPurchasePrepareCallback -= back;
            }
            else {
                OnPurchasePrepareCallback = null;
            }
        }

        private const string PURCHASE_PREPARE = "pay/ready";

        /// <summary>
        /// The info field is picked by MoMoUtils.AndroidPlatform, so any platform for which that is
        /// false is reported as ios; amount is always an empty string and the cost string goes out
        /// as money unchanged.
        /// </summary>
        public void PurchasePrepare(int id, string cost) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "info", MoMoUtils.AndroidPlatform ? "android" : "ios",
                "itemId", id,
                "amount", string.Empty,
                "money", cost,
            });
            GM.NM.CallNet(PURCHASE_PREPARE, hash_data, OnPurchasePrepareCallback);
        }

        private const string WECHACT_PRODUCTS = "pay/getpayitem";

        /// <summary>
        /// Takes its handler per call rather than from a field, so nothing needs registering. The
        /// user number is passed as a number here, whereas GetGoodsList, PurchaseGood and
        /// PurchaseVerify send it as a string.
        /// </summary>
        public void GetWechatProducts(NetManager.Del_RequestBack back = null) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
            });
            GM.NM.CallNet(WECHACT_PRODUCTS, hash_data, back, false);
        }

        private NetManager.Del_RequestBack OnPurchaseVerifyCallback;

        public void Reg_PurchaseVerify(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnPurchaseVerifyCallback += back;
            }
            else {
                OnPurchaseVerifyCallback = back;
            }
        }

        public void UnReg_PurchaseVerify(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnPurchaseVerifyCallback -= back;
            }
            else {
                OnPurchaseVerifyCallback = null;
            }
        }

        private const string PURCHASE_VERIFY = "pay/finished";
        private const string PURCHASE_VERIFY_ANDROID = "pay/finished_android";

        /// <summary>
        /// 验证购买是否成功
        /// </summary>
        /// <param name="productId">产品Id1</param>
        public void PurchaseVerify(int result, string productId, string receipt, string transId) {
            // The productId argument goes out under the key orderNo; result, receipt and transId
            // are sent as given.
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "result", result,
                "orderNo", productId,
                "receipt", receipt,
                "transactionId", transId
            });
            // The path is chosen by MoMoUtils.iOSPlatform, so every platform other than iOS uses
            // the android path; PurchasePrepare tests AndroidPlatform instead, so on a platform
            // where both are false it reports ios while this call uses the android path.
            GM.NM.CallNet(MoMoUtils.iOSPlatform ? PURCHASE_VERIFY : PURCHASE_VERIFY_ANDROID, hash_data, OnPurchaseVerifyCallback);
        }

        private const string RECORD = "shop/itemstats";

        /// <summary>
        /// Sends usage data with no handler argument, so no reply reaches any code in this class.
        /// </summary>
        public void Record(int code) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo.ToString(),
                "dranetecId", GM.DBM.DranetecId,
                "itemCode", code,
                "platform", "android"
            });
            GM.NM.CallNet(RECORD, hash_data);
        }

        private NetManager.Del_RequestBack OnGetOfflineGameInfoCallback;

        public void Reg_GetOfflineGameInfo(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
            {
                OnGetOfflineGameInfoCallback += back;
            }
            else
            {
                OnGetOfflineGameInfoCallback = back;
            }
        }

        public void UnReg_GetOfflineGameInfo(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                OnGetOfflineGameInfoCallback -= back;
            }
            else
            {
                OnGetOfflineGameInfoCallback = null;
            }
        }

        /// <summary>
        /// Before login no request is made. If any handler is registered, it is called at once,
        /// before this method returns, with a local reply of status "1", coin 10 and an empty
        /// videoUrl; with no handler the call does nothing.
        /// </summary>
        public void GetOfflineGameInfo(OFFLINE_GAME_TAG gameTag) {
            if (!GM.DBM.Logined) {
                if (OnGetOfflineGameInfoCallback != null) {
                    JsonData obj = new JsonData() {
                        ["status"] = "1",
                        ["coin"] = 10,
                        ["videoUrl"] = string.Empty
                    };
                    OnGetOfflineGameInfoCallback.Invoke(obj);
                }
                return;
            }
            // For gameTag spider the server receives "spider_u2018"; PurchaseGame builds the same
            // value.
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "dranetecId", GM.DBM.DranetecId,
                "gameTag", gameTag.ToString() + "_u2018",
                "platform", "android"
            });
            GM.NM.CallNet(OFFLINE_GAME, hash_data, OnGetOfflineGameInfoCallback, false);
        }

        private const string OFFLINE_GAME = "shop/game";

        private NetManager.Del_RequestBack OnPurchaseOfflineGameCallback;

        public void Reg_PurchaseGame(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
            {
                OnPurchaseOfflineGameCallback += back;
            }
            else
            {
                OnPurchaseOfflineGameCallback = back;
            }
        }

        public void UnReg_PurchaseGame(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                OnPurchaseOfflineGameCallback -= back;
            }
            else
            {
                OnPurchaseOfflineGameCallback = null;
            }
        }

        /// <summary>
        /// Sends the same four parameters as GetOfflineGameInfo but has no login check, so it
        /// always goes to the server.
        /// </summary>
        public void PurchaseGame(OFFLINE_GAME_TAG gameTag) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "dranetecId", GM.DBM.DranetecId,
                "gameTag", gameTag.ToString() + "_u2018",
                "platform", "android"
            });
            GM.NM.CallNet(PURCHASE_GAME, hash_data, OnPurchaseOfflineGameCallback);
        }

        private const string PURCHASE_GAME = "shop/buygame";

        private NetManager.Del_RequestBack OnGetPurchaseHistoryCallback;

        public void Reg_GetPurchaseHistory(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
            {
                OnGetPurchaseHistoryCallback += back;
            }
            else
            {
                OnGetPurchaseHistoryCallback = back;
            }
        }

        public void UnReg_GetPurchaseHistory(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                OnGetPurchaseHistoryCallback -= back;
            }
            else
            {
                OnGetPurchaseHistoryCallback = null;
            }
        }

        /// <summary>
        /// page defaults to 1; for example, type ITEM with page 2 sends type 3 and page 2.
        /// </summary>
        public void GetPurchaseHistory(PayHistoryType type, int page = 1) {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "type", (int)type,
                "page", page,
            });
            GM.NM.CallNet(PURCHASE_HISTORY, hash_data, OnGetPurchaseHistoryCallback, true, 15);
        }

        private const string PURCHASE_HISTORY = "pay/history";

        private NetManager.Del_RequestBack OnGetWechatPreOrderCallback;

        public void Reg_GetWechatPreOrder(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
            {
                OnGetWechatPreOrderCallback += back;
            }
            else
            {
                OnGetWechatPreOrderCallback = back;
            }
        }

        public void UnReg_GetWechatPreOrder(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                OnGetWechatPreOrderCallback -= back;
            }
            else
            {
                OnGetWechatPreOrderCallback = null;
            }
        }

        public void GetWechatPreOrder(int itemId) {	
			Hashtable hash_data = MakeURLData(new object[] {
				"userNo", GM.DBM.UserNo,
				"itemId", itemId,
			});
			GM.NM.CallNet(WECHAT_PREORDER, hash_data, OnGetWechatPreOrderCallback);
        }

		private const string WECHAT_PREORDER = "pay/readywx";

        private NetManager.Del_RequestBack OnGetWechatPaymentResultCallback;

        public void Reg_GetWechatPaymentResult(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
            {
                OnGetWechatPaymentResultCallback += back;
            }
            else
            {
                OnGetWechatPaymentResultCallback = back;
            }
        }

        public void UnReg_GetWechatPaymentResult(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                OnGetWechatPaymentResultCallback -= back;
            }
            else
            {
                OnGetWechatPaymentResultCallback = null;
            }
        }

        /// <summary>
        /// Sends the result code and the caller's order number under the same keys PurchaseVerify
        /// uses, but to its own path and handler field.
        /// </summary>
        public void GetWechatPaymentResult(int result, string orderNo)
        {
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "result", result,
                "orderNo", orderNo,
            });
			GM.NM.CallNet(WECHAT_RESULT, hash_data, OnGetWechatPaymentResultCallback);
        }

		private const string WECHAT_RESULT = "pay/finishedwx";
    }
}
