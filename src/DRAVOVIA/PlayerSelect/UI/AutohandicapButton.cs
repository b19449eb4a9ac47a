/*
 * Singleton toggle for auto handicap. Show starts it disabled and gray, UpdateState switches its
 * collider and tint together, and each click flips a flag and passes it to the parent
 * PlayerSelectUIManager.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
    public class AutohandicapButton : MonoSingleton<AutohandicapButton>
    {
        /// <summary>
        /// Starts false, so the first click sends true.
        /// </summary>
        bool mAutohandicap;
        public override void OnInitialize()
        {
            
        }

        public void Show()
        {
            gameObject.SetActive(true);
            GetComponent<Collider2D>().enabled = false;
            UpdateState(false);
        }

        public void UpdateState(bool flag)
        {
            // The collider and the color change together, so a gray button never takes clicks.
            if (!flag)
            {
                GetComponent<Collider2D>().enabled = false;
                GetComponent<UISprite>().color = Color.gray;
            }
            else
            {
                GetComponent<Collider2D>().enabled = true;
                GetComponent<UISprite>().color = Color.white;
            }
        }

        public void SetAutohandicap()
        {
            mAutohandicap = !mAutohandicap;
            GetComponentInParent<PlayerSelectUIManager>().AutohandicapSetting(mAutohandicap);
        }
    }
}
