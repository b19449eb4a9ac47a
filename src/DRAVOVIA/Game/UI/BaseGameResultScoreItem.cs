/*
 * Abstract result entry that subclasses fill from one GBPlayer in Init.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
	public abstract class BaseGameResultScoreItem : MonoBehaviour 
	{	
		private void Start()
		{
		}
		public abstract void Init(GBPlayer player);
	}
}
