/*
 * Sets the horse challenge's round limit from TargetCount, and at game over builds a result record
 * for each player from White Horse awards alone. Start maps the count to MaxRound and then calls
 * the base Start. OnGameOver runs the base game-over logic first. For each player it then computes
 * the White Horse rate, builds a summary string holding only that award, and queues the record
 * through the player and the network layer.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.Challenge;
using DRAVOVIA.Game.TargetShoot;

using DRAVOVIA.Game.TargetShoot.Horse;
using static GBEntities;
using TeldaDor;

namespace DRAVOVIA.Game.TargetShoot.Horse
{
    public class HorseChallenge_GameController : AwardTargetShoot_GameControllor
    {
        private int gameCode = 408;

        private string scoreType = "208";
       

        protected override void Start()
        {

            if (_FakeTest)
            {
                // 2 matches no case below and there is no default, so in a fake test MaxRound
                // keeps whatever value it already had.
                GM.GJ.AddConfigur("TargetCount", 2);
            }

            mTarget = GM.GJ.GetConfigur<int>("TargetCount");

            //start 5 end 25
            //start 10 end 50
            //start 15 end 75
            //start 20 end 100
            //start 25 end 125
            //start 30 end 150
            switch (mTarget)
            {
                // Each listed count allows five rounds per target, e.g. 10 gives 50.
                case 5:
                    GM.GJ.MaxRound = 25;
                    break;
                case 10:
                    GM.GJ.MaxRound = 50;
                    break;
                case 15:
                    GM.GJ.MaxRound = 75;
                    break;
                case 20:
                    GM.GJ.MaxRound = 100;
                    break;
                case 25:
                    GM.GJ.MaxRound = 125;
                    break;
                case 30:
                    GM.GJ.MaxRound = 150;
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
                int awardCount = GM.GJ.GameCtl.GUI.Award.GetAwardCount(i,BaseAwardControllor.AwardType.WhiteHorse);
                // White Horse awards per round as a percentage, to one decimal: 3 over 25 rounds
                // gives 12.0.
                float scorePer = ((float)awardCount / (float)round) * 100;
                scorePer = (Mathf.Round(scorePer * 10)) / 10.0f;
                Log.i("Horse%" + scorePer);
                string awardResult = string.Empty;

                foreach (var item in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(i))
                {
					// Only the White Horse entry is kept, so the string is either empty or a
					// single "key,count" once the trailing semicolon is removed.
					if (item.Key == (int)BaseAwardControllor.AwardType.WhiteHorse)
					{
						var addString = item.Key.ToString() + "," + item.Value.ToString() + ";";
						awardResult += addString;
					}
				}
				if (awardResult != string.Empty)
				{
					awardResult = awardResult.Remove(awardResult.Length - 1, 1);
				}

				if (_FakeTest)
				{
					// This returns instead of continuing, so a fake test leaves the loop at the
					// first player without queuing anything.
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
