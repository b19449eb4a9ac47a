/*
 * A player slot that shows a name and portrait and dims itself when its player is not active.
 */
using UnityEngine;
using DRAVOVIA.Game.UI;
using TeldaDor;

namespace DRAVOVIA.Game.UI {
	public class TicTacToePlayerItem : GamePlayerItem  {

		public GameObject[] TicTacToeMask;

		public override  void Init (int index,PlayerEntity info, bool self = false)
		{
			mIndex = index;
			
			_Name.text = info.nickname;

			// The portrait comes from imagePass when it is set. Otherwise, outside fake tests, a
			// default portrait is used, indexed by the slot index in animal games or by
			// entryPlayerId in other games.
			if (!string.IsNullOrEmpty(info.imagePass))
			{

				_Portrait.LoadPic(info.imagePass);
			}
			else
			if (!GM.GJ.GameCtl._FakeTest)
			{
				

				int playerIndex = index;
				
				if (!GM.GJ.AnimalGame)
				{
					
					playerIndex = info.entryPlayerId;                             
				}
				
				_Portrait.LoadPic(_DefaultPortraits[playerIndex]);
			}
		}

		public override void TurnPlayerState (bool active)
		{
			base.TurnPlayerState (active);

			// The masks show while the player is inactive, and the name turns gray.
			foreach (GameObject item in TicTacToeMask) {
				item.gameObject.SetActive(!active);
			}

			if (active) {
				_Name.color = Color.white;
			}
			else {
				_Name.color = Color.gray;
			}
		}

    }
}
