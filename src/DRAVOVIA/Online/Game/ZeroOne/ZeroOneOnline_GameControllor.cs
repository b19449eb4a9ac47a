/*
 * Runs the rules and scoring of an online 01 darts game. Each player counts down from a target
 * score, which auto handicap can set per player, with optional separate bull, double or master in,
 * and double or master out rules. Start reads the configuration and picks the game code and the
 * PPR threshold, and OnGameStart allocates the per-player arrays. OnBoardHitByOnline applies the
 * in rules, detects a bust or finish and records busts, while turn and player changes compute PPR
 * and the real-time stats. OnGameOver builds and submits the local player's result. Arrays are
 * indexed by player index minus one, and OnGameStart must run before any hit, because hits index
 * arrays it creates.
 */
using System;
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GameJudge;
using UnityEngine;
using UnityEngine.UI;
using static GBEntities;
using DRAVOVIA.Game;
using DRAVOVIA.Game.ZeroOne;
namespace DRAVOVIA.Online.Game.ZeroOne
{
    public class ZeroOneOnline_GameControllor : Online_GameControllor
    {

        /// <summary>
        /// The _Fake_ values are written into the game configuration only when _FakeTest is set in
        /// Start.
        /// </summary>
        public int _Fake_TargetScore = 301;
        public int _Fake_PPR80 = 60;
        public bool _Fake_HandicapTestflag = false;
        public bool _Fake_SeparateBull = false;
        public bool _Fake_DoubleIn = false;
        public bool _Fake_DoubleOut = false;
        public bool _Fake_MasterIn = false;
        public bool _Fake_MasterOut = false;
        /// <summary>
        /// Whether the latest hit busted; OnTurnFinish and OnPlayerChange read it to skip PPR work
        /// for a busted round.
        /// </summary>
        private bool mBust = false;
        private bool mSet_SBULL = false;
        private bool mSet_DIn = false;
        private bool mSet_DOut = false;
        private bool mSet_MIn = false;
        private bool mSet_MOut = false;
        /// <summary>
        /// The last hit key after in-rule filtering, exposed as SoundKey for the LED and effect
        /// display.
        /// </summary>
        private string mKey = "";
        /// <summary>
        /// One bool per round for each player, indexed [player index - 1][round - 1]; it is rebuilt
        /// in OnGameStart.
        /// </summary>
        private List<bool[]> mBustRecord = new List<bool[]>();
        /// <summary>
        /// Per-player flag set once a dart meets the double in or master in rule; until then, under
        /// those rules, hits are rewritten as misses.
        /// </summary>
        public bool[] DoorOpened
        {
            set;
            get;
        }
        /// <summary>
        /// Set when the current player's remainder reaches TargetPPR or below; PPR80Persent runs
        /// only while it is true and PPRFlag is still 0.
        /// </summary>
        public bool SetPPR
        {
            set;
            get;
        }
        /// <summary>
        /// 0 until PPR has been computed, then 1; it is set by PPR80Persent or PPD100Persent, and
        /// after that SetPPR is no longer raised.
        /// </summary>
        public int PPRFlag
        {
            set;
            get;
        }
        /// <summary>
        /// Throws completed in each player's current round; PPD100Persent adds these to the full
        /// rounds.
        /// </summary>
        public int[] FinishThrewCount
        {
            set;
            get;
        }
        /// <summary>
        /// Per-player round used as the divisor for PPR and the base for PPD; it is updated on
        /// every hit and on every player change.
        /// </summary>
        private int[] mPPRPlayerRound = null;
        public bool SBULL
        {
            get { return mSet_SBULL; }
        }
        public bool DIn
        {
            get { return mSet_DIn; }
        }
        public bool DOut
        {
            get { return mSet_DOut; }
        }
        public bool MIn
        {
            get { return mSet_MIn; }
        }
        public bool MOut
        {
            get { return mSet_MOut; }
        }
        public string SoundKey
        {
            get { return mKey; }
        }
        private int mTargetScore = 0;
        private int mTargetPPR = 0;
        private int mThrowCount = 0;
        /// <summary>
        /// Throw number of the latest hit, reset to 0 on player change; AwardCheck evaluates only
        /// when it is 2.
        /// </summary>
        private int mgThrowCount = 0;
        /// <summary>
        /// 0-based index of the player whose stats are shown, advanced in OnPlayerChange.
        /// </summary>
        private int mNowPlayerNumber;
        public int ThrowCount
        {
            set { mThrowCount = value; }
            get { return mThrowCount; }
        }
        private int gThrowCount
        {
            set { mgThrowCount = value; }
            get { return mgThrowCount; }
        }
        private float[] mRealtimestats;
        public int TargetScore
        {
            set { mTargetScore = value; }
            get { return mTargetScore; }
        }
        // Auto Handicap
        public ZeroOneAutoHandicap _Handicap;
        /// <summary>
        /// Starting score for each player, indexed by player index minus one; it differs from
        /// TargetScore only when auto handicap is on.
        /// </summary>
        private int[] mTargetScoreArray;
        public int[] TargetScoreArray
        {
            set { mTargetScoreArray = value; }
            get { return mTargetScoreArray; }
        }
        /// <summary>
        /// Round at which GetRemainScore first saw a remainder at or under TargetPPR. 0 means none
        /// has been recorded, and once set this class does not change it again.
        /// </summary>
        private int mRecordPPRRound;

