/*
 * Ends the game as soon as the current player's hits on the configured board areas reach mTarget.
 * The count is checked after every board hit rather than at the end of a turn.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.TargetShoot
{
	public class KeyTargetShoot_GameControllor : TargetShoot_GameConctrollor 
	{
		/// <summary>
		/// Areas counted as targets. An area listed twice is counted twice.
		/// </summary>
		public DartsAreaNames[] _TargetArears;

		public int GetTargetCount()
		{
			int count = 0;
			foreach(DartsAreaNames name in _TargetArears)
			{
				// Sums the current player's key count for each area. It is always the current
				// player, never a player passed in.
				count += GM.GJ.CurrentPlayer.GetKeyCount(name);
			}
			return count;
		}

		protected override void OnBoardHit(int round, int gThrow, string key)
		{
			base.OnBoardHit(round, gThrow, key);
			// Checked after base.OnBoardHit, so the hit is already recorded. The >= means the
			// check can also fire again on a later hit.
			if(GetTargetCount() >= mTarget)
			{
				AllClear = true;
				GM.GJ.OverGame();
			}
		}
	}
}
