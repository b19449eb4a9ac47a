/*
 * Drives the hat challenge screen in response to game events. It sets the title sprite for the
 * target count, plays hit effects and bull animations, refreshes the dart and score panels, and
 * drives the LED controller. Each handler calls its base handler first. One delayed EndlessRedLED
 * call is kept pending: every handler that schedules one cancels any pending call first, so the
 * latest event sets the delay, and game over cancels it outright.
 */
using UnityEngine;
using DRAVOVIA.Game.TargetShoot;
using System;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI.TargetShooting;
using DRAVOVIA.Game.UI.TargetShoot.Hat;
using TeldaDor;

namespace DRAVOVIA.Game.UI.TargetShoot.Hat
{
	public class HatChallenge_GUIConctrollor : AwardTargetShoot_GUIControllor
	{
		HatBullAnimation mBullboard;
		public HatBullAnimation BullBoard
		{
			get
			{
				// Looked up once among the children on first use, then cached.
				if (mBullboard == null)
				{
					mBullboard = GetComponentInChildren<HatBullAnimation>();
				}
				return mBullboard;
			}
		}
		

		public override void Init()
		{
			base.Init();

			// These counts match those in HatChallenge_GameController.Start; any other count
			// leaves the title sprite unchanged.
			switch (GM.GJ.GetConfigur<int>("TargetCount"))
			{
				case 5:
					_TargetTitle.spriteName = "Hat5";
					_TargetTitle.MakePixelPerfect();
					break;
				case 10:
					_TargetTitle.spriteName = "Hat10";
					_TargetTitle.MakePixelPerfect();
					break; 
				case 30:
					_TargetTitle.spriteName = "Hat30";
					_TargetTitle.MakePixelPerfect();
					break;
				case 50:
					_TargetTitle.spriteName = "Hat50";
					_TargetTitle.MakePixelPerfect();
					break;
				case 100:
					_TargetTitle.spriteName = "Hat100";
					_TargetTitle.MakePixelPerfect();
					break;
				default:
					break;
			}
		}

		private void Clear()
		{
			Award.GetComponentInChildren<TargetShootingAwardControllor>().Reset();

			if (IsInvoking("EndlessRedLED"))
			{
				CancelInvoke("EndlessRedLED");
			}
			Invoke("EndlessRedLED", 3f);
		}

		private void EndlessRedLED()
		{
			GM.LEDController.EndlessRed();
		}

		public override void OnGameStart()
		{
			base.OnGameStart();
			Clear();
		}

		public override void OnGameRestart()
		{
			base.OnGameRestart();
			Clear();
		}

		public override void OnBoardHit(int round, int gThrow, string key)
		{
			base.OnBoardHit(round, gThrow, key);

			PlayerChangeBoard.CloseDown();

			BullBoard.Action(key);
			string areaKey = key;
			// The two keys that HatBullAnimation animates also get the effect. Every other key is
			// reported to the LED as "OUT@" when it was "OUT@", and as "MISS@" otherwise.
			if(key == "8.0@"|| key == "4.0@"){
				Effect.ShowEffect(key);
			}else{
				Effect.PlayOutEffect();
				if (areaKey.Equals("OUT@"))
				{
					areaKey = "OUT@";
				}
				else
				{
					areaKey = "MISS@";
				}
			}
				
			GM.LEDController.TargetHit(areaKey, "00007D", "00CC7D", GM.GJ.CurrentPlayerIndex);


			DartsBoard.Refresh(gThrow, key);
			ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);

			// Only the first two throws schedule the LED reset here; the third throw schedules
			// nothing in this method.
			if (gThrow < 3)
			{
				if (IsInvoking("EndlessRedLED"))
				{
					CancelInvoke("EndlessRedLED");
				}
				Invoke("EndlessRedLED", 1.5f);
			}



		}

		public override void OnTurnFinish()
		{
			base.OnTurnFinish();
			

			// The flag is set before the refresh calls and is cleared again by the scoreboard's
			// Init.
			ScoreBoard.GetComponentInChildren<Panel_HatChallenge_Scoreboard>().TurnFinish = true;
			DartsBoard.Refresh(6, null);
			if (IsInvoking("EndlessRedLED"))
			{
				CancelInvoke("EndlessRedLED");
			}

		
			// Waits longer, 8.5 s instead of 1.5 s, while the award animation is still playing.
			if (Award.GetComponentInChildren<TargetShootingAwardControllor>().IsPlaying()){
				Invoke("EndlessRedLED", 8.5f);
			}else{
				Invoke("EndlessRedLED", 1.5f);
			}
		}

		public override void OnPlayerChange()
		{
			base.OnPlayerChange();

			ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);

			PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
			PlayerChangeBoard.ShowUp(GM.GJ.CurrentPlayer);
			if (IsInvoking("EndlessRedLED"))
			{
				CancelInvoke("EndlessRedLED");
			}
			Invoke("EndlessRedLED", 3f);
		}

		public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
		{
			base.OnRoundReverse(keys);

			DartsBoard.Refresh(1, null);
			ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
		}

		public override void OnGameOver()
		{
			base.OnGameOver();

			if (IsInvoking("EndlessRedLED"))
			{
				CancelInvoke("EndlessRedLED");
			}

			DartsBoard.Refresh(1, null);
		}

	}
}