        public int TargetPPR
        {
            set { mTargetPPR = value; }
            get { return mTargetPPR; }
        }

        /// <summary>
        /// Both indexes are 0-based. Before OnGameStart fills the list, or when a player or round
        /// is past the recorded range, the result is false rather than an exception.
        /// </summary>
        public bool BustRecord(int playerIndex, int round)
        {
            if (playerIndex >= mBustRecord.Count)
                return false;
            if (round >= mBustRecord[playerIndex].Length)
                return false;

            return mBustRecord[playerIndex][round];
        }

        protected override void Start()
        {
            // With _FakeTest the inspector values go into the configuration; otherwise only a
            // round count of 20 and PPR 140 are registered. The settings are then read back, with
            // 501 and 100 as defaults.
            if (_FakeTest)
            {
                GM.GJ.AddConfigur("RoundCount", _Fake_RoundCount, false);
                GM.GJ.AddConfigur("ZeroOneScore", _Fake_TargetScore, false);
                GM.GJ.AddConfigur("ZeroOnePPR", _Fake_PPR80, false);
                GM.GJ.AddConfigur("separate_bull", _Fake_SeparateBull, false);
                GM.GJ.AddConfigur("double_in", _Fake_DoubleIn, false);
                GM.GJ.AddConfigur("double_out", _Fake_DoubleOut, false);
                GM.GJ.AddConfigur("master_in", _Fake_MasterIn, false);
                GM.GJ.AddConfigur("master_out", _Fake_MasterOut, false);
            }
            else
            {
                GM.GJ.AddConfigur("RoundCount", 20, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 140, false);
            }
            mNowPlayerNumber = 0;
            mTargetScoreArray = new int[GM.GJ.PlayerCount];
            DoorOpened = new bool[GM.GJ.PlayerCount];
            mSet_SBULL = GM.GJ.GetConfigur<bool>("separate_bull", false);
            mSet_DIn = GM.GJ.GetConfigur<bool>("double_in", false);
            mSet_DOut = GM.GJ.GetConfigur<bool>("double_out", false);
            mSet_MIn = GM.GJ.GetConfigur<bool>("master_in", false);
            mSet_MOut = GM.GJ.GetConfigur<bool>("master_out", false);
            mTargetScore = GM.GJ.GetConfigur<int>("ZeroOneScore", 501);
            mTargetPPR = GM.GJ.GetConfigur<int>("ZeroOnePPR", 100);
            // Entries 0 and 1 are both filled and players 1 and 2 are both read, so PlayerCount is
            // expected to be at least two. With auto handicap on either player, the whole array is
            // replaced by the handicap's result.
            mTargetScoreArray[0] = mTargetScore;
            mTargetScoreArray[1] = mTargetScore;
            if (GM.GJ.GetPlayer(1).PlayerEntiy.IsAutoHandicapInGame || GM.GJ.GetPlayer(2).PlayerEntiy.IsAutoHandicapInGame)
            {
                mTargetScoreArray = _Handicap.ChangeGameScore(GM.GJ.GetPlayer(1).PlayerEntiy, GM.GJ.GetPlayer(2).PlayerEntiy, mTargetScore);
            }
            mGameCode = 2;
            // 501 maps to game code 1 and PPR threshold 100, and 301 to code 8 and threshold 60.
            // Any other target, such as 701, keeps code 2 and the configured ZeroOnePPR value.
            switch(mTargetScore)
            {
                case 501:
                    mGameCode = 1;
                    mTargetPPR = 100;
                    break;
                case 301:
                    mGameCode = 8;
                    mTargetPPR = 60;
                    break;
                default:
                    mGameCode = 2;
                    break;
            }

            mScoreType = "101";
            base.Start();
        }

