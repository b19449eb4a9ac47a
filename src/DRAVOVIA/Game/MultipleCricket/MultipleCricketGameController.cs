/*
 * Runs an eight-round darts game in which each round has a single target number, and keeps one
 * CricketCountUpGBPlayer record per player for keys, marks and scores. Start fixes eight rounds
 * and subscribes to player changes; OnGameStart and OnGameRestart both call Init, which reads the
 * triple_out setting, builds the targets and creates fresh player records. Each board hit is
 * judged against the round's target, stored, turned into marks, and scored with a multiplier taken
 * from the throw number and the round. When a turn ends or the player changes, a round that scored
 * nothing loses a penalty once per turn, and unthrown darts are filled with MISS@. At game over,
 * marks per round are computed and award counts are submitted.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.UI.MultipleCricket;

namespace DRAVOVIA.Game.MultipleCricket
{
    /// <summary>
    /// 棒球計分遊戲控制主程式
    /// </summary>
    public class MultipleCricketGameController : BaseGameControllor
    {
        #region 成員變數

        /// <summary>
        /// Both indices are 1-based and describe the turn just played; OnPlayerChange applies the
        /// penalty and miss marks using these old values before moving them to the new player and
        /// round.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;

        /// <summary>
        /// mThrowCount holds the latest throw number of the current turn; mPlayerThrowCount counts
        /// darts per player, with unthrown darts of a short turn added so that each turn counts as
        /// three.
        /// </summary>
        private int mThrowCount;
        private int[] mPlayerThrowCount;

        public CricketCountUpGBPlayer[] multipleCricketGBplayer;

        //設定回合目標
        private string[] mGameTarget = new string[8];//遊戲目標陣列
        /// <summary>
        /// Text of the last throw's score, shown as "MISS" when that score is zero.
        /// </summary>
        private string mGetScore = "0";

        /// <summary>
        /// Guards the once-per-turn penalty, because both OnTurnFinish and OnPlayerChange call
        /// CheckDownScore; it is cleared in OnPlayerChange when no reverse happened and in
        /// OnRoundReverse.
        /// </summary>
        private bool mDownFlag;

        /// <summary>
        /// SetThrowBonus fills this from the throw number (1 to 3), doubled in round 4 and tripled
        /// in round 8; OnPlayerChange sets it to 0.
        /// </summary>
        private int mThrowBonus;//目前區域中的倍數 (3)T(20), (2)D(20)

        /// <summary>
        /// Read from the triple_out setting in Init; when true, only triple hits count and the
        /// round-8 target cannot be BULL.
        /// </summary>
        private bool mSet_TRIPLE;

        /// <summary>
        /// These are used only when _FakeTest is set: _FakeTripleOut is written into triple_out, a
        /// nonzero R4 replaces the round-4 target, and an R8 other than "0" replaces the round-8
        /// target.
        /// </summary>
        public bool _FakeTripleOut;
        public int _FakeRandomScoreR4;
        public string _FakeRandomScoreR8 = "0";

        /// <summary>
        /// Sent as the score type in each submitted result entity.
        /// </summary>
        protected string mScoreType = "301";
        #endregion


        #region 屬性方法

        //投擲發數
        public int ThrowCount
        {
            get { return mThrowCount; }
            set { mThrowCount = value; }
        }
        public bool ChangeKey { get; set; }

        /// <summary>
        /// 是否是要計算MPR的時候
        /// </summary>
        public int IsMPR { get; set; }

        /// <summary>
        /// 是否需要計算MPR
        /// </summary>
        public bool SetMPR { get; set; }

        public bool ChangeDownKey { get; set; }

        /// <summary>
        /// 是不是打到非目標區
        /// </summary>
        public bool IsHitMissArea { get; set; }

        /// <summary>
        /// 是不是打到了三倍區定
        /// </summary>
        public bool IsHitTripleArea { get; set; }

        /// <summary>
        /// 遊戲是否結束
        /// </summary>
        public bool IsEndFlag { get; set; }

        /// <summary>
        /// 贏的玩家
        /// </summary>
        public int _Winner { get; set; }

        /// <summary>
        /// 是否同分
        /// </summary>
        public bool _TieScore { get; set; }

        /// <summary>
        /// Indexed by round - 1 and returns the array itself rather than a copy.
        /// </summary>
        public string[] GameTarget
        {
            get { return mGameTarget; }
        }

        public string GetScore
        {
            get { return mGetScore; }
        }

        /// <summary>
        /// Get 三倍數判定開關
        /// </summary>
        public bool TRIPLEOUT
        {
            get { return mSet_TRIPLE; }
        }

        #endregion

        /// <summary>
        /// index is 1-based, matching GM.GJ.CurrentPlayerIndex.
        /// </summary>
        public CricketCountUpGBPlayer GetCricketCountUpGBPlayer(int index){

            return multipleCricketGBplayer[index-1];
        }

        /// <summary>
        /// The fake setting is written before base.Start so that Init reads it, and MaxRound 8
        /// matches the eight-entry target array.
        /// </summary>
        protected override void Start()
        {
            if (_FakeTest)
            {
                GM.GJ.AddConfigur("triple_out", _FakeTripleOut, false);
            }

            GM.GJ.MaxRound = 8;
            GM.GJ.OnPlayerChange += OnPlayerChange;

            base.Start();
        }

#region 遊戲初始化
        protected override void OnGameStart()
        {
            base.OnGameStart();
            Init();
        }

        protected override void OnGameRestart()
        {
            base.OnGameRestart();
            Init();
        }

        /// <summary>
        /// 初始化遊戲
        /// </summary>
        private void Init()
        {          
            // Read before CreateGameTarget runs, because TRIPLEOUT decides the range from which
            // the round-8 target is drawn.
            mSet_TRIPLE = GM.GJ.GetConfigur<bool>("triple_out", null);
            mPlayerThrowCount = new int[GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;

            IsHitMissArea = false;
            IsHitTripleArea = false;

            mGameTarget = new string[8];
            CreateGameTarget();
            InitScore();
        }

        /// <summary>
        /// 初始化所使用到的數值
        /// </summary>
        public void InitScore()
        {
            // Replaces every record with a new one, then asks the GUI to redraw so that it reads
            // these fresh records.
            multipleCricketGBplayer = new CricketCountUpGBPlayer[GM.GJ.PlayerCount];

            for (int i = 0; i < multipleCricketGBplayer.Length; i++)
            {
                multipleCricketGBplayer[i] = new CricketCountUpGBPlayer();
            }

            GM.GJ.GameCtl.GUI.GetComponentInChildren<MultipleCricketGUIController>().InitShow();

        }
#endregion

        /// <summary>
        /// 建立遊戲目標
        /// </summary>
        private void CreateGameTarget()
        {
            // Range with ints excludes its upper bound, so the round-4 target is drawn from 10–20.
            // The loop then draws the round-8 target until it differs from that value: 12–20 with
            // triple out, otherwise 12–21, where 21 becomes 50. For example, if test is 15 and 15
            // is drawn, the loop draws again; a draw of 21 gives 50 and ends the loop.
            int test = UnityEngine.Random.Range(10, 21);//10~20

            int random4 = test;

            //如果是21 就換成50，為BULL；起始點為12
            while (true)
            {
                if(TRIPLEOUT)
                {
                    random4 = UnityEngine.Random.Range(12, 21);
                }
                else
                {
                    random4 = UnityEngine.Random.Range(12, 22);
                    if (random4 == 21)
                    {
                        random4 = 50;
                    }
                }
                if(test != random4){
                    break;
                }  
            }

            // A value of 50 is stored as "BULL", the text that CheckDownScore checks for its fixed
            // 100-point penalty.
            string random8 =  random4.ToString();
            if (random4 == 50)
            {
                random8 = "BULL";
            }

            // The overrides are applied after the loop, so the rule that round 4 and round 8
            // differ is not checked for them.
            if (_FakeTest)
            {
                if (_FakeRandomScoreR4 != 0)
                {
                    test = _FakeRandomScoreR4;
                }
                if (_FakeRandomScoreR8 != "0")
                {
                    random8 = _FakeRandomScoreR8;
                }
            }

            // Entries are the targets for rounds 1 to 8 in order; rounds 4 and 8 are the random
            // ones and carry the double and triple bonuses in SetThrowBonus.
            mGameTarget = new string[] { "20", "19", "18", test.ToString(), "17", "16", "15", random8 };  
        }

        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);

            mThrowCount = gThrow;

            //第1發每一回合都需要做紀錄，來提供back功能
            if (mThrowCount == 1&& round!=1)
            {
                SetCacheScore();
                multipleCricketGBplayer[mPlayerIndex - 1].AddReverseScoreList(round, multipleCricketGBplayer[mPlayerIndex - 1].Score); 
            }

            mPlayerThrowCount[mPlayerIndex - 1]++; 
            // The judged key is stored first and then read back, so the scored area is MISS@ or
            // OUT@ whenever the dart missed the target.
            SetHitArea(round, gThrow, MultipleCricketJudge(key, round));
            string area = GetHitArea_CRCUP(round, gThrow);
            int score = GM.GJ.GetScore(area);
            // Must come before SetPlayerScore, which multiplies by mThrowBonus for this throw.
            SetThrowBonus(gThrow);
            SetPlayerScore(score, multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score, area);
        }

        protected override void OnTurnFinish()
        {
            // Awards are recorded from this round's keys before the penalty check, which then sets
            // mDownFlag so that OnPlayerChange does not apply the penalty again.
            GUI.Award.RecordAward(multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKeys(GM.GJ.CurrentRound));
            CheckDownScore(mPlayerIndex, mRoundIndex);
        }

        private void OnPlayerChange()
        {
            IsHitTripleArea = IsHitMissArea = false;//令加倍區判斷為false;

            if (GM.GJ.ClickReverse == false)//判定是否有投Back鍵
            {
                // Pads a short turn so that each turn counts three darts; for example, after one
                // throw, 2 are added. With zero throws OnBoardHit never cached the score, so it is
                // cached here.
                if (ThrowCount < 3)//判斷ThrowCount是否小於3
                {
                    if (ThrowCount == 0)//是否是投擲0次
                    {
                        SetCacheScore();
                    }
                    //無投擲分數=3-目前投擲數
                    int noThrowCount = 3;
                    noThrowCount -= ThrowCount;
                    mPlayerThrowCount[mPlayerIndex - 1] += noThrowCount;
                }
                ThrowCount = 0;//將目前投擲數設為0
                CheckDownScore(mPlayerIndex, mRoundIndex);
                mDownFlag = false;//判斷下分使用
            }
            else
            {
                // After a reverse, padding and the penalty are skipped, and AddMissMark below
                // returns at once.
                ThrowCount = 3;
            }

            SetThrowBonus(0);//將目前投擲次數倍率設為0
            // Runs with the outgoing player and round, before the indices are updated below.
            AddMissMark(mPlayerIndex, mRoundIndex);

            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            mRoundIndex = GM.GJ.CurrentRound;
            multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].SetTargetMark(mRoundIndex);//顯示目前區域
        }

        /// <summary>
        /// Clears the penalty guard so that the replayed round can be penalised again, resets the
        /// round's data, restores the cached score, and takes back this turn's darts, keeping the
        /// count at zero or more.
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            mDownFlag = false;
            ResetRound(GM.GJ.CurrentPlayerIndex);  
            ResetScore();

            mPlayerThrowCount[GM.GJ.CurrentPlayerIndex - 1] -= mThrowCount;
            if (mPlayerThrowCount[GM.GJ.CurrentPlayerIndex - 1] < 0)
            {
                mPlayerThrowCount[GM.GJ.CurrentPlayerIndex - 1] = 0;
            }
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();
            SetCRCUP_MPR();
            // The game code is set before the loop that builds result entities.
            mGameCode = 413;//440: CRCUP 413: MCRCUP

            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);

                string temp = string.Empty;
                // Builds "key,value;" pairs and then drops the trailing semicolon; for example,
                // counts {A:2, B:1} give "A,2;B,1". If there are no awards, the text stays empty.
                foreach (var item in GUI.Award.GetAllAwardCounts(i))
                {
                    string tmp = item.Key.ToString() + "," + item.Value.ToString() + ";";
                    temp += tmp;
                }

                if (temp != string.Empty)
                    temp = temp.Remove(temp.Length - 1, 1);

                // Results are only submitted for players with a dranetecId and outside fake test mode.
                if (!_FakeTest && player.PlayerEntiy.dranetecId != string.Empty)
                {
                    GBEntities.GBResultEntity resultEntity = new GBEntities.GBResultEntity(
                        0, player.PlayerEntiy.dranetecId,
                        mGameCode, GM.GJ.PlayerCount, mScoreType,
                        "0", string.Empty, temp,
                        "0", "0", "0", string.Empty, 0, 100);
                    GM.GJ.GetPlayer(i).PrepareRusult(resultEntity);
                    GM.NM.GameNet.PrepareResult(player);
                }
            }

        }

        /// <summary>
        /// 用三個飛鏢的成績來算MPR
        /// </summary>
        public void SetCRCUP_MPR()
        {
            // MPR is total marks divided by the eight rounds, using float division; for example,
            // 20 marks give 2.5.
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
	        {
                int allmark = 0;
                allmark = multipleCricketGBplayer[i].GetAllMark();

                multipleCricketGBplayer[i].MPRPersent = allmark / 8f;
            }
        }

        /// <summary>
        /// 取得遊戲者分數
        /// </summary>
        /// <param name="index">遊戲者所代表的號碼かGM.GJ.CurrentPlayerIndex</param>
        /// <returns></returns>
        public int GetPlayerScore(int index){

            return multipleCricketGBplayer[index - 1].Score;
        }

        /// <summary>
        /// 取得選手資訊 Set平均值之類
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public CricketCountUpGBPlayer GetHalfItGBPlayer(int index)
        {
            return multipleCricketGBplayer[index - 1];
        }

        /// <summary>
        ///  打到的區域爲何
        /// </summary>
        public string GetHitArea_CricketCountUp(int round, int throwCount)
        {
            return multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
        }

        /// <summary>
        /// 判斷是否有跳回合的動作
        /// </summary>
        public void ResetRound(int index)
        {
            multipleCricketGBplayer[index - 1].ResetRound(GM.GJ.CurrentRound);
        }

        /// <summary>
        /// 判斷飛鏢是否為目標區
        /// </summary>
        public string MultipleCricketJudge(string hitName, int round)
        {
            // OUT@ is passed through unchanged.
            if (hitName == "OUT@")
            {
                return "OUT@";
            }

            //Get信息區間 加倍區域 & 倍率
            string key = GM.GJ.GetDart(hitName);
            // Uses substring containment of the round's target within the dart text from
            // GM.GJ.GetDart; the value returned on success is the original hitName, not that text.
            if (!key.Contains(GameTarget[round - 1]))
            {
                return "MISS@";
            }

            //三加倍區域判定
            //3倍
            if (TRIPLEOUT)
            {
                if (!key.Contains("T"))
                {
                    return "MISS@";
                }
            }
            //1倍
            else
            {
                return hitName;
            }

            return hitName;
        }

        /// <summary>
        /// 玩家若未投擲往現有結果加入MISSMark
        /// </summary>
        public void AddMissMark(int index, int round)
        {
            bool checkAward = false;
            if (GM.GJ.ClickReverse)
            {
                return;
            }
            for (int i = 1; i <= GM.GJ.MaxThrow; ++i)
            {
                if (multipleCricketGBplayer[index - 1].GetKey(round, i) == null)
                {
                    multipleCricketGBplayer[index - 1].AddKeyList(round, i, "MISS@");
                    checkAward = true;
                }
            }

            if (checkAward)
            {
                checkAward = GM.GJ.GameCtl.GUI.GetComponent<MultipleCricketGUIController>().CheckAward(index, round);
            }
        }

        /// <summary>
        /// 局末補足
        /// </summary>
        /// <param name="index"></param>
        /// <param name="round"></param>
        /// <returns></returns>
        public bool GameEndAwardCheck(int index, int round)
        {
            bool checkAward = false;
      
            for (int i = 1; i <= GM.GJ.MaxThrow; ++i)
            {
                if (multipleCricketGBplayer[index - 1].GetKey(round, i) == null)
                {
                    multipleCricketGBplayer[index - 1].AddKeyList(round, i, "MISS@");
                    checkAward = true;
                }
            }

            if (checkAward)
            {
                checkAward = GM.GJ.GameCtl.GUI.GetComponent<MultipleCricketGUIController>().CheckAward(index, round);
            }

            return checkAward;
        }

        /// <summary>
        /// 設定打到的區域
        /// </summary>
        public void SetHitArea(int round, int throwCount, string key)
        {
            IsHitTripleArea = false;//每次投擲前，將IsHitTripleArea設為false
            multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddKeyList(round, throwCount, key);
            string text = GM.GJ.GetDart(key);
            int point = 0;

            if (text.Contains("T") && !text.Equals("OUT"))
            {
                point = 3;
                IsHitTripleArea = true;
            }
            else if (text.Contains("D"))
            {
                point = 2;
            }
            else if (text.Contains("S"))
            {
                point = 1;
            }

            if (point == 0) IsHitMissArea = true;
            else IsHitMissArea = false;

            multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddMarkCountList(round, point);
        }

        /// <summary>
        /// 打到的區域
        /// </summary>
        public string GetHitArea_CRCUP(int round, int throwCount)
        {
            return multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
        }

        /// <summary>
        /// 計算遊戲者名次（多人計分）
        /// </summary>
        public void CalculateRank()
        {
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }

            if (GM.GJ.PlayerCount == 1)
            {
                GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }

            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                for (int j = 0; j < GM.GJ.PlayerCount; j++)
                {
                    GBPlayer player = GM.GJ.GetPlayer(j + 1);
                    if (multipleCricketGBplayer[i].Score > multipleCricketGBplayer[j].Score)
                    {
                        player.GBResult.Rank += 1;
                    }
                }
            }

            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                Log.i(GM.GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        /// <summary>
        /// 設定暫時分數
        /// </summary>
        private void SetCacheScore()
        {
            // Both this method and ResetScore act on mPlayerIndex, the player of the turn being
            // tracked.
            multipleCricketGBplayer[mPlayerIndex - 1].SetCacheScore();
        }

        /// <summary>
        /// 重設分數
        /// </summary>
        private void ResetScore()
        {
            multipleCricketGBplayer[mPlayerIndex - 1].ResetScore();
        }

        /// <summary>
        /// 設定遊戲玩家分數
        /// </summary>
        /// <param name="score">分數</param>
        /// <param name="tCurrentScore">目前分數</param>
        /// <param name="key"></param>
        public void SetPlayerScore(int score, int tCurrentScore, string key)
        {
            //獲取判定區域（AreaName）
            if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
            {
                score = 25;
            }

            score *= mThrowBonus;


            mGetScore = score.ToString();
            if (score == 0)
            {
                mGetScore = "MISS";
            }
            tCurrentScore += score;

            multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score = tCurrentScore;

            multipleCricketGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddScoreList(GM.GJ.CurrentRound, key, mThrowBonus, true, 0);
        }

        /// <summary>
        /// 設定投擲倍率
        /// </summary>
        private void SetThrowBonus(int gThrow)
        {
            // Round 4 doubles and round 8 triples the throw number; a call with 0 always gives a
            // bonus of 0.
            if (GM.GJ.CurrentRound == 4)
            {
                gThrow *= 2;
            }
            else if (GM.GJ.CurrentRound == 8)
            {
                gThrow *= 3;
            }
            mThrowBonus = gThrow;
        }

        /// <summary>
        /// 判斷是否下分
        /// </summary>
        private void CheckDownScore(int playerIndex, int round)
        {
            // Applies at most once per turn. If the round scored 0, the penalty is three times the
            // target, or 100 for BULL; for example, target 18 subtracts 54, records -54 and shows
            // it in red. The score is then raised to 0 if it went negative.
            if (mDownFlag)
                return;

            if (multipleCricketGBplayer[playerIndex - 1].GetRoundScore(round) == 0)
            {
                string target = GameTarget[round - 1];

                int downScore;

                if (target == "BULL")
                {
                    downScore = 100;
                }
                else
                {
                    downScore = int.Parse(target);
                    downScore = downScore * 3;
                }

                int negativeDownScore = downScore * -1;

                multipleCricketGBplayer[playerIndex - 1].Score -= downScore;
                multipleCricketGBplayer[playerIndex - 1].SetDownScore(round, negativeDownScore);

                GM.GJ.GameCtl.GUI.GetComponent<MultipleCricketGUIController>()._CenterScore.ShowGetScore(negativeDownScore.ToString(), Color.red);//顯示消除動畫

                if (multipleCricketGBplayer[playerIndex - 1].Score <= 0)
                {
                    multipleCricketGBplayer[playerIndex - 1].Score = 0;
                }
            }
            // Set even when no penalty applied, so the second call within the same turn does
            // nothing.
            mDownFlag = true;
        }
    }
}
