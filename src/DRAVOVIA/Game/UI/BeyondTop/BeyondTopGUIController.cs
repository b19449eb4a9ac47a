/*
 * Drives the on-screen side of the mode. On each game event it refreshes the labels, boards,
 * effects and LEDs from the controller's per-player objects. The clear and miss animations
 * requested by the controller's ClearJudge play only when the current round's darts earn no award.
 * At game over, the finish animation and the result screen are scheduled with Invoke, with longer
 * delays while an award is showing. ShowResult then ranks the players through the controller
 * before refreshing the result board.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.BeyondTop;

namespace DRAVOVIA.Game.UI.BeyondTop
{
    public class BeyondTopGUIController : BaseGameGUIControllor
    {
        public UILabel _OverCountLabel;
        public GameObject _ClearAnimation;
        public GameObject _MissAnimation;
        public GameObject _AnimationSpawn;

        private BeyondTopGameController mBeyondTopGtl;
        /// <summary>
        /// The controller is looked up on first use and cached once found.
        /// </summary>
        private BeyondTopGameController _BeyondTopGtl
        {
            get
            {
                if (mBeyondTopGtl == null)
                {
                    mBeyondTopGtl = GM.GJ.GameCtl.GetComponent<BeyondTopGameController>();
                }
                return mBeyondTopGtl;
            }
        }

        public override void OnGameStart()
        {
            base.OnGameStart();
            ShowCenterScore(0);
            PlayerBoard.Reset();
            // The target label shows the current player's OverCountScore.
            OverCountSet(_BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).OverCountScore);
        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();
            // Reactivates the boards that ShowResult hides and clears their contents before the
            // new game.
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(0);
            OverCountSet(_BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).OverCountScore);
        }

        private void OverCountSet(int score)
        {
            _OverCountLabel.text = score.ToString();
        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            // The centre number shows the turn's running Score, not the accumulated Point.
            int score = _BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).Score;
            this.ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, _BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).Point.ToString());
            ShowCenterScore(score);
            // effect
            Effect.ShowEffect(key);
            GM.LEDController.TargetHit(key, "7D0D4A", "FDB2EA", GM.GJ.CurrentPlayerIndex);

            DartsBoard.Refresh(gThrow, key);
        }

        public override void OnTurnFinish()
        {
            bool flag = false;
            // When an award shows for this round, the change-player object is given 4 instead of
            // 3; it is hidden right away if the game is already over.
            Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out flag);
            if (flag)
            {
                ShowChangePlayerObjec(4f);
            }
            else
            {
                ShowChangePlayerObjec(3f);
            }
            if (GM.GJ.IsOver)
            {
                HideChangePlayerObject();
            }
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, _BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).Point.ToString());
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            GBPlayer gBPlayer = GM.GJ.CurrentPlayer;
            // Read before the boards are refreshed so that the centre score matches the player now
            // current.
            int score = _BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).Score;
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, gBPlayer);
            RefreshAllPlayer();
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            ShowCenterScore(score);
            PlayerChangeBoard.ShowUp(gBPlayer);
            OverCountSet(_BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).OverCountScore);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
        {
            base.OnRoundReverse(keys);
            // Redisplays the current player's score, target and points, and removes this round's
            // award.
            int score = _BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).Score;
            OverCountSet(_BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).OverCountScore);
            Award.ReverseAward(GM.GJ.CurrentPlayer, GM.GJ.CurrentRound);
            DartsBoard.Clean();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            RefreshAllPlayer();
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, _BeyondTopGtl.GetBeyondTopGBplayer(GM.GJ.CurrentPlayerIndex).Point.ToString());
            ShowCenterScore(score);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            bool flag = false;
            // The last turn is checked for an award only if it ended before three darts.
            if (GM.GJ.CurrentThrow < 3)
            {
                Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out flag);
            }
            // Invoke takes delays in seconds. With an award showing or playing, the finish
            // animation waits 10 and the result 17; otherwise 3 and 10, so the result always
            // follows the animation by 7. The method names are passed as strings and must match
            // exactly.
            if (flag || Award.IsPlaying())
            {
                //stringの直書きは怖い
                Invoke("ShowFinishAnimation", 10f);
                Invoke("ShowResult", 17f);
            }
            else
            {
                Invoke("ShowFinishAnimation", 3f);
                Invoke("ShowResult", 10f);
            }
        }

        public override void ShowResult()
        {
            // Clears the game-over flag, plays the finish sound and hides the play boards.
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            // Ranks must be calculated before ResultBoard.Refresh reads them.
            GM.GJ.GameCtl.GetComponentInChildren<BeyondTopGameController>().CalculateRank();
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            GM.NM.GameNet.UploadResult();
        }

        public void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {
            // Forwards to the CountUpAwardController found among the Award object's children.
            Award.GetComponentInChildren<DRAVOVIA.Game.CountUp.CountUpAwardController>().SetLowTonAward(playerCount, roundCount, flag);
        }

        public void PlayClearAnimation()
        {
            bool flag = false;
            // The clear animation is skipped whenever CheckAward reports an award for this round's
            // keys, leaving the award effect to show alone.
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out flag);
            if (!flag)
            {
                ClearAnimation();
            }
        }

        public void PlayMissAnimation()
        {
            bool flag = false;
            // Same award check as above; a miss animation is suppressed while an award applies.
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out flag);
            if (!flag)
            {
                MissAnimation();
            }
        }

        private void ClearAnimation()
        {
            GM.Sound.PlaySE(SE.Channel.BEYOND_CLEAR);
            GM.LEDController.Clear();
            NGUITools.AddChild(_AnimationSpawn, _ClearAnimation);
        }

        private void MissAnimation()
        {
            GM.Sound.PlaySE(SE.Channel.BEYOND_NOT_CLEAR);
            GM.LEDController.NotClear();
            NGUITools.AddChild(_AnimationSpawn, _MissAnimation);
        }

        public void RefreshAllPlayer()
        {
            // Refreshes every player's Point on the player board, using 1-based indexes.
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                PlayerBoard.Refresh(i, _BeyondTopGtl.GetBeyondTopGBplayer(i).Point.ToString());
            }
        }
    }
}
