/*
 * Runs a dart mode in which each turn draws one of nine mini-games at random. The chosen game's
 * init and judge methods are wired into the GameInit and GameJudge delegates, and a countdown
 * timer starts after a short delay. Board hits arrive through OnBoardHit and go to the active
 * judge, which ends the turn through Clear or Miss; both update life counters on
 * FunMissionGBplayer records and then call GM.GJ.OnTurnFinish. Random targets are rolled only
 * while player 1 or 3 is up and are kept in fields, so the following player gets the same mission.
 * Lives are cached before each turn so OnRoundReverse can restore them and replay the previous
 * game type.
 */
namespace DRAVOVIA.Game.Condition
{
    using DRAVOVIA;
    using DRAVOVIA.Game.UI.Condition;
    using TeldaDor;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using DartsAreaNames = TeldaDor.GameJudge.DartsAreaNames;

    public class FunMissionGameController : BaseGameControllor
    {
        /// <summary>
        /// 1-based number of the player whose turn is running; OnPlayerChange copies it from
        /// GM.GJ.CurrentPlayerIndex after each player change.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;
        /// <summary>
        /// Dart number last passed to OnBoardHit. A value of 0 means no dart has been thrown this
        /// turn, which OnPlayerChange uses to decide whether the pre-turn cache still has to be
        /// taken.
        /// </summary>
        private int mThrowCount;
        private int[] mPlayerThrowCount;
        /// <summary>
        /// Game type (1 to 9) drawn for this turn. It is stored in the player's history on the
        /// first dart, so the same type is not drawn again for that player and reverse can restore
        /// it.
        /// </summary>
        private int mGameType;
        [SerializeField]
        public bool _FakeVSMod;
        [SerializeField]
        public int _FakeGameType;
        [SerializeField]
        public int _FakeClearLife;
        /// <summary>
        /// Countdown length in seconds; SelectGame sets it to 20 each turn and raises it for the
        /// calculation and slot games.
        /// </summary>
        private int mGameTime = 20;
        /// <summary>
        /// Set once the turn's result is decided. Miss and GameEndJudge return early while it is
        /// set, so a timeout or player change after a clear cannot count a second result.
        /// </summary>
        private bool mRoundEnd;
        /// <summary>
        /// Rebuilt by Init and SelectGame: GameClear and GameMiss forward to the GUI, and GameInit
        /// holds the current mini-game's setup method.
        /// </summary>
        public Del_GameInit GameClear;
        public Del_GameInit GameInit;
        public Del_GameInit GameMiss;
        /// <summary>
        /// Score of the previous dart in the count-down game; reset to 100 before each count-down
        /// game, and every dart has to score strictly below it.
        /// </summary>
        private int previewScore = 100;
        /// <summary>
        /// Per-player records, indexed by player number minus one. In VS mode, lives, slot scores
        /// and game-type history go to the two team records instead, while these receive the Clear
        /// and Miss tallies.
        /// </summary>
        private FunMissionGBplayer[] mFunMissionGBplayer;
        private FunMissionGBplayer[] mFunMissionGBTeam;

        private int currentscore;
        /// <summary>
        /// Ranks of team A and team B, filled by SetRank when the game ends.
        /// </summary>
        private int[] mTeamRank = new int[2];
        /// <summary>
        /// Game type for the round; 0 asks SelectGame to draw a new one. OnPlayerChange clears it
        /// only when the first side is up, so the second side plays the same game.
        /// </summary>
        private int mRoundGameType;
        /// <summary>
        /// Remaining values that make CalculationJudge and SlotGameEndJudge fail after the second
        /// dart; CreateMultipleList also leaves these values out of the multiples list.
        /// </summary>
        private int[] forbiddenScore = new int[] { 
            0x17, 0x19, 0x1d, 0x23, 0x25, 0x29, 0x2b, 0x2c, 0x2e, 0x2f, 0x31, 0x34, 0x35, 0x37, 0x38, 0x3a, 
            0x3b
         };
        /// <summary>
        /// Remaining values that make CalculationJudge and SlotGameEndJudge fail after the first
        /// dart.
        /// </summary>
        private int[] forbidenScore_overhandred = new int[] { 0x67, 0x6d, 0x70, 0x71, 0x73, 0x74, 0x76, 0x77 };
        private List<int> multipleList = new List<int>();
        private List<string> randomArea = new List<string>();
        /// <summary>
        /// True while the countdown runs; Update advances time only then.
        /// </summary>
        private bool mTimer;
        /// <summary>
        /// Seconds elapsed since TimerStart, counted upward by Update; TimerStop copies it to
        /// tTimeRemainCache and zeroes it.
        /// </summary>
        private float tTimeRemain;
        private float tTimeRemainCache;

        public Del_GameJudge GameJudge;
        private int normScore;

        /// <summary>
        /// Mode of the get-score game: 1 asks for a total above normScore, 0 for a total that stays
        /// below it.
        /// </summary>
        private int norm;
        /// <summary>
        /// Active hit-target mission, 1 to 5, kept between sides because only the first side rolls
        /// it.
        /// </summary>
        private int targetNumber;

        /// <summary>
        /// Area labels passed to the GUI for the hit-target mission.
        /// </summary>
        private List<string> mHitList;

        /// <summary>
        /// Ring letters still to be hit in hit-target mission 4; each entry is removed once matched
        /// so it counts only once.
        /// </summary>
        private List<string> mHitJudgeList;

        /// <summary>
        /// Hits so far in the hit-target mission; clearCount is the number needed to clear, and
        /// notclearCount the number of misses that ends the turn.
        /// </summary>
        private int hitCount;
        private int missCount;
        private int clearCount;

        private int notclearCount;

        /// <summary>
        /// Board half that clears in the half-bomb game (0 or 1), compared with the result of
        /// HitAreaIndex.
        /// </summary>
        private int safeIndex;
        /// <summary>
        /// 0 for addition and 1 for multiplication in the calculation game; left and right are its
        /// operands, and answerScore is their result.
        /// </summary>
        private int calIndex;
        private int answerScore;
        private int left;
        private int right;
        /// <summary>
        /// Base number of the multiples game, rolled only by the first side.
        /// </summary>
        private int randnumber;
        /// <summary>
        /// Position in randomArea of the number that clears the find-an-animal game.
        /// </summary>
        private int clearIndex;
        /// <summary>
        /// Tells the TargetAreaAnimation loop to leave. It is set by a dart hit, by SelectGame and
        /// by TimerStop.
        /// </summary>
        private bool stopAnimation;
        /// <summary>
        /// Group layout of the hit-target-board game (0 to 3), rolled only by the first side.
        /// </summary>
        private int targetgametype;
        /// <summary>
        /// Area name of the dart that stopped the board animation.
        /// </summary>
        private string mHitTarget;
        /// <summary>
        /// Stays false during the board animation's opening delay, and HitTargetBoardJudge ignores
        /// darts until it is set.
        /// </summary>
        private bool gameStart;
        /// <summary>
        /// Groups of board areas lit in turn. The group at the same index in targetLists holds the
        /// number strings that count as a hit for it.
        /// </summary>
        private List<List<DartsAreaNames>> animationLists = new List<List<DartsAreaNames>>();
        private List<List<string>> targetLists = new List<List<string>>();
        /// <summary>
        /// Score type written into each result entity at game over.
        /// </summary>
        protected string mScoreType = "201";

        public int[] TeamRank
        {
            get
            {
                return mTeamRank;
            }
        }

