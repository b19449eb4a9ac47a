/*
 * Sets the hat challenge's round limit from the TargetCount setting, and at game over builds a
 * result record for each player for the network layer. Start picks MaxRound before calling the
 * base Start. OnGameOver runs the base game-over logic first. It then computes each player's award
 * rate per round and a summary string of all their awards.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.Challenge;
using DRAVOVIA.Game.TargetShoot;
using DRAVOVIA.Game.UI.TargetShoot.Hat;
using static GBEntities;
using TeldaDor;

namespace DRAVOVIA.Game.TargetShoot.Hat
{
	public class HatChallenge_GameController : AwardTargetShoot_GameControllor
	{
		private int gameCode = 407;
		private string scoreType = "207";


		protected override void Start()
		{

			if (_FakeTest)
			{
				GM.GJ.AddConfigur("TargetCount", 5);
			}

			mTarget = GM.GJ.GetConfigur<int>("TargetCount");

			//start 5 end 20
			switch (mTarget)
			{
				case 5:
					GM.GJ.MaxRound = 20;
					break;
				case 10:
					GM.GJ.MaxRound = 35;
					break;
				case 30:
					GM.GJ.MaxRound = 90;
					break;
				case 50:
					GM.GJ.MaxRound = 1000;
					break;
				case 100:
					GM.GJ.MaxRound = 1000;
					break;

				// 50, 100 and any unlisted count all get 1000, which the hat scoreboard shows as
				// "free" because it is above 999.
				default:
					GM.GJ.MaxRound = 1000;
					break;
			}
			base.Start();
		}

		protected override void OnGameOver()
		{
			base.OnGameOver();
			for (int i = 1; i <= GM.GJ.PlayerCount; i++)
			{
				GBPlayer player = GM.GJ.GetPlayer(i);
				int round = GM.GJ.CurrentRound;
				// Each player's rate counts that player's own awards.
				int awardCount = GetAwardTargetCount(i);
				// The rate is awards per round as a percentage, rounded to one decimal: 7 awards
				// over 20 rounds gives 35.0.
				float scorePer = ((float)awardCount / (float)round) * 100;
				scorePer = (Mathf.Round(scorePer * 10)) / 10.0f;
				string awardResult = string.Empty;
				foreach (var item in GUI.Award.GetAllAwardCounts(i))
				{
					var addString = item.Key.ToString() + "," + item.Value.ToString() + ";";
					awardResult += addString;
				}
				if (awardResult != string.Empty)
				{
					// Drops the trailing semicolon, so counts {4:2, 5:1} give "4,2;5,1".
					awardResult = awardResult.Remove(awardResult.Length - 1, 1);
				}

				if (_FakeTest)
				{
					// This returns rather than continues, so in a fake test the loop ends at the
					// first player and no result is queued.
					return;
				}

				// Players with an empty dranetecId get no result queued.
				if (player.PlayerEntiy.dranetecId == string.Empty)
				{//Empty check
					continue;
				}
				GBResultEntity gBResultEntity = new GBResultEntity(0, player.PlayerEntiy.dranetecId, this.gameCode, GM.GJ.PlayerCount, scoreType, scorePer.ToString("F"), "0", awardResult, "0", "0", "0", string.Empty, 0, 100);
				GM.GJ.GetPlayer(i).PrepareRusult(gBResultEntity);
				GM.NM.GameNet.PrepareResult(player);
			}
		}
	}
}
