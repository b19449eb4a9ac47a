/*
 * Queues heartbeat notifications and shows them one at a time as a banner that slides in, stays
 * for mTime seconds and slides out. OpenWith parses a batch, NotifyRecord merges repeats, and Show
 * dequeues the next entry, builds its text and schedules Dismiss. DismissCompleted then shows the
 * following entry, so the queue drains through that Invoke chain. These steps share mNotifyList,
 * mTypeRecord, mNotifyMembers and mIsShowUp, and only type 8 entries bypass merging.
 */
using UnityEngine;
using System.Collections;
using System;
using static GBEntities;
using TeldaDor;
using TeldaDor.NGUI;
using LitJson;
using static Conster;
using System.Text;
using System.Collections.Generic;
namespace TeldaDor
{
    /// <summary>
    /// 通知UI管理
    /// </summary>
    public class Panel_Notification : AirPanel {

        /// <summary>
        /// These are the values of each JSON entry's type field. Type 2 is matched but does
        /// nothing, and unknown values are skipped.
        /// </summary>
        private const int NOTIFY_FRIEND_LOGIN = 1;
        private const int NOTIFY_CHANGE_TOKEN = 2;
        private const int NOTIFY_FRIEND = 3;
        private const int NOTIFY_MESSAGE = 4;
        private const int NOTIFY_GLOBAL = 8;

        public UILabel _Lab_Content;
        public UISprite _Icon;
        public UISprite _Bg;
        public UISprite _BtnBack;
        public GameObject _NotifiObject;
        /// <summary>
        /// Banner display time in seconds. Each batch's time value replaces it, and so does a
        /// global entry's showContinueTime, which then stays for later banners until the next
        /// batch.
        /// </summary>
        private int mTime = 4;
        /// <summary>
        /// Seconds for each slide in or out. It is also the delay between Dismiss and
        /// DismissCompleted.
        /// </summary>
        private float mPopTime = 1;


        

        /// <summary>
        /// Entries waiting to be shown. There is at most one per non-global type at a time, because
        /// NotifyRecord folds later ones into a count.
        /// </summary>
        private Queue mNotifyList;
        /// <summary>
        /// True from Show until DismissCompleted, so OpenWith doesn't start a second banner over
        /// one already showing.
        /// </summary>
        private bool mIsShowUp;



        private string mLan_More;
        private string mLan_Human;
        private string mLan_FriendLogup;
        private string mLan_MakeFriend;
        private string mLan_Message;

        private HeartMsgEntity mCurrentNotify;

        /// <summary>
        /// One single-entry table per member seen, mapping notification type to memberId. Show
        /// drops the tables whose type it displays.
        /// </summary>
        List<Hashtable> mNotifyMembers = new List<Hashtable>();

        /// <summary>
        /// For each type, how many extra notifications were merged into the queued one. Show reads
        /// this count and removes it.
        /// </summary>
        Hashtable mTypeRecord = new Hashtable();

        void Awake()
        {
            mIsShowUp = false;
            mNotifyList = new Queue();
            mLan_More = GM.DBM.CheckLanguageData("MNotify_More");
            mLan_Human = GM.DBM.CheckLanguageData("MNotify_Human");
            mLan_FriendLogup = GM.DBM.CheckLanguageData("MNotify_FriendLogup");
            mLan_MakeFriend = GM.DBM.CheckLanguageData("MNotify_MakeFriend");
            mLan_Message = GM.DBM.CheckLanguageData("MNotify_Message");
        }
        void OnDestroy()
        {

            // Cancels both pending timed calls, so neither the auto-dismiss nor the follow-up show
            // is left waiting when the panel goes away.
            if (IsInvoking("Dismiss"))
            {
                CancelInvoke("Dismiss");
            }

            if (IsInvoking("DismissCompleted"))
            {
                CancelInvoke("DismissCompleted");
            }
        }

        /// <summary>
        /// 记录通知消息
        /// </summary>
        /// <param name="type"></param>
        private void NotifyRecord(object msg,int type)
        {
            // Global entries are queued as they arrive, with no merging or counting.
            if(type == NOTIFY_GLOBAL)
            {
                mNotifyList.Enqueue(msg);
                return;
            }

            bool TypeExist = false;
            bool MemberExist = false;
            if(mNotifyMembers.Count>0)
            {
                // A member counts as seen if any table holds their memberId, whatever the type. A
                // seen member's new notification is dropped entirely.
                foreach (Hashtable mht in mNotifyMembers)
                {
                    if (mht.ContainsValue(((HeartMsgEntity)msg).memberId))
                    {
                        MemberExist=true;
                    }
                }
            }

            if (!MemberExist)
            {
                Hashtable memberht = new Hashtable();
                memberht.Add(type, ((HeartMsgEntity)msg).memberId);
                mNotifyMembers.Add(memberht);
           
            }
            foreach (object hnm in mNotifyList)
            {
                if(((HeartMsgEntity)hnm).type == type)
                {
                    TypeExist = true;
                    break;
                }
            }

            // For a new member, if no entry of this type is queued, the message is queued and its
            // count starts at 0; otherwise only the count rises. For example, friend logins from
            // A, B and C leave A queued with a count of 2.
            if(!TypeExist)
            {
                if(!MemberExist)
                {
                    //not the same type,so enqueue for show in UI
                    mNotifyList.Enqueue(msg);
                    if (mTypeRecord.ContainsKey(type))
                    {
                        mTypeRecord[type] = (int)mTypeRecord[type] + 1;
                    }
                    else
                    {
                        mTypeRecord.Add(type,0);
                    }
                }
                    

            }
            else
            {
                if (!MemberExist)
                {
                    if (mTypeRecord.ContainsKey(type))
                    {
                        mTypeRecord[type] = (int)mTypeRecord[type] + 1;
                    }
                    else
                    {
                        mTypeRecord.Add(type, 0);
                    }
                }
                    
            }
        }


