/*
 * Runs the game settings screen: it picks which settings panel to show for a game id, turns button
 * clicks into setting values, and keeps the StateButton visuals in step with those values. Init is
 * the entry point. It records the game id that later click handlers pass to the setters, shows one
 * entry of _SettingPanels and applies that game's defaults. Depending on the group, setters write
 * to PlayerPrefs keys ending in the game id, to GJ.AddConfigur keys and to GBB fields. Setters in
 * the round, bull and horse groups switch off the other choices of their group, so one choice
 * stays active. Most handlers end with LEDController.TapGameSetting.
 */
using UnityEngine;
using TeldaDor.NGUI;
using DRAVOVIA.PlayerSelect.UI;
using static TeldaDor.GM;

namespace DRAVOVIA.Main.UI
{
    public class SettingPanel : MonoBehaviour
    {
        /// <summary>
        /// Init shows one of these per game group and uses indices up to 17, and CheckMedleySetting
        /// reads indices 8 to 10, so the array needs at least 18 entries.
        /// </summary>
        public GameObject[] _SettingPanels;
        /// <summary>
        /// Each button array gathers every button that shows one setting. The setters loop over it
        /// and skip entries whose own activeSelf is false.
        /// </summary>
        public StateButton[] _Btn_Option;
        public StateButton[] _Btn_Separate;
        public StateButton[] _Btn_DoubleIn;
        public StateButton[] _Btn_DoubleOut;
        public StateButton[] _Btn_MasterIn;
        public StateButton[] _Btn_MasterOut;
        /// <summary>
        /// Round buttons are kept exclusive by SetSevenRound, SetTenRound, SetFivetyRound,
        /// SetTwentyRound and SetNineNineRound, which clear each other.
        /// </summary>
        public StateButton[] _Btn_7Round;
        public StateButton[] _Btn_10Round;
        public StateButton[] _Btn_15Round;
        public StateButton[] _Btn_20Round;
        public StateButton[] _Btn_99Round;
        /// <summary>
        /// Bull count buttons write the same TargetCount key as the horse buttons, so the last
        /// setter called with true decides the value.
        /// </summary>
        public StateButton[] _Btn_Bull5;
        public StateButton[] _Btn_Bull10;
        public StateButton[] _Btn_Bull30;
        public StateButton[] _Btn_Bull50;
        public StateButton[] _Btn_Bull100;
        public StateButton[] _Btn_Horse5;
        public StateButton[] _Btn_Horse10;
        public StateButton[] _Btn_Horse15;
        public StateButton[] _Btn_Horse20;
        public StateButton[] _Btn_Horse25;
        public StateButton[] _Btn_Horse30;
        /// <summary>
        /// Single buttons for the spider, pirates and rotation levels, each pair or trio redrawn
        /// together by its handlers.
        /// </summary>
        public StateButton _Btn_Spider_Nomal;
        public StateButton _Btn_Spider_Hard;
        public StateButton _Btn_Pirates_Easy;
        public StateButton _Btn_Pirates_Nomal;
        public StateButton _Btn_Pirates_Hard;
        public StateButton _Btn_Rotation_Nomal;
        public StateButton _Btn_Rotation_Hard;
        /// <summary>
        /// ResetSetting draws all three of these arrays back to Normal.
        /// </summary>
        public StateButton[] _Btn_DoubleOnly;
        public StateButton[] _Btn_TripleOnly;
        public StateButton[] _Btn_Alltarget;
        /// <summary>
        /// Shown when rotation is set to hard and hidden when it is set to normal.
        /// </summary>
        public GameObject _SettingMask;
        /// <summary>
        /// Set by the TicTacToe handlers together with the _8MarkMode and _16TargetMode keys.
        /// </summary>
        [SerializeField]
        public StateButton _Btn_TicTacToe_EightMarkMode;
        [SerializeField]
        public StateButton _Btn_TicTacToe_SixteenTargetMode;
        /// <summary>
        /// Two copies of the auto-handicap switch. AutoHandicapInit resets both, SwitchResultScreen
        /// sets both to the same value, and DeletenotShowButton hides both for game ids 11 to 42.
        /// </summary>
        [SerializeField]
        public SwitchButton _Btn_Handicap;
        [SerializeField]
        public SwitchButton _Btn_Handicap2;
        /// <summary>
        /// SwitchResultScreen indexes entries 0 and 1, so each sprite array needs two entries; one
        /// sprite of each pair is visible at a time.
        /// </summary>
        [SerializeField]
        public UISprite[] _Handicap_On;
        [SerializeField]
        public UISprite[] _Handicap_Off;
        [SerializeField]
        public UILabel _CenterLabel;
        /// <summary>
        /// ChackUseOption and ChackUpdateOptionMask set this mask's visibility from the game id and
        /// the player count.
        /// </summary>
        [SerializeField]
        public GameObject _OptionMask;
        /// <summary>
        /// Continue mode switch. ContinueModeInit resets it, SwitchContinueMode flips it, and
        /// DeletenotShowButton hides it for game ids 43 to 45.
        /// </summary>
        [SerializeField]
        public SwitchButton _Btn_ContinueMode;
        /// <summary>
        /// SwitchContinueMode reads only index 0 of these arrays.
        /// </summary>
        [SerializeField]
        public UISprite[] _Continue_On;
        [SerializeField]
        public UISprite[] _Continue_Off;

