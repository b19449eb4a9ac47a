/*
 * Counts the current player's awards of the chosen types and ends the game once that count reaches
 * mTarget. OnTurnFinish checks the finished round's keys for an award and grows or resets a run of
 * award turns (mCurrentComboCount), keeping its peak in mMaxComboCount. OnRoundReverse undoes that
 * step when a round is taken back. OnGameOver copies the peak onto the current player.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.TargetShoot
{
	public class AwardTargetShoot_GameControllor : TargetShoot_GameConctrollor 
	{

		/// <summary>
		/// Award types summed by GetAwardTargetCount. An empty array gives 0, so the target is then
		/// reached only if mTarget is 0 or less.
		/// </summary>
		public BaseAwardControllor.AwardType[] _TargetAwards;
	

		public int GetAwardTargetCount()
		{
			// Same count, for GM.GJ.CurrentPlayerIndex.
			return GetAwardTargetCount(GM.GJ.CurrentPlayerIndex);
		}

		/// <summary>
		/// Sums the given player's awards of every type in _TargetAwards.
		/// </summary>
		public int GetAwardTargetCount(int player)
		{
			int count = 0;
            foreach (var type in _TargetAwards)
            {
                count += GUI.Award.GetAwardCount(player, type);
            }
			return count;
		}

		protected override void OnTurnFinish()
		{
			base.OnTurnFinish();

			bool isPlayAward = false;
            // This asks the TargetShootingAwardControllor component, while OnRoundReverse asks
            // GUI.Award. The out flag decides whether this turn extends the combo.
            GUI.GetAward<TargetShootingAwardControllor>().CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out isPlayAward);

			if (isPlayAward)
			{
				// Example: award, award, no award gives current 1 then 2 (max 2), then current 0
				// with max still 2.
				mCurrentComboCount ++;
				if(mCurrentComboCount > mMaxComboCount)
				{
					mMaxComboCount = mCurrentComboCount;
				}
			}
			else
			{
				if(mCurrentComboCount > mMaxComboCount)
				{
					mMaxComboCount = mCurrentComboCount;
				}
				mCurrentComboCount = 0;
			}

			// Runs after the combo update, so the combo for the final turn is already counted.
			// AllClear is set before OverGame, so anything OverGame triggers reads it as true.
			if(GetAwardTargetCount() >= mTarget)
			{
				AllClear = true;
				GM.GJ.OverGame();
			}
		}

		protected override void OnRoundReverse(System.Collections.Generic.List<string> keys)
		{
			base.OnRoundReverse(keys);
			bool isPlayAward = false;
            GUI.Award.CheckAward(keys, out isPlayAward);
			if (isPlayAward)
			{
				// If the undone turn pushed the combo to its peak, the peak drops with it. For
				// example, current 3 and max 3 become 2 and 2.
				if(mCurrentComboCount >= mMaxComboCount)
				{
					mMaxComboCount --;
				}
				mCurrentComboCount --;
			}

			// Clamps the combo at 0 when the undone round was not part of a run. Otherwise it
			// keeps max at least as large as current.
			if(mCurrentComboCount < 0)
			{
				mCurrentComboCount = 0;
			}
			else if(mCurrentComboCount >= mMaxComboCount)
			{
				mMaxComboCount = mCurrentComboCount;
			}
		}

		protected override void OnGameOver ()
		{
			base.OnGameOver ();
			// Stores the peak, so it must come after the last OnTurnFinish or OnRoundReverse of
			// the game.
			GM.GJ.CurrentPlayer.MaxAwardCombo = mMaxComboCount;
		}
	}
}
