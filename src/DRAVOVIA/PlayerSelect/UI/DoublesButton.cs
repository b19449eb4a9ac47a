/*
 * Singleton button, hidden on init, that alternates the player select between two layouts. Show
 * reveals it with the DOUBLES label. Each click flips the index, sends it to the parent manager,
 * signals the LED controller and relabels the button.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
    public class DoublesButton : MonoSingleton<DoublesButton>
    {
        /// <summary>
        /// Starts at 0 and alternates 0, 1, 0; the first click sends 1 and sets the label to
        /// SINGLES.
        /// </summary>
        int nowindex;
        public override void OnInitialize()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            GetComponent<Collider2D>().enabled = true;
            GetComponentInChildren<UILocalize>().Localize("DOUBLES");
        }

        public void SwitchMode()
        {
            nowindex = nowindex == 0 ? 1 : 0;
            GetComponentInParent<PlayerSelectUIManager>().SwitchPlayerSelectUI(nowindex);

            GM.LEDController.TapPlayerSelect(4);
            if (nowindex == 0)
            {
                GetComponentInChildren<UILocalize>().Localize("DOUBLES");
            }
            else
            {
                GetComponentInChildren<UILocalize>().Localize("SINGLES");
            }
        }
    }
}
