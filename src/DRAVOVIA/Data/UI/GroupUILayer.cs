/*
 * Drives the group screen. Start hooks up the sort and search buttons, hides the search, invite
 * and reply sub-layers, and calls showData. showData registers callbacks on the PlayDataNetManager
 * singleton and then asks it for group data and pending replies. Each server answer comes back
 * through one of these private callbacks, which switch sub-layers on or off. Every sort path ends
 * in onSortClick, which updates the buttons and reloads ScrollLayer for the chosen order.
 */
using TeldaDor;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVOVIA.Data.UI
{
    public class GroupUILayer : AirPanel
    {
        public Button BtnSearch;
        public Button BtnRating;
        public Button BtnPlayerName;
        public Button BtnDateAdded;

        public GroupListScrollLayer ScrollLayer;

        public GroupSearchLayer SearchLayer;
        public GroupInviteLayer InviteLayer;
        public GroupReplyLayer ReplyLayer;
        public PlayerHeadLayer PlayerHeadLayer;
       
        void Start()
        {
            BtnSearch.onClick.AddListener(onBtnSearchClick);
            BtnRating.onClick.AddListener(onBtnRatingClick);
            BtnPlayerName.onClick.AddListener(onBtnPlayerNameClick);
            BtnDateAdded.onClick.AddListener(onBtnDateAddedClick);
            SearchLayer.gameObject.SetActive(false);
            InviteLayer.gameObject.SetActive(false);
            ReplyLayer.gameObject.SetActive(false);
            showData();
        }

        /// <summary>
        /// Besides its own base behaviour, it also sends GoBack to the Panel_MyData_Base page
        /// fetched through GM.PM.
        /// </summary>
        public override void GoBack()
        {
            base.GoBack();
            GM.PM.GetPage<Panel_MyData_Base>().GoBack();
        }

        public void showData()
        {
            // The search and invite callbacks are set before any request is sent, so answers to
            // later searches and invites from the sub-layers reach this panel.
            PlayDataNetManager.Instance.SearchDranetecIdCallback = searchDranetecIdCallback;
            PlayDataNetManager.Instance.InviteDranetecIdCallback = inviteDranetecIdCallback;

            PlayerHeadLayer.showData();
            PlayDataNetManager.Instance.requestGroupData(netDataCallback);
            PlayDataNetManager.Instance.requestHasreply(hasReplyCallback);
        }

        /// <summary>
        /// Once group data arrives, the list always starts sorted by rating.
        /// </summary>
        private void netDataCallback() //请求到组队数据
        {
            onSortClick(GroupSortTag.RATING);
        }

        /// <summary>
        /// A search result replaces the search layer with the invite layer, which is filled from
        /// the found record.
        /// </summary>
        private void searchDranetecIdCallback(SearchDranetecIdData data)
        {
            SearchLayer.gameObject.SetActive(false);
            InviteLayer.gameObject.SetActive(true);
            InviteLayer.init(data);
        }

        private void inviteDranetecIdCallback(InviteDranetecIdData ret)
        {
            InviteLayer.gameObject.SetActive(false);
            // A non-empty retmsg goes to the shared NetHandle failure handler with an empty string
            // in place of a URL.
            if (ret.retmsg != string.Empty)
            {
                NetHandle.Instance.FailCallback(string.Empty, ret.retmsg);
            }
        }

        /// <summary>
        /// The reply layer only opens when at least one reply is pending, and it gets
        /// reloadReplyEvent so handling a reply can refresh the group list.
        /// </summary>
        private void hasReplyCallback() //请求到回复数据
        {
            if (PlayDataNetManager.Instance.GroupReplyDataList.Count > 0)
            {
                ReplyLayer.gameObject.SetActive(true);
                ReplyLayer.Reload = reloadReplyEvent;
                ReplyLayer.init();
            }
        }

        private void reloadReplyEvent()
        {
            // reload is called on the stored group data before the new request, and the answer
            // goes back through netDataCallback, which sorts by rating again.
            PlayDataNetManager.Instance.GroupDatas.reload();
            PlayDataNetManager.Instance.requestGroupData(netDataCallback);
        }

        private void onBtnSearchClick()
        {
            Log.i("search");
            SearchLayer.gameObject.SetActive(true);
        }

        private void onBtnRatingClick()
        {
            Log.i("rating");
            onSortClick(GroupSortTag.RATING);
        }

        private void onBtnPlayerNameClick()
        {
            Log.i("player");
            onSortClick(GroupSortTag.PLAYER_NAME);
        }

        private void onBtnDateAddedClick()
        {
            Log.i("added");
            onSortClick(GroupSortTag.DATE_ADDED);
        }

        /// <summary>
        /// The button for the active order is disabled so it reads as selected, and the other two
        /// are enabled. An unknown tag leaves the buttons as they are but is still passed to
        /// ScrollLayer.
        /// </summary>
        private void onSortClick(GroupSortTag tag)
        {
            switch (tag)
            {
                case GroupSortTag.RATING:
                    BtnRating.interactable = false;
                    BtnPlayerName.interactable = true;
                    BtnDateAdded.interactable = true;
                    break;
                case GroupSortTag.PLAYER_NAME:
                    BtnRating.interactable = true;
                    BtnPlayerName.interactable = false;
                    BtnDateAdded.interactable = true;
                    break;
                case GroupSortTag.DATE_ADDED:
                    BtnRating.interactable = true;
                    BtnPlayerName.interactable = true;
                    BtnDateAdded.interactable = false;
                    break;
                default:
                    break;
            }
            ScrollLayer.initDatas(tag);
        }
    }
}