        /// <summary>
        /// Copies the target, the PPR threshold and all five rule flags into a fresh GameSetting
        /// before the base backup runs.
        /// </summary>
        protected override void BackupData()
        {
            mOnlineBackupEntity.GameSetting = new OnlineBackupEntity.GameSettingEntity();
            mOnlineBackupEntity.GameSetting.targetScore = mTargetScore;
            mOnlineBackupEntity.GameSetting.targetPPR = mTargetPPR;
            mOnlineBackupEntity.GameSetting.separateBull = mSet_SBULL;
            mOnlineBackupEntity.GameSetting.dIn = mSet_DIn;
            mOnlineBackupEntity.GameSetting.dOut = mSet_DOut;
            mOnlineBackupEntity.GameSetting.mIn = mSet_MIn;
            mOnlineBackupEntity.GameSetting.mOut = mSet_MOut;
            base.BackupData();
        }

        /// <summary>
        /// Adds up SumOfRound over rounds 1 to MaxRound and subtracts the total from this player's
        /// own target. For example, a target of 501 with rounds of 60, 45 and 100 leaves 296.
        /// </summary>
        public int GetRemainScore(GBPlayer player)
        {
            int tCurrentSum = 0;
            for (int i = 1; i <= GM.GJ.MaxRound; ++i)
            {
                tCurrentSum += SumOfRound(player, i);
            }
            int tScore = mTargetScoreArray[GM.GJ.GetPlayerIndex(player) - 1] - tCurrentSum;
            // The first time any remainder is at or under TargetPPR, the current round is stored
            // and this player's PPR80 is set to points divided by that round. For example, 420
            // points by round 6 leaves 81 against a threshold of 100, giving PPR80 of 70. The
            // recorded round is shared by all players, so only the first crossing counts.
            if (tScore <= mTargetPPR && mRecordPPRRound == 0)
            {
                mRecordPPRRound = GM.GJ.CurrentRound;
                player.PPR80 = tCurrentSum * 1.0f / (mRecordPPRRound * 1.0f);
            }
            return tScore;
        }
        /// <summary>
        /// Gives the same remainder as GetRemainScore, but takes an explicit 1-based index, has no
        /// PPR side effect and logs the id, target and sum.
        /// </summary>
        public int GetPlayerRemainScore(GBPlayer player,int index)
        {
            int tCurrentSum = 0;
            for (int i = 1; i <= GM.GJ.MaxRound; ++i)
            {
                tCurrentSum += SumOfRound(player, i);
            }
            int tScore = mTargetScoreArray[index-1] - tCurrentSum;
            Log.i("playerID:" + player.PlayerEntiy.dranetecId);
            Log.i("Score:" + mTargetScoreArray[index-1]);
            Log.i("tCurrentSum:" + tCurrentSum);
            return tScore;
        }

        /// <summary>
        /// Adds the scores of throws 1 to MaxThrow in one round. With SBULL on, a single bull
        /// always counts 25; every other key is scored by GetScore.
        /// </summary>
        public int SumOfRound(GBPlayer player, int round)
        {
            int tSum = 0;
            for (int i = 1; i <= GM.GJ.MaxThrow; ++i)
            {
                string tKey = player.GetKey(round, i);
                if (SBULL && GM.GJ.GetAreaName(tKey) == DartsAreaNames.Single_Bull)
                {
                    tSum += 25;
                }
                else
                {
                    tSum += GM.GJ.GetScore(tKey);
                }
            }
            return tSum;
        }

