/*
 * Fills one cell of a player grid that is opened from the friends page with mode 2. Unlike the
 * other player rows, a "-1" player is not hidden. Its flag, id, portrait and name are blanked and
 * the plain circle is shown. A real player gets flag, id, portrait, nickname and a rank ring, and
 * the cell is activated last. Clicks on blank cells are ignored.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.Account.UI.Message
{
    public class PlayerItemByMessage : MonoBehaviour
    {
        public URLTexture _Portrait;
        public UILabel _Name;
        public UILabel _DranetecId;
        public UISprite _State;
        public UISprite _BgCircle;

        PlayerEntity mPlayer;
        public FlagObject _Flag;

        public UISprite _RankRing;

        //前缀名
        string mFlameName = "PlayerRank";
        public void Init(PlayerEntity player)
        {
            mPlayer = player;
            // mPlayer is assigned before this check on purpose, so that OnClick can read the "-1"
            // dranetecId and ignore clicks on blank cells.
            if (player.dranetecId.Equals("-1"))
            {
                // Textures and labels are cleared explicitly because the cell stays visible and
                // may still show an earlier player.
                _Flag.mainTexture = null;
                _DranetecId.text = string.Empty;
                _Portrait.Photo.mainTexture = null;
                _Name.text = string.Empty;

                _BgCircle.gameObject.SetActive(true);
                _RankRing.gameObject.SetActive(false);
                return;
            }
            

            _Flag.Load(mPlayer.countryCode);
            _DranetecId.text = mPlayer.dranetecId;

            _Portrait.LoadPic(player.imagePass);
            _Name.text = player.nickname;

            _BgCircle.gameObject.SetActive(false);
            _RankRing.gameObject.SetActive(true);

            _RankRing.spriteName = flameColorChange(player.rank);

            // Activation comes after every field is set, so a previously hidden cell reappears
            // already filled.
            this.gameObject.SetActive(true);
        }

        void OnClick()
        {
            // Relies on mPlayer having been set by Init; a click before any Init would have no
            // player to read.
            if (mPlayer.dranetecId.Equals("-1"))
            {
                return;
            }
            GM.PM.GetPage<Panel_Account_Friends>().ShowPlayerBoard(mPlayer, 2);
        }

        //设置头像框
        string flameColorChange(string rank)
        {
            // First match wins: "SSS" gives Gold, then A gives Red, B gives Green and C gives
            // Blue. Null and anything else give Silver.
            if (rank != null)
            {
                if (rank.Contains("SSS"))
                {
                    return mFlameName + "Gold";
                }
                if (rank.Contains("A"))
                {
                    return mFlameName + "Red";
                }
                if (rank.Contains("B"))
                {
                    return mFlameName + "Green";
                }
                if (rank.Contains("C"))
                {
                    return mFlameName + "Blue";
                }
                else
                {
                    return mFlameName + "Silver";
                }
            }
            else
            {
                return mFlameName + "Silver";
            }
        }
    }

}
