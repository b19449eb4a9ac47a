/*
 * Drives a payment from a shop item to a server-confirmed result through an Android Java bridge.
 * PayByWechat registers a one-shot callback and asks the server, through GM.NM.ShopNet, for a
 * pre-order. That callback keeps the order number and passes the signed fields to the native
 * StartPay. The native side calls OnPayCallback with a numeric result, which after 5 seconds asks
 * the server for the outcome, and the result callback reports success or failure through
 * OnWePayCallback.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using TeldaDor;

public class WechatPayCore : MonoSingleton<WechatPayCore> {
    AndroidJavaObject mAndroidJavaObject;
    const string PACK_NAME = "com.wiki.wechat.WechatPayBridge";

    public delegate void PaymentDelegate(bool result, JsonData data);

    public PaymentDelegate OnWePayCallback;

    /// <summary>
    /// Only the latest order is kept, so OnPayCallback pairs the native result with whichever order
    /// was started last.
    /// </summary>
    string mLastOrderNo;

    // 检查是否支持微信支付
    public bool CheckWechatPay() {
        AndroidJavaClass jc = new AndroidJavaClass(PACK_NAME);
        // Caches the Java object, which GoPay fetches again on each payment.
        mAndroidJavaObject = jc.CallStatic<AndroidJavaObject>("Current", "WechatPayCore");

        bool isSupport = mAndroidJavaObject.Call<bool>("CheckPay");
        return isSupport;
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="itemId">购物车id</param>
    public void PayByWechat(int itemId)
    {
        //监听回调 
        GM.NM.ShopNet.Reg_GetWechatPreOrder(OnGetWechatPreOrder_Callback, true);
        //请求数据
        GM.NM.ShopNet.GetWechatPreOrder(itemId);
    }
    private void OnGetWechatPreOrder_Callback(JsonData data)
    {
        //解除监听
        GM.NM.ShopNet.UnReg_GetWechatPreOrder(OnGetWechatPreOrder_Callback);
        // The listener was removed first, so it handles only this response.
        mLastOrderNo = data["orderNo"].ToString();
        // sign arrives as a JSON string; backslashes are stripped before parsing, and every key
        // read below is expected in it.
        JsonData signData = JsonMapper.ToObject(data["sign"].ToString().Replace("\\", string.Empty));
        Log.i(signData.ToJson());
        //调起支付
        GoPay(signData["appid"].ToString(), signData["partnerid"].ToString(), signData["prepayid"].ToString(), signData["package"].ToString(), signData["noncestr"].ToString(), signData["timestamp"].ToString(), signData["sign"].ToString());
    }

    private void GoPay(string appId, string partnerId, string prepayId, string package, string noncestr, string timestamp, string sign) {
        AndroidJavaClass jc = new AndroidJavaClass(PACK_NAME);
        mAndroidJavaObject = jc.CallStatic<AndroidJavaObject>("Current", "WechatPayCore");
        // The argument order must match the native StartPay.
        mAndroidJavaObject.Call("StartPay", appId, partnerId, prepayId, package, noncestr, timestamp, sign);
    }


    // 微信支付回调接口
    public void OnPayCallback(string msg) {
        // Called by name from the native side; msg must parse as an int, or Parse throws before
        // the delay starts.
        Log.i("pay back from native: " + msg);
        //5s后检查支付返回结果
        StartCoroutine(GetPaymentResultDelay(int.Parse(msg), mLastOrderNo));
    }

    IEnumerator GetPaymentResultDelay(int result, string orderNo)
    {
        GM.PM.Loading(true);
        // The loading view shown here is hidden only in OnGetWechatPaymentResult_Callback.
        yield return new WaitForSeconds(5);
        GetPaymentResult(result,orderNo);
    }
    public void GetPaymentResult(int result, string orderNo)
    {
        //监听回调 
        GM.NM.ShopNet.Reg_GetWechatPaymentResult(OnGetWechatPaymentResult_Callback, true);
        //请求数据
        GM.NM.ShopNet.GetWechatPaymentResult(result, orderNo);
    }
    private void OnGetWechatPaymentResult_Callback(JsonData data)
    {
        GM.PM.Loading(false);
        //解除监听
        GM.NM.ShopNet.UnReg_GetWechatPaymentResult(OnGetWechatPaymentResult_Callback);
        // Only status 0 counts as success and passes the server data. Every other value, listed or
        // not, reports false with a new {"status":1}, so callers cannot tell these cases apart.
        switch ((int)data["status"])
        {
            case 0: //发货完成
                if (OnWePayCallback != null)
                {
                    OnWePayCallback(true, data);
                }
                break;
            case 1: //超时未支付
            case 2: //已退款
            case 3: //已支付,发货中
            case 4: //已支付,发货失败
            case 5: //撤销订单
            case 6: //订单失效
            default:
                if (OnWePayCallback != null)
                {
                    JsonData tempData = new JsonData();
                    tempData["status"] = 1;
                    OnWePayCallback(false,tempData);
                }
                break;
        }
    }
}
