/*
 * Runs the scoring rules of a nine-round game in which every player opens at 40 points and must
 * hit a set target each round; a round that scores nothing halves the total, rounded up. Hits
 * arrive through OnBoardHit, are judged against the round's target by HalfItJudge, which turns
 * off-target darts into "MISS@", and are then stored per player with a mark count and added to
 * both the total and the round score. Per-player state lives in halfItGBplayer, indexed by the
 * 1-based player number minus one, and Init rebuilds it on start and restart. Turn ends and player
 * changes run SkullCalca, which applies the halving and records it in SkullRecord. A reverse
 * restores the round-start score saved on the round's first dart, and game over derives marks per
 * round, ranks and the result entries handed over for upload.
 */
using UnityEngine;
using TeldaDor;
using System.Collections.Generic;
using System;

namespace DRAVOVIA.Game.HalfIt
{
    public class HalfItGameController : BaseGameControllor
    {

        protected string mScoreType = "203";
        /// <summary>
        /// 1-based player and round of the turn in progress; OnPlayerChange still reads them as the
        /// outgoing player before moving them to the incoming one.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;
        /// <summary>
        /// Throw number (1 to 3) of the latest hit in this turn; a value below 3 at player change
        /// means the turn ended early, and OnPlayerChange then resets it to 0.
        /// </summary>
        public int mThrowCount;
        public HalfItGBPlayer[] halfItGBplayer;
        /// <summary>
        /// Darts counted per player, including darts skipped when a turn ends early; a reverse
        /// subtracts the reversed turn's darts again.
        /// </summary>
        private int[] mPlayerThrowCount; public bool ChangeKey { get; set; }
        public bool ChangeDownKey { get; set; }
        public bool IsHitMissArea { get; set; }
        /// <summary>
        /// One bool array per player with one slot per round, true where that round's total was
        /// halved; rebuilt on start and restart.
        /// </summary>
        private List<bool[]> SkullRecord = new List<bool[]>();
        /// <summary>
        /// Outcome of the latest SkullCalca call; the GUI reads it to decide whether to show the
        /// skull.
        /// </summary>
        public bool skullFlag;

        protected override void Start()
        {
            // MaxRound is set before base.Start and Init because each new HalfItGBPlayer sizes its
            // per-round lists from it.
            GM.GJ.MaxRound = 9;
            GM.GJ.OnPlayerChange += OnPlayerChange;
            base.Start();
            Init();
        }

        protected override void OnGameStart()
        {
            base.OnGameStart();

            // Built before Init so its size follows the current player count and MaxRound.
            SkullRecord.Clear();
            for(int i =0;i<GM.GJ.PlayerCount;i++)
            {
                bool[] b = new bool[GM.GJ.MaxRound];
                SkullRecord.Add(b);
            }

            Init();
        }

        protected override void OnGameRestart()
        {
            base.OnGameRestart();

            SkullRecord.Clear();
            for(int i =0;i<GM.GJ.PlayerCount;i++)
            {
                bool[] b = new bool[GM.GJ.MaxRound];
                SkullRecord.Add(b);
            }

            Init();
        }




