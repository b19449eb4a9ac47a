// Stand-in for the WeChat Pay Java bridge com.wiki.wechat.WechatPayBridge that WechatPayCore reaches through
// AndroidJavaClass: WeChat is there (CheckPay), but no payment goes through: StartPay answers the receiver
// object, as the bridge's UnitySendMessage would, with WeChat's "cancelled" code (-2).
using UnityEngine;

namespace WechatPayStandIn
{
    public class WechatPayBridge
    {
        public const string JAVA_CLASS = "com.wiki.wechat.WechatPayBridge";

        readonly string mReceiver;

        WechatPayBridge(string receiver)
        {
            mReceiver = receiver;
        }

        // The order the app last started paying (its prepay id), for whoever looks.
        public static string LastPrepayId { get; private set; }

        public static void Install()
        {
            AndroidJavaStandIns.Register(JAVA_CLASS, typeof(WechatPayBridge));
        }

        // The bridge for the object that receives its answers, as the Java class's static Current(name) gives it.
        public static WechatPayBridge Current(string receiver)
        {
            return new WechatPayBridge(receiver);
        }

        public bool CheckPay()
        {
            return true;
        }

        public void StartPay(string appId, string partnerId, string prepayId, string package, string noncestr, string timestamp, string sign)
        {
            LastPrepayId = prepayId;
            AndroidJavaStandIns.UnitySendMessage(mReceiver, "OnPayCallback", "-2");
        }
    }
}
