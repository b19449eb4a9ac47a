/*
 * Runs Shoot Force scoring for an online match on top of the shared online GUI controller. Each
 * player has a ShootForceScore holding hit areas, bonus counters and a total. Network hits go to a
 * normal handler until a player's target set is complete, and to a bull-challenge handler after
 * that. Scores are snapshotted before the first throw of each turn and restored on a round
 * reverse. At game over, players are ranked by total, and timed Invoke calls then show the
 * animations and the result, which uploads only the local player's score.
 */
using System.Collections.Generic;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI.Nomal;
using static GBEntities;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Online.Game.UI.Nomal
{
	public class ShootForceOnlineGUIController : Online_GUIController
	{
		[SerializeField]
		private ShootForcePanelManager mShootForcePanelManager;

		[SerializeField]
		private ShootForceAnimationPanelManager mShootForceAnimationPanelManager;

		/// <summary>
		/// Live scores, one per player at index CurrentPlayerIndex - 1. OnRoundReverse replaces
		/// each entry with a clone, so a reference held across a reverse goes stale.
		/// </summary>
		private List<ShootForceScore> mShootForceScoreList;

		/// <summary>
		/// Snapshot that PreCache fills at the first throw of each turn; it has the same length as
		/// the live list.
		/// </summary>
		private List<ShootForceScore> mShootForceCachedScoreList;

		/// <summary>
		/// gameCode and scoreType are the fixed values ShowResult writes into the uploaded
		/// GBResultEntity.
		/// </summary>
		private int gameCode = 7;

		private string scoreType = "209";

		/// <summary>
		/// Delay before the complete-target animation and the bull-challenge switch while the
		/// triple-bonus animation is still playing.
		/// </summary>
		public float waitTime = 1.5f;

		protected override void StartGame()
		{
			base.StartGame();
			TeldaDor.GM.DBM.gameInfo.gameName = (_GameTitle.text = "SHOOT FORCE");
			TeldaDor.GM.DBM.gameInfo.game = GameInfo.Game.SHOOT_FORCE;
		}

		/// <summary>
		/// Must run before any hit or player change, because every other method indexes these
		/// lists. ConsecutiveCount and ThrowCount start at 1, which is what the bonus lookups
		/// receive on a player's first scoring hit. The empty cached entries are filled at once by
		/// PreCache, and the target LEDs light 1.5 seconds later.
		/// </summary>
		public void InitScore()
		{
			mShootForceScoreList = new List<ShootForceScore>();
			for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
			{
				ShootForceScore shootForceScore = new ShootForceScore();
				shootForceScore.ConsecutiveCount = 1;
				shootForceScore.ThrowCount = 1;
				mShootForceScoreList.Add(shootForceScore);
			}
			mShootForceCachedScoreList = new List<ShootForceScore>();
			for (int j = 0; j < TeldaDor.GM.GJ.PlayerCount; j++)
			{
				ShootForceScore item = new ShootForceScore();
				mShootForceCachedScoreList.Add(item);
			}
			Invalidate(1);
			mShootForcePanelManager.OnPlayerChange(GetCurrentPlayerShootForceScore().GetHitAreaNumberList());
			if (TeldaDor.GM.GJ.IsMyTurn)
			{
				mShootForcePanelManager.ChangeAllChiledAlpha(1f);
			}
			else
			{
				mShootForcePanelManager.ChangeAllChiledAlpha(0.7f);
			}
			PreCache();
			Invoke("ShowTarget", 1.5f);
		}

		/// <summary>
		/// Clone gives the snapshot separate objects, so later hits leave the turn-start values
		/// intact.
		/// </summary>
		private void PreCache()
		{
			for (int i = 0; i < mShootForceScoreList.Count; i++)
			{
				ShootForceScore other = mShootForceScoreList[i];
				mShootForceCachedScoreList[i] = other.Clone();
			}
		}

		/// <summary>
		/// Restores every player from the turn-start snapshot, then reruns OnPlayerChange to redraw
		/// the boards, reset HitTripleCount and reschedule the LEDs.
		/// </summary>
		public override void OnRoundReverse(List<string> keys)
		{
			base.OnRoundReverse(keys);
			for (int i = 0; i < mShootForceScoreList.Count; i++)
			{
				ShootForceScore other = mShootForceCachedScoreList[i];
				mShootForceScoreList[i] = other.Clone();
			}
			OnPlayerChange();
		}

		public override void OnRoundChange()
		{
			base.OnRoundChange();
		}

		public override void OnGameOver()
		{
			// Pending LED invokes are cancelled so they don't relight the board after the game
			// ends.
			if (IsInvoking("ShowTarget"))
			{
				CancelInvoke("ShowTarget");
			}
			if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
			{
				CancelInvoke("PlayBullChallengeModeLEDAnimation");
			}
			TeldaDor.GM.Sound.StopBGM();
			HideChangePlayerObject();
			// Ranking starts every player at rank 1. The loop below adds 1 for each other player
			// with a strictly higher total, so tied players share a rank. For example, totals of
			// 500, 800 and 800 give ranks 3, 1 and 1.
			for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
			{
				mShootForceScoreList[i].IsRank = 1;
				TeldaDor.GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
			}
			if (TeldaDor.GM.GJ.PlayerCount == 1)
			{
				mShootForceScoreList[0].IsWinner = true;
			}
			else
			{
				for (int j = 0; j < TeldaDor.GM.GJ.PlayerCount; j++)
				{
					for (int k = 0; k < TeldaDor.GM.GJ.PlayerCount; k++)
					{
						Log.i(mShootForceScoreList[j].GetTotalScore() + " VS " + mShootForceScoreList[k].GetTotalScore());
						ShootForceScore shootForceScore = mShootForceScoreList[j];
						GBPlayer player = TeldaDor.GM.GJ.GetPlayer(j + 1);
						player.TotalScore = shootForceScore.GetTotalScore();
						if (mShootForceScoreList[j].GetTotalScore() < mShootForceScoreList[k].GetTotalScore())
						{
							mShootForceScoreList[j].IsRank++;
							TeldaDor.GM.GJ.GetPlayer(j + 1).GBResult.Rank++;
						}
					}
				}
				// Every rank-1 player is marked as a winner. With a tie, the online Winner id ends
				// as the last of them in player order. With a single player, Winner is not set
				// here.
				for (int l = 0; l < TeldaDor.GM.GJ.PlayerCount; l++)
				{
					if (mShootForceScoreList[l].IsRank == 1)
					{
						mShootForceScoreList[l].IsWinner = true;
						TeldaDor.GM.NM.OnlineNet.Winner = TeldaDor.GM.GJ.GetPlayer(l + 1).PlayerEntiy.dranetecId.ToString();
					}
				}
			}
			// If an animation is still running, the win, finish and result steps each start 3
			// seconds later.
			if (mShootForceAnimationPanelManager.IsAnimationPlaying())
			{
				Invoke("ShowWinAnimation", 3f);
				Invoke("ShowFinishAnimation", 6f);
				Invoke("ShowResult", 13f);
			}
			else
			{
				Invoke("ShowWinAnimation", 0f);
				Invoke("ShowFinishAnimation", 3f);
				Invoke("ShowResult", 10f);
			}
		}

		public override void ShowResult()
		{
			TeldaDor.GM.GJ.IsOver = false;
			TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
			NGUITools.SetActive(DartsBoard.gameObject, false);
			NGUITools.SetActive(PlayerBoard.gameObject, false);
			NGUITools.SetActive(ScoreBoard.gameObject, false);
			NGUITools.SetActive(ResultBoard.gameObject, true);
			ResultBoard.Refresh();
			PlayerChangeBoard.CloseDown();
			HideOptionMenu();
			HideCenterScore();
			HideChangePlayerObject();
			for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
			{
				ShootForceScore shootForceScore = mShootForceScoreList[i];
				// This local scoreType is always empty and goes into a later GBResultEntity
				// argument; the field this.scoreType is passed separately.
				string scoreType = string.Empty;
				GBPlayer player = TeldaDor.GM.GJ.GetPlayer(i + 1);
				player.TotalScore = shootForceScore.GetTotalScore();
				// Only the local player's own result is prepared and uploaded. An empty dranetecId is
				// never sent.
				if (TeldaDor.GM.DBM.DranetecId.Equals(player.PlayerEntiy.dranetecId) && !(player.PlayerEntiy.dranetecId == string.Empty))
				{
					GBResultEntity entity = new GBResultEntity(0, player.PlayerEntiy.dranetecId, gameCode, TeldaDor.GM.GJ.PlayerCount, this.scoreType, shootForceScore.GetTotalScore().ToString("F"), "0", scoreType, "0", "0", "0", string.Empty, 0, 100);
					TeldaDor.GM.GJ.GetPlayer(i + 1).PrepareRusult(entity);
					TeldaDor.GM.NM.GameNet.PrepareResult(player);
					TeldaDor.GM.NM.GameNet.UploadResult();
				}
			}
		}

		/// <summary>
		/// The first throw of a turn snapshots scores before the hit is applied. The hit is then
		/// scored under the current player's mode, and that mode's LED display is rescheduled 1.5
		/// seconds later, replacing any pending one.
		/// </summary>
		public override void OnBoardHitByOnline(int round, int gThrow, string key)
		{
			base.OnBoardHitByOnline(round, gThrow, key);
			if (gThrow == 1)
			{
				PreCache();
			}
			if (GetCurrentPlayerShootForceScore().IsBullChallenge)
			{
				BullChallengeHandler(round, gThrow, key);
				if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
				{
					CancelInvoke("PlayBullChallengeModeLEDAnimation");
				}
				Invoke("PlayBullChallengeModeLEDAnimation", 1.5f);
			}
			else
			{
				NotBullChallengeHandler(round, gThrow, key);
				if (IsInvoking("ShowTarget"))
				{
					CancelInvoke("ShowTarget");
				}
				Invoke("ShowTarget", 1.5f);
			}
			TeldaDor.GM.LEDController.TargetHit(key, "00007D", "00CC7D", TeldaDor.GM.GJ.CurrentPlayerIndex);
			DartsBoard.Refresh(gThrow, key);
		}

		private void BullChallengeHandler(int round, int gThrow, string key)
		{
			GetCurrentPlayerShootForceScore().BullChallengeTryCount++;
			TeldaDor.GameJudge.DartsAreaNames areaName = TeldaDor.GM.GJ.GetAreaName(key);
			// Any non-bull ends the streak: ConsecutiveCount returns to 1 and nothing is scored.
			if (areaName != TeldaDor.GameJudge.DartsAreaNames.Single_Bull && areaName != TeldaDor.GameJudge.DartsAreaNames.Double_Bull)
			{
				GetCurrentPlayerShootForceScore().ConsecutiveCount = 1;
				Invalidate(round);
				Effect.ShowEffect("MISS@");
				return;
			}
			mShootForceAnimationPanelManager.PlayBullHitAnimation();
			if (areaName == TeldaDor.GameJudge.DartsAreaNames.Single_Bull)
			{
				GetCurrentPlayerShootForceScore().AddScore(round, 10000);
				mShootForceAnimationPanelManager.PlayOuterbullBonusAnimation();
			}
			if (areaName == TeldaDor.GameJudge.DartsAreaNames.Double_Bull)
			{
				GetCurrentPlayerShootForceScore().AddScore(round, 110000);
				mShootForceAnimationPanelManager.PlayOuterbullBonusAnimation();
				Invoke("PlayInbullBonusAnimation", 0.3f);
			}
			// The bonus uses ConsecutiveCount and ThrowCount from before both are incremented. For
			// example, if both lookups return 2, a double bull adds 110000 + 100 × 2 × 2 = 110400.
			int consecutiveBonus = ShootForceUtil.GetConsecutiveBonus(GetCurrentPlayerShootForceScore().ConsecutiveCount);
			int shootBonus = ShootForceUtil.GetShootBonus(GetCurrentPlayerShootForceScore().ThrowCount);
			int num = 100 * consecutiveBonus * shootBonus;
			GetCurrentPlayerShootForceScore().AddScore(round, num);
			Debug.Log(consecutiveBonus + " * " + shootBonus + " * 100 = " + num);
			GetCurrentPlayerShootForceScore().ConsecutiveCount++;
			GetCurrentPlayerShootForceScore().ThrowCount++;
			Invalidate(round);
		}

		private void PlayInbullBonusAnimation()
		{
			mShootForceAnimationPanelManager.PlayInbullBonusAnimation();
		}

		private void PlayCompleteTargetAnimation()
		{
			mShootForceAnimationPanelManager.PlayCompleteTargetAnimation();
		}

		private void NotBullChallengeHandler(int round, int gThrow, string key)
		{
			// Only number areas this player has not yet hit score points. Anything else is a miss
			// that resets the streak.
			if (!ShootForceUtil.IsNumberArea(key))
			{
				GetCurrentPlayerShootForceScore().ConsecutiveCount = 1;
				Invalidate(round);
				Effect.ShowEffect("MISS@");
				return;
			}
			int areaNumber = ShootForceUtil.GetAreaNumber(key);
			if (GetCurrentPlayerShootForceScore().IsExistAreaNumber(areaNumber))
			{
				GetCurrentPlayerShootForceScore().ConsecutiveCount = 1;
				Invalidate(round);
				Effect.ShowEffect("MISS@");
				return;
			}
			Effect.ShowEffect(key);
			GetCurrentPlayerShootForceScore().AddAreaNumber(areaNumber);
			mShootForceAnimationPanelManager.PlayTargetHitAnimation();
			int num = TeldaDor.GM.GJ.GetScore(key);
			Debug.Log("hit score = " + num);
			// The consecutive bonus uses the streak before it is incremented. The shoot bonus uses
			// the number of distinct areas hit, counting this one. A fifth new area hit right
			// after a miss therefore looks up ConsecutiveCount 1 and a count of 5.
			int consecutiveBonus = ShootForceUtil.GetConsecutiveBonus(GetCurrentPlayerShootForceScore().ConsecutiveCount);
			num *= consecutiveBonus;
			Debug.Log("consecutiveBonus = " + consecutiveBonus);
			GetCurrentPlayerShootForceScore().ConsecutiveCount++;
			int shootBonus = ShootForceUtil.GetShootBonus(GetCurrentPlayerShootForceScore().GetHitAreaNumberList().Count);
			num *= shootBonus;
			Debug.Log("shootBonus = " + shootBonus);
			// ThrowCount is not read in this handler; it carries into the bull challenge's shoot
			// bonus.
			GetCurrentPlayerShootForceScore().ThrowCount++;
			Debug.Log("add score = " + num);
			GetCurrentPlayerShootForceScore().AddScore(round, num);
			if (DartsUtil.IsTriple(key))
			{
				GetCurrentPlayerShootForceScore().HitTripleCount++;
			}
			// HitTripleCount is reset at each player change, so on the third throw it equals 3
			// only when all three darts of the turn were triples.
			if (gThrow == 3 && GetCurrentPlayerShootForceScore().HitTripleCount == 3)
			{
				GetCurrentPlayerShootForceScore().AddScore(round, 3000);
				mShootForceAnimationPanelManager.PlayTripleBonusAnimation();
				GetCurrentPlayerShootForceScore().TripleBonusCount++;
				TeldaDor.GM.LEDController.ThreeLineRainbowLoop();
			}
			// Completing the target adds 9700 and switches the player to the bull challenge for
			// the rest of the game.
			if (GetCurrentPlayerShootForceScore().IsCompleteTarget())
			{
				GetCurrentPlayerShootForceScore().AddScore(round, 9700);
				GetCurrentPlayerShootForceScore().IsBullChallenge = true;
				if (mShootForceAnimationPanelManager.IsTripleAnimationPlaying())
				{
					Invoke("PlayCompleteTargetAnimation", waitTime);
					Invoke("ChangeToBullChallengeMode", waitTime);
				}
				else
				{
					mShootForceAnimationPanelManager.PlayCompleteTargetAnimation();
					ChangeToBullChallengeMode();
				}
			}
			Invalidate(round);
		}

		private ShootForceScore GetCurrentPlayerShootForceScore()
		{
			// CurrentPlayerIndex is 1-based, so player 1 maps to list index 0.
			int index = TeldaDor.GM.GJ.CurrentPlayerIndex - 1;
			return mShootForceScoreList[index];
		}

		private int GetPlayerScore(int index)
		{
			return mShootForceScoreList[index].GetTotalScore();
		}

		private void Invalidate(int round)
		{
			ShootForceScoreBoard shootForceScoreBoard = (ShootForceScoreBoard)ScoreBoard;
			shootForceScoreBoard.Refresh(round, GetCurrentPlayerShootForceScore());
			foreach (GBPlayer player in TeldaDor.GM.GJ.PlayersList)
			{
				// GetPlayerIndex is also 1-based, hence the - 1 for the score list.
				int playerScore = GetPlayerScore(TeldaDor.GM.GJ.GetPlayerIndex(player) - 1);
				PlayerBoard.Refresh(TeldaDor.GM.GJ.GetPlayerIndex(player), playerScore.ToString());
			}
			mShootForcePanelManager.Invalidate(GetCurrentPlayerShootForceScore());
		}

		public override void OnPlayerChange()
		{
			// Runs at each turn change and after a round reverse. The panel is dimmed when it is
			// not the local player's turn, and the mode's LED display is scheduled 3 seconds
			// later.
			base.OnPlayerChange();
			Award.StopAward();
			PlayerBoard.ActivePlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
			PlayerChangeBoard.ShowUp(TeldaDor.GM.GJ.CurrentPlayer);
			DartsBoard.Clean();
			GetCurrentPlayerShootForceScore().HitTripleCount = 0;
			mShootForcePanelManager.OnPlayerChange(GetCurrentPlayerShootForceScore().GetHitAreaNumberList());
			if (TeldaDor.GM.GJ.IsMyTurn)
			{
				mShootForcePanelManager.ChangeAllChiledAlpha(1f);
			}
			else
			{
				mShootForcePanelManager.ChangeAllChiledAlpha(0.7f);
			}
			Invalidate(TeldaDor.GM.GJ.CurrentRound);
			if (GetCurrentPlayerShootForceScore().IsBullChallenge)
			{
				ChangeToBullChallengeMode();
				if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
				{
					CancelInvoke("PlayBullChallengeModeLEDAnimation");
				}
				Invoke("PlayBullChallengeModeLEDAnimation", 3f);
			}
			else
			{
				ChangeToNormalMode();
				if (IsInvoking("ShowTarget"))
				{
					CancelInvoke("ShowTarget");
				}
				Invoke("ShowTarget", 3f);
			}
		}

		private void ChangeToBullChallengeMode()
		{
			mShootForceAnimationPanelManager.PlayBullChallengeAnimation();
			mShootForcePanelManager.ChangeToBullChallengeMode();
		}

		private void ChangeToNormalMode()
		{
			mShootForceAnimationPanelManager.StopBullChallengeAnimation();
			mShootForcePanelManager.ChangeToNormalMode();
		}

		private void ShowTarget()
		{
			// Builds a 40-character LED code, two characters for each of the first 20 active-list
			// entries: "02" where the entry is 1, otherwise "00". With only entry 0 active, the
			// code is "02" followed by 38 zeros. The list needs at least 20 entries.
			if (!TeldaDor.GM.GJ.IsOver)
			{
				string text = string.Empty;
				List<int> activeList = mShootForcePanelManager.GetActiveList();
				for (int i = 0; i < 20; i++)
				{
					string text2 = "00";
					if (activeList[i] == 1)
					{
						text2 = "02";
					}
					text += text2;
				}
				TeldaDor.GM.LEDController.LightUpTarget(text);
			}
		}

		private void PlayBullChallengeModeLEDAnimation()
		{
			TeldaDor.GM.LEDController.EndlessBlue();
		}
	}
}
