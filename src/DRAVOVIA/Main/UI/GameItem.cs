/*
 * Represents one selectable game entry. A click tells the game-select page to clear other menu
 * items, optionally record this item for the settings menu, and ready the game, then shows this
 * item's mask. For asset-bundle games, CheckState runs at Start and derives a purchase state from
 * a saved PlayerPrefsX flag and a file check, then shows the coin icon, the download button, or
 * neither.
 */
using UnityEngine;
namespace DRAVOVIA.Main.UI
{
    public class GameItem : MonoBehaviour
    {
        public int _GameId;
        public bool _ShowSettingPanel;
        public GameObject _Mask;
        public bool _IsAssetbundleType;
        public GameObject _BtnDownload;
        public UISprite _Progress;
        public UISprite _CoinIcon;

        /// <summary>
        /// Ordered by progress: Bought needs the saved purchase flag, and Downloaded also needs the
        /// bundle file to be present.
        /// </summary>
        public enum State
        {
            Nomal = 0,
            Bought = 1,//Purchase
            Downloaded = 2//Downloaded
        }

        State mCurrentState;

        void Start()
        {
            CheckState();
        }

        public void JumpGameItem()
        {
            OnClick();
        }

        void OnClick()
        {
            TeldaDor.GM.PM.GetPage<Panel_GameSelect>().CancelAllLevelMenu2Item();
            TeldaDor.GM.PM.GetPage<Panel_GameSelect>()._PlayerSelectMask.SetActive(false);

            if (_ShowSettingPanel) {
                TeldaDor.GM.PM.GetPage<Panel_GameSelect>().SetSettingMenuId(GetComponent<GameItem>());
            }
            TeldaDor.GM.PM.GetPage<Panel_GameSelect>().ReadyGame(this);

            SetActiv(true);

            // When the game is an asset bundle and no user is logged in, the player-select mask
            // hidden above is shown again.
            if (_IsAssetbundleType && TeldaDor.GM.DBM.Logined == false) {
                TeldaDor.GM.PM.GetPage<Panel_GameSelect>()._PlayerSelectMask.SetActive(true);
            }
        }

        public void SetActiv(bool v)
        {
            NGUITools.SetActive(_Mask, v);
        }

        public void CheckState()
        {
            // Items that are not asset bundles skip all of this, so their state and widget
            // visibility stay as set in the scene.
            if (_IsAssetbundleType) {
                _BtnDownload.SetActive(false);
                _Progress.gameObject.SetActive(false);
                _CoinIcon.gameObject.SetActive(false);

                mCurrentState = State.Nomal;

                if (PlayerPrefsX.GetBool("Assetbundle_" + _GameId.ToString(), false))
                {
                    mCurrentState = State.Bought;
                    if (TeldaDor.GM.DBM.CheckFileExist(_GameId, ".assetBundle"))
                    {
                        mCurrentState = State.Downloaded;
                    }
                    else
                    {
                        _BtnDownload.SetActive(true);
                    }
                }
                else
                {
                    _CoinIcon.gameObject.SetActive(true);
                }
            }
        }
    }
}
