/*
 * Cricket scoreboard panel that shows the round counter and the player's keys in eight round
 * columns, scrolling to the latest eight rounds once play passes round eight.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GM;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI.StandardCR;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class Panel_StandardCR_ScoreBoard : BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;
        public StandardCRScoreBoardItem[] _Items;
        void Start()
        {
        }

        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {
            mMaxRound = GJ.MaxRound;
            // A maximum above 999 is shown as free play.
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/free";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }
            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                _Lab_Rounds[i].text = "R" + (i + 1).ToString();
            }
            foreach (StandardCRScoreBoardItem item in _Items)
            {
                item.Clean();
            }
        }
        /// <summary>
        /// Does nothing; cricket rows are filled through RefreshScore.
        /// </summary>
        public override void Refresh(int round, GBPlayer player)
        {
        }
        /// <summary>
        /// Clears and refills all eight columns. Up to round 8 they show rounds 1 to 8. After that
        /// the last column shows the current round and each column to its left one round earlier,
        /// relabelled to match; for example, round 10 fills columns 0–7 with R3–R10. Init restores
        /// the R1–R8 labels.
        /// </summary>
        public void RefreshScore(int round, StandardCRGBPlayer player)
        {
            int temp_round = round;
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = temp_round + "/free";
            }
            else
            {
                _Lab_RoundCount.text = temp_round + "/" + mMaxRound.ToString();
            }
            if (temp_round <= 8)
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
                    _Lab_Rounds[i].text = "R" + temp_round;
                    _Items[i].Refresh(player.GetKeys(temp_round), false);
                    temp_round--;
                }
            }
        }
    }
}
