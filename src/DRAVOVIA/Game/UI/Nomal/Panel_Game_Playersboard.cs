/*
 * Builds and updates the in-game row of player items under _Grid. Init replaces mPlayerItems,
 * picks a grid width and a prefab layout from match mode or the player count, adds one
 * GamePlayerItem per player, highlights player 1 and asks the UIGrid to reposition. Refresh and
 * ActivePlayer take 1-based player numbers and use list position index-1, so Init must run before
 * them. Reset writes "0" to every item and highlights player 1 again.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game.UI;

namespace DRAVOVIA.Game.UI.Nomal
{
	/** 遊戲中玩家面板 */
	public class Panel_Game_Playersboard : BaseGamePlayerboard {
		public Panel_Game_Playersboard() {
		}

		public override void Reset() {
			// The loop runs 1..Count to match Refresh's 1-based numbering; with three items it
			// refreshes players 1, 2 and 3.
			for( int i=1; i<=mPlayerItems.Count; i++ ) {
				Refresh(i, "0");
			}
			ActivePlayer(1);
		}

		public override void Init() {
			// Only the list is replaced; children added to _Grid by an earlier Init are not
			// removed here.
			mPlayerItems = new List<GamePlayerItem>();
			if( TeldaDor.GM.GJ.IsMatchMod ) {
				UpdateGrid(_Width_Double);
				CreateDoublePlayer();
			} else {
				switch( TeldaDor.GM.GJ.PlayerCount ) {
				case 0:
					break;
				case 1:
					UpdateGrid(_Width_Single);
					CreateSinglePlayer();
					break;
				case 2:
					UpdateGrid(_Width_Double);
					CreateDoublePlayer();
					break;
				case 3:
					UpdateGrid(_Width_Three);
					CreateMorePlayer();
					break;
				// Four or more players share the four-player width, but CreateMorePlayer still
				// adds one item per player.
				default:
					UpdateGrid(_Width_Four);
					CreateMorePlayer();
					break;
				}
			}
			ActivePlayer(1);
			// repositionNow makes UIGrid lay out the new children on its next update.
			_Grid.GetComponent<UIGrid>().repositionNow = true;
		}

		public override void Refresh (int index, string info) {
			// An index of 0 or above the item count throws, since it maps outside the list.
			mPlayerItems[index-1].SetInfo(info);
		}

		public override void ActivePlayer (int index) {
			// Every item is switched off first, so afterwards only the chosen player is
			// highlighted.
			foreach( GamePlayerItem item in mPlayerItems ) {
				item.TurnPlayerState(false);
			}
			mPlayerItems[index-1].TurnPlayerState(true);
		}

		private void CreateSinglePlayer() {
			GamePlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Single).GetComponent<GamePlayerItem>();
			// The true flag goes only to player 1 in the single and double layouts;
			// CreateMorePlayer passes false for every player.
			item.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);
			mPlayerItems.Add(item);
		}

		private void CreateMatchModePlayers() {
			GamePlayerItem itemLeft = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
			itemLeft.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);

			GamePlayerItem itemRight = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
			itemRight.Init(2, TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy, false);

			mPlayerItems.Add(itemLeft);
			mPlayerItems.Add(itemRight);
		}

		private void CreateDoublePlayer() {
			GamePlayerItem itemLeft = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
			itemLeft.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);

			GamePlayerItem itemRight = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
			itemRight.Init(2, TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy, false);
			Log.i("player" + TeldaDor.GM.GJ.PlayerCount);

			mPlayerItems.Add(itemLeft);
			mPlayerItems.Add(itemRight);
		}

		private void CreateMorePlayer() {
			int playerCount = TeldaDor.GM.GJ.PlayerCount;

			// Player numbers start at 1 to match GetPlayer and the 1-based Refresh and
			// ActivePlayer.
			for( int i=1; i<=playerCount; i++ ) {
				GamePlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More).GetComponent<GamePlayerItem>();
				item.Init(i, TeldaDor.GM.GJ.GetPlayer(i).PlayerEntiy, false);
				mPlayerItems.Add(item);
			}
		}
	}
}
