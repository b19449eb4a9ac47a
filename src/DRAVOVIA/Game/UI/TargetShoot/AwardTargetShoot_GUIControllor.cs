/*
 * Keeps the player board in step with the award count kept by the game controller. After the base
 * UI handling for a player change, a finished turn or an undone round, it writes the current
 * player's count as text. On a finished turn it also refreshes the score board.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.TargetShoot;
using DRAVOVIA.Game.UI;

namespace DRAVOVIA.Game.UI.TargetShoot
{
	public class AwardTargetShoot_GUIControllor : TargetShoot_GUIConctrollor 
	{
        private AwardTargetShoot_GameControllor mAwardTargetShoot_GameControllor;

		public AwardTargetShoot_GameControllor GameCtl
		{
			get
			{
				if(mAwardTargetShoot_GameControllor == null)
				{
					// Looked up once on GM.GJ.GameCtl and cached. It stays null if that object has
					// no AwardTargetShoot_GameControllor.
					mAwardTargetShoot_GameControllor = GM.GJ.GameCtl.GetComponent<AwardTargetShoot_GameControllor>();	
				}
				return mAwardTargetShoot_GameControllor;
			}
		}

		public override void OnPlayerChange()
		{
			base.OnPlayerChange();

			int count = GameCtl.GetAwardTargetCount();
			PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, count.ToString());
		}

		public override void OnTurnFinish()
		{
			base.OnTurnFinish();

			int count = GameCtl.GetAwardTargetCount();
			PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, count.ToString());
            // Only a finished turn refreshes the score board, with the current round and player.
            ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);
		}

		public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
		{
			base.OnRoundReverse(keys);
			int count = GameCtl.GetAwardTargetCount();
			PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, count.ToString());
		}
	}
}
