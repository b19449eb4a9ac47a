/*
 * Abstract round banner: Init prepares it, ShowUp displays a round number with a final-round flag,
 * and CloseDown hides it.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
	public abstract class BaseGameRoundChangeboard : MonoBehaviour 
	{
		public abstract void Init();

		public abstract void ShowUp(int round, bool finalRound);

		public abstract void CloseDown();
	}
}
