/*
 * Drives the tic-tac-toe screen from the game's callbacks. It reads per-player scores, the hit
 * key, the area-capture flag and block data from the TicTacToeGameController on the game object.
 * Start and restart both go through InitUI to clear the boards and restart the music. A board hit
 * picks a sound, a short background flash and LED colours, then redraws the hit block on the
 * center board. Game over is sequenced with Invoke: the music stops after 1 second, the finish
 * animation plays at 2.5 seconds, and the result screen, which uploads the result, appears at 9.5
 * seconds.
 */
using UnityEngine;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.TicTacToe;
using TeldaDor;
using System.Collections.Generic;
using System;

namespace DRAVOVIA.Game.UI.TicTacToe {
	public class TicTacToeGUIController : BaseGameGUIControllor {
		// Referece
		public CoinGameSoundManager Sound;
		public TicTacToeCenterBoard[] _CenterBoard;
		private TicTacToeCenterBoard CurrentCenterBoard;
		
		public UILabel _Lab_RoundCount;

		private TicTacToeGameController mTicTacToeGtl;

		public GameObject[] _Bgs;

		public GameObject _WinnerAnimation;   

		/// <summary>
		/// The controller is looked up once from GameCtl and cached.
		/// </summary>
		private TicTacToeGameController _TicTacToeGtl {
			get{
				if (mTicTacToeGtl == null) {
					mTicTacToeGtl = GM.GJ.GameCtl.GetComponent<TicTacToeGameController> ();
				}
				return mTicTacToeGtl;
			}
		}

		// Callback
		public override void OnGameStart ()
		{
			base.OnGameStart ();
		    InitUI ();

        }

		public override void OnGameRestart ()
		{
			base.OnGameRestart ();


			// Boards hidden by ShowResult are shown again, and the result board is hidden, before
			// the UI is reset.
			NGUITools.SetActive (DartsBoard.gameObject, true);
			NGUITools.SetActive (PlayerBoard.gameObject, true);
			NGUITools.SetActive (ScoreBoard.gameObject, true);
			NGUITools.SetActive (ResultBoard.gameObject, false);
	
			InitUI ();
		}
		
		// UI
		private void InitUI()
		{
			// sound
			StopBGM ();

			// Music is stopped first and started again two seconds later through Invoke. In
			// between, every board is cleared and each player's score is redrawn from the
			// controller.
			ResultBoard.Clean ();
			DartsBoard.Clean ();
			ScoreBoard.Reset ();
			PlayerBoard.Reset ();
			ShowCenterScore (0);
			
			RefreshPlayersScore ();
			
			// SoundEffect
			Invoke ("StartBGM", 2f);

			UpdateRoundLabel (1);
			SetDefaultImage();
		}	

		/// <summary>
		/// Hides all center boards and picks index 1 in sixteen-target mode or index 0 otherwise.
		/// The chosen board is initialised with the numbers while it is still inactive.
		/// </summary>
		public void ResetCenterBoard (int[] numbers)
		{
			foreach (TicTacToeCenterBoard item in _CenterBoard) {
				item.gameObject.SetActive (false);
			}
			if (_TicTacToeGtl.SixTeenTargetMode) {
				CurrentCenterBoard = _CenterBoard [1];
			} else {
				CurrentCenterBoard = _CenterBoard [0];
			}
			CurrentCenterBoard.gameObject.SetActive (false);
			CurrentCenterBoard.Init (numbers);
		}

		/// <summary>
		/// Shows only _Bgs[index], then Invoke restores _Bgs[0] after timer seconds. Index 3 is
		/// used for misses and out throws. Players use their own index, held for 2.8 seconds on an
		/// area capture and 0.3 seconds otherwise.
		/// </summary>
		private void ChangeBGImage(int index,float timer = 0.3f)
		{
			foreach (GameObject item in _Bgs) {
				item.gameObject.SetActive (false);
			}
			_Bgs[index].gameObject.SetActive (true);
			Invoke ("SetDefaultImage",timer);
		}

