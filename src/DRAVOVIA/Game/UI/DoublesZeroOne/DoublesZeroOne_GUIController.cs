/*
 * Drives the doubles 01 game screen from the game-flow callbacks of its base class. Each hit,
 * reversal or player change reads the remaining score from DoublesZeroOne_GameController and
 * pushes it to the hint bar, score board, player board and center score. BustRecord decides
 * whether a hit shows a dart or a bust, and whether a finished turn is checked for awards. Game
 * over schedules the finish animation and ShowResult by name with Invoke. ShowResult then ranks
 * the players and fills the medley or the normal result board.
 */
using DRAVOVIA;
using DRAVOVIA.Game;
using DRAVOVIA.Game.DoublesZeroOne;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVOVIA.Game.ZeroOne;
using TeldaDor;
using DRAVOVIA.Online.Game.ZeroOne;
using UnityEngine;

namespace DRAVOVIA.Game.UI.DoublesZeroOne
{
    /// <summary>
    /// 双人01游戏界面控制
    /// </summary>
    public class DoublesZeroOne_GUIController : BaseGameGUIControllor
    {
        public BaseGameResultboard _MedleyResultBoard;
        public GameObject _BustPosition;
        public GameObject _Pre_Bust;
        public UILabel[] _Lab_Settings;
        public ArrengeBar _Top_HintBar;

        /// <summary>
        /// Looked up on every use, so it reflects the component on GM.GJ.GameCtl at the time of the
        /// call.
        /// </summary>
        private DoublesZeroOne_GameController ZeroOneGtl { get { return GM.GJ.GameCtl.GetComponent<DoublesZeroOne_GameController>(); } }

        private void PlayBustAnimation()
        {
            GM.Sound.PlaySE(SE.Channel.BUST, true);
            NGUITools.AddChild(_BustPosition, _Pre_Bust);
        }

        /// <summary>
        /// 提示板控制（提示选手如何扎镖）
        /// </summary>
        /// <param name="score"></param>
        /// <param name="gThrow"></param>
        private void ShowHintBar(int score, int gThrow)
        {
            // Scores above 180 leave the bar as it is rather than clearing it. For example, 170
            // after one dart calls ReadArrange("170", 1).
            if (score <= 180)
            {
                _Top_HintBar.ReadArrange(score.ToString(), gThrow);
            }

        }

        public override void OnGameStart()
        {
            base.OnGameStart();
            StringBuilder tRules = new StringBuilder();
            int tRuleCount = 0;

            // Each active rule adds one line and one count. With three or more rules, for example
            // separate bull, double out and master out, both labels are narrowed to 162 and the
            // first one is moved. Otherwise only the font size is set to 20.
            if (ZeroOneGtl.SBULL)
            {
                tRules.Append("SEPARATE BULL\n");
                tRuleCount++;
            }
            if (ZeroOneGtl.DIn)
            {
                tRules.Append("DOUBLE IN\n");
                tRuleCount++;
            }
            if (ZeroOneGtl.DOut)
            {
                tRules.Append("DOUBLE OUT\n");
                tRuleCount++;
            }
            if (ZeroOneGtl.MIn)
            {
                tRules.Append("MASTER IN\n");
                tRuleCount++;
            }
            if (ZeroOneGtl.MOut)
            {
                tRules.Append("MASTER OUT\n");
                tRuleCount++;
            }
            string finalRules = tRules.ToString();
            /*
             * special setting for the game rule dispaly due to limited space
             */
            if (tRuleCount >= 3)
            {
                _Lab_Settings[0].width = 162;
                _Lab_Settings[1].width = 162;
                _Lab_Settings[0].gameObject.transform.localPosition = new Vector3(462, 183, 0);
                    
            }
            else
            {
                _Lab_Settings[0].fontSize = 20;
                _Lab_Settings[1].fontSize = 20;
            }
          
            _Lab_Settings[0].text = _Lab_Settings[1].text = finalRules;
            // Init reads the controller's rule flags to choose its hint table, so those flags must
            // already be set here.
            _Top_HintBar.Init();
            ShowCenterScore(ZeroOneGtl.TargetScore);
            PlayerBoard.Reset();

        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            NGUITools.SetActive(_MedleyResultBoard.gameObject, false);

            _MedleyResultBoard.Clean();
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(ZeroOneGtl.TargetScore);
            _Top_HintBar.Init();
        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            // The hint bar is updated before the bust check, and a bust then clears it again.
            int leftScore = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            ShowHintBar(leftScore, gThrow);
            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, leftScore.ToString());
            ShowCenterScore(leftScore);
            Effect.ShowEffect(ZeroOneGtl.SoundKey);
            // BustRecord takes zero-based player and round indexes, so the one-based
            // CurrentPlayerIndex and round are each reduced by one. On a bust the dart slots are
            // cleared and the player change is shown after 1 s; otherwise the dart is written to
            // slot gThrow.
            if (ZeroOneGtl.BustRecord(GM.GJ.CurrentPlayerIndex - 1, round - 1))
            {
                DartsBoard.Clean();
                _Top_HintBar.ClearAllTest();
                PlayBustAnimation();
                ShowChangePlayerObjec(1f);
            }
            else
            {
                DartsBoard.Refresh(gThrow, GM.GJ.CurrentPlayer.GetKey());
            }
        }

