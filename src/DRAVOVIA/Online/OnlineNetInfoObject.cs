/*
 * Shows the player's network level on a sprite, polled every half second while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.UI;


namespace DRAVOVIA.Online {
    public class OnlineNetInfoObject : MonoBehaviour
    {
        private UISprite mNetInfo;
        string mNetTexName = "Network";

        void OnEnable()
        {

            mNetInfo = this.GetComponent<UISprite>();
            StartCoroutine(RefreshInfo());

        }

        /// <summary>
        /// Level 1 maps to the perfect sprite, 2 to high, 3 and 4 to middle and 5 to low; any other
        /// level leaves the current sprite unchanged.
        /// </summary>
        IEnumerator RefreshInfo()
        {
            while (this.enabled)
            {
                switch (GM.DBM.CurrentPlayer.netLevel)
                {
                    case 1:
                        mNetInfo.spriteName = "perfect_2";
                        break;
                    case 2:
                        mNetInfo.spriteName = "high_2";
                        break;
                    case 3:
                    case 4:
                        mNetInfo.spriteName = "middle_2";
                        break;
                    case 5:
                        mNetInfo.spriteName = "low_2";
                        break;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }


        void OnDisable()
        {
            // Stops polling; OnEnable fetches the sprite again and starts a new loop.
            StopAllCoroutines();
        }

    }

}
