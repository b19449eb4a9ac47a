/*
 * Shows a round counter and up to eight per-round score labels for the ShootForce game. Init reads
 * the maximum round from the game judge, writes the counter as "1/max", numbers the round headers
 * R1, R2 and so on, and blanks every score. The ShootForceScore overload of Refresh then fills in
 * round totals up to the current round. Past round eight, it slides the eight slots so that they
 * show the eight most recent rounds.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI.Nomal
{
    public class ShootForceScoreBoard : BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;
        public UILabel[] _Lab_Scores;

        /// <summary>
        /// Resetting is the same as a fresh Init: the counter goes back to round 1, the headers
        /// return to R1 onward, and all scores are cleared.
        /// </summary>
        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {
            mMaxRound = TeldaDor.GM.GJ.MaxRound;//設定最大回合
            // A maximum above 999 shows "f" in place of the number, so the counter reads "1/f".
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/f";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }
            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                _Lab_Rounds[i].text = "R" + (i + 1).ToString();
            }
            for (int i = 0; i < _Lab_Scores.Length; i++)
            {
                _Lab_Scores[i].text = string.Empty;
            }
        }

        /// <summary>
        /// The GBPlayer overload draws nothing; scores reach this board only through the
        /// ShootForceScore overload.
        /// </summary>
        public override void Refresh(int round, GBPlayer player)
        {

        }

        public void Refresh(int round, ShootForceScore shootForceScore)
        {
            int tempRound = round;
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = tempRound + "/f";
            }
            else
            {
                _Lab_RoundCount.text = tempRound + "/" + mMaxRound.ToString();
            }

            // Both branches index slots 0 to 7, so _Lab_Scores and _Lab_Rounds need at least eight
            // labels.
            if (tempRound <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    _Lab_Scores[i].text = string.Empty;
                    if (i <= (tempRound - 1))
                    {
                        int sumScore = shootForceScore.SumOfRound(i + 1);
                        // Only the current round hides a zero total, since it may not be thrown
                        // yet. For example, at round 3, rounds 1 and 2 print even if they are 0,
                        // while round 3 stays blank until it scores.
                        if (((tempRound - 1) == i) && (sumScore == 0))
                        {
                            _Lab_Scores[i].text = string.Empty;
                        }
                        else
                        {
                            _Lab_Scores[i].text = sumScore.ToString();
                        }
                    }

                }
            }
            else
            {
                // The newest round fills the last slot and each earlier slot counts back one
                // round. At round 11, slot 7 becomes R11 and slot 0 becomes R4. The headers are
                // rewritten here, and only Init sets them back.
                for (int i = 7; i >= 0; i--)
                {
                    _Lab_Rounds[i].text = "R" + tempRound;
                    _Lab_Scores[i].text = shootForceScore.SumOfRound(tempRound).ToString();
                    tempRound--;
                }
            }

        }

    }
}
