/*
 * Sets an eight-round limit before the base controller starts, then initialises the Shoot Force
 * scores on its GUI; at game over it reports the finished online game with two "0" values.
 */
using DRAVOVIA.Online.Game.UI.Nomal;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
	public class ShootForceOnlineGameController : Online_GameControllor
	{
		protected override void Start()
		{
			TeldaDor.GM.GJ.MaxRound = 8;
			base.Start();
			GUI.GetComponent<ShootForceOnlineGUIController>().InitScore();
		}

		protected override void OnGameOver()
		{
			base.OnGameOver();
			TeldaDor.GM.NM.OnlineNet.FinishOlineGame("0", "0");
		}
	}
}
