/*
 * Drives a three-level game selection menu laid out side by side: picking a category on level 1
 * shows level 2 with only that category's game container, and picking a game there opens the
 * level-3 settings panel. The level-3 SettingPanel is fetched with GetComponent on each use. Its
 * background and panels are hidden whenever the category changes. Back clears the level-2 state
 * and returns to the home page.
 */
using UnityEngine;
using DRAVOVIA.NET;

namespace DRAVOVIA.Main.UI
{
    public class Panel_GameSelect_Horizontal : TeldaDor.OrientationPanel
    {
        public UIWidget _Menu_Level1;
        public UIWidget _Menu_Level2;
        public UIWidget _Menu_Level3;

        public GameObject[] _GamesContainners;

		public UILabel[] _Medleylabel;

		private void Start ()
		{
			// The key is looked up as language data. When the lookup returns the key itself the
			// three labels are left-aligned, otherwise centered. _Medleylabel must hold at least
			// three labels.
			string languageCode = TeldaDor.GM.DBM.CheckLanguageData ("LEG");

			if (!languageCode.Equals ("LEG")) {
				_Medleylabel [0].pivot = UIWidget.Pivot.Center;
				_Medleylabel [1].pivot = UIWidget.Pivot.Center;
				_Medleylabel [2].pivot = UIWidget.Pivot.Center;
			} else {
				_Medleylabel [0].pivot = UIWidget.Pivot.Left;
				_Medleylabel [1].pivot = UIWidget.Pivot.Left;
				_Medleylabel [2].pivot = UIWidget.Pivot.Left;
			}

			// Each label shows a digit followed by the looked-up string, for example "7" plus that
			// string on label 2.
			_Medleylabel [0].text = "3" + languageCode;
			_Medleylabel [1].text = "5" + languageCode;
			_Medleylabel [2].text = "7" + languageCode;
		}

		public void OnLevel1Selected (GameCatogryItem catogry)
		{
            // Changing category first clears the game highlights and closes the settings level, so
            // no game from the previous category stays selected.
            CancelAllLevelMenu2Item();
            _Menu_Level2.gameObject.SetActive(true);
            _Menu_Level3.GetComponent<SettingPanel>().DisShowBG();
            _Menu_Level3.gameObject.SetActive(false);

            // close all game container
            foreach (GameObject container in _GamesContainners)
            {
                NGUITools.SetActive(container, false);
            }

            // _CatogryNum is 1-based, so category 1 opens container index 0. A number outside 1 to
            // the array length throws.
            NGUITools.SetActive(_GamesContainners[catogry._CatogryNum - 1], true);
			_Menu_Level3.GetComponent<SettingPanel>().DisPanels();
        }

		public void DisBG()
		{
			_Menu_Level3.GetComponent<SettingPanel>().DisShowBG();	
		}

		public void ShowSettingMenu(GameItem item)
		{
            _Menu_Level3.gameObject.SetActive(true);
            // When CheckMedleySetting returns true, the settings level is shown without calling
            // Init.
            if (!_Menu_Level3.GetComponent<SettingPanel>().CheckMedleySetting())
            {
                _Menu_Level3.GetComponent<SettingPanel>().Init(item._GameId,false);
            }

        }

        #region Set

        public void CancelAllLevelMenu1Item(GameCatogryItem catogry)
        {
            // GetComponentsInChildren without includeInactive finds only active category items, so
            // inactive ones are not resized.
            foreach (GameCatogryItem item in _Menu_Level1.GetComponentsInChildren<GameCatogryItem>())
            {
               item.RefreshSize(catogry);
            }
        }

        public void CancelAllLevelMenu2Item()
        {
            foreach (GameItem item in _Menu_Level2.GetComponentsInChildren<GameItem>())
            {
                item.SetActiv(false);
            }
        }

        public void CancelAllLevelMenu3Item()
        {
            foreach (SettingPanel item in _Menu_Level3.GetComponentsInChildren<SettingPanel>())
            {
                item.gameObject.SetActive(false);
            }
        }

        public void ClearMenu2Item()
        {
            foreach (UIScrollView view in _Menu_Level2.GetComponentsInChildren<UIScrollView>())
            {
                view.gameObject.SetActive(false);
            }
        }

        public void Back()
        {
            CancelAllLevelMenu2Item();
            ClearMenu2Item();
            TeldaDor.GM.PM.GoPage<Panel_Home>(null);
            TeldaDor.GM.LEDController.RainbowColorChange();
        }

        #endregion
        public override void ShowUp()
        {
            base.ShowUp();
            Refresh();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Refresh()
        {
            base.Refresh();
        }

    }
}
