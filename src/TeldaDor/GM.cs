/*
 * Keeps one persistent GM object that the rest of the program reaches through static accessors,
 * each built on first read and cached in a static field. DBM, NM and GJ are plain objects made
 * with new; HUE and LEDController are components on the GM object, added if absent; PM and Sound
 * are looked up in the loaded scenes. Awake applies app-wide frame, sleep and HTTP settings,
 * registers itself as the instance, and spawns helper objects and child managers. It then writes
 * its own panel and sound managers into the PM and Sound fields and initializes the panel manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TeldaDor
{
    public class GM : MonoBehaviour
    {
        #region Version

        public bool _BetaVersion = false;

        #endregion

        #region SingletonProperty

        private static DBManager sDBManager;

        public static DBManager DBM
        {
            get
            {
                // DBManager, NetManager and GameJudge are plain C# objects, so an ordinary null
                // check is enough; once built they stay in the static field.
                if (sDBManager == null)
                {
                    sDBManager = new DBManager();
                }
                return sDBManager;
            }
        }

        private static HueBridge sHueBridge;

        public static HueBridge HUE
        {
            get
            {
                // The ! test uses Unity's object null check, so a destroyed component counts as
                // missing and is fetched from, or added to, the GM object again; reading HUE or
                // LEDController creates GM through Me if none exists.
                if (!sHueBridge)
                {
                    sHueBridge = Me.GetComponent<HueBridge>();
                    if (!sHueBridge)
                    {
                        sHueBridge = Me.gameObject.AddComponent<HueBridge>();
                    }
                }
                return sHueBridge;
            }
        }

        private static LEDLightController sLEDLight;

        public static LEDLightController LEDController
        {
            get
            {
                if (!sLEDLight)
                {
                    sLEDLight = Me.GetComponent<LEDLightController>();
                    if (!sLEDLight)
                    {
                        sLEDLight = Me.gameObject.AddComponent<LEDLightController>();
                    }
                }
                return sLEDLight;
            }
        }

        private static AirPanelManager sPanelManager;
        public static AirPanelManager PM
        {
            get
            {
                if (!sPanelManager)
                {
                    // PM and Sound return null when no such component exists in any loaded scene
                    // and Awake has not yet created one.
                    sPanelManager = FindObjectOfType(typeof(AirPanelManager)) as AirPanelManager;
                }
                return sPanelManager;
            }
        }

        private static NetManager sNetManager;
        public static NetManager NM
        {
            get
            {
                if (sNetManager == null)
                {
                    sNetManager = new NetManager();
                }
                return sNetManager;
            }
        }

        private static GameJudge sGameJudge;
        public static GameJudge GJ
        {
            get
            {
                if (sGameJudge == null)
                {
                    sGameJudge = new GameJudge();
                }
                return sGameJudge;
            }
        }
        private static SoundManager sSoundManager;
        public static SoundManager Sound
        {
            get
            {
                if (sSoundManager == null)
                {
                    sSoundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                }

                return sSoundManager;
            }
        }

        #endregion

        #region SingletonGM

        private static GM sGM;

        /// <summary>
        /// If no GM exists, a new GameObject named GM is built with the component; Unity runs its
        /// Awake inside that constructor, so the full Awake setup also happens on this path.
        /// </summary>
        public static GM Me
        {
            get
            {
                if (!sGM)
                {
                    sGM = FindObjectOfType(typeof(GM)) as GM;
                    if (!sGM)
                    {
                        sGM = new GameObject("GM", typeof(GM)).GetComponent<GM>();
                    }
                }

                return sGM;
            }
        }

        #endregion

        public int _Version = 430;

        private string mMarketName = string.Empty;
        private string mMarketCode = string.Empty;

        void Awake()
        {
            MoMoUtils.RequestPermission(AN_Permission.WRITE_EXTERNAL_STORAGE);
            MoMoUtils.RequestPermission(AN_Permission.READ_EXTERNAL_STORAGE);
            MoMoUtils.RequestPermission(AN_Permission.ACCESS_COARSE_LOCATION);
            MoMoUtils.RequestPermission(AN_Permission.ACCESS_FINE_LOCATION);

            // Unity ignores targetFrameRate while vSync is on, so vSyncCount is zeroed first to
            // let the 30 fps cap take effect.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;
            // The app keeps running when unfocused, and the screen never dims or sleeps while it
            // is open.
            Application.runInBackground = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            BestHTTP.HTTPManager.MaxConnectionPerServer = Conster.AppSettings.MAXCONNECTION;

            // Assigning sGM here makes Me return this instance even if Awake runs before anything
            // has read Me.
            sGM = this;

            // DontDestroyOnLoad keeps GM across scene loads, together with the panel manager,
            // sound manager and ManagersForOld objects parented to it below; BeaconCore and
            // GBBleCore are created at the scene root instead.
            DontDestroyOnLoad(gameObject);

            // On any platform other than Android or iOS, both strings stay empty when they are
            // passed to Umeng.
            if (MoMoUtils.AndroidPlatform)
            {
                mMarketName = "Google Play";
                mMarketCode = "YOUR_UMENG_ANDROID_APP_KEY";
            }
            else if (MoMoUtils.iOSPlatform)
            {
                mMarketName = "App Store";
                mMarketCode = "YOUR_UMENG_IOS_APP_KEY";
            }

            Umeng.Analytics.StartWithAppKeyAndChannelId(mMarketCode, mMarketName);
            new GameObject("BeaconCore", typeof(BeaconCore));
            SpawnBleCore();
            // Because these fields are set directly, PM and Sound return these children and skip
            // their FindObjectOfType lookup for as long as the children exist.
            sPanelManager = new GameObject("PanelManager", typeof(AirPanelManager)).GetComponent<AirPanelManager>();
            sPanelManager.transform.parent = transform;
            sSoundManager = new GameObject("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
            sSoundManager.transform.parent = transform;

            // One object carries the three components ResultManager, DartsManager and
            // MedleyManager, and is parented to GM so it survives scene loads.
            GameObject tManagerForOld = new GameObject("ManagersForOld", typeof(ResultManager), typeof(DartsManager), typeof(MedleyManager));
            tManagerForOld.transform.parent = transform;

            // Init runs only after the sound manager exists; the DBM read below creates the
            // DBManager if nothing has read it yet.
            sPanelManager.Init();
            // Mirrors the database flag into PlayerPrefs: 0 when IsResultAnnounceNotOpen is true,
            // otherwise 1.
            if (DBM.IsResultAnnounceNotOpen)
            {
                PlayerPrefs.SetInt("OpenResultAnnounce", 0);
            }
            else
            {
                PlayerPrefs.SetInt("OpenResultAnnounce", 1);
            }
        }
        /// <summary>
        /// Each call creates another root GBBleCore object; nothing here checks whether one already
        /// exists.
        /// </summary>
        public void SpawnBleCore()
        {
            new GameObject("GBBleCore", typeof(GBBleCore));
        }
    }
}
