/*
 * Keeps the count-up screen in step with the game. Each hit, player change, round change and
 * reverse refreshes the score board, player board, center score and the projection read from
 * CountUpGameController. At game over it checks awards for a short last turn and uses Invoke to
 * schedule the finish animation and result screen, with a longer delay when an award is involved.
 * ShowResult computes ranks, fills the result board and uploads the results.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.UI.CountUp
{
    public class CountUpGUIController : BaseGameGUIControllor
    {

        public PredictionScoreLabel _PredictionScore;

        /// <summary>
        /// Both start and restart show 0 for the center score and the projection before any dart
        /// lands.
        /// </summary>
        public override void OnGameStart()
        {
            base.OnGameStart();
            ShowCenterScore(0);
            this.ShowPredictionScore("0");
            PlayerBoard.Reset();
        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();
            // Restart re-shows the boards that ShowResult hid and hides the result board before
            // clearing them.
            NGUITools.SetActive(this.DartsBoard.gameObject, true);
            NGUITools.SetActive(this.PlayerBoard.gameObject, true);
            NGUITools.SetActive(this.ScoreBoard.gameObject, true);
            NGUITools.SetActive(this.ResultBoard.gameObject, false);
            this.ResultBoard.Clean();
            this.DartsBoard.Clean();
            this.ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(0);
            this.ShowPredictionScore("0");
        }

        void ShowPredictionScore(string score)
        {
            _PredictionScore.text = score;
        }

        public override void OnBoardHit( int round, int gThrow, string key )
        {
            base.OnBoardHit( round, gThrow, key );
            int iNowScore = TeldaDor.GM.GJ.CurrentPlayer.SumOfAllRound();
            // The projection text is whatever CountUpGameController currently holds; the GUI does
            // not compute it.
            string pScore = TeldaDor.GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.CountUp.CountUpGameController>().GetPredictionScore();
            ShowPredictionScore(pScore);
            this.ScoreBoard.Refresh(round, TeldaDor.GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, iNowScore.ToString());
            ShowCenterScore(iNowScore);
            Effect.ShowEffect( key );
            // Hit LED colours come from saved custom settings, with defaults when they are unset.
            GM.LEDController.TargetHit(key, PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"), PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"), TeldaDor.GM.GJ.CurrentPlayerIndex);
            this.DartsBoard.Refresh( gThrow, key );
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            GBPlayer player = TeldaDor.GM.GJ.CurrentPlayer;
            int PlayerScore = player.SumOfAllRound();
            string pScore = TeldaDor.GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.CountUp.CountUpGameController>().GetPredictionScore();
            ShowPredictionScore(pScore);
            this.DartsBoard.Clean();
            this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, player);
            PlayerBoard.ActivePlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
            ShowCenterScore(PlayerScore);
            PlayerChangeBoard.ShowUp(player);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            this.DartsBoard.Clean();
            RoundChangeBoard.ShowUp(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.FinalRound);
            this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);
        }

        public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
        {
            base.OnRoundReverse(keys);
            int iNowScore = TeldaDor.GM.GJ.CurrentPlayer.SumOfAllRound();
            string pScore = TeldaDor.GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.CountUp.CountUpGameController>().GetPredictionScore();
            ShowPredictionScore(pScore);
            // Awards of the undone round are removed before the boards are redrawn.
            this.Award.ReverseAward(TeldaDor.GM.GJ.CurrentPlayer, TeldaDor.GM.GJ.CurrentRound);
            this.DartsBoard.Clean();
            this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, iNowScore.ToString());
            ShowCenterScore(iNowScore);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            bool hasAward = false;
            // A turn that ends the game with fewer than three darts gets no player change, so
            // whether it earned an award is checked here.
            if (TeldaDor.GM.GJ.CurrentThrow < 3)
            {
                this.Award.CheckAward(TeldaDor.GM.GJ.CurrentPlayer.GetKeys(TeldaDor.GM.GJ.CurrentRound), out hasAward);
            }
            this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);
            // With an award, the finish animation waits 7 s and the result 14 s; otherwise they
            // come at 0 s and 7 s.
            if (hasAward || this.Award.IsPlaying())
            {
                Invoke("ShowFinishAnimation", 7f);
                Invoke("ShowResult", 14f);
                return;
            }
            Invoke("ShowFinishAnimation", 0f);
            Invoke("ShowResult", 7f);
        }

        public override void ShowResult()
        {
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(this.DartsBoard.gameObject, false);
            NGUITools.SetActive(this.PlayerBoard.gameObject, false);
            NGUITools.SetActive(this.ScoreBoard.gameObject, false);
            // Ranks are computed before the result board is refreshed, because
            // CountUpResultScoreItem reads GBResult.Rank to decide the crown.
            TeldaDor.GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.CountUp.CountUpGameController>().CalculateRank();
            NGUITools.SetActive(this.ResultBoard.gameObject, true);
            this.ResultBoard.Refresh();
            this.PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            // Uploads the results that CountUpGameController prepared at game over.
            GM.NM.GameNet.UploadResult();
        }
        /// <summary>
        /// Forwards to the CountUpAwardController under Award. playerCount and roundCount are
        /// one-based player and round indices, and flag says whether that round reached 101.
        /// </summary>
        public void SetLowTonAward(int playerCount,int roundCount,bool flag)
        {
            this.Award.GetComponentInChildren<DRAVOVIA.Game.CountUp.CountUpAwardController>().SetLowTonAward(playerCount,roundCount,flag);
        }
    }
}
