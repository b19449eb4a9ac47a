/*
 * Shows one player's per-round score sums in eight slots. Init labels the round slots R1, R2 and
 * so on and clears the scores. Refresh writes a "round/max" counter and fills the slots: from R1
 * up to round 8, and after that as a sliding window over the latest eight rounds. Sums are
 * coloured by ColorCheck, and bust rounds show BUST in white. The controller is fetched in Start,
 * which must have run before Refresh.
 */
using DRAVOVIA.Game.AnimalZeroOne;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalZeroOne
{
    public class Panel_AnimalZeroOneScoreBoard : BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;
        public UILabel[] _Lab_Scores;
        private AnimalZeroOne_GameController mZeroOne_GameController;

        void Start()
        {
            mZeroOne_GameController = TeldaDor.GM.GJ.GameCtl.GetComponent<AnimalZeroOne_GameController>();
        }

        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {

            mMaxRound = TeldaDor.GM.GJ.MaxRound;
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/f";//Char f = ∞
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound;
            }

            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                _Lab_Rounds[i].text = "R" + (i+1);
            }

            for (int i = 0; i < _Lab_Scores.Length; i++)
            {
                _Lab_Scores[i].text = string.Empty;
            }
        }

        public override void Refresh(int round, GBPlayer player)
        {
            int showRoundId = round;
            // Same "f" rule as Init; round 4 of 10 shows "4/10".
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = showRoundId + "/f";//Char f = ∞
            }
            else
            {
                _Lab_RoundCount.text = showRoundId + "/" + mMaxRound;
            }

            if (showRoundId <= 8)
            {
                // All eight slots are visited. Slots up to the current round get their sum, later
                // slots keep their text, and every slot is checked for a bust.
                for (int i = 0; i < 8; i++)
                {
                    //1 ~ 7が残りRound数以下の時
                    if (i <= (showRoundId - 1))
                    {
                        //合計点表示
                        int sumScore = mZeroOne_GameController.SumOfRound(player, i + 1);
                        //合計点が0(未挑戦）だった時は表示を空に。残りRou数以下かつ、ZeroThrowが0の時もRoundを空に。
                        if ((showRoundId - 1) == i && sumScore == 0 && mZeroOne_GameController.ThrowCount == 0)
                        {
                            //空
                            _Lab_Scores[i].text = string.Empty;
                        }
                        else
                        {
                            // Earlier rounds always show their sum, even when it is 0.
                            _Lab_Scores[i].text = sumScore.ToString();
                            //カラー変更
                            _Lab_Scores[i].color = ColorCheck(sumScore);
                        }
                    }
                    //BUST
                    if (mZeroOne_GameController.BustRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, i))
                    {
                        // BustRecord takes a zero-based player index and the slot as a zero-based
                        // round.
                        _Lab_Scores[i].text = "BUST";
                        _Lab_Scores[i].color = Color.white;
                    }
                }
            }
            else
            {
                // Past round 8, the slots are filled right to left; at round 10, slot 7 shows R10,
                // slot 6 shows R9, and so on down to slot 0 showing R3.
                for (int i = 7; i >= 0; i--)
                {
                    //R9以上はRoundを書き換える
                    _Lab_Rounds[i].text = "R" + showRoundId;
                    //合計点表示
                    int sumScore = mZeroOne_GameController.SumOfRound(player, showRoundId);
                    // Only the newest slot can be blank, when nothing has been scored or thrown
                    // yet this round.
                    if (i == 7 && sumScore == 0 && mZeroOne_GameController.ThrowCount == 0)
                    {
                        //空
                        _Lab_Scores[i].text = string.Empty;
                    }
                    else
                    {
                        _Lab_Scores[i].text = sumScore.ToString();
                        _Lab_Scores[i].color = ColorCheck(sumScore);
                    }
                    //BUST
                    if (mZeroOne_GameController.BustRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, (showRoundId - 1)))
                    {
                        _Lab_Scores[i].text = "BUST";
                        _Lab_Scores[i].color = Color.white;
                    }
                    // Steps back one round for the next slot to the left.
                    showRoundId--;
                }
            }
        }

        /// <summary>
        /// Over 150 is red, exactly 150 is blue, 101 to 149 is yellow, and 100 or less is white;
        /// for example, 140 turns yellow.
        /// </summary>
        private Color32 ColorCheck(int score)
        {
            if(score > 150)
            {
                return Color.red;
            }
            if(score == 150)
            {
                return Color.blue;
            }
            if(score > 100)
            {
                return Color.yellow;
            }
            return Color.white;
        }
    }
}
