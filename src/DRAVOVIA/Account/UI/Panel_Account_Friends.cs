/*
 * Drives the friends screen. It fetches the friend list from the player network service and can
 * narrow it by rank or country. It pads the list with blank entries to whole pages of ten and
 * shows one page at a time in the child FriendItem slots. The same panel runs a player search
 * board, whose results fill five PlayerItemBySearch slots, and a stranger-invite board that pages
 * invites five at a time into PlayerItemByMessage slots. Rank and country choices come from one
 * shared popup grid, and mSearchMode decides whether a choice updates the search labels or
 * re-filters the friend list. Network replies arrive through callbacks, registered in Awake or
 * just before each request, so the handlers run after their request methods return.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using LitJson;

using TeldaDor;

using static GBEntities;
using DRAVOVIA.Main.UI;
using DRAVOVIA.Account.UI.Friend;
using DRAVOVIA.Account.UI.Message;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Friends : AirPanel
    {
        /// <summary>
        /// Shown when the search, search-result or stranger board opens, and hidden when any of
        /// them closes.
        /// </summary>
        public GameObject _SearchMask;

        public Transform _PlayerCard_Anchor;
        /// <summary>
        /// Stays null until the PlayerCardBoard getter first creates it.
        /// </summary>
        private Panel_Player_Card mPlayerCardBoard;
        /// <summary>
        /// On first read, fetches the player card page from the page manager and reparents it under
        /// _PlayerCard_Anchor at zero local offset. Later reads reuse that instance.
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

        #region Filter

        public UILabel _Pop_Rank_Friend;
        public UILabel _Pop_Country_Friend;

        /// <summary>
        /// True while the search board is open. The rank and country popups then write to the
        /// search labels instead of filtering friends, and ChangeScrollViewPosition places the
        /// popup for the search board.
        /// </summary>
        private bool mSearchMode = false;

        public UIPanel _ScrollView;

        public UISprite _ScrollViewFance;

        public UIGrid _PopupListGrid;

        public GameObject _Pre_RankListItem;
        public GameObject _Pre_CountryItem;

        /// <summary>
        /// Countries from the last OnGetCountries_Callback reply, after the 9999 entry has been
        /// rewritten to "ALL".
        /// </summary>
        private CountryEntity[] mCountries;

        #endregion

        #region StrangerBoard
        public UIPanel _Panel_StrangerBoard;
        public GameObject _Btn_NextInvite;
        public GameObject _Btn_PreInvite;


        #endregion

        #region 好感度小喇叭
        public GameObject _MessageTip;
        #endregion

        #region ButtonOnCard

        public GameObject _btn_next;
        public GameObject _btn_pre;

        #endregion

        /// <summary>
        /// Slot arrays are filled once in Awake and include inactive children. RefreshPage fills
        /// FRIEND_COUNT friend slots, and the search and invite paths fill five slots each, so the
        /// hierarchy must hold at least that many.
        /// </summary>
        private PlayerItemBySearch[] mPlayerItemBySearch;

        private PlayerItemByMessage[] mPlayerItemByMessage;

        private FriendItem[] mFriendItems;

        private Vector3 mSearchBoardOriPosition;

        /// <summary>
        /// Friend slots per page. ReadyFriends pads mFriends to a multiple of this value so
        /// GetFriendsByPage can always take a full range.
        /// </summary>
        private const int FRIEND_COUNT = 10;

        /// <summary>
        /// One-based friend page number. CurrentFriendPage converts it to a zero-based index.
        /// </summary>
        private int mFriendListIndex = 1;

        /// <summary>
        /// "ALL" means no filter. When both values are "ALL", the filter handlers reload the
        /// unfiltered list instead of filtering.
        /// </summary>
        private string mSelectRankValue = "ALL";
        private string mSelectContryName = "ALL";

        void Awake()
        {
            mFriendItems = gameObject.GetComponentsInChildren<FriendItem>(true);
            mPlayerItemByMessage = gameObject.GetComponentsInChildren<PlayerItemByMessage>(true);
            mPlayerItemBySearch = gameObject.GetComponentsInChildren<PlayerItemBySearch>(true);

            mSearchBoardOriPosition = new Vector3(-1.4f, 0, 0);

            // Search and invite replies use these handlers, registered once here. Friend-list
            // replies instead use handlers that are registered per request and unregister
            // themselves.
            GM.NM.PlayerNet.Reg_SearchPlayer(OnSearchPlayerCallback, false);
            GM.NM.PlayerNet.Reg_GetStrangerInvite(OnPlayerInviteCallback, false);
        }

        /// <summary>
        /// Clears both filters and the country code, and writes "ALL" into the search labels and
        /// the friend filter labels, so each open starts unfiltered.
        /// </summary>
        private void ResetSearchValue()
        {
            mSelectRankValue = "ALL";
            mSelectContryName = "ALL";
            mSelectContryCode = 0;

            _ContryLabel.text = "ALL";
            _RankLabel.text = "ALL";
            _Pop_Rank_Friend.text = "ALL";
            _Pop_Country_Friend.text = "ALL";
        }

        public override void Open()
        {
            base.Open();
            // Shows the friends tip only on the first open. The stored PlayerPrefsX flag keeps it
            // from appearing again.
            if (!PlayerPrefsX.GetBool("Tip_Friends", false))
            {
                GM.PM.GetPage<Panel_Friends_Tip>().Open();
                PlayerPrefsX.SetBool("Tip_Friends", true);
            }

            // Filters are reset before GetFriends so the freshly loaded list is shown unfiltered.
            ResetSearchValue();

            ChangeScrollViewPosition();

            GetFriends();

            // Turns off the popup backdrop's collider until a rank or country popup enables it.
            _ScrollViewFance.GetComponent<BoxCollider2D>().enabled = false;

        }

        //好感度信息
        public void OnMessageClick()
        {
            // The reply reaches OnPlayerInviteCallback, which was registered in Awake. The board
            // itself opens only if the reply tip is currently showing.
            GM.NM.PlayerNet.GetStrangerInvite();
            OpenMessageBoard();
        }

        #region 搜索

        public void OnSearchClick()
        {
            OpenSearchBoard();
        }

        #endregion

        #region Filter

        /// <summary>
        /// Passes the player and the type (default 1) to the card page as a hash. The first call
        /// creates and anchors the card through PlayerCardBoard.
        /// </summary>
        public void ShowPlayerBoard(PlayerEntity player, int type = 1)
        {
            PlayerCardBoard.OpenWith(MoMoUtils.Hash("player", player, "type", type));
        }

        public void HidePlayerBoard()
        {
            // Returns early so that closing never creates the card page just to close it.
            if (mPlayerCardBoard == null)
            {
                return;
            }
           PlayerCardBoard.Close();
        }

        /// <summary>
        /// Applies one filter per reload. If rank is "ALL", only the country can be set, so the
        /// list is filtered by country; otherwise it is filtered by rank.
        /// </summary>
        private void OnFilerByRank()
        {
            if (mSelectRankValue == "ALL" && mSelectContryName == "ALL")
            {
                GetFriends();
                return;
            }

            ResetFriends(mSelectRankValue == "ALL" ? "Country" : "Rank");
        }

        /// <summary>
        /// Keeps the entries whose rank equals mSelectRankValue in a new mFriends. ReadyFriends
        /// then re-pads that list and shows page one.
        /// </summary>
        private void SortRank()
        {
            mOriginalFriends = new List<PlayerEntity>();
            mOriginalFriends = this.mFriends;

            mFriends = new List<PlayerEntity>();

            foreach (PlayerEntity _player in mOriginalFriends)
            {
                if (_player.rank.Equals(mSelectRankValue))
                {
                    mFriends.Add(_player);
                }
            }

            ReadyFriends();
        }

        /// <summary>
        /// Makes the same choice as OnFilerByRank, keyed on the country code. Code 0 means no
        /// country was picked, so the rank filter is used instead.
        /// </summary>
        private void OnFilerByCountry()
        {
            if (mSelectRankValue == "ALL" && mSelectContryName == "ALL")
            {
                GetFriends();
                return;
            }

            ResetFriends(mSelectContryCode == 0 ? "Rank" : "Country");
        }

        /// <summary>
        /// Keeps the entries whose countryCode equals mSelectContryCode in a new mFriends, then
        /// re-pads it and shows page one through ReadyFriends.
        /// </summary>
        private void SortCountry()
        {
            mOriginalFriends = new List<PlayerEntity>();
            mOriginalFriends = this.mFriends;

            mFriends = new List<PlayerEntity>();

            foreach (PlayerEntity _player in mOriginalFriends)
            {
                if (_player.countryCode == mSelectContryCode)
                {
                    mFriends.Add(_player);
                }
            }

            ReadyFriends();
        }

        /// <summary>
        /// Reloads the list, then filters it. The one-shot handler unregisters itself, rebuilds
        /// mOriginalFriends from the "friends" array, pads and shows the list, and updates the
        /// reply tip from "hasreply". It then runs SortCountry if key contains "Country", or
        /// SortRank otherwise.
        /// </summary>
        public void ResetFriends(string key)
        {
            GM.NM.PlayerNet.Reg_GetFriends(delegate (JsonData data)
            {
                GM.NM.PlayerNet.UnReg_GetFriends(null);

                PlayerEntity[] playerArray = JsonMapper.ToObject<PlayerEntity[]>(data["friends"].ToJson());
               
                mOriginalFriends.Clear();
                foreach (PlayerEntity player in playerArray)
                {
                    mOriginalFriends.Add(player);
                }
                mFriends = mOriginalFriends;
                ReadyFriends();

                if ((int)data["hasreply"] != 0)
                {
                    _MessageTip.SetActive(true);
                    ShakeButton();
                }
                else
                {
                    _MessageTip.SetActive(false);
                }

                if (key.Contains("Country"))
                {
                    SortCountry();
                }
                else
                {
                    SortRank();
                }
            }, true);

            // The handler is registered before this request so it is in place for the reply.
            GM.NM.PlayerNet.GetFriends(false);
        }

        /// <summary>
        /// Moving forward always makes Previous available. Next hides at the last page: with 30
        /// entries MaxPage is 3, so reaching page 3 hides it.
        /// </summary>
        public void OnNextClick()
        {
            mFriendListIndex++;
            _btn_pre.SetActive(true);

            if (mFriendListIndex >= this.MaxPage)
            {
                _btn_next.SetActive(false);
            }

            RefreshPage();
        }

        /// <summary>
        /// Moving back always makes Next available. Previous hides once page 1 is reached.
        /// </summary>
        public void OnPreviewClick()
        {
            mFriendListIndex--;
            _btn_next.SetActive(true);

            if (mFriendListIndex <= 1)
            {
                _btn_pre.SetActive(false);
            }

            RefreshPage();
        }

        /// <summary>
        /// Pads mFriends with blank PlayerEntity objects to a multiple of FRIEND_COUNT, then resets
        /// to page one. For example, 23 friends leave a remainder of 3, so 7 blanks are added,
        /// giving 30 entries and three pages. An empty list gets 10 blanks and one page.
        /// </summary>
        private void ReadyFriends()
        {
            // emptyCount holds the remainder of the division, not the number of blanks to add. The
            // loop adds FRIEND_COUNT minus that remainder.
            int emptyCount = mFriends.Count % FRIEND_COUNT;
            if (emptyCount != 0 || mFriends.Count == 0)
            {
                //fill item
                for (int i = 0; i < FRIEND_COUNT - emptyCount; i++)
                {
                    mFriends.Add(new PlayerEntity());
                }
            }

            // With a single page both arrows hide. Otherwise Next shows so the user can reach page
            // two.
            if (this.MaxPage < 2)
            {
                _btn_next.SetActive(false);
                _btn_pre.SetActive(false);
            }
            else
            {
                _btn_next.SetActive(true);
            }

            mFriendListIndex = 1;
            RefreshPage();
        }

        /// <summary>
        /// Loads the unfiltered friend list. A one-shot handler replaces mOriginalFriends and
        /// mFriends with the reply, pads the list and shows page one. It then uses "hasreply" to
        /// either show and shake the reply tip or hide it. renew is passed straight to the request.
        /// </summary>
        public void GetFriends(bool renew = false)
        {
            GM.NM.PlayerNet.Reg_GetFriends(delegate (JsonData data)
            {
                GM.NM.PlayerNet.UnReg_GetFriends(null);

                PlayerEntity[] playerArray = JsonMapper.ToObject<PlayerEntity[]>(data["friends"].ToJson());
                mOriginalFriends.Clear();
                foreach (PlayerEntity player in playerArray)
                {
                    mOriginalFriends.Add(player);
                }
                mFriends = mOriginalFriends;
                ReadyFriends();

                if ((int)data["hasreply"] != 0)
                {
                    _MessageTip.SetActive(true);
                    // A zero-duration tween places the tip at a fixed local position immediately.
                    iTween.MoveTo(_MessageTip, iTween.Hash("position", new Vector3(353, -280, 0), "time", 0f,
                        "islocal", true, "easetype", iTween.EaseType.linear));
                    ShakeButton();
                } else
                {
                    // With no pending replies, GM.DBM.Heart_FriendCount is set to zero.
                    GM.DBM.Heart_FriendCount = 0;
                    _MessageTip.SetActive(false);
                }

            }, true);
            GM.NM.PlayerNet.GetFriends(renew);
        }

        private void ShakeButton()
        {
            // Plays the "Friendrequest" clip on the first Animation found under the tip.
            _MessageTip.GetComponentInChildren<Animation>().Play("Friendrequest");
        }

        private int CurrentFriendPage
        {
            get
            {
                return mFriendListIndex - 1;
            }
        }
        private List<PlayerEntity> mOriginalFriends = new List<PlayerEntity>();
        private List<PlayerEntity> mFriends = new List<PlayerEntity>();
        /// <summary>
        /// The ceiling of mFriends.Count / FRIEND_COUNT, with a minimum of one page. For example,
        /// 30 entries give 3 pages and 31 give 4.
        /// </summary>
        private int MaxPage
        {
            get
            {
                if (mFriends.Count < FRIEND_COUNT)
                {
                    return 1;
                }
                else
                {
                    int page = mFriends.Count / FRIEND_COUNT;
                    if (mFriends.Count % FRIEND_COUNT != 0)
                    {
                        page++;
                    }
                    return page;
                }
            }
        }
        /// <summary>
        /// Returns FRIEND_COUNT entries starting at index * FRIEND_COUNT, clamping a negative start
        /// to 0. GetRange needs a full page, which the padding in ReadyFriends provides.
        /// </summary>
        private List<PlayerEntity> GetFriendsByPage(int index)
        {
            int first = index * FRIEND_COUNT;
            first = first < 0 ? 0 : first;

            return mFriends.GetRange(first, FRIEND_COUNT);
        }
        /// <summary>
        /// Loads the current page into the slots in order. Blank entries from the padding fill any
        /// unused slots.
        /// </summary>
        private void RefreshPage()
        {
            List<PlayerEntity> playerList = GetFriendsByPage(CurrentFriendPage);
            int i = 0;
            foreach (PlayerEntity player in playerList)
            {
                mFriendItems[i].Init(player);
                i++;
            }
        }
        #endregion

        #region 陌生人消息

        /// <summary>
        /// One-based invite page. mInvitePlayers is kept padded to a multiple of five.
        /// </summary>
        int mInvitePage = 1;
        List<PlayerEntity> mInvitePlayers = new List<PlayerEntity>();
        /// <summary>
        /// Rebuilds the invite list from the "friends" array and pads it with blanks to a multiple
        /// of five, or five blanks when the list is empty. It then shows page one. For example, 7
        /// invites get 3 blanks for two pages, and Next shows because 7 &gt; 5.
        /// </summary>
        private void OnPlayerInviteCallback(JsonData data)
        {
            mInvitePlayers.Clear();
            _Btn_NextInvite.SetActive(true);
            _Btn_PreInvite.SetActive(true);

            PlayerEntity[] PlayerEntityArray = new PlayerEntity[0];
            // Any exception while parsing or padding is discarded. The page still resets to one
            // below, and the buttons keep the state they were set to before the failure.
            try
            {
                PlayerEntityArray = JsonMapper.ToObject<PlayerEntity[]>(data["friends"].ToJson());
                foreach (PlayerEntity player in PlayerEntityArray)
                {
                    mInvitePlayers.Add(player);
                }

                if (mInvitePlayers.Count == 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        mInvitePlayers.Add(new PlayerEntity());
                    }
                }
                else
                {
                    // Remainder of the division. The loop adds 5 minus this value.
                    int emptyCount = mInvitePlayers.Count % 5;
                    if (emptyCount != 0)
                    {
                        //fill item
                        for (int i = 0; i < 5 - emptyCount; i++)
                        {
                            mInvitePlayers.Add(new PlayerEntity());
                        }
                    }
                }

              

                // The view starts at page one: no Previous, and Next only when a second page exists.
                int count = PlayerEntityArray.Length;
                _Btn_NextInvite.SetActive(count > 5);
                _Btn_PreInvite.SetActive(false);
            }
            catch (Exception)
            {
            }
            mInvitePage = 1;
            RefreshInvitePlayerPage();
        }
        /// <summary>
        /// Moving forward shows Previous. Next hides on reaching MaxInvitePlayerPage.
        /// </summary>
        public void NextInvitePage()
        {
            mInvitePage++;
            _Btn_PreInvite.SetActive(true);
            if (mInvitePage >= this.MaxInvitePlayerPage)
            {
                _Btn_NextInvite.SetActive(false);
            }
            RefreshInvitePlayerPage();
        }

        /// <summary>
        /// Moving back shows Next. Previous hides on reaching page 1.
        /// </summary>
        public void PreInvitePage()
        {
            mInvitePage--;
            _Btn_NextInvite.SetActive(true);
            if (mInvitePage <= 1)
            {
                _Btn_PreInvite.SetActive(false);
            }
            RefreshInvitePlayerPage();
        }
        /// <summary>
        /// The ceiling of mInvitePlayers.Count / 5, with a minimum of one page. For example, 10
        /// entries give 2 pages.
        /// </summary>
        private int MaxInvitePlayerPage
        {
            get
            {
                if (mInvitePlayers.Count < 5)
                {
                    return 1;
                }
                else
                {
                    int page = mInvitePlayers.Count / 5;
                    if (mInvitePlayers.Count % 5 != 0)
                    {
                        page++;
                    }
                    return page;
                }
            }
        }
        /// <summary>
        /// Takes five entries starting at index * 5. The padding in OnPlayerInviteCallback keeps
        /// this range whole.
        /// </summary>
        private List<PlayerEntity> GetInvitePlayerByPage(int index)
        {
            int first = index * 5;
            first = first < 0 ? 0 : first;

            return mInvitePlayers.GetRange(first, 5);
        }
        /// <summary>
        /// Converts the one-based invite page to a zero-based index before slicing.
        /// </summary>
        private void RefreshInvitePlayerPage()
        {
            List<PlayerEntity> playerList = GetInvitePlayerByPage(mInvitePage - 1);
            int i = 0;
            foreach (PlayerEntity player in playerList)
            {
                mPlayerItemByMessage[i].Init(player);
                i++;
            }
        }

        #endregion



        #region  搜索相关功能
        public UIPanel _Panel_SearchBoard;
        public UIPanel _Panel_SearchResultBoard;

        public GameObject _Btn_NextSearch;
        public GameObject _Btn_PreSearch;

        public UIPopupList _Pop_Area;

        public UIInput _Ipt_ID;
        public UILabel _RankLabel;
        public UILabel _ContryLabel;

        /// <summary>
        /// One-based search result page.
        /// </summary>
        private int mSearchPage = 1;

        /// <summary>
        /// 0 means no country. GetSearchPage also sends 9999 as no country.
        /// </summary>
        private int mSelectContryCode;

        /// <summary>
        /// Results of the last search. null makes GetSearchPage query the server, while a non-null
        /// array lets ID searches page through it locally.
        /// </summary>
        private PlayerEntity[] mPlayers;

        /// <summary>
        /// Trimmed ID from the input field. A non-empty value selects ID search for this page and
        /// every following page, even after the callback clears the field.
        /// </summary>
        private string mSearchId = string.Empty;

        /// <summary>
        /// Set to 0 when there are no results and 1 when there are fewer than five. With five or
        /// more, it is computed only for ID searches.
        /// </summary>
        private int mMaxPage;

        /// <summary>
        /// Set by GetSearchPage. It decides whether NextSearchPage can hide Next at mMaxPage.
        /// </summary>
        private bool mIsSearchById;

        /// <summary>
        /// Closes the search, result and stranger boards and the player card.
        /// </summary>
        public void CloseBoards()
        {
            CloseSearchBoard();
            CloseSearchResultBoard();
            CloseMessageBoard();
            HidePlayerBoard();
        }

        /// <summary>
        /// Enters search mode. It makes the popup backdrop nearly transparent (alpha 1/255), moves
        /// the popup for the search board and shows the mask.
        /// </summary>
        public void OpenSearchBoard()
        {
            _Panel_SearchBoard.GetComponent<TeldaDor.AirPanel>().Open();
          
            mSearchMode = true;
            _ScrollViewFance.GetComponent<UISprite>().color = new Color(0, 0, 0, 1f / 255);
            ChangeScrollViewPosition();

            _SearchMask.SetActive(true);
        }

        /// <summary>
        /// Reverses OpenSearchBoard: it sets the backdrop alpha to 200/255 and places the popup for
        /// the friend filters.
        /// </summary>
        public void CloseSearchBoard()
        {
            _Panel_SearchBoard.GetComponent<TeldaDor.AirPanel>().Close();
            mSearchMode = false;
            _ScrollViewFance.GetComponent<UISprite>().color = new Color(0, 0, 0, 200f / 255);
            ChangeScrollViewPosition();

            _SearchMask.SetActive(false);
        }

        /// <summary>
        /// Opens the stranger board only while the reply tip is active. Otherwise it shows the
        /// "MSearchError" toast.
        /// </summary>
        public void OpenMessageBoard()
        {
            if (_MessageTip.activeSelf)
            {
                _Panel_StrangerBoard.GetComponent<TeldaDor.AirPanel>().Open();
               

                _SearchMask.SetActive(true);
            }
            else
            {
                GM.PM.Toast("MSearchError");
            }
        }

        public void CloseMessageBoard()
        {
            _Panel_StrangerBoard.GetComponent<TeldaDor.AirPanel>().Close();
            _SearchMask.SetActive(false);
        }

        public void OpenSearchResultBoard()
        {
            _Panel_SearchResultBoard.GetComponent<TeldaDor.AirPanel>().Open();

            _SearchMask.SetActive(true);
        }

        public void CloseSearchResultBoard()
        {
            _Panel_SearchResultBoard.GetComponent<TeldaDor.AirPanel>().Close();
            _SearchMask.SetActive(false);
        }

        /// <summary>
        /// Clears any open popup, shows the backdrop and requests the country list.
        /// OnGetCountries_Callback builds the items when the reply arrives. The backdrop's collider
        /// is enabled while the popup is open.
        /// </summary>
        public void OpenContry()
        {
            DeleteScrollview();
            _ScrollViewFance.gameObject.SetActive(true);

            GM.NM.UserNet.Reg_GetCountries(OnGetCountries_Callback, false);

            GM.NM.UserNet.GetCountryList();

            _ScrollViewFance.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// Unregisters itself, then adds one CountryItem per country, each with a click handler.
        /// mSelectContryName stays empty until an item is picked.
        /// </summary>
        private void OnGetCountries_Callback(JsonData data)
        {
            GM.NM.UserNet.UnReg_GetCountries(null);
            mSelectContryName = string.Empty;

            mCountries = JsonMapper.ToObject<CountryEntity[]>(data["countries"].ToJson());

            foreach (CountryEntity country in mCountries)
            {
                CountryItem item = NGUITools.AddChild(_PopupListGrid.gameObject, _Pre_CountryItem).GetComponent<CountryItem>();

                // The country coded 9999 becomes "ALL" with code 0, which is the value the friend
                // filter and GetSearchPage treat as no country.
                if (country.code == 9999)
                {
                    country.name = "ALL";
                    country.code = 0;
                }

                item.Init(country);

                UIEventListener.Get(item.gameObject).onClick = SetSelectContryItem;
            }

            _PopupListGrid.repositionNow = true;
        }

        /// <summary>
        /// Copies the picked item's country name and code, then closes the popup, which applies the
        /// choice.
        /// </summary>
        private void SetSelectContryItem(GameObject item)
        {
            mSelectContryName = item.GetComponent<CountryItem>().CountryEntity.name;
            mSelectContryCode = item.GetComponent<CountryItem>().CountryEntity.code;
            CloseContryContainer();
        }

        /// <summary>
        /// Clears the popup. In search mode it shows the country on the search label; otherwise it
        /// shows it on the friend filter label and re-filters the friend list.
        /// </summary>
        public void CloseContryContainer()
        {
            DeleteList();
            if (mSearchMode)
            {
                _ContryLabel.text = mSelectContryName;
            }
            else
            {
                _Pop_Country_Friend.text = mSelectContryName;
                OnFilerByCountry();
            }
        }

        /// <summary>
        /// Builds the fixed rank list plus "ALL", preselecting the current text of the search rank
        /// label.
        /// </summary>
        public void OpenRank()
        {
            DeleteScrollview();
            _ScrollViewFance.gameObject.SetActive(true);

            string[] items = new string[] { "C", "CC", "B", "BB", "A", "AA", "S", "SS", "SSS", "ALL" };

            CreateRankContainer(_RankLabel.text, items);

            _ScrollViewFance.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// The picked rank is the text of the item's label.
        /// </summary>
        private void SetSelectRankItem(GameObject item)
        {
            mSelectRankValue = item.GetComponentInChildren<UILabel>().text;
            CloseRankContainer();
        }

        /// <summary>
        /// Sets mSelectRankValue to selectValue first, so a close without a pick keeps that value.
        /// It then adds one clickable item per value.
        /// </summary>
        public void CreateRankContainer(string selectValue, string[] Values)
        {
            mSelectRankValue = selectValue;

            foreach (string value in Values)
            {

                GameObject item = NGUITools.AddChild(_PopupListGrid.gameObject, _Pre_RankListItem);
                item.GetComponentInChildren<UILabel>().text = value;
                UIEventListener.Get(item).onClick = SetSelectRankItem;
                _PopupListGrid.repositionNow = true;
            }
        }

        /// <summary>
        /// Clears the popup. In search mode it shows the rank on the search label; otherwise it
        /// shows it on the friend filter label and re-filters the friend list.
        /// </summary>
        public void CloseRankContainer()
        {
            DeleteList();
            if (mSearchMode)
            {
                _RankLabel.text = mSelectRankValue;
            }
            else
            {
                _Pop_Rank_Friend.text = mSelectRankValue;
                OnFilerByRank();
            }
        }

        public void DeleteScrollview()
        {
            DeleteList();
        }

        /// <summary>
        /// Hides the backdrop and disables its collider, destroys every popup item, resets the
        /// scroll view's clip offset and position, and asks Unity to unload unused assets. Unity's
        /// Destroy removes the items at the end of the frame.
        /// </summary>
        private void DeleteList()
        {
            _ScrollViewFance.gameObject.SetActive(false);
            _ScrollViewFance.GetComponent<BoxCollider2D>().enabled = false;

            foreach (Transform item in _PopupListGrid.GetChildList())
            {
                Destroy(item.gameObject);
            }
            _ScrollView.clipOffset = new Vector2(0, 0);
            ChangeScrollViewPosition();

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Places the popup scroll view for the search board in search mode, and for the friend
        /// filters otherwise.
        /// </summary>
        private void ChangeScrollViewPosition()
        {
            if (mSearchMode)
            {
                if (PrefsUtil.IphoneXSupported)
                {
                    _ScrollView.gameObject.transform.localPosition = new Vector3(-95f, 485f, 0);
                }
                else
                {
                    _ScrollView.gameObject.transform.localPosition = new Vector3(-95f, 485f, 0);
                }
            }
            else
            {
                _ScrollView.gameObject.transform.localPosition = new Vector3(-484f, 485f, 0);
            }
        }

        /// <summary>
        /// Loads the UI scene.
        /// </summary>
        public void Go2Top()
        {
            GM.PM.LoadScene(Conster.SceneName.UI, false);
        }

        /// <summary>
        /// Starts a new search at page one. Clearing mPlayers forces a server request even for an
        /// ID search.
        /// </summary>
        public void OnSearchCofirmClick()
        {
            mSearchId = _Ipt_ID.value.Trim();
            mPlayers = null;
            GetSearchPage(1);
        }

        /// <summary>
        /// Both helpers follow their argument: passing true shows the button.
        /// </summary>
        private void TurnNextButton(bool on)
        {
            _Btn_NextSearch.SetActive(on);
        }

        private void TurnPreButton(bool on)
        {
            _Btn_PreSearch.SetActive(on);
        }

        /// <summary>
        /// ID searches ask the server only when nothing is cached, and afterwards slice the cached
        /// results locally. Filter searches ask the server for every page, sending rank and
        /// country, with "ALL" and codes 0 or 9999 sent as empty strings.
        /// </summary>
        private void GetSearchPage(int page)
        {
            mSearchPage = page;

            if (!mSearchId.Equals(string.Empty))
            {
                mIsSearchById = true;
                if (mPlayers == null)
                {
                    GM.NM.PlayerNet.SearchPlayer(mSearchPage, mSearchId, string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    // For example, page 3 covers indices 10 to 14. With 12 results, slots 0 and 1
                    // get results 10 and 11 and the other three slots get blanks.
                    int start = 5 * (mSearchPage - 1);
                    int index = 0;
                    for (int i = start; i < start + 5; i++)
                    {
                        if (mPlayers.Length <= i)
                        {
                            mPlayerItemBySearch[index].Init(new PlayerEntity());
                        }
                        else
                        {
                            mPlayerItemBySearch[index].Init(mPlayers[i]);
                        }
                        index++;
                    }
                }
            }
            else
            {
                mIsSearchById = false;
                string rankStr = _RankLabel.text;
                if (rankStr == "ALL")
                {
                    rankStr = string.Empty;
                }

                string countryCodeStr = mSelectContryCode.ToString();
                if (countryCodeStr == "0" || countryCodeStr == "9999")
                {
                    countryCodeStr = string.Empty;
                }
                GM.NM.PlayerNet.SearchPlayer(mSearchPage, string.Empty, rankStr, countryCodeStr, string.Empty);
            }
        }

        /// <summary>
        /// Parses the reply into mPlayers, sets the paging buttons, fills the five result slots,
        /// and then swaps the search board for the result board. With no results it shows the
        /// "MSearchError" toast and returns, leaving the search board open.
        /// </summary>
        private void OnSearchPlayerCallback(JsonData data)
        {
            // Clears the input field, but mSearchId keeps the ID for later pages.
            _Ipt_ID.value = string.Empty;

            mPlayers = JsonMapper.ToObject<PlayerEntity[]>(data["friends"].ToJson());
            int count = mPlayers.Length;
            Log.w(count);
            TurnNextButton(false);
            TurnPreButton(true);

            if (count <= 0)
            {
                mMaxPage = 0;
                GM.PM.Toast("MSearchError");
                return;
            }
            else if (count >= 5)
            {
                // Five or more results enable Next. For example, an ID search returning 12 results
                // gives mMaxPage = 12 / 5 + 1 = 3.
                TurnNextButton(true);
                if (mIsSearchById)
                {
                    mMaxPage = mPlayers.Length / 5 + ((mPlayers.Length % 5 == 0) ? 0 : 1);
                }
            }
            else
            {
                mMaxPage = 1;
            }

            // Slots beyond the result count get blank entries.
            for (int i = 0; i < 5; i++)
            {
                if (count < i + 1)
                {
                    mPlayerItemBySearch[i].Init(new PlayerEntity());
                }
                else
                {
                    mPlayerItemBySearch[i].Init(mPlayers[i]);
                }
            }

            CloseSearchBoard();
            OpenSearchResultBoard();

            // Previous was shown above and is hidden again only on page one.
            if (mSearchPage == 1)
            {
                TurnPreButton(false);
            }
        }

        /// <summary>
        /// Next hides at the last page only for ID searches. For filter searches, each reply's
        /// count decides in OnSearchPlayerCallback.
        /// </summary>
        public void NextSearchPage()
        {
            mSearchPage++;
            if (mIsSearchById && mSearchPage == mMaxPage)
            {
                TurnNextButton(false);
            }
            TurnPreButton(true);
            GetSearchPage(mSearchPage);
        }

        /// <summary>
        /// Reaching page 1 hides Previous, and Next is always shown again before the page loads.
        /// </summary>
        public void PreSearchPage()
        {
            mSearchPage--;
            if (mSearchPage == 1)
            {
                TurnPreButton(false);
            }
            TurnNextButton(true);
            GetSearchPage(mSearchPage);
        }
        #endregion

    }
}
