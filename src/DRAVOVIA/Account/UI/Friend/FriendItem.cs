/*
 * Shows one friend slot in a list. Awake caches the collider that Init later switches on or off,
 * so Init must run after Awake. Init either blanks the slot or fills in the portrait, name, status
 * colour and rank frame from a PlayerEntity and keeps that player. A click then opens the player
 * card panel for the kept player.
 */
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;
namespace DRAVOVIA.Account.UI.Friend
{
    public class FriendItem : MonoBehaviour
    {
        public URLTexture _Portrait;
        public UILabel _Name;
        public UISprite _State, _BgCircle, _RankFrame;
        private PlayerEntity mPlayer;
        BoxCollider2D mCollider;
        /// <summary>
        /// Prefix that flameColorChange joins with a colour word to build the sprite name, for
        /// example "RankFrame" + "Gold" gives "RankFrameGold".
        /// </summary>
        string mFlameName = "RankFrame";
        /// <summary>
        /// Init picks this colour when onlineTag is 2, _Logined_Color when it is 1, and
        /// _Offline_Color for any other value or for a placeholder.
        /// </summary>
        public Color _OnlineGame_Color = new Color(255, 125, 0, 255);
        public Color _Logined_Color = new Color(130, 255, 0, 255);
        public Color _Offline_Color = new Color(128, 123, 128, 110);
        void Awake()
        {
            // Init turns this collider off for placeholders and on for real players, which decides
            // whether the item can receive clicks.
            mCollider = GetComponent<BoxCollider2D>();
        }
        public void Init(PlayerEntity player)
        {
            // A dranetecId of "-1" marks an empty placeholder. mPlayer is left unchanged, and the
            // collider is turned off.
            if (player.dranetecId.Equals("-1"))
            {
                _State.color = _Offline_Color;
                _Portrait.Photo.mainTexture = null;  
                _Name.text = string.Empty;
                mCollider.enabled = false;
                _BgCircle.gameObject.SetActive(true);
                _RankFrame.gameObject.SetActive(false);
            }
            else
            {
                mPlayer = player;
                if (mPlayer.onlineTag == 1)
                    _State.color = _Logined_Color;
                else if (mPlayer.onlineTag == 2)
                    _State.color = _OnlineGame_Color;
                else
                    _State.color = _Offline_Color;
                _Portrait.LoadPic(player.imagePass);
                _Name.text = player.nickname;
                mCollider.enabled = true;
                _RankFrame.gameObject.SetActive(true);
                _BgCircle.gameObject.SetActive(false);
                // The rank frame is shown only for a real player, and _BgCircle takes its place on
                // placeholders.
                _RankFrame.spriteName = flameColorChange(player.rank);
            }
        }

        /// <summary>
        /// Opens the card with the stored player and type 3, then switches it to the friend view.
        /// mPlayer is set only by a non-placeholder Init.
        /// </summary>
        void OnClick()
        {
            GM.PM.GetPage<Panel_Player_Card>().OpenWith(MoMoUtils.Hash("player", mPlayer, "type", 3));
            GM.PM.GetPage<Panel_Player_Card>().ShowFriendCard();
        }
        /// <summary>
        /// Checks run in order, so "SSS" is tested before single letters. "A" gives Red and "B+"
        /// gives Green. A rank such as "S" that contains none of the tested strings falls through
        /// to Silver.
        /// </summary>
        string flameColorChange(string rank)
        {

            if (rank.Contains("SSS"))
                return mFlameName + "Gold";
            else if (rank.Contains("A"))
                return mFlameName + "Red";
            else if (rank.Contains("B"))
                return mFlameName + "Green";
            else if (rank.Contains("C"))
                return mFlameName + "Blue";
            else
                return mFlameName + "Silver";
        }
    }
}