        private void CheckWinner()
        {

            // Only players 1 and 2 are compared. The lower remainder wins and a tie goes to player
            // 2; the winner and loser ids go to OnlineNet and ranks 1 and 2 go to the results.
            int tScore1 = GetPlayerRemainScore(GM.GJ.GetPlayer(1),1);
            int tScore2 = GetPlayerRemainScore(GM.GJ.GetPlayer(2),2);
            Log.e("tScore1:" + tScore1 + " tScore2:" + tScore2);
            if (tScore1 < tScore2)
            {
                GM.NM.OnlineNet.Winner = GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.ToString();
                GM.NM.OnlineNet.Loser = GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId.ToString();
                GM.GJ.GetPlayer(1).GBResult.Rank = 1;
                GM.GJ.GetPlayer(2).GBResult.Rank = 2;
            }
            else
            {
                GM.NM.OnlineNet.Winner = GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId.ToString();
                GM.NM.OnlineNet.Loser = GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.ToString();
                GM.GJ.GetPlayer(1).GBResult.Rank = 2;
                GM.GJ.GetPlayer(2).GBResult.Rank = 1;
            }
        }
        protected override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            base.OnBoardHitByOnline(round, gThrow, key);
            // ThrowCount is public and the GUI resets it on player change; gThrowCount is kept
            // privately for AwardCheck.
            ThrowCount = gThrow;
            gThrowCount = gThrow;

            // While a player's door is closed under double in, any dart whose name lacks "D" is
            // stored as "MISS@" and scores nothing; the first double opens the door and counts.
            // Master in also accepts "T" and "BULL". DIn is checked first, so when both are set
            // only the double rule applies.
            if (DIn || MIn)
            {
                if (!DoorOpened[GM.GJ.CurrentPlayerIndex - 1])
                {
                    string dart = GM.GJ.GetDart(key);
                    if (DIn)
                    {
                        if (!dart.Contains("D"))
                        {
                            key = "MISS@";
                            GM.GJ.CurrentPlayer.SetThrow(GM.GJ.CurrentRound, GM.GJ.CurrentThrow, key);
                        }
                        else
                        {
                            DoorOpened[GM.GJ.CurrentPlayerIndex - 1] = true;
                        }
                    }
                    else if (MIn)
                    {
                        if (!dart.Contains("D") && !dart.Contains("T") && !dart.Contains("BULL"))
                        {
                            key = "MISS@";
                            GM.GJ.CurrentPlayer.SetThrow(GM.GJ.CurrentRound, GM.GJ.CurrentThrow, key);
                        }
                        else
                        {
                            DoorOpened[GM.GJ.CurrentPlayerIndex - 1] = true;
                        }
                    }
                }
            }
            // The key, possibly rewritten, is stored for SoundKey before the remainder is
            // computed.
            SetRemainKey(key);
            int tScore = GetRemainScore(GM.GJ.CurrentPlayer);
            mBust = false;
            

            // On throw 0 of player 1, a new FinishThrewCount array replaces the old one, clearing
            // every player's count.
            if (gThrow == 0 && GM.GJ.CurrentPlayerIndex == 1)
            {
                FinishThrewCount = new int[GM.GJ.PlayerCount];
            }
            
            // Records this hit's round and throw for the current player, then redraws the live
            // stats.
            mPPRPlayerRound[GM.GJ.CurrentPlayerIndex - 1] = round;
            FinishThrewCount[GM.GJ.CurrentPlayerIndex - 1] = gThrow;
            RealTimeStats();
           

            // Crossing the PPR threshold before PPR is computed raises SetPPR, so the next turn
            // finish or player change computes it.
            if (tScore <= mTargetPPR && PPRFlag == 0)
            {

                SetPPR = true;
            }
            // A remainder of exactly 0 ends the game unless an out rule rejects the final dart,
            // which is then a bust. Double out with separate bull needs a "D" dart; without
            // separate bull, a "BULL" dart is also accepted. Master out also accepts "T".
            if (tScore == 0)
            {
                string dart = GM.GJ.GetDart(key);
                if (DOut)
                {
                    if (SBULL)
                    {
                        if (!dart.Contains("D"))
                        {
                            mBust = true;
                        }
                        else
                        {
                            CheckWinner();
                            GM.GJ.OverGame();
                        }
                    }
                    else
                    {
                        if (!dart.Contains("D") && !dart.Contains("BULL"))
                        {
                            mBust = true;
                        }
                        else
                        {
                            CheckWinner();
                            GM.GJ.OverGame();
                        }
                    }
                }
                else if (MOut)
                {
                    if (!dart.Contains("D") && !dart.Contains("T") && !dart.Contains("BULL"))
                    {
                        mBust = true;
                    }
                    else
                    {
                        CheckWinner();
                        GM.GJ.OverGame();
                    }
                }
                else
                {
                    CheckWinner();
                    GM.GJ.OverGame();
                }
            }
            else if (tScore < 0)
            {
                // A negative remainder is a bust under any rule.
                mBust = true;
            }
            else if (tScore == 1)
            {
                // A remainder of 1 cannot be finished with a double or master dart, since the
                // smallest such dart is worth 2, so under either out rule it is a bust.
                if (DOut || MOut)
                {
                    mBust = true;
                }
            }

