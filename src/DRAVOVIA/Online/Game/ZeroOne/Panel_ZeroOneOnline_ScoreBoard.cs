/*
 * Shows one player's per-round totals in a zero-one online game on eight score slots, together
 * with a current/maximum round counter. Init reads the maximum round from GM.GJ, labels the rounds
 * R1 onward and clears every score, and Reset just repeats Init. Refresh gets per-round sums, the
 * throw count and bust flags from the ZeroOneOnline_GameControllor looked up in Start, so it must
 * not run before Start. Up to round 8 each round keeps its own slot; after that the slots slide so
 * the last slot holds the current round.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;

namespace DRAVOVIA.Online.Game.ZeroOne
{
    /// <summary>
    /// 01_當局的遊戲計分板
    /// </summary>
    public class Panel_ZeroOneOnline_ScoreBoard : BaseGameScoreboard
    {
        /// <summary>
        /// Shows the current round over the maximum, or over "f" when the maximum exceeds 999.
        /// </summary>
        public UILabel _Lab_RoundCount;
        /// <summary>
        /// Refresh indexes slots 0 to 7 directly, so this needs at least eight labels; Init
        /// relabels every entry as R1, R2 and so on.
        /// </summary>
        public UILabel[] _Lab_Rounds;
        /// <summary>
        /// Score text per slot, matched by index to _Lab_Rounds; it also needs at least eight
        /// entries.
        /// </summary>
        public UILabel[] _Lab_Scores;

        private ZeroOneOnline_GameControllor mZeroOne_GameController;

        private void Start()
        {
            // Fetched once here and used by Refresh for round sums and the throw count.
            mZeroOne_GameController = GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>();
        }

        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {
            // Kept in mMaxRound so Refresh can rebuild the counter without reading GM.GJ again.
            mMaxRound = GM.GJ.MaxRound;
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

        public override void Refresh(int round, GBPlayer player)
        {
            int currentRound = round;
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = currentRound + "/f";
            }
            else
            {
                _Lab_RoundCount.text = currentRound + "/" + mMaxRound.ToString();
            }
            

            // Example for round 3: slots 0 to 2 get the sums of rounds 1 to 3, and slots 3 to 7
            // keep their earlier text, which is empty after Init; round labels are not rewritten
            // in this branch.
            if (currentRound <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (i <= currentRound - 1)
                    {
                        int score = mZeroOne_GameController.SumOfRound(player, (i + 1));
                        // The current round's slot stays blank while it has no points and no darts
                        // thrown yet, so a zero appears only once a throw has happened.
                        if (((currentRound - 1) == i) && score == 0 && mZeroOne_GameController.ThrowCount == 0)
                        {
                            _Lab_Scores[i].text = string.Empty;
                        }
                        else
                        {
                            _Lab_Scores[i].text = score.ToString();
                            _Lab_Scores[i].color = ColorCheck(score);
                        }
                    }
                    // Runs for every slot 0 to 7, even past the current round, and replaces any
                    // score text with BUST; the record is looked up by GM.GJ.CurrentPlayerIndex
                    // minus one and the slot index.
                    if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().BustRecord(GM.GJ.CurrentPlayerIndex - 1, i))
                    {
                        _Lab_Scores[i].text = "BUST";
                        _Lab_Scores[i].color = Color.white;
                    }
                }
            }
            else
            {
                // Fills slots from last to first while counting currentRound down, so for round 10
                // slot 7 shows R10 and slot 0 shows R3, with each label rewritten to match.
                for (int j = 7; j >= 0; j--)
                {
                    // 顯示修改
                    _Lab_Rounds[j].text = "R" + currentRound;
                    int score = mZeroOne_GameController.SumOfRound(player, currentRound);
                    // 當前輪次為空值時，畫面不顯示
                    if (j == 7 && score == 0 && mZeroOne_GameController.ThrowCount == 0)
                    {
                        _Lab_Scores[j].text = string.Empty;
                    }
                    else
                    {
                        _Lab_Scores[j].text = score.ToString();
                        // 分數色彩顯示
                        _Lab_Scores[j].color = ColorCheck(score);
                    }
                    // Here currentRound - 1 is the zero-based round shown in this slot, since
                    // currentRound drops by one on each pass.
                    if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().BustRecord(GM.GJ.CurrentPlayerIndex - 1, currentRound - 1))
                    {
                        _Lab_Scores[j].text = "BUST";
                        _Lab_Scores[j].color = Color.white;
                    }
                    currentRound--;
                }
            }
        }

        /// <summary>
        /// 顏色分數判斷
        /// 超過150為紅色
        /// 150為藍色
        /// 100~150為黃色
        /// 其他為白色
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        private Color32 ColorCheck(int score)
        {
            // Boundary example: 151 is red, 150 blue, 149 and 101 yellow, and exactly 100 white.
            if (score > 150)
            {
                return (Color32)Color.red;
            }
            else if (score == 150)
            {
                return (Color32)Color.blue;
            }
            else if (score > 100)
            {
                return (Color32)Color.yellow;
            }
            else
            {
                return (Color32)Color.white;
            }
        }
    }
}