		private void SetDefaultImage()
		{
			foreach (GameObject item in _Bgs) {
				item.gameObject.SetActive (false);
			}
			_Bgs[0].gameObject.SetActive (true);
		}
		
		// 投掷
		public override void OnBoardHit (int round, int gThrow, string key)
		{
			base.OnBoardHit (round, gThrow, key);

			RefreshPlayersScore (true);

			string hitKey = _TicTacToeGtl.PlayerData (GM.GJ.CurrentPlayerIndex).HitKey;
			bool getArea = _TicTacToeGtl.PlayerData (GM.GJ.CurrentPlayerIndex).GetArea;

			// A MISS@ key is replaced by 4.0@ before the LED calls. Both the miss-colour call here
			// and the player-colour call below therefore receive 4.0@.
			if (hitKey.Equals ("MISS@")) {
				hitKey = "4.0@";
				ChangeBGImage(3,0.3f);
				Sound.PlaySE (SE.TiCTacToeChannel.TargetMiss);
				GM.LEDController.TargetHit (hitKey, "7D0D4A", "FDB2EA", GM.GJ.CurrentPlayerIndex);
			} else if (hitKey.Equals ("OUT@")) {
				Sound.PlaySE (SE.TiCTacToeChannel.TargetMiss);
				ChangeBGImage(3,0.3f);
			} else {
				Log.i("GetArea:" +getArea);
				if(!getArea)
				{
					Sound.PlaySE (SE.TiCTacToeChannel.TargetHit);
					ChangeBGImage(GM.GJ.CurrentPlayerIndex,0.3f);
				}else {
					Sound.PlaySE (SE.TiCTacToeChannel.AreaGet);
					ChangeBGImage(GM.GJ.CurrentPlayerIndex,2.8f);
				}
			}
			// Player 1 gets one LED colour pair, and any other player gets the second pair.
			if (GM.GJ.CurrentPlayerIndex == 1) {
				GM.LEDController.TargetHit (hitKey, "7D0000", "000800", GM.GJ.CurrentPlayerIndex);
			} else {
				GM.LEDController.TargetHit (hitKey, "02E702", "75FE1A", GM.GJ.CurrentPlayerIndex);
			}
			
			// Only the block at HitBlockIndex is redrawn.
			CurrentCenterBoard.HitDarts (_TicTacToeGtl.TicTacToeBlockData [_TicTacToeGtl.HitBlockIndex],_TicTacToeGtl.EightMarkMode);
		}
			
		// 当前回合结束
		public override void OnTurnFinish ()
		{
			// Writes the current player's score. The change-player object is shown with no delay
			// and is hidden again at once when the game is over.
			int score = _TicTacToeGtl.PlayerData (GM.GJ.CurrentPlayerIndex).Score;
			
			PlayerBoard.Refresh (GM.GJ.CurrentPlayerIndex, score.ToString ());

			float time = 0;

			ShowChangePlayerObjec (time);

			if (GM.GJ.IsOver) {
				// 停止动画，关闭GUI
				HideChangePlayerObject ();
			}
		}
			

		// 玩家切换event
		public override void OnPlayerChange ()
		{
			// Redraws all scores, highlights the new player, shows the change board and round
			// label, and drops any background flash.
			base.OnPlayerChange ();

			GBPlayer player = GM.GJ.CurrentPlayer;
			
			RefreshPlayersScore (); 
			PlayerBoard.ActivePlayer (GM.GJ.CurrentPlayerIndex);
			PlayerChangeBoard.ShowUp (player);

			UpdateRoundLabel(GM.GJ.CurrentRound);
			SetDefaultImage ();
		}

		// 回合数切换event
		public override void OnRoundChange ()
		{
			base.OnRoundChange ();

			RoundChangeBoard.ShowUp (GM.GJ.CurrentRound,GM.GJ.FinalRound);
		}

