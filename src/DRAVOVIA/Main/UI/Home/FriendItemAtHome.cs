/*
 * Shows one friend slot in the home page's quick area. Init(null) turns it into a faded
 * placeholder; Init with a player fills in the portrait, name, a rank ring whose sprite is picked
 * from the rank letters, and an online tag whose color follows the player's state. Awake caches
 * the tag's label and then clears the slot. Panel_Home refills the slots from the friend-list
 * reply. Clicking a filled slot opens that player's card; clicking an empty slot does nothing.
 */
using static GBEntities;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Main.UI.Home
{
    /// <summary>
    /// 首页快捷区域的好朋友Item
    /// </summary>
    public class FriendItemAtHome : MonoBehaviour
    {
        public URLTexture _Portrait;    //玩家图标
        public UILabel _Name;   //玩家姓名
        public UISprite _RankRing;  //玩家火焰颜色区分
        public UISprite _PortrateBase;  //向日葵背框
        public UISprite _OnlineTag;  //玩家在线状态
        /// <summary>
        /// Label under _OnlineTag. Awake finds it before anything else runs, so Init can color it
        /// the same as the tag.
        /// </summary>
        UILabel mOnlineState;

        /// <summary>
        /// Null while the slot is a placeholder. OnClick uses this to ignore clicks on empty slots.
        /// </summary>
        private PlayerEntity mPlayer;

        /// <summary>
        /// 火焰区分字段
        /// </summary>
        private string mFlameName = "PlayerRank";

        public Color _OnlineGame_Color;   //游戏中标签颜色
        public Color _Logined_Color;      //在线标签颜色
        public Color _Offline_Color;      //离线标签颜色

        void Awake()
        {
            // Fetched before Init(null) so every later Init call has the label ready.
            mOnlineState = _OnlineTag.GetComponentInChildren<UILabel>();
            Init(null);
        }

        public void Init(PlayerEntity data)
        {
            // Reset to opaque first, because the placeholder branch dims the name to 20% alpha.
            _Name.color = Color.white;
            if (data == null)
            {
                mPlayer = null;
                _Portrait.Photo.mainTexture = null;
                _Name.color = new Color(1, 1, 1, 0.2f);
                _Name.text = GM.DBM.CheckLanguageData("FriendName");
                _RankRing.gameObject.SetActive(false);
                // The backing frame stays visible in both states; only the placeholder branch sets
                // it.
                _PortrateBase.gameObject.SetActive(true);
                _OnlineTag.gameObject.SetActive(false);
            }
            else
            {
                mPlayer = data;
                // The ring sprite is chosen from the rank string; see flameColorChange.
                _RankRing.spriteName = flameColorChange(mPlayer.rank);
                _RankRing.gameObject.SetActive(true);
                _Portrait.LoadPic(mPlayer.imagePass, false);
                _Name.text = mPlayer.nickname;

                // A tag of 1 colors the tag but keeps it hidden. A tag of 2 is the only state that
                // shows it and also triggers the LED call. Any other value is treated as offline.
                if (mPlayer.onlineTag == 1)  //1,login 2,online
                {
                    _OnlineTag.gameObject.SetActive(false);
                    _OnlineTag.color = mOnlineState.color = _Logined_Color;
                }
                else if (mPlayer.onlineTag == 2)
                {
                    _OnlineTag.color = mOnlineState.color = _OnlineGame_Color;
                    mOnlineState.GetComponent<UILocalize>().Localize("online_now");
                    _OnlineTag.gameObject.SetActive(true);
                    GM.LEDController.FriendOnlineLogin();
                }
                else
                {
                    _OnlineTag.gameObject.SetActive(false);
                    _OnlineTag.color = mOnlineState.color = _Offline_Color;
                }
            }
        }

        /// <summary>
        /// 设定的火焰颜色
        /// </summary>
        /// <returns>The color change.</returns>
        /// <param name="rank">Rank.</param>
        string flameColorChange(string rank)
        {
            // A null rank falls back to the silver ring, the same as a rank that matches no
            // letter.
            if (rank == null)
            {
                return mFlameName + "Silver";
            }
            else
            {
                // Checks run in this order and take the first hit. "SSS" gives PlayerRankGold,
                // "AB" gives PlayerRankRed because A is tested before B, and "S" matches none and
                // gives PlayerRankSilver.
                if (rank.Contains("SSS"))
                {
                    return mFlameName + "Gold";
                }
                else if (rank.Contains("A"))
                {
                    return mFlameName + "Red";
                }
                else if (rank.Contains("B"))
                {
                    return mFlameName + "Green";
                }
                else if (rank.Contains("C"))
                {
                    return mFlameName + "Blue";
                }
                else
                {
                    return mFlameName + "Silver";
                }
            }
        }

        public void OnClick()
        {
            if (mPlayer == null)
                return;
            // The card page is opened with the player entity and a type of 3, then brought to the
            // top.
            GM.PM.GetPage<DRAVOVIA.Account.UI.Panel_Player_Card>().OpenWith(MoMoUtils.Hash("player", mPlayer, "type", 3));
            GM.PM.GetPage<DRAVOVIA.Account.UI.Panel_Player_Card>().ShowTopCard();
        }
    }
}
