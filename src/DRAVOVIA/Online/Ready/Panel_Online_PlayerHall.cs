/*
 * Lists online players for the current game mode in pages of eight slots under three tabs
 * (country, group, global), and handles invitations in both directions until a match scene loads.
 * Open registers five network keys, titles the panel by mode and requests the global tab. Every
 * list request goes through GetOnlinePlayersBy, which allows one request per second of real time,
 * records the page and tab, and shows loading until player_list_back_Callback fills the slots. A
 * search.invite.back answer of type 1 starts a 10-second wait, which a reply push or the timeout
 * ends. An accepted reply on either side opens a play room, orders the two players and loads the
 * scene for the current game.
 */
using UnityEngine;
using TeldaDor;
using LitJson;

namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// 选择待战玩家
    /// </summary>
    public class Panel_Online_PlayerHall :AirPanel
    {
        /// <summary>
        /// Filled from the children in Awake. player_list_back_Callback writes slots 0 to 7, so the
        /// hierarchy must hold at least eight items.
        /// </summary>
        private OnlinePlayerItem[] mOnlinePlayerItems;
        public  UISprite _title_sprite;

        public GameObject _BtnNext;
        public GameObject _BtnPre;
        public UISprite[] _Tabs;

		/// <summary>
		/// The values are sent to the server as the list type and are not contiguous; SelectTab
		/// maps them to tab indices.
		/// </summary>
		public enum TAB_TYPE
		{
            COUNTRY = 1,
            GROUP = 3,
            GLOBAL = 4
		}
        private UILabel[] mTabNames;

        /// <summary>
        /// A fresh panel starts on page 1 of the global tab.
        /// </summary>
        private int mPageIndex = 1, mPageType = (int)TAB_TYPE.GLOBAL;
        private int mCurrentPlayerCount;
        private string mInvokingKey;
        /// <summary>
        /// Starts at 0, so the throttle in GetOnlinePlayersBy also refuses any request made during
        /// the first second of real time.
        /// </summary>
        private float mLastReloadTime;

        void Awake()
        {
            mOnlinePlayerItems = this.GetComponentsInChildren<OnlinePlayerItem>();
            foreach(OnlinePlayerItem opi in mOnlinePlayerItems)
            {
                // Every slot starts empty until the first list reply arrives.
                opi.Init(null, false);
            }


            mTabNames = new UILabel[_Tabs.Length];
            for(int i = 0 ; i < _Tabs.Length ; ++i)
            {
                // mTabNames[i] is the label under _Tabs[i]. SelectTab recolours labels and sprites
                // using the same index.
                mTabNames[i] = _Tabs[i].GetComponentInChildren<UILabel>();
            }
        }

        /// <summary>
        /// 取得玩家列表
        /// </summary>
        public override void Open()
        {
            base.Open();

            // Each key matches, with dots written as underscores, one of the private *_Callback
            // methods in this class; nothing in this class calls those methods directly.
            GM.NM.OnlineNet.Reg_Callback("player.list.back", this.gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("search.invite.back", this.gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("search.invite.push", this.gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("search.reply.back", this.gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("search.reply.push", this.gameObject, false);

            // Every Open restarts at page 1 with no players counted, so OnClickReload and paging
            // do not carry over from an earlier visit.
            mPageIndex = 1;
            mCurrentPlayerCount = 0;

            string text = string.Empty;
            int size = 0;
            // If none of the three modes is set, the title gets an empty sprite name and width 0.
            if(GM.GJ.IsOnline01)
            {
                text = "01";
                size = 355;
            }
            else if(GM.GJ.IsOnlineCR)
            {
                text = "Cricket";
                size = 450;
            }
            else if(GM.GJ.IsOnlinePractice)
            {
                text = "Practice";
                size = 450;
            }
            _title_sprite.spriteName = text;
            _title_sprite.width = size;

            GetOnlinePlayersByGlobal();
        }

        void OnDisable()
        {
        }


        /// <summary>
        /// 退出玩家列表
        /// </summary>
        public override void GoBack()
        {
            // base.GoBack is not called. Leaving happens when the server answers the out code:
            // select.game.back is registered first, so select_game_back_Callback can move to
            // Panel_Online_SelectGame.
            GM.LEDController.ResetLED();
            GM.NM.OnlineNet.Reg_Callback("select.game.back", this.gameObject, true);
            GM.NM.OnlineNet.SelectGameBy(GameJudge.OnlineGameCode.ONLINE_GAMECODE_OUT, string.Empty);
            GM.LEDController.OnlineRoby();
        }

        private void select_game_back_Callback(JsonData data)
        {
            GM.PM.GoPage<Panel_Online_SelectGame>();
        }


        private void player_list_back_Callback(JsonData data)
        {
            GM.PM.Loading(false);

            // The data array is turned back into JSON text so JsonMapper can map it to
            // PlayerEntity[].
            JsonData players = data["data"];
            PlayerEntity[] peArr = JsonMapper.ToObject<PlayerEntity[]>(players.ToJson());

            // Previous is offered only beyond page 1.
            if (mPageIndex > 1)
            {
                _BtnPre.SetActive(true);
            }
            else
            {
                _BtnPre.SetActive(false);
            }


            mCurrentPlayerCount = peArr.Length;
            // Next shows only for a full page: 8 players show Next, 5 hide it.
            _BtnNext.SetActive(mCurrentPlayerCount >= 8 ? true : false);

				Log.i("当前在标签"+mPageType);

            for (int i = 0; i < mCurrentPlayerCount; i++)
            {
                // The second Init argument is true only on the group tab.
                mOnlinePlayerItems[i].Init(peArr[i], mPageType == (int)TAB_TYPE.GROUP ? true : false);
            }
            // Slots past the returned count are cleared. For example, 3 players fill slots 0 to 2
            // and empty slots 3 to 7.
            for (int i = mCurrentPlayerCount; i < 8; i++)
            {
                mOnlinePlayerItems[i].Init(null, false);
            }
        }

        /// <summary>
        /// 取得在线玩家
        /// </summary>
        private bool GetOnlinePlayersBy(int type, int index = 1)
        {
            // A request under one second of real time after the last accepted one is refused
            // before any state changes. For example, with the last request at 10.2 s, a call at
            // 10.9 s returns false, so the tab buttons do not switch.
            if (Time.realtimeSinceStartup - mLastReloadTime < 1f)
            {
                Log.w("too fast man!");
                return false;
            }
            GM.PM.Loading(true);

            // Indices below 1 are stored as page 1, so Previous on page 1 keeps mPageIndex at 1.
            if (index < 1)
            {
                mPageIndex = 1;
            }
            else
            {
                mPageIndex = index;
            }
            mPageType = type;

            // Only accepted requests restart the one-second window.
            mLastReloadTime = Time.realtimeSinceStartup;
            GM.NM.OnlineNet.GetPlayers(type, index);
            return true;
        }



        /// <summary>
        /// 下一页
        /// </summary>
        public void GetNextPagePlayers()
        {
            GetOnlinePlayersBy(mPageType, mPageIndex + 1);
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void GetPrePagePlayers()
        {
            GetOnlinePlayersBy(mPageType, mPageIndex -1);
        }

        /// <summary>
        /// 国同胞
        /// </summary>
        public void GetOnlinePlayersByContry()
        {
            // The tab highlight changes only when the request was accepted.
            if(GetOnlinePlayersBy((int)TAB_TYPE.COUNTRY, 1))
            {
                this.SelectTab(TAB_TYPE.COUNTRY);
            }
        }

        /// <summary>
        /// 俱乐部
        /// </summary>
        public void GetOnlinePlayersByGroup()
        {
            if(GetOnlinePlayersBy((int)TAB_TYPE.GROUP, 1))
            {
                this.SelectTab(TAB_TYPE.GROUP);
            }
        }

        /// <summary>
        /// 全球
        /// </summary>
        public void GetOnlinePlayersByGlobal()
        {
            if(GetOnlinePlayersBy((int)TAB_TYPE.GLOBAL, 1))
            {
                this.SelectTab(TAB_TYPE.GLOBAL);
            }
        }

        private void GetOnlinePlayersAutoRefresh()
        {
            GetOnlinePlayersBy(mPageType, mPageIndex);
        }

        /// <summary>
        /// Resets every tab to the Tab1 sprite with a white label, then marks the chosen one with
        /// Tab2 and black. COUNTRY maps to index 0, GLOBAL to 1 and GROUP to 2, which is not the
        /// enum order.
        /// </summary>
        public void SelectTab(TAB_TYPE type)
        {
            foreach(UISprite us in _Tabs)
            {
                us.spriteName = "Tab1";
            }

            foreach(UILabel ul in mTabNames)
            {
                ul.color = Color.white;
			}

            // An unlisted value falls back to index 0, the country tab.
            int selectIndex = 0;
            switch(type)
            {
            case TAB_TYPE.COUNTRY:
                selectIndex = 0;
                break;
            case TAB_TYPE.GLOBAL:
                selectIndex = 1;
                break;
            case TAB_TYPE.GROUP:
                selectIndex = 2;
                break;
            default:
                break;
            }

            _Tabs[selectIndex].spriteName = "Tab2";
            mTabNames[selectIndex].color = Color.black;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void OnClickReload()
        {
            // With fewer than 8 players on the page it reloads from page 1; otherwise it reloads
            // the same page. For example, page 3 holding 5 players reloads page 1.
            if(mCurrentPlayerCount < 8)
            {
                GetOnlinePlayersBy(mPageType, 1);
            }
            else
            {
                GetOnlinePlayersBy(mPageType, mPageIndex);
            }
        }

        private void StartWaitting()
        {
            GM.PM.Loading(true);
            // Invoke uses the method name as a string, so renaming OnWaittingTimeOut needs the
            // same change here and in StopWaitting.
            Invoke("OnWaittingTimeOut", 10f);
        }
        private void StopWaitting()
        {
            GM.LEDController.ResetLED();
            GM.PM.Loading(false);
            // Cancels the timeout only if it is still pending, so an answer that arrives after the
            // timeout simply clears the LED and loading.
            if (IsInvoking("OnWaittingTimeOut")) CancelInvoke("OnWaittingTimeOut");
        }
        private void OnWaittingTimeOut()
        {
            GM.LEDController.ResetLED();
            GM.PM.Loading(false);
            GM.PM.Toast("MOnlineOfflineplayer");

            // Without an index this reloads page 1 of the current tab.
            GetOnlinePlayersBy(mPageType);
        }

        private void search_invite_back_Callback(JsonData data)
        {
            // Only type 1 keeps loading on and waits for the reply push. Types 3, 4 and 5 report a
            // player in a game; 2, 6 and any other value report the player offline. Every case
            // except 1 reloads the list.
            switch ((int)data["type"])
            {
                case 1://自己处理
                    StartWaitting();
                    break;
                case 3://Gaming
                    GM.PM.Toast("MOnlineGameingplayer");
                    GM.PM.Loading(false);
                    GetOnlinePlayersBy(mPageType);
                    break;
                case 4://queue
                    GM.PM.Toast("MOnlineGameingplayer");
                    GM.PM.Loading(false);
                    GetOnlinePlayersBy(mPageType);
                    break;
                case 5:
                    GM.PM.Toast("MOnlineGameingplayer");
                    GM.PM.Loading(false);
                    GetOnlinePlayersBy(mPageType);
                    break;
                case 2://OffLine
                case 6://OffLine
                default:
                    GM.PM.Toast("MOnlineOfflineplayer");
                    GM.PM.Loading(false);
                    GetOnlinePlayersBy(mPageType);
                    break;
            }
        }

        //收到别人的邀请
        private void search_invite_push_Callback(JsonData data)
        {
            // Hands the raw push to the invite panel for the active mode; with no mode set the
            // invite is dropped.
            if (GM.GJ.IsOnline01)
            {
                GM.PM.GetPage<Panel_Online_01InviteIn>().OpenWith(data);
            }
            else if (GM.GJ.IsOnlineCR)
            {
                GM.PM.GetPage<Panel_Online_CRInviteIn>().OpenWith(data);
            }
            else if (GM.GJ.IsOnlinePractice)
            {
                GM.PM.GetPage<Panel_Online_PracticeInviteIn>().OpenWith(data);
            }
        }

        private void search_reply_push_Callback(JsonData info)
        {
            // Stopping the wait first keeps the 10-second timeout from firing after an answer has
            // arrived.
            StopWaitting();

            JsonData data = info["data"];
            switch((int)data["type"])
            {
            case 1://agree
                GM.PM.Loading(true);
                // Here the room is opened with true and the rival is listed first.
                // search_reply_back_Callback opens it with false and lists the current player
                // first.
                GM.NM.OnlineNet.NewPlayRoom(data["videoIp"].ToString(), (int)data["videoPort"], (int)data["roomId"], true);
                GM.GJ.ReadyPlayers(new PlayerEntity[] { GM.NM.OnlineNet.Rival, GM.DBM.CurrentPlayer });
                // A set ChangePlayerOrder reverses the list built just above and is then cleared,
                // so it applies to one match only.
                if (GM.GJ.ChangePlayerOrder)
                {
                    GM.GJ.PlayersList.Reverse();
                    GM.GJ.ChangePlayerOrder = false;
                }
                this.GoMatchPage();
                break;
            case 2://refuse
                GM.PM.Toast("MOnlineInviterefused");
                GM.PM.Loading(false);
                break;
            default:
                GM.PM.Toast("MOnlineOfflineplayer");
                GM.PM.Loading(false);
                break;
            }
        }
        //别人回复我的
        private void search_reply_back_Callback(JsonData data)
        {
            // Loading is cleared for every reply and turned back on only for an agree.
            GM.PM.Loading(false);
            switch ((int)data["type"])
            {
                case 1://agree
                    GM.PM.Loading(true);
                    GM.NM.OnlineNet.NewPlayRoom(data["videoIp"].ToString(), (int)data["videoPort"], (int)data["roomId"], false);
                    GM.GJ.ReadyPlayers(new PlayerEntity[]{ GM.DBM.CurrentPlayer, GM.NM.OnlineNet.Rival });
                    if (GM.GJ.ChangePlayerOrder)
                    {
                        GM.GJ.PlayersList.Reverse();
                        GM.GJ.ChangePlayerOrder = false;
                    }
                this.GoMatchPage();
                break;
                case 2://refuse
                    Log.i("OnReplyFromSelf_Callback: refuse!!");
                    break;
                default:
                    Log.i("OnReplyFromSelf_Callback: offline!!");
                    break;
            }
        }
        /// <summary>
        /// Online 01 and Cricket each have one scene. Practice picks its scene from CurrentGameId
        /// 103 to 106, and any other id loads nothing.
        /// </summary>
        private void GoMatchPage()
        {
            if (GM.GJ.IsOnline01)
            {
                GM.PM.LoadScene(Conster.SceneName.ZeroOneOnline, false);
            }
            else if (GM.GJ.IsOnlineCR)
            {
                GM.PM.LoadScene(Conster.SceneName.CROnline, false);
            }
            else if (GM.GJ.IsOnlinePractice)
            {
                switch (GM.DBM.CurrentGameId)
                {
                    case 103:
                        GM.PM.LoadScene(Conster.SceneName.CountUpOnline, false);
                        break;
                    case 104:
                        GM.PM.LoadScene(Conster.SceneName.CricketCountUpOnline, false);
                        break;
                    case 105:
                        GM.PM.LoadScene(Conster.SceneName.HalfItOnline, false);
                        break;
                    case 106:
                        GM.PM.LoadScene(Conster.SceneName.ShootforceOnline, false);//shootnumber
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
