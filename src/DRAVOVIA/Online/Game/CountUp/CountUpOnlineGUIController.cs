/*
 * Drives the Count Up online game's screen: each lifecycle callback runs the base handler first,
 * then redraws the player board, score board, darts board, center score and a prediction-score
 * label. Every prediction value shown is read as a string from the CountUpOnlineGameController
 * found among GM.GJ.GameCtl's children, so this class only displays what that controller computed.
 * A hit also plays the key's effect and lights the LEDs with two colors taken from PlayerPrefs.
 * ShowResult swaps the play boards for the result board and uploads the result, and OnGameRestart
 * reverses that swap and zeroes the displays.
 */
using UnityEngine;
using DRAVOVIA.Game;
using DRAVOVIA.Game.CountUp;
using System.Collections.Generic;
using TeldaDor;


namespace DRAVOVIA.Online.Game.CountUp
{
    public class CountUpOnlineGUIController : Online_GUIController
    {
        public PredictionScoreLabel _PredictionScore;

        public override void OnGameStart()
        {
            base.OnGameStart();
            // Clears the player board at game start; per-player totals are written back into it on
            // each hit.
            PlayerBoard.Reset();
        }

        protected override void StartGame()
        {
            base.StartGame();
            // Sets the mode title and zeroes both the center score and the prediction label before
            // any dart lands.
            _GameTitle.text = "COUNT UP";
            ShowCenterScore(0);
            ShowPredictionScore("0");
        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();
            // Undoes the visibility set in ShowResult, so a restarted game shows the play boards
            // again with the result board hidden and cleaned.
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(0);
            ShowPredictionScore("0");
        }

        private void ShowPredictionScore(string score)
        {
            _PredictionScore.text = score;
        }


        /// <summary>
        /// 联网玩家投掷飞镖
        /// </summary>
        /// <param name="round">round</param>
        /// <param name="gThrow">投掷</param>
        /// <param name="key">探针key</param>
        public override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            base.OnBoardHitByOnline(round, gThrow, key);
            // The current player's total is taken once for the center score, while the loop
            // rewrites every player's row, using GetPlayerIndex to pick each row.
            int currentScore = GM.GJ.CurrentPlayer.SumOfAllRound();
            foreach (GBPlayer player in GM.GJ.PlayersList)
            {
                int score = player.SumOfAllRound();
                PlayerBoard.Refresh(GM.GJ.GetPlayerIndex(player), score.ToString());
            }

            // Reads the floored prediction score as computed by CountUpOnlineGameController from
            // the current total and dart count.
            string score2 = GM.GJ.GameCtl.GetComponentInChildren<CountUpOnlineGameController>().GetPredictionScore();
            ShowPredictionScore(score2);
            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
            ShowCenterScore(currentScore);
            Effect.ShowEffect(key);
            // LED hit colors are read from PlayerPrefs on every hit and fall back to the given hex
            // strings when a key is unset.
            GM.LEDController.TargetHit(key, PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"),
                            PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"), GM.GJ.CurrentPlayerIndex);
            // Marks the hit key in throw slot gThrow of the darts board.
            DartsBoard.Refresh(gThrow, key);
        }


        /// <summary>
        /// 切换下一位选手
        /// </summary>
        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            GBPlayer player = GM.GJ.CurrentPlayer;
            int playerScore = player.SumOfAllRound();
            string score = GM.GJ.GameCtl.GetComponentInChildren<CountUpOnlineGameController>().GetPredictionScore();
            ShowPredictionScore(score);
            // Clears the previous player's dart slots before showing the new player's round score,
            // highlighting their row and showing the change board.
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, player);
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            ShowCenterScore(playerScore);
            PlayerChangeBoard.ShowUp(player);
        }

        /// <summary>
        /// ROUND改变,比如每8次循环一轮
        /// </summary>
        public override void OnRoundChange()
        {
            base.OnRoundChange();

            // A round change only clears the dart slots and redraws the score board; the player
            // board and center score are left as they are.
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            int playerScore = GM.GJ.CurrentPlayer.SumOfAllRound();
            string score = GM.GJ.GameCtl.GetComponentInChildren<CountUpOnlineGameController>().GetPredictionScore();
            ShowPredictionScore(score);
            // Removes any award given for the current player's current round before the boards are
            // redrawn with the reversed score.
            Award.ReverseAward(GM.GJ.CurrentPlayer, GM.GJ.CurrentRound);
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, playerScore.ToString());
            ShowCenterScore(playerScore);
        }



        /// <summary>
        /// 游戏结束
        /// </summary>
        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            bool isAward = false;
            // Checks awards on the current round's keys only when the game ended with fewer than
            // three throws in that round.
            if (GM.GJ.CurrentThrow < 3)
            {
                Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out isAward);
            }
        }

        /// <summary>
        /// 显示结果
        /// </summary>
        public override void ShowResult()
        {
            // Clears the over flag, plays the finish sound and replaces the play boards with the
            // refreshed result board.
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            // The upload runs after the result board is refreshed and all play overlays are
            // hidden.
            GM.NM.GameNet.UploadResult();
        }

        /// <summary>
        /// Forwards to the CountUpAwardController under Award; the game controller calls it with a
        /// 1-based player index, a round and the result of its CheckAward.
        /// </summary>
        public void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {
            Award.GetComponentInChildren<CountUpAwardController>().SetLowTonAward(playerCount, roundCount, flag);
        }
    }
}
