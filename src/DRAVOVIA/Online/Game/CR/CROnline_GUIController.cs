/*
 * Drives the screen side of an online Standard CR game. It reacts to hit, turn, player-change and
 * round-change events from the base online GUI controller. It reads game state from the
 * CROnline_GameControllor found on GJ.GameCtl and pushes it to the score board, player board,
 * center score, award panel and LED controller. The hit, turn and player-change handlers cancel
 * any pending ShowTarget before they schedule a new one, and the delay depends on what is on
 * screen at the time. At game over it settles the award flags, and ShowResult swaps the game
 * boards for the result board and uploads the result.
 */
using DRAVOVIA.Game.StandardCR;
using DRAVOVIA.Game.UI.StandardCR;
using LitJson;
using static TeldaDor.GM;
using UnityEngine;
using TeldaDor;
namespace DRAVOVIA.Online.Game.CR
{
    public class CROnline_GUIController : Online_GUIController
    {
        /// <summary>
        /// Set up in Init, then fed per-player scores, the current key and the close state on each
        /// hit.
        /// </summary>
        public StandardCRCenterScore centerScore;

        private CROnline_GameControllor mStandardCRGtl;

        /// <summary>
        /// Looks up the game controller on first use and caches it, so later reads skip
        /// GetComponent.
        /// </summary>
        private CROnline_GameControllor CRGtl
        {
            get
            {
                if (mStandardCRGtl == null)
                {
                    mStandardCRGtl = GJ.GameCtl.GetComponent<CROnline_GameControllor>();
                }
                return mStandardCRGtl;
            }
        }

        private Panel_StandardCR_ScoreBoard mCRScoreBoard;

        /// <summary>
        /// Same lazy lookup as CRGtl, taken from the base class's ScoreBoard object.
        /// </summary>
        private Panel_StandardCR_ScoreBoard CRScoreBoard
        {
            get
            {
                if (mCRScoreBoard == null)
                {
                    mCRScoreBoard = ScoreBoard.GetComponent<Panel_StandardCR_ScoreBoard>();
                }
                return mCRScoreBoard;
            }
        }

        public void Show_RealTimeStats(int playernumber, float getstats, float nowstats, int PPRFlag)
        {
            // A NaN current value resets that player's real-time stats row to its defaults instead
            // of being shown.
            if (nowstats.ToString() == "NaN")
            {
                _RealTimeStats.Set_default(playernumber);
                return;
            }
            _RealTimeStats.Update_Stats(playernumber, getstats, nowstats, PPRFlag);
        }

        protected override void StartGame()
        {
            base.StartGame();
            _GameTitle.text = "STANDARD CR.";
            this._RealTimeStats.Init();
            // The first target lighting comes 1.5 s after the game starts.
            this.Invoke("ShowTarget", 1.5f);
        }

        public override void Init()
        {
            base.Init();
            this.centerScore.Init();
            CloseLine.instance.Init();
            this.Award.GetComponentInChildren<StandardCRAwardController>().Reset();
        }

        /// <summary>
        /// Writes three fixed keys into the center score for the handicap player, each paired with
        /// that player's mark from GetMark(1, i) for i = 0..2, then shows the remaining score on
        /// the player board.
        /// </summary>
        public void ShowHandicapScore(int handicapPlayer, int tRemainScore)
        {
            string[] array = new string[]
            {
                "3.4@",
                "6.0@",
                "1.5@"
            };
            for (int i = 0; i < 3; i++)
            {
                this.centerScore.SetScore(handicapPlayer, array[i], this.CRGtl.GetCurrentPlayerCRGBPlayer(handicapPlayer).GetMark(1, i));
            }
            this.PlayerBoard.Refresh(handicapPlayer, tRemainScore.ToString());
        }

