/*
 * Drives the on-screen side of an online 01 darts game, reading remaining scores, bust records and
 * rule flags from the ZeroOneOnline_GameControllor on the current game controller. Each online hit
 * refreshes both player boards, the score board, the center score, the hint bar, the LEDs and the
 * hit effect. When a bust is recorded for the current player and round, it also clears the board
 * and plays the bust sequence. StartGame titles the game and lists the active rules. OnTurnFinish
 * shows awards for rounds that were not busted, and OnPlayerChange resets the throw count and the
 * boards for the next player.
 */
using System.Text;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.Game.ZeroOne;
using UnityEngine;

namespace DRAVOVIA.Online.Game.ZeroOne
{
    public class ZeroOneOnline_GUIController : Online_GUIController
    {
       
        public GameObject _BustPosition;
        public GameObject _Pre_Bust;
        public ArrengeBar _Top_HintBar;
        public UILabel[] _Lab_Settings;
        /// <summary>
        /// The controller is looked up with GetComponent on every access, not cached, so it follows
        /// whatever GM.GJ.GameCtl holds at that moment.
        /// </summary>
        private ZeroOneOnline_GameControllor ZeroOneGtl
        {
            get
            {
                return GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>();
            }
        }

        private void PlayBustAnimation()
        {
            // Sound
            GM.Sound.PlaySE(SE.Channel.BUST, true);
            // Effect
            NGUITools.AddChild(_BustPosition, _Pre_Bust);
            // LED
            GM.LEDController.Bust();
        }

        public override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            // Base hit handling runs first, then the remaining scores are read for both the
            // current and the next player.
            base.OnBoardHitByOnline(round, gThrow, key);
            int tScore = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            int tnextScore = ZeroOneGtl.GetRemainScore(GM.GJ.NextPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, tScore.ToString());
            PlayerBoard.Refresh(GM.GJ.NextPlayerIndex, tnextScore.ToString());
            ShowHintBar(tScore, gThrow);
            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
            ShowCenterScore(tScore);
            DartsBoard.RefreshAll();
            GM.LEDController.TargetHit(ZeroOneGtl.SoundKey, PlayerPrefs.GetString("CustomHitLEDColor0", "7D0000"), PlayerPrefs.GetString("CustomHitLEDColor1", "7D3200"),GM.GJ.CurrentPlayerIndex);
            Effect.ShowEffect(ZeroOneGtl.SoundKey);
            // Player index and round are 1-based here, while BustRecord takes 0-based indexes,
            // hence the minus one. When a bust is recorded, the darts and hint bar are cleared and
            // the player change is shown with no delay.
            if (ZeroOneGtl.BustRecord(GM.GJ.CurrentPlayerIndex - 1, round - 1))
            {
                DartsBoard.Clean();
                _Top_HintBar.ClearAllTest();
                PlayBustAnimation();
                ShowChangePlayerObjec(0f);//player interval. n sec

            }

        }

        private void ShowHintBar(int score, int gThrow)
        {
            // Hints are only read for remainders of 180 or less, the most three darts can score;
            // above that the bar is left as it was.
            if (score <= 180)
            {
                _Top_HintBar.ReadArrange(score.ToString(), gThrow);
            }
        }
        public void Show_RealTimeStats(int playernumber, float getstats, float nowstats,int PPRFlag)
        {
            // A NaN stat, such as from dividing zero by zero, is detected through its string form
            // and resets that player's display to defaults instead of showing NaN.
            if (nowstats.ToString() == "NaN")
            {
                _RealTimeStats.Set_default(playernumber);
            }
            else
            {
                _RealTimeStats.Update_Stats(playernumber, getstats, nowstats, PPRFlag);
            }
           
        }


        protected override void StartGame()
        {
            
            base.StartGame();
            
            // 701 is the fallback title; only target scores 501 and 301 get their own titles.
            _GameTitle.text = "01 GAME 701";
            if (ZeroOneGtl.TargetScore == 501)
            {
                _GameTitle.text = "01 GAME 501";
            }
            else if (ZeroOneGtl.TargetScore == 301)
            {
                _GameTitle.text = "01 GAME 301";
            }

            PlayerBoard.Reset();
            // The center starts at the first player's target, which may differ from TargetScore
            // after auto handicap.
            ShowCenterScore(ZeroOneGtl.TargetScoreArray[0]);
            _Top_HintBar.Init();
            _RealTimeStats.Init();
            // Each enabled rule is appended on its own line in a fixed order; with no rules
            // enabled the settings label becomes empty.
            StringBuilder tStringBuilder = new StringBuilder();
            int tmpSetNum = 0;
            if (ZeroOneGtl.SBULL)
            {
                tStringBuilder.Append("SEPARATE BULL\n");
                tmpSetNum++;
            }
            if (ZeroOneGtl.DIn)
            {
                tStringBuilder.Append("DOUBLE IN\n");
                tmpSetNum++;
            }
            if (ZeroOneGtl.DOut)
            {
                tStringBuilder.Append("DOUBLE OUT\n");
                tmpSetNum++;
            }
            if (ZeroOneGtl.MIn)
            {
                tStringBuilder.Append("MASTER IN\n");
                tmpSetNum++;
            }
            if (ZeroOneGtl.MOut)
            {
                tStringBuilder.Append("MASTER OUT\n");
                tmpSetNum++;
            }
            string lab_Settings = tStringBuilder.ToString();
            _Lab_Settings[0].text = lab_Settings;
            
        }
        public override void OnTurnFinish()
        {
            bool isanyaward = false;
            // Awards are shown only for a round that was not busted; after a bust, isanyaward
            // stays false.
            if (!ZeroOneGtl.BustRecord(GM.GJ.CurrentPlayerIndex - 1, GM.GJ.CurrentRound - 1))
            {
                this.Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out isanyaward);
            }
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            int score = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, score.ToString());

            // Once the game is over, no player change is shown.
            if (!GM.GJ.IsOver)
            {
                // After an award the change waits 1 second so the award stays visible; otherwise
                // it follows at once.
                if (isanyaward)
                    ShowChangePlayerObjec(1.0f);//player interval. n sec
                else
                    ShowChangePlayerObjec(0f);//player interval. n sec
            }
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            _Top_HintBar.ClearAllTest();
            GBPlayer nextPlayer = GM.GJ.CurrentPlayer;
            // The game controller's ThrowCount is reset to 0 for the new player, and the hint bar
            // is drawn for throw 0.
            ZeroOneGtl.ThrowCount = 0;
            int score = ZeroOneGtl.GetRemainScore(nextPlayer);
            DartsBoard.Clean();
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            ShowHintBar(score, 0);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, nextPlayer);
            ShowCenterScore(score);
            PlayerChangeBoard.ShowUp(nextPlayer);

        }

        public void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {
            // The call goes to the ZeroOneAwardController found among the award object's children,
            // with the arguments passed on unchanged.
            this.Award.GetComponentInChildren<ZeroOneAwardController>().SetLowTonAward(playerCount, roundCount, flag);
        }
    }
}
