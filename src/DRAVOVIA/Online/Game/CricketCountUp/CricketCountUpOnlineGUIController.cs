/*
 * Drives the screens and board lights for an online Cricket Count-Up game, reacting to game
 * callbacks (start, restart, hit, turn finish, player change, round change, undo, game over,
 * result). Scores and per-player data are read from the CricketCountUpOnlineGameController on
 * GM.GJ.GameCtl and pushed to the player, score and darts boards, the award panel and hit effects.
 * Each round picks a target from Target_tbl, and SetCRCUPTarget sets the sprite, target highlight
 * and LED pattern for it. ShowTarget lights that stored pattern 1.5 seconds after game start,
 * after the first two throws and after a player change, and it is cancelled at game over.
 * mPlayerIndex and mRoundIndex remember the previous turn, so a player change can redraw the
 * outgoing player before switching.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI.CricketCountUp;
using DRAVOVIA.Game.CricketCountUp;

namespace DRAVOVIA.Online.Game.CricketCountUp
{
	public class CricketCountUpOnlineGUIController : Online_GUIController
	{
		private CricketCountUpOnlineGameController mCricketCountUpGtl;
		/// <summary>
		/// Looked up on first use and cached; a failed lookup is retried on the next access.
		/// </summary>
		private CricketCountUpOnlineGameController _CricketCountUpGtl
		{
			get
			{
				if(mCricketCountUpGtl == null)
				{
					mCricketCountUpGtl = GM.GJ.GameCtl.GetComponent<CricketCountUpOnlineGameController>();
				}
				return mCricketCountUpGtl;
			}
		}
		/// <summary>
		/// Indexed by CurrentRound - 1: round 1 is "Twenty", round 7 is "Bull", round 8 is "Flee".
		/// </summary>
		private string[] Target_tbl = new string[] { "Twenty","Nineteen","Eighteen","Seventeen","Sixteen","Fifteen","Bull","Flee"};
		public UISprite _ThrowAtSprite;
		public CricketCountUp_Target _CricketCountUp_Target;
		private int mPlayerIndex;
		private int mRoundIndex;
		private Panel_CricketCountUpScoreBoard mCRCUPScoreBoard;
		/// <summary>
		/// Same lazy lookup as above, on the ScoreBoard object.
		/// </summary>
		private Panel_CricketCountUpScoreBoard _CRCUPScoreBoard
		{
			get
			{
				if(mCRCUPScoreBoard == null)
				{
					mCRCUPScoreBoard = ScoreBoard.GetComponent<Panel_CricketCountUpScoreBoard>();
				}
				return mCRCUPScoreBoard;
			}
		}
		
		private int playerRound;
		private string LEDmark;
		
		/// <summary>
		/// Resets the target display for the current round and points the turn trackers at player
		/// 1, round 1.
		/// </summary>
		public void InitShow()
		{
			//top num hide
			_CricketCountUp_Target.HideAllChild();
			
			//target Sprite init setting
			SetCRCUPTarget(Target_tbl[GM.GJ.CurrentRound-1]);
			
			mPlayerIndex = 1;
			mRoundIndex = 1;
		}
		public override void Init()
		{
			base.Init();
			
			Award.GetComponentInChildren<CricketCountUpAwardController>().Reset();
		}
		protected override void StartGame()
		{
			base.StartGame();
			_GameTitle.text = "CR.COUNTUP";
		}
		public override void OnGameStart()
		{
			base.OnGameStart();

			PlayerBoard.Reset();
			ScoreBoard.Reset();

			InitShow();

			// First LED highlight of the target, delayed 1.5 seconds.
			Invoke("ShowTarget",1.5f);
		}
		public override void OnGameRestart ()
		{
			base.OnGameRestart ();
			
			NGUITools.SetActive(DartsBoard.gameObject, true);
			NGUITools.SetActive(PlayerBoard.gameObject, true);
			NGUITools.SetActive(ScoreBoard.gameObject, true);
			NGUITools.SetActive(ResultBoard.gameObject, false);
			
			ResultBoard.Clean();
			DartsBoard.Clean();
			ScoreBoard.Reset();
			PlayerBoard.Reset();

			InitShow();
		}
		/// <summary>
		/// Redraws every player's total, then replaces the incoming key with the hit area the game
		/// controller stored for this round and throw, which then drives the score board, the
		/// effect and the LEDs.
		/// </summary>
		public override void OnBoardHitByOnline(int round, int gThrow, string key)
		{
			base.OnBoardHitByOnline(round, gThrow, key);
			DartsBoard.Refresh(gThrow,key);
			int tempHittingScore = _CricketCountUpGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex);
			
			foreach(var player in GM.GJ.PlayersList)
			{
				int currentScore = _CricketCountUpGtl.GetPlayerScore(GM.GJ.GetPlayerIndex(player));
				this.PlayerBoard.Refresh(GM.GJ.GetPlayerIndex(player), currentScore.ToString());
			}
			
			key = this._CricketCountUpGtl.GetHitArea_CricketCountUp(round, gThrow);
			this.ScoreBoard.Refresh(round,GM.GJ.CurrentPlayer);
			this._CRCUPScoreBoard.RefreshScore(round,this._CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex),key);
			
			this.PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex,tempHittingScore.ToString());
			
			Effect.ShowEffect(key);
			// The two hit colours come from PlayerPrefs, with hex string defaults when unset.
			GM.LEDController.TargetHit(key, PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"), PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"), GM.GJ.CurrentPlayerIndex);
			// After the first and second throw the target highlight is rescheduled 1.5 seconds
			// later. The third throw schedules none, because the turn ends.
			if(gThrow < 3)
			{
				if(IsInvoking("ShowTarget"))
				{
					CancelInvoke("ShowTarget");
				}
				Invoke("ShowTarget",1.5f);
			}
		}

		/// <summary>
		/// Shows any award for the current player's round keys. Whether an award was shown picks
		/// the argument for ShowChangePlayerObjec, 1 or 0.
		/// </summary>
		public override void OnTurnFinish()
		{
			bool flag = false;
			Log.i("ラウンド数" + GM.GJ.CurrentRound + "スコア" +_CricketCountUpGtl.cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetRoundScore(GM.GJ.CurrentRound));
			PlayerBoard.Refresh(mPlayerIndex, _CricketCountUpGtl.GetPlayerScore(mPlayerIndex).ToString());
			// The award controller needs the player and round before ShowAward reads the keys.
			this.Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = GM.GJ.CurrentPlayerIndex;
			this.Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = GM.GJ.CurrentRound;
			Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out flag);
			if(flag)
			{
				ShowChangePlayerObjec(1);
			}
			else
			{
				ShowChangePlayerObjec(0);
			}
			if(GM.GJ.IsOver) {HideChangePlayerObject();}			
		}
		
		/// <summary>
		/// Order matters: the outgoing player, still held in mPlayerIndex and mRoundIndex, is
		/// redrawn with no highlighted key before the trackers move to the new current player and
		/// round.
		/// </summary>
		public override void OnPlayerChange()
		{	
			base.OnPlayerChange();

			PlayerBoard.Refresh(mPlayerIndex, _CricketCountUpGtl.GetPlayerScore(mPlayerIndex).ToString());
			_CRCUPScoreBoard.RefreshScore(mRoundIndex,_CricketCountUpGtl.GetCricketCountUpGBPlayer(mPlayerIndex),string.Empty);

			mPlayerIndex = GM.GJ.CurrentPlayerIndex;
			mRoundIndex = GM.GJ.CurrentRound;
			
			GBPlayer next = GM.GJ.CurrentPlayer;
			
			SetCRCUPTarget(Target_tbl[GM.GJ.CurrentRound - 1]);
			
			PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
			PlayerBoard.Refresh(mPlayerIndex, _CricketCountUpGtl.GetPlayerScore(mPlayerIndex).ToString());
			DartsBoard.Clean();
			_CRCUPScoreBoard.RefreshScore(GM.GJ.CurrentRound,_CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex),string.Empty);
			//点灯アニメーション
			PlayerChangeBoard.ShowUp(next);

			if(IsInvoking("ShowTarget"))
			{
				CancelInvoke("ShowTarget");
			}
			// Restarts the 1.5 second target highlight for the new turn.
			Invoke("ShowTarget",1.5f);
		}
		public override void OnRoundChange()
		{
			base.OnRoundChange();
			DartsBoard.Clean();
			_CRCUPScoreBoard.RefreshScore(mRoundIndex, _CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex),string.Empty);
		}
		public override void OnRoundReverse(List<string> keys)
		{
			base.OnRoundReverse(keys);
			int tempHittingScore;
			// Uses the stored pre-round score of the tracked player, so the board shows the total
			// as it was before the undone round.
			tempHittingScore = _CricketCountUpGtl.cricketCountUpGBplayer[mPlayerIndex - 1].GetReverseScore(GM.GJ.CurrentRound);
			Award.ReverseAward(GM.GJ.CurrentPlayer,GM.GJ.CurrentRound);
			DartsBoard.Clean();
			PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex,tempHittingScore.ToString());
			_CRCUPScoreBoard.RefreshScore(GM.GJ.CurrentRound, _CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex),string.Empty);
		}
		/// <summary>
		/// mCountAwardFlag is cleared, then set only when CheckCount succeeds, and it is settled
		/// before base.OnGameOver is called. A game ending with fewer than three throws also gets a
		/// final award check and score board refresh.
		/// </summary>
		public override void OnGameOver()
		{
			mCountAwardFlag = false;
			bool awardFlag = false;
			Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out awardFlag);
			if(_CricketCountUpGtl.ThrowCount < 3)
			{
				Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out awardFlag);
				Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayCountAward = _CricketCountUpGtl.GameEndAwardCheck(GM.GJ.CurrentPlayerIndex,GM.GJ.CurrentRound);
				_CRCUPScoreBoard.RefreshScore(mRoundIndex, _CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex),string.Empty);
			}
			// Cancelling stops a pending highlight from firing after the game has ended.
			if(IsInvoking("ShowTarget"))
			{
				CancelInvoke("ShowTarget");
			}
			
			if(CheckCount())
			{
				mCountAwardFlag = true;
			}

			base.OnGameOver();
			HideChangePlayerObject();
		}
		/// <summary>
		/// True when the award controller's count is 5 or more, e.g. 4 gives false.
		/// </summary>
		public bool CheckCount()
		{
			if(Award.GetComponentInChildren<CricketCountUpAwardController>().CountCheck() >= 5)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clears IsOver, plays the finish sound, swaps the game boards for the result board,
		/// closes the overlays and uploads the result.
		/// </summary>
		public override void ShowResult()
		{
			GM.GJ.IsOver = false;

			GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
			
			//ゲームに必要なボードは非表示に
			NGUITools.SetActive(DartsBoard.gameObject, false);
			NGUITools.SetActive(PlayerBoard.gameObject, false);
			NGUITools.SetActive(ScoreBoard.gameObject, false);
			NGUITools.SetActive(ResultBoard.gameObject, true);
			ResultBoard.Refresh();
			PlayerChangeBoard.CloseDown();
			HideOptionMenu();
			HideCenterScore();
			HideChangePlayerObject();
			GM.NM.GameNet.UploadResult();
		}
		
		/// <summary>
		/// The parameter is a round name from the table, not the table itself. LEDmark is reset
		/// first, so "Bull" keeps that reset pattern. An unknown name leaves playerRound and the
		/// sprite as they were. playerRound (0 to 7) picks the highlighted target point.
		/// </summary>
		public void SetCRCUPTarget(string Target_tbl)
		{
			LEDmark = "0000000000000000000000000000000000000000";
			switch(Target_tbl)
			{
			case "Twenty":
				playerRound = 0;
				_ThrowAtSprite.spriteName = "target_twenty";
				LEDmark = "0000000000000000000000000000000000000005";
				break;
			case "Nineteen":
				playerRound = 1;
				_ThrowAtSprite.spriteName = "target_nineteen";
				LEDmark = "0000000000000000000000000000000000000500";
				break;
			case "Eighteen":
				playerRound = 2;
				_ThrowAtSprite.spriteName = "target_eighteen";
				LEDmark = "0000000000000000000000000000000000050000";
				break;
			case "Seventeen":
				playerRound = 3;
				_ThrowAtSprite.spriteName = "target_seventeen";
				LEDmark = "0000000000000000000000000000000005000000";
				break;
			case "Sixteen":
				playerRound = 4;
				_ThrowAtSprite.spriteName = "target_sixteen";
				LEDmark = "0000000000000000000000000000000500000000";
				break;
			case "Fifteen":
				playerRound = 5;
				_ThrowAtSprite.spriteName = "target_fifteen";
				LEDmark = "0000000000000000000000000000050000000000";
				break;
			case "Bull":
				playerRound = 6;
				_ThrowAtSprite.spriteName = "target_bull";
				break;
			case "Flee":
				playerRound = 7;
				_ThrowAtSprite.spriteName = "target_free";
				LEDmark = "0000000000000000000000000000050505050505";
				break;
			}
			
			_CricketCountUp_Target.ShowTargetPoint(playerRound);
			// The target is drawn at full alpha on the local player's turn and at 0.7 otherwise.
			if(GM.GJ.IsMyTurn)
			{
				_CricketCountUp_Target.AllChildAlphaChange(1);
			}
			else
			{
				_CricketCountUp_Target.AllChildAlphaChange(0.7f);       
			}
			
			_ThrowAtSprite.MakePixelPerfect();
		}
		
		static Dictionary<string,int> my;
		
		/// <summary>
		/// Shows the award for a given player and round, checking that round's keys.
		/// </summary>
		public bool CheckAward(int index, int round)
		{
			bool flag = false;
			Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = index;
			Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = round;
			Award.ShowAward(GM.GJ.GetPlayer(index).GetKeys(round), out flag);
			return flag;
		}
		
		/// <summary>
		/// Runs by name through Invoke. It does nothing once the game is over, and otherwise lights
		/// the pattern stored by the last SetCRCUPTarget.
		/// </summary>
		void ShowTarget()
		{
			if(GM.GJ.IsOver) { return; }
				
			string targetmark = LEDmark;
			GM.LEDController.LightUpTarget(targetmark);
		}
	}
}
