/*
 * Drives the HalfIt round scoreboard, made of a round counter label and rows of round and score
 * labels. Init, which Reset also calls, reads the maximum round from GJ, writes "1/max" (or "1/f"
 * when the maximum is above 999), titles the columns R1 onward and blanks the scores. RefreshScore
 * rewrites the counter and the eight score cells from the player's per-round scores. Through round
 * 8 the columns stay fixed at R1 to R8; after that, all eight columns slide to show the latest
 * eight rounds. Skull records from HalfItGameController override a cell with "HALF". That
 * controller is fetched in Start, so RefreshScore needs Start to have run.
 */
using UnityEngine;
using static TeldaDor.GM;
using DRAVOVIA.Game;
using DRAVOVIA.Game.HalfIt;

namespace DRAVOVIA.Game.UI.HalfIt
{
    public class Panel_HalfItScoreBoard : BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        /// <summary>
        /// RefreshScore writes indices 0 to 7 of both arrays, so each needs at least eight labels.
        /// </summary>
        public UILabel[] _Lab_Rounds;
        public UILabel[] _Lab_Scores;
        HalfItGameController mHalfItGameController;

        void Start()
        {
            mHalfItGameController = GJ.GameCtl.GetComponent<HalfItGameController>();
        }

        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {
            mMaxRound = GJ.MaxRound;

            // Any maximum above 999 is shown as "f" in place of a round count, both here and in
            // RefreshScore.
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/f";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }

            for (int i = 0; i < _Lab_Rounds.Length; ++i)
            {
                _Lab_Rounds[i].text = "R" + (i + 1).ToString();
            }

            for (int i = 0; i < _Lab_Scores.Length; ++i)
            {
                _Lab_Scores[i].text = string.Empty;
            }
        }

        /// <summary>
        /// This override does nothing; score cells change only through RefreshScore.
        /// </summary>
        public override void Refresh(int round, GBPlayer player)
        {
         
        }

        public void RefreshScore(int round, HalfItGBPlayer player, string key)
        {
            int r = round;
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = r + "/f";
            }
            else
            {
                _Lab_RoundCount.text = r + "/" + mMaxRound.ToString();
            }

            //round 1~8
            if (r <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Only columns up to the current round are written here; later columns keep
                    // their earlier text, apart from the skull check below.
                    if (i <= r - 1)
                    {
                        int score = player.GetRoundScore(i + 1);
                        // A zero in the current round shows "0" in white only when key is "MISS@";
                        // otherwise the cell is blanked. Zeros in earlier rounds fall through to
                        // the plain score branch.
                        if (r - 1 == i && score == 0)
                        {
                            if (key.Equals("MISS@"))
                            {
                                _Lab_Scores[i].text = "0";
                                _Lab_Scores[i].color = Color.white;

                            }
                            else
                            {
                                _Lab_Scores[i].text = string.Empty;
                            }
                        }
                        else
                        {
                            _Lab_Scores[i].text = score.ToString();
                            _Lab_Scores[i].color = ColorCheck(score);
                        }
                    }

                    // Checked for all eight columns, including those after the current round, and
                    // it replaces any text written above.
                    if (mHalfItGameController.GetSkullRecord(GJ.CurrentPlayerIndex, i))
                    {
                        _Lab_Scores[i].text = "HALF";
                        _Lab_Scores[i].color = Color.magenta;
                    }
                }
            }
            //round 9~
            else
            {
                // Fills the columns from right to left while counting r down. In round 11, column
                // 7 shows R11, column 6 shows R10, and so on down to column 0, which shows R4.
                for (int i = 7; i >= 0; i--)
                {

                    _Lab_Rounds[i].text = "R" + r;
                    int score =player.GetRoundScore(r); 
                    // Only the rightmost column can be the current round, so only it gets the
                    // "MISS@" or blank handling for a zero.
                    if (i == 7 && score == 0)
                    {
                        if (key.Equals("MISS@"))
                        {
                            _Lab_Scores[i].text = "0";
                            _Lab_Scores[i].color = Color.white;
                        }
                        else
                        {
                            _Lab_Scores[i].text = string.Empty;
                        }
                    }
                    else
                    {
                        _Lab_Scores[i].text = score.ToString();
                        _Lab_Scores[i].color = ColorCheck(score);
                    }
                    // Uses r - 1, the round's own 0-based index, because column numbers no longer
                    // match rounds here.
                    if (mHalfItGameController.GetSkullRecord(GJ.CurrentPlayerIndex, r - 1))
                    {
                        _Lab_Scores[i].text = "HALF";
                        _Lab_Scores[i].color = Color.magenta;
                    }
                    r--;
                }
            }

        }

        /// <summary>
        /// Above 150 gives red, exactly 150 gives blue, 101 to 149 gives yellow, and 100 or less
        /// gives white. For example, 120 is yellow and 100 is white.
        /// </summary>
        Color32 ColorCheck(int score)
        {
            if (score > 150)
            {
                return Color.red;
            }
            else if (score == 150)
            {
                return Color.blue;
            }
            else if (score > 100)
            {
                return Color.yellow;
            }
            else
            {
                return Color.white;
            }
        }

    }
}
