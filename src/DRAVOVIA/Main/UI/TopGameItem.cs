/*
 * Sets the download button, progress bar and coin icon of a top-page game button. Only asset
 * bundle items are touched. A stored purchase flag and the presence of the bundle file decide the
 * state.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
    public class TopGameItem : MonoBehaviour
    {
        public int _GameId;
        public bool _IsAssetbundleType = false;
        public GameObject _BtnDownload;
        public UISprite _Progress;
        public UISprite _CoinIcon;
        public enum State
        {
            Nomal,
            Bought,
            Downloaded,
        }
        /// <summary>
        /// Stays at its default, Nomal, for items that are not the asset bundle type.
        /// </summary>
        State mCurrentState;

        void Start()
        {
            CheckState();
        }


        public void CheckState()
        {
            if (_IsAssetbundleType)
            {
                // All three indicators are hidden first; at most one is turned back on below.
                _BtnDownload.SetActive(false);
                _Progress.gameObject.SetActive(false);
                _CoinIcon.gameObject.SetActive(false);

                mCurrentState = State.Nomal;
                // The purchase flag key includes the id, for example "Assetbundle_12" for game 12.
                // Bought without the file shows the download button. Not bought shows the coin
                // icon.
                if (PlayerPrefsX.GetBool("Assetbundle_" + _GameId.ToString(), false))
                {
                    mCurrentState = State.Bought;
                    if (GM.DBM.CheckFileExist(_GameId, ".assetBundle"))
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
