/*
 * Abstract base for a game screen's UI. It finds its boards among its children on first use, and
 * Init subscribes its handlers to the GameJudge events and the network callbacks. It runs the
 * end-of-game sequence (finish animation, result board, result upload) and the change-player
 * prompt. It also runs a coroutine that changes player automatically after a timeout. Init must
 * run before any event arrives. OnDisable drops the network callbacks and OnDestroy drops the
 * judge subscriptions.
 */
using UnityEngine;
using System.Collections;
using DRAVOVIA.NET;
using TeldaDor;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI
{
    //Control basc UI logical
    public abstract class BaseGameGUIControllor : MonoBehaviour
    {
        /// <summary>
        /// Cached by the matching properties below, which look them up on first access.
        /// </summary>
        protected BaseGameDartsboard mDartsboard;
        protected BaseGameScoreboard mScoreboard;
        protected BaseGamePlayerboard mPlayersboard;
        protected BaseGameRoundChangeboard mRoundChangeboard; 
        protected BaseGameResultboard mResultboard;
        protected BaseGamePlayerChangeboard mPlayerChangeboard;

        protected Game_Center_Score mCerScore;
        protected Panel_GameOption mOptionboard;

        protected GameObject mFinishAnimation;
        /// <summary>
        /// The GameJudge that Init subscribed to, kept so the handlers are removed from that same
        /// instance.
        /// </summary>
        private GameJudge mJudge;


        protected NomalEffectControllor mEffectCtl;
        protected NomalAwardControllor mAwardCtl;

        public bool _Disable_Center_Score = false;
        public bool _Disable_ChangePlayerObject = false;

        public UILabel _GameTitle;
        public GameObject _FinishObject;
        public GameObject _ChangePlayerObject;

        #region Auto change player
        /// <summary>
        /// The running countdown coroutine, kept so StopCountToAutoChangePlayer can stop it. Null
        /// when none runs.
        /// </summary>
        private IEnumerator mAutoChangePlayMethod = null;
        private bool mCountFlag;
        private bool mCountStart;
        #endregion

        /// <summary>
        /// <para>GUI controllors basic method.
        /// <para>When the game was start will be execute once</para>.
        /// </summary>
        protected virtual void Start()
        {
            // Hides the panels switched off in the inspector. _GameTitle must be assigned, or
            // setting the title throws.
            if (_Disable_Center_Score)
            {
                HideCenterScore();
            }

            if (_Disable_ChangePlayerObject)
            {
                HideChangePlayerObject();
            }

            _GameTitle.text = GM.DBM.gameInfo.gameName;
        }

        private void OnDisable() {
            // Removes the upload callback and the net-state handler that Init added, and cancels
            // any pending upload.
            GM.NM.GameNet.UnReg_UploadResult(OnGameResultUpload_CallBack);
            GM.NM.OnNetStateCallback -= OnNetState_CallBack;
            GM.NM.GameNet.CancelUpload();
        }

        private void OnDestroy() {
            UnRegGameJudgeEvents();
        }

        private void UnRegGameJudgeEvents() {
            // Only the judge that Init subscribed to; GM.GJ would make a new one.
            if (mJudge == null) {
                return;
            }
            mJudge.OnGameStart -= OnGameStart;
            mJudge.OnBoardHit -= OnBoardHit;
            mJudge.OnRoundReverse -= OnRoundReverse;
            mJudge.OnTurnFinish -= OnTurnFinish;
            mJudge.OnRoundChange -= OnRoundChange;
            mJudge.OnPlayerChange -= OnPlayerChange;
            mJudge.OnGameOver -= OnGameOver;
            mJudge.OnGameRestart -= OnGameRestart;
            mJudge.OnRedButtonPressed -= OnRedButtonPressed;
        }

        private void OnGameResultUpload_CallBack(bool success) {
            if (success) {
               Log.w("data callback successfull");
               // On success the upload is cancelled. A failure is only logged, with no retry here.
               GM.NM.GameNet.CancelUpload();
            }
            else {
               Log.w("data callback  failed");
            }
        }

        private void OnNetState_CallBack(NetManager.State state) {
            // Only OFFLINE, TIMEOUT and ERROR are logged. Any other state is ignored.
            switch (state)
            {
                case NetManager.State.OFFLINE:
                   Log.w("OFFLINE");
                    break;
                case NetManager.State.TIMEOUT:
                   Log.w("TIMEOUT");
                    break;
                case NetManager.State.ERROR:
                   Log.w("ERROR");
                    break;    
            }
        }

        /// <summary>
        /// Get effect controler
        /// </summary>
        /// <value>Effect</value>
        public NomalEffectControllor Effect
        {
            get
            {
                // Unity's == is also true for a destroyed object, so a destroyed controller is
                // looked up again.
                if (mEffectCtl == null)
                {
                    // Searched scene-wide, unlike most of the other getters, which search only
                    // this object's children.
                    mEffectCtl = FindObjectOfType<NomalEffectControllor>();
                }
                return mEffectCtl;
            }
        }

        /// <summary>
        /// Get effect controllor.
        /// </summary>
        /// <returns>The effect controllor.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetEffect<T>() where T : Component
        {
            // Returns the component on the effect controller's object. It throws if no
            // NomalEffectControllor was found.
            return Effect.GetComponent<T>();
        }

        public NomalAwardControllor Award
        {
            get
            {
                if (mAwardCtl == null)
                {
                    // Called without includeInactive, so an inactive award controller is not found
                    // and Award stays null.
                    mAwardCtl = GetComponentInChildren<NomalAwardControllor>();
                }
                return mAwardCtl;
            }
        }

        public T GetAward<T>() where T : Component
        {
            return Award.GetComponent<T>();
        }


        /// <summary>
        /// Get center score
        /// </summary>
        /// <value>Center score</value>
        public Game_Center_Score CerScore
        {
            get
            {
                if (mCerScore == null)
                {
                    // includeInactive is true, so panels are found even while hidden.
                    mCerScore = GetComponentInChildren<Game_Center_Score>(true);
                }
                return mCerScore;
            }
        }

        /// <summary>
        /// Get round board
        /// </summary>
        /// <value>Round</value>
        public BaseGameRoundChangeboard RoundChangeBoard
        {
            get
            {
                if (mRoundChangeboard == null)
                {
                    mRoundChangeboard = GetComponentInChildren<BaseGameRoundChangeboard>(true);
                }
                return mRoundChangeboard;
            }
        }

        /// <summary>
        /// Get control panel
        /// </summary>
        /// <value>Options</value>
        public Panel_GameOption OptionBoard
        {
            get
            {
                if (mOptionboard == null)
                {
                    mOptionboard = GetComponentInChildren<Panel_GameOption>(true);
                }
                return mOptionboard;
            }
        }

        /// <summary>
        /// Get dartsboard.
        /// </summary>
        /// <value>Dartsboard</value>
        public BaseGameDartsboard DartsBoard
        {
            get
            {
                if (mDartsboard == null)
                {
                    mDartsboard = GetComponentInChildren<BaseGameDartsboard>(true);
                }
                return mDartsboard;
            }
        }

        /// <summary>
        /// Get score board
        /// </summary>
        /// <value>Scoreboard</value>
        public BaseGameScoreboard ScoreBoard
        {
            get
            {
                if (mScoreboard == null)
                {
                    mScoreboard = GetComponentInChildren<BaseGameScoreboard>(true);
                }
                return mScoreboard;
            }
        }

        /// <summary>
        /// Get players board
        /// </summary>
        /// <value>Playgerboard</value>
        public BaseGamePlayerboard PlayerBoard
        {
            get
            {
                if (mPlayersboard == null)
                {
                    mPlayersboard = GetComponentInChildren<BaseGamePlayerboard>(true);
                }
                return mPlayersboard;
            }
        }

        /// <summary>
        /// Get result board
        /// </summary>
        /// <value>Resultboard</value>
        public BaseGameResultboard ResultBoard
        {
            get
            {
                if (mResultboard == null)
                {
                    mResultboard = GetComponentInChildren<BaseGameResultboard>(true);
                }
                if(mResultboard == null){
                    // Falls back to a scene-wide search when the result board is not a child of
                    // this object.
                    mResultboard = FindObjectOfType<BaseGameResultboard>();
                }
                return mResultboard;
            }
        }
        /// <summary>
        /// Get playerChange board
        /// </summary>
        public BaseGamePlayerChangeboard PlayerChangeBoard
        {
            get
            {
                if (mPlayerChangeboard == null)
                {
                    mPlayerChangeboard = GetComponentInChildren<BaseGamePlayerChangeboard>(true);
                }
                return mPlayerChangeboard;
            }
        }

        /// <summary>
        /// Init method of all panel.
        /// </summary>
        public virtual void Init()
        {
            // Subscribes every game-judge event; earlier subscriptions are removed first, so calling
            // Init twice does not fire each handler twice.
            UnRegGameJudgeEvents();
            mJudge = GM.GJ;
            GM.GJ.OnGameStart += OnGameStart;
            GM.GJ.OnBoardHit += OnBoardHit;
            GM.GJ.OnRoundReverse += OnRoundReverse;
            GM.GJ.OnTurnFinish += OnTurnFinish;
            GM.GJ.OnRoundChange += OnRoundChange;
            GM.GJ.OnPlayerChange += OnPlayerChange;
            GM.GJ.OnGameOver += OnGameOver;
            GM.GJ.OnGameRestart += OnGameRestart;
            GM.GJ.OnRedButtonPressed += OnRedButtonPressed;

            // Network callbacks are added on every Init but removed only in OnDisable.
            GM.NM.GameNet.Reg_UploadResult(OnGameResultUpload_CallBack, true);
            GM.NM.OnNetStateCallback += OnNetState_CallBack;


            // Each getter must find its board, or the Init call on it throws.
            DartsBoard.Init();  
            ScoreBoard.Init();
            PlayerBoard.Init();
            RoundChangeBoard.Init();
            ResultBoard.Init();
            PlayerChangeBoard.Init();

            HideChangePlayerObject();
        }

        /// <summary>
        /// When change player object be clicked will be execute
        /// </summary>
        public virtual void OnPlayerChangeClick()
        {
            GM.GJ.ChangePlayer();
        }

        /// <summary>
        /// When the game over show result
        /// </summary>
        public virtual void ShowResult()
        {            
            // Clears IsOver, plays the finish sound except in two game types, swaps the play
            // boards for the result board, then uploads the result last.
            GM.GJ.IsOver = false;
            if( GM.DBM.gameInfo.game != GameInfo.Game.SPIDER_GAME 
            && GM.DBM.gameInfo.game != GameInfo.Game.PIRATES)
            {
                GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            }

            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
                GM.NM.GameNet.UploadResult();
        }

        /// <summary>
        /// Shows the change player objec.
        /// </summary>
        /// <param name="time">Time.</param>
        public virtual void ShowChangePlayerObjec(float time = 1)
        {
            // Marks the judge as waiting and schedules the prompt after time seconds. The rest
            // only decides whether to start the auto-change countdown.
            GM.GJ.IsWaitForChange = true;
            Invoke("IEShowChangePlayerObjec", time);

            // No countdown for online games, after the game is over, when auto change is off, or
            // on an animal turn in an animal game.
            if (GM.GJ.OnlineGame || GM.GJ.IsOver || !PrefsUtil.AutoChangeEnable) return;

            if (GM.GJ.AnimalGame && GM.GJ.IsAnimalTurn) return;

            if (Award.IsPlaying())
            {
                // Six extra seconds while an award animation plays. For example, an interval of 10
                // gives 16 seconds before the player changes.
                StartCountToAutoChangePlayer(0, PrefsUtil.AutoChangeInterval + 6, false);
            }
            else
            {
                StartCountToAutoChangePlayer(0, PrefsUtil.AutoChangeInterval, false);
            }
        }

        public void IEShowChangePlayerObjec()
        {
            // Checked when the delayed call fires, so the flag still applies to prompts scheduled
            // earlier.
            if (_Disable_ChangePlayerObject) return;
            NGUITools.SetActive(_ChangePlayerObject, true);
        }

        /// <summary>
        /// Hides the change player object.
        /// </summary>
        public virtual void HideChangePlayerObject()
        {
            // Cancels a pending delayed show, so the prompt cannot reappear after being hidden.
            if (IsInvoking("IEShowChangePlayerObjec"))
            {
                CancelInvoke("IEShowChangePlayerObjec");
            }
            NGUITools.SetActive(_ChangePlayerObject, false);
        }

        /// <summary>
        /// Shows the center score.
        /// </summary>
        /// <param name="score">Score.</param>
        public virtual void ShowCenterScore(int score)
        {
            if (_Disable_Center_Score == true) return;

            CerScore.ShowUp(score);
        }

        /// <summary>
        /// Hides the center score.
        /// </summary>
        public virtual void HideCenterScore()
        {
            CerScore.CloseDown();
        }

        /// <summary>
        /// Shows the option menu.
        /// </summary>
        public virtual void ShowOptionMenu()
        {
            OptionBoard.ShowOptionMenu();
        }

        /// <summary>
        /// Hides the option monu.
        /// </summary>
        public virtual void HideOptionMenu()
        {
            OptionBoard.HideOptionMenu();
        }

        /// <summary>
        /// Shows the finish animation
        /// </summary>
        public virtual void ShowFinishAnimation()
        {
            GM.Sound.PlaySE(SE.Channel.GameEnd, true);
            // Instantiates the finish prefab as a child and keeps the instance so
            // HideFinishAnimation can destroy it.
            mFinishAnimation = NGUITools.AddChild(gameObject, _FinishObject);
            GM.LEDController.GameEnd();
        }

        /// <summary>
        /// Hides the finish animation.
        /// </summary>
        public virtual void HideFinishAnimation()
        {
            if (mFinishAnimation != null)
            {
                Destroy(mFinishAnimation);
            }
        }

        /// <summary>
        /// When the board was hit will be execute
        /// </summary>
        /// <param name="round">Round.</param>
        /// <param name="gThrow">GThrow.</param>
        /// <param name="key">Key.</param>
        public virtual void OnBoardHit(int round, int gThrow, string key)
        {
            // Any hit closes the player-change panel.
            PlayerChangeBoard.CloseDown();  
        }

        public virtual void OnTurnFinish()
        {
            bool isPlayAward = false;
            // Shows an award for the keys of the current round. If one plays, the prompt waits the
            // default 1 second; otherwise it appears at once.
            Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out isPlayAward);
            if (isPlayAward) { ShowChangePlayerObjec(); } else { ShowChangePlayerObjec(0); }
            // On game over the scheduled prompt is cancelled and hidden, even though
            // ShowChangePlayerObjec has just scheduled it.
            if (GM.GJ.IsOver) { HideChangePlayerObject(); }
        }

        public virtual void OnRoundChange()
        {
        }

        public virtual void OnPlayerChange()
        {
            // A player change stops any award, prompt and countdown left from the previous turn.
            Award.StopAward();
            HideChangePlayerObject();
            StopCountToAutoChangePlayer();
        }

        public virtual void OnRoundReverse(List<string> keys)
        {
            Award.StopAward();
            HideChangePlayerObject();
            StopCountToAutoChangePlayer();
        }

        public virtual void OnGameRestart()
        {
            // The LED start and the countdown stop run only offline. The award, panel and prompt
            // are reset in every case.
            if (!GM.GJ.OnlineGame)
            {
                GM.LEDController.GameStart();
                StopCountToAutoChangePlayer();
            }
            Award.StopAward();
            PlayerChangeBoard.CloseDown();
            HideChangePlayerObject();
        }

        public virtual void OnRedButtonPressed()
        {
            // Skips the end-of-game animations. It does nothing until the game is over.
            HideAnimation();
        }

        public virtual void OnGameOver()
        {
            StopCountToAutoChangePlayer();
        }

        public virtual void OnGameStart()
        {
            if (!GM.GJ.OnlineGame)
            {
                GM.LEDController.GameStart();
                StopCountToAutoChangePlayer();
            }
        }

        public virtual void HideAnimation()
        {
            if (!GM.GJ.IsOver) { return; }

            // If an award is still playing, it is stopped and the finish sequence is rescheduled:
            // the animation now and the result after 7 seconds.
            if (Award.IsPlaying())
            {
                Award.StopAward();
                if (IsInvoking("ShowFinishAnimation"))
                {
                    CancelInvoke("ShowFinishAnimation");
                }
                if (IsInvoking("ShowResult"))
                {
                    CancelInvoke("ShowResult");
                }
                Invoke("ShowFinishAnimation", 0);
                Invoke("ShowResult", 7);
            }
            else
            {
                if (IsInvoking("ShowFinishAnimation"))
                {
                    CancelInvoke("ShowFinishAnimation");
                }
                // Otherwise the finish animation is dropped. If the result was still scheduled, it
                // is shown at once; if not, nothing is shown.
                HideFinishAnimation();
                if (IsInvoking("ShowResult"))
                {
                    CancelInvoke("ShowResult"); ShowResult();
                }
            }
        }

        #region Auto change player

        private IEnumerator CountToAutoChangePlayer(float delay, string counterId, int coolTime = 15, bool showTip = true)
        {
            // Waits delay seconds, marks the count as started, waits coolTime more, then changes
            // player unless stopped first.
            yield return new WaitForSeconds(delay);

            mCountStart = true;

            yield return new WaitForSeconds(coolTime);
            GM.GJ.ChangePlayer();
        }

        public void StartCountToAutoChangePlayer(float delay = 20f, int coolTime = 15, bool showTip = true)
        {
            // Only while a game runs. Any earlier countdown is stopped first, so at most one runs.
            if (!GM.GJ.IsGaming) return;
            StopCountToAutoChangePlayer();
            mAutoChangePlayMethod = CountToAutoChangePlayer(delay, GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId, coolTime, showTip);
            StartCoroutine(mAutoChangePlayMethod);
        }

        public void StopCountToAutoChangePlayer()
        {
            // Safe to call when no countdown runs. It also clears the started flag.
            if (mAutoChangePlayMethod != null)
            {
                StopCoroutine(mAutoChangePlayMethod);
                mAutoChangePlayMethod = null;
            }
            mCountStart = false;
        }
        #endregion
    }
}
