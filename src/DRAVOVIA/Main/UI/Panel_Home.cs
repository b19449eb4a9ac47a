/*
 * Script for the home page. Start registers the network callbacks, starts or skips auto-login, and
 * requests friends and heart counts when logged in. It then runs a one-time jump taken from the
 * stored UIJumpTarget and schedules a delayed news request. Button handlers check network
 * reachability and login before loading scenes or opening pages. Anything that needs a login opens
 * Panel_TopPageLoginTip with a page index that picks its text. Later callbacks fill the friend
 * slots, refresh the counters, and may auto-open the news panel once.
 */
using System;
using System.Linq;
using UnityEngine;
using TeldaDor;
using static GBEntities;
using LitJson;
using DRAVOVIA.NET;
using SA.Common.Pattern;
using DRAVOVIA.Main.UI.Home;

namespace DRAVOVIA.Main.UI
{
    /// <summary>
    /// Top page script
    /// </summary>
    public class Panel_Home : AirPanel
    {
        public UILabel _FriendCount;
        public UILabel _MessageCount;
        /// <summary>
        /// Collected from the children in Start. OnGetFriendList writes into them by position.
        /// </summary>
        DRAVOVIA.Main.UI.Home.FriendItemAtHome[] _FriendItems;
        public TopGameManager _TopGameManager;
        public GameObject _BtnShop;
        /// <summary>
        /// Stays false except briefly inside OnAnnounceClick, where it makes NewsCountCheck count
        /// every news item.
        /// </summary>
        bool mShowAllNews;

        private void Start()
        {
            if (MonoSingleton<BeaconCore>.instance.IsBeaconFound)
            {
            }
            MonoSingleton<BeaconCore>.instance.OnFound_Callback += (iBeaconEntity msg) =>
            {
            };

            // Must be filled before the friend-list callback can run.
            _FriendItems = GetComponentsInChildren<FriendItemAtHome>();
            GM.NM.SyncNet.Reg_NotificationHeart(OnNotificationHeartCallback, true);
            GM.NM.SyncNet.Reg_GetFriendList(OnGetFriendList, false);
            GM.NM.UserNet.Reg_Login(UserLogin_CallBack, true);
            GM.NM.NewsNet.Reg_GetNews(GetNew_CallBack, false);

            // With auto-login, the login reply later reaches UserLogin_CallBack. Until then the
            // counters show the cached heart values.
            if (!GM.DBM.Logined && GM.DBM.IsAutoLogin)
            {
                GM.NM.UserNet.Login();
                _FriendCount.text = GM.DBM.Heart_FriendCount.ToString();
                _MessageCount.text = GM.DBM.Heart_MessageCount.ToString();
            }
            else
            {
                // The icon/name prompt only opens here when no page jump is pending; a value of 0
                // means no jump.
                int getIndex = GM.GJ.GetConfigur<int>("UIJumpTarget", 0);
                if (getIndex == 0)
                    OpenPanel_IconNameSetting();
            }

            // When the player is already logged in, fresh friend and heart data are requested.
            // Their replies arrive in OnGetFriendList and OnNotificationHeartCallback.
            if (GM.DBM.Logined)
            {
                GM.NM.SyncNet.GetFriendList();
                GM.NM.SyncNet.NotificationHeart();
                _FriendCount.text = GM.DBM.Heart_FriendCount.ToString();
                _MessageCount.text = GM.DBM.Heart_MessageCount.ToString();
            }

            // Runs after the login handling so it sees the same UIJumpTarget. PageJump then resets
            // the value to 0.
            PageJump();

            // Delayed by 0.3 seconds. OpenPanel_IconNameSetting cancels this call if it is still
            // pending.
            Invoke("GetNewsPage", 0.3f);

            // An iOS launch notification is handled once and then cleared. Only when there is none
            // does the page initialise the top games and show the board search panel.
            if (MoMoUtils.iOSPlatform
                && GM.NM.IsNetReachable()
                && Singleton<ISN_RemoteNotificationsController>.Instance.LaunchNotification != null)
            {
                ISN_RemoteNotification notification = Singleton<ISN_RemoteNotificationsController>.Instance.LaunchNotification;
                GM.PM.HandleOnRemoteNotificationReceived(notification);
                Singleton<ISN_RemoteNotificationsController>.Instance.LaunchNotification = null;
            }
            else
            {
                _TopGameManager.Init();
                GM.PM.ShowBoardSearchPanel();
            }
        }

        void GetNewsPage()
        {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
            GM.NM.NewsNet.GetNews();
        }


