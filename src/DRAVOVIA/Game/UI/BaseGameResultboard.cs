/*
 * Abstract result panel with a score grid, a player grid and a follow-up dialog. Subclasses build
 * the entries in Refresh from the prefabs and set each grid's cell width from the per-player-count
 * widths. Clean closes the dialog and removes every entry from both grids.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.UI
{
    public abstract class BaseGameResultboard : AirPanel
    {

        public UITexture _Bg;
        /// <summary>
        /// Background textures, which subclasses can choose between for _Bg.
        /// </summary>
        public Texture[] _Bgs;

        public UILabel _Title;

        #region Score Contents
        public GameObject _Pre_ScoreContainer;
        public UIGrid _Score_Grid;
        #endregion

        #region Player Contents
        public UIGrid _Playr_Grid;
        public GameObject _Pre_Player_Single;
        public GameObject _Pre_Player_Double_Left;
        public GameObject _Pre_Player_Double_Right;
        public GameObject _Pre_Player_3More;
        #endregion

        #region Over Dialog
        public AirPanel _NextDialog;
        #endregion

        /// <summary>
        /// Cell widths for one, two, three and four or more players, one set for each grid.
        /// </summary>
        public int _Width_Single_Score = 600;
        public int _Width_Double_Score = 600;
        public int _Width_Three_Score = 380;
        public int _Width_Four_Score = 280;

        public int _Width_Single_Player = 600;
        public int _Width_Double_Player = 600;
        public int _Width_Three_Player = 380;
        public int _Width_Four_Player = 280;

        public abstract void Init();
        public abstract void Refresh();

        protected void UpdatePlayerGrid(int width)
        {
            _Playr_Grid.cellWidth = width;
        }

        protected void UpdateScoreGrid(int width)
        {
            _Score_Grid.cellWidth = width;
        }

        public void ShowNextDialog()
        {
            _NextDialog.Open();
        }

        public void CloseNextDialog()
        {
            _NextDialog.Close();
        }

        public void Clean()
        {
            CloseNextDialog();
            // Unity destroys objects at the end of the frame, so the old entries still exist until
            // then.
            foreach (Transform trans in _Score_Grid.GetChildList())
            {
                Destroy(trans.gameObject);
            }
            foreach (Transform trans in _Playr_Grid.GetChildList())
            {
                Destroy(trans.gameObject);
            }
        }
    }
}