        private void Init()
        {
            mPlayerThrowCount = new int[GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;
            InitScore();
        }

        public void InitScore()
        {
            // Every player gets a fresh HalfItGBPlayer, so totals return to 40 and all round lists
            // are emptied.
            halfItGBplayer = new HalfItGBPlayer[GM.GJ.PlayerCount];

            for (int i = 0; i < halfItGBplayer.Length; ++i)
            {
                halfItGBplayer[i] = new HalfItGBPlayer();
            }
        }

        public HalfItGBPlayer GetCurrentPlayerHalfItGBPlayer(int index)
        {
            // index is the 1-based player number; 0 or a value above PlayerCount throws
            // IndexOutOfRangeException.
            return halfItGBplayer[index - 1];
        }

        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            mThrowCount = gThrow;
            // On the first dart of round 2 or later, the total is saved as that round's start
            // score for reverse; round 1's start score of 40 is stored by HalfItGBPlayer.Reset.
            if (mThrowCount == 1)
            {
                if (round != 1)
                {
                    halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddReverseScoreList(round, halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score);
                }
            }
            mPlayerThrowCount[mPlayerIndex - 1]++;
            Log.i("Key:" + key);
            // The raw key is judged first, so the stored key, its mark count and the score below
            // all use "MISS@" for an off-target dart.
            SetHitArea(round, gThrow, HalfItJudge(key, round));
            int score = GM.GJ.GetScore(GetHitArea_HalfIt(round, gThrow));
            Log.i("GetScore:" + score);
            Log.i("RoundScore:" + halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetRoundMark(round));
            // Receives the current total and writes back the sum, also adding the dart to this
            // round's score.
            SetPlayerScore(score, halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score, GetHitArea_HalfIt(round, gThrow));
        }

        protected override void OnTurnFinish()
        {
            base.OnTurnFinish();

            SkullCalca(mPlayerIndex, mRoundIndex);
        }

        void OnPlayerChange()
        {
            if (!GM.GJ.ClickReverse)
            {
                // A turn that ended early still counts its unthrown darts: after 1 throw,
                // skipCount is 3 - 1 = 2.
                if (mThrowCount < 3)
                {
                    int skipCount = 3;
                    skipCount -= mThrowCount;
                    Log.i("skipCount:" + skipCount);
                    mPlayerThrowCount[mPlayerIndex - 1] += skipCount;

                    // The low-ton flag is set when the finished round scored 101 or more.
                    GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.HalfIt.HalfItGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
                    Log.i("mRoundIndex:" + mRoundIndex + "halfItGBplayer[mPlayerIndex - 1].Score:" + halfItGBplayer[mPlayerIndex - 1].Score);
                    // Only takes effect if the slot for this round still holds 0.
                    halfItGBplayer[mPlayerIndex - 1].AddReverseScoreList(mRoundIndex, halfItGBplayer[mPlayerIndex - 1].Score);

                    SkullCalca(mPlayerIndex, mRoundIndex);

                }
                mThrowCount = 0;
            }
            // From here the indices name the incoming player, and that player's round mark count
            // starts from the previous round's total.
            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            mRoundIndex = GM.GJ.CurrentRound;
            halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].SetTargetMark(mRoundIndex);
        }

        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            ResetRound(GM.GJ.CurrentPlayerIndex);
            // Removes the reversed turn's darts from the throw count, never going below 0.
            mPlayerThrowCount[mPlayerIndex - 1] -= mThrowCount;
            if (mPlayerThrowCount[mPlayerIndex - 1] < 0)
            {
                mPlayerThrowCount[mPlayerIndex - 1] = 0;
            }

