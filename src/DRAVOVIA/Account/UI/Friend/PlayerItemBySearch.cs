/*
 * Fills one row of the friend search results from a PlayerEntity. A player whose dranetecId is
 * "-1" hides the row and shows the plain circle. Any other player gets a country flag, id,
 * portrait, nickname and a rank-colored ring. Clicking the row opens the friends page's player
 * board for that player with mode 1.
 */
using UnityEngine;

using TeldaDor;
using TeldaDor.NGUI;



namespace DRAVOVIA.Account.UI.Friend
{
    public class PlayerItemBySearch : MonoBehaviour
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
            // Returns before mPlayer is assigned, so a hidden row keeps whatever player an earlier
            // Init stored.
            if (player.dranetecId.Equals("-1"))
            {
                this.gameObject.SetActive(false);
                _BgCircle.gameObject.SetActive(true);
                _RankRing.gameObject.SetActive(false);
                return;
            }

            mPlayer = player;
            _Flag.Load(mPlayer.countryCode);
            _DranetecId.text = mPlayer.dranetecId;
            this.gameObject.SetActive(true);
            _Portrait.LoadPic(player.imagePass);
            _Name.text = player.nickname;

            _BgCircle.gameObject.SetActive(false);
            _RankRing.gameObject.SetActive(true);

            // The sprite name is the "PlayerRank" prefix plus a color suffix chosen from the rank
            // text.
            _RankRing.spriteName = flameColorChange(player.rank);
        }

        void OnClick()
        {
            GM.PM.GetPage<Panel_Account_Friends>().ShowPlayerBoard(mPlayer, 1);
        }

        //设置头像框
        string flameColorChange(string rank)
        {
            // The checks run in order and the first match wins. For example, "AA" gives
            // PlayerRankRed and "SSS" gives PlayerRankGold. A rank such as "S" or "D" matches none
            // of the checks and falls to PlayerRankSilver, as null does.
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