        protected override void OnSynOLDataCompleted_Callback(JsonData data)
        {
            base.OnSynOLDataCompleted_Callback(data);
            // After online data sync, the score board and darts board are redrawn from the current
            // round and player, so a resynced client shows the same state.
            this.CRScoreBoard.RefreshScore(GJ.CurrentRound, this.CRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
            this.DartsBoard.RefreshAll();
        }

        public override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            base.OnBoardHitByOnline(round, gThrow, key);
            // Online hits are always credited to the current player index.
            HitBoard(GJ.CurrentPlayerIndex, round, gThrow, key);
        }

        public void HitBoard(int playerIndex, int round, int gThrow, string key)
        {
            // The remaining count is read before any board refresh and is used only when the area
            // is not closed.
            int tRemainScore = this.CRGtl.GetRemainCount();
            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                int score = this.CRGtl.GetPlayerScore(i);
                this.PlayerBoard.Refresh(i, score.ToString());
            }
            this.CRScoreBoard.RefreshScore(round, this.CRGtl.GetCurrentPlayerCRGBPlayer(playerIndex));
            // A closed area replaces the center score with the close display and draws the close
            // line for that area.
            if (this.CRGtl.IsClosed)
            {
                this.centerScore.SetClose(this.CRGtl.GetCloseArea());
                this.CRGtl.ShowCloseLine(this.CRGtl.GetCloseArea());
            }
            else
            {
                this.centerScore.SetScore(playerIndex, this.CRGtl.GetKeyCheck(), tRemainScore);
            }
            // The base hit handling runs only after this controller has refreshed its own boards.
            base.OnBoardHit(round, gThrow, key);
            GM.LEDController.TargetHit(this.CRGtl.GetSoundKeyCheck(), PlayerPrefs.GetString("CustomHitLEDColor2", "02E702"), PlayerPrefs.GetString("CustomHitLEDColor3", "75FE1A"), GJ.CurrentPlayerIndex);
            // Only throws 1 and 2 reschedule the target lighting 1.5 s out; after the third throw,
            // OnTurnFinish picks the delay.
            if (gThrow < 3)
            {
                if (base.IsInvoking("ShowTarget"))
                {
                    this.CancelInvoke("ShowTarget");
                }
                base.Invoke("ShowTarget", 1.5f);
            }
            // The end check is left to the game controller, which runs it only when it has raised
            // IsEndFlag.
            if (this.CRGtl.IsEndFlag)
            {
                this.CRGtl.GameEndCheck();
            }
            this.DartsBoard.RefreshAll();
            Effect.ShowEffect(this.CRGtl.GetSoundKeyCheck());
        }

