/*
 * GUI controller for the horse challenge that decides, for each dart, whether it is the first hit
 * on a triple 15 to 20 in the current turn. That result drives HorseHitAnimation, the effect shown
 * and the LED message. The dartboard panel is refreshed after each hit, turn, round and game end.
 * hitAreaflag counts hits per triple and is replaced by ClearArea on player change, round reverse,
 * game start and restart.
 */
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GameJudge;
using UnityEngine;
using DRAVOVIA.Game.UI.TargetShooting;


namespace DRAVOVIA.Game.UI.TargetShoot.Horse {
	public class HorseChallenge_GUIControllor : AwardTargetShoot_GUIControllor {
		private int[] hitAreaflag;
		public HorseHitAnimation horseHitBoard;
		public override void Init ()
		{
			base.Init ();
			// Only counts 5 to 30 in steps of 5 set a title sprite; any other count keeps the
			// current one.
			switch(GM.GJ.GetConfigur<int>("TargetCount")){
			case 5:
				_TargetTitle.spriteName = "WhiteHorse5";
				_TargetTitle.MakePixelPerfect ();
				break;
			case 10:
				_TargetTitle.spriteName = "WhiteHorse10";
				break;
			case 15:
				_TargetTitle.spriteName = "WhiteHorse15";
				break;
			case 20:
				_TargetTitle.spriteName = "WhiteHorse20";
				break;
			case 25:
				_TargetTitle.spriteName = "WhiteHorse25";
				break;
			case 30:
				_TargetTitle.spriteName = "WhiteHorse30";
				break;
			}
			_TargetTitle.MakePixelPerfect ();
		}
		public override void OnBoardHit (int round, int gThrow, string key)
		{
			base.OnBoardHit (round, gThrow, key);
			bool NotPerfect = CheckActiveArea (key);
			horseHitBoard.Action (key, NotPerfect);
			string dartscontent = key;
			// On a non-first hit the LED gets "OUT@" if the key was "OUT@", and "MISS@" for
			// anything else, even a scoring dart.
			if (!NotPerfect) {
				Effect.PlayOutEffect ();
				if (dartscontent.Equals ("OUT@")) {
					dartscontent = "OUT@";
				} else {
					dartscontent = "MISS@";
				}
			} else {
				Effect.ShowEffect (key);
			}
			GM.LEDController.TargetHit (dartscontent, "00007D", "00CC7D", GM.GJ.CurrentPlayerIndex);
			DartsBoard.Refresh (gThrow, null);
		}

		public override void OnTurnFinish ()
		{
			base.OnTurnFinish ();
			DartsBoard.Refresh (0, "Refresh");	
		}

		public override void OnPlayerChange ()
		{
			base.OnPlayerChange ();
			ClearArea ();
		}

		public override void OnRoundChange ()
		{
			base.OnRoundChange ();
			DartsBoard.Refresh (0, null);
		}

		public override void OnRoundReverse (List<string> keys)
		{
			base.OnRoundReverse (keys);
			ClearArea ();
		}

		public override void OnGameOver ()
		{
			base.OnGameOver ();
			DartsBoard.Refresh (0, null);
		}

		/// <summary>
		/// Returns true the first time a triple 15 to 20 is hit in the current turn.
		/// </summary>
		/// <param name="key">Key.</param>
		private bool CheckActiveArea(string key){
			string dart = GM.GJ.GetDart (key);
			// Any dart string containing "T" has its first character dropped, so "T20" becomes
			// "20" and maps to slot 5. A second T20 before ClearArea makes that count 2 and
			// returns false.
			if (!dart.Contains ("T")) {
				return false;
			}
			string number = dart.Remove (0,1);
			int i = 0;
			switch (number) {
			case "15":
				i = 0;
				break;
			case "16":
				i = 1;
				break;
			case "17":
				i = 2;
				break;
			case "18":
				i = 3;
				break;
			case "19":
				i = 4;
				break;
			case "20":
				i = 5;
				break;
			default:
				i = 6;
				break;
			}
			if (i==6) {
				return false;
			}
			hitAreaflag [i] ++;
			if (hitAreaflag [i] == 1) {
				return true;
			} else {
				return false;
			}
		}

		private void ClearArea(){
			// A fresh array resets every first-hit count, and the board's grey images are hidden
			// to match.
			hitAreaflag = new int[7];
			horseHitBoard.Clear ();
		}

		private void Clear(){
			Award.GetComponentInChildren<TargetShootingAwardControllor>().Reset();
		}

		public override void OnGameStart ()
		{
			base.OnGameStart ();
			Clear ();
			ClearArea ();
		}

		public override void OnGameRestart ()
		{
			base.OnGameRestart ();
			Clear ();
			ClearArea ();
		}
	}
}
