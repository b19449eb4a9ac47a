/*
 * Runs the screen side of the fun mission mode. It reacts to game-flow callbacks from the base GUI
 * controller, spawns the current mission prefab under _GameUIs, and updates the life bars, mission
 * text, timer label, judge animations, LED effects and the result boards at the end. Game state is
 * read through GameCtl, and the opening sequence ends by calling GameCtl.Init(). Several steps are
 * timed with Invoke by method name or with coroutines, so renaming those methods or changing their
 * delays shifts the sequence. LEDHitActionPlay and mLEDTimerAction are shared by the hit,
 * player-change, mission and judge handlers. While the flag is set, timer ticks leave the LED
 * board alone.
 */
using System.Collections;
using System.Collections.Generic;
using DRAVOVIA.Game.Condition;
using static TeldaDor.GameJudge;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.Condition {
    public class FunMissionGUIController : BaseGameGUIControllor {
        public GameObject[] _FunmissionGame;
        public GameObject _GameUIs;
        private GameObject mSelectionGame;
        public GameObject _ClearAnimation;
        public GameObject _MissAnimation;
        private GameObject mJudgeAnimation;
        public GameObject _MissionJudgeSpawn;
        private bool mMissHit;
        public UILabel _MissionLabel;
        private string mMissiontext;
        private string mMissiontitle;
        public GameObject _FunMissionPlate;
        private GameObject mFunMissionPlate;
        public GameObject _FunMissionSpawn;
        public UILabel _Timer;
        public GameObject _WinnerAnimation;
        private GameObject mWinnerAnimation;
        public GameObject _LifeAnimation;
        public UIGrid _LifeGrid;
        public GameObject _CenterNeon;
        public GameObject _TimeNeon;
        public UISprite[] _LifeBar;
        public BaseGameResultboard _DoublesResultBoard;
        private FunMissionGameController mGameCtl;
        /// <summary>
        /// While true, Timer still updates the label but skips CreateTimerLEDMark, so a hit,
        /// mission or judge LED effect is not overwritten by the countdown display.
        /// </summary>
        private bool LEDHitActionPlay;
        /// <summary>
        /// Holds the pending PlayLedAction coroutine. A newer hit, player change or mission display
        /// stops it before starting its own, so only one timer-color restore is pending.
        /// </summary>
        private IEnumerator mLEDTimerAction;
        /// <summary>
        /// True until the first SetMission after Opening, which then uses the short 0.5 s delay and
        /// clears it.
        /// </summary>
        private bool opening = true;

        public FunMissionGame _SelectionGame {
            // Requires SetRandomGame to have spawned a mission prefab first, because
            // mSelectionGame is null until then.
            get { return mSelectionGame.GetComponent<FunMissionGame>(); }
        }

        public FunMissionGameController GameCtl {
            // Looks the controller up on GM.GJ.GameCtl on every access and stores it in mGameCtl
            // as a side effect.
            get { return mGameCtl = GM.GJ.GameCtl.GetComponent<FunMissionGameController>(); }
        }

        protected override void Start() {
            base.Start();
            InitUI();
        }

        void InitUI() { }


        public override void OnGameStart() {
            base.OnGameStart();
            // StartBGM is invoked by name one second later, so this string must match the method
            // name.
            Invoke("StartBGM", 1f);
            ShowCenterScore(0);
            PlayerBoard.Reset();
            HideScore();
            StopTimerBGM();
            // Resets mission and LED state and starts the life-bar intro, which ends in
            // GameCtl.Init().
            Opening();
        }

        public override void OnGameRestart() {
            // Restores the playing layout that ShowResult hides: the boards go back on, both
            // result boards are turned off and cleared, and then the same opening runs as on a
            // fresh start.
            base.OnGameRestart();
            Invoke("StartBGM", 1f);
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            NGUITools.SetActive(_DoublesResultBoard.gameObject, false);
            HideScore();
            ResultBoard.Clean();
            _DoublesResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            StopTimerBGM();
            Opening();
        }

        public override void OnBoardHit(int round, int gThrow, string key) {
            base.OnBoardHit(round, gThrow, key);


            Log.i("playerIndex:" + GameCtl.ConvertPlayerIndex(GM.GJ.CurrentPlayerIndex));
            // A ConvertPlayerIndex result of 1 picks the first color pair, and every other value
            // gets the second pair.
            if (GameCtl.ConvertPlayerIndex(GM.GJ.CurrentPlayerIndex) == 1) {
                GM.LEDController.TargetHit(key, "7D1B53", "7D2E5A", GM.GJ.CurrentPlayerIndex);
            } else {
                GM.LEDController.TargetHit(key, "007D7D", "03797D", GM.GJ.CurrentPlayerIndex);
            }
            // Stops the previous restore coroutine so it cannot clear LEDHitActionPlay before this
            // hit's 2 s effect has run.
            if (mLEDTimerAction != null) {
                StopCoroutine(mLEDTimerAction);
            }
            LEDHitActionPlay = true;
            mLEDTimerAction = PlayLedAction(2f);
            StartCoroutine(mLEDTimerAction);
        }

        /// <summary>
        /// After the delay, frees the LED board for timer updates and switches it to the timer
        /// color of whoever is the current player at that moment.
        /// </summary>
        public IEnumerator PlayLedAction(float delay) {
            yield return new WaitForSeconds(delay);
            LEDHitActionPlay = false;
            GM.LEDController.TimerColorChange(GM.GJ.CurrentPlayerIndex);
        }

        public override void OnTurnFinish() {
            ShowChangePlayerObjec(4f);
        }

        public override void OnPlayerChange() {
            base.OnPlayerChange();

            GBPlayer player = GM.GJ.CurrentPlayer;

            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            PlayerChangeBoard.ShowUp(player);
            // A new player starts with no miss recorded. The LED board is held for 3 s here,
            // against 2 s after a hit.
            mMissHit = false;
            LEDHitActionPlay = true;
            if (mLEDTimerAction != null) {
                StopCoroutine(mLEDTimerAction);
            }
            mLEDTimerAction = PlayLedAction(3f);
            StartCoroutine(mLEDTimerAction);


        }

        public override void OnRoundChange() {
            base.OnRoundChange();
        }

        public override void OnRoundReverse(List<string> keys) {
            base.OnRoundReverse(keys);
            // After the round's throws are reversed, clears the pending miss and shows 0 for the
            // current player.
            mMissHit = false;
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, "0");
        }

        public override void OnGameOver() {
            base.OnGameOver();

            Ending();
            HideChangePlayerObject();

            bool isGameOver = false;

            // The award check runs only when the game ends before the third throw of the turn.
            if (GM.GJ.CurrentThrow < 3) {
                Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out isGameOver);
            }

            // The ending runs in this order: winner animation at 3 s, finish animation at 8 s and
            // result boards at 15 s after game over. HideAnimation cancels these calls by the same
            // names to skip ahead.
            Invoke("ShowWinAnimation", 3f);
            Invoke("ShowFinishAnimation", 8f);
            Invoke("ShowResult", 15f);
        }

        public override void HideAnimation() {
            // Unity's overloaded bool and == checks treat a destroyed object as null, so this
            // branch runs only while the winner animation is showing. Skipping then removes it,
            // shows the finish animation at once and keeps the 7 s gap to the result, matching the
            // 8 s and 15 s schedule.
            if (mWinnerAnimation && mWinnerAnimation != null) {
                HideWinAnimation();
                if (IsInvoking("ShowFinishAnimation")) {
                    CancelInvoke("ShowFinishAnimation");
                }
                if (IsInvoking("ShowResult")) {
                    CancelInvoke("ShowResult");
                }
                Invoke("ShowFinishAnimation", 0);
                Invoke("ShowResult", 7f);
            }
            else {
                // The winner animation has not appeared yet, so the rest of the sequence is
                // cancelled. The result is shown at once only if it was still pending, so skipping
                // after the result is already up does not rebuild it.
                CancelInvoke("ShowWinAnimation");
                if (IsInvoking("ShowFinishAnimation")) {
                    CancelInvoke("ShowFinishAnimation");
                }
                HideFinishAnimation();
                if (IsInvoking("ShowResult")) {
                    CancelInvoke("ShowResult");
                    ShowResult();
                }
            }
        }

        public void ShowWinAnimation() {
            GM.Sound.StopBGM();
            // Spawned as a child of this object and kept in mWinnerAnimation so HideWinAnimation
            // and HideAnimation can find it.
            mWinnerAnimation = NGUITools.AddChild(gameObject, _WinnerAnimation);
            GM.Sound.PlaySE(SE.Channel.FunMission_GameClear, true);
            HideChangePlayerObject();
        }

        public void HideWinAnimation() {
            if (mWinnerAnimation && mWinnerAnimation != null) {
                Destroy(mWinnerAnimation);
                GM.Sound.StopSE(SE.Channel.FunMission_GameClear);
            }
        }


        public override void ShowFinishAnimation() {
            base.ShowFinishAnimation();
        }

        public override void ShowResult() {

            // Resets GM.GJ.IsOver; while it is true, CreateTimerLEDMark leaves the LED board
            // untouched.
            GM.GJ.IsOver = false;

            // Removes the spawned mission UI before the result boards appear.
            DestroyGame();
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);


            // VS mode uses the doubles board with the team ranking, and other games use the
            // standard board. Rows are filled in grid order: child i-1 receives CurrentGBPlayer(i,
            // false), so player numbers start at 1.
            if (GM.GJ.IsVSMod) {
                NGUITools.SetActive(_DoublesResultBoard.gameObject, true);
                _DoublesResultBoard.GetComponentInChildren<Panel_DoublesGameResult>().TeamRank = GameCtl.TeamRank;
                _DoublesResultBoard.Refresh();
                List<Transform> list = _DoublesResultBoard._Score_Grid.GetChildList();
                for (int i = 1; i <= list.Count; i++) {
                    FunMissionDoublesResultScoreItem resultItem = list[i - 1].GetComponent<FunMissionDoublesResultScoreItem>();
                    resultItem.Refresh(GameCtl.CurrentGBPlayer(i, false));
                }
            }
            else {
                NGUITools.SetActive(ResultBoard.gameObject, true);
                ResultBoard.Refresh();
                List<Transform> list = ResultBoard._Score_Grid.GetChildList();
                for (int i = 1; i <= list.Count; i++) {
                    FunMissionResultScoreItem resultItem = list[i - 1].GetComponent<FunMissionResultScoreItem>();
                    resultItem.Refresh(GameCtl.CurrentGBPlayer(i, false));
                }
            }




            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            // The upload is the last step, after the result boards are filled and the side panels
            // are closed.
            GM.NM.GameNet.UploadResult();

        }

        public void GameClear() {
            _SelectionGame.Clear();
        }

        public void GameMiss() {
            _SelectionGame.Miss();
        }


        /// <summary>
        /// Coroutine that swaps in a mission prefab. index is 1-based, so index 1 spawns
        /// _FunmissionGame[0]. For the first team the UI first slides out, and the 0.1 s wait
        /// matches that 0.1 s slide before the new prefab is added.
        /// </summary>
        public IEnumerator SetRandomGame(int index) {
            _MissionLabel.text = string.Empty;
            if (GameCtl.CheckFirstTeam()) {
                PlayFrameOutGameUI();
            }
            yield return new WaitForSeconds(0.1f);
            string[] gamename = new string[] { "GetScore", "HitTarget", "CountDown", "HalfBomb", "Calculation", "Multiple", "Slot", "FindAnAnimal", "HitTargetBoard" };
            mSelectionGame = null;
            GameObject game = _FunmissionGame[index - 1];
            mSelectionGame = NGUITools.AddChild(_GameUIs, game);
           

        }


        /// <summary>
        /// Destroys every child of _GameUIs, which holds the mission prefab spawned by
        /// SetRandomGame.
        /// </summary>
        public void DestroyGame() {
            foreach (Transform traGame in _GameUIs.transform) {
                Destroy(traGame.gameObject);
            }
        }

        public void FrameInGameUI() {
            // Slides the mission container to local y 0 over 0.1 s. PlayFrameOutGameUI moves it to
            // local y 2000 with the same timing.
            iTween.MoveTo(_GameUIs, iTween.Hash("y", 0, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear));
        }

        public void PlayFrameOutGameUI() {

            iTween.MoveTo(_GameUIs, iTween.Hash("y", 2000, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear));


        }

        private void EndingReset() {
        }
        #region Opening
        private void Opening() {
            mLEDTimerAction = null;
            LEDHitActionPlay = false;
            PlayFrameOutGameUI();
            mMissHit = false;
            opening = true;
            // Clears the title, the text and the label together so the previous game's mission
            // cannot show again.
            mMissiontitle = mMissiontext = _MissionLabel.text = string.Empty;
            // LEDHitActionPlay was just cleared, so when the label is not already 00 this sets it
            // to 00. If the game is not over, it also darkens all 20 LED segments, because a count
            // of zero lights none.
            Timer(0, "00");
            _LifeAnimation.GetComponent<Animator>().Play(Animator.StringToHash("LifeAnimation"), 0, 0);
            // With turnFinish false this only restarts the neon animations; no clear animation is
            // queued.
            ClearAnimation(false, 2f);
            // Runs on GM.PM rather than on this component, so StopCoroutine calls made here do not
            // affect it.
            TeldaDor.GM.PM.StartCoroutine(OpeningAnimation());
        }

        void Ending() {
            // Switches both neon displays to their loop animations for the end of the game.
            _CenterNeon.GetComponent<Animator>().Play(Animator.StringToHash("CenterNeonAnimationLoop"), 0, 0);
            _TimeNeon.GetComponent<Animator>().Play(Animator.StringToHash("TimeBoardAnimationLoop"), 0, 0);
        }

        /// <summary>
        /// Intro for the life bars. After 2.5 s, four steps 0.5 s apart light bars 0 to 3 pink and,
        /// with two players, bars 9 down to 6 green, each step with its own sound. GameCtl.Init()
        /// runs only after the last step, about 4.5 s in. Two-player mode therefore needs at least
        /// ten entries in _LifeBar.
        /// </summary>
        IEnumerator OpeningAnimation() {


            foreach (var bar in _LifeBar) {
                bar.spriteName = "Life";
            }
            yield return new WaitForSeconds(2.5f);
            
            int barIndex = 0;
            int player2Index = 9;

            while (true) {
                switch (barIndex) {
                    case 0:
                        GM.Sound.PlaySE(SE.Channel.FunMission_Life0, true);
                        break;
                    case 1:
                        GM.Sound.PlaySE(SE.Channel.FunMission_Life1, true);
                        break;
                    case 2:
                        GM.Sound.PlaySE(SE.Channel.FunMission_Life2, true);
                        break;
                    default:
                        GM.Sound.PlaySE(SE.Channel.FunMission_Life3, true);
                        break;
                }

                _LifeBar[barIndex].spriteName = "LifePink";
                if (!GameCtl._SinglePlayerMode) {
                    _LifeBar[player2Index].spriteName = "LifeGreen";
                }
                barIndex++;
                player2Index--;
                yield return new WaitForSeconds(0.5f);
                if (barIndex == 4) {
                    break;
                }

            }
            GameCtl.Init();
        }


        /// <summary>
        /// Redraws the lives from scratch: player 1 fills from index 0 upward and player 2 from
        /// GameClearLife - 1 downward. For example, GameClearLife 10 with lives 3 and 2 gives pink
        /// at 0 to 2 and green at 9 and 8.
        /// </summary>
        public void LifeBarSet(int player1Life, int player2Life) {

            Log.i("PlayerLife1:" + player1Life);
            Log.i("PlayerLife2:" + player2Life);

            foreach (var bar in _LifeBar) {
                bar.spriteName = "Life";
            }

            for (int i = 0; i < player1Life; i++) {
                _LifeBar[i].spriteName = "LifePink";
            }
            if (player2Life == 0) {
                return;
            }
            for (int i = GameCtl.GameClearLife - 1; i >= GameCtl.GameClearLife - player2Life; i--) {
                _LifeBar[i].spriteName = "LifeGreen";
            }
        }

        /// <summary>
        /// The first mission after the opening, and any mission when CheckFirstTeam is false,
        /// appears after 0.5 s. Later missions for the first team wait 2.5 s.
        /// </summary>
        public void SetMission(string text1, string text2) {
            if (opening||!GameCtl.CheckFirstTeam()) {
                opening = false;
                TeldaDor.GM.PM.StartCoroutine(MissionRefresh(0.5f, text1, text2));
            }
            else {
                TeldaDor.GM.PM.StartCoroutine(MissionRefresh(2.5f, text1, text2));
            }
        }
        #endregion

        IEnumerator MissionRefresh(float time, string text1, string text2) {
            yield return new WaitForSeconds(time);
            mMissiontext = text2;
            mMissiontitle = text1;
            // mMissiontext is passed to the label's UILocalize rather than set as the label text.
            _MissionLabel.GetComponent<UILocalize>().Localize(mMissiontext);
            // Only the first team gets the LED mission effect, the title plate, the sound and the
            // slide-in. Other teams only get the updated label.
            if (GameCtl.CheckFirstTeam()) {

                LEDHitActionPlay = true;
                GM.LEDController.ShowMission();
                if (mLEDTimerAction != null) {
                    StopCoroutine(mLEDTimerAction);
                }
                mLEDTimerAction = PlayLedAction(1f);
                StartCoroutine(mLEDTimerAction);


                // The plate destroys itself 3 s after its Start.
                mFunMissionPlate = NGUITools.AddChild(_FunMissionSpawn, _FunMissionPlate);
                mFunMissionPlate.GetComponent<FunMissionPlate>().SetMission(mMissiontitle);

                GM.Sound.PlaySE(SE.Channel.FunMission_MissionPanel, true);

                // Cancels any pending slide-in so missions in quick succession schedule only one.
                if (IsInvoking("FrameInGameUI")) {
                    CancelInvoke("FrameInGameUI");
                }
                Invoke("FrameInGameUI", 0.5f);
            }

        }

        #region Judge
        /// <summary>
        /// Always resets the miss flag and restarts both neon animations from frame 0. Only
        /// turnFinish true also queues the clear animation after delay seconds.
        /// </summary>
        public void ClearAnimation(bool turnFinish, float delay = 2f) {
            mMissHit = false;
            _CenterNeon.GetComponent<Animator>().Play(Animator.StringToHash("CenterNeonAnimation"), 0, 0);
            _TimeNeon.GetComponent<Animator>().Play(Animator.StringToHash("TimeBoardAnimation"), 0, 0);
            if (!turnFinish) return;
            
            StartCoroutine(ShowClearAnimation(delay));
        }

        IEnumerator ShowClearAnimation(float delay) {
            yield return new WaitForSeconds(delay);
            GM.Sound.PlaySE(SE.Channel.Funmission_Mission_Success, true);
            mJudgeAnimation = NGUITools.AddChild(_MissionJudgeSpawn, _ClearAnimation);
            // Marks the LED board busy so timer updates do not overwrite OnelineComplete. The flag
            // stays set until a PlayLedAction completes or Opening runs.
            LEDHitActionPlay = true;
            GM.LEDController.OnelineComplete(7);
        }

        public void MissShot() {
            // Only records the miss; the miss animation is shown separately through MissAnimation.
            mMissHit = true;
        }

        public void MissAnimation(float delay = 1f) {
            StartCoroutine(ShowMissAnimation(delay));
        }

        IEnumerator ShowMissAnimation(float delay) {
            yield return new WaitForSeconds(delay);
            GM.Sound.PlaySE(SE.Channel.Funmission_Mission_Failure, true);
            mJudgeAnimation = NGUITools.AddChild(_MissionJudgeSpawn, _MissAnimation);
            LEDHitActionPlay = true;
            GM.LEDController.Half();
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// Acts only when the text changes, so repeated ticks with the same value do nothing.
        /// During an LED effect only the label changes.
        /// </summary>
        public void Timer(int startTime, string time) {
            if (!_Timer.text.Equals(time)) {
                _Timer.text = time;
                if (LEDHitActionPlay) return;
                CreateTimerLEDMark(startTime, time);
            }
        }

        /// <summary>
        /// Builds a 40-character string of twenty 2-character codes, one per segment in numeric
        /// order 1 to 20, and sends it to LightUpTarget. A count of 0 or less gives 00 everywhere.
        /// Otherwise the count is scaled to 1 to 20, that many segments in clockSort order get 02,
        /// and the rest get 00.
        /// </summary>
        private void CreateTimerLEDMark(int startTime, string currenttime) {
            if (GM.GJ.IsOver)
                return;
            int[] clockSort = new int[] { 20, 5, 12, 9, 14, 11, 8, 16, 7, 19, 3, 17, 2, 15, 10, 6, 13, 4, 18, 1 };
            int[] bull40TimeCheck = new int[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 
                11, 11, 12, 12, 13, 13, 14, 14, 15, 15, 16, 16, 17, 17, 18, 18, 19, 19, 20, 20 };
            int[] bull30TimeCheck = new int[] { 1, 2, 2, 3, 4, 4, 5, 6, 6, 7, 8, 8, 9, 10, 10, 11, 12, 12, 13, 14, 14, 
                15, 16, 16, 17, 18, 18, 19, 20, 20 };
            string[] scannerList = new string[20];
            int currentValue = int.Parse(currenttime);
            string scanner = string.Empty;
            if (currentValue <= 0) {
                for (int i = 1; i <= scannerList.Length; i++) {
                    scannerList[i - 1] = "00";
                }
                foreach (string str in scannerList) {
                    scanner += str;
                }
                GM.LEDController.LightUpTarget(scanner);
                return;
            }
            // With a 40 s start, 7 s left maps to 4. With a 30 s start, 3 s left maps to 2. Any
            // other start uses the count directly.
            if (startTime == 40) {
                currentValue = bull40TimeCheck[currentValue - 1];
            }
            else if (startTime == 30) {
                currentValue = bull30TimeCheck[currentValue - 1];
            }
            bool b = false;
            // Codes are stored at clockSort value - 1. b is set only after the current entry is
            // written, so exactly the first currentValue entries are lit: a count of 3 lights
            // segments 20, 5 and 12. A count above 20 never sets b, so every segment gets 02.
            for (int i = 1; i <= scannerList.Length; i++) {
                int clockW = clockSort[i - 1] - 1;
                if (b) {
                    scannerList[clockW] = "00";
                }
                else {
                    scannerList[clockW] = "02";
                }
                if (currentValue == i) {
                    b = true;
                }
            }
            foreach (string str in scannerList) {
                scanner += str;
            }
            GM.LEDController.LightUpTarget(scanner);
        }

        /// <summary>
        /// Returns true whenever startTime is 20 or less; above 20 it needs a timeCount of at least
        /// 3. For example, (30, 2) is false, while (30, 3) and (15, 0) are true.
        /// </summary>
        private bool OverTimeCheck(int startTime, int timeCount) {
            bool b = false;
            if (startTime > 20) {
                if (timeCount >= 3) {
                    b = true;
                }
            }
            else {
                b = true;
            }
            return b;
        }
        #endregion

        #region CenterText
        /// <summary>
        /// Sets the base class flag _Disable_Center_Score to false before showing; HideScore sets
        /// it to true before hiding.
        /// </summary>
        public void ShowScore(int score) {
            _Disable_Center_Score = false;
            ShowCenterScore(score);
        }

        public void HideScore() {
            _Disable_Center_Score = true;
            HideCenterScore();
        }
        #endregion

        #region SE

        /// <summary>
        /// Invoked by name from OnGameStart and OnGameRestart.
        /// </summary>
        private void StartBGM() {
            GM.Sound.PlayBGM(BGM.Channel.FunMission);
        }
        private void StopBGM() {
            GM.Sound.StopBGM();
        }

        public void StartTimerBGM() {
            // Uses the AudioSource on the timer label, separate from the GM.Sound channels.
            _Timer.GetComponent<AudioSource>().Play();
        }

        public void StopTimerBGM() {
            _Timer.GetComponent<AudioSource>().Stop();
        }
        #endregion

    }
}