        /// <summary>
        /// Stays 1 until Init stores the id of the game being set up. The click handlers pass it to
        /// the setters.
        /// </summary>
        private int mGameId = 1;

        /// <summary>
        /// Exposes the same backing field as mGameId. Init sets the field first, so its later
        /// branches that read GameId see the gameId argument.
        /// </summary>
        public int GameId
        {

            get
            {
                return mGameId;
            }

            set
            {
                mGameId = value;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Every entry of GBB.sGameModeFlags is cleared, so the Easy, Normal and Hard toggles
            // start off. Both switches are then forced to off.
            for (int a = 0; a < GBB.sGameModeFlags.Length; a++)
            {
                GBB.sGameModeFlags[a] = false;
            }

            AutoHandicapInit();

            ContinueModeInit();
        }

        /// <summary>
        /// Builds a GameInfo with hasMatchMode false; callers fill in sceneName afterwards.
        /// </summary>
        private GameInfo CreateGameInfo(string gameName, GameInfo.Game game)
        {
            return new GameInfo
            {
                gameName = gameName,
                game = game,
                hasMatchMode = false
            };
        }

        public void AutoHandicapInit()
        {
            // Both handicap switches must be assigned; if either is missing, neither is reset.
            if (_Btn_Handicap != null && _Btn_Handicap2 != null)
            {
                _Btn_Handicap.SetStatu(false);
                _Btn_Handicap2.SetStatu(false);
            }
        }

        public void ContinueModeInit()
        {
            if (_Btn_ContinueMode != null)
            {
                _Btn_ContinueMode.SetStatu(false);
            }
        }

        /// <summary>
        /// statu is the switch's current state, so the new state is its inverse. Example: statu
        /// true gives complexe false, so both switches turn off and the Off sprites show. All four
        /// sprites are hidden first, then one of each pair is shown. A PlayerSelectUIManager must
        /// exist on this object or a parent, because the GetComponentInParent result is used
        /// without a check.
        /// </summary>
        public void SwitchResultScreen(bool statu)
        {
            bool complexe = !statu;
            _Handicap_On[0].gameObject.SetActive(false);
            _Handicap_Off[0].gameObject.SetActive(false);
            _Handicap_On[1].gameObject.SetActive(false);
            _Handicap_Off[1].gameObject.SetActive(false);

            _Btn_Handicap.SetStatu(complexe);
            _Btn_Handicap2.SetStatu(complexe);
            GetComponentInParent<PlayerSelectUIManager>().AutohandicapSetting(complexe);
            if (complexe)
            {
                _Handicap_On[0].gameObject.SetActive(true);
                _Handicap_Off[0].gameObject.SetActive(false);
                _Handicap_On[1].gameObject.SetActive(true);
                _Handicap_Off[1].gameObject.SetActive(false);
            }
            else
            {
                _Handicap_On[0].gameObject.SetActive(false);
                _Handicap_Off[0].gameObject.SetActive(true);
                _Handicap_On[1].gameObject.SetActive(false);
                _Handicap_Off[1].gameObject.SetActive(true);
            }

            LEDController.TapGameSetting();
        }

        /// <summary>
        /// Same inversion as SwitchResultScreen, for the single continue switch. The new value is
        /// passed to GJ.AddConfigur under ContinueMode, and only sprite index 0 is used.
        /// </summary>
        public void SwitchContinueMode(bool statu)
        {
            bool isContinueMode = !statu;
            _Continue_On[0].gameObject.SetActive(false);
            _Continue_Off[0].gameObject.SetActive(false);

            _Btn_ContinueMode.SetStatu(isContinueMode);
            GJ.AddConfigur("ContinueMode", isContinueMode);
            if (isContinueMode)
            {
                _Continue_On[0].gameObject.SetActive(true);
                _Continue_Off[0].gameObject.SetActive(false);
            }
            else
            {
                _Continue_On[0].gameObject.SetActive(false);
                _Continue_Off[0].gameObject.SetActive(true);
            }

            LEDController.TapGameSetting();
        }

        public void DeletenotShowButton()
        {
            // Reads DBM.CurrentGameId, not mGameId. Example: id 30 hides both handicap switches
            // and shows continue, id 43 shows handicap but hides continue, and id 10 shows both.
            if (DBM.CurrentGameId >= 11 && DBM.CurrentGameId < 43)
            {
                _Btn_Handicap.gameObject.SetActive(false);
                _Btn_Handicap2.gameObject.SetActive(false);
            }
            else
            {
                _Btn_Handicap.gameObject.SetActive(true);
                _Btn_Handicap2.gameObject.SetActive(true);
            }

            if (DBM.CurrentGameId >= 43 && DBM.CurrentGameId <= 45)
            {
                _Btn_ContinueMode.gameObject.SetActive(false);
            }
            else
            {
                _Btn_ContinueMode.gameObject.SetActive(true);
            }
        }

        public void RefreshMasterSetting()
        {
            // Hands the label refresh to the PlayerSelectUIManager found on this object or a
            // parent.
            GetComponentInParent<PlayerSelectUIManager>().MasterSettingLabelSet();
        }

        public void OnAnimalZeroOneClick()
        {
            // Sets GBB.game_id to 1 for zero-one; the cricket handler sets 2. Init calls this
            // handler for game ids 20 to 29.
            GBB.game_id = 1;
            GameInfo info = CreateGameInfo("アニマル対戦", GameInfo.Game.ANIMAL);
            info.sceneName = CommonConstants.SceneName.AnimalZeroOne;
        }

        public void OnAnimalCricketClick()
        {
            GBB.game_id = 2;
            GameInfo info = CreateGameInfo("アニマル対戦", GameInfo.Game.ANIMAL);
            info.sceneName = CommonConstants.SceneName.AnimalStandardCR;
        }

        /// <summary>
        /// For spider, game_level false means normal. This handler always sets normal and draws the
        /// Normal button active.
        /// </summary>
        public void OnSpiderNomalClick()
        {
            GJ.AddConfigur("game_level", false);
            _Btn_Spider_Nomal.SetState(StateButton.State.Acive);
            _Btn_Spider_Hard.SetState(StateButton.State.Normal);
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// For spider, game_level true means hard, so a Hard click while hard is already set falls
        /// back to normal. The Hard button therefore works as a toggle.
        /// </summary>
        public void OnSpiderHardClick()
        {
            bool level = false;
            level = GJ.GetConfigur<bool>("game_level");
            if (level)
            {
                OnSpiderNomalClick();
                return;
            }
            GJ.AddConfigur("game_level", true);
            _Btn_Spider_Nomal.SetState(StateButton.State.Normal);
            _Btn_Spider_Hard.SetState(StateButton.State.Acive);
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// Rotation uses the same game_level key with the opposite meaning: true is normal and
        /// false is hard. The value read depends on which game's handler last wrote it. Normal also
        /// hides _SettingMask.
        /// </summary>
        public void OnRotationNomalClick()
        {
            GJ.AddConfigur("game_level", true);
            _Btn_Rotation_Hard.SetState(StateButton.State.Normal);
            _Btn_Rotation_Nomal.SetState(StateButton.State.Acive);
            _SettingMask.SetActive(false);
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// A Hard click while game_level is already false (hard) returns to normal. Otherwise it
        /// stores false, shows _SettingMask, and runs ResetSetting to clear the double-only and
        /// triple-out flags and their buttons.
        /// </summary>
        public void OnRotationHardClick()
        {
            bool level = false;
            level = GJ.GetConfigur<bool>("game_level");
            if (!level)
            {
                OnRotationNomalClick();
                return;
            }
            GJ.AddConfigur("game_level", false);
            _Btn_Rotation_Hard.SetState(StateButton.State.Acive);
            _Btn_Rotation_Nomal.SetState(StateButton.State.Normal);
            _SettingMask.SetActive(true);
            ResetSetting();
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// Triple out and double only exclude each other. Example: with double_only true and
        /// triple_out false, ResetSetting sets both to false. triple_out is then read as false,
        /// stored as true, and btn drawn active. A second click reads true and turns it off.
        /// </summary>
        public void OnTripleOutClick(StateButton btn)
        {
            bool has_dou_flg = GJ.GetConfigur<bool>("double_only");
            if (has_dou_flg)
            {
                ResetSetting();
            }
            bool has_tri_flg = GJ.GetConfigur<bool>("triple_out");
            GJ.AddConfigur("triple_out", !has_tri_flg);
            if (!has_tri_flg)
            {
                btn.SetState(StateButton.State.Acive);
            }
            else
            {
                btn.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// Mirror of OnTripleOutClick: an active triple_out is cleared by ResetSetting before
        /// double_only is flipped.
        /// </summary>
        public void OnOnlyDoubleClick(StateButton btn)
        {
            bool has_tri_flg = GJ.GetConfigur<bool>("triple_out");
            if (has_tri_flg)
            {
                ResetSetting();
            }
            bool has_dou_flg = GJ.GetConfigur<bool>("double_only");
            GJ.AddConfigur("double_only", !has_dou_flg);
            if (!has_dou_flg)
            {
                btn.SetState(StateButton.State.Acive);
            }
            else
            {
                btn.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// AllTarget flips on its own key. The triple and double handlers do not read or write it,
        /// though ResetSetting redraws its buttons as Normal.
        /// </summary>
        public void OnAlltargetClick(StateButton btn)
        {
            bool has_All_flg = GJ.GetConfigur<bool>("AllTarget");
            GJ.AddConfigur("AllTarget", !has_All_flg);
            if (!has_All_flg)
            {
                btn.SetState(StateButton.State.Acive);
            }
            else
            {
                btn.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }



        /// <summary>
        /// Sets both double_only and triple_out to false and draws the triple, double and
        /// all-target buttons Normal. The AllTarget key is left as it is.
        /// </summary>
        private void ResetSetting()
        {
            GJ.AddConfigur("double_only", false);
            GJ.AddConfigur("triple_out", false);

            foreach (StateButton obj in _Btn_TripleOnly)
            {
                obj.SetState(StateButton.State.Normal);
            }

            foreach (StateButton obj in _Btn_DoubleOnly)
            {
                obj.SetState(StateButton.State.Normal);
            }
            foreach (StateButton obj in _Btn_Alltarget)
            {
                obj.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }

        public void OnPiratesNomalClick()
        {
            // The pirates level is stored as one of the strings Nomal, Easy or Hard; this handler
            // always picks Nomal.
            GJ.AddConfigur("pirates_game_level", "Nomal");
            _Btn_Pirates_Nomal.SetState(StateButton.State.Acive);
            _Btn_Pirates_Hard.SetState(StateButton.State.Normal);
            _Btn_Pirates_Easy.SetState(StateButton.State.Normal);
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// An Easy click while Easy is already stored returns to Nomal, so Easy works as a toggle.
        /// The Hard handler below follows the same pattern.
        /// </summary>
        public void OnPiratesEasyClick()
        {
            string level = string.Empty;
            level = GJ.GetConfigur<string>("pirates_game_level");
            if (level.Equals("Easy"))
            {
                OnPiratesNomalClick();
                return;
            }
            GJ.AddConfigur("pirates_game_level", "Easy");
            _Btn_Pirates_Nomal.SetState(StateButton.State.Normal);
            _Btn_Pirates_Hard.SetState(StateButton.State.Normal);
            _Btn_Pirates_Easy.SetState(StateButton.State.Acive);
            LEDController.TapGameSetting();
        }

        public void OnPiratesHardClick()
        {
            string level = string.Empty;
            level = GJ.GetConfigur<string>("pirates_game_level");
            if (level.Equals("Hard"))
            {
                OnPiratesNomalClick();
                return;
            }
            GJ.AddConfigur("pirates_game_level", "Hard");
            _Btn_Pirates_Nomal.SetState(StateButton.State.Normal);
            _Btn_Pirates_Hard.SetState(StateButton.State.Acive);
            _Btn_Pirates_Easy.SetState(StateButton.State.Normal);
            LEDController.TapGameSetting();
        }

        /// <summary>
        /// Stores _16TargetMode true and _8MarkMode false but draws both buttons Normal.
        /// </summary>
        public void OnTicTacToeNomalClick()
        {
            GJ.AddConfigur("_16TargetMode", true);
            GJ.AddConfigur("_8MarkMode", false);
            _Btn_TicTacToe_SixteenTargetMode.SetState(StateButton.State.Normal);
            _Btn_TicTacToe_EightMarkMode.SetState(StateButton.State.Normal);
            LEDController.TapGameSetting();
        }

        public void OnTicTacToeEightModeClick()
        {
            // An eight-mark click while _8MarkMode is already true returns to the normal handler.
            // Otherwise the eight-mark flag is set and the sixteen-target flag is cleared.
            bool level = GJ.GetConfigur<bool>("_8MarkMode");
            if (level)
            {
                OnTicTacToeNomalClick();
                return;
            }
            GJ.AddConfigur("_16TargetMode", false);
            GJ.AddConfigur("_8MarkMode", true);
            _Btn_TicTacToe_SixteenTargetMode.SetState(StateButton.State.Normal);
            _Btn_TicTacToe_EightMarkMode.SetState(StateButton.State.Acive);
            LEDController.TapGameSetting();
        }

        public void OnTicTacToeSixTeenTargetModeClick()
        {
            // The normal handler also stores _16TargetMode true. Example: after a normal click, a
            // sixteen-target click reads true and calls the normal handler again, so the Sixteen
            // button stays Normal.
            bool level = GJ.GetConfigur<bool>("_16TargetMode");
            if (level)
            {
                OnTicTacToeNomalClick();
                return;
            }
            GJ.AddConfigur("_16TargetMode", true);
            GJ.AddConfigur("_8MarkMode", false);
            _Btn_TicTacToe_SixteenTargetMode.SetState(StateButton.State.Acive);
            _Btn_TicTacToe_EightMarkMode.SetState(StateButton.State.Normal);
            LEDController.TapGameSetting();
        }

        public void OnEasyClick(StateButton btn)
        {
            // Easy, Normal and Hard are three independent toggles at indices 0, 1 and 2 of
            // GBB.sGameModeFlags, so any combination can be on. Start clears them.
            GBB.sGameModeFlags[0] = !GBB.sGameModeFlags[0];
            if (GBB.sGameModeFlags[0])
            {
                btn.SetState(StateButton.State.Acive);
            }
            else
            {
                btn.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }

        public void OnNoamlClick(StateButton btn)
        {
            GBB.sGameModeFlags[1] = !GBB.sGameModeFlags[1];
            if (GBB.sGameModeFlags[1])
            {
                btn.SetState(StateButton.State.Acive);
            }
            else
            {
                btn.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }

        public void OnHardClick(StateButton btn)
        {
            GBB.sGameModeFlags[2] = !GBB.sGameModeFlags[2];
            if (GBB.sGameModeFlags[2])
            {
                btn.SetState(StateButton.State.Acive);
            }
            else
            {
                btn.SetState(StateButton.State.Normal);
            }
            LEDController.TapGameSetting();
        }


        public void OnOptionClick()
        {
            // Always passes false, so this clears the option flag and all five zero-one options
            // for the current game id.
            SetOption(mGameId, false);
            LEDController.TapGameSetting();
        }

        public void OnSeparateClick()
        {
            // Reads the stored PlayerPrefs value for mGameId and writes its inverse. Example: a
            // missing key reads 0, so this calls SetSeparate with true. The double and master
            // handlers below flip their own keys the same way.
            SetSeparate(mGameId, !GetSeparate(mGameId));
            LEDController.TapGameSetting();
        }

        public void OnDoubleInClick()
        {
            // Turning double in on also turns master in off through SetDoubleIn's cascade.
            SetDoubleIn(mGameId, !GetDoubleIn(mGameId));
            LEDController.TapGameSetting();
        }

        public void OnDoubleOutClick()
        {
            SetDoubleOut(mGameId, !GetDoubleOut(mGameId));
            LEDController.TapGameSetting();
        }

        public void OnMasterInClick()
        {
            SetMasterIn(mGameId, !GetMasterIn(mGameId));
            LEDController.TapGameSetting();
        }

        public void OnMasterOutClick()
        {
            SetMasterOut(mGameId, !GetMasterOut(mGameId));
            LEDController.TapGameSetting();
        }


        public void On7RoundClick()
        {
            // Round handlers always pass true, so clicking an already active round count keeps it
            // active rather than clearing it.
            SetSevenRound(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void On10RoundClick()
        {
            SetTenRound(mGameId, true);
            LEDController.TapGameSetting();
        }


        public void On15RoundClick()
        {
            SetFivetyRound(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void On20RoundClick()
        {
            SetTwentyRound(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void On99RoundClick()
        {
            SetNineNineRound(mGameId, true);
            LEDController.TapGameSetting();
        }


        public void OnBull5Click()
        {
            // Bull handlers always pass true. The chosen value becomes TargetCount, and the other
            // bull buttons are drawn Normal.
            SetBull5(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnBull10Click()
        {
            SetBull10(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnBull30Click()
        {
            SetBull30(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnBull50Click()
        {
            SetBull50(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnBull100Click()
        {
            SetBull100(mGameId, true);
            LEDController.TapGameSetting();
        }


        public void OnHorse5Click()
        {
            // Horse handlers always pass true and write TargetCount from 5 to 30, clearing the
            // other horse buttons.
            SetHorse5(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnHorse10Click()
        {
            SetHorse10(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnHorse15Click()
        {
            SetHorse15(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnHorse20Click()
        {
            SetHorse20(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnHorse25Click()
        {
            SetHorse25(mGameId, true);
            LEDController.TapGameSetting();
        }

        public void OnHorse30Click()
        {
            SetHorse30(mGameId, true);
            LEDController.TapGameSetting();
        }


        public void ShowBG()
        {


        }

        public void DisShowBG()
        {


        }

        public void CloseOption()
        {
            // Only switches the LEDs through LEDController.EndlessPurple; panels are left as they
            // are.
            LEDController.EndlessPurple();
        }
        /// <summary>
        /// Hides every settings panel. Init or OnOptionButtonClicked can show one again.
        /// </summary>
        public void DisPanels()
        {
            foreach (GameObject obj in _SettingPanels)
            {
                obj.gameObject.SetActive(false);
            }

            DisShowBG();

        }

        public void ResetMedleyOption()
        {
        }

        /// <summary>
        /// Checks panels 8, 9 and 10 in that order; Init shows these for games 43, 44 and 45
        /// outside player select. The first active one gets OpenOption on the first Panel_Medley
        /// among its children, and the method returns true. It returns false when none of the three
        /// is active.
        /// </summary>
        public bool CheckMedleySetting()
        {
            if (_SettingPanels[8].activeSelf)
            {
                _SettingPanels[8].GetComponentInChildren<Panel_Medley>().OpenOption();
                return true;
            }
            if (_SettingPanels[9].activeSelf)
            {
                _SettingPanels[9].GetComponentInChildren<Panel_Medley>().OpenOption();
                return true;
            }
            if (_SettingPanels[10].activeSelf)
            {
                _SettingPanels[10].GetComponentInChildren<Panel_Medley>().OpenOption();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The mask is shown first and hidden only for listed ids. Ids 20 to 29 keep it explicitly.
        /// Any unlisted id also keeps it. Example: id 38 matches no branch and stays masked. Id
        /// 8053 is unlisted here and is left for ChackUpdateOptionMask.
        /// </summary>
        public void ChackUseOption(int gameId)
        {
            _OptionMask.SetActive(true);
            if (gameId >= 0 && gameId < 10)
            {
                _OptionMask.SetActive(false);
            }
            else if (gameId >= 10 && gameId < 14)
            {
                _OptionMask.SetActive(false);
            }
            else if (gameId >= 20 && gameId < 30)
            {
                _OptionMask.SetActive(true);
            }
            else if (gameId == 33 || gameId == 34 || gameId == 35 || gameId == 36 || gameId == 39)
            {
                _OptionMask.SetActive(false);
            }
            else if (gameId == 37 || gameId == 43 || gameId == 44 || gameId == 45)
            {
                _OptionMask.SetActive(false);
            }
            else if (gameId == 8046 || gameId == 8047 || gameId == 8048 || gameId == 8050 || gameId == 8054)
            {
                _OptionMask.SetActive(false);
            }

        }

        public void ChackUpdateOptionMask(int gameId, int playercount)
        {
            // Acts only for game 8053: more than one player hides the mask, and zero or one player
            // shows it. Every other id leaves the mask untouched.
            if (gameId == 8053)
            {
                if (playercount > 1)
                {
                    _OptionMask.SetActive(false);
                }
                else
                {
                    _OptionMask.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Stores the id, hides every panel, then shows the panel for the id's group and applies
        /// that group's defaults. Every call ends by selecting 20 rounds.
        /// </summary>
        public void Init(int gameId , bool playerSelect = false)
        {
            mGameId = gameId;
            foreach (GameObject obj in _SettingPanels)
            {
                obj.gameObject.SetActive(false);

            }
            ShowBG();
            if (gameId >= 0 && gameId < 10)
            {
                // Ids 0 to 9 reload the five options from their GJ keys and reapply them through
                // the setters. Their order matters. Example: if double_in and master_in are both
                // true, SetDoubleIn(true) runs first, then SetMasterIn(true) calls
                // SetDoubleIn(false), so master in ends on and double in ends off.
                bool separate = GJ.GetConfigur<bool>("separate_bull");
                bool dbll_in = GJ.GetConfigur<bool>("double_in");
                bool dbll_out = GJ.GetConfigur<bool>("double_out");
                bool m_in = GJ.GetConfigur<bool>("master_in");
                bool m_out = GJ.GetConfigur<bool>("master_out");

                _SettingPanels[0].SetActive(true);
                SetSeparate(mGameId, separate);
                SetDoubleIn(mGameId, dbll_in);
                SetDoubleOut(mGameId, dbll_out);
                SetMasterIn(mGameId, m_in);
                SetMasterOut(mGameId, m_out);
            }
            else if (gameId >= 10 && gameId < 14)
            {
                _SettingPanels[1].SetActive(true);
            }
            else if (gameId >= 20 && gameId < 30)
            {
                // Animal games default to the zero-one variant, so GBB.game_id becomes 1.
                _SettingPanels[2].SetActive(true);
                OnAnimalZeroOneClick();
            }
            else if (gameId == 33)
            {
                _SettingPanels[3].SetActive(true);
            }
            else if (gameId == 34 || gameId == 35 || gameId == 36 || gameId == 39)
            {
                // Ids 34, 35, 36 and 39 share panel 4 with a default bull count of 30.
                _SettingPanels[4].SetActive(true);
                OnBull30Click();
            }
            else if (gameId == 37)
            {
                // Id 37 defaults to a horse count of 5, set before its panel is shown.
                OnHorse5Click();
                _SettingPanels[5].SetActive(true);
            }
            else if (gameId == 43)
            {
                // From player select, games 43 to 45 show the zero-one panel. Otherwise each shows
                // its own panel at index 8, 9 or 10, which CheckMedleySetting looks for.
                if (playerSelect)
                {
                    _SettingPanels[0].SetActive(true);

                }
                else
                {
                    const int index = 8;
                    _SettingPanels[index].SetActive(true);
                    DisShowBG();
                }

            }
            else if (gameId == 44)
            {
                if (playerSelect)
                {
                    _SettingPanels[0].SetActive(true);

                }
                else
                {
                    const int index = 9;
                    _SettingPanels[index].SetActive(true);
                    DisShowBG();
                }


            }
            else if (gameId == 45)
            {
                if (playerSelect)
                {
                    _SettingPanels[0].SetActive(true);

                }
                else
                {
                    const int index = 10;
                    _SettingPanels[index].SetActive(true);
                    DisShowBG();
                }

            }
            else if (gameId == 8046)
            {
                // Spider defaults to normal level, and the pirates branch below defaults to Nomal.
                const int index = 7;
                _SettingPanels[index].SetActive(true);
                OnSpiderNomalClick();
            }
            else if (gameId == 8047)
            {
                const int index = 13;
                _SettingPanels[index].SetActive(true);
                OnPiratesNomalClick();
            }
            else if (GameId == 8048)
            {
                // Ids 8048, 8050, 8054 and 8053 clear double-only and triple-out through
                // ResetSetting. 8050 also applies rotation normal, which sets game_level true and
                // hides _SettingMask.
                const int index = 14;
                _SettingPanels[index].SetActive(true);
                ResetSetting();
            }
            else if (GameId == 8050)
            {
                const int index = 15;
                _SettingPanels[index].SetActive(true);
                ResetSetting();
                OnRotationNomalClick();
            }
            else if (GameId == 8054)
            {
                const int index = 17;
                _SettingPanels[index].SetActive(true);
                ResetSetting();
            }
            else if (GameId == 8053)
            {
                const int index = 16;
                _SettingPanels[index].SetActive(true);
                ResetSetting();
            }

            // Runs for every id, including ids that match no branch and leave every panel hidden.
            // Round count becomes 20 and GBB.round_num 20, and the 7, 10, 15 and 99 round keys for
            // this id are set to 0.
            SetTwentyRound(gameId,true);

        }



        public void SetOption(int gameId, bool v)
        {
            // Stores the option flag under setting_option_ plus the game id and passes the same
            // value to all five options. Example: false clears separate bull, double in and out,
            // and master in and out.
            PlayerPrefs.SetInt("setting_option_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_Option)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            SetSeparate(gameId, v);
            SetDoubleIn(gameId, v);
            SetDoubleOut(gameId, v);
            SetMasterIn(gameId, v);
            SetMasterOut(gameId, v);
        }

        /// <summary>
        /// A missing key defaults to 0 and reads false; any stored non-zero value reads true. The
        /// other getters below use the same rule.
        /// </summary>
        public bool GetOption(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_option_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Besides the PlayerPrefs key, the value goes to GJ under separate_bull and into
        /// GBB.option_flgs. Separate sets the two ble_pnt_dic entries to 25 and 50. Fat sets both
        /// to 50.
        /// </summary>
        public void SetSeparate(int gameId, bool v)
        {
            PlayerPrefs.SetInt("setting_separate_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_Separate)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }

            GJ.AddConfigur("separate_bull", v);
            GBB.option_flgs[(int)GBB.OPTION_FLG.SEPARATE_BULL] = v;
            if (GBB.option_flgs[(int)GBB.OPTION_FLG.SEPARATE_BULL])
            {
                GBB.ble_pnt_dic["8.0@"] = 25;
                GBB.ble_pnt_dic["4.0@"] = 50;
                Log.i("Separate BULL");
            }
            else
            {
                GBB.ble_pnt_dic["8.0@"] = 50;
                GBB.ble_pnt_dic["4.0@"] = 50;
                Log.i("Fat BULL");
            }
        }

        public bool GetSeparate(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_separate_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Double in and master in exclude each other. Only a true value cascades, so the call
        /// chain ends. Example: SetDoubleIn(true) calls SetMasterIn(false), which does not call
        /// back because its value is false.
        /// </summary>
        public void SetDoubleIn(int gameId, bool v)
        {

            PlayerPrefs.SetInt("setting_doublein_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_DoubleIn)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            GJ.AddConfigur("double_in", v);
            GBB.option_flgs[(int)GBB.OPTION_FLG.DBL_IN] = v;
            if (v)
            {
                SetMasterIn(gameId, false);
            }

        }

        public bool GetDoubleIn(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_doublein_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Double out and master out exclude each other in the same way; only true triggers the
        /// clearing call.
        /// </summary>
        public void SetDoubleOut(int gameId, bool v)
        {
            PlayerPrefs.SetInt("setting_doubleout_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_DoubleOut)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            GJ.AddConfigur("double_out", v);
            GBB.option_flgs[(int)GBB.OPTION_FLG.DBL_OUT] = v;
            if (v)
            {
                SetMasterOut(gameId, false);
            }
        }

        public bool GetDoubleOut(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_doubleout_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Turning master in on clears double in. Turning it off leaves double in as it is.
        /// </summary>
        public void SetMasterIn(int gameId, bool v)
        {
            PlayerPrefs.SetInt("setting_masterin_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_MasterIn)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            GJ.AddConfigur("master_in", v);
            GBB.option_flgs[(int)GBB.OPTION_FLG.MASTER_IN] = v;
            if (v)
            {
                SetDoubleIn(gameId, false);
            }
        }

        public bool GetMasterIn(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_masterin_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Turning master out on clears double out. Turning it off touches only master out.
        /// </summary>
        public void SetMasterOut(int gameId, bool v)
        {
            PlayerPrefs.SetInt("setting_masterout_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_MasterOut)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            GJ.AddConfigur("master_out", v);
            GBB.option_flgs[(int)GBB.OPTION_FLG.MASTER_OUT] = v;
            if (v)
            {
                SetDoubleOut(gameId, false);
            }
        }

        public bool GetMasterOut(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_masterout_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Bull setters write no PlayerPrefs. A false value only redraws the buttons, and
        /// TargetCount changes only when a value is set to true.
        /// </summary>
        public void SetBull5(int gameId, bool v)
        {
            foreach (StateButton s in _Btn_Bull5)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 5);
                SetBull10(gameId, false);
                SetBull30(gameId, false);
                SetBull50(gameId, false);
                SetBull100(gameId, false);
            }
        }

        public void SetBull10(int gameId, bool v)
        {
            foreach (StateButton s in _Btn_Bull10)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 10);
                SetBull5(gameId, false);
                SetBull30(gameId, false);
                SetBull50(gameId, false);
                SetBull100(gameId, false);
            }
        }

        public void SetBull30(int gameId, bool v)
        {
            foreach (StateButton s in _Btn_Bull30)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 30);
                SetBull5(gameId, false);
                SetBull10(gameId, false);
                SetBull50(gameId, false);
                SetBull100(gameId, false);
            }
        }

        public void SetBull50(int gameId, bool v)
        {
            foreach (StateButton s in _Btn_Bull50)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 50);
                SetBull5(gameId, false);
                SetBull10(gameId, false);
                SetBull30(gameId, false);
                SetBull100(gameId, false);
            }
        }

        public void SetBull100(int gameId, bool v)
        {
            foreach (StateButton s in _Btn_Bull100)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 100);
                SetBull5(gameId, false);
                SetBull10(gameId, false);
                SetBull30(gameId, false);
                SetBull50(gameId, false);
            }
        }


        /// <summary>
        /// The horse group works like the bull group with values 5 to 30. It clears only horse
        /// buttons, so bull buttons keep their look while TargetCount changes.
        /// </summary>
        public void SetHorse5(int gameId, bool v)
        {

            foreach (StateButton s in _Btn_Horse5)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 5);
                SetHorse10(gameId, false);
                SetHorse15(gameId, false);
                SetHorse20(gameId, false);
                SetHorse25(gameId, false);
                SetHorse30(gameId, false);
            }
        }

        public void SetHorse10(int gameId, bool v)
        {

            foreach (StateButton s in _Btn_Horse10)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 10);
                SetHorse5(gameId, false);
                SetHorse15(gameId, false);
                SetHorse20(gameId, false);
                SetHorse25(gameId, false);
                SetHorse30(gameId, false);
            }
        }

        public void SetHorse15(int gameId, bool v)
        {

            foreach (StateButton s in _Btn_Horse15)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 15);
                SetHorse5(gameId, false);
                SetHorse10(gameId, false);
                SetHorse20(gameId, false);
                SetHorse25(gameId, false);
                SetHorse30(gameId, false);
            }
        }

        public void SetHorse20(int gameId, bool v)
        {

            foreach (StateButton s in _Btn_Horse20)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 20);
                SetHorse5(gameId, false);
                SetHorse10(gameId, false);
                SetHorse15(gameId, false);
                SetHorse25(gameId, false);
                SetHorse30(gameId, false);
            }
        }

        public void SetHorse25(int gameId, bool v)
        {

            foreach (StateButton s in _Btn_Horse25)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 25);
                SetHorse5(gameId, false);
                SetHorse10(gameId, false);
                SetHorse15(gameId, false);
                SetHorse20(gameId, false);
                SetHorse30(gameId, false);
            }
        }

        public void SetHorse30(int gameId, bool v)
        {

            foreach (StateButton s in _Btn_Horse30)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("TargetCount", 30);
                SetHorse5(gameId, false);
                SetHorse10(gameId, false);
                SetHorse15(gameId, false);
                SetHorse20(gameId, false);
                SetHorse25(gameId, false);
            }
        }

        /// <summary>
        /// Round setters store a per-game PlayerPrefs flag and, when true, set RoundCount and
        /// GBB.round_num to the count. They then store false for the other four counts of the same
        /// game id.
        /// </summary>
        public void SetSevenRound(int gameId, bool v)
        {

            PlayerPrefs.SetInt("setting_7round_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_7Round)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("RoundCount", 7);
                GBB.round_num = 7;
                SetTenRound(gameId, false);
                SetFivetyRound(gameId, false);
                SetTwentyRound(gameId, false);
                SetNineNineRound(gameId, false);
            }
        }

        public bool GetSevenRound(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_7round_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        public void SetTenRound(int gameId, bool v)
        {
            PlayerPrefs.SetInt("setting_10round_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_10Round)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("RoundCount", 10);
                GBB.round_num = 10;
                SetSevenRound(gameId, false);
                SetFivetyRound(gameId, false);
                SetTwentyRound(gameId, false);
                SetNineNineRound(gameId, false);
            }
        }

        public bool GetTenRound(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_10round_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// Handles 15 rounds: the key is setting_15round_ and the RoundCount is 15.
        /// </summary>
        public void SetFivetyRound(int gameId, bool v)
        {

            PlayerPrefs.SetInt("setting_15round_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_15Round)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("RoundCount", 15);
                GBB.round_num = 15;
                SetSevenRound(gameId, false);
                SetTenRound(gameId, false);
                SetTwentyRound(gameId, false);
                SetNineNineRound(gameId, false);
            }
        }

        public bool GetFivetyRound(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_15round_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        public void SetTwentyRound(int gameId, bool v)
        {

            PlayerPrefs.SetInt("setting_20round_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_20Round)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("RoundCount", 20);
                GBB.round_num = 20;
                SetSevenRound(gameId, false);
                SetTenRound(gameId, false);
                SetFivetyRound(gameId, false);
                SetNineNineRound(gameId, false);
            }
        }

        public bool GetTwentyRound(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_20round_" + gameId, 0);
            return (v == 0) ? false : true;
        }

        /// <summary>
        /// The 99 choice sets RoundCount and GBB.round_num to 99 and clears the 7, 10, 15 and 20
        /// round keys.
        /// </summary>
        public void SetNineNineRound(int gameId, bool v)
        {

            PlayerPrefs.SetInt("setting_99round_" + gameId, v ? 1 : 0);
            foreach (StateButton s in _Btn_99Round)
            {
                if (!s.gameObject.activeSelf) continue;
                s.SetState(v ? StateButton.State.Acive : StateButton.State.Normal);
            }
            if (v)
            {
                GJ.AddConfigur("RoundCount", 99);
                GBB.round_num = 99;
                SetSevenRound(gameId, false);
                SetTenRound(gameId, false);
                SetFivetyRound(gameId, false);
                SetTwentyRound(gameId, false);
            }
        }

        public bool GetNineNineRound(int gameId)
        {
            int v = PlayerPrefs.GetInt("setting_99round_" + gameId, 0);
            return (v == 0) ? false : true;
        }


        public void OnOptionButtonClicked()
        {
            // Sets the MedleyOption key to 1, hides every panel and shows only panel 9.
            PlayerPrefs.SetInt("MedleyOption", 1);
            foreach (GameObject obj in _SettingPanels)
            {
                obj.gameObject.SetActive(false);
            }
            _SettingPanels[9].SetActive(true);
        }
    }
}