        /// <summary>
        /// Side that plays after the current one, used to reach the opponent's life record. It is 1
        /// for a single player; in VS mode it is the other team (team 2 while player 1 or 3 is up);
        /// otherwise it is 2 when player 1 is up and 1 for anyone else. Callers pass next: true so
        /// the value is used as a team index directly.
        /// </summary>
        private int mNextPlayerIndex
        {
            get
            {
                if (GM.GJ.PlayerCount == 1)
                {
                    return 1;
                }
                else if (GM.GJ.IsVSMod)
                {
                    if (CheckFirstTeam())
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    if (mPlayerIndex == 1)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }



        /// <summary>
        /// Life a side must reach to end the game; Start sets 10 unless the test override applies.
        /// </summary>
        public int GameClearLife
        {
            get;
            set;
        }

        /// <summary>
        /// Fetched from the GUI's children on every access rather than cached.
        /// </summary>
        public FunMissionGUIController GameGUI
        {
            get
            {
                return GM.GJ.GameCtl.GUI.GetComponentInChildren<FunMissionGUIController>();
            }
        }

        public bool _SinglePlayerMode
        {
            get
            {
                if (GM.GJ.PlayerCount == 1)
                {
                    return true;
                }
                return false;
            }
        }

        public FunMissionGBplayer[] FunMissionTeam
        {
            get
            {
                return mFunMissionGBTeam;
            }
        }

        /// <summary>
        /// Returns the life and score record for a player number. In VS mode, ConvertPlayerIndex
        /// maps 3 to 1 and 4 to 2, so players 1 and 3 share team A's record and players 2 and 4
        /// share team B's; next skips the mapping for values that are already team indexes. Numbers
        /// below 1 fall back to the first record.
        /// </summary>
        public FunMissionGBplayer CurrentGBPlayer(int playerIndex, bool next = false)
        {
            if (GM.GJ.IsVSMod)
            {
                if (playerIndex < 1)
                {
                    return this.FunMissionTeam[0];
                }
                if (!next)
                    playerIndex = ConvertPlayerIndex(playerIndex);

                return FunMissionTeam[playerIndex - 1];
            }
            else if (playerIndex < 1)
            {
                return this.mFunMissionGBplayer[0];
            }
            return this.mFunMissionGBplayer[playerIndex - 1];
        }

        /// <summary>
        /// Integer halving maps the second pair of players onto teams: 3 / 2 = 1 and 4 / 2 = 2,
        /// while 1 and 2 pass unchanged.
        /// </summary>
        public int ConvertPlayerIndex(int index)
        {
            if (!GM.GJ.IsVSMod)
                return index;

            if (index >= 3)
                index /= 2;

            return index;
        }

        /// <summary>
        /// Reads the per-player array, not the team array, even in VS mode; index is the 1-based
        /// player number.
        /// </summary>
        public FunMissionGBplayer GetFunMissionGBTeamPlayer(int index)
        {
            return mFunMissionGBplayer[index - 1];
        }

        /// <summary>
        /// Goes through CurrentGBPlayer, so in VS mode the history returned is the team's.
        /// </summary>
        public int GetPlayerBeforeGametype(int playerIndex)
        {
            return CurrentGBPlayer(playerIndex).GetBeforeGameType();
        }

        public List<int> GetPlayerBeforeGametypeList(int playerIndex)
        {
            return CurrentGBPlayer(playerIndex).BeforeGameTypeList;
        }

        /// <summary>
        /// MaxRound is set high, leaving GameEndJudge's life check as the end condition used here.
        /// OnPlayerChange is subscribed before base.Start runs.
        /// </summary>
        protected override void Start()
        {
            GameClearLife = 10;
            if (_FakeTest)
            {
                GM.GJ.IsVSMod = _FakeVSMod;
                GameClearLife = _FakeClearLife;
            }
            GM.GJ.MaxRound = 1000;

            GM.GJ.OnPlayerChange += OnPlayerChange;
            base.Start();
        }

        protected override void OnGameStart()
        {
            base.OnGameStart();
        }

        protected override void OnGameRestart()
        {
            base.OnGameRestart();
        }

        /// <summary>
        /// Arrays are sized from GM.GJ.PlayerCount and IsVSMod, so those must be set first.
        /// GameClear and GameMiss are cleared before the GUI handlers are added, so calling Init
        /// again does not fire them twice. The first mini-game is then started through GM.PM's
        /// coroutine runner.
        /// </summary>
        public void Init()
        {
            mPlayerThrowCount = new int[GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;
            mRoundEnd = false;
            CreatePlayerData();
            GameClear = null;
            GameMiss = null;
            GameClear += GameGUI.GameClear;
            GameMiss += GameGUI.GameMiss;
            GameGUI.DestroyGame();
            GM.PM.StartCoroutine(SelectGame());
        }

        /// <summary>
        /// Creates one record per player, plus two team records in VS mode.
        /// </summary>
        private void CreatePlayerData()
        {
            mFunMissionGBplayer = new FunMissionGBplayer[GM.GJ.PlayerCount];
            for (int a = 0; a < mFunMissionGBplayer.Length; a++)
            {
                mFunMissionGBplayer[a] = new FunMissionGBplayer();
            }
            if (GM.GJ.IsVSMod)
            {
                GBPlayer.TeamTagEnum[] t = new GBPlayer.TeamTagEnum[] { GBPlayer.TeamTagEnum.A, GBPlayer.TeamTagEnum.B };
                mFunMissionGBTeam = new FunMissionGBplayer[2];
                for (int z = 0; z < this.mFunMissionGBTeam.Length; z++)
                {
                    this.mFunMissionGBTeam[z] = new FunMissionGBplayer();
                }
            }



        }

        /// <summary>
        /// On the first dart of a turn, records the drawn game type in the history and caches both
        /// sides' lives so reverse can restore them. Every dart is then forwarded to the judge that
        /// SelectGame attached.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            if (gThrow == 1)
            {
                CurrentGBPlayer(mPlayerIndex).SetBeforeGameTypeList(mGameType);
                CurrentGBPlayer(mPlayerIndex).CachePlayerLife();
                CurrentGBPlayer(mNextPlayerIndex,true).CachePlayerLife();
            }
            mThrowCount = gThrow;
            GameJudge(round, gThrow, key);
        }

        /// <summary>
        /// GameEndJudge runs first and sets mRoundEnd, so the Miss that TimerStop issues afterwards
        /// returns without effect.
        /// </summary>
        protected override void OnTurnFinish()
        {
            GameEndJudge();
            TimerStop();
        }

        /// <summary>
        /// On a forward change, a turn with no dart is cached the same way OnBoardHit would cache
        /// it, and an undecided turn counts as a miss. The old mini-game is then destroyed and a
        /// new selection starts; mRoundGameType is cleared first when the first side is up, so a
        /// fresh type is drawn. On a reverse click, only the throw count is set to 3. Both paths
        /// then adopt the new current player and round.
        /// </summary>
        private void OnPlayerChange()
        {
            if (!GM.GJ.ClickReverse)
            {
                if (mThrowCount == 0)
                {
                    CurrentGBPlayer(mPlayerIndex).SetBeforeGameTypeList(mGameType);
                    CurrentGBPlayer(mPlayerIndex).CachePlayerLife();
                    CurrentGBPlayer(GM.GJ.CurrentPlayerIndex).CachePlayerLife();
                }
                if (!mRoundEnd)
                {
                    Miss();
                }
                GameGUI.DestroyGame();
                if (CheckFirstTeam())
                {
                    mRoundGameType = 0;
                }
                GM.PM.StartCoroutine(SelectGame());
                mThrowCount = 0;
            }
            else
            {
                mThrowCount = 3;
            }
            mRoundEnd = false;
            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            CurrentGBPlayer(mPlayerIndex).Round = (mRoundIndex = GM.GJ.CurrentRound);
        }

        /// <summary>
        /// Stops the timer in reverse mode so no miss is counted, restores the cached lives, and
        /// replays the previous game type through SelectGame(true).
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            TimerStop(true);
            GameGUI.DestroyGame();
            mThrowCount = 0;
            mRoundEnd = false;
            ResetLifeBar();
            GM.PM.StartCoroutine(SelectGame(true));
        }

        /// <summary>
        /// Result code 504 is sent only for players with a non-empty dranetecId, and never in fake-test
        /// mode.
        /// </summary>
        protected override void OnGameOver()
        {
            SetRank();
            base.OnGameOver();
            mGameCode = 504;
            // Player numbers are 1-based, so the loop runs from 1 to PlayerCount inclusive.
            for (var i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                var currentPlayer = GM.GJ.GetPlayer(i);
                if (!this._FakeTest && (currentPlayer.PlayerEntiy.dranetecId != string.Empty))
                {
                    var prepareRusult = new GBEntities.GBResultEntity(0, currentPlayer.PlayerEntiy.dranetecId, mGameCode, GM.GJ.PlayerCount, mScoreType, "0", string.Empty, string.Empty, "0", "0", "0", string.Empty, 0, 100);
                    GM.GJ.GetPlayer(i).PrepareRusult(prepareRusult);
                    GM.NM.GameNet.PrepareResult(currentPlayer);
                }
            }
        }

        /// <summary>
        /// Treats the side whose turn is current as the winner, which is the side GameEndJudge
        /// found at GameClearLife. A single player gets no rank. In VS mode, team A's record also
        /// collects players 1 and 3, and team B's collects players 2 and 4.
        /// </summary>
        private void SetRank()
        {
            if (GM.GJ.PlayerCount == 1)
            {
                return;
            }
            if (GM.GJ.IsVSMod)
            {
                if (GM.GJ.CurrentTeam == GBPlayer.TeamTagEnum.A)
                {
                    TeamRank[0] = CurrentGBPlayer(1).TeamRank = 1;
                    TeamRank[1] = CurrentGBPlayer(2).TeamRank = 2;
                }
                else
                {
                    TeamRank[0] = CurrentGBPlayer(1).TeamRank = 2;
                    TeamRank[1] = CurrentGBPlayer(2).TeamRank = 1;
                }
                CurrentGBPlayer(1).TeamList.Add(GetFunMissionGBTeamPlayer(1));
                CurrentGBPlayer(1).TeamList.Add(GetFunMissionGBTeamPlayer(3));
                CurrentGBPlayer(2).TeamList.Add(GetFunMissionGBTeamPlayer(2));
                CurrentGBPlayer(2).TeamList.Add(GetFunMissionGBTeamPlayer(4));

            }
            else if (GM.GJ.CurrentPlayerIndex == 1)
            {
                CurrentGBPlayer(1).TeamRank = 1;
                CurrentGBPlayer(2).TeamRank = 2;
            }
            else
            {
                CurrentGBPlayer(1).TeamRank = 2;
                CurrentGBPlayer(2).TeamRank = 1;
            }
        }

        /// <summary>
        /// With reverse set, replays the type last stored for the player. Otherwise, when no type
        /// is set, it draws from 1 to 9 (Random.Range excludes its upper bound) until it finds one
        /// missing from the player's history. It then clears both delegates, stops any board
        /// animation, lets the GUI show the draw, waits 0.2 s, binds and runs the new init, and
        /// schedules TimerStart.
        /// </summary>
        private IEnumerator SelectGame(bool reverse = false)
        {

            if (reverse)
            {
                mGameType = mRoundGameType = GetPlayerBeforeGametype(mPlayerIndex);
            }
            else
            {

                if (mRoundGameType == 0)
                {
                    while (true)
                    {
                        mRoundGameType = UnityEngine.Random.Range(1, 10);
                        var canUse = true;
                        var beforegametype = GetPlayerBeforeGametypeList(mPlayerIndex);
                        foreach (var gametype in beforegametype)
                        {
                            if (mRoundGameType == gametype)
                            {
                                canUse = false;
                                break;
                            }
                        }
                        if (canUse)
                        {
                            mGameType = mRoundGameType;
                            break;
                        }
                    }
                }
            }
            this.GameJudge = null;
            GameInit = null;
            this.stopAnimation = true;
            if (this._FakeTest && (this._FakeGameType > 0))
            {
                this.mRoundGameType = this._FakeGameType;
            }
            GM.PM.StartCoroutine(GameGUI.SetRandomGame(mRoundGameType));
            GameGUI.HideScore();
            yield return new WaitForSeconds(0.2f);
            mGameTime = 20;
            // The timer waits 2 s by default; the first side waits 4 s in round 1 and 5 s in later
            // rounds.
            float timerDelay = 2;
            if (CheckFirstTeam())
            {
                if (mRoundIndex == 1)
                {
                    timerDelay = 4;
                }
                else
                {
                    timerDelay = 5;
                }

            }
            // Each case binds one init and judge pair; the calculation and slot games also
            // lengthen mGameTime.
            switch (mRoundGameType)
            {
                case 1:
                    GameInit += new Del_GameInit(this.GetScreInit);
                    GameJudge += new Del_GameJudge(this.GetScoreJudge);
                    break;
                case 2:
                    GameInit += new Del_GameInit(this.HitTargetInit);
                    GameJudge += new Del_GameJudge(this.HitTargetJudge);
                    break;
                case 3:
                    GameInit += new Del_GameInit(this.CountDownInit);
                    GameJudge += new Del_GameJudge(this.CountDownJudge);
                    break;
                case 4:
                    GameInit += new Del_GameInit(this.HalfBombInit);
                    GameJudge += new Del_GameJudge(this.HalfBombJudge);
                    break;
                case 5:
                    mGameTime = 0x28;
                    GameInit += new Del_GameInit(this.CalculationInit);
                    GameJudge += new Del_GameJudge(this.CalculationJudge);
                    break;
                case 6:
                    GameInit += new Del_GameInit(this.MultipleInit);
                    GameJudge += new Del_GameJudge(this.MultipleJudge);
                    break;
                case 7:
                    mGameTime = 30;
                    GameInit += new Del_GameInit(this.SlotInit);
                    GameJudge += new Del_GameJudge(this.SlotJudge);
                    break;
                case 8:
                    GameInit += new Del_GameInit(this.FindAnAnimalInit);
                    GameJudge += new Del_GameJudge(this.FindAnAnimalJudge);
                    break;
                case 9:
                    GameInit += new Del_GameInit(this.HitTargetBoardInit);
                    GameJudge += new Del_GameJudge(this.HitTargetBoardJudge);
                    break;
            }
            GameInit();
            Invoke("TimerStart", timerDelay);
        }

        /// <summary>
        /// True for player 1 or 3, the first side of a round; init methods use it to decide when to
        /// roll new random targets.
        /// </summary>
        public bool CheckFirstTeam()
        {

            if ((GM.GJ.CurrentPlayerIndex == 1) || (GM.GJ.CurrentPlayerIndex == 3))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called by name through Invoke, so the string in SelectGame and the checks in TimerStop
        /// must match this method name.
        /// </summary>
        private void TimerStart()
        {
            tTimeRemain = 0;
            GameGUI.Timer(mGameTime, mGameTime.ToString());
            mTimer = true;
            GameGUI.StartTimerBGM();
        }

        /// <summary>
        /// Example: with mGameTime 20 and 7.6 s elapsed, the cast gives 7 and the display shows 13.
        /// When the count reaches 0, TimerStop counts a miss.
        /// </summary>
        private void Update()
        {
            if (mTimer)
            {
                tTimeRemain += Time.deltaTime;
                var timercode = mGameTime - (int)tTimeRemain;
                GameGUI.Timer(mGameTime, timercode.ToString());
                if (timercode <= 0)
                {
                    TimerStop();
                }
            }
        }

        /// <summary>
        /// Cancels a pending TimerStart, so a timer scheduled for a turn that has already ended
        /// does not start later. It marks going back as allowed, and outside reverse it stops the
        /// board animation and counts a miss.
        /// </summary>
        private void TimerStop(bool reverse = false)
        {
            if (IsInvoking("TimerStart"))
            {
                CancelInvoke("TimerStart");
            }
            mTimer = false;
            GameGUI.StopTimerBGM();
            tTimeRemainCache = tTimeRemain;
            tTimeRemain = 0;
            GM.GJ.IsBackble = true;
            if (!reverse)
            {
                stopAnimation = true;
                Miss();
            }
        }

        /// <summary>
        /// Marks the turn as decided and ends the game when the current side's life equals
        /// GameClearLife exactly.
        /// </summary>
        private void GameEndJudge()
        {
            if (mRoundEnd)
            {
                return;
            }
            mRoundEnd = true;
            if (CurrentGBPlayer(mPlayerIndex).Life == GameClearLife)
            {
                GM.GJ.OverGame();
            }
        }

        /// <summary>
        /// The Clear tally goes on the per-player record, and the life goes on the record from
        /// CurrentGBPlayer, which is the team record in VS mode. The clear animation lasts 0.5 s
        /// for types 4 and 9, 1 s for types 2 and 3, and 2 s otherwise.
        /// </summary>
        private void Clear()
        {
            GetFunMissionGBTeamPlayer(mPlayerIndex).Clear++;
            CurrentGBPlayer(mPlayerIndex).Life++;
            GameLifeBarJudge();
            if (mRoundGameType == 4 || mRoundGameType == 9)
            {
                GameGUI.ClearAnimation(true, 0.5f);
            }
            else if (mRoundGameType == 2 || mRoundGameType == 3)
            {
                GameGUI.ClearAnimation(true, 1f);
            }
            else
            {
                GameGUI.ClearAnimation(true, 2f);
            }
            GameClear();
            GM.GJ.OnTurnFinish();
        }

        /// <summary>
        /// Only a single player loses a life on a miss, floored at 0; with two sides, lives change
        /// only through GameLifeBarJudge after a clear. The mRoundEnd guard makes a second call in
        /// the same turn do nothing.
        /// </summary>
        private void Miss()
        {
            if (mRoundEnd)
            {
                return;
            }
            GetFunMissionGBTeamPlayer(mPlayerIndex).Miss++;
            if (this._SinglePlayerMode)
            {
                CurrentGBPlayer(mPlayerIndex).Life--;
                if (CurrentGBPlayer(mPlayerIndex).Life < 0)
                {
                    CurrentGBPlayer(mPlayerIndex).Life = 0;
                }
                GameLifeBarJudge();
            }
            if (mRoundGameType == 4 || mRoundGameType == 9)
            {
                GameGUI.MissAnimation(0.5f);
            }
            else
            {
                GameGUI.MissAnimation(1f);
            }
            GameMiss();
            GM.GJ.OnTurnFinish();
        }

        /// <summary>
        /// With two sides, the lives act as a tug of war. Example: with GameClearLife 10, the
        /// current side rises to 6 while the opponent holds 5; 11 is more than 10, so the
        /// opponent's life is cached and then drops to 4.
        /// </summary>
        private void GameLifeBarJudge()
        {
            if (this._SinglePlayerMode)
            {
                GameGUI.LifeBarSet(CurrentGBPlayer(1).Life, 0);
            }
            else
            {
                var currentlife = CurrentGBPlayer(mPlayerIndex).Life;
                var nextlife = CurrentGBPlayer(mNextPlayerIndex,true).Life;
                if (GameClearLife < (currentlife + nextlife))
                {
                    CurrentGBPlayer(mNextPlayerIndex, true).CachePlayerLife();
                    CurrentGBPlayer(mNextPlayerIndex, true).Life--;
                }
                GameGUI.LifeBarSet(CurrentGBPlayer(1).Life, CurrentGBPlayer(2).Life);
            }
        }

        /// <summary>
        /// Restores lives from the values cached at the start of the turn and redraws the bar.
        /// </summary>
        private void ResetLifeBar()
        {
            if (this._SinglePlayerMode)
            {
                CurrentGBPlayer(1).ResetPlayerLife();
                GameGUI.LifeBarSet(CurrentGBPlayer(1).Life, 0);
            }
            else
            {
                CurrentGBPlayer(mPlayerIndex).ResetPlayerLife();
                CurrentGBPlayer(mNextPlayerIndex, true).ResetPlayerLife();
                GameGUI.LifeBarSet(CurrentGBPlayer(1).Life, CurrentGBPlayer(2).Life);
            }
        }


        /// <summary>
        /// Mode and target are rolled only for the first side and kept in fields for the second.
        /// Mode 1 draws a higher target range than mode 0. Mode 1 shows texts 2 and 3 from
        /// CreateGameMissionLocalization, and mode 0 shows texts 0 and 1.
        /// </summary>
        private void GetScreInit()
        {
            if (CheckFirstTeam())
            {
                this.norm = UnityEngine.Random.Range(0, 2);
            }
            string[] temp = new string[4];
            string GameMissionlocalText1;
            string GameMissionlocalText2;
            if (this.norm == 1)
            {
                if (CheckFirstTeam())
                {
                    this.normScore = UnityEngine.Random.Range(0x33, 0x79);
                }
                temp = CreateGameMissionLocalization("GetScore_", this.normScore);
                GameMissionlocalText1 = temp[2];
                GameMissionlocalText2 = temp[3];
            }
            else
            {
                if (CheckFirstTeam())
                {
                    this.normScore = UnityEngine.Random.Range(15, 0x33);
                }
                temp = CreateGameMissionLocalization("GetScore_", this.normScore);
                GameMissionlocalText1 = temp[0];
                GameMissionlocalText2 = temp[1];
            }
            currentscore = 0;
            GameGUI.ShowScore(0);
            GameGUI._SelectionGame.Reset(normScore);
            GameGUI.SetMission(GameMissionlocalText1, GameMissionlocalText2);
        }

        /// <summary>
        /// Keeps a running three-dart total. Mode 0 clears on the third dart if GameOverJudge has
        /// reported no failure. Mode 1 clears as soon as GameOverJudge returns 1, which can happen
        /// on any dart.
        /// </summary>
        private void GetScoreJudge(int round, int gThrow, string key)
        {
            int score = GM.GJ.GetScore(key);
            this.currentscore += score;
            GameGUI.ShowScore(this.currentscore);
            if (this.norm == 0)
            {
                if (GameOverJudge(gThrow, this.currentscore) == 2)
                {
                    GameGUI.MissShot();
                    Miss();
                }
                else
                {
                    if (gThrow == 3)
                    {
                        GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                        Clear();
                    }
                    else
                    {
                        GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                    }
                }
            }
            else if (GameOverJudge(gThrow, this.currentscore) == 2)
            {
                GameGUI.MissShot();
                Miss();
            }
            else if (GameOverJudge(gThrow, this.currentscore) == 1)
            {
                GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                Clear();
            }
            else
            {
                GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
            }
        }

        /// <summary>
        /// Returns 1 for cleared, 2 for failed and 0 to keep going. Mode 1 example: with target 100
        /// and 40 after two darts, 40 + 60 is not above 100, so it fails; 101 on any dart clears.
        /// Mode 0 example: with target 30 and 29 after two darts, 29 + 1 reaches 30, so it fails.
        /// </summary>
        private int GameOverJudge(int gThrow, int score)
        {
            if (this.norm == 1)
            {
                if (score > this.normScore)
                {
                    return 1;
                }
                if (gThrow == 2)
                {
                    if ((score + 60) <= this.normScore)
                    {
                        return 2;
                    }
                }
                else if ((gThrow == 3) && (score <= this.normScore))
                {
                    return 2;
                }
            }
            else
            {
                if (score >= this.normScore)
                {
                    return 2;
                }
                if (gThrow == 2)
                {
                    if ((score + 1) >= this.normScore)
                    {
                        return 2;
                    }
                }
                else if ((gThrow == 3) && (score >= this.normScore))
                {
                    return 2;
                }
            }
            return 0;
        }

        /// <summary>
        /// Missions are rolled only by the first side: 1 needs three singles, 2 two doubles, 3 one
        /// triple, 4 one each of single, double and triple, and 5 one bull. A third dart without a
        /// clear also ends the turn.
        /// </summary>
        private void HitTargetInit()
        {
            if (CheckFirstTeam())
            {
                this.targetNumber = UnityEngine.Random.Range(1, 6);
            }
            this.mHitList = new List<string>();
            this.mHitJudgeList = new List<string>();
            var GameMissionlocalText1 = string.Empty;
            var GameMissionlocalText2 = string.Empty;
            this.hitCount = 0;
            this.missCount = 0;
            switch (this.targetNumber)
            {
                case 1:
                    GameMissionlocalText1 = "HitTarget_1";
                    GameMissionlocalText2 = "HitTarget_2";
                    this.mHitList.Add("Single");
                    this.mHitList.Add("Single");
                    this.mHitList.Add("Single");
                    this.clearCount = 3;
                    this.notclearCount = 1;
                    break;

                case 2:
                    GameMissionlocalText1 = "HitTarget_3";
                    GameMissionlocalText2 = "HitTarget_4";
                    this.mHitList.Add("Double");
                    this.mHitList.Add("Double");
                    this.clearCount = 2;
                    this.notclearCount = 2;
                    break;

                case 3:
                    GameMissionlocalText1 = "HitTarget_5";
                    GameMissionlocalText2 = "HitTarget_6";
                    this.mHitList.Add("Triple");
                    this.clearCount = 1;
                    this.notclearCount = 3;
                    break;

                case 4:
                    GameMissionlocalText1 = "HitTarget_7";
                    GameMissionlocalText2 = "HitTarget_8";
                    this.mHitList.Add("Single");
                    this.mHitList.Add("Double");
                    this.mHitList.Add("Triple");
                    this.mHitJudgeList.Add("S");
                    this.mHitJudgeList.Add("D");
                    this.mHitJudgeList.Add("T");
                    this.clearCount = 3;
                    this.notclearCount = 1;
                    break;

                case 5:
                    GameMissionlocalText1 = "HitTarget_9";
                    GameMissionlocalText2 = "HitTarget_10";
                    this.mHitList.Add("BULL");
                    this.clearCount = 1;
                    this.notclearCount = 3;
                    break;
            }
            GameGUI._SelectionGame.Reset(this.targetNumber, this.mHitList);
            GameGUI.SetMission(GameLocalization(GameMissionlocalText1), GameLocalization(GameMissionlocalText2));
        }

        /// <summary>
        /// Matches the dart's area name by substring. getHitCount tells the GUI which slot to mark:
        /// the running hit count, or for mission 4 slot 1, 2 or 3 taken from the S, D or T letter.
        /// </summary>
        private void HitTargetJudge(int round, int gThrow, string key)
        {
            var getDart = GM.GJ.GetDart(key);
            bool hitArea = false;
            var getHitCount = gThrow;
            if (this.targetNumber == 1)
            {
                hitArea = HitAreaJudge(getDart, "S");
                if (hitArea)
                {
                    this.hitCount++;
                    getHitCount = this.hitCount;
                }
            }
            else if (this.targetNumber == 2)
            {
                hitArea = HitAreaJudge(getDart, "D");
                if (hitArea)
                {
                    this.hitCount++;
                    getHitCount = this.hitCount;
                }
            }
            else if (this.targetNumber == 3)
            {
                hitArea = HitAreaJudge(getDart, "T");
                if (hitArea)
                {
                    this.hitCount++;
                    getHitCount = this.hitCount;
                }
            }
            else if (this.targetNumber == 4)
            {
                foreach (var item in this.mHitJudgeList)
                {
                    if (HitAreaJudge(getDart, item))
                    {
                        hitArea = true;
                        // Leaving the loop right after Remove matters, because continuing a
                        // foreach over a List that has been modified throws.
                        this.mHitJudgeList.Remove(item);
                        break;
                    }
                }
                if (hitArea)
                {
                    this.hitCount++;
                    if (getDart.Contains("S"))
                    {
                        getHitCount = 1;
                    }
                    else if (getDart.Contains("D"))
                    {
                        getHitCount = 2;
                    }
                    else if (getDart.Contains("T"))
                    {
                        getHitCount = 3;
                    }
                }
            }
            else if (this.targetNumber == 5)
            {
                hitArea = HitAreaJudge(getDart, "BULL");
                if (hitArea)
                {
                    this.hitCount++;
                    getHitCount = this.hitCount;
                }
            }
            if (hitArea)
            {
                GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                GameGUI._SelectionGame.Hit(getDart, getHitCount);
                if (this.hitCount >= this.clearCount)
                {
                    Clear();
                }
            }
            else
            {
                GM.Sound.PlaySE(SE.Channel.MultipleCR_Miss, true);
                this.missCount++;
                if ((this.missCount >= this.notclearCount) || (gThrow == 3))
                {
                    Miss();
                }
            }

        }

        /// <summary>
        /// Substring test that rejects "OUT". MissShot is shown whenever it returns false, so
        /// mission 4's loop shows it once for each letter checked before a match.
        /// </summary>
        private bool HitAreaJudge(string hitarea, string target)
        {
            if (hitarea.Contains(target) && !hitarea.Equals("OUT"))
            {
                return true;
            }
            GameGUI.MissShot();
            return false;
        }

        private void CountDownInit()
        {
            previewScore = 100;
            GameGUI._SelectionGame.Reset(0);
            GameGUI.SetMission(GameLocalization("CountDown_1"), GameLocalization("CountDown_2"));
        }

        /// <summary>
        /// Each dart must score strictly less than the one before. A first dart of 1 or 2, or a
        /// second dart of 1, fails at once before that check. Example: 20, 12, 5 clears; 20
        /// followed by 20 fails because 20 is not below 20.
        /// </summary>
        private void CountDownJudge(int round, int gThrow, string key)
        {
            int score = GM.GJ.GetScore(key);
            GameGUI._SelectionGame.Hit(score, gThrow, 0);
            if (gThrow == 1)
            {
                if ((score == 1) || (score == 2))
                {
                    Miss();
                    return;
                }
            }
            else if ((gThrow == 2) && (score == 1))
            {
                Miss();
                return;
            }

            if (previewScore <= score)
            {
                GameGUI.MissShot();
                Miss();
            }
            else
            {
                previewScore = score;
                if (gThrow == 3)
                {
                    GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                    Clear();
                }
                else
                {
                    GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                }
            }
        }

        /// <summary>
        /// Unlike the other games, the safe half is rolled for every side, not only the first.
        /// </summary>
        private void HalfBombInit()
        {
            safeIndex = UnityEngine.Random.Range(0, 2);
            GameGUI._SelectionGame.Reset(safeIndex);
            GameGUI.SetMission(GameLocalization("Half_Bomb_1"), GameLocalization("Half_Bomb_2"));

        }

        /// <summary>
        /// One dart in the safe half clears and a dart in the other half misses. A bull or unmapped
        /// area counts as neither, and ends the turn only on the third dart.
        /// </summary>
        private void HalfBombJudge(int round, int gThrow, string key)
        {

            var getDart = GM.GJ.GetDart(key);
            var hitArea = HitAreaIndex(getDart);
            if (hitArea == 2)
            {
                if (gThrow == 3)
                {
                    Miss();
                }
            }
            else if (hitArea != safeIndex)
            {
                Miss();
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// Drops the leading character of the area name and maps the number. Zone 1 holds the ten
        /// sectors running clockwise from 20 to 17 on a standard board, and zone 0 holds the other
        /// ten. A bull returns 2 and shows MissShot.
        /// </summary>
        private int HitAreaIndex(string hitarea)
        {
            if (hitarea.Contains("BULL"))
            {
                GameGUI.MissShot();
                return 2;
            }
            hitarea = hitarea.Remove(0, 1);
            var zone = 2;
            switch (hitarea)
            {
                case "20":
                case "1":
                case "18":
                case "4":
                case "13":
                case "6":
                case "10":
                case "15":
                case "2":
                case "17":
                    zone = 1;
                    break;
                case "5":
                case "12":
                case "19":
                case "3":
                case "7":
                case "16":
                case "8":
                case "11":
                case "14":
                case "9":
                    zone = 0;
                    break;
            }
            return zone;

        }

        /// <summary>
        /// Addition operands each run from 15 to 60, so answers run from 30 to 120. For
        /// multiplication, both operands and the answer are overwritten.
        /// </summary>
        private void CalculationInit()
        {
            calIndex = UnityEngine.Random.Range(0, 2);
            left = 0;
            right = 0;
            right = UnityEngine.Random.Range(15, 61);
            left = UnityEngine.Random.Range(15, 61);
            answerScore = 0;
            answerScore = left + right;
            currentscore = 0;
            if (calIndex == 1)
            {
                CreateMultiplicationAnswer();
            }
            var numberList = new List<int>();
            numberList.Add(left);
            numberList.Add(right);
            GameGUI._SelectionGame.Reset(calIndex, numberList);
            GameGUI.SetMission(GameLocalization("Calculation_1"), GameLocalization("Calculation_2"));
        }

        /// <summary>
        /// Draws left from 10 to 61 and right from 2 to 9, redrawing until the product is at most
        /// 122. Example: 13 × 9 = 117 is kept, while 20 × 7 = 140 is redrawn.
        /// </summary>
        private void CreateMultiplicationAnswer()
        {
            var testPass = false;
            var loopTimes = 0;
            while (true)
            {
                testPass = true;
                left = UnityEngine.Random.Range(10, 62);
                right = UnityEngine.Random.Range(2, 10);
                answerScore = left * right;
                if (answerScore > 122)
                {
                    testPass = false;
                }
                if (testPass)
                {
                    break;
                }
                loopTimes++;
            }
        }

        /// <summary>
        /// Darts add up toward answerScore. Going over fails, an exact total clears, and falling
        /// short on the third dart fails.
        /// </summary>
        private void CalculationJudge(int round, int gThrow, string key)
        {
            int score = GM.GJ.GetScore(key);
            this.currentscore += score;
            GameGUI._SelectionGame.Hit(this.currentscore, gThrow, 0);
            if (this.currentscore > this.answerScore)
            {
                Miss();
            }
            else if (currentscore == answerScore)
            {
                GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                Clear();
            }
            else
            {
                GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                if (gThrow == 3)
                {
                    GameGUI.MissShot();
                    Miss();
                }
                else
                {
                    // Before the third dart, the amount still needed is compared with the table
                    // for the darts left: forbidenScore_overhandred after dart 1, forbiddenScore
                    // after dart 2. Example: answer 50 after a 20 leaves 30, which fails only if
                    // 30 appears in the selected table.
                    var forbid = forbidenScore_overhandred;
                    if (gThrow == 2)
                    {
                        forbid = forbiddenScore;
                    }
                    var canClear = true;
                    var answer = this.answerScore - this.currentscore;
                    foreach (var item in forbid)
                    {
                        if (item == answer)
                        {
                            canClear = false;
                        }
                    }
                    if (!canClear)
                    {
                        GameGUI.MissShot();
                        Miss();
                    }
                }
            }


        }

        /// <summary>
        /// Base number runs from 3 to 8 and is rolled only by the first side.
        /// </summary>
        private void MultipleInit()
        {
            if (CheckFirstTeam())
            {
                this.randnumber = UnityEngine.Random.Range(3, 9);
            }
            this.multipleList = new List<int>();
            multipleList = CreateMultipleList(this.randnumber);
            string[] temp = new string[4];
            temp = CreateGameMissionLocalization("Multiple_", randnumber);
            GameGUI.SetMission(temp[0], temp[1]);
            GameGUI._SelectionGame.Reset(randnumber, multipleList);
        }

        /// <summary>
        /// Collects multiples of number from 1× upward and stops at the first one above 60, leaving
        /// out table entries. Example for 8: 8, 16, …, 56 are kept, and 64 ends the loop.
        /// </summary>
        private List<int> CreateMultipleList(int number)
        {
            var multipleList = new List<int>();
            for (int a = 1; a <= 20; a++)
            {
                var isFind = a * number;
                bool can = true;
                foreach (var Para in forbiddenScore)
                {
                    if (Para == isFind)
                    {
                        can = false;
                        break;
                    }
                }
                if (isFind > 60)
                {
                    break;
                }
                if (!can)
                {
                    continue;
                }
                multipleList.Add(isFind);
            }
            return multipleList;
        }

        /// <summary>
        /// Every dart must hit a listed multiple, and three in a row clears. A miss returns before
        /// the GUI update, so only accepted darts are shown.
        /// </summary>
        private void MultipleJudge(int round, int gThrow, string key)
        {
            var isFind = false;
            var score = GM.GJ.GetScore(key);
            foreach (var multiple in multipleList)
            {
                if (multiple == score)
                {
                    isFind = true;
                }
            }
            if (isFind)
            {
                if (gThrow == 3)
                {
                    GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                    Clear();
                }
                else
                {
                    GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
                }
            }
            else
            {
                GameGUI.MissShot();
                Miss();
                return;
            }
            GameGUI._SelectionGame.Hit(score.ToString(), gThrow);
        }

        /// <summary>
        /// Setup is left to the current record's SlotGameInit, which is told whether this selection
        /// followed a reverse click; the GUI starts from that record's SlotScore.
        /// </summary>
        private void SlotInit()
        {
            CurrentGBPlayer(GM.GJ.CurrentPlayerIndex).SlotGameInit(GM.GJ.ClickReverse);
            GameGUI.SetMission(GameLocalization("Slot_1"), GameLocalization("Slot_2"));
            GameGUI._SelectionGame.Reset(CurrentGBPlayer(GM.GJ.CurrentPlayerIndex).SlotScore);
        }

        /// <summary>
        /// Adds the dart to the SlotScore stored on the record. Reaching the target clears, and a
        /// failure from SlotGameEndJudge misses; both then close the slot state on the record.
        /// </summary>
        private void SlotJudge(int round, int gThrow, string key)
        {
            int score = GM.GJ.GetScore(key);
            CurrentGBPlayer(mPlayerIndex).SlotScore += score;
            GameGUI._SelectionGame.Hit(CurrentGBPlayer(mPlayerIndex).SlotScore, gThrow, score);
            if (CurrentGBPlayer(mPlayerIndex).SlotScore == 0x309)
            {
                Clear();
                SlotGameEnd();
            }
            else if (this.SlotGameEndJudge(gThrow, CurrentGBPlayer(mPlayerIndex).SlotScore))
            {
                GameGUI.MissShot();
                Miss();
                SlotGameEnd();
            }
        }

        /// <summary>
        /// True means the run fails, and number is what is still needed to reach 777. Example: on
        /// throw 1, a total of 600 leaves 177, more than 120, so it fails. On throw 2, a total of
        /// 720 leaves 57, which passes unless it is in forbiddenScore. Any third dart that reaches
        /// this check fails.
        /// </summary>
        private bool SlotGameEndJudge(int gThrow, int score)
        {
            var number = 777 - score;
            if (score >= 777)
            {
                return true;
            }
            bool forbidden = false;
            int[] numList = forbidenScore_overhandred;
            if (gThrow == 2)
            {
                numList = forbiddenScore;
            }
            foreach (var period in numList)
            {
                if (period == number)
                {
                    forbidden = true;
                }
            }
            if ((gThrow == 1) && (number > 120))
            {
                forbidden = true;
            }
            else if ((gThrow == 2) && (number > 60))
            {
                forbidden = true;
            }
            else if (gThrow == 3)
            {
                forbidden = true;
            }
            return forbidden;
        }

        private void SlotGameBust()
        {
            if (mRoundEnd)
            {
                return;
            }
            CurrentGBPlayer(mPlayerIndex).SlotScoreReset();
            GameGUI._SelectionGame.Reset(CurrentGBPlayer(mPlayerIndex).SlotScore);
            CurrentGBPlayer(mPlayerIndex).SlotGame = true;
            GM.GJ.OnTurnFinish();
        }

        private void SlotGameEnd()
        {
            CurrentGBPlayer(mPlayerIndex).SlotGameEnd();
        }

        /// <summary>
        /// Draws numbers as strings and redraws duplicates until three distinct entries exist;
        /// clearIndex picks which one of them clears.
        /// </summary>
        private void FindAnAnimalInit()
        {
            clearIndex = UnityEngine.Random.Range(0, 3);
            randomArea = new List<string>();
            while (true)
            {
                bool containsarea = false;
                string mynumber = UnityEngine.Random.Range(1, 0x15).ToString();
                foreach (var area in randomArea)
                {
                    if (area == mynumber)
                    {
                        containsarea = true;
                    }
                }
                if (!containsarea)
                {
                    randomArea.Add(mynumber);
                }
                if (randomArea.Count > 2)
                {
                    break;
                }
            }
            GameGUI._SelectionGame.GetComponentInChildren<FindAnAnimal>()._Arealist = randomArea;
            GameGUI._SelectionGame.Reset(clearIndex);
            GameGUI.SetMission(GameLocalization("FindAnAnimal_1"), GameLocalization("FindAnAnimal_2"));
        }

        /// <summary>
        /// The leading character is dropped so the number can be compared with randomArea. When
        /// nothing matches, index ends at the list count and is still passed to the GUI. A dart on
        /// an unlisted number fails only on the third dart, while a listed but wrong number fails
        /// at once.
        /// </summary>
        private void FindAnAnimalJudge(int round, int gThrow, string key)
        {
            var getDart = GM.GJ.GetDart(key);
            getDart = getDart.Remove(0, 1);
            bool hitText = false;
            int index = 0;
            foreach (var text in randomArea)
            {
                if (getDart.Equals(text))
                {
                    hitText = true;
                    break;
                }
                index++;
            }
            GameGUI._SelectionGame.GetComponentInChildren<FindAnAnimal>()._HitIndex = index;
            if (!hitText)
            {
                GM.Sound.PlaySE(SE.Channel.MultipleCR_Miss, true);
                GameGUI.MissShot();
                if (gThrow == 3)
                {
                    Miss();
                }
            }
            else if (index == clearIndex)
            {
                Clear();
            }
            else
            {
                GameGUI.MissShot();
                Miss();
            }
        }

        /// <summary>
        /// Layouts 0 to 2 split the 21-entry ring lists into groups of 1, 2 or 3, and layout 3
        /// splits the 20-entry list into two halves of ten. The matching number and area lists are
        /// built the same way, so group indexes line up.
        /// </summary>
        private void HitTargetBoardInit()
        {
            if (CheckFirstTeam())
            {
                this.targetgametype = UnityEngine.Random.Range(0, 4);
            }
            stopAnimation = false;
            this.mHitTarget = string.Empty;
            this.gameStart = false;
            List<string> TargetList = new List<string>();
            List<DartsAreaNames> BaseList = new List<DartsAreaNames>();
            BaseList = this.CreateAnimationBaseList();
            TargetList = CreateTargetList();
            switch (this.targetgametype)
            {
                case 0:
                    this.targetLists = CreateTargetLists(TargetList, 1);
                    this.animationLists = CreateTargetLists(BaseList, 1);
                    break;
                case 1:
                    this.targetLists = CreateTargetLists(TargetList, 2);
                    this.animationLists = CreateTargetLists(BaseList, 2);
                    break;
                case 2:
                    this.targetLists = CreateTargetLists(TargetList, 3);
                    this.animationLists = CreateTargetLists(BaseList, 3);
                    break;
                case 3:
                    BaseList = this.CreateUpDownAnimationList();
                    TargetList = this.CreateUpDownTargetList();
                    this.targetLists = CreateTargetLists(TargetList, 10);
                    this.animationLists = CreateTargetLists(BaseList, 10);
                    break;
            }
            GameGUI._SelectionGame.Reset(safeIndex);
            GameGUI.SetMission(GameLocalization("Hittargetboard_1"), GameLocalization("Hittargetboard_1"));
            GM.PM.StartCoroutine(this.TargetAreaAnimation());
        }

        /// <summary>
        /// Does not judge by itself: it stores the hit and stops the animation, and
        /// TargetAreaAnimation makes the decision.
        /// </summary>
        private void HitTargetBoardJudge(int round, int gThrow, string key)
        {
            if (gameStart == false)
                return;
            this.mHitTarget = GM.GJ.GetDart(key);
            stopAnimation = true;
            GM.Sound.PlaySE(SE.Channel.Funmission_ScoreShot, true);
        }

        /// <summary>
        /// After the opening delay, starts at a random group and moves to the next one every 0.1 s,
        /// wrapping at the end. When stopped, targetIndex holds the last group shown, and the hit's
        /// number (leading character dropped) is checked against that group.
        /// </summary>
        private IEnumerator TargetAreaAnimation()
        {
            float timerDelay = 2;
            if (CheckFirstTeam())
            {
                timerDelay = 4;

            }
            yield return new WaitForSeconds(timerDelay);
            gameStart = true;
            int tIndex = UnityEngine.Random.Range(0, animationLists.Count);
            int targetIndex = 0;
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                if (stopAnimation)
                {
                    break;
                }
                targetIndex = tIndex;
                List<DartsAreaNames> getList = animationLists[targetIndex];
                for (int a = 0; a < getList.Count; a++)
                {
                    GameGUI._SelectionGame.GetComponentInChildren<HitBoardTarget>().BoardAnimation(getList);
                }

                tIndex++;
                if (tIndex == (animationLists.Count))
                {
                    tIndex = 0;
                }
            }
            yield return new WaitForSeconds(0.1f);
            if (HitTargetCheck(targetLists[targetIndex], this.mHitTarget.Remove(0, 1)))
            {
                Clear();
            }
            else
            {
                Miss();
            }
        }

        /// <summary>
        /// Exact string comparison against every entry of the group.
        /// </summary>
        private bool HitTargetCheck(List<string> targetlist, string Hittarget)
        {
            var isFind = false;
            foreach (var target in targetlist)
            {
                if (Hittarget.Equals(target))
                {
                    isFind = true;
                }
            }
            return isFind;
        }

        /// <summary>
        /// Single areas in clockwise order of a standard board, starting at twenty. Twenty is
        /// repeated at the end so 21 entries divide into seven groups of three.
        /// </summary>
        private List<DartsAreaNames> CreateAnimationBaseList()
        {
            List<DartsAreaNames> AniBaseList = new List<DartsAreaNames>();
            AniBaseList.Add(DartsAreaNames.SingleTwenty_1);
            AniBaseList.Add(DartsAreaNames.SingleOne_1);
            AniBaseList.Add(DartsAreaNames.SingleEighteen_1);
            AniBaseList.Add(DartsAreaNames.SingleFour_1);
            AniBaseList.Add(DartsAreaNames.SingleThirteen_1);
            AniBaseList.Add(DartsAreaNames.SingleSix_1);
            AniBaseList.Add(DartsAreaNames.SingleTen_1);
            AniBaseList.Add(DartsAreaNames.SingleFifteen_1);
            AniBaseList.Add(DartsAreaNames.SingleTwo_1);
            AniBaseList.Add(DartsAreaNames.SingleSeventeen_1);
            AniBaseList.Add(DartsAreaNames.SingleThree_1);
            AniBaseList.Add(DartsAreaNames.SingleNineteen_1);
            AniBaseList.Add(DartsAreaNames.SingleSeven_1);
            AniBaseList.Add(DartsAreaNames.SingleSixteen_1);
            AniBaseList.Add(DartsAreaNames.SingleEight_1);
            AniBaseList.Add(DartsAreaNames.SingleEleven_1);
            AniBaseList.Add(DartsAreaNames.SingleFourteen_1);
            AniBaseList.Add(DartsAreaNames.SingleNine_1);
            AniBaseList.Add(DartsAreaNames.SingleTwelve_1);
            AniBaseList.Add(DartsAreaNames.SingleFive_1);
            AniBaseList.Add(DartsAreaNames.SingleTwenty_1);
            return AniBaseList;
        }

        /// <summary>
        /// Same ring order starting at fourteen, so the first ten and the last ten entries form the
        /// two halves used by layout 3.
        /// </summary>
        private List<DartsAreaNames> CreateUpDownAnimationList()
        {
            List<DartsAreaNames> AniBaseList = new List<DartsAreaNames>();
            AniBaseList.Add(DartsAreaNames.SingleFourteen_1);
            AniBaseList.Add(DartsAreaNames.SingleNine_1);
            AniBaseList.Add(DartsAreaNames.SingleTwelve_1);
            AniBaseList.Add(DartsAreaNames.SingleFive_1);
            AniBaseList.Add(DartsAreaNames.SingleTwenty_1);
            AniBaseList.Add(DartsAreaNames.SingleOne_1);
            AniBaseList.Add(DartsAreaNames.SingleEighteen_1);
            AniBaseList.Add(DartsAreaNames.SingleFour_1);
            AniBaseList.Add(DartsAreaNames.SingleThirteen_1);
            AniBaseList.Add(DartsAreaNames.SingleSix_1);
            AniBaseList.Add(DartsAreaNames.SingleTen_1);
            AniBaseList.Add(DartsAreaNames.SingleFifteen_1);
            AniBaseList.Add(DartsAreaNames.SingleTwo_1);
            AniBaseList.Add(DartsAreaNames.SingleSeventeen_1);
            AniBaseList.Add(DartsAreaNames.SingleThree_1);
            AniBaseList.Add(DartsAreaNames.SingleNineteen_1);
            AniBaseList.Add(DartsAreaNames.SingleSeven_1);
            AniBaseList.Add(DartsAreaNames.SingleSixteen_1);
            AniBaseList.Add(DartsAreaNames.SingleEight_1);
            AniBaseList.Add(DartsAreaNames.SingleEleven_1);
            return AniBaseList;
        }

        /// <summary>
        /// Number strings that pair index by index with CreateAnimationBaseList.
        /// </summary>
        private List<string> CreateTargetList()
        {
            List<string> answerlist = new List<string>();
            answerlist.Add("20");
            answerlist.Add("1");
            answerlist.Add("18");
            answerlist.Add("4");
            answerlist.Add("13");
            answerlist.Add("6");
            answerlist.Add("10");
            answerlist.Add("15");
            answerlist.Add("2");
            answerlist.Add("17");
            answerlist.Add("3");
            answerlist.Add("19");
            answerlist.Add("7");
            answerlist.Add("16");
            answerlist.Add("8");
            answerlist.Add("11");
            answerlist.Add("14");
            answerlist.Add("9");
            answerlist.Add("12");
            answerlist.Add("5");
            answerlist.Add("20");
            return answerlist;
        }
        /// <summary>
        /// Number strings that pair index by index with CreateUpDownAnimationList.
        /// </summary>
        private List<string> CreateUpDownTargetList()
        {
            List<string> answerlist = new List<string>();
            answerlist.Add("14");
            answerlist.Add("9");
            answerlist.Add("12");
            answerlist.Add("5");
            answerlist.Add("20");
            answerlist.Add("1");
            answerlist.Add("18");
            answerlist.Add("4");
            answerlist.Add("13");
            answerlist.Add("6");
            answerlist.Add("10");
            answerlist.Add("15");
            answerlist.Add("2");
            answerlist.Add("17");
            answerlist.Add("3");
            answerlist.Add("19");
            answerlist.Add("7");
            answerlist.Add("16");
            answerlist.Add("8");
            answerlist.Add("11");
            return answerlist;
        }

        /// <summary>
        /// Consumes the given list from the front, taking areacount entries per group and removing
        /// them. Example: groups of 3 give 7 groups using all 21 entries; groups of 2 give 10
        /// groups and leave the final twenty; groups of 1 give 20; groups of 10 give 2. Because the
        /// caller's list is emptied, each call needs a freshly built list.
        /// </summary>
        private List<List<string>> CreateTargetLists(List<string> list, int areacount)
        {
            List<List<string>> tList = new List<List<string>>();
            var loopTime = 7;
            if (areacount == 2)
            {
                loopTime = 10;
            }
            else if (areacount == 1)
            {
                loopTime = 20;
            }
            else if (areacount == 10)
            {
                loopTime = 2;
            }
            for (var a = 0; a < loopTime; a++)
            {
                List<string> hitlist = new List<string>();
                for (var b = 0; b < areacount; b++)
                {
                    hitlist.Add(list[b]);
                }
                for (var b = 0; b < areacount; b++)
                {
                    list.RemoveAt(0);
                }
                tList.Add(hitlist);
            }
            return tList;
        }

        /// <summary>
        /// Must keep the same group counts as the string overload, so that area groups and number
        /// groups match by index.
        /// </summary>
        private List<List<DartsAreaNames>> CreateTargetLists(List<DartsAreaNames> list, int areacount)
        {
            List<List<DartsAreaNames>> tList = new List<List<DartsAreaNames>>();
            var loopTime = 7;
            if (areacount == 2)
            {
                loopTime = 10;
            }
            else if (areacount == 1)
            {
                loopTime = 20;
            }
            else if (areacount == 10)
            {
                loopTime = 2;
            }
            for (var a = 0; a < loopTime; a++)
            {
                List<DartsAreaNames> hitlist = new List<DartsAreaNames>();
                for (var b = 0; b < areacount; b++)
                {
                    hitlist.Add(list[b]);
                }
                for (var b = 0; b < areacount; b++)
                {
                    list.RemoveAt(0);
                }
                tList.Add(hitlist);
            }
            return tList;
        }

        /// <summary>
        /// For GetScore_, returns four texts: 0 and 1 for the stay-below mode and 2 and 3 for the
        /// exceed mode. For Multiple_, it fills only the first two. The position of the score in
        /// the text depends on the language, and an unknown game name returns an array of nulls.
        /// </summary>
        private string[] CreateGameMissionLocalization(string gamename, int score)
        {
            string[] gettext = new string[4];
            switch (gamename)
            {
                case "GetScore_":
                    string[] beforetext = new string[4];
                    for (var a = 1; a <= 4; a++)
                    {
                        beforetext[a - 1] = GameLocalization(gamename + a);
                    }
                    if (GM.DBM.Language.Equals("Japanese") || GM.DBM.Language.Equals("Korean"))
                    {
                        gettext[0] = beforetext[0] + "\n " + score.ToString() + beforetext[1];
                        gettext[1] = score.ToString() + beforetext[2];

                        gettext[2] = beforetext[0] + "\n " + score.ToString() + beforetext[3];
                        gettext[3] = score.ToString() + beforetext[3];
                    }
                    else if (GM.DBM.Language.Equals("Chinese"))
                    {
                        gettext[0] = beforetext[0] + "\n " + score.ToString() + beforetext[1];
                        gettext[1] = beforetext[0] + score.ToString() + beforetext[1];

                        gettext[2] = beforetext[3] + "\n " + score.ToString() + beforetext[1];
                        gettext[3] = beforetext[3] + score.ToString() + beforetext[1];
                    }
                    else
                    {
                        gettext[0] = beforetext[0] + "\n " + beforetext[1] + score.ToString();
                        gettext[1] = beforetext[1] + " " + score.ToString();

                        gettext[2] = beforetext[0] + "\n " + beforetext[3] + score.ToString();
                        gettext[3] = beforetext[3] + " " + score.ToString();
                    }
                    break;
                case "Multiple_":
                    string[] beforetext2 = new string[4];
                    for (var a = 1; a <= 3; a++)
                    {
                        beforetext2[a - 1] = GameLocalization(gamename + a);
                    }
                    if (GM.DBM.Language.Equals("Japanese") || GM.DBM.Language.Equals("Korean"))
                    {
                        gettext[0] = beforetext2[0] + score.ToString() + beforetext2[1];
                        gettext[1] = score.ToString() + beforetext2[2];
                    }
                    else
                    {
                        gettext[0] = beforetext2[0] + beforetext2[1] + " " + score.ToString();
                        gettext[1] = beforetext2[1] + " " + score.ToString();
                    }
                    break;
            }
            return gettext;
        }

        /// <summary>
        /// Looks up the key through GM.DBM and logs the text found.
        /// </summary>
        private string GameLocalization(string key)
        {
            var text = GM.DBM.CheckLanguageData(key);
            Log.i("text:" + text);
            return text;
        }


        public delegate void Del_GameClear();

        /// <summary>
        /// Parameterless signature shared by GameInit, GameClear and GameMiss.
        /// </summary>
        public delegate void Del_GameInit();

        /// <summary>
        /// Judge signature matching OnBoardHit: round, dart number from 1 to 3, and the area key.
        /// </summary>
        public delegate void Del_GameJudge(int round, int gThrow, string key);

        public delegate void Del_GameMiss();
    }
}
