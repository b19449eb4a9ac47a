/*
 * Singleton grid that builds the selected-player slots from a prefab and fans updates out to them.
 * It holds four slots 220 wide, or two slots 320 wide in match mode. UpdateAllWindow fills the
 * first slots from a player list and empties the rest, and UpdatePlayerBase passes the handicap
 * look to every slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class SelectedPlayerWindowGrid : MonoSingleton<SelectedPlayerWindowGrid>
	{
		UIGrid mGrid;

		public GameObject playerWindowPrefab;
		private int mMaxPlayer = 4;

		public List<int> EntryUserIdList;
		public List<PlayerEntity> EntryUserList = new List<PlayerEntity>();

		public override void OnInitialize()
		{
			mGrid = GetComponent<UIGrid>();

			int cellWidth = 220;
			if ( GM.GJ.IsMatchMod)
			{
				// マッチモードの時はデフォルトから上書き
				mMaxPlayer = 2;
				cellWidth = 320;
			}

			// The children are added in order, so each SelectedPlayerWindow later takes its grid
			// position as its slot number.
			for (int i = 0; i < mMaxPlayer; i++)
			{
				NGUITools.AddChild(this.gameObject, playerWindowPrefab);
			}

			mGrid.cellWidth = cellWidth;
			mGrid.Reposition();
		}

		/// <summary>
		/// Updates the window.
		/// </summary>
		/// <param name="entryPlayerList">Entry player list.</param>
		public void UpdateAllWindow(List<PlayerEntity> entryPlayerList)
		{
			// Windows are read by child position, so this relies on the mMaxPlayer children built
			// in OnInitialize.
			for (int i = 0; i < mMaxPlayer; i++)
			{
				GameObject playerWindowObj = mGrid.GetChild(i).gameObject;
				SelectedPlayerWindow playerWindow = playerWindowObj.GetComponent<SelectedPlayerWindow>();
				if (i < entryPlayerList.Count)
				{
					playerWindow.EntryPlayer( entryPlayerList[i] );
				}
				else
				{
					playerWindow.CancelPlayer();
				}
			}

			if (!GM.PM.GetPage<PlayerListContainer>().IsDoubles)
			{
				// Only in singles do the LEDs get the last filled index: three players send 2, and
				// an empty list sends -1.
				GM.LEDController.TapPlayerSelect(entryPlayerList.Count - 1);
			}
		}
		
		public void UpdatePlayerBase(bool handicap){
			for (int i = 0; i < mMaxPlayer; i++)
			{
				GameObject playerWindowObj = mGrid.GetChild(i).gameObject;
				SelectedPlayerWindow playerWindow = playerWindowObj.GetComponent<SelectedPlayerWindow>();
				playerWindow.BGColorChange(handicap);
			}
		}
	}
}
