/*
 * Drives the screen of the animal zero-one game, reacting to game events that the base GUI
 * controller dispatches. Each handler reads the current score and flags from the game controller
 * and refreshes the score, player and darts boards, the checkout hint bar, the centre score and
 * the real-time stats. While the animal throws, a virtual board replaces the darts board and marks
 * each target and landing area. At game over, the finish animation and the result screen are
 * scheduled by name with delays, and ShowResult removes the animal and uploads the result.
 */
using DRAVOVIA.Game.AnimalZeroOne;
using TeldaDor;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalZeroOne
{
    public class AnimalZeroOne_GUIController : BaseGameGUIControllor
    {
        public BaseGameResultboard _MedleyResultBoard;
        public GameObject _BustPosition;
        public GameObject _Pre_Bust;
        public UILabel[] _Lab_Settings;
        public ArrengeBar _Top_HintBar;
        public Offline_realtimestats _RealTimeStats;
        public OnlineBoard _AnimalBoard;
        public AnimalThrowPoint _ThrowPoint;
        public GameObject[] _OptionBtn;
        public UITexture _BG;
        public UILabel _AnimalThrowPoint;

        /// <summary>
        /// Maps a state number to an animation: 0 Nomal, 1 Happy, 2 Trouble, 3 Anger, 4 Crying.
        /// PlayAnimalAnimation indexes it directly, so any other number throws
        /// IndexOutOfRangeException.
        /// </summary>
        private AnimalSSPJController.AnimalAnimations[] AnimalAnimationState = new AnimalSSPJController.AnimalAnimations[]{AnimalSSPJController.AnimalAnimations.Nomal,
                                                                                                                AnimalSSPJController.AnimalAnimations.Happy,
                                                                                                                AnimalSSPJController.AnimalAnimations.Trouble,
                                                                                                                AnimalSSPJController.AnimalAnimations.Anger,
                                                                                                                AnimalSSPJController.AnimalAnimations.Crying};

        private AnimalZeroOne_GameController ZeroOneGtl
        {
            get
            {
                // The controller is fetched with GetComponent on every access rather than cached,
                // so it always reflects the current GameCtl object.
                return GM.GJ.GameCtl.GetComponent<AnimalZeroOne_GameController>();
            }

        }
        private void PlayBustAnimation()
        {
            // Plays the bust sound, places a new copy of the bust prefab under _BustPosition and
            // signals the LEDs.
            GM.Sound.PlaySE(SE.Channel.BUST, true);

            NGUITools.AddChild(_BustPosition, _Pre_Bust);
            GM.LEDController.Bust();
        }

        private void ShowHintBar(int score, int gThrow)
        {
            // A hint appears only for 180 or less; 181 shows nothing, and any hint already on the
            // bar is left as it is.
            if (score <= 180)
            {
                _Top_HintBar.ReadArrange(score.ToString(), gThrow);
            }
        }

        public void Show_RealTimeStats(int playernumber, float getstats, float nowstats, int PPRFlag)
        {
            // A NaN value resets this player's display to its default instead of showing a number.
            if (nowstats.ToString() == "NaN")
            {
                _RealTimeStats.Set_default(playernumber);
            }
            else
            {
                _RealTimeStats.Update_Stats(playernumber, getstats, nowstats, PPRFlag);
            }
        }

        public void SetBackGround(int id)
        {
            var Backgroud = Resources.LoadAll<Texture>("Textures/GameSelect/AnimalButtle");
            // The id is 1-based: id 1 picks the first texture found in the folder, and id 0 would
            // throw.
            _BG.mainTexture = Backgroud[id - 1];
        }

        public void RePositionChangeButton()
        {
            // Moves the change-player button, the virtual board and the throw-point board to fixed
            // local positions; both boards share one point.
            _ChangePlayerObject.transform.localPosition = new Vector3(-300, -115, 0);
            _AnimalBoard.gameObject.transform.localPosition = new Vector3(-339, -155, 0);
            _ThrowPoint.gameObject.transform.localPosition = new Vector3(-339, -155, 0);


        }

        #region BaseGameGUIControllor
        public override void OnGameStart()
        {
            base.OnGameStart();

            // Reset stays unavailable until the first hit of a turn, where OnBoardHit turns it on.
            // OnPlayerChange turns it off again.
            OptionBoard._OpenReset = false;
            //SettingBoard
            StringBuilder settingStr = new StringBuilder();
            // Counts the active options while each adds one line. For example, DOUBLE IN with
            // DOUBLE OUT gives two lines and a count of 2.
            int modeNumber = 0;
            if (ZeroOneGtl.SBULL)
            {
                settingStr.Append("SEPARATE BULL\n");
                modeNumber++;
            }
            if (ZeroOneGtl.DIn)
            {
                settingStr.Append("DOUBLE IN\n");
                modeNumber++;
            }
            if (ZeroOneGtl.DOut)
            {
                settingStr.Append("DOUBLE OUT\n");
                modeNumber++;
            }
            if (ZeroOneGtl.MIn)
            {
                settingStr.Append("MASTER IN\n");
                modeNumber++;
            }
            if (ZeroOneGtl.MOut)
            {
                settingStr.Append("MASTER OUT\n");
                modeNumber++;
            }
            string settingModeNum = settingStr.ToString();

            // Font size 16 is set here only with real-time stats on; below, the else branch also
            // sets it when fewer than three options are active. With three or more options and
            // stats off, the labels keep their existing size.
            if (PrefsUtil.RealTimeStatsEnable)
            {
                _Lab_Settings[0].fontSize = 16;
                _Lab_Settings[1].fontSize = 16;

                _Lab_Settings[0].gameObject.transform.localPosition = new Vector3(428, 308, 0);

            }
            else
            {
                _Lab_Settings[0].gameObject.transform.localPosition = new Vector3(428, 308, 0);
            }
            if (modeNumber >= 3)
            {
                _Lab_Settings[0].width = 162;
                _Lab_Settings[1].width = 162;
            }
            else
            {
                _Lab_Settings[0].width = 162;
                _Lab_Settings[1].width = 162;
                _Lab_Settings[0].fontSize = 16;
                _Lab_Settings[1].fontSize = 16;
            }


            // Both settings labels show the same text.
            _Lab_Settings[0].text = _Lab_Settings[1].text = settingModeNum;

            _Top_HintBar.Init();
            ShowCenterScore(ZeroOneGtl.TargetScore);
            PlayerBoard.Reset();
            _RealTimeStats.Init();
            // The background is chosen from the animal id, using SetBackGround's 1-based index.
            SetBackGround(ZeroOneGtl._AnimalID);
        }
        public override void OnGameRestart()
        {
            // Clears the medley and normal result boards along with the game boards, then shows
            // the target score again in the centre.
            base.OnGameRestart();
            _MedleyResultBoard.Clean();
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(ZeroOneGtl.TargetScore);
            _Top_HintBar.Init();
            _RealTimeStats.Init();

        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            OptionBoard._OpenReset = true;
            // The remaining score is read after the base handler has processed the hit, so the
            // boards show the score after this dart.
            var remainScore = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);

            ShowHintBar(remainScore, gThrow);


            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, remainScore.ToString());
            ShowCenterScore(remainScore);

            Effect.ShowEffect(ZeroOneGtl.SoundKey);

            ShowTargetArea(key);

            // The custom hit colours come from PlayerPrefs, with the given strings used when a
            // preference is missing.
            GM.LEDController.TargetHit(ZeroOneGtl.SoundKey, PlayerPrefs.GetString("CustomHitLEDColor0", "7D0000"), PlayerPrefs.GetString("CustomHitLEDColor1", "7D3200"), GM.GJ.CurrentPlayerIndex);
            // BustRecord takes zero-based indices, so the 1-based player index and round are each
            // reduced by one.
            var busted = ZeroOneGtl.BustRecord(GM.GJ.CurrentPlayerIndex - 1, round - 1);
            if (busted)
            {
                DartsBoard.Clean();
                _Top_HintBar.ClearAllTest();
                PlayBustAnimation();
                // During the animal's turn no change-player button is shown after a bust.
                if (!ZeroOneGtl.AnimalTurn)
                {
                    ShowChangePlayerObjec(1);
                }
            }
            else
            {
                // During the animal's turn the darts board is not refreshed; the virtual board
                // shows the throw through ShowTargetArea instead.
                if (ZeroOneGtl.AnimalTurn)
                {

                }
                else
                {
                    DartsBoard.Refresh(gThrow, GM.GJ.CurrentPlayer.GetKey());
                }
            }
        }

        public override void OnTurnFinish()
        {
            var flag = false;
            // The award check is skipped for a busted turn, so flag stays false and _IsAward is
            // cleared.
            var busted = ZeroOneGtl.BustRecord
                        (GM.GJ.CurrentPlayerIndex - 1,
                        GM.GJ.CurrentRound - 1);
            if (!busted)
            {
                Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound),
                    out flag);
            }
            ZeroOneGtl._IsAward = flag;

            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);

            // Variant 1 of the change-player object follows an award, and variant 0 is used
            // otherwise.
            if (flag)
            {
                ShowChangePlayerObjec(1);
            }
            else
            {
                ShowChangePlayerObjec(0);
            }

            int score = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, score.ToString());
            // The change-player object shown above is hidden again at game over or on the animal's
            // turn.
            if (GM.GJ.IsOver || ZeroOneGtl.AnimalTurn)
            {
                HideChangePlayerObject();
            }

        }

        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            var remainScore = ZeroOneGtl.GetRemainScore(GM.GJ.CurrentPlayer);
            // After a round is undone, the hint restarts from throw 0 using the restored remaining
            // score.
            ShowHintBar(remainScore, 0);

            Award.ReverseAward(GM.GJ.CurrentPlayer, GM.GJ.CurrentRound);
            DartsBoard.Clean();

            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, remainScore.ToString());
            ShowCenterScore(remainScore);
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();

            _Top_HintBar.ClearAllTest();

            OptionBoard._OpenReset = false;

            var player = GM.GJ.CurrentPlayer;
            int score = ZeroOneGtl.GetRemainScore(player);
            // Resets the throw counter so the next player starts from the first dart.
            ZeroOneGtl.ThrowCount = 0;
            ShowHintBar(score, 0);
            DartsBoard.Clean();

            ScoreBoard.Refresh(GM.GJ.CurrentRound, player);
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            ShowCenterScore(score);

            PlayerChangeBoard.ShowUp(player);


        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();

            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnRedButtonPressed()
        {
            Debug.Log("red button0");
            base.OnRedButtonPressed();
            // In medley mode, the red button advances the medley result panel when it is visible.
            if (ZeroOneGtl.MedleyMode && _MedleyResultBoard.gameObject.activeSelf)
            {
                _MedleyResultBoard.GetComponent<
                Panel_MedleyAnimalGame_Result>().NextButtonClick();
            }
        }

        public override void OnGameOver()
        {
            base.OnGameOver();

            HideChangePlayerObject();

            bool flag = false;
            // Checks whether the final turn earned an award; a pending or playing award delays the
            // finish sequence.
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out flag);

            // With an award, the finish animation starts at 7 s and the result at 14 s; without
            // one, at 0 s and 7 s. Either way the result follows the animation by 7 s. The Invoke
            // strings must match the method names.
            if (flag || (Award.IsPlaying()))
            {
                Invoke("ShowFinishAnimation", 7.0f);
                Invoke("ShowResult", 14.0f);
            }
            else
            {
                Invoke("ShowFinishAnimation", 0f);
                Invoke("ShowResult", 7.0f);
            }
        }

        #endregion

        public void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {
            Award.GetComponentInChildren<DRAVOVIA.Game.ZeroOne.ZeroOneAwardController>().SetLowTonAward(playerCount, roundCount, flag);

        }

        public override void ShowResult()
        {
            // IsOver is cleared here and set again only in medley mode, which uses the medley
            // result board.
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);

            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(this.ScoreBoard.gameObject, false);

            // Ranks are calculated before either result board is refreshed.
            ZeroOneGtl.CalculateRank();
            if (ZeroOneGtl.MedleyMode)
            {
                GM.GJ.IsOver = true;
                NGUITools.SetActive(_MedleyResultBoard.gameObject, true);
                _MedleyResultBoard.Refresh();
            }
            else
            {
                NGUITools.SetActive(ResultBoard.gameObject, true);
                ResultBoard.Refresh();

            }

            // Removes the animal and the remaining overlays before the result is uploaded.
            DeleteAnimal();
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();

            HideChangePlayerObject();

            GM.NM.GameNet.UploadResult();
        }

        public void ShowVirtualBoard()
        {
            // Disables the option buttons' colliders so they cannot be pressed while the animal
            // throws. DeleteVirtualBoard undoes each step.
            foreach (var btn in _OptionBtn)
            {
                btn.GetComponentInChildren<BoxCollider>().enabled = false;
            }
            _RealTimeStats.NotShowActiveRTS();
            DartsBoard.gameObject.SetActive(false);
            _AnimalThrowPoint.text = string.Empty;
            _AnimalBoard.HideAllChild();
            _ThrowPoint.HideAllChild();
            _AnimalBoard.gameObject.SetActive(true);
            _ThrowPoint.gameObject.SetActive(true);
        }

        public void ShowTargetArea(string key)
        {
            // Does nothing during a human turn.
            if (!ZeroOneGtl.AnimalTurn)
            {
                return;
            }
            _AnimalBoard.ShowTragetArea(GM.GJ.GetAreaName(key));
            var color = Color.white;

            // Single bull, double bull and T20 leave the label empty. Any other dart is shown in
            // green if it contains "D", in red if it contains "T", and in white otherwise. For
            // example, "D16" is green, "T19" is red and "S5" is white.
            if (GM.GJ.GetDart(key).Equals("S-BULL"))
            {
                _AnimalThrowPoint.text = string.Empty;
            }
            else if (GM.GJ.GetDart(key).Equals("D-BULL"))
            {
                _AnimalThrowPoint.text = string.Empty;
            }
            else if (GM.GJ.GetDart(key).Equals("T20"))
            {
                _AnimalThrowPoint.text = string.Empty;
            }
            else
            {
                if (GM.GJ.GetDart(key).Contains("D"))
                {
                    color = Color.green;
                }
                else if (GM.GJ.GetDart(key).Contains("T"))
                {
                    color = Color.red;
                }
                _AnimalThrowPoint.text = GM.GJ.GetDart(key);
                _AnimalThrowPoint.color = color;
            }
        }


        public void ShowThrowArea(string key)
        {
            if (!ZeroOneGtl.AnimalTurn)
            {
                return;
            }
            // Marks where the animal's dart landed, only during the animal's turn.
            _ThrowPoint.ShowTragetArea(GM.GJ.GetAreaName(key));
        }

        public void ShowThrowBullArea()
        {
            if (!ZeroOneGtl.AnimalTurn)
            {
                return;
            }
            // Clears the earlier marks, then marks both areas named by these two fixed keys.
            _ThrowPoint.HideAllChild();
            _ThrowPoint.ShowTragetArea(GM.GJ.GetAreaName("4.0@"));
            _ThrowPoint.ShowTragetArea(GM.GJ.GetAreaName("8.0@"));
        }

        public void DeleteVirtualBoard()
        {
            foreach (var btn in _OptionBtn)
            {
                btn.GetComponentInChildren<BoxCollider>().enabled = true;
            }
            _RealTimeStats.ShowActiveRTS();
            DartsBoard.gameObject.SetActive(true);
            _AnimalThrowPoint.text = string.Empty;
            _AnimalBoard.HideAllChild();
            _ThrowPoint.HideAllChild();
            _ThrowPoint.gameObject.SetActive(false);
            _AnimalBoard.gameObject.SetActive(false);
        }

        public override void ShowFinishAnimation()
        {
            base.ShowFinishAnimation();
            // Moves the finish animation object onto the "Particle" layer after the base class
            // creates it.
            mFinishAnimation.layer = LayerMask.NameToLayer("Particle");

        }

        public void PlayAnimalAnimation(int state)
        {
            // Passes an animal id of -1 with the animation chosen by state.
            var animalid = -1;
            MonoSingleton<AnimalSSPJController>.instance.PlayAnimation(AnimalAnimationState[state], animalid);
        }

        void DeleteAnimal()
        {
            // Destroys the animal through the AnimalSSPJController singleton; ShowResult calls
            // this when the result screen opens.
            MonoSingleton<AnimalSSPJController>.instance.DestroyAnimal();
        }

    }
}
