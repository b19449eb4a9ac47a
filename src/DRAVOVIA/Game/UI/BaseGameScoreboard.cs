/*
 * Abstract score panel that subclasses refresh per round and player. It also shares mMaxRound and
 * a record limit of 8 with them.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
	public abstract class BaseGameScoreboard : MonoBehaviour 
	{	
		protected int mMaxRound;
        protected const int MAX_RECORD = 8;
		public abstract void Init();

		public abstract void Refresh(int round, GBPlayer player);

        public abstract void Reset();
	}
}
