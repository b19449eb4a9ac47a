/*
 * Scores an online match over seven target areas. Each dart runs the same sequence: flag reset,
 * mark counting, key substitution, key recording, scoring, lead check and stat refresh. A dart
 * either arrives live through OnBoardHitByOnline or is replayed from stored keys after a resync.
 * Per-player state lives in standardCRResultArray, mostly reached with 1-based player indexes,
 * while the per-dart flag properties are recomputed on every throw. InitScore must run before any
 * dart because it allocates the arrays the other methods index into. Turn changes pad and rebase
 * throw counts for the live marks-per-three-darts stat, and game over ranks players, fills final
 * stats and submits a result for the local player.
 */
using System;
using System.Collections.Generic;
using static GBEntities;
using LitJson;
using TeldaDor;
using UnityEngine;
using DRAVOVIA;
using DRAVOVIA.Game;
using DRAVOVIA.Game.StandardCR;
using UnityEngine.UI;
using static TeldaDor.GM;
using Random = UnityEngine.Random;

namespace DRAVOVIA.Online.Game.CR
{
    public class CROnline_GameControllor : Online_GameControllor
    {
        StandardCRScoreJudge mScoreJudge;

        /// <summary>
        /// Finds the score judge among this object's children on first use and caches it; while
        /// none is found, each access searches again and returns null.
        /// </summary>
        public StandardCRScoreJudge CRSJ
        {
            get
            {
                if (mScoreJudge == null)
                {
                    mScoreJudge = GetComponentInChildren<StandardCRScoreJudge>();
                }
                return mScoreJudge;
            }
        }
        /// <summary>
        /// One lead flag per player, indexes 0 and 1. OverKillCheck sets a flag when that player
        /// leads by 200 or more, and CheckOverKillEffect reads it while counting the next hit.
        /// </summary>
        private bool[] overKillFlag = new bool[2];

        /// <summary>
        /// Seven per-area states; CheckNotReverseClose turns every 1 into 2 on a turn's first dart,
        /// and InitScore resets all to 0.
        /// </summary>
        public int[] ClosedMark {
            get;
            set;
        }

        public bool IsClosed {
            get;
             set;
        }
        public bool IsHitClosedArea {
            get;
            set;
        }
        public bool ChangeKey {
            get;
            set;
        }

        public bool IsOverKill {
            get;
            set;
        }

        /// <summary>
        /// MPR80%達到
        /// </summary>
        public int IsMPR {
            // Stays 0 until MPR80Persent takes its snapshot and sets 1; the next first dart turns
            // 1 into 2 in CheckNotReverseClose, and only 0 lets a snapshot run.
            get;
            set;
        }

        public bool SetMPR {
            // Second gate for MPR80Persent, which does nothing while this is false. It is cleared
            // after every player change and after each replayed player, and OnGameOver sets it
            // when no snapshot was taken.
            get;
            set;
        }

        public bool ChangeDownKey {
            get;
            set;
        }

        public bool IsHitMissArea
        {
            // Set by SetRemainCount when the hit falls outside the seven areas; InitFlags clears
            // it before each dart.
            get;
            set;
        }

        // 紀錄格數
        int beforeCount = 0;

        // 實際打到幾格
        int mRemainCount = 0;

        // 呼叫聲音的字串內容
        string mSoundRemainKey = string.Empty;

        // 畫面上顯示的Keys
        string mRemainKey = string.Empty;

        // 當前的分數
        int mRemainScore = 0;

        // 遊戲是否結束
        public bool IsEndFlag {
            // GameEndCheck clears this when the judge reports the game is not over; InitScore also
            // clears it.
            get;
            set;
        }
        /// <summary>
        /// Zero-based index of the player SetRank gives rank 1 when _TieScore is set; every other
        /// player then gets rank 2.
        /// </summary>
        public int _Winner
        {
            get;
            set;
        }

        public bool _TieScore
        {
            get;
            set;
        }
        /// <summary>
        /// Reset to true before each dart and cleared when the hit area holds fewer than four marks
        /// afterwards.
        /// </summary>
        public bool _ScoreFlag { get; set; }

        // 玩家們
        StandardCRGBPlayer[] standardCRResultArray = null;

        // 現在投的玩家
        int mPlayerIndex = 1;

        // 現在投的回數
        int mRoundIndex = 1;

        // 從開始遊戲到切換玩家的投擲數
        int[] mPlayerThrowCount;

        /// <summary>
        /// Latest live MPR per player, 0-based; MPR100Persent copies it as the final value.
        /// </summary>
        float[] mRealtimestats;

        /// <summary>
        /// InitScore fills entry i with 3*i, so entry r-1 is the number of darts before round r;
        /// for example, round 5 reads entry 4, which is 12.
        /// </summary>
        int[] mThrowCountList = new int[20];

        // 紀錄目前投擲數

        int mThrowCount = 0;

        /// <summary>
        /// Darts thrown so far in the current turn. HitBoard and the replay set it to the dart
        /// number, and OnPlayerChange pads the turn to three from it.
        /// </summary>
        public int ThrowCount
        {
            get
            {
                return mThrowCount;
            }
            set
            {
                mThrowCount = value;
            }
        }

        /// <summary>
        /// Decides in InitScore whether handicaps apply and supplies each player's handicap keys.
        /// </summary>
        public CRAutoHandicap _HandiCap;

        public bool _FakeHandicapTest = false;

