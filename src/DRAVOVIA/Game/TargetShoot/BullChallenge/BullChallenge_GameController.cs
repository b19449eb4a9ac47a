/*
 * Sets the round limit from the TargetCount setting before the shared start-up runs. At game over
 * it turns each player's double bull and single bull hit counts and award tallies into a result
 * entry and hands it to the network layer. Both steps read and write the shared game judge GM.GJ.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.TargetShoot.BullChallenge {
	public class BullChallenge_GameController : KeyTargetShoot_GameControllor {

		public int _Fake_TargetCount = 5;

		private int gameCode = 405;
		private string scoreType = "205";

		protected override void Start ()
		{
			// In fake-test runs the inspector value is written into the setting first, so the read
			// below finds it.
			if (_FakeTest) {
				GM.GJ.AddConfigur ("TargetCount", _Fake_TargetCount, false);
			}

			mTarget = GM.GJ.GetConfigur<int> ("TargetCount", null);

			// TargetCount picks MaxRound: 0 gives 5, 5 gives 15, 10 gives 30 and 30 gives 50. 50,
			// 100 and any other value give 1000, which the scoreboards show as free play.
			switch (mTarget) {
			case 0:
				GM.GJ.MaxRound = 5;
				break;
			case 5:
				GM.GJ.MaxRound = 15;
				break;
			case 10:
				GM.GJ.MaxRound = 30;
				break;
			case 30:
				GM.GJ.MaxRound = 50;
				break;
			case 50:
			case 100:
			default:
				GM.GJ.MaxRound = 1000;
				break;
			}

			base.Start ();
		}

		protected override void OnGameOver ()
		{
			base.OnGameOver ();

			for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
				GBPlayer player = GM.GJ.GetPlayer (i);

				int throwCount = player.GetThrowCount ();
				int doubleBullCount = player.GetKeyCount (DartsAreaNames.Double_Bull);
				int singleBullCount = player.GetKeyCount (DartsAreaNames.Single_Bull);

				// The hit rate is a percentage rounded to one decimal: 1 double bull in 3 throws
				// gives 33.333, times 10 is 333.33, rounded to 333, then back to 33.3.
				float doubleBullRate = (float)doubleBullCount / throwCount * 100f;
				doubleBullRate = Mathf.Round (doubleBullRate * 10f) / 10f;

				float singleBullRate = (float)singleBullCount / throwCount * 100f;
				singleBullRate = Mathf.Round (singleBullRate * 10f) / 10f;

				string awards = string.Empty;
				// Awards are joined as key,count pairs separated by semicolons, and the trailing
				// semicolon is dropped below, giving for example 1,2;5,1.
				foreach (KeyValuePair<int, int> award in GUI.Award.GetAllAwardCounts (i)) {
					awards += award.Key.ToString () + "," + award.Value.ToString () + ";";
				}

				if (awards != string.Empty) {
					awards = awards.Remove (awards.Length - 1, 1);
				}

				// Players with an empty dranetecId get no result prepared. Their rates and awards are
				// still worked out above.
				if (player.PlayerEntiy.dranetecId == string.Empty) {
					continue;
				}

				// The rates go out with the F format, which uses two decimals, so 33.3 is sent as
				// 33.30.
				GBEntities.GBResultEntity result = new GBEntities.GBResultEntity (0, player.PlayerEntiy.dranetecId, gameCode, GM.GJ.PlayerCount, scoreType,
					doubleBullRate.ToString ("F"), singleBullRate.ToString ("F"), awards, "0", "0", "0", string.Empty, 0, 100);

				player.PrepareRusult (result);
				GM.NM.GameNet.PrepareResult (player);
			}
		}
	}
}