        public override void OnTurnFinish()
        {
            // ShowAward and CheckAward both write flag, so the value CheckAward leaves decides the
            // change-player delay: 1 s when true, 0 s otherwise.
            bool flag = false;
            this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayerIndex = GJ.CurrentPlayerIndex;
            this.Award.GetComponentInChildren<StandardCRAwardController>()._RoundIndex = GJ.CurrentRound;
            this.Award.ShowAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out flag);
            this.Award.CheckAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out flag);
            this.ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);
            if (flag)
            {
                base.ShowChangePlayerObjec(1f);
            }
            else
            {
                base.ShowChangePlayerObjec(0f);
            }
            if (base.IsInvoking("ShowTarget"))
            {
                this.CancelInvoke("ShowTarget");
            }
            // Target lighting waits 8.5 s while an award animation plays, 4.5 s when a count award
            // is due, and 1.5 s otherwise.
            if (this.Award.IsPlaying())
            {
                base.Invoke("ShowTarget", 8.5f);
            }
            else if (this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward)
            {
                base.Invoke("ShowTarget", 4.5f);
            }
            else
            {
                base.Invoke("ShowTarget", 1.5f);
            }
            // When the game is already over, the change-player object shown above is hidden again.
            if (GJ.IsOver)
            {
                HideChangePlayerObject();
            }
        }

        /// <summary>
        /// Rebuilds the screen after a re-login reverse: clears the darts, redraws the score board,
        /// resets every player's center score from ClosedMark, and shows the current player's score
        /// as returned by ReverseScore.
        /// </summary>
        public void ReLoginReverseRound()
        {
            this.DartsBoard.Clean();
            this.CRScoreBoard.RefreshScore(GJ.CurrentRound, this.CRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                this.centerScore.ResetScore(i, this.CRGtl.GetCurrentPlayerCRGBPlayer(i), this.CRGtl.ClosedMark);
            }
            int tRemainScore = this.CRGtl.ReverseScore(GJ.CurrentPlayerIndex);
            this.PlayerBoard.Refresh(GJ.CurrentPlayerIndex, tRemainScore.ToString());
        }
        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            this.DartsBoard.Clean();
            this.CRScoreBoard.RefreshScore(GJ.CurrentRound, this.CRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
            this.PlayerBoard.ActivePlayer(GJ.CurrentPlayerIndex);
            this.PlayerChangeBoard.ShowUp(GJ.CurrentPlayer);
            if (base.IsInvoking("ShowTarget"))
            {
                this.CancelInvoke("ShowTarget");
            }
            // After a player change, target lighting waits 3 s so the player-change board can show
            // first.
            base.Invoke("ShowTarget", 3f);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            this.CRScoreBoard.RefreshScore(GJ.CurrentRound, this.CRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
        }

        public override void OnGameOver()
        {
            this.mCountAwardFlag = false;
            // When the last turn had fewer than three throws, the controller's GameEndAwardCheck
            // decides _PlayCountAward.
            if (this.mStandardCRGtl.ThrowCount < 3)
            {
                this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward = this.mStandardCRGtl.GameEndAwardCheck(GJ.CurrentPlayerIndex, GJ.CurrentRound);
            }
            // The count award needs CheckCount, which is true once the award controller's count
            // reaches 5.
            this.mCountAwardFlag = this.CheckCount();
            if (base.IsInvoking("ShowTarget"))
            {
                this.CancelInvoke("ShowTarget");
            }
            base.OnGameOver();
            base.HideChangePlayerObject();
        }

        public override void ShowResult()
        {
            // IsOver is cleared here after the result board takes over, so ShowTarget will run
            // again once IsOver is false.
            GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(this.DartsBoard.gameObject, false);
            NGUITools.SetActive(this.PlayerBoard.gameObject, false);
            NGUITools.SetActive(this.ScoreBoard.gameObject, false);
            NGUITools.SetActive(this.ResultBoard.gameObject, true);
            this.ResultBoard.Refresh();
            this.PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            GM.NM.GameNet.UploadResult();
        }

        /// <summary>
        /// Points the award controller at the given player and round, then shows that round's
        /// award; it returns the flag ShowAward reports.
        /// </summary>
        public bool CheckAward(int index, int round)
        {
            bool flag = false;
            this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayerIndex = index;
            this.Award.GetComponentInChildren<StandardCRAwardController>()._RoundIndex = round;
            this.Award.ShowAward(GJ.GetPlayer(index).GetKeys(round), out flag);
            return flag;
        }

        public bool CheckCount()
        {
            return this.Award.GetComponentInChildren<StandardCRAwardController>().CountCheck() >= 5;
        }

        public void RefreshCenterScore(int index, string key, int count, int jcount)
        {
            // The refresh runs as a coroutine on GM.PM rather than on this component.
            GM.PM.StartCoroutine(this.centerScore.RefreshScore(index, key, count));
        }

        private void ShowTarget()
        {
            // No target is lit once the game is over.
            if (GJ.IsOver)
            {
                return;
            }
            // Builds the LED pattern from a fixed prefix plus two characters per ClosedMark entry,
            // walking from the second-to-last entry down to the first: "04" when the mark is below
            // 1, else "00". For example, ClosedMark {0,2,5} appends "00" for index 1 and then "04"
            // for index 0.
            string text = "0000000000000000000000000000";
            for (int i = this.CRGtl.ClosedMark.Length - 2; i >= 0; i--)
            {
                string text2 = "04";
                if (1 <= this.CRGtl.ClosedMark[i])
                {
                    text2 = "00";
                }
                text += text2;
            }
            GM.LEDController.LightUpTarget(text);
        }
    }
}
