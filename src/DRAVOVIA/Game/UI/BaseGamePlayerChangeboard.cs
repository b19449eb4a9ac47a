/*
 * Abstract panel shown for a player change: set up once by Init, shown for a given player by
 * ShowUp and hidden by CloseDown.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
	public abstract class BaseGamePlayerChangeboard : MonoBehaviour 
	{
		public abstract void Init();

		public abstract void ShowUp(GBPlayer player);

		public abstract void CloseDown();
	}
}