		// 回合内容撤销event
		public override void OnRoundReverse (List<string> keys)
		{
			// After an undo, each block is redrawn from the controller's current block data, not
			// only the last block that was hit.
			base.OnRoundReverse (keys);
			RefreshPlayersScore ();

			foreach (TicTacToeBlockData item in _TicTacToeGtl.TicTacToeBlockData) {
				CurrentCenterBoard.HitDarts (item,_TicTacToeGtl.EightMarkMode);
			}
			SetDefaultImage ();
		}

		//Ranking
		public override void OnGameOver ()
		{
			base.OnGameOver ();
			Invoke ("StopBGM", 1);
			
			HideChangePlayerObject ();
			
			// Ranks are calculated here and again in ShowResult.
			GM.GJ.GameCtl.GetComponentInChildren<TicTacToeGameController>()
				.CalculateRank ();
			
			Invoke ("ShowFinishAnimation", 2.5f);
			Invoke ("ShowResult", 9.5f);
		}

		/// <summary>
		/// _FinishObject is swapped to the winner animation only while it is being instantiated,
		/// then restored, so a later game with no winner uses the default object. With no winner,
		/// the shared game-end sound plays instead.
		/// </summary>
		public override void ShowFinishAnimation ()
		{
			GameObject temp = _FinishObject;

			if (_TicTacToeGtl.Winner != null)
			{
				_FinishObject = _WinnerAnimation;
				Sound.PlaySE(SE.TiCTacToeChannel.Win);
				_FinishObject.GetComponentInChildren<TicTacToeWinAnimation>().PlayerDataSet(_TicTacToeGtl.Winner.PlayerEntiy);
			}
			else {
				GM.Sound.PlaySE(SE.Channel.GameEnd,true);

			}

			mFinishAnimation = NGUITools.AddChild (gameObject,_FinishObject);
			_FinishObject = temp;

			GM.LEDController.GameEnd ();
		}

		public override void ShowResult ()
		{
			GM.GJ.IsOver = false;
			GM.Sound.PlaySE (SE.Channel.GAME_FINISH,true);
			NGUITools.SetActive (DartsBoard.gameObject, false);
			NGUITools.SetActive (PlayerBoard.gameObject, false);
			NGUITools.SetActive (ScoreBoard.gameObject, false);
			
			GM.GJ.GameCtl.GetComponentInChildren<TicTacToeGameController>()
				.CalculateRank ();
			
			NGUITools.SetActive (ResultBoard.gameObject, true);
			ResultBoard.Refresh ();

			// Result rows are matched to players by order: grid child i-1 gets PlayerData(i).
			List<Transform> scoreItem = ResultBoard._Score_Grid.GetChildList();
			
			for (int i = 1; i <= scoreItem.Count; i++) {
				TicTacToeResultItem item = scoreItem[i-1].GetComponent<TicTacToeResultItem>();
				item.SetScore( _TicTacToeGtl.PlayerData(i));
			}
			PlayerChangeBoard.CloseDown ();
			HideOptionMenu ();
			HideCenterScore ();
			HideChangePlayerObject ();
			
			GM.NM.GameNet.UploadResult ();
		}

		
		// private function
		private void RefreshPlayersScore (bool boardhit = false)
		{
					// Players are numbered from 1 to PlayerCount.
					for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
						int s= _TicTacToeGtl.PlayerData(i).Score;
						PlayerBoard.Refresh(i, s.ToString());
					}
				}

		private void StartBGM()
		{
			Sound.PlayBGM (BGM.TiCTacToeChannel.TiCTacToeBGM);
		}

		private void StopBGM()
		{
			Sound.StopBGM ();
		}
		
		/// <summary>
		/// A MaxRound above 999 shows as, for example, 3/f; otherwise a limit of 15 shows as 3/15.
		/// </summary>
		private void UpdateRoundLabel(int round)
		{
			int max = GM.GJ.MaxRound;
			int current = round;
			
			if (max > 999) {
				_Lab_RoundCount.text = current +"/f";
			}
			else {
				_Lab_RoundCount.text = current +"/" + max.ToString ();
			}
		}
		
	}
}
