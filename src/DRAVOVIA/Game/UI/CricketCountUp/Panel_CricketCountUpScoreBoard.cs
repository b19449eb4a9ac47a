/*
 * Round display for the cricket count-up screen. It shows "round/max", with "free" when the
 * maximum is above 999, and eight round columns of dart marks, each filled by RefreshScore from
 * the player's keys for that round. Reset and Init clear the columns and restore the R1 to R8
 * labels; the base Refresh is left empty.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.CricketCountUp
{
	/// <summary>
	/// Cricket count up score board.
	/// </summary>
    public class Panel_CricketCountUpScoreBoard : BaseGameScoreboard
    {
		/// <summary>
		/// 積分板 - 回合數.
		/// </summary>
		public UILabel _Lab_RoundCount;

		/// <summary>
		/// 積分板 - 回合.
		/// </summary>
        public UILabel[] _Lab_Rounds;

        public DRAVOVIA.Game.UI.StandardCR.StandardCRScoreBoardItem[] _Items;

        void Start()
        {
        }

        /// <summary>
        /// Reset this instance.
        /// 重啟計分板.
        /// </summary>
        public override void Reset()
        {
            Init();
        }

        /// <summary>
        /// 啟動計分板
        /// Init this instance.
        /// </summary>
        public override void Init()
        {
            mMaxRound = GM.GJ.MaxRound;

            // A maximum round above 999 is shown as free play.
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/" + "free";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }

            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                _Lab_Rounds[i].text = "R" + (i + 1).ToString();
            }

            foreach (var item in _Items)
            {
                item.Clean();

            }
        }

        /// <summary>
        /// Refresh the specified round and player.
        /// </summary>
        /// <param name="round">Round.</param>
        /// <param name="player">Player.</param>
        public override void Refresh(int round, GBPlayer player)
        {

        }

        /// <summary>
        /// Refreshs the score.
        /// </summary>
        /// <param name="round">Round.</param>
        /// <param name="player">Player.</param>
        /// <param name="key">Key.</param>
        public void RefreshScore(int round, CricketCountUpGBPlayer player, string key)
        {
            int roundDisplay = round;

            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = roundDisplay + "/" + "free";
            }
            else
            {
                _Lab_RoundCount.text = roundDisplay + "/" + mMaxRound.ToString();
            }


            // Up to round 8, the columns show rounds 1 to 8 under Init's labels. After that the
            // eight columns slide: at round 10, column 7 shows round 10 and column 0 shows round
            // 3, and each label is rewritten to match.
            if (roundDisplay <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    _Items[i].Clean();
                    _Items[i].Refresh(player.GetKeys(i + 1), false);
                }
            }
            else
            {
                for (int i = 7; i >= 0; i--)
                {
                    _Items[i].Clean();
                    _Lab_Rounds[i].text = "R" + roundDisplay;
                    _Items[i].Refresh(player.GetKeys(roundDisplay), false);
                    roundDisplay--;
                }
            }
        }
    }
}
