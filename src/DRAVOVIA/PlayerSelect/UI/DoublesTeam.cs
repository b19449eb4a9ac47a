/*
 * Splits doubles entries into team A and team B: players go to team A until it holds two, then to
 * team B. Both lists are mirrored onto two pairs of SelectedDoublesPlayerWindow slots. The team
 * lists are created in Start, so the add, insert, remove and refresh calls rely on Start having
 * run. CreateEntryTeamList joins the teams into one list, team A first, and keeps it as
 * EntryTeamList. Every add, insert or remove also sends an LED tap for that team's index when the
 * player list page is in doubles mode.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA.PlayerSelect.UI;

namespace DRAVOVIA.PlayerSelect.UI
{
	/// <summary>
	/// Double team.
	/// </summary>
	public class DoublesTeam : MonoBehaviour {
		
		public SelectedDoublesPlayerWindow[] _TeamAPlayerWindow;

		public SelectedDoublesPlayerWindow[] _TeamBPlayerWindow;

		/// <summary>
		/// チームAでエントリしたプレイヤー
		/// </summary>
		List<PlayerEntity> EntryTeamAPlayerList;
		/// <summary>
		/// チームBでエントリしたプレイヤー
		/// </summary>
		List<PlayerEntity> EntryTeamBPlayerList;
		
		
		List<PlayerEntity> mEntryTeamList;
		public List<PlayerEntity> EntryTeamList
		{
			get{  return mEntryTeamList; }
			set{ mEntryTeamList = value; }
		}
		// Use this for initialization
		void Start () {
			mEntryTeamList = new List<PlayerEntity>();
			EntryTeamAPlayerList = new List<PlayerEntity>();
			EntryTeamBPlayerList = new List<PlayerEntity>();
		}


		public void UpdatePlayerBase(bool handicap){
			foreach(SelectedDoublesPlayerWindow window in _TeamAPlayerWindow)
			{
				window.BGColorChange(handicap);
			}
			
			foreach(SelectedDoublesPlayerWindow window in _TeamBPlayerWindow)
			{
				window.BGColorChange(handicap);
			}
		}

		/// <summary>
		/// Updates all window.
		/// </summary>
		public void UpdateAllTeamWindow(){
			
			// Both window arrays are read at indexes 0 and 1, so each needs at least two entries.
			// A slot beyond its team's count is cleared.
			for (var i = 0; i < 2; i++) {
				SelectedDoublesPlayerWindow window = _TeamAPlayerWindow [i];
				if (i < EntryTeamAPlayerList.Count) {
					window.EntryPlayer(EntryTeamAPlayerList [i],i);
				} else {
					window.CancelPlayer ();
				}

				window = _TeamBPlayerWindow [i];

				if (i < EntryTeamBPlayerList.Count) {
					window.EntryPlayer(EntryTeamBPlayerList [i],i);
				} else {
					window.CancelPlayer ();
				}
			}
		}
		
		public void AddTeamPlayer(PlayerEntity item){
			
			if(EntryTeamAPlayerList.Count < 2)
			{
				EntryTeamAPlayerList.Add(item);
					PlayLEDAction(0);
				
			}
			else
			{
				
				EntryTeamBPlayerList.Add(item);
					PlayLEDAction(1);
			}
		}

		/// <summary>
		/// Inserts the team player. Can select team A and B.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="index">Index.</param>
		public void InsertTeamPlayer(PlayerEntity item, int index){

			// An index of 2 or 3 drops by two, so 3 becomes 1 within a team's list. The team
			// itself is still chosen by whether team A is full, not by the index.
			if (index >= 2) {
				index-=2;
			}

			if(EntryTeamAPlayerList.Count < 2)
			{
				EntryTeamAPlayerList.Insert(index,item);
				PlayLEDAction(0);
			}
			else
			{
				
				EntryTeamBPlayerList.Insert(index,item);
				PlayLEDAction(1);
			}
			
			
		}
		
		public void RemoveTeamPlayer(PlayerEntity item){

			// A player not in team A is removed from team B. List.Remove returns false for a
			// player in neither team.
			if (EntryTeamAPlayerList.Contains(item)) {
				EntryTeamAPlayerList.Remove(item);
				PlayLEDAction(0);
			} else {
				EntryTeamBPlayerList.Remove(item);
				PlayLEDAction(1);
			}
		}

		/// <summary>
		/// チームA、Bに分かれたプレイヤーリストを1つのリストにして返す
		/// </summary>
		/// <returns>The entry team list.</returns>
		public List<PlayerEntity> CreateEntryTeamList() {
			mEntryTeamList = new List<PlayerEntity>();
			
			if (EntryTeamAPlayerList.Count >= 1) {
				foreach (PlayerEntity entiy in EntryTeamAPlayerList) {
					mEntryTeamList.Add (entiy);
				}
			}

			if (EntryTeamBPlayerList.Count >= 1) {
				foreach (PlayerEntity entiy in EntryTeamBPlayerList) {
					mEntryTeamList.Add (entiy);
				}
			}

			return mEntryTeamList;
		}

		private void PlayLEDAction(int index) {

			if (GM.PM.GetPage<PlayerListContainer>().IsDoubles) {
				GM.LEDController.TapPlayerSelect(index);
			}
		}

	}
}
