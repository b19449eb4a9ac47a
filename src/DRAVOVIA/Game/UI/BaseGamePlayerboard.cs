/*
 * Abstract player panel. Subclasses lay out entries from one of the prefabs, chosen by player
 * count (one, two left and right, three or more), and set the grid cell width to the matching
 * width field. They update an entry by index and highlight the active one.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;

namespace DRAVOVIA.Game.UI
{
	public abstract class BaseGamePlayerboard : MonoBehaviour 
	{
        /// <summary>
        /// Entries created by subclasses, presumably indexed like the player index passed to
        /// Refresh and ActivePlayer.
        /// </summary>
        protected List<GamePlayerItem> mPlayerItems = new List<GamePlayerItem>();

		public GameObject _Pre_Player_Single;
		public GameObject _Pre_Player_Double_Left;
        public GameObject _Pre_Player_Double_Right;
        public GameObject _Pre_Player_3More;

        public GameObject _Grid;

		/// <summary>
		/// Grid cell widths for one to four or more players, passed to UpdateGrid by subclasses.
		/// </summary>
		public int _Width_Single = 600;
		public int _Width_Double = 600;
		public int _Width_Three = 380;
		public int _Width_Four = 280;

        public abstract void Init ();

        public abstract void Refresh (int index, string info);

        public abstract void ActivePlayer (int index)
        ;
        public abstract void Reset();

        protected void UpdateGrid(int width) 
		{
			// Requires a UIGrid on _Grid, or this throws.
			_Grid.GetComponent<UIGrid>().cellWidth = width;
		}
	}
}