            // Every hit overwrites this round's entry, so it holds the outcome of the round's
            // latest processed dart.
            mBustRecord[GM.GJ.CurrentPlayerIndex - 1][GM.GJ.CurrentRound - 1] = mBust;
            // On a bust, "CLS@" is sent online, the round's throws are reset and any pending PPR
            // capture is cancelled. The stats are then redrawn with the turn counted as three
            // throws.
            if (mBust)
            {
                GM.GJ.SendDataToOnline(GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId, GM.GJ.CurrentRound, GM.GJ.CurrentThrow, "CLS@");
                GM.GJ.CurrentPlayer.RestRound(GM.GJ.CurrentRound);
                SetPPR = false;
                FinishThrewCount[mNowPlayerNumber] = 3;
                RealTimeStats();
            }

        }

        /// <summary>
        /// Allocates every per-player array from PlayerCount and MaxRound and clears the bust and
        /// PPR state. Each PPR round starts at 1, so a division by it never uses 0.
        /// </summary>
        protected override void OnGameStart()
        {
            base.OnGameStart();

            mBustRecord.Clear();
            for (int i = 0; i < GM.GJ.PlayerCount; ++i)
            {
                bool[] player = new bool[GM.GJ.MaxRound];
                mBustRecord.Add(player);
            }
            PPRFlag = 0;
            mPPRPlayerRound = new int[GM.GJ.PlayerCount];
            FinishThrewCount = new int[GM.GJ.PlayerCount];
            mRealtimestats = new float[GM.GJ.PlayerCount];
            for (int i = 0; i < GM.GJ.PlayerCount; ++i)
            {
                mPPRPlayerRound[i] = 1;
            }
        }

        /// <summary>
        /// Base turn-finish handling and PPR capture run only for a turn without a bust; after a
        /// bust only the stats are redrawn.
        /// </summary>
        protected override void OnTurnFinish()
        {
            if (!mBust)
            {
                base.OnTurnFinish();
                PPR80Persent();
            }
            else
            {
                RealTimeStats();
            }
        }