        public override void OnTurnFinish()
        {
            bool tFlag = false;
            // Awards are checked only for turns that did not bust. An award sets tFlag, which
            // delays the change-player display by 1 s instead of showing it at once.
            if (!ZeroOneGtl.BustRecord(GM.GJ.CurrentPlayerIndex - 1, GM.GJ.CurrentRound - 1))
            {
                Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out tFlag);//成就判定
            }

            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            if (tFlag)
            {
                ShowChangePlayerObjec(1f);
            }
            else
            {
                ShowChangePlayerObjec(0f);
            }

            int leftScore = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, leftScore.ToString());

            // Once the game is over, the change-player object shown above is hidden again.
            if (GM.GJ.IsOver)
            {
                HideChangePlayerObject();
            }
        }

        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            int leftScore = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            // After a reversal the hint is read as if no dart of the turn had been thrown, and
            // awards for the current round are rolled back.
            ShowHintBar(leftScore, 0);
            Award.ReverseAward(GM.GJ.CurrentPlayer, GM.GJ.CurrentRound);//成就回滚
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, leftScore.ToString());
            ShowCenterScore(leftScore);
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            GBPlayer player = GM.GJ.CurrentPlayer;
            int leftScore = ZeroOneGtl.GetRemainScore(player);
            // The controller's ThrowCount is reset so the new player's turn starts from zero,
            // matching the hint read with 0 darts.
            GM.GJ.GameCtl.GetComponent<DoublesZeroOne_GameController>().ThrowCount = 0;
            ShowHintBar(leftScore, 0);
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, player);
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            ShowCenterScore(leftScore);
            PlayerChangeBoard.ShowUp(player);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnRedButtonPressed()
        {
            Log.i("red button0");
            base.OnRedButtonPressed();
            // The red button acts as the medley board's next button only in medley mode, and only
            // while that board is visible.
            if (ZeroOneGtl.MedleyMode && _MedleyResultBoard.gameObject.activeSelf)
            {
                _MedleyResultBoard.GetComponent<Panel_MedleyGame_Result>().NextButtonClick();
            }
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            bool tFlag = false;
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out tFlag);//成就判定
            // Invoke calls methods by name, so renaming ShowFinishAnimation or ShowResult breaks
            // these calls. When an award fired or is still playing, both calls are pushed back 7
            // s: they run at 7 s and 14 s instead of 0 s and 7 s.
            if (tFlag || Award.IsPlaying())
            {
                //播放成就动画，结束显示finish pose
                Invoke("ShowFinishAnimation", 7f);
                Invoke("ShowResult", 14f);
            }
            else
            {
                //播放finish pose，结束显示结果界面
                Invoke("ShowFinishAnimation", 0);
                Invoke("ShowResult", 7f);
            }
        }

        public  void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {
            Log.i("playernumber " + playerCount + " roundCount" + roundCount + " flag" + flag);
            Award.GetComponentInChildren<ZeroOneAwardController>().SetLowTonAward(playerCount, roundCount, flag);
        }


        public override void ShowResult()
        {
            // IsOver is cleared here and set again only for medley, so it stays true while the
            // medley board is up and false after a normal result. The result is uploaded after
            // every board has been switched.
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            ZeroOneGtl.CalculateRank();
            if (ZeroOneGtl.MedleyMode)
            {
                GM.GJ.IsOver = true;
                NGUITools.SetActive(_MedleyResultBoard.gameObject, true);
                _MedleyResultBoard.Refresh();
            }
            else
            {
                NGUITools.SetActive(ResultBoard.gameObject, true);
                ResultBoard.Refresh();
            }
            
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            GM.NM.GameNet.UploadResult();
        }

    }
}
