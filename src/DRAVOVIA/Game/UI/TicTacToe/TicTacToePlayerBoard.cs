/*
 * Runs a two-player board. Init fills the item list from the GamePlayerItem components already on
 * the left and right objects, binds them to players 1 and 2, and highlights player 1. The indices
 * passed to Refresh and ActivePlayer are 1-based.
 */
using UnityEngine;
using DRAVOVIA.Game.UI;
using TeldaDor;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI.TicTacToe {
    public class TicTacToePlayerBoard : BaseGamePlayerboard {


		public override void Reset ()
		{
			for (int i = 1; i <= mPlayerItems.Count; i++) {

				Refresh(i,"0");
			}
			
			ActivePlayer(1);
			
		}
		
		public override void Init ()
		{
			// 初始化
			mPlayerItems = new List<GamePlayerItem>();
			
			GetDoublePlayer();
			
			ActivePlayer(1);
			
			_Grid.GetComponent<UIGrid>().repositionNow = true;
		}
		
		/// <summary>
		/// Every item is turned off first, so only the given one ends up active.
		/// </summary>
		public override void ActivePlayer (int index)
		{
			foreach (GamePlayerItem item in mPlayerItems) {
				item.TurnPlayerState(false);
			}
			mPlayerItems[index-1].TurnPlayerState(true);
		}
		public override void Refresh (int index, string info)
		{
		
		mPlayerItems[index-1].SetInfo(info);

		}
		
		void GetDoublePlayer ()
		{
			// Only the left item is initialised with self set to true.
			GamePlayerItem leftPlayerItem = _Pre_Player_Double_Left.GetComponent<GamePlayerItem>();
			
		    leftPlayerItem.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);
			
			GamePlayerItem rightPlayerItem = _Pre_Player_Double_Right.GetComponent<GamePlayerItem>();
			
			rightPlayerItem.Init(2, GM.GJ.GetPlayer(2).PlayerEntiy);
			
			mPlayerItems.Add (leftPlayerItem);
			mPlayerItems.Add (rightPlayerItem);
		}
	}
}