        private bool mResetHandicap = false;
        /// <summary>
        /// 1-based number of the handicapped player from InitScore. RealTimeStats and MPR80Persent
        /// subtract that player's HandicapCountArray marks so pre-set marks are not counted as
        /// thrown ones. A value matching no player subtracts nothing.
        /// </summary>
        private int mHandicapPlayer;
        /// <summary>
        /// Resets every per-game field and rebuilds one StandardCRGBPlayer per player. It runs at
        /// game start and again before a resync replay, and the handicap part reads players 1 and 2
        /// directly.
        /// </summary>
        private void InitScore() {
            ClosedMark = new int[7]{ 0, 0, 0, 0, 0, 0, 0 };
            IsClosed = false;
            IsHitClosedArea = false;
            IsOverKill = false;
            IsEndFlag = false;
            mResetHandicap = false;
            CRSJ.InitDic();
            _ScoreFlag = true;
            ChangeDownKey = false;
            IsMPR = 0;
            _TieScore = false;
            IsHitMissArea = false;
            mRoundIndex = 1;
            mPlayerIndex = 1;
            standardCRResultArray = new StandardCRGBPlayer[GJ.PlayerCount];
            for (int i = 0; i < GJ.PlayerCount; i++) {
                standardCRResultArray[i] = new StandardCRGBPlayer();
            }
            mPlayerThrowCount = new int[GJ.PlayerCount];
            mRealtimestats = new float[GJ.PlayerCount];

            // Entry 0 stays 0, entry 1 is 3 and entry 19 is 57.
            int insert = 3;
            mThrowCountList = new int[20];
            for (int i = 1; i < 20; i++) {
                mThrowCountList[i] = insert * i;
            }
            

            // When the handicap judge applies, index names the handicapped player and each player
            // gets its key array from GetPlayerList. SetUpHandicap then turns those keys into
            // starting marks and score.
            if (_HandiCap.IsAutoHandicapJudge(GJ.GetPlayer(1).PlayerEntiy, GJ.GetPlayer(2).PlayerEntiy))
            {
                int index = _HandiCap.GetPlayerNumber(GJ.GetPlayer(1).PlayerEntiy, GJ.GetPlayer(2).PlayerEntiy);
                if (index == 2)
                {
                    mResetHandicap = true;
                }
                mHandicapPlayer = index;
                List<string[]> keyarray = _HandiCap.GetPlayerList(GJ.PlayersList);
                for (int i = 1; i <= GJ.PlayerCount; i++)
                {
                    standardCRResultArray[i - 1].Handicapkeys = keyarray[i - 1];
                    SetUpHandicap(i, standardCRResultArray[i - 1].Handicapkeys);
                }
            }
        }
        
        /// <summary>
        /// Clears the per-dart flags so one dart's closed, overkill or miss state cannot carry into
        /// the next; IsMPR and ClosedMark are left to CheckNotReverseClose.
        /// </summary>
        void InitFlags() {
            IsClosed = false;
            _ScoreFlag = true;
            IsOverKill = false;
            IsHitClosedArea = false;
            ChangeKey = false;
            ChangeDownKey = false;
            IsHitMissArea = false;
        }