        public override void OpenWith(object info)
        {
         
            Opened = true;
            if (info != null)
            {
                Hashtable infoHT = (Hashtable)info;
                // The cast requires time to be boxed as an int.
                mTime = (int)infoHT["time"];
                JsonData notifyData = (JsonData)infoHT["notify"];
                for (int i = 0; i < notifyData.Count; i++)
                {
                    int type = (int)notifyData[i]["type"];
                
                    switch (type)
                    {
                        case NOTIFY_FRIEND_LOGIN:
                            HearNotifyForOnlyContent entity1 = JsonMapper.ToObject<HearNotifyForOnlyContent>(notifyData[i].ToJson());
                            NotifyRecord(entity1, type);
                            break;
                        case NOTIFY_CHANGE_TOKEN:
                            break;
                        case NOTIFY_FRIEND:
                            // The friend and message counters rise for every entry, even one that
                            // NotifyRecord later merges or drops.
                            GM.DBM.Heart_FriendCount++;
                            HearNotifyForOnlyContent entity3 = JsonMapper.ToObject<HearNotifyForOnlyContent>(notifyData[i].ToJson());
                            NotifyRecord(entity3, type);
                            break;
                        case NOTIFY_MESSAGE:
                            GM.DBM.Heart_MessageCount++;
                            HearNotifyForLoginAndMessage entity4 = JsonMapper.ToObject<HearNotifyForLoginAndMessage>(notifyData[i].ToJson());
                            NotifyRecord(entity4, type);
                            break;
                        case NOTIFY_GLOBAL:
                            HeartNotifyForAll entity8 = JsonMapper.ToObject<HeartNotifyForAll>(notifyData[i].ToJson());
                            // A global entry is kept when showCountry is empty or contains
                            // GM.DBM.Language as a substring.
                            if (entity8.showCountry.Equals(string.Empty) || entity8.showCountry.Contains(GM.DBM.Language))
                            {
                                   NotifyRecord(entity8, type);
                            }
           
                            break;
                        default:
                            break;
                    }
          
                }

                // Only these four scenes start a banner. Anywhere else, entries wait in the queue
                // for a later batch opened in one of them.
                if (GM.PM.CurrentSceneName.Equals(SceneName.UI.ToString()) ||
                   GM.PM.CurrentSceneName.Equals(SceneName.MyData.ToString()) ||
                   GM.PM.CurrentSceneName.Equals(SceneName.MyPage.ToString()) ||
                   GM.PM.CurrentSceneName.Equals(SceneName.Online.ToString()))
                {
                    if (!mIsShowUp)
                    {
                        Show();
                    }
                    
                }
                
            }
        }

        private void ShowCompleted()
        {
            
            Log.i("ShowCompleted 1");
        }
        private void DismissCompleted()
        {
            Log.i("DismissCompleted");
            mIsShowUp = false;
            // Chains to the next queued entry, which is how the queue drains without new batches.
            if(mNotifyList.Count>0)
            {
                Show();
            }
            else
            {
                _Lab_Content.text = string.Empty;
            }

        }


        /// <summary>
        /// Joins the name, a space, the merged-count phrase when count is above 0, and then the
        /// tip. Count 2 gives name, space, mLan_More, "2", mLan_Human, tip.
        /// </summary>
        private string MakeContent(string name,int count,string tipContent)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(name);
            builder.Append(" ");
            if(count>0)
            {
                builder.Append(mLan_More);
                builder.Append(count.ToString());
                builder.Append(mLan_Human);
            }
            builder.Append(tipContent);
            return builder.ToString();
        }