        void OnDestroy()
        {
            try
            {
                // Registered callbacks are released with null. A failure is only logged, so the
                // rest of the teardown still runs.
                GM.NM.UserNet.UnReg_Login(null);
                GM.NM.NewsNet.UnReg_GetNews(null);
                GM.NM.SyncNet.UnReg_GetFriendList(null);
            }
            catch (Exception e)
            {
                Log.w(e.ToString());
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The thumbnail news animation starts only once the scene has loaded; OnDisable stops
            // it.
            if (GM.PM.SceneLoaded)
            {
                GM.PM.GetPage<Panel_Thumbnail_News>().StartAnimation();
            }
        }

        void OnDisable()
        {
            GM.PM.GetPage<Panel_Thumbnail_News>().StopAnimation();
        }

        public override void GoBack()
        {
            base.GoBack();
            // Choosing Yes calls OnQuitGameClick, which quits the application.
            GM.PM.ShowTipDialog("Do you want to quit game?", "Yes", "No", OnQuitGameClick, null);
        }

		//QR加进场初始跳转
		public void PageJump()
		{
			// Maps the stored jump value to a page. 2, 12, 13, 14 and 24 go to MyData pages 1 to
			// 5. 3 to 8 go to game categories 1 to 6. 10, 15, 16, 17, 18 and 25 go to MyPage 0, 1,
			// 3, 2, 4 and 6. 19 to 23 go to coin games 1 to 5, on page 4 except game 2, which is
			// on page 5. Any unlisted value, including 0, runs the rainbow LED effect.
			int pageNum = GM.GJ.GetConfigur<int>("UIJumpTarget", 0);
			Log.i("top index" + pageNum);
            GM.PM.GetPage<Panel_Thumbnail_News>().StopAnimation();
			switch (pageNum)
			{

		        case 1://Panel_Setting
                    OnSettingClick();
		        break;
		        case 2:
                    Go2MyData(1);
		        break;
		        case 3:
                    Jump2GameCategory(1);
		        break;
		        case 4:
                    Jump2GameCategory(2);
		        break;
		        case 5:
                    Jump2GameCategory(3);
		        break;
		        case 6:
                    Jump2GameCategory(4);
		        break;
		        case 7:
                    Jump2GameCategory(5);
		        break;
		        case 8:
                    Jump2GameCategory(6);
		        break;
		        case 9:
                    OnOnlineClick();                
		        break;
		        case 10://Panel_MyPage 
                    Go2MyPage(0);
		        break;
		        case 11://Help
                    OnHelpClick();
		        break;
		        case 12://Panel_MyData
                    Go2MyData(2);
		        break;
		        case 13://Panel_MyData
                    Go2MyData(3);
		        break;
		        case 14://Panel_MyData
                    Go2MyData(4);
		        break;
		        case 15://Panel_MyPage
                    Go2MyPage(1);
		        break;
		        case 16:
                    Go2MyPage(3);
		        break;
		        case 17:
                    Go2MyPage(2);
		        break;
		        case 18:
                    Go2MyPage(4);
		        break;

                case 19:
                    Jump2CoinGame(4, 1);
                    break;
                case 20:
                    Jump2CoinGame(5, 2);
                break;
                case 21:
                    Jump2CoinGame(4, 3);
                break;
                case 22:
                    Jump2CoinGame(4, 4);
                break;
                case 23:
                    Jump2CoinGame(4, 5);
                break;
                case 24:
                    Go2MyData(5);
                break;
                case 25:
                    Go2MyPage(6);
                break;
                case 26:
                    OnArrangePracticeClick();
                    break;
                default :
                    GM.LEDController.RainbowColorChange();
                break;
		    }
			// Cleared so the jump happens only once per stored value.
			GM.GJ.AddConfigur("UIJumpTarget", 0, false);
        }


        void OnQuitGameClick()
        {
            Application.Quit();
        }

        void CheckCountryCode()
        {
        }

        /// <summary>
        /// onclick of the G button
        /// request to open the shoppage
        /// </summary>
        public void OnShopByBeaconClick()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.Toast("Please Login First!");
                GM.PM.LoadScene(Conster.SceneName.Login, false);
                return;
            }
            GM.PM.LoadScene(Conster.SceneName.Beacon, false);
        }

        public void PlayTopBtnSE()
        {
            GM.Sound.PlaySE(SE.Channel.TOP_PAGE_BUTTON, true);
        }

        void Jump2GameCategory(int page)
        {
            // The target page is set on Panel_GameSelect before it is shown.
            GM.PM.GetPage<Panel_GameSelect>()._JumpPage = page;
            GM.PM.GoPage<Panel_GameSelect>(null);
        }

        void Jump2CoinGame(int page, int gameId)
        {
            GM.PM.GetPage<Panel_GameSelect>()._JumpPage = page;
            // The game id is set together with the page before GoPage, like in Jump2GameCategory.
            GM.PM.GetPage<Panel_GameSelect>()._JumpGameId = gameId;
            GM.PM.GoPage<Panel_GameSelect>(null);
        }