        /// <summary>
        /// Ranks the players first. The current player becomes winner only at rank 1, otherwise the
        /// next player wins; winner and loser are always taken from just these two players.
        /// </summary>
        void CheckWinner()
        {
            SetRank();
            if (GJ.CurrentPlayer.GBResult.Rank == 1)
            {
                NM.OnlineNet.Winner = GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
                NM.OnlineNet.Loser = GJ.GetPlayer(GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
            }
            else
            {
                NM.OnlineNet.Winner = GJ.GetPlayer(GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
                NM.OnlineNet.Loser = GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
            }
            
        }

        protected override void Start()
        {
            // Game code and score type are set before the base start runs; OnGameOver later
            // switches the score type to 102 for two players.
            mGameCode = 3;
            mScoreType = "104";
            base.Start();
        }

        protected override void OnGameStart()
        {
            // Base setup runs first, then InitScore allocates this game's state.
            base.OnGameStart();
            InitScore();
        }

        /// <summary>
        /// keys[0] gives the starting score and keys[1] to keys[3] give starting marks, so keys
        /// needs at least four entries. Marks are counted into round 1 with the judge's handicap
        /// mode.
        /// </summary>
        public void SetUpHandicap(int playerIndex, string[] keys, bool score = true)
        {
            // 超過數量
            for (int i = 1; i <= 3; i++)
            {
                // A HandicapCountArray slot is filled only while it is still 0, so a repeat call
                // keeps the first counts. A slot reaching three marks also adds one closed area to
                // MarkCount.
                int count = SetRemainCount(playerIndex, keys[i], 1, true);
                if (standardCRResultArray[playerIndex - 1].HandicapCountArray[i - 1] == 0)
                {
                    standardCRResultArray[playerIndex - 1].HandicapCountArray[i - 1] = count;
                    if (count >= 3)
                    {
                        standardCRResultArray[playerIndex - 1].MarkCount++;
                    }
                }
            }
            // The score comes from GJ.GetScore on keys[0], passes through SettingHandicapScore and
            // is shown on the board for that player.
            mRemainScore = standardCRResultArray[playerIndex - 1].SettingHandicapScore(GJ.GetScore(keys[0]));
            GUI.GetComponent<CROnline_GUIController>().ShowHandicapScore(playerIndex, mRemainScore);
        }

        /*玩家投出資訊*/
        protected override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            base.OnBoardHitByOnline(round, gThrow, key);
            // Live darts always belong to the player the game currently marks as throwing.
            HitBoard(GJ.CurrentPlayerIndex, round, gThrow, key);
        }

        /// <summary>
        /// Processes one dart, and the order matters. SetRemainCount sets IsOverKill and
        /// IsHitMissArea and stores beforeCount; KeyCheck and AddRoundMark read those flags;
        /// SetRemainScore uses beforeCount. OverKillCheck then updates the lead flags for the next
        /// dart.
        /// </summary>
        public void HitBoard(int playerIndex, int round, int gThrow, string key)
        {
            InitFlags();
            // Runs before ThrowCount changes and acts only on the first dart of a turn.
            CheckNotReverseClose(gThrow);
            ThrowCount = gThrow;
            mPlayerThrowCount[playerIndex - 1]++;
            //打的階段
            mRemainCount = SetRemainCount(playerIndex, key, round);
            MarkRecode(playerIndex, round);
            // For example, three marks after this dart clears the flag and four keeps it.
            if(mRemainCount < 4)
            {
                _ScoreFlag = false;
            }
            // KeyCheck may swap the key for MISS@, and the sound and display keys are built from
            // the result.
            key = KeyCheck(key, mRemainCount);
            mSoundRemainKey = SetSoundKeyCheck(key);
            mRemainKey = SetKeyCheck(key);
            AddRoundMark(playerIndex, round, gThrow, mRemainKey);
            mRemainScore = SetRemainScore(playerIndex, mRemainKey, round);
            //勝負檢查
            OverKillCheck();
            CRSJ.AllMarkCheck(standardCRResultArray[playerIndex - 1]);
            RealTimeStats(playerIndex - 1);
        }

        /// <summary>
        /// Rebuilds the whole game after a resync. InitScore wipes the state, then every stored key
        /// is replayed round by round through the HitBoard steps while the GUI is refreshed dart by
        /// dart.
        /// </summary>
        protected override void OnSynOLDataCompleted_Callback(JsonData data)
        {
            base.OnSynOLDataCompleted_Callback(data);

            GJ.GameCtl.GUI._GameTitle.text = "STANDARD CR.";

            Log.w("cr OnlineGame OnSynOLDataCompleted_Callback");
            // 當前的playerindex
            int backcurrentplayerInex = GJ.CurrentPlayerIndex;
            // 當前投擲的回數
            int backcurrentRound = GJ.CurrentRound;
            // The current player and round are saved first because the replay overwrites
            // GJ.CurrentPlayerIndex and GJ.CurrentRound; backcurrentthowcount holds the round, not
            // a dart count.
            int backcurrentthowcount = backcurrentRound;
            Log.w("CurrenThrow :" + GJ.CurrentThrow);
            GUI.GetComponent<CROnline_GUIController>().centerScore.Init();
            CloseLine.instance.Init();

            // load完畢playerIndex 都要回到1

            InitScore();

            GUI.Award.GetComponentInChildren<StandardCRAwardController>().Reset();
            // 全重現

            for (int r = 1; r <= backcurrentRound; r++)  // 一個個玩家
            {
                // Each round starts again from player 1; the index advances per player and is held
                // at 2 at most.
                mPlayerIndex = 1;
                mRoundIndex = GJ.CurrentRound = r;

                foreach (GBPlayer player in GJ.PlayersList) // 怕玩家跑掉
                {
                    standardCRResultArray[mPlayerIndex - 1].Round = GJ.CurrentRound;
                    SetTargetMark(mPlayerIndex, mRoundIndex);
                    GJ.CurrentPlayerIndex = mPlayerIndex;
                    bool isLoadLastPlayer = false;

                    // A full turn is replayed for every player except the one now throwing. That
                    // player gets CurrentThrow - 1 darts when not waiting for a change; for
                    // example, CurrentThrow 3 replays darts 1 and 2.
                    int loadTotalThrow = GJ.MaxThrow;

                    // 若是目前正在投擲的那回
                    if (backcurrentthowcount == r && backcurrentplayerInex == GJ.GetPlayerIndex(player))
                    {
                        // 若目前不在等待狀態/顯示狀態下；載入的回/鏢數會少一鏢（目前正在投得那支飛鏢）
                        if (!GJ.IsWaitForChange) {
                            loadTotalThrow = GJ.CurrentThrow - 1;
                        }
                        // Marks the last player to replay, so the player loop stops here and later
                        // players of this round are not replayed.
                        isLoadLastPlayer = true;
                    }

                    for (int i = 1; i <= loadTotalThrow; i++)
                    {
                        // 取得key
                        string key = player.GetKey(r, i);
                        // A null key ends this player's darts for the round, while an empty one is
                        // replayed as a miss.
                        if (key == null) { break; }

                        if (key.Equals(string.Empty))
                        {
                            key = "MISS@";
                        }

                        // -------------- 與HitBoard相同邏輯 --------------

                        InitFlags();
                        CheckNotReverseClose(i);
                        ThrowCount = i;

                        //打的階段
                        mRemainCount = SetRemainCount(mPlayerIndex, key, r);
                        MarkRecode(mPlayerIndex, r);
                        if(mRemainCount < 4)
                        {
                            _ScoreFlag = false;
                        }
                        Log.w(string.Format("PlayerIndex:{0} Hitkey:{1} HitCount:{2}", mPlayerIndex, key, mRemainCount));
                        key = KeyCheck(key, mRemainCount);
                        mSoundRemainKey = SetSoundKeyCheck(key);
                        mRemainKey = SetKeyCheck(key);

                        mPlayerThrowCount[mPlayerIndex - 1]++;

                        if (!key.Equals(string.Empty))
                        {
                            AddRoundMark(mPlayerIndex, r, i, mRemainKey);
                        }
                        else
                        {
                            // 已經超過最後一回的單位才Add（因為最後一鏢會分兩次送出，在途中斷線會有 key mkss問題

                            if (backcurrentthowcount != r)
                            {
                                AddMissMark(mPlayerIndex, r);
                            }


                        }
                        mRemainScore = SetRemainScore(mPlayerIndex, mRemainKey, r);
                        //勝負檢查
                        OverKillCheck();
                        CRSJ.AllMarkCheck(standardCRResultArray[mPlayerIndex - 1]);
                        RealTimeStats(mPlayerIndex - 1);
                        // After each replayed dart, the centre display shows either the closed
                        // area with its line or the hit with its mark count.
                        if (IsClosed)
                        {
                            GUI.GetComponent<CROnline_GUIController>().centerScore.SetClose(GetCloseArea());
                            ShowCloseLine(GetCloseArea());

                        }
                        else
                        {
                            GUI.GetComponent<CROnline_GUIController>().centerScore.SetScore(mPlayerIndex, mRemainKey, mRemainCount);
                        }

                        // The board score is refreshed after each dart so the display follows the
                        // replayed totals.
                        int playerScore = GetPlayerScore(mPlayerIndex);
                        GUI.PlayerBoard.Refresh(mPlayerIndex, playerScore.ToString());
                    }
                    // Tries the 80% snapshot after each replayed player; it acts only while SetMPR
                    // is true and IsMPR is 0.
                    MPR80Persent();

                    mPlayerIndex++;


                    // The index is capped at 2, and the next round resets it to 1.
                    if(mPlayerIndex > 2)
                    {
                        mPlayerIndex = 2;
                    }
                    SetMPR = false;
                    if (isLoadLastPlayer)
                        break;
                }
            }

            // Restores the saved player for both the local index and GJ.
            mPlayerIndex = GJ.CurrentPlayerIndex = backcurrentplayerInex;

            GUI.PlayerBoard.ActivePlayer(backcurrentplayerInex);
            Log.e(string.Format("CurrentPlayer Index:{0}", GJ.CurrentPlayerIndex));

            // Recomputes the live stat for the restored player from the replayed counts.
            RealTimeStats(GJ.CurrentPlayerIndex - 1);
        }

        /// <summary>
        /// Calls ShowMark for the given 1-based player on every round from 1 to the current one.
        /// </summary>
        void ScoreCheck(int index)
        {
            for (int i = 1; i <= GJ.CurrentRound; i++)
            {
                // 代表該為拿下點數
                standardCRResultArray[index - 1].ShowMark(index, i);
            }
        }

        protected override void OnTurnFinish()
        {
            // Awards are recorded from the current player's keys for this round before the 80%
            // snapshot check.
            GUI.Award.RecordAward(standardCRResultArray[GJ.CurrentPlayerIndex - 1].GetKeys(GJ.CurrentRound));

            MPR80Persent();
        }

        /// <summary>
        /// Closes the outgoing player's turn before switching to the incoming one. AddMissMark and
        /// the first RealTimeStats use mPlayerIndex before it is updated, so they still refer to
        /// the outgoing player.
        /// </summary>
        protected override void OnPlayerChange()
        {
            base.OnPlayerChange();
            MPR80Persent();
            if (!GJ.ClickReverse)
            {
                // A turn ended early is counted as three darts so the stat divides by full turns;
                // for example, ThrowCount 1 adds 2. In reverse mode ThrowCount is simply set to 3.
                if (ThrowCount < 3)
                {
                    int diff = 3;
                    diff -= ThrowCount;
                    mPlayerThrowCount[mPlayerIndex - 1] += diff;
                }
                ThrowCount = 0;
            }
            else
            {
                ThrowCount = 3;
            }

            RealTimeStats(mPlayerIndex - 1);

            AddMissMark(mPlayerIndex, mRoundIndex);

            // player跟round要在這邊更新
            mRoundIndex = GJ.CurrentRound;
            mPlayerIndex = GJ.CurrentPlayerIndex;
            // From here the indexes refer to the incoming player. That player's target marks are
            // set for the new round and its throw count is rebased to three per completed round.
            SetTargetMark(mPlayerIndex, mRoundIndex);
            // 回合結束後，玩家回到該回合的成績投擲（假設第10回合會被算成11回合的 3*11=33 所以要教正回來
            mPlayerThrowCount[mPlayerIndex - 1] = mThrowCountList[mRoundIndex - 1];

            RealTimeStats(mPlayerIndex - 1);

            // 生涯用

            standardCRResultArray[GJ.CurrentPlayerIndex - 1].Round = mRoundIndex;


            // Clearing the gate stops further 80% snapshots until it is raised again.
            SetMPR = false;
    
        }

        /// <summary>
        /// Ranks the players and records winner and loser, then forces the 80% snapshot if none was
        /// taken. It then records the last awards and fills final stats before submitting a result.
        /// </summary>
        protected override void OnGameOver() {
            base.OnGameOver();
            CheckWinner();
            if (GJ.PlayerCount == 2) {
                mScoreType = "102";
            }
            // IsMPR 0 means no snapshot so far, so SetMPR is raised to let MPR80Persent run now.
            if(IsMPR == 0)
            {
                SetMPR = true;
                MPR80Persent();
            }
            GUI.Award.RecordAward(standardCRResultArray[GJ.CurrentPlayerIndex - 1].GetKeys(GJ.CurrentRound));
            // Must run before CreateAnalysisData below, because it copies the counts that method
            // reads onto each GBPlayer.
            MPR100Persent();

            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer p = GJ.GetPlayer(i);
                // Only the player whose id matches the local id gets a result, and the loop stops
                // after it.
                if (DBM.DranetecId.Equals(p.PlayerEntiy.dranetecId))
                {
                    string rivalId = NM.OnlineNet.Rival.dranetecId;
                    string rank = GJ.GetPlayer(i).GBResult.Rank.ToString();
                    string exetype = "0";
                    string analysisData = "0";

                    // Games without exactly two players send rival, rank, type and analysis as 0.
                    if (GJ.PlayerCount != 2) {
                        rivalId = "0";
                        rank = "0";
                    }else {
                        exetype = "2";
                        analysisData = CreateAnalysisData(p, i - 1);
                    }
                    string awardStr = string.Empty;
                    // 類別_獎項,數量

                    foreach (var d in GUI.Award.GetAllAwardCounts(i))
                    {
                        // Each award becomes key,value; so two awards give, for example, 5,2;9,1;
                        // once the last semicolon is removed.
                        string temp = d.Key.ToString() + "," + d.Value.ToString() + ";";
                        awardStr += temp;
                    }

                    if (awardStr != string.Empty)
                    {
                        // remove最後一個;號
                        awardStr = awardStr.Remove(awardStr.Length - 1, 1);
                    }

                    if (analysisData != "0")
                    {
                        // remove最後一個','號
                        analysisData = analysisData.Remove(analysisData.Length - 1, 1);
                    }


                    // With the fake-test flag or an empty id, nothing is submitted for this player
                    // and FinishOlineGame is not reached for it.
                    if (_FakeTest || p.PlayerEntiy.dranetecId == string.Empty) { 
                        continue;
                    }

                    GBResultEntity result = new GBResultEntity(
                        0,
                        p.PlayerEntiy.dranetecId, 
                        mGameCode, 
                        GJ.PlayerCount, 
                        mScoreType, 
                        standardCRResultArray[i - 1].MPR80Persent.ToString("F"), 
                        standardCRResultArray[i - 1].MPR100Persent.ToString("F"),
                        awardStr, 
                        rivalId,
                        rank,
                        exetype,
                        analysisData);
                    p.PrepareRusult(result);
                    NM.GameNet.PrepareResult(p);

                    if(GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(DBM.DranetecId))
                    {
                        // FinishOlineGame receives the local player's 80% MPR first and the
                        // rival's second, so the array order is swapped when the local player is
                        // player 2.
                        NM.OnlineNet.FinishOlineGame(standardCRResultArray[0].MPR80Persent.ToString("F"), standardCRResultArray[1].MPR80Persent.ToString("F"));
                    }
                    else
                    {
                        NM.OnlineNet.FinishOlineGame(standardCRResultArray[1].MPR80Persent.ToString("F"), standardCRResultArray[0].MPR80Persent.ToString("F"));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// This method will export MPR 80%-100% analysis data. For online battle.
        /// </summary>
        private string CreateAnalysisData(GBPlayer player, int playerIndex) {
            // Builds thirteen entries of the form n;mark;count, for n from 7 to 19, pairing
            // markList and countList by position; the caller strips the trailing comma.
            string analysisData = string.Empty;
            int PPR80Round = player.PPR80Round;
            int missCount = player.GetThrowCount() - player.TotalCountThrow;
            int totalThrowCount = player.TotalCountThrow;
            int bullCount = player.SingleBullCount;
            int innerBullCount = player.InnerBullCount;

            // When the thrown and counted dart totals match, the bull counts are sent as 0.
            if (missCount == 0) {
                bullCount = 0;
                innerBullCount = 0;
            }

            // Entry 7 pairs bulls with the throw-count difference, 8 inner bulls with bulls, 9
            // triples with counted darts, 10 keeps with the 80% round, and 11 to 19
            // MarkCount[0..8] with the 80% round. For example, entry 7 with 2 bulls and a
            // difference of 5 reads 7;2;5, and player.MarkCount needs nine entries.
            int[] countList = { missCount, bullCount, totalThrowCount, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round};
            int[] markList = { bullCount, innerBullCount, player.TripleCount, player.KeepCount, player.MarkCount[0], player.MarkCount[1],
                player.MarkCount[2], player.MarkCount[3], player.MarkCount[4], player.MarkCount[5], player.MarkCount[6], player.MarkCount[7], player.MarkCount[8]};

            for (int i = 7; i < 20; i++) {
                analysisData += i + ";" + markList[i - 7] + ";" + countList[i - 7] + ",";
            }

            return analysisData;
        }

        /// <summary>每回第一鏢時更新關閉區域與MPR狀態</summary>
        public void CheckNotReverseClose(int gThrow)
        {
            // Only the first dart of a turn promotes states: IsMPR 1 becomes 2 and every area at 1
            // becomes 2, so states set during the previous turn move on one step once a new turn
            // starts.
            if (gThrow > 1)
                return;
            if (IsMPR == 1) {
                IsMPR = 2;
            }
            for (int i = 0; i < 7; i++)
            {
                if (ClosedMark[i] == 1)
                {
                    ClosedMark[i] = 2;
                }
            }
        }


        /// <summary>確認是否要更換KEY</summary>
        public string KeyCheck(string key, int count)
        {
            // 第一鏢加過頭
            if (count == 0 && IsOverKill)
            {
                // A dart whose mark count came back 0 while overkill is on, or any dart flagged as
                // hitting a closed area, is recorded as MISS@ with ChangeKey set; otherwise the
                // key passes through.
                ChangeKey = true;
                return "MISS@";
            }
            if (IsHitClosedArea)
            {
                ChangeKey = true;
                return "MISS@";
            }
            return key;
        }

        /// <summary>
        /// Returns the player's total marks on the hit area after this dart. It returns 0 when the
        /// AreaCheck index is above 6 or the lead rule cancels the marks; the handicap flag only
        /// passes through to the judge.
        /// </summary>
        int SetRemainCount(int index, string key, int round, bool ResetHandicap = false) {
            int mArea = CRSJ.AreaCheck(key, ResetHandicap);
            int mBuff = 0;

            if (mArea > 6)
            {
                IsHitMissArea = true;

                return 0;
            }
            // 紀錄下本次區域打到幾格
            beforeCount = standardCRResultArray[index - 1].GetMark(round, mArea);
            // 下次區域規格
            int mRemain = CRSJ.IsHitCount(key, ResetHandicap);
            // Marks held plus marks from this dart; for example, 2 held and a 2-mark hit give 4.
            // CloseCheck then decides how many are actually added.
            mBuff = beforeCount + mRemain;
            // 關閉判斷
            int mFinalRemain = CRSJ.CloseCheck(key, mBuff, mRemain, beforeCount, ResetHandicap);
            //過頭超過格數判斷
            if (GJ.PlayerCount == 2)
            {

                //正常狀態
                bool isOn = CheckOverKillEffect(index, mFinalRemain, standardCRResultArray[index - 1].GetMark(round, mArea));
                // The lead rule applies only in two-player games. When JudgeOverKill changes the
                // count, IsOverKill is set, and a result of 0 returns without recording anything.
                int overRemain = CRSJ.JudgeOverKill(isOn, mFinalRemain, standardCRResultArray[index - 1].GetMark(round, mArea));
                if (mFinalRemain != overRemain)
                {
                    IsOverKill = true;
                    mFinalRemain = overRemain;
                }

                if (overRemain == 0)
                {
                    return 0;
                }
            }

            // The marks are stored for this round and the new total is read back.
            standardCRResultArray[index - 1].AddTargetMarkList(round, mArea, mFinalRemain);
            return standardCRResultArray[index - 1].GetMark(round, mArea);
        }

        /// <summary>//取得當前次數</summary>
        public int GetRemainCount()
        {
            return mRemainCount;
        }

        /// <summary>取得要求的site prarmeter玩家鏢次數</summary>
        public int GetPlayerCount(int index, int round, int targetArea)
        {
            // Returns the marks recorded for that player, round and area rather than any count of
            // players.
            return standardCRResultArray[index - 1].GetMark(round, targetArea);

        }
        /// <summary>
        /// 過頭輪回精算
        /// </summary>
        /// <param name="index">玩家Index</param>
        /// <param name="markCount">本次顆數</param>
        /// <param name="beforeMark">累積顆數</param>
        public bool CheckOverKillEffect(int index, int markCount, int beforeMark)
        {
            // True only when this player holds the 200-point lead and the marks would reach four
            // or more; for example, 3 held plus 1 gives true, 2 plus 1 gives false.
            if (overKillFlag[index - 1])
            {
                if (beforeMark + markCount >= 4)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 計算當前分數並設定
        /// </summary>
        /// <param name="index">玩家INdex</param>
        /// <param name="key">打到的內容key</param>
        /// <param name="round">回</param>
        int SetRemainScore(int index, string key, int round)
        {
            // Adds points only for an area of 6 or less while neither closed nor overkill applies.
            // It uses beforeCount from the last SetRemainCount, so it must follow that call, and
            // either way returns the player's total.
            int mArea = CRSJ.AreaCheck(key);
            if (mArea > 6 || IsClosed || IsOverKill)
            {
                return standardCRResultArray[index - 1].GetPlayerScore();
            }
            //累加分數
            standardCRResultArray[index - 1].AddScoreList(round, CRSJ.IsHitScore(key, beforeCount));
            return standardCRResultArray[index - 1].GetPlayerScore();
        }

        /// <summary>取得當前分數</summary>
        public int GetRemainScore()
        {
            return mRemainScore;
        }

        /// <summary>取得所要的Index玩家剩餘分數</summary>
        public int GetPlayerScore(int index)
        {
            return standardCRResultArray[index-1].GetPlayerScore();
        }

        /// <summary>設定呼叫聲音用的key</summary>
        public string SetSoundKeyCheck(string key)
        {
            return CRSJ.SoundKeyCheck(key);
        }

        /// <summary>取的聲音Key</summary>
        public string GetSoundKeyCheck()
        {
            return mSoundRemainKey;
        }

        /// <summary>設定打完後顯示的Key</summary>
        public string SetKeyCheck(string key)
        {
            return CRSJ.KeyCheck(key);
        }
            
        /// <summary>取的顯示的Key</summary>
        public string GetKeyCheck()
        {
            return mRemainKey;
        }

        /// <summary>所要的Index玩家的每個部位的分數</summary>
        public void SetTargetMark(int index, int round)
        {
            standardCRResultArray[index - 1].SetTargetMark(round, false);
        }

        /// <summary>回傳现在这位player</summary>
        public StandardCRGBPlayer GetCurrentPlayerCRGBPlayer(int index)
        {
            return standardCRResultArray[index - 1];
        }
        
        /// <summary>增加該回合的key記錄</summary>
        public void AddRoundMark(int index, int round, int throwCount, string key)
        {
            // Closed and overkill each rewrite the key through the judge, and both rewrites apply
            // in that order when both flags are set.
            if (IsClosed)
            {
                key = CRSJ.DownKeyCheck(key);
            }
            if (IsOverKill)
            {
                key = CRSJ.OverKillDownKeyCheck(key);
            }
            standardCRResultArray[index - 1].AddKeyList(round, throwCount, key);
        }

        /// <summary>增加該回合的key記錄</summary>
        public void AddMissMark(int index, int round)
        {
            // Does nothing in reverse mode. Otherwise it fills every null or empty dart slot of
            // the round with MISS@ and, if any slot was filled, runs the award check.
            bool missFlag = false;

            if (GJ.ClickReverse)
            {
                return;
            }
            for (int i = 1; i <= GJ.MaxThrow; i++)
            {
                if (standardCRResultArray[index - 1].GetKey(round, i) == null || standardCRResultArray[index - 1].GetKey(round, i).Equals(string.Empty))
                {
                    standardCRResultArray[index - 1].AddKeyList(round, i, "MISS@");
                    missFlag = true;
                }
            }
            if (missFlag)
            {
                missFlag = GUI.GetComponent<CROnline_GUIController>().CheckAward(index, round);
            }
        }

        /// <summary>
        /// Works like AddMissMark but fills only null slots and ignores reverse mode. It returns
        /// the award check result, or false when nothing was filled.
        /// </summary>
        public bool GameEndAwardCheck(int index, int round)
        {
            bool missFlag = false;
            for (int i = 1; i <= GJ.MaxThrow; i++)
            {
                if (standardCRResultArray[index - 1].GetKey(round, i) == null)
                {
                    standardCRResultArray[index - 1].AddKeyList(round, i, "MISS@");
                    missFlag = true;
                }
            }
            if (missFlag)
            {
                missFlag = GUI.GetComponent<CROnline_GUIController>().CheckAward(index, round);
            }
            return missFlag;
        }

        /// <summary>return當前playerround的分數</summary>
        public int ReverseScore(int index)
        {
            return standardCRResultArray[index - 1].GetPlayerScore();
        }

        /// <summary>反核判斷10回打到miss時</summary>
        public void ResetRound(int index)
        {
            standardCRResultArray[index - 1].ResetRound(GJ.CurrentRound);
        }

        /// <summary>回傳當前player round的keylist</summary>
        public List<string> ReverseCount(int index)
        {
            return standardCRResultArray[index - 1].GetKeys(GJ.CurrentRound);
        }

        /// <summary>
        /// 顯示關閉線
        /// </summary>
        public void ShowCloseLine(int target)
        {
            CloseLine.instance.ShowCloseLine(target);
        }

        /// <summary>
        /// 取得關閉區域
        /// </summary>
        public int GetCloseArea()
        {
            return CRSJ.GetCloseTargetArea();
        }

        /// <summary>
        /// 取消關閉線關閉
        /// </summary>
        public void HideCloseLine(int target)
        {
            CloseLine.instance.HideCloseLine(target);
        }


        /// <summary>
        /// 確認OverKill條件
        /// </summary>
        public void OverKillCheck()
        {
            // Two-player only; the flag goes to whoever leads by 200 or more and both clear
            // otherwise. For example, 260 against 50 flags player A, while 150 against 0 flags
            // neither.
            if (GJ.PlayerCount != 2) { return; }
            var playerA = standardCRResultArray[0];
            var playerB = standardCRResultArray[1];

            if (playerA.GetPlayerScore() - playerB.GetPlayerScore() >= 200)
            {
                overKillFlag[0] = true;
                overKillFlag[1] = false;
            }
            else if(playerB.GetPlayerScore() - playerA.GetPlayerScore() >= 200)
            {
                overKillFlag[0] = false;
                overKillFlag[1] = true;
            }
            else
            {
                overKillFlag[0] = false;
                overKillFlag[1] = false;
            }
        }

        /// <param name="index">0, 1</param>
        public int PlayerScore(int index)
        {
            // Takes a 0-based index, unlike the 1-based GetPlayerScore.
            return standardCRResultArray[index].GetPlayerScore();
        }

        /// <summary>
        /// 遊戲結束判斷
        /// </summary>
        public void GameEndCheck()
        {
            // When the judge reports the end, GJ.OverGame ends the game; otherwise IsEndFlag is
            // cleared.
            if(CRSJ.GameEndJudge())
            {
                GJ.OverGame();
            }
            else
            {
                IsEndFlag = false;
            }
        }

        // Temporarily
        public string[] _FakeRank = null;
        public float[] _FakeRating = null;

        /// <summary>
        /// Replaces MarkCount with a fresh count rather than adding to it, so an earlier increment
        /// from SetUpHandicap does not stack.
        /// </summary>
        public void MarkRecode(int index, int round)
        {
            standardCRResultArray[index - 1].MarkCount = MarkCheck(index, round);
        }

        public int MarkCheck(int index, int round)
        {
            // Counts areas whose target mark is three or more; for example, marks 3,1,4,0,0,2,3
            // give 3.
            int count = 0;
            for (int i = 0; i < 7; i++) 
                if (standardCRResultArray[index - 1].GetTargetMark(i) >= 3)
                    count++;
            return count;
        }

        /// <summary>
        /// Takes a 0-based player. Marks over all seven areas, less handicap marks for the
        /// handicapped player, are divided by that player's darts, multiplied by three and rounded
        /// to two places; for example, 10 marks in 9 darts gives 3.33.
        /// </summary>
        private void RealTimeStats(int playernumber)
        {
            int BuffTarget = 0;
            for (int i = 0; i < 7; i++) 
            {
                if (mHandicapPlayer == playernumber + 1)
                {
                    BuffTarget += standardCRResultArray[playernumber].GetTargetMark(i) - standardCRResultArray[playernumber].HandicapCountArray[i];
                }
                else
                {
                    BuffTarget += standardCRResultArray[playernumber].GetTargetMark(i);
                }
                
            }
            // With no darts counted, the float division gives NaN or infinity instead of throwing.
            float initStats = (BuffTarget * 1f) / (mPlayerThrowCount[playernumber] * 1f);
            float MPR = initStats * 1f * 3f;
            MPR = Mathf.Round(MPR * 100) / 100;
            GUI.GetComponent<CROnline_GUIController>().Show_RealTimeStats(playernumber, standardCRResultArray[playernumber].MPR80Persent, MPR, IsMPR);
            mRealtimestats[playernumber] = MPR;
        }

        /// <summary>MPR80%精算</summary>
        public void MPR80Persent()
        {
            // Both gates must be open, and setting IsMPR to 1 keeps it shut until InitScore, so
            // the snapshot is taken once per game.
            if (IsMPR != 0 || !SetMPR)
            {
                return;
            }
            for (int index = 0; index < GJ.PlayerCount; index++)
            {
                int BuffTarget = 0;
                for (int i = 0; i < 7; i++)
                {
                    if (mHandicapPlayer == index + 1)
                    {
                        BuffTarget += standardCRResultArray[index].GetTargetMark(i) - standardCRResultArray[index].HandicapCountArray[i];
                    }
                    else
                    {
                        BuffTarget += standardCRResultArray[index].GetTargetMark(i);
                    }
                }

                standardCRResultArray[index].CreateAnalysisMarkCount(1); 
                standardCRResultArray[index].MPR80PersentRound = standardCRResultArray[index].Round;
                // Unlike the live stat, this divides by rounds played; for example, 24 marks over
                // 8 rounds gives 3.0.
                standardCRResultArray[index].MPR80Persent = (1f * BuffTarget) / (1f * standardCRResultArray[index].Round);
            }
            IsMPR = 1;
            RealTimeStats(GJ.CurrentPlayerIndex - 1);
        }

        /// <summary>MPR100%精算</summary>
        public void MPR100Persent()
        {
            // The final MPR is the last live value. The round passed to CreateAnalysisBullCount is
            // one past the snapshot round when the game went further; for example, snapshot round
            // 8 of 10 gives 9. The counts copied onto each GBPlayer feed CreateAnalysisData.
            for (int index = 0; index < GJ.PlayerCount; index++)
            {
                standardCRResultArray[index].MPR100Persent = mRealtimestats[index];
                int PPR80Round = standardCRResultArray[index].MPR80PersentRound;
                if (standardCRResultArray[index].MPR80PersentRound < standardCRResultArray[index].Round)
                    PPR80Round = standardCRResultArray[index].MPR80PersentRound + 1;
                GJ.GetPlayer(index + 1).
                    CreateAnalysisBullCount(PPR80Round,
                    GJ.GetPlayer(index + 1), index);
                GJ.GetPlayer(index + 1).TripleCount = standardCRResultArray[index].TripleCount;
                GJ.GetPlayer(index + 1).KeepCount = standardCRResultArray[index].KeepCount;
                GJ.GetPlayer(index + 1).MarkCount = standardCRResultArray[index].RoundMarkCount;
                GJ.GetPlayer(index + 1).TotalCountThrow = standardCRResultArray[index].TotalCountThrow;
                GJ.GetPlayer(index + 1).PPR80Round = standardCRResultArray[index].MPR80PersentRound;
            }
        }

        /// <summary>
        /// Everyone starts at rank 1, and a single player gets 0. With _TieScore, every player gets
        /// 2 except _Winner. Otherwise each player's GameRank rises once for each player with a
        /// higher score and becomes its rank, so equal scores raise neither.
        /// </summary>
        public void SetRank()
        {
            for (int index = 1; index <= GJ.PlayerCount; index++)
            {
                GJ.GetPlayer(index).GBResult.Rank = 1;
            }
            if (GJ.PlayerCount == 1)
            {
                GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            for (int compare = 0; compare < GJ.PlayerCount; compare++)
            {
                for (int index = 0; index < GJ.PlayerCount; index++)
                {
                    if (_TieScore)
                    {
                        GJ.GetPlayer(compare + 1).GBResult.Rank = 2;
                        GJ.GetPlayer(_Winner + 1).GBResult.Rank = 1;
                    }
                    else if (PlayerScore(compare) > PlayerScore(index))
                    {
                        standardCRResultArray[index].GameRank += 1;
                        GJ.GetPlayer(index + 1).GBResult.Rank = standardCRResultArray[index].GameRank;
                    }
                }
            }
        }
    }
}