        public void Show()
        {
            // An empty queue leaves mIsShowUp untouched and schedules nothing.
            if(mNotifyList.Count == 0)
            {
                return;
            }
            mCurrentNotify = (HeartMsgEntity)mNotifyList.Dequeue();
            int recordCount = 0;
            if(mTypeRecord.Count>0 && mTypeRecord.ContainsKey(mCurrentNotify.type))
            {
               
                recordCount = (int)mTypeRecord[mCurrentNotify.type];
            }
            // The count is removed as soon as it is read, so the next entry of this type starts
            // afresh.
            if (mTypeRecord.ContainsKey(mCurrentNotify.type))
            {
                mTypeRecord.Remove(mCurrentNotify.type);
            }
            int length = mNotifyMembers.Count - 1;
            // Iterating backwards lets RemoveAt run without skipping entries. Clearing this type's
            // members lets them be recorded again.
            for (int i = length; i >=0; i--)
            {
                if (mNotifyMembers[i].ContainsKey(mCurrentNotify.type))
                {
                    mNotifyMembers.RemoveAt(i);
                }
            }
            string content = string.Empty;
            switch (mCurrentNotify.type)
            {
                case NOTIFY_FRIEND_LOGIN:
                    
                    _Icon.spriteName = "LoginPerson";
                    HearNotifyForOnlyContent entity1 = (HearNotifyForOnlyContent)(object)mCurrentNotify;
                    content = MakeContent(entity1.content,recordCount,mLan_FriendLogup);
                    _Lab_Content.color = Color.white;
                    GM.LEDController.FriendLogin();
                    break;
                case NOTIFY_CHANGE_TOKEN:
                    break;
                case NOTIFY_FRIEND:
                    _Icon.spriteName = "HeartIcon";
                    _Icon.color = new Color32(255, 105, 150, 255);
                    HearNotifyForOnlyContent entity3 = (HearNotifyForOnlyContent)(object)mCurrentNotify;
                    content = MakeContent(entity3.content, recordCount, mLan_MakeFriend);
                    _Lab_Content.color = Color.white;
                    GM.LEDController.ReciveFriendRequest();
                    break;
                case NOTIFY_MESSAGE:
                    _Icon.spriteName = "MessageIcon";
                    _Icon.color = new Color32(90, 220, 60, 255);
                    HearNotifyForLoginAndMessage entity4 = (HearNotifyForLoginAndMessage)(object)mCurrentNotify;
                    content = MakeContent(entity4.Name, recordCount, mLan_Message);
                    _Lab_Content.color = Color.white;
                    GM.LEDController.ReciveMessage();
                    break;
                case NOTIFY_GLOBAL:
                    HeartNotifyForAll entity8 = (HeartNotifyForAll)(object)mCurrentNotify;
                    _Icon.GetComponent<URLTexture>().LoadPic(entity8.iconPath, false, -1);
                    content = entity8.content;
                    // Both colours are four semicolon-separated numbers parsed as red, green, blue
                    // and alpha. For example, "1;1;1;1" gives opaque white.
                    string[] txtColor = entity8.txtColor.Split(';');
                    _Lab_Content.color = new Color(float.Parse(txtColor[0]), float.Parse(txtColor[1]), float.Parse(txtColor[2]), float.Parse(txtColor[3]));
                    string[] bgColor = entity8.bgColor.Split(';');
                    _Bg.color = new Color(float.Parse(bgColor[0]), float.Parse(bgColor[1]), float.Parse(bgColor[2]), float.Parse(bgColor[3]));
                    mTime = entity8.showContinueTime;
                    break;
               
                default:
                    break;
            }
            _Lab_Content.text = content;

            mIsShowUp = true;

            // The timer and the slide-in start together, so the mTime seconds include the mPopTime
            // slide-in.
            Invoke("Dismiss", mTime);
            iTween.MoveTo(_NotifiObject, iTween.Hash(
            "position", Vector3.zero,
            "islocal", true,
            "time", mPopTime));


        }

        public void Dismiss()
        {
            // Cancelling first means a manual Dismiss stops the timed one from running a second
            // time.
            if (IsInvoking("Dismiss"))
            {
                CancelInvoke("Dismiss");
            }
            Invoke("DismissCompleted",mPopTime);


            // Slides the banner back up to local y 200 while DismissCompleted waits the same
            // mPopTime.
            iTween.MoveTo(_NotifiObject, iTween.Hash(
            "y", 200f,
            "islocal", true,
            "time", mPopTime));
        }

        public void OnClick()
        {
            // Only global entries react. A urlPath containing http opens in the browser, and any
            // other non-empty value must parse as an integer page index.
            if(mCurrentNotify.type == NOTIFY_GLOBAL)
            {

                HeartNotifyForAll entity8 = (HeartNotifyForAll)(object)mCurrentNotify;
                if (!entity8.urlPath.Equals(string.Empty))
                {
                    if (entity8.urlPath.Contains("http"))//link in web
                    {
                        Application.OpenURL(entity8.urlPath);
                    }
                    else//jump in scene
                    {
                        JumpInNativePage(int.Parse(entity8.urlPath));
                    }
                }
            }
        }

        private void JumpInNativePage(int index)
        {
            switch(index)
            {
                case 1:
                    
                    break;
            }
        }

    }
}
