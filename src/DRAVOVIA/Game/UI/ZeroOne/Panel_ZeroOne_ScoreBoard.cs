/*
 * Shows the round counter and a strip of eight per-round score labels for the Zero One game, with
 * colouring by score and a BUST marker. Start looks up the ZeroOne_GameController on the game
 * controller object. Refresh depends on that controller's ThrowCount and BustRecord, so Start must
 * run before Refresh. Init, which Reset also calls, writes the round total and clears the score
 * labels. Refresh then fills scores counting up from round 1, or, past round eight, as a window
 * that ends at the current round.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI.ZeroOne
{
    /// <summary>
    /// Zero one score board UI.
    /// </summary>
    public class Panel_ZeroOne_ScoreBoard : BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;
        public UILabel[] _Lab_Scores;


        private DRAVOVIA.Game.ZeroOne.ZeroOne_GameController mZeroOne_GameController;

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            mZeroOne_GameController = ((Component)TeldaDor.GM.GJ.GameCtl).GetComponent<DRAVOVIA.Game.ZeroOne.ZeroOne_GameController>();
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public override void Reset()
        {
            Init();
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public override void Init()
        {
            // A maximum above 999 is treated as unlimited and shown as free, so the counter reads
            // 1/free instead of, say, 1/10.
            mMaxRound = TeldaDor.GM.GJ.MaxRound;

            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/free";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }

            // Labels are numbered from R1, so slot i stands for round i + 1 until Refresh scrolls
            // them.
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
        /// Refresh this instance.
        /// </summary>
        /// <param name="round">Round.</param>
        /// <param name="player">Player.</param>
        public override void Refresh(int round, GBPlayer player)
        {
            int currentRound = round;

            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = currentRound + "/free";
            }
            else
            {
                _Lab_RoundCount.text = currentRound + "/" + mMaxRound.ToString();
            }


            // Up to round eight, slots map directly to rounds 1 to 8, and only the slots up to the
            // current round receive a score.
            if (currentRound <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (i <= currentRound - 1)
                    {
                        int roundScore = TeldaDor.GM.GJ.SumScoreOfRound(player, i + 1);
                        // In VS mode the team's total for the round replaces the individual total.
                        if (TeldaDor.GM.GJ.IsVSMod)
                        {
                            roundScore = TeldaDor.GM.GJ.SumScoreOfRound(player.TeamTag, i + 1);
                        }

                        // The current round's slot stays blank while it has no score and no dart
                        // has been thrown, so a fresh round shows empty rather than 0.
                        if (currentRound - 1 == i && roundScore == 0 && mZeroOne_GameController.ThrowCount == 0)
                        {
                            _Lab_Scores[i].text = string.Empty;
                        }
                        else
                        {
                            _Lab_Scores[i].text = roundScore.ToString();
                            _Lab_Scores[i].color = ColorCheck(roundScore);
                        }
                    }

                    // The bust check runs for all eight slots and overrides any score text; it is
                    // keyed by the current player's zero-based index and the zero-based round i.
                    if (mZeroOne_GameController.BustRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, i))
                    {
                        _Lab_Scores[i].text = "BUST";
                        _Lab_Scores[i].color = Color.white;
                    }
                }
            }
            else
            {
                // Past round eight the strip scrolls, filling from the last slot backwards while
                // currentRound counts down. At round 10, for example, slot 7 shows R10 and slot 0
                // shows R3, and the round labels are rewritten to match.
                for (int i = 7; i >= 0; i--)
                {
                    _Lab_Rounds[i].text = "R" + currentRound;
                    int roundScore = TeldaDor.GM.GJ.SumScoreOfRound(player, currentRound);
                    if (TeldaDor.GM.GJ.IsVSMod)
                    {
                        roundScore = TeldaDor.GM.GJ.SumScoreOfRound(player.TeamTag, currentRound);
                    }

                    if (i == 7 && roundScore == 0 && mZeroOne_GameController.ThrowCount == 0)
                    {
                        _Lab_Scores[i].text = string.Empty;
                    }
                    else
                    {
                        _Lab_Scores[i].text = roundScore.ToString();
                        _Lab_Scores[i].color = ColorCheck(roundScore);
                    }

                    // Here the bust check uses the round shown in this slot, converted to
                    // zero-based as currentRound - 1.
                    if (mZeroOne_GameController.BustRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, currentRound - 1))
                    {
                        _Lab_Scores[i].text = "BUST";
                        _Lab_Scores[i].color = Color.white;
                    }

                    currentRound--;
                }
            }
        }

        /// <summary>
        /// Colors the check.
        /// </summary>
        /// <returns>The check.</returns>
        /// <param name="score">Score.</param>
        private Color32 ColorCheck(int score)
        {
            // Scores above 150 are red, exactly 150 is blue, 101 to 149 is yellow, and 100 or less
            // is white; for example, 120 gives yellow.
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

            return Color.white;
        }
    }
}
