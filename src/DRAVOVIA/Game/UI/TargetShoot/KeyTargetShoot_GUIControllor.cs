/*
 * Handles each dart hit in the key-target mode. It decides whether the hit area is one of the game
 * controller's target areas, plays the matching effect and sends a hit code to the LED controller.
 * Then it shows the current player's target count on the player board and as the center score. A
 * player change and an undone round refresh the count the same way.
 */
using UnityEngine;
using DRAVOVIA.Game.TargetShoot;
using TeldaDor;
using static TeldaDor.GameJudge;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI.TargetShoot
{
	public class KeyTargetShoot_GUIControllor : TargetShoot_GUIConctrollor 
	{

		public override void OnBoardHit(int round, int gThrow, string key)
		{
			base.OnBoardHit(round, gThrow, key);
			bool isTarget = false;
			// Target areas are read from the game controller on every hit.
			DartsAreaNames[] names = GM.GJ.GameCtl.GetComponent<KeyTargetShoot_GameControllor>()._TargetArears;
			foreach(DartsAreaNames name in names)
			{
				if(GM.GJ.GetAreaName(key) == name)
				{
					isTarget = true;
					break;
				}
			}

			string code = key;
			if(!isTarget)
			{
				Effect.PlayOutEffect();
				// A non-target key stays "OUT@" only if it already was. Every other non-target key
				// is sent as "MISS@".
				if(code.Equals("OUT@"))
				{
					code = "OUT@";
				}
				else {
					code = "MISS@";
				}
			}
            else
            {
                Effect.ShowEffect(key);
            }

            // In the TARGET_T20 game, the double and both single twenty areas always send their
            // own key, even if the branch above replaced it.
            if (GM.DBM.gameInfo.game == GameInfo.Game.TARGET_T20)
            {
				if (GM.GJ.GetAreaName(key) == DartsAreaNames.DoubleTwenty ||
				GM.GJ.GetAreaName(key) == DartsAreaNames.SingleTwenty_1 ||
				GM.GJ.GetAreaName(key) == DartsAreaNames.SingleTwenty_2)
				{
					code = key;
				}
            }

            GM.LEDController.TargetHit(code, "00007D", "00CC7D", GM.GJ.CurrentPlayerIndex);

			// Counted after base.OnBoardHit, with the same sum that the game controller compares
			// with its target.
			int count = GM.GJ.GameCtl.GetComponent<KeyTargetShoot_GameControllor>().GetTargetCount();
			PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, count.ToString());
			ShowCenterScore(count);
		}

		public override void OnPlayerChange()
		{
			base.OnPlayerChange();
			// Runs after the base handler, and the count is read for the player who is now
			// current. ShowCenterScore does nothing when the center score is disabled.
			ShowCenterScore(GM.GJ.GameCtl.GetComponent<KeyTargetShoot_GameControllor>().GetTargetCount());
		}

		public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
		{
            base.OnRoundReverse(keys);
            int count = GM.GJ.GameCtl.GetComponent<KeyTargetShoot_GameControllor>().GetTargetCount();
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, count.ToString());
			ShowCenterScore(count);
		}
	}
}
