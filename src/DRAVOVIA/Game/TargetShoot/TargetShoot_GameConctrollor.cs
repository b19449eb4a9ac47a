/*
 * Shared state for target-shooting modes: the goal count mTarget, the running and peak combo
 * counters, and the AllClear flag that subclasses set when the goal is met. Start and restart both
 * clear that state before the base handlers run.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;


namespace DRAVOVIA.Game.TargetShoot
{
	public class TargetShoot_GameConctrollor : BaseGameControllor 
	{
		/// <summary>
		/// Goal compared with &gt;= by the subclasses. With the default, the fifth counted hit or
		/// award ends the game.
		/// </summary>
		protected int mTarget = 5;
		protected int mCurrentComboCount;
		protected int mMaxComboCount;

		private bool mAllClear;
		public bool AllClear 
		{ 
			get { return mAllClear; }
			set { mAllClear = value; }
		}

		protected override void OnGameStart ()
		{
			AllClear = false;
			// Reset before base.OnGameStart, so the base handler already sees zeroed counters and
			// AllClear false.
			mCurrentComboCount = mMaxComboCount = 0;
			base.OnGameStart ();
		}
		protected override void OnGameRestart ()
		{
			AllClear = false;
			mCurrentComboCount = mMaxComboCount = 0;
			base.OnGameRestart ();
		}
	}
}
