/*
 * Message screen that shows a paged list of chat partners through five PlayerItemByChat rows, plus
 * a chat board for one partner. Open registers the list callback, resets to page 1 and requests
 * the page. The Next and Pre buttons change mPage and request again. ShowChatBoard loads the
 * partner's history once, oldest first, then polls GetNewestMsg after 4 seconds and every 3
 * seconds, with mLastChatId as the cursor. CloseChatBoard, which Close and OnDisable both call,
 * stops that polling. CheckMessages removes duplicate bubbles that the polling can add.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using TeldaDor.NGUI;

using static Conster;

using static GBEntities;

using LitJson;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Message : AirPanel
    {

        /// <summary>
        /// 普通消息列表的item 最大5个
        /// </summary>
        DRAVOVIA.Account.UI.Message.PlayerItemByChat[] mPlayerItemByChat;




        public Transform _PlayerCard_Anchor;
        Panel_Player_Card mPlayerCardBoard;
        /// <summary>
        /// Created lazily on first use. The first access also moves the card under
        /// _PlayerCard_Anchor at local zero, and later accesses reuse it.
        /// </summary>
        private Panel_Player_Card PlayerCardBoard
        {
            get
            {
                if (mPlayerCardBoard == null)
                {
                    mPlayerCardBoard = GM.PM.GetPage<Panel_Player_Card>();
                    mPlayerCardBoard.transform.SetParent(_PlayerCard_Anchor);
                    mPlayerCardBoard.transform.localPosition = Vector3.zero;
                }

                return mPlayerCardBoard;
            }
        }

        public URLTexture _Rival_Portrait;
        public UILabel _Lab_Name;

        public GameObject _Btn_Next;
        public GameObject _Btn_Pre;

        public UIGrid _ChatGrid;

        public GameObject _Pre_MessageItem;
        public GameObject _BottomObjects;

        int mPage = 1;

        void Awake()
        {
            // Passing true includes inactive rows, which matters because empty rows deactivate
            // themselves. The list loop indexes 0 to 4, so at least five rows must exist.
            mPlayerItemByChat = this.GetComponentsInChildren<DRAVOVIA.Account.UI.Message.PlayerItemByChat>(true);
        }

        public override void Open()
        {
            base.Open();

            // Opening the panel counts every message as seen and resets the global unread counter
            // to zero.
            GM.DBM.Heart_MessageCount = 0;

            _BottomObjects.SetActive(false);

            // The callback fills the rows for whichever page was last requested.
            GM.NM.MsgNet.Reg_GetChatPlayers((delegate(JsonData data)
            {
                PlayerEntity[] player = JsonMapper.ToObject<PlayerEntity[]>(data["chatPlayers"].ToJson());

                int lenght = player.Length;

                _Btn_Next.SetActive(true);
                _Btn_Pre.SetActive(true);
                if (mPage <= 1)
                {
                    _Btn_Pre.SetActive(false);
                }
                // Only a page of fewer than five hides Next. With a full page, Next stays visible.
                if (lenght < 5)
                {
                    _Btn_Next.SetActive(false);
                }

                for (int i = 0; i < 5; i++)
                {
                    if (lenght < (i + 1))
                    {
                        // Slots past the end get a new PlayerEntity. Init treats it as an empty
                        // slot through its "-1" dranetecId.
                        mPlayerItemByChat[i].Init(new PlayerEntity());
                    }
                    else
                    {
                        mPlayerItemByChat[i].Init(player[i]);
                    }

                }
            }), false);
            // The page is reset after the callback is registered and before the request, so Open
            // always shows page 1.
            mPage = 1;
            RefreshCurrentPage();
        }


        /// <summary>
        /// Changing page also destroys every bubble in the chat grid. The board header and polling
        /// are left as they are.
        /// </summary>
        public void RefreshCurrentPage()
        {
            GM.NM.MsgNet.GetChatPlayers(mPage);

            foreach (Transform tf in _ChatGrid.GetChildList())
            {
                GameObject.Destroy(tf.gameObject);
            }
        }

        public void NextPage()
        {
            mPage++;
            RefreshCurrentPage();
        }
        public void PrePage()
        {
            // mPage has no lower bound here; on page 1 the Pre button is hidden by the list
            // callback.
            mPage--;
            RefreshCurrentPage();
        }

        public override void Close()
        {
            base.Close();
            CloseChatBoard();
        }

        void OnDisable()
        {
            CloseChatBoard();
        }

        /// <summary>
        /// Keeps the first bubble for each ChatEntity.id in child order and destroys later ones,
        /// using the Hashtable only as a set of ids. For example, ids 7, 8, 7 lose the third
        /// bubble. The grid is repositioned only when something was removed.
        /// </summary>
        void CheckMessages()
        {
            DRAVOVIA.Account.UI.Message.MessageItem[] mis = _ChatGrid.GetComponentsInChildren<DRAVOVIA.Account.UI.Message.MessageItem>();
            Hashtable ht = new Hashtable();
            bool HasMore = false;
            foreach (DRAVOVIA.Account.UI.Message.MessageItem mi in mis)
            {
                if (ht.ContainsKey(mi.ChatEntity.id))
                {
                    HasMore = true;
                    GameObject.Destroy(mi.gameObject);
                }
                else
                {
                    ht.Add(mi.ChatEntity.id, string.Empty);
                }
            }

            if (HasMore)
            {
                _ChatGrid.repositionNow = true;
                _ChatGrid.GetComponentInParent<UIScrollView>().MoveToTop();
            }

            ht = null;
        }

        /// <summary>
        /// Polled by InvokeRepeating from ShowChatBoard. It asks for messages newer than
        /// mLastChatId and appends a bubble for each one that involves the partner or the local
        /// player.
        /// </summary>
        public void GetNewestMsg()
        {
            GM.NM.MsgNet.Reg_GetChatNewestMessage(new NetManager.Del_RequestBack(
                (delegate(JsonData data)
                {
                    ChatEntity[] mChats = JsonMapper.ToObject<ChatEntity[]>(data["messages"].ToJson());
                    int count = 0;

                    if (mChats.Length > 0)
                    {
                        foreach (ChatEntity chat in mChats)
                        {
                            // A message passes if either its sender or its receiver is the partner
                            // or the local player.
                            if (chat.sendId.Equals(mPlayer.dranetecId) ||
                                chat.receiveId.Equals(mPlayer.dranetecId) ||
                                chat.sendId.Equals(GM.DBM.DranetecId) ||
                                chat.receiveId.Equals(GM.DBM.DranetecId)
                                )
                            {
                                GameObject go = NGUITools.AddChild(_ChatGrid.gameObject, _Pre_MessageItem);

                                DRAVOVIA.Account.UI.Message.MessageItem mMessage = go.GetComponent<DRAVOVIA.Account.UI.Message.MessageItem>();

                                mMessage.Init(chat, mPlayer);

                                count++;
                            }

                        }
                    }

                    if (count > 0)
                    {
                        // The cursor moves only when at least one bubble was added, and it takes
                        // the first element of the reply as received.
                        mLastChatId = mChats[0].id;

                        _ChatGrid.repositionNow = true;
                        _ChatGrid.GetComponentInParent<UIScrollView>().MoveToTop();

                        // Polling can return messages that are already on screen, so duplicates
                        // are pruned after every append.
                        CheckMessages();
                    }

                })
                ), false);

            GM.NM.MsgNet.GetChatNewestMessage(mPlayer.chatId, mLastChatId);
        }

        PlayerEntity mPlayer;
        /// <summary>
        /// 打开聊天面板
        /// </summary>
        public void ShowChatBoard(PlayerEntity player)
        {
            _Rival_Portrait.LoadPic(player.imagePass);
            _Lab_Name.text = player.nickname;

            // Any polling for the previous partner is stopped before mPlayer changes, so old polls
            // cannot add bubbles to the new board.
            if (this.IsInvoking("GetNewestMsg"))
            {
                this.CancelInvoke("GetNewestMsg");
            }
            mPlayer = player;

            // Every row drops its talking marker here, and the clicked row sets its own
            // afterwards.
            foreach (DRAVOVIA.Account.UI.Message.PlayerItemByChat pm in mPlayerItemByChat)
            {
                pm.StopTalking();
            }
            
            GM.NM.MsgNet.Reg_GetChatMessage(new NetManager.Del_RequestBack
                (delegate(JsonData data)
                {

                    GM.NM.MsgNet.UnReg_GetChatMessage(null);


                    // isfriend decides whether voice messages are allowed and which card type
                    // ShowPlayerBoard opens.
                    mPlayer.isfriend = (int)data["isfriend"];
                    _BottomObjects.SetActive(true);
                    ChatEntity[] mChats = JsonMapper.ToObject<ChatEntity[]>(data["messages"].ToJson());
                    if (mChats.Length > 0)
                    {
                        //转换为List并反转
                        System.Collections.Generic.List<ChatEntity> talkerList = new System.Collections.Generic.List<ChatEntity>();
                        // Only the copy is reversed, so the bubbles are added in reverse reply
                        // order while mChats keeps its original order.
                        foreach (ChatEntity c in mChats)
                        {
                            talkerList.Add(c);
                        }
                        //反转Talker列表
                        talkerList.Reverse();

                        int count = 0;
                        foreach (ChatEntity chat in talkerList)
                        {
                            GameObject go = NGUITools.AddChild(_ChatGrid.gameObject, _Pre_MessageItem);

                            DRAVOVIA.Account.UI.Message.MessageItem mMessage = go.GetComponent<DRAVOVIA.Account.UI.Message.MessageItem>();
                            mMessage.Init(chat, mPlayer);

                            count++;
                        }


                        _ChatGrid.repositionNow = true;
                        _ChatGrid.GetComponentInParent<UIScrollView>().MoveToTop();

                        // The cursor is the first element of the unreversed reply, the same rule
                        // GetNewestMsg uses. With no history it is 0.
                        mLastChatId = mChats[0].id;
                    }
                    else
                    {
                        mLastChatId = 0;
                    }


                    if (!this.IsInvoking("GetNewestMsg"))
                    {
                        // The first poll runs 4 seconds after the history arrives, then every 3
                        // seconds. The IsInvoking check stops the schedule from being started
                        // twice.
                        this.InvokeRepeating("GetNewestMsg", 4, 3);
                    }

                }), false
            );

            // Clears the previous partner's bubbles right after the history request is issued and
            // before its reply arrives.
            foreach (Transform tf in _ChatGrid.GetChildList())
            {
                GameObject.Destroy(tf.gameObject);
            }

            // The upper bound is today's local date with a 24:00:00 time, in "yyyy-MM-dd" form.
            GM.NM.MsgNet.GetChatMessage(player.chatId, System.DateTime.Now.ToString("yyyy-MM-dd") + " 24:00:00");


        }

        /// <summary>
        /// Resets the cursor, the header and the bottom buttons and stops polling. Existing bubbles
        /// are not removed here.
        /// </summary>
        public void CloseChatBoard()
        {
            _BottomObjects.SetActive(false);

            mLastChatId = 0;



            _Rival_Portrait.Photo.mainTexture = null;
            _Lab_Name.text = "-";


            if (this.IsInvoking("GetNewestMsg"))
            {
                this.CancelInvoke("GetNewestMsg");
            }
        }

        public void OpenMessageByText()
        {
            GM.PM.GetPage<Panel_Account_Message_Sender>().OpenWith(MoMoUtils.Hash("player", mPlayer, "type", 1/*文字类型*/));
            GM.PM.GetPage<Panel_Account_Message_Sender>().ChangePosition();
        }

        public void OpenMessageByVoice()
        {
            // Voice messages are offered only when the history reply marked the partner as a
            // friend (isfriend == 1); anyone else gets the "voice_Friend" toast.
            if (mPlayer.isfriend != 1)
            {
                GM.PM.Toast("voice_Friend");
                return;
            }

            Hashtable ht = new Hashtable();
            ht["player"] = mPlayer;
            ht["type"] = 2/*语音类型*/;
            GM.PM.GetPage<Panel_Account_Message_Sender>().OpenWith(ht);

            GM.PM.GetPage<Panel_Account_Message_Sender>().ChangePosition();
        }

        /// <summary>
        /// 0 means no cursor yet. It is set by the history reply, advanced by polling and reset by
        /// CloseChatBoard.
        /// </summary>
        int mLastChatId = 0;

        public void ShowPlayerBoard()
        {
            // Friends open the card with type 3, everyone else with type 1.
            PlayerCardBoard.OpenWith(MoMoUtils.Hash("player", mPlayer, "type", (mPlayer.isfriend == 1 ? 3 : 1)));
            PlayerCardBoard.ShowMessageCard();
        }

        public void Go2Top()
        {
            GM.PM.LoadScene(SceneName.UI);
        }
	}
}
