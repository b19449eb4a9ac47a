/*
 * Lets the factory LED test use the shared GBBleCore link without managing it. Awake subscribes to
 * the core's message and connection events, and OnDestroy unsubscribes. Start begins a search, and
 * any disconnect begins another. Board messages are passed unchanged to whichever handler is in
 * OnTalking_Callback.
 */
using System;
using UnityEngine;

namespace DRAVOVIA.Factory
{
    /// <summary>
    /// The board link of the factory LED test: it rides on GBBleCore's link, passes on every
    /// message the board sends (hit tokens and the jig's "LOW", "OK" and voltage replies), writes
    /// raw jig commands, and keeps searching until a board is connected.
    /// </summary>
    public class GBBleCoreForFactory : MonoBehaviour
    {
        private static GBBleCoreForFactory sMe;

        public Action<string> OnTalking_Callback;

        public static GBBleCoreForFactory Me
        {
            get
            {
                // Lazy lookup: an instance already in the scene is reused, otherwise a new
                // GameObject with this component is made.
                if (sMe == null)
                {
                    sMe = FindObjectOfType<GBBleCoreForFactory>();
                    if (sMe == null)
                    {
                        sMe = new GameObject("GBBleCoreForFactory", typeof(GBBleCoreForFactory)).GetComponent<GBBleCoreForFactory>();
                    }
                }
                return sMe;
            }
        }

        public bool IsConnected
        {
            get { return GBBleCore.Me.IsConnected; }
        }

        private void Awake()
        {
            // Awake sets sMe itself, so an instance placed in the scene becomes the one Me
            // returns.
            sMe = this;
            GBBleCore.Me.OnTalking_Callback += OnBoardTalking;
            GBBleCore.Me.OnConnected_Callback += OnBoardConnected;
        }

        private void Start()
        {
            SearchIfIdle();
        }

        private void OnDestroy()
        {
            if (sMe == this)
            {
                sMe = null;
            }
            // The core is checked before unsubscribing because it may already be gone during
            // teardown.
            if (GBBleCore.Me != null)
            {
                GBBleCore.Me.OnTalking_Callback -= OnBoardTalking;
                GBBleCore.Me.OnConnected_Callback -= OnBoardConnected;
            }
        }

        public void WriteData(byte[] data)
        {
            GBBleCore.Me.WriteData(data);
        }

        private void OnBoardTalking(string msg)
        {
            if (OnTalking_Callback != null)
            {
                OnTalking_Callback(msg);
            }
        }

        private void OnBoardConnected(bool connected)
        {
            if (!connected)
            {
                SearchIfIdle();
            }
        }

        private void SearchIfIdle()
        {
            GBBleCore core = GBBleCore.Me;
            // A search starts only when the core is neither connected nor searching, so repeated
            // disconnect events do not start overlapping searches.
            if (!core.IsConnected && !core.IsSearching)
            {
                core.AnRockNotConnectingWork();
                // Uses the channel saved under BleSearchMode, the key Panel_Setting writes, and
                // defaults to 1.
                core.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
            }
        }
    }
}
