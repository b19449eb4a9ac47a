/*
 * Sets the T20 challenge's round limit from the TargetCount setting, and at game over builds one
 * result record per player. Start writes GM.GJ.MaxRound before calling the base Start, so the base
 * class sees the limit. OnGameOver runs the base first. Then, for each player, it computes the
 * triple-twenty hit rate and packs the counts for award ids 2 and 3 into a string. It hands a
 * GBResultEntity to the player and then to GM.NM.GameNet.
 */
using TeldaDor;
using static TeldaDor.GameJudge;
using static GBEntities;
using UnityEngine;
using DRAVOVIA.Game.TargetShoot;

namespace DRAVOVIA.Game.TargetShoot.T20Challenge {
	public class T20Challenge_GameController : KeyTargetShoot_GameControllor {
		protected override void Start ()
		{
			// _FakeTest forces TargetCount to 5 before it is read below.
			if (_FakeTest) {
				GM.GJ.AddConfigur ("TargetCount", 5);
			}
			mTarget = GM.GJ.GetConfigur<int> ("TargetCount");
			switch (mTarget) {
			case 5:
				GM.GJ.MaxRound = 15;
				break;
			case 10:
				GM.GJ.MaxRound = 30;
				break;
			case 30:
				GM.GJ.MaxRound = 50;
				break;
			// 50, 100 and any unlisted count all get 1000 rounds, which the scoreboards show as
			// "free" because it is above 999.
			case 50:
			case 100:
			default:
				GM.GJ.MaxRound = 1000;
				break;
			}
			base.Start ();
		}
		int gameCode = 406;
		string scoreType = "206";
		protected override void OnGameOver ()
		{
			base.OnGameOver ();
			for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
				var player = GM.GJ.GetPlayer (i);
				int ballThrown = player.GetThrowCount ();
				int t20Hits = player.GetKeyCount (DartsAreaNames.TripleTwenty);
				// Example: 7 T20 hits in 20 throws gives 35; 1 in 3 gives 33.333…, which the next
				// line rounds to one decimal as 33.3.
				float hitRate = (float)t20Hits / (float)ballThrown * 100;
				hitRate = Mathf.Round (hitRate * 10) / 10;

				//统计gan成绩
				string gans = string.Empty;
				// Builds "id,count;" pairs such as "2,4;3,1;", and the trailing semicolon is
				// removed below, leaving "2,4;3,1".
				foreach (var item in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(i)) {
					if (item.Key == 2 || item.Key == 3) {
						string gan = item.Key + "," + item.Value + ";";
						gans += gan;
						Log.i ("award id "+item.Key);
						Log.i ("award count "+item.Value);
						Log.i ("awards.Length:" + gans.Length);
					}
				}
				if (gans != string.Empty) {
					gans = gans.Remove (gans.Length - 1, 1);
				}
				// Players with an empty dranetecId get no result entry.
				if (player.PlayerEntiy.dranetecId == string.Empty) {
					continue;
				}
				var result = new GBResultEntity (0, player.PlayerEntiy.dranetecId, gameCode, GM.GJ.PlayerCount,
					               scoreType, hitRate.ToString ("F"), "0", gans, 
					               "0", "0", "0", string.Empty, 0, 100);
				GM.GJ.GetPlayer (i).PrepareRusult (result);
				GM.NM.GameNet.PrepareResult (player);
			}
		}
	}
}
