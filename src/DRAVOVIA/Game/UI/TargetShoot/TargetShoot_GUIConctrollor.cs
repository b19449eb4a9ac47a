using System.Collections.Generic;
using DRAVOVIA.Game.TargetShoot;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.TargetShoot
{
    /// <summary>
    /// Screen flow shared by the target challenges (Bull, T20, Choice, Hat, White Horse): keeps the
    /// darts, score and player boards on the current player, and ends with the finish animation and
    /// the result, where the player who reached the target ranks first.
    /// </summary>
    public class TargetShoot_GUIConctrollor : BaseGameGUIControllor
    {
        /// <summary>
        /// Title sprite naming the target count; subclasses pick the sprite in Init.
        /// </summary>
        public UISprite _TargetTitle;

        public override void OnGameStart()
        {
            base.OnGameStart();
            ResetBoards();
        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            ResultBoard.Clean();
            ResetBoards();
        }

        private void ResetBoards()
        {
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(0);
        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            DartsBoard.Refresh(gThrow, key);
            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
        }

        public override void OnTurnFinish()
        {
            base.OnTurnFinish();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            DartsBoard.Refresh(0, null);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            PlayerChangeBoard.ShowUp(GM.GJ.CurrentPlayer);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
        }

        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            DartsBoard.Refresh(0, null);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            // An award still playing pushes the finish animation and the result back 7 seconds.
            float delay = Award.IsPlaying() ? 7f : 0f;
            Invoke("ShowFinishAnimation", delay);
            Invoke("ShowResult", delay + 7f);
        }

        public override void ShowResult()
        {
            // The player whose dart reached the target wins; without a clear nobody ranks.
            TargetShoot_GameConctrollor ctl = GM.GJ.GameCtl.GetComponent<TargetShoot_GameConctrollor>();
            bool cleared = ctl != null && ctl.AllClear;
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                int rank = 0;
                if (cleared)
                {
                    rank = i == GM.GJ.CurrentPlayerIndex ? 1 : 2;
                }
                GM.GJ.GetPlayer(i).Rank = rank;
            }
            base.ShowResult();
        }
    }
}
