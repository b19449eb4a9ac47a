/*
 * Holds the rules and per-player state of online Cricket Count-Up, an eight-round game in which
 * each round has one target: 20 down to 15, then the bull, then any of these in round eight. Each
 * online hit is judged against the round's target, stored on the player's CricketCountUpGBPlayer
 * as a key and a mark count, and scored from the stored key. Player changes pad short turns with
 * misses and ask the CricketCountUpOnlineGUIController for awards. At game over it computes MPR
 * and ranks, reports a winner and loser to the online service, and prepares the local player's
 * result with an award record. Player indexes are 1-based, and arrays are indexed with index - 1.
 */
using DRAVOVIA.Game;
using TeldaDor;
using static TeldaDor.GM;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace DRAVOVIA.Online.Game.CricketCountUp
{

    public class CricketCountUpOnlineGameController : Online_GameControllor
    {

        /// <summary>
        /// Player whose throws are being counted; it is updated only in OnPlayerChange, after the
        /// outgoing player's misses are filled in.
        /// </summary>
        private int mPlayerIndex;

        /// <summary>
        /// Round that goes with mPlayerIndex; it is updated at the same point in OnPlayerChange.
        /// </summary>
        private int mRoundIndex;

        public bool IsClosed { get; set; }

        public bool IsHitClosedArea { get; set; }

        /// <summary>
        /// Throw number of the latest online hit; OnPlayerChange sets it to 0, or to 3 during a
        /// reverse.
        /// </summary>
        public int mThrowCount;

        /// <summary>
        /// Running throw total per player, including misses padded at turn end; a round reverse
        /// lowers it but never below zero.
        /// </summary>
        private int[] mPlayerThrowCount;

        public bool ChangeKey { get; set; }

        public bool IsOverKill { get; set; }

        public int IsMPR { get; set; }

        public bool SetMPR { get; set; }

        public bool ChangeDownKey { get; set; }

        public int[] ClosedMark { get; set; }

        public bool IsHitMissArea { get; set; }

        public bool IsEndFlag { get; set; }

        public int _Winner { get; set; }

        public bool _TieScore { get; set; }

        public int ThrowCount
        {
            get { return mThrowCount; }
            set { mThrowCount = value; }
        }

        public CricketCountUpGBPlayer[] cricketCountUpGBplayer;

        /// <summary>
        /// Takes a 1-based player index.
        /// </summary>
        public CricketCountUpGBPlayer GetCricketCountUpGBPlayer(int index)
        {
            return cricketCountUpGBplayer[index - 1];
        }

        protected override void Start()
        {
            // Score type and MaxRound are set before base.Start runs.
            mScoreType = "202";
            GJ.MaxRound = 8;
            base.Start();
            this.Init();
        }

        protected override void OnGameStart()
        {
            base.OnGameStart();
            this.Init();
        }

        protected override void OnGameRestart()
        {
            base.OnGameRestart();
            this.Init();
        }
        /// <summary>
        /// 初始化遊戲設定
        /// </summary>
        private void Init()
        {
            this.mPlayerThrowCount = new int[GJ.PlayerCount];
            this.mThrowCount = 0;
            this.mPlayerIndex = 1;
            this.mRoundIndex = 1;
            this.IsHitMissArea = false;
            this.InitScore();
        }
        /// <summary>
        /// 初始化遊戲設定
        /// </summary>
        public void InitScore()
        {
            // Replaces every player object, so all scores, keys and marks start fresh.
            this.cricketCountUpGBplayer = new CricketCountUpGBPlayer[GJ.PlayerCount];
            for (int i = 0; i < this.cricketCountUpGBplayer.Length; i++)
            {
                this.cricketCountUpGBplayer[i] = new CricketCountUpGBPlayer();
            }
        }




        protected override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            base.OnBoardHitByOnline(round, gThrow, key);
            this.mThrowCount = gThrow;
            // On the first throw of any round after round 1, the score before the round is saved
            // so that a round reverse can restore it.
            if (this.mThrowCount == 1 && round != 1)
            {
                this.cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].AddReverseScoreList(round, this.cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].Score);
            }
            // The count goes to mPlayerIndex, the tracked player, not to the current index read
            // from GJ.
            this.mPlayerThrowCount[this.mPlayerIndex - 1]++;
            // The judged key is stored first and then read back for scoring, so an off-target hit
            // is scored as "MISS@" rather than as its board value.
            SetHitArea(round, gThrow, CricketCountUpJudge(key, round));
            int score = GJ.GetScore(GetHitArea_CRCUP(round, gThrow));
            SetPlayerScore(score, cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].Score, GetHitArea_CRCUP(round, gThrow));

        }

        /// <summary>
        /// Adds score to tCurrentScore and stores the sum as the current player's score; a single
        /// bull always counts 25. For example, 100 plus a single bull gives 125.
        /// </summary>
        public void SetPlayerScore(int score, int tCurrentScore, string key)
        {
            if (GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
            {
                score = 25;
            }
            tCurrentScore += score;
            this.cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].Score = tCurrentScore;
            cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].AddScoreList(GJ.CurrentRound, key, 0, true, 0);
        }

        protected override void OnTurnFinish()
        {
            // Records the award for the current player's keys in the current round.
            GUI.Award.RecordAward(cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].GetKeys(GJ.CurrentRound));
        }

        protected override void OnPlayerChange()
        {
            base.OnPlayerChange();
            this.IsHitMissArea = false;
            // Outside a reverse, a short turn is padded up to three throws. For example, a turn
            // that ended after 1 throw adds 2 to the player's throw total.
            if (!GJ.ClickReverse)
            {
                if (this.ThrowCount < 3)
                {
                    int num = 3;
                    num -= this.ThrowCount;
                    Log.i(num + "= ThrowCount(" + this.ThrowCount + ")-3 playernumber:" + mPlayerIndex);
                    this.mPlayerThrowCount[mPlayerIndex - 1] += num;
                }
                this.ThrowCount = 0;
            }
            else
            {
                this.ThrowCount = 3;
            }

            // Misses must be filled for the outgoing player and round before mPlayerIndex and
            // mRoundIndex move to the new player.
            AddMissMark(mPlayerIndex, this.mRoundIndex);
            mPlayerIndex = GJ.CurrentPlayerIndex;
            this.mRoundIndex = GJ.CurrentRound;

            // Sets the incoming player's target mark for the new round.
            cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].SetTargetMark(mRoundIndex);
        }

        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            ResetRound(GJ.CurrentPlayerIndex);
            // Removes the reversed round's throws from the player's total, clamped at zero.
            this.mPlayerThrowCount[GJ.CurrentPlayerIndex - 1] -= this.mThrowCount;
            if (this.mPlayerThrowCount[GJ.CurrentPlayerIndex - 1] < 0)
            {
                mPlayerThrowCount[GJ.CurrentPlayerIndex - 1] = 0;
            }
        }
        /// <summary>
        /// 計算各玩家MPR
        /// </summary>
        public void SetCRCUP_MPR()
        {
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                int m = 0;
                m = cricketCountUpGBplayer[i].GetAllMark();
                cricketCountUpGBplayer[i].MPRPersent = m / 8f;
            }
        }
        /// <summary>
        /// 取得指定玩家積分
        /// </summary>
        public int GetPlayerScore(int index)
        {
            Log.i("score" + cricketCountUpGBplayer[index - 1].Score);
            return cricketCountUpGBplayer[index - 1].Score;
        }
        /// <summary>
        /// 取得指定玩家
        /// </summary>
        public CricketCountUpGBPlayer GetHalfItGBPlayer(int index)
        {
            return this.cricketCountUpGBplayer[index - 1];
        }

        /// <summary>
        /// Reads the stored key of the current player, not of a player passed in.
        /// </summary>
        public string GetHitArea_CricketCountUp(int round, int throwCount)
        {
            return cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
        }
        /// <summary>
        /// 回合重置
        /// </summary>
        public void ResetRound(int index)
        {
            cricketCountUpGBplayer[index - 1].ResetRound(GJ.CurrentRound);
        }
        /// <summary>
        /// 擊中區域不是本回合目標時記為MISS
        /// </summary>
        public string CricketCountUpJudge(string hitName, int round)
        {
            if (hitName == "OUT@")
            {
                return "OUT@";
            }
            Log.i("hitarea:" + hitName + " round:" + round);
            string tHitName = GJ.GetDart(hitName);
            if (round.Equals(1) && !tHitName.Contains("20"))
            {
                return "MISS@";
            }
            if (round.Equals(2) && !tHitName.Contains("19"))
            {
                return "MISS@";
            }
            if (round.Equals(3) && !tHitName.Contains("18"))
            {
                return "MISS@";
            }
            if (round.Equals(4) && !tHitName.Contains("17"))
            {
                return "MISS@";
            }
            if (round.Equals(5) && !tHitName.Contains("16"))
            {
                return "MISS@";
            }
            if (round.Equals(6) && !tHitName.Contains("15"))
            {
                return "MISS@";
            }
            if (round.Equals(7) && !tHitName.Contains("BULL"))
            {
                return "MISS@";
            }
            if (round.Equals(8) && !tHitName.Contains("20") && !tHitName.Contains("19") && !tHitName.Contains("18") && !tHitName.Contains("17") && !tHitName.Contains("16") && !tHitName.Contains("15") && !tHitName.Contains("BULL"))
            {
                return "MISS@";
            }
            return hitName;
        }
        /// <summary>
        /// 若該回合投擲次數不足三次 則自動補上miss記錄
        /// </summary>
        public void AddMissMark(int index, int round)
        {
            bool loss = false;
            if (GJ.ClickReverse)
            {
                return;
            }
            for (int i = 1; i <= GJ.MaxThrow; i++)
            {
                if (cricketCountUpGBplayer[index - 1].GetKey(round, i) == null)
                {
                    cricketCountUpGBplayer[index - 1].AddKeyList(round, i, "MISS@");
                    loss = true;
                }
            }
            if (loss)
            {
                CricketCountUpOnlineGUIController gui = GJ.GameCtl.GUI.GetComponent<CricketCountUpOnlineGUIController>();
                loss = gui.CheckAward(index, round);
            }
        }
        /// <summary>
        /// judge game end award
        /// </summary>
        public bool GameEndAwardCheck(int index, int round)
        {
            bool loss = false;

            for (int i = 1; i <= GJ.MaxThrow; i++)
            {
                if (cricketCountUpGBplayer[index - 1].GetKey(round, i) == null)
                {
                    cricketCountUpGBplayer[index - 1].AddKeyList(round, i, "MISS@");
                    loss = true;
                }
            }
            if (loss)
            {
                CricketCountUpOnlineGUIController gui = GJ.GameCtl.GUI.GetComponent<CricketCountUpOnlineGUIController>();
                loss = gui.CheckAward(index, round);
            }
            return loss;
        }
        /// <summary>
        /// Stores the key, then derives marks from the dart name. A name containing "T" counts 3
        /// unless it is "OUT", then "D" counts 2 and "S" counts 1; a name with none of these counts
        /// 0 and sets IsHitMissArea.
        /// </summary>
        public void SetHitArea(int round, int throwCount, string key)
        {
            cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].AddKeyList(round, throwCount, key);
            Log.i(round + "round " + throwCount + "s " + key + " key");
            string tHitName = GJ.GetDart(key);
            int tMarkCount = 0;
            if (tHitName.Contains("T") && !tHitName.Equals("OUT"))
            {
                tMarkCount = 3;
            }
            else if (tHitName.Contains("D"))
            {
                tMarkCount = 2;
            }
            else if (tHitName.Contains("S"))
            {
                tMarkCount = 1;
            }
            if (tMarkCount == 0)
                IsHitMissArea = true;

            cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].AddMarkCountList(round, tMarkCount);
        }

        public string GetHitArea_CRCUP(int round, int throwCount)
        {
            return cricketCountUpGBplayer[GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
        }
        /// <summary>
        /// If the current player has rank 1, ties included, they are reported as winner and the
        /// next player as loser; otherwise the roles are swapped. Only these two players are
        /// reported.
        /// </summary>
        private void CheckWinner()
        {
            CalculateRank();
            if (GJ.CurrentPlayer.GBResult.Rank == 1)
            {
                GM.NM.OnlineNet.Winner = GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
                GM.NM.OnlineNet.Loser = GJ.GetPlayer(GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
            }
            else
            {
                GM.NM.OnlineNet.Winner = GJ.GetPlayer(GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
                GM.NM.OnlineNet.Loser = GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
            }
        }

        /// <summary>
        /// Every player starts at rank 1 and gains one for each player with a higher score, so rank
        /// is 1 plus the number of higher scores. For example, scores 100 and 150 give ranks 2 and
        /// 1, and equal scores share a rank.
        /// </summary>
        public void CalculateRank()
        {
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            // A single player gets rank 0.
            if (GJ.PlayerCount == 1)
            {
                GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                for (int j = 0; j < GJ.PlayerCount; j++)
                {
                    GBPlayer player = GJ.GetPlayer(j + 1);
                    if (this.cricketCountUpGBplayer[i].Score > this.cricketCountUpGBplayer[j].Score)
                    {
                        player.GBResult.Rank++;
                    }
                }
            }
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                Log.i(GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        /// <summary>
        /// MPR and ranks are computed before the online game is finished. A result is then prepared
        /// only for the player whose id matches the local DranetecId.
        /// </summary>
        protected override void OnGameOver()
        {
            base.OnGameOver();
            SetCRCUP_MPR();
            CheckWinner();
            GM.NM.OnlineNet.FinishOlineGame("0", "0");
            mGameCode = 5;
            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i);
                if (GM.DBM.DranetecId.Equals(player.PlayerEntiy.dranetecId))
                {
                    string pawardRecord = string.Empty;
                    // Award counts are joined as "id,count;" pairs, so {3:2, 7:1} becomes
                    // "3,2;7,1;" before the trailing semicolon is removed.
                    foreach (KeyValuePair<int, int> awardCount in this.GUI.Award.GetAllAwardCounts(i))
                    {
                        string rAwardKey = awardCount.Key.ToString() + "," + awardCount.Value.ToString() + ";";
                        pawardRecord += rAwardKey;
                        Log.i("award id " + awardCount.Key);
                        Log.i("award count " + awardCount.Value);
                        Log.i("awards.Length:" + pawardRecord.Length);
                    }
                    if (pawardRecord != string.Empty)
                    {
                        pawardRecord = pawardRecord.Remove(pawardRecord.Length - 1, 1);

                    }
                    Log.i(i + "Playerscore" + this.GetPlayerScore(i));
                    // Nothing is prepared in fake-test mode or for an empty id; the score is sent
                    // as a fixed-point string.
                    if (!this._FakeTest && !(player.PlayerEntiy.dranetecId == string.Empty))
                    {
                        GBEntities.GBResultEntity resultEntity = new GBEntities.GBResultEntity(0, player.PlayerEntiy.dranetecId, this.mGameCode, GJ.PlayerCount, this.mScoreType, GetPlayerScore(i).ToString("F"), string.Empty, pawardRecord, "0", "0", "0", string.Empty, 0, 100);
                        GJ.GetPlayer(i).PrepareRusult(resultEntity);
                        GM.NM.GameNet.PrepareResult(player);
                    }
                }
            }
        }
    }
}