        public void OnGameSelectBtnClick()
        {
            // A default portrait or the name "NO NAME" shows the icon tip, but the jump to
            // category 1 still happens.
            if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
            {
                GM.PM.OpenPage<Account.UI.Panel_Icon_Tip>(null);
            }
            Jump2GameCategory(1);
        }

        public void OnOnlineClick()
        {
            if (GM.DBM.Logined)
            {
                // Copies the opening-shown flag into ShowOnlineSplash before leaving for the
                // Online scene.
                PrefsUtil.ShowOnlineSplash = PrefsUtil.IsOpeningOpened;
                if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
                {
                    GM.PM.GetPage<Panel_PlayerIcon_NameSetting>().OpenWith(MoMoUtils.Hash("page", 2));
                }
                else
                {
                    // The replay index is set back to 0 before the Online scene loads.
                    PlayerPrefs.SetInt("ReplayOnlineGameIndex", 0);//reset game index 

                    GBBleCore.Me.BraneRaNotConnectingWork();
                    GM.PM.LoadScene(Conster.SceneName.Online, false);
                }
            }
            else
            {
                GM.PM.OpenPage<Panel_TopPageLoginTip>(null);
                // Refresh index 0 selects the online variant of the login tip; Go2MyData uses 1
                // and Go2MyPage uses 2.
                GM.PM.GetPage<Panel_TopPageLoginTip>().Refresh(0);
            }
        }

        public void OnH5VideoClick()
        {
            if (GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_H5Animation>(null);
            }
            else
            {
                GM.PM.OpenPage<Panel_LoginTip>(null);
            }
        }

        public void OnMyDataClick()
        {
            Go2MyData(1);
        }

        public void OnMyPageClick()
        {
            Go2MyPage(0);
        }

        public void OnQRClick()
        {
            if (!GM.DBM.Logined)
            {
                GM.PM.OpenPage<Panel_LoginTip>(null);
                return;
            }
            GM.PM.LoadScene(Conster.SceneName.QRScanner, false);
        }

        public void OnCoinShopClick()
        {
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
			
			GM.PM.OpenPage<Panel_CoinShop>(null);
        }

        /// <summary>
        /// 去往蓝牙设定界面
        /// </summary>
        public void OnBleSettingClick()
        {
            GM.PM.LoadScene("BleSetting", false);
        }

        void Go2MyData(int page)
        {
            // The network check comes before the login check, so an offline player only gets the
            // toast.
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }

            if (GM.DBM.Logined)
            {
                // The requested page is stored under MyDataJumpIndex before the scene loads.
                PlayerPrefs.SetInt("MyDataJumpIndex", page);
                GM.PM.LoadScene(Conster.SceneName.MyData, false);
            }
            else
            {
                GM.PM.OpenPage<Panel_TopPageLoginTip>(null);
                GM.PM.GetPage<Panel_TopPageLoginTip>().Refresh(1);
            }
        }

        public void Go2MyPage(int index)
		{
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }

            if (GM.DBM.Logined)
            {
                // Turns on the loading indicator and stores the index under MyPageJumpIndex before
                // loading MyPage.
                GM.PM.Loading(true);
                PlayerPrefs.SetInt("MyPageJumpIndex", index);
                GM.PM.LoadScene(Conster.SceneName.MyPage,true);
            }
            else
            {
                GM.PM.OpenPage<Panel_TopPageLoginTip>(null);
                GM.PM.GetPage<Panel_TopPageLoginTip>().Refresh(2);
            }
        }

        public void OnBlockKingClick()
        {
            GM.PM.LoadScene(Conster.SceneName.BlockKing, false);
        }

		public void OnFriendsClick()
		{
            // A friend count of 0 or less opens MyPage index 1; any friends open index 5.
            if (GM.DBM.Heart_FriendCount <= 0)
            {
                Go2MyPage(1);
            }
            else
            {
                Go2MyPage(5);
            }
		}

        public void OnMessagesClick()
        {
      		Go2MyPage(2);
        }

        public void OnHelpClick()
        {
            GM.PM.OpenPage<Panel_Help>(null);
        }

        public void OnSettingClick()
        {
            GM.PM.OpenPage<Panel_Setting>(null);
        }

        /// <summary>
        /// show announce detail page
        /// </summary>
        /// <param name="id"></param>
        public void OnAnnounceClick(int id)
        {
            // Set only for this call so NewsCountCheck counts all news, including items not
            // pushed. If nothing is loaded yet, news is requested again and the panel still opens.
            // The flag is then reset to false.
            mShowAllNews = true;
            GM.PM.GetPage<Panel_News>()._OpenPageId = id;
            if (NewsCountCheck(mShowAllNews))
            {
                GM.PM.OpenPage<Panel_News>(mShowAllNews);
            }
            else
            {
                GetNewsPage();
                GM.PM.OpenPage<Panel_News>(mShowAllNews);
            }
            mShowAllNews = false;
        }

        #region CallBack

        void OnNotificationHeartCallback(JsonData data)
        {
            _FriendCount.text = GM.DBM.Heart_FriendCount.ToString();
            _MessageCount.text = GM.DBM.Heart_MessageCount.ToString();
        }

        void OnGetFriendList(JsonData data)
        {
            // A reply whose JSON text has no "players" key leaves the slots unchanged.
            if (!data.ToJson().Contains("players"))
                return;
            PlayerEntity[] datas = JsonMapper.ToObject<PlayerEntity[]>(data["players"].ToJson());
            // The first five slots are reset to placeholders before filling. Friends are then
            // placed in order, skipping the current player's own id. For example, with players
            // [self, A, B], slot 0 gets A, slot 1 gets B, and the remaining slots stay empty.
            for (var i = 0; i < 5; i++)
			{
                if (_FriendItems[i] != null)
                    _FriendItems[i].Init(null);
			}
            var idx = 0;
            foreach (PlayerEntity player in datas)
            {
                if (!player.dranetecId.Equals(GM.DBM.DranetecId))
                {
                    _FriendItems[idx].Init(player);
                    idx++;
                }
            }
        }

        void UserLogin_CallBack(JsonData data)
        {
            CheckCountryCode();
            // With the OldPlayerSystem flag set, the Players2Family scene is loaded, and the
            // icon/name check below still runs.
            if (PlayerPrefsX.GetBool("OldPlayerSystem", false))
            {
                GM.PM.LoadScene(Conster.SceneName.Players2Family, false);
            }
            OpenPanel_IconNameSetting();
        }


        void OpenPanel_IconNameSetting()
        {
            Log.i("GM.DBM.CurrentPlayer.imagePass:" + GM.DBM.CurrentPlayer.imagePass);
            Log.i("GM.DBM.CurrentPlayer.nickname:" + GM.DBM.CurrentPlayer.nickname);
            // Cancels the delayed news request from Start if it has not fired yet.
            if (IsInvoking("GetNewsPage"))
            {
                CancelInvoke("GetNewsPage");
            }
            if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
            {
                GM.PM.GetPage<DRAVOVIA.Main.UI.Panel_PlayerIcon_NameSetting>().OpenWith(MoMoUtils.Hash("page", 1));
            }
        }
        /// <summary>
        /// Process the news
        /// </summary>
        /// <param name="data">Data.</param>
        void GetNew_CallBack(JsonData data)
        {
            // The thumbnail news page opens on every reply, before the profile check.
            GM.PM.OpenPage<DRAVOVIA.Main.UI.Panel_Thumbnail_News>(true);

            if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
            {
                return;
            }
            // Auto-opens the news list at most once per OpenTopAnnounce flag, because the flag is
            // cleared first. Page id -1 is passed here instead of a specific announcement.
            if (NewsCountCheck(mShowAllNews) && PlayerPrefsX.GetBool("OpenTopAnnounce", false))
            {
                PlayerPrefsX.SetBool("OpenTopAnnounce", false);
                GM.PM.GetPage<Panel_News>()._OpenPageId = -1;
                GM.PM.OpenPage<Panel_News>(mShowAllNews);
            }
        }

        /// <summary>
        /// 按照条件展示新闻 
        /// </summary>
        /// <returns>是否有满足条件的新闻</returns>
        /// <param name="info">首页显示的时候，传进来true 展示全部（包括push为false的）</param>
        public bool NewsCountCheck(object info)
		{
            // The argument must be a boxed bool, or the cast throws.
            bool showAll = (bool)info;
			if (GM.NM.NewsNet.News == null)
			{
				return false;
			}

			int count = 0;
			foreach (GBEntities.NewsEntity news in GM.NM.NewsNet.News)
			{
                // Unless all news is requested, only items with push equal to 1 are counted. For
                // example, push values 1, 0, 0 give a count of 1 and true; all zeros give false.
                if (!showAll && news.push != 1)
				{
					continue;
				}
                count++;
			}
			if (count == 0)
			{
				return false;
			}

			return true;
		}

        #endregion

        public void OnArrangePracticeClick()
        {
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }

            // Builds the offline arrange-practice entry and hands it to the top game manager.
            GBEntities.ABGameEntity temp_entity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.arrange_practice, 8051, CommonConstants.SceneName.ArrangePractice.ToString(), true);
            _TopGameManager.GetTopGame(temp_entity);
        }

        public void BuyDownLoadArrangePracitce()
        {
            // Calls OnArrangePracticeClick by name after one second, repeating its network check.
            Invoke("OnArrangePracticeClick", 1f);
        }
    }
}