        protected override void OnPlayerChange()
        {
            base.OnPlayerChange();
            // PPR is not captured on a change that follows a bust, even if SetPPR was raised
            // earlier in the turn.
            if (!mBust)
            {
                PPR80Persent();
            }
            
            // AwardCheck has to run before gThrowCount is cleared. The outgoing player's throw
            // count is set to 3 before mNowPlayerNumber advances, and RealTimeStats then draws the
            // new current player, whose count restarts at 0.
            AwardCheck();
            gThrowCount = 0;
            FinishThrewCount[mNowPlayerNumber] = 3;
            mNowPlayerNumber = GM.GJ.CurrentPlayerIndex - 1;
            RealTimeStats();
            FinishThrewCount[mNowPlayerNumber] = 0;
            mPPRPlayerRound[GM.GJ.CurrentPlayerIndex - 1] = GM.GJ.CurrentRound;
            SetPPR = false;
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();

            AwardCheck();

            // If PPR was never captured during play, it is forced now from each player's current
            // PPR round.
            if (PPRFlag == 0)
            {
                SetPPR = true;
                PPR80Persent();
            }

            GUI.Award.RecordAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound));

            // PPD is computed for every player; then only the local player, matched by DranetecId,
            // has a result built and sent, and the loop stops there.
            PPD100Persent();

            for (int i = 1; i <= GM.GJ.PlayerCount; ++i)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);
                if (GM.DBM.DranetecId.Equals(player.PlayerEntiy.dranetecId))
                {
                    string awards = string.Empty;
                    string rivalid = GM.NM.OnlineNet.Rival.dranetecId;
                    string winner = GM.GJ.GetPlayer(i).GBResult.Rank.ToString();
                    string gametype = "0";
                    string awardCount = "0";
                    // Only a two-player game is sent as game type 1 with a rival, a rank and
                    // analysis data; any other player count sends rival and winner as "0".
                    if (GM.GJ.PlayerCount != 2)
                    {
                        rivalid = "0";
                        winner = "0";
                    }
                    else
                    {
                        gametype = "1";
                        awardCount = CreateAnalysisData(player);
                    }

                    Dictionary<int, int> analysisAwardCount = GUI.Award.GetAllAwardCounts(i);
                    foreach (KeyValuePair<int, int> v in analysisAwardCount)
                    {
                        string s = v.Key.ToString() + "," + v.Value.ToString() + ";";
                        awards += s;
                        Log.i("award id " + v.Key);
                        Log.i("award count " + v.Value);
                        Log.i("awards.Length:" + awards.Length);
                    }

                    // Both strings end in a separator that is trimmed off. For example, award
                    // counts {3:2, 7:1} build "3,2;7,1;", which becomes "3,2;7,1".
                    if (awards != string.Empty)
                    {
                        awards = awards.Remove(awards.Length - 1, 1);
                    }
                    if (awardCount != "0") { awardCount = awardCount.Remove(awardCount.Length - 1, 1); }
                    float tppr80 = player.PPR80;
                    float tppd100 = player.PPD100;

                    // With separate bull played but not enabled in preferences, PPR and PPD are
                    // sent as 0; a NaN PPR is also sent as 0.
                    if (!PrefsUtil.MSEPARATEBULLEnable && SBULL)
                    {
                        tppr80 = 0;
                        tppd100 = 0;
                    }
                    if (tppr80.ToString() == "NaN")
                        tppr80 = 0;
                    // Analysis counts are not sent when separate bull, master in or double in is
                    // on.
                    if (SBULL || MIn || DIn)
                    {
                        awardCount = "0";
                    }
                    Log.i("gametype: " + gametype);
                    Log.i("awardCount: " + awardCount);
                    GBResultEntity result = new GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GM.GJ.PlayerCount, mScoreType, tppr80.ToString("F"), tppd100.ToString("F"),
                        awards, rivalid, winner, gametype, awardCount, 0, 100);
                    player.PrepareRusult(result);
                    GM.NM.GameNet.PrepareResult(player);
                    // The local player's PPR80 is always passed first to FinishOlineGame.
                    if (GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(GM.DBM.DranetecId))
                    {
                        GM.NM.OnlineNet.FinishOlineGame(GM.GJ.GetPlayer(1).PPR80.ToString("F"), GM.GJ.GetPlayer(2).PPR80.ToString("F"));
                    }
                    else
                    {
                        GM.NM.OnlineNet.FinishOlineGame(GM.GJ.GetPlayer(2).PPR80.ToString("F"), GM.GJ.GetPlayer(1).PPR80.ToString("F"));
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// Builds six "index;count;value," entries. Single bulls are paired with total throws,
        /// inner bulls with the single bull count, and the other four counts with the PPR round.
        /// For example, 4 single bulls in 60 throws gives "1;4;60,".
        /// </summary>
        private string CreateAnalysisData(GBPlayer player)
        {
            string CalendarData = string.Empty;
            int PPR80Round = player.PPR80Round;
            int TotalCountThrow = player.TotalCountThrow;
            int[] awardCounts = { TotalCountThrow, player.SingleBullCount, PPR80Round, PPR80Round, PPR80Round, PPR80Round };
            int[] analysisAwardCount = { player.SingleBullCount, player.InnerBullCount, player.LowtonCount, player.HatTrickCount, player.HatTryCount, player.HattrySucessCount };

            for (int i = 1; i <= 6; ++i)
            {
                string str = CalendarData;
                CalendarData = str + i + ";" + analysisAwardCount[i - 1] + ";" + awardCounts[i - 1] + ",";
            }
            return CalendarData;
        }

        /// <summary>
        /// Averages the current player's points over the rounds so far per thrown dart, then
        /// multiplies by 3 and rounds to two decimals. For example, 180 points over 9 throws gives
        /// 20 per dart and 60.00. With no throws and no points the result is NaN, which the GUI
        /// shows as default values.
        /// </summary>
        private void RealTimeStats()
        {
            int tCurrentSum = 0;

            for (int i = 1; i <= GM.GJ.CurrentRound; ++i)
            {
                tCurrentSum += SumOfRound(GM.GJ.CurrentPlayer, i);
            }

            float tHitScore = tCurrentSum * 1.0f / GM.GJ.CurrentPlayer.GetThrowCount() * 1.0f;
            float tHitScorePercent = tHitScore * 1.0f * 3.0f;
            tHitScorePercent = Mathf.Round(tHitScorePercent * 100f) / 100f;
            GM.GJ.GameCtl.GUI.GetComponent<ZeroOneOnline_GUIController>().Show_RealTimeStats(mNowPlayerNumber, GM.GJ.CurrentPlayer.PPR80, tHitScorePercent, PPRFlag);
            mRealtimestats[mNowPlayerNumber] = tHitScorePercent;
        }

        /// <summary>
        /// Runs once: it is skipped unless SetPPR is true and PPRFlag is still 0. Each player's
        /// PPR80 is total points divided by that player's PPR round; for example, 350 points with a
        /// PPR round of 5 gives 70. A player with no points gets 0, and PPRFlag then becomes 1.
        /// </summary>
        private void PPR80Persent()
        {

            if (PPRFlag != 0 || !SetPPR)
                return;

            for (int i = 1; i <= GM.GJ.PlayerCount; ++i)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);
                int tCurrentSum = 0;
                for (int j = 1; j <= GM.GJ.MaxRound; ++j)
                {
                    tCurrentSum += SumOfRound(player, j);
                }

                if (tCurrentSum <= 0)
                {
                    player.PPR80 = 0;
                }
                else
                {
                    player.PPR80 = tCurrentSum * 1.0f / (mPPRPlayerRound[i - 1] - 0f);
                    player.PPR80Round = mPPRPlayerRound[i - 1];
                    player.CreateAnalysisAwardCount();
                    player.CreateAnalysisBullCount(1, player, i);
                }
            }

            PPRFlag = 1;

            RealTimeStats();
        }

        /// <summary>
        /// Points per dart: each round before the PPR round counts 3 throws, plus the throws
        /// finished in that round. For example, PPR round 8 with 2 throws gives 7*3+2 = 23 throws,
        /// and 460 points gives 20. With zero throws the earlier PPD100 is kept, then rounded to
        /// two decimals.
        /// </summary>
        private void PPD100Persent()
        {
            for (int i = 1; i <= GM.GJ.PlayerCount; ++i)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);
                int tCurrentSum = 0;
                for (int j = 1; j <= GM.GJ.MaxRound; ++j)
                {
                    tCurrentSum += SumOfRound(player, j);
                }
                float tthrowcount = (mPPRPlayerRound[i - 1] - 1) * 3 + FinishThrewCount[i - 1];
                if (tthrowcount != 0)
                {
                    player.PPD100 = tCurrentSum * 1.0f / (tthrowcount * 1.0f);
                }
                player.PPD100 = Mathf.Round(player.PPD100 * 100f) / 100f;

            }
            PPRFlag = 1;
        }
        public void AwardCheck()
        {
            // Evaluates only when gThrowCount is 2, passing the low-ton result for the shown
            // player and that player's PPR round to the GUI.
            if (gThrowCount == 2)
            {
                GM.GJ.GameCtl.GUI.GetComponent<ZeroOneOnline_GUIController>().SetLowTonAward(mNowPlayerNumber + 1, mPPRPlayerRound[mNowPlayerNumber], CheckAward((mNowPlayerNumber + 1), mPPRPlayerRound[mNowPlayerNumber]));
            }
        }
        /// <summary>
        /// True when the given round scored at least 101 points.
        /// </summary>
        public bool CheckAward(int playerCount, int roundCount)
        {
            // LowTon?
            if (GetHitScore(GM.GJ.GetPlayer(playerCount), roundCount) >= 101)
                return true;
            else
                return false;
        }

        public void SetRemainKey(string key)
        {
            mKey = key;
        }

        public int GetHitScore(GBPlayer player, int roundCount)
        {
            int mcurrentSum = 0;

            mcurrentSum = SumOfRound(player, roundCount);

            return mcurrentSum;
        }

    }
}