            // Clears any halving recorded for the reversed round.
            SkullRecord[GM.GJ.CurrentPlayerIndex - 1][GM.GJ.CurrentRound - 1] = false;
        }

        /// <summary>
        /// リバースすると、ラウンドのスコアがリセットされる。
        /// </summary>
        /// <param name="index"></param>
        
        public void ResetRound(int index)
        {
            Log.i("index:" + index + "round" + GM.GJ.CurrentRound);
            // Zeroes the round score, restores the saved round-start total and reseeds the round's
            // mark count.
            halfItGBplayer[index - 1].ResetRound(GM.GJ.CurrentRound);
        }
        public bool CheckAward(int playerCount, int roundCount)
        {

            // A round score of 101 qualifies; 100 does not.
            if (this.halfItGBplayer[playerCount - 1].GetRoundScore(roundCount) >= 101)
            {
                return true;

            }
            return false;
        }


        /// <summary>
        /// プレイヤー毎のラウンド中の最高マーク数からMPRを割り出す
        /// </summary>
        public void SetMPR()
        {
            for (int m = 0; m < GM.GJ.PlayerCount; m++)
            {
                int markCount = 0;
                // GetAllMark returns the largest per-round entry, which holds the running mark
                // total because each round starts from the previous round's count.
                markCount = halfItGBplayer[m].GetAllMark();
                // Divides by the nine rounds; for example, 18 marks give 2.0.
                halfItGBplayer[m].MPRPersent = markCount / 9f;

            }
        }

        public void CalculateRank()
        {
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                // Each rank ends as 1 plus the number of players with a strictly higher score, so
                // ties share a rank: scores 100, 80, 80 give ranks 1, 2, 2.
                GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            if (GM.GJ.PlayerCount == 1)
            {
                // A single player gets rank 0 and skips the comparison.
                GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }

            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                for (int j = 0; j < GM.GJ.PlayerCount; j++)
                {
                    GBPlayer scorePlayer = GM.GJ.GetPlayer(j + 1);



                    if (halfItGBplayer[i].Score > halfItGBplayer[j].Score)
                    {
                        scorePlayer.GBResult.Rank += 1;
                    }

                }
            }
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                Log.i(GM.GJ.GetPlayer(i + 1).GBResult.Rank);
                Log.i("halfItGBplayer [i].Score:" + halfItGBplayer[i].Score);

            }
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();

            SetMPR();

            // If the final turn ended before the third dart, the halving check runs here, as
            // OnPlayerChange runs it for earlier short turns.
            if (mThrowCount < 3)
            {
                SkullCalca(mPlayerIndex, mRoundIndex);
            }

            mGameCode = 403;
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);
                string awards = string.Empty;
                // Builds one "id,count;" pair per award; awards 5 twice and 7 once give
                // "5,2;7,1;", and the trailing semicolon is then cut to leave "5,2;7,1".
                foreach (KeyValuePair<int, int> item in GUI.Award.GetAllAwardCounts(i))
                {
                    string tAward = string.Format("{0},{1};", item.Key.ToString(), item.Value.ToString());
                    awards += tAward;
                    Log.i("award id " + item.Key);
                    Log.i("award count " + item.Value);
                    Log.i("awards.Length:" + awards.Length);
                }

                if (awards != string.Empty)
                {
                    awards = awards.Remove(awards.Length - 1, 1);
                }
                Log.i(i + "Playerscore" + GetPlayerScore(i));
                // A result is sent only for players with a dranetecId and only outside fake-test mode.
                if (!_FakeTest && player.PlayerEntiy.dranetecId != string.Empty)
                {
                    // The total is sent as a fixed-point string with two decimals, so 38 becomes
                    // "38.00", using the current culture's separator.
                    GBEntities.GBResultEntity result = new GBEntities.GBResultEntity(
                        0,
                        player.PlayerEntiy.dranetecId,
                        mGameCode,
                        GM.GJ.PlayerCount,
                        mScoreType,
                        GetPlayerScore(i).ToString("F"),
                        string.Empty,
                        awards,
                        "0",
                        "0",
                        "0",
                        string.Empty,
                        0,
                        100
                        );
                    GM.GJ.GetPlayer(i).PrepareRusult(result);
                    GM.NM.GameNet.PrepareResult(player);
                }
            }
        }
        /// <summary>
        /// キーリストに、キーとスコアを加える。
        /// </summary>
        /// <param name="round"></param>
        /// <param name="throwCount"></param>
        /// <param name="key"></param>
        public void SetHitArea(int round, int throwCount, string key)
        {
            halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddKeyList(round, throwCount, key);
            Log.i(round + "round " + throwCount + "s " + key + " key");
            string dartsArea = GM.GJ.GetDart(key);
            int count = 0;
            // Triple, double and single areas add 3, 2 and 1 marks; "OUT" is excluded here because
            // it also contains a T. An area matching none of these adds 0.
            if (dartsArea.Contains("T") && !dartsArea.Equals("OUT"))
            {
                count = 3;
            }
            else if (dartsArea.Contains("D"))
            {
                count = 2;
            }
            else if (dartsArea.Contains("S"))
            {
                count = 1;
            }
            halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddMarkCountList(round, count);

        }

        public string GetHitArea_HalfIt(int round, int throwCount)
        {

            // Reads the judged key stored for the current player; returns null when round is
            // beyond the stored rounds.
            return halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);

        }

        /// <summary>
        /// スコア更新
        /// </summary>
        /// <param name="score"></param>
        /// <param name="tCurrentScore"></param>
        /// <param name="key"></param>
        public void SetPlayerScore(int score, int tCurrentScore, string key)
        {
            // A single bull always scores 25, and AddScoreList applies the same rule so the round
            // score matches the total.
            if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
            {
                score = 25;
            }
            tCurrentScore += score;
            halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score = tCurrentScore;
            halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddScoreList(GM.GJ.CurrentRound, key);

        }

        public int GetPlayerScore(int index)
        {
            return halfItGBplayer[index - 1].Score;
        }

        public HalfItGBPlayer GetHalfItGBPlayer(int index)
        {
            return halfItGBplayer[index - 1];
        }

        /// <summary>
        /// Keeps the key only when the area name contains the round's target text (15, 16, any
        /// double, 17, 18, any triple, 19, 20 and BULL for rounds 1 to 9) and otherwise returns
        /// "MISS@"; for rounds outside 1 to 9, every key passes.
        /// </summary>
        public String HalfItJudge(String hitName, int round)
        {
            // "OUT@" is returned before GetDart is asked about it.
            if (hitName == "OUT@")
            {

                return "OUT@";
            }

            Log.i("hitarea:" + hitName + " round:" + round);
            String dartsArea = GM.GJ.GetDart(hitName);

            if (round.Equals(1))
            {

                if (!dartsArea.Contains("15"))
                {
                    return "MISS@";
                }

            }

            else if (round.Equals(2))
            {

                if (!dartsArea.Contains("16"))
                {

                    return "MISS@";
                }
            }

            else if (round.Equals(3))
            {

                if (!dartsArea.Contains("D"))
                {

                 return "MISS@";
                }

            }

            else if (round.Equals(4))
            {
                
                 if (!dartsArea.Contains("17"))
                {

                    return "MISS@";
                }

            }

            else if (round.Equals(5))
            {

                if (!dartsArea.Contains("18"))
                {

                    return "MISS@";
                }

            }

            else if (round.Equals(6))
            {

                if (!dartsArea.Contains("T"))
                {

                    return "MISS@";
                }

            }

            else if (round.Equals(7))
            {

                if (!dartsArea.Contains("19"))
                {

                    return "MISS@";
                }

            }

            else if (round.Equals(8))
            {

                if (!dartsArea.Contains("20"))
                {

                    return "MISS@";
                }

            }

            else if (round.Equals(9))
            {

                if (!dartsArea.Contains("BULL"))
                {

                    return "MISS@";
                }

            }

            return hitName;
        }

        /// <summary>
        /// When the round scored 0, the total is halved and rounded up (75 becomes 38, and 1 stays
        /// 1); the outcome goes to skullFlag and to SkullRecord at the zero-based round.
        /// </summary>
        public void SkullCalca(int index, int round)
        {
            int hitCount = GetPlayerScore(index);
            skullFlag = false;

            if (halfItGBplayer[index - 1].GetRoundScore(round) == 0)
            {
                skullFlag = true;
                double skullCalc = GetPlayerScore(index) / 2.0;
                Log.i("切り上げ前：" + skullCalc);
                hitCount = (int)Math.Ceiling(skullCalc);
                Log.i("切り上げ後：" + hitCount);
                if (hitCount == 1)
                {
                    hitCount = 1;
                }
                halfItGBplayer[index - 1].Score = hitCount;
            }
            SkullRecord[index - 1][round - 1] = skullFlag;
        }

        public bool GetSkullRecord(int index,int round)
        {
            // round is zero-based here, unlike the other methods, so callers pass their round
            // number minus one.
            return SkullRecord[index - 1][round];
        }
    }
}
