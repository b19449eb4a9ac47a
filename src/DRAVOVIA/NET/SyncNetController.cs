/*
 * Keeps a logged-in client in touch with the server and fetches friend and online-state lists.
 * StartNotificationHeart runs as a coroutine that calls NotificationHeart every 30 seconds while
 * GM.DBM.Logined holds. That request hands both the registered handlers and
 * NotificationHeartDataBack to GM.NM.CallNet, and NotificationHeartDataBack, when the reply flags
 * messages, refreshes the friend list and shows the messages. The heartbeat, friend list and
 * online-state requests return without sending while the current player's playerId is 0. Handlers
 * follow the Reg_/UnReg_ pattern, and ReleaseDelegate clears all of them.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.NET {
    public class SyncNetController : NetController {
        private NetManager.Del_RequestBack OnNotificationHeartCallback;

        /// <summary>
        /// Any hasmsg other than 1 is ignored. With 1, it requests the friend list before passing
        /// the msgs array and the SHOP tag to GM.PM.PopNotification, so friend-list handlers get a
        /// fresh reply for every heartbeat that carries messages.
        /// </summary>
        private void NotificationHeartDataBack(JsonData data) {
            int hasmsg = (int)data["hasmsg"];
            if (hasmsg == 1) {
                GetFriendList();

                JsonData msgs = data["msgs"];
                GM.PM.PopNotification(msgs, (int)PopMessageController.POP_MESSAGE_TAG.SHOP);
            }
        }

        public void Reg_NotificationHeart(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnNotificationHeartCallback += back;
            }
            else {
                OnNotificationHeartCallback = back;
            }
        }

        public void UnReg_NotificationHeart(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnNotificationHeartCallback -= back;
            }
            else {
                OnNotificationHeartCallback = null;
            }
        }

        /// <summary>
        /// Seconds between heartbeats, used as the WaitForSeconds delay.
        /// </summary>
        private const int NOTIFICATION_TIME_STEP = 30;

        private const string NOTIFICATION_HEART = "sync/heart";
        /// <summary>
        /// A playerId of 0 means no heartbeat is sent, even while the loop keeps running; the call
        /// passes false, 0 and null for the middle arguments and NotificationHeartDataBack last.
        /// </summary>
        public void NotificationHeart() {
            if (GM.DBM.CurrentPlayer.playerId == 0) {
                return;
            }
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "playerId", GM.DBM.CurrentPlayer.playerId
            });
            GM.NM.CallNet(NOTIFICATION_HEART, hash_data, OnNotificationHeartCallback, false, 0, null, NotificationHeartDataBack);
        }

        private bool mIsNotificationHeartStarted = false;
        /// <summary>
        /// The flag is set while the loop runs and cleared when it ends on logout, so a later start
        /// after that begins a new loop.
        /// </summary>
        public IEnumerator StartNotificationHeart()
        {
            // Calling this method only creates the iterator; it must be run as a coroutine for the
            // body to execute. A second start while a loop runs ends here at once. Login is
            // checked before each wait, so the first heartbeat comes 30 seconds after start, and a
            // logout during a wait still lets one more NotificationHeart run.
            if (mIsNotificationHeartStarted) {
                yield break;
            }
            mIsNotificationHeartStarted = true;
            while (GM.DBM.Logined) {
                yield return new WaitForSeconds(NOTIFICATION_TIME_STEP);
                NotificationHeart();
            }
            mIsNotificationHeartStarted = false;
        }

        private NetManager.Del_RequestBack OnGetFriendListCallback;

        public void Reg_GetFriendList(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnGetFriendListCallback += back;
            }
            else {
                OnGetFriendListCallback = back;
            }
        }

        public void UnReg_GetFriendList(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnGetFriendListCallback -= back;
            }
            else {
                OnGetFriendListCallback = null;
            }
        }

        private const string FRIENDLIST = "sync/onlineuser";

        /// <summary>
        /// Also triggered by NotificationHeartDataBack, so its handlers can fire without any caller
        /// asking.
        /// </summary>
        public void GetFriendList() {
            if (GM.DBM.CurrentPlayer.playerId == 0) {
                return;
            }
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "playerId", GM.DBM.CurrentPlayer.playerId
            });
            GM.NM.CallNet(FRIENDLIST, hash_data, OnGetFriendListCallback, false);
        }

        private void GetFriendListNative(JsonData data) {
        }

        private NetManager.Del_RequestBack OnGetOnlineStateCallback;

        public void Reg_GetOnlineState(NetManager.Del_RequestBack back, bool plus = true) {
            if (plus) {
                OnGetOnlineStateCallback += back;
            }
            else {
                OnGetOnlineStateCallback = back;
            }
        }

        public void UnReg_GetOnlineState(NetManager.Del_RequestBack back = null) {
            if (back != null) {
                OnGetOnlineStateCallback -= back;
            }
            else {
                OnGetOnlineStateCallback = null;
            }
        }

        private const string ONLINE_STATE = "sync/onlinegameuser";

        /// <summary>
        /// Uses the three-argument CallNet, leaving the trailing arguments at their defaults,
        /// unlike the heartbeat and friend-list requests, which pass false.
        /// </summary>
        public void GetOnlineState() {
            if (GM.DBM.CurrentPlayer.playerId == 0) {
                return;
            }
            Hashtable hash_data = MakeURLData(new object[] {
                "userNo", GM.DBM.UserNo,
                "playerId", GM.DBM.CurrentPlayer.playerId
            });
            GM.NM.CallNet(ONLINE_STATE, hash_data, OnGetOnlineStateCallback);
        }

        /// <summary>
        /// Clears the base class's delegates, then all three reply fields.
        /// </summary>
        public override void ReleaseDelegate() {
            base.ReleaseDelegate();
            OnNotificationHeartCallback = null;
            OnGetFriendListCallback = null;
            OnGetOnlineStateCallback = null;
        }
    }
}
