/*
 * On start it plays the game-start sound and the online-start LED effect, then six seconds later
 * adds the effect prefab as a child of the panel.
 */
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
	public class Panel_Online_GameOn : TeldaDor.AirPanel
	{
		public GameObject _Pre_GameOnEffect;

		// Use this for initialization
		void Start()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START, true);
			TeldaDor.GM.LEDController.OnlineGameStart();
			Invoke("SpawnGameOn", 6f);
		}

		void SpawnGameOn()
		{
			NGUITools.AddChild(gameObject, _Pre_GameOnEffect);
		}
	}
}
