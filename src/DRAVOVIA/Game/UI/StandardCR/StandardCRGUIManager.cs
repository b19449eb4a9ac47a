/*
 * Drives the on-screen side of a StandardCR darts game. It handles each game event the base
 * controller passes on, such as board hits, turn and player changes, round reversal, restart and
 * game over, by redrawing the scoreboard, player board, center score and dart board from the
 * StandardCRGameController found on GJ.GameCtl. Many events reschedule one Unity Invoke timer,
 * ShowTarget, cancelling any pending call first, so the LED target pattern is redrawn once after
 * the event's animations. At game over, ShowFinishAnimation and ShowResult are timed by whether
 * award animations are running. ShowResult then fills one of four result boards, chosen by medley
 * mode and VS mode.
 */
using System.Collections.Generic;
using DRAVOVIA.Game.StandardCR;
using DRAVOVIA.Game.UI.DoublesStandardCR;
using TeldaDor;
using UnityEngine;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class StandardCRGUIManager : BaseGameGUIControllor
    {
		public StandardCRCenterScore centerScore;
		/// <summary>
		/// Backing field for _StandardCRGtl; read it through that property so it gets filled.
		/// </summary>
		private StandardCRGameController mStandardCRGtl;
		private Panel_StandardCR_ScoreBoard mCRScoreBoard;
		public Offline_realtimestats _RealTimeStats;
        public GameObject VSItem;
        public BaseGameResultboard _MedleyResultBoard;
        public BaseGameResultboard _DoublesResultBoard;
        public BaseGameResultboard _DoublesMedleyResultBoard;


        #region UI
   
        /// <summary>
        /// Finds the controller component on GJ.GameCtl the first time it is needed and reuses it
        /// after that; the lookup runs again on every access while the component is missing.
        /// </summary>
        private StandardCRGameController _StandardCRGtl
        {
            get
            {
                if (mStandardCRGtl == null)
                {
                    mStandardCRGtl = GJ.GameCtl.GetComponent<StandardCRGameController>();
                }

                return mStandardCRGtl;
            }
        }

        /// <summary>
        /// Same lazy lookup, on the base ScoreBoard object, for the StandardCR panel.
        /// </summary>
        private Panel_StandardCR_ScoreBoard _CRScoreBoard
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

        #endregion
        
        /// <summary>
        /// A NaN current stat (for example after 0/0 before any dart counts) puts the player's
        /// panel back to defaults instead of showing NaN.
        /// </summary>
        public void Show_RealTimeStats(int playernumber, float getstats, float nowstats, int PPRFlag) {

            // Compares the formatted text, so it matches float.NaN only.
            if (nowstats.ToString() == "NaN") {
                _RealTimeStats.Set_default(playernumber);
            } else {
                _RealTimeStats.Update_Stats(playernumber, getstats, nowstats, PPRFlag);
            }
        }

        /// <summary>
        /// Besides the base setup, readies the center score and the shared CloseLine, shows VSItem
        /// only in VS mode, and clears the award controller's state.
        /// </summary>
        public override void Init()
        {
            base.Init();
			centerScore.Init ();
			CloseLine.instance.Init ();
            if (GJ.IsVSMod)
            {
                VSItem.SetActive(true);
            }
            else
            {
                VSItem.SetActive(false);
            }
            Award.GetComponentInChildren<StandardCRAwardController>().Reset();          
        }

        /// <summary>
        /// A zero handicap leaves every board untouched. Otherwise the player board is reset, and
        /// the center score gets this player's round-1 marks for targets 0, 1 and 2 under the three
        /// listed keys. The player's score text is then set to the handicap value.
        /// </summary>
        public void ShowHandicapScore(int handicapPlayer,int score)
        {
            if (score == 0)
            {
                return;
            }
            PlayerBoard.Reset();
            string[] handicapkey = { "3.4@", "6.0@", "1.5@" };

            for (int i = 0; i < 3; i++)
            {
                centerScore.SetScore(handicapPlayer,handicapkey[i], _StandardCRGtl.GetCRGBPlayer(handicapPlayer).GetMark(1, i));
            }

            PlayerBoard.Refresh(handicapPlayer, score.ToString());
        }

        /// <summary>
        /// The key argument is replaced by the controller's checked key before use, so the dart
        /// board, center score and base class all see the controller's value. Score and marks are
        /// read from the controller after it has processed the hit.
        /// </summary>
        public override void OnBoardHit(int round, int gThrow, string key)
        {
            var num = _StandardCRGtl.GetRemainCount();
            key = _StandardCRGtl.GetKeyCheck();
            Effect.ShowEffect(_StandardCRGtl.GetSoundKeyCheck());
			var score = _StandardCRGtl.GetRemainScore();

			_CRScoreBoard.RefreshScore(round,_StandardCRGtl.GetCRGBPlayer(GJ.CurrentPlayerIndex));

			PlayerBoard.Refresh(GJ.CurrentPlayerIndex,score.ToString());
			
			// Once an area is closed, the center score and close line show that area instead of
			// adding the hit's count.
			if(_StandardCRGtl.IsClosed)
			{
				centerScore.SetClose(_StandardCRGtl.GetCloseArea());
				_StandardCRGtl.ShowCloseLine(_StandardCRGtl.GetCloseArea());
            }
            
            else
            {
				centerScore.SetScore(GJ.CurrentPlayerIndex,key,num);
            }
			DartsBoard.Refresh(gThrow,key);
             
			TeldaDor.GM.LEDController.TargetHit(_StandardCRGtl.GetSoundKeyCheck(),PlayerPrefs.GetString("CustomHitLEDColor2", "02E702"), PlayerPrefs.GetString("CustomHitLEDColor3", "75FE1A"), GJ.CurrentPlayerIndex);

            base.OnBoardHit(round, gThrow, key);


            // Only throws before the third reschedule the target display 1.5 s later. After the
            // last throw, OnTurnFinish sets the timer instead.
            if (gThrow < 3)
            {
                if (this.IsInvoking("ShowTarget"))
                {
                    CancelInvoke("ShowTarget");
                }
                Invoke("ShowTarget", 1.5F);
            }

			// The end check runs last, so every board already shows this hit when the game may
			// end.
			if (_StandardCRGtl.IsEndFlag)
			{
				_StandardCRGtl.GameEndCheck();
			}
			
        }

        /// <summary>
        /// Both award calls write playCountAward, and the value from CheckAward is the one used.
        /// The change-player object is delayed 1 s when that flag is set.
        /// </summary>
        public override void OnTurnFinish()
        {
            var playCountAward = false;

            Award.GetComponentInChildren<StandardCRAwardController>()._PlayerIndex = GJ.CurrentPlayerIndex;
            Award.GetComponentInChildren<StandardCRAwardController>()._RoundIndex = GJ.CurrentRound;
            Award.ShowAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out playCountAward);
            Award.CheckAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out playCountAward);
            ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);

            if (playCountAward)
            {
                ShowChangePlayerObjec(1F);
            }
            else
            {
                ShowChangePlayerObjec(0F);
            }

            if (this.IsInvoking("ShowTarget"))
            {
                CancelInvoke("ShowTarget");
            }
            Log.w("PlayCountAward:" + Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward);
            // The target display waits longest while an award animation plays (8.5 s), then 4.5 s
            // when the count-award flag is set, and otherwise 1.5 s.
            if (Award.IsPlaying())
            {
                this.Invoke("ShowTarget", 8.5F);
            }
            else if (Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward)
            {
                this.Invoke("ShowTarget", 4.5F);
            }
            else
            {
                this.Invoke("ShowTarget", 1.5F);
            }
            if (GJ.IsOver)
                HideChangePlayerObject();
        }

        /// <summary>
        /// Clears the dart board and rebuilds every player's center score from their marks and the
        /// closed marks, then restores the current player's score.
        /// </summary>
        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            DartsBoard.Clean();

			_CRScoreBoard.RefreshScore(GJ.CurrentRound,_StandardCRGtl.GetCRGBPlayer(GJ.CurrentPlayerIndex));
            if(GJ.IsVSMod)
            {
                int playerIndex = _StandardCRGtl.ConvertPlayerIndex(GJ.PlayerCount);
                // In VS mode exactly players 1 and 2 are rebuilt. Otherwise it is 1 through
                // GJ.PlayerCount. Player indexes here are 1-based.
                for (int pIndex =1 ; pIndex <= 2 ; pIndex++)
                {
                    centerScore.ResetScore(pIndex, _StandardCRGtl.GetCRGBPlayer(pIndex) , _StandardCRGtl.ClosedMark);
                }
            }
            else
            {
                
                for (int pIndex = 1; pIndex <= GJ.PlayerCount; pIndex++)
                {
                    centerScore.ResetScore(pIndex, _StandardCRGtl.GetCRGBPlayer(pIndex), _StandardCRGtl.ClosedMark);
                }
            }
			PlayerBoard.Refresh(GJ.CurrentPlayerIndex,_StandardCRGtl.PlayerScore(GJ.CurrentPlayerIndex).ToString());
        }

        /// <summary>
        /// Redraws the boards for the incoming player and shows the player-change board. The target
        /// display follows 3 s later.
        /// </summary>
        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            DartsBoard.Clean();

            _CRScoreBoard.RefreshScore(GJ.CurrentRound,_StandardCRGtl.GetCRGBPlayer(GJ.CurrentPlayerIndex));

            PlayerBoard.ActivePlayer(GJ.CurrentPlayerIndex);
            PlayerBoard.Refresh(GJ.CurrentPlayerIndex, _StandardCRGtl.PlayerScore(GJ.CurrentPlayerIndex).ToString());

            PlayerChangeBoard.ShowUp(GJ.CurrentPlayer);

            if (this.IsInvoking("ShowTarget"))
            {
                CancelInvoke("ShowTarget");
            }
            Invoke("ShowTarget", 3F);
        }
        
        /// <summary>
        /// Clears the darts of the previous round and shows the round banner with the current and
        /// final round numbers.
        /// </summary>
        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(GJ.CurrentRound, GJ.FinalRound);

			_CRScoreBoard.RefreshScore(GJ.CurrentRound,_StandardCRGtl.GetCRGBPlayer(GJ.CurrentPlayerIndex));
        }

        public override void OnGameStart()
        {
            base.OnGameStart();

            _RealTimeStats.Init();

            Invoke("ShowTarget", 1.5F);
        }
   
        

        /// <summary>
        /// Puts the play boards back, hides and empties all four result boards, and resets the
        /// score board, close line and real-time stats.
        /// </summary>
        public override void OnGameRestart()
        {
            base.OnGameRestart();
            Invoke("ShowTarget", 1.5F);
            NGUITools.SetActive(DartsBoard.gameObject, true);

            NGUITools.SetActive(PlayerBoard.gameObject, true);

            NGUITools.SetActive(ScoreBoard.gameObject, true);

            NGUITools.SetActive(ResultBoard.gameObject, false);
            NGUITools.SetActive(_MedleyResultBoard.gameObject, false);
            NGUITools.SetActive(_DoublesResultBoard.gameObject, false);
            NGUITools.SetActive(_DoublesMedleyResultBoard.gameObject, false);

            _MedleyResultBoard.Clean();
            ResultBoard.Clean();
            DartsBoard.Clean();

            this.ScoreBoard.Reset();

            // if handicap
            if (!_StandardCRGtl.Autohandicap)
                PlayerBoard.Reset();

            _DoublesResultBoard.Clean();
            _DoublesMedleyResultBoard.Clean();
			CloseLine.instance.Init ();

			_RealTimeStats.Init();
        }

        /// <summary>
        /// In medley mode the red button advances whichever medley result board is visible.
        /// </summary>
        public override void OnRedButtonPressed()
        {
            base.OnRedButtonPressed();
            if(_StandardCRGtl.MedleyMode && this._MedleyResultBoard.gameObject.activeSelf)
            {
                this._MedleyResultBoard.GetComponent<Panel_MedleyGame_Result>().NextButtonClick();
            }
            if (_StandardCRGtl.MedleyMode && this._DoublesMedleyResultBoard.gameObject.activeSelf)
            {
                this._DoublesMedleyResultBoard.GetComponent<Panel_DoublesMedleyGameResult>().NextButtonClick();
            }
        }

        /// <summary>
        /// With fewer than three throws counted, the award flag comes from the controller's
        /// end-of-game check. Otherwise the last round's keys go through CheckAward.
        /// </summary>
        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            var playAward = false;

            if (mStandardCRGtl.ThrowCount < 3)
            {
                Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward =  mStandardCRGtl.GameEndAwardCheck(GJ.CurrentPlayerIndex, GJ.CurrentRound);
            }
            else 
            {    
                Award.CheckAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out playAward);
            }
            
			if (this.IsInvoking ("ShowTarget"))
			{
				CancelInvoke ("ShowTarget");
			}

			// ShowResult always comes 7 s after the finish animation. Award animations push both
			// later: 7/14 s when an award plays, 3/10 s for a count award, and 0/7 s with none.
			if (playAward || Award.IsPlaying()) {
				this.Invoke ("ShowFinishAnimation", 7.0F);
	            this.Invoke("ShowResult", 14.0F);
	        }
	        else if (Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward)
	        {
	            this.Invoke("ShowFinishAnimation", 3.0F);
	            this.Invoke("ShowResult", 10.0F);
	        }
	        else
	        {
	            this.Invoke("ShowFinishAnimation", 0.0F);
	            this.Invoke("ShowResult", 7.0F);
	        }
	    }

        /// <summary>
        /// Ranks are set before CreateResult so the result items can read each player's rank.
        /// GJ.IsOver is set to false here, and only the medley branches of CreateResult set it back
        /// to true.
        /// </summary>
        public override void ShowResult()
        {
            _StandardCRGtl.SetRank();

            //  开始结算动画
            GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);

            NGUITools.SetActive(DartsBoard.gameObject, false);

            NGUITools.SetActive(PlayerBoard.gameObject, false);

            NGUITools.SetActive(ScoreBoard.gameObject, false);

            CreateResult();

            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            GM.NM.GameNet.UploadResult();
        }

        /// <summary>
        /// Skipped when GJ.IsOver is set. Builds the LED pattern from 28 zeros plus one
        /// two-character pair per ClosedMark entry, from the second-to-last entry down to the
        /// first. An entry of 1 or more gives "00" and any other value gives "04". With seven
        /// entries, six pairs are added, giving 40 characters.
        /// </summary>
        private void ShowTarget()
        {
            if (GJ.IsOver)
                return;
            
            string str = "0000000000000000000000000000";
            for (int i = _StandardCRGtl.ClosedMark.Length-2; i >= 0 ; i--)
            {
                string subStr = "04";
                if(1 <= _StandardCRGtl.ClosedMark[i])
                {
                    subStr = "00";
                }
                str += subStr;
            }
            GM.LEDController.LightUpTarget(str);
        }

        /// <summary>
        /// Child i-1 of each result board's score grid is paired with player i, so the grid order
        /// must match player order. The medley boards also copy the formatted PPR label into the
        /// MPR field.
        /// </summary>
        private void CreateResult()
        {
            if(_StandardCRGtl.MedleyMode)
            {
                if(GJ.IsVSMod)
                {
                    GJ.IsOver = true;
                    NGUITools.SetActive(this._DoublesMedleyResultBoard.gameObject, true);
                    this._DoublesMedleyResultBoard.GetComponentInChildren<Panel_DoublesMedleyGameResult>().TeamRank = _StandardCRGtl.TeamRank;
                    this._DoublesMedleyResultBoard.Refresh();
                    var scoreItems = this._DoublesMedleyResultBoard._Score_Grid.GetChildList();
                    for (int i = 1; i <= scoreItems.Count; i++)
                    {
                        var score = scoreItems[i - 1].GetComponent<MedleyDoublesStandardCRResultScoreItem>();
                        score.SetScore(_StandardCRGtl.GetCRGBPlayer(i));
                        score.SetMPR(score.teamPPRLabel.text);
                    }
                }
                else
                {
                    
                    GJ.IsOver = true;
                    NGUITools.SetActive(this._MedleyResultBoard.gameObject, true);
                    this._MedleyResultBoard.Refresh();
                    var scoreItems = this._MedleyResultBoard._Score_Grid.GetChildList();
                    for (int i = 1; i <= scoreItems.Count; i++)
                    {
                        var score = scoreItems[i - 1].GetComponent<StandardCRResultScoreItem>();
                        score.SetScore(_StandardCRGtl.GetCRGBPlayer(i));
                        var medleyscore = scoreItems[i - 1].GetComponent<MedleyStandardCRResultScoreItem>();
                        medleyscore.SetMPR(score.pprLabel.text);
                    }
                }
                

            }
            else
            {
                if (GJ.IsVSMod)
                {
                    NGUITools.SetActive(this._DoublesResultBoard.gameObject, true);
                    this._DoublesResultBoard.GetComponentInChildren<Panel_DoublesGameResult>().TeamRank = _StandardCRGtl.TeamRank;
                    this._DoublesResultBoard.Refresh();
                    var scoreItems = this._DoublesResultBoard._Score_Grid.GetChildList();
                    for (int i = 1; i <= scoreItems.Count; i++)
                    {
                        var score = scoreItems[i - 1].GetComponent<DoublesStandardCRResultItem>();
                        score.SetScore(_StandardCRGtl.GetCRGBPlayer(i));
                    }
                }
                else
                {
                    NGUITools.SetActive(this.ResultBoard.gameObject, true);
                    this.ResultBoard.Refresh();
                    var scoreItems = this.ResultBoard._Score_Grid.GetChildList();
                    for (int i = 1; i <= scoreItems.Count; i++)
                    {
                        var score = scoreItems[i - 1].GetComponent<StandardCRResultScoreItem>();
                        score.SetScore(_StandardCRGtl.GetCRGBPlayer(i));
                    }
                }
            }
        }

        /// <summary>
        /// Stops any pending target redraw before the base class hides the animation.
        /// </summary>
        public override void HideAnimation()
        {
			if (this.IsInvoking ("ShowTarget"))
			{
				CancelInvoke ("ShowTarget");
			}
			base.HideAnimation ();
        }

        /// <summary>
        /// Points the award controller at the given player and round and plays that round's awards.
        /// It returns the flag ShowAward reports.
        /// </summary>
        public bool CheckAward(int index, int round)
        {
            bool checkAward = false;
            Award.GetComponentInChildren<StandardCRAwardController>()._PlayerIndex = index;
            Award.GetComponentInChildren<StandardCRAwardController>()._RoundIndex = round;
            Award.ShowAward(GJ.GetPlayer(index).GetKeys(round), out checkAward);
            return checkAward;
        }
    }
}
