/*
 * Runs a vertical game selection flow in which three menu levels slide between an in position and
 * an out position with iTween. mCurrentMenuIndex records the visible level: OnLevel1Selected sets
 * it to 2, ShowSettingMenu sets it to 3, and Back steps one level back and lowers it. _Scv_Menu2
 * is captured when a category is chosen and reused when returning from level 3, so a category must
 * have been selected before the settings level is shown. ShowUp resets to level 1 and slides level
 * 1 in after the frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor.NGUI;

namespace DRAVOVIA.Main.UI
{
    public class Panel_GameSelect_Verical : TeldaDor.OrientationPanel
    {
        public UIWidget _Menu_Level1;
        public UIWidget _Menu_Level2;
        public UIWidget _Menu_Level3;

        UIScrollView _Scv_Menu2;
        /// <summary>
        /// Visible menu depth. Back picks a branch from it, then lowers it by one.
        /// </summary>
        private int mCurrentMenuIndex = 1;

        public GameObject[] _GamesContainners;

        public Transform _In_Position;
        public Transform _Left_Out_Position;

        public TeldaDor.NGUI.StateButton _BtnSelectPlayer;
        public GameObject _SelectPlayerAnimation;
        public GameObject _OptionSelectButton;
        private bool mActiveOptionSelectButton;


        void Start()
        {

        }

        public void OnLevel1Selected(GameCatogryItem catogry)
        {
            mCurrentMenuIndex = 2;
            // close all game container
            foreach (GameObject obj in _GamesContainners) {
                NGUITools.SetActive(obj, false);
            }
            // active game container which selected from menu level 1
            _Scv_Menu2 = _GamesContainners[catogry._CatogryNum - 1].GetComponent<UIScrollView>();
            NGUITools.SetActive(_GamesContainners[catogry._CatogryNum - 1], true);
            iTween.MoveTo(_Menu_Level1.gameObject, _Left_Out_Position.position, 1f);
            iTween.MoveTo(_Menu_Level2.gameObject, _In_Position.position, 1f);
            _Scv_Menu2.MoveToTop();
        }

        public void ShowSettingMenu(GameItem item)
        {
            ShowOptionSelectButton(item._GameId);
            iTween.MoveTo(_Menu_Level2.gameObject, _Left_Out_Position.position, 1f);
            iTween.MoveTo(_Menu_Level3.gameObject, _In_Position.position, 1f);
            mCurrentMenuIndex = 3;
        }

        #region Set

        public void CancelAllLevelMenu1Item()
        {
            foreach (StateButton button in _Menu_Level1.GetComponentsInChildren<StateButton>())
            {
                button.SetState(StateButton.State.Normal);
            }
        }

        public void CancelAllLevelMenu2Item()
        {
            foreach (GameItem item in _Menu_Level2.GetComponentsInChildren<GameItem>())
            {
                item.SetActiv(false);
            }
        }

        public void Back()
        {
            // Menus leaving the screen move to the out position (rightPoint) and returning menus
            // move to the in position (leftPoint), over 0.7 seconds.
            Vector3 rightPoint = _Left_Out_Position.position;
            Vector3 leftPoint = _In_Position.position;
            float val = 0.7f;

            DisActiveOptionSelectButton();

            // A nonzero MedleyOption preference makes this call only hide the option button and
            // reset the preference. No menu moves and the index stays the same, so the next Back
            // performs the actual step.
            if (PlayerPrefs.GetInt("MedleyOption", 0) != 0)
            {
                PlayerPrefs.SetInt("MedleyOption", 0);
                return;
            }

            switch (mCurrentMenuIndex)
            {
                case 2:
                    iTween.MoveTo(_Menu_Level2.gameObject, rightPoint, val);
                    iTween.MoveTo(_Menu_Level1.gameObject, leftPoint, val);
                    CancelAllLevelMenu2Item();
                    CancelAllLevelMenu1Item();
                    break;

                case 3:
                    iTween.MoveTo(_Menu_Level3.gameObject, rightPoint, val);
                    iTween.MoveTo(_Menu_Level2.gameObject, leftPoint, val);
                    CancelAllLevelMenu2Item();
                    _Scv_Menu2.MoveToTop();
                    break;

                // Any index other than 2 or 3 stops running tweens, snaps levels 1 and 2 to their
                // rest positions at once and opens the home page.
                case 1:
                default:
                    iTween.Stop(_Menu_Level1.gameObject);
                    iTween.Stop(_Menu_Level2.gameObject);
                    _Menu_Level2.transform.position = rightPoint;
                    _Menu_Level1.transform.position = leftPoint;
                    TeldaDor.GM.PM.GoPage<Panel_Home>(null);
                    break;
            }
            // This runs after every branch, so 3 becomes 2 and the next Back slides level 2 out.
            // Leaving from level 1 leaves the index at 0 until ShowUp sets it back to 1.
            mCurrentMenuIndex -= 1; //here we need to adjust index

            // Every Back disables the player-select button and its animation again; ReadyGame
            // turns them back on.
            _BtnSelectPlayer.SetState(StateButton.State.Disabled);
            _SelectPlayerAnimation.SetActive(false);
        }

        public void ReadyGame()
        {
            _BtnSelectPlayer.SetState(StateButton.State.Acive);
            _SelectPlayerAnimation.SetActive(true);
        }
        #endregion

        public override void ShowUp()
        {
            base.ShowUp();
            DisActiveOptionSelectButton();
            mCurrentMenuIndex = 1;

            CancelAllLevelMenu2Item();

            _BtnSelectPlayer.SetState(StateButton.State.Disabled);
            _SelectPlayerAnimation.SetActive(false);

            StartCoroutine(IEShowUp());

        }

        IEnumerator IEShowUp()
        {
            // The moves run only after the current frame has finished. Levels 2 and 3 jump
            // off-screen while level 1 animates in.
            yield return new WaitForEndOfFrame();
            iTween.MoveTo(_Menu_Level1.gameObject, _In_Position.position, 0.7f);
            _Menu_Level2.transform.position = _Left_Out_Position.position;
            _Menu_Level3.transform.position = _Left_Out_Position.position;
        }

        public void ShowOptionSelectButton(int id)
        {
            // Game ids 43 to 45 inclusive show the option button; any other id hides it.
            if(id <= 45 && id >= 43)
            {
                mActiveOptionSelectButton = true;
                _OptionSelectButton.SetActive(true);
            }
            else
            {
                _OptionSelectButton.SetActive(false);
            }
        }

        public void DisActiveOptionSelectButton()
        {
            // The button is hidden on both paths, and the flag is cleared when set.
            if(mActiveOptionSelectButton)
            {
                _OptionSelectButton.SetActive(false);
                mActiveOptionSelectButton = false;
            }
            _OptionSelectButton.SetActive(false);

        }
    }
}
