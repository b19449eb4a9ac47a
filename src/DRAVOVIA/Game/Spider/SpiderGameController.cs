/*
 * Runs a darts game in which each player must score an exact target number of points within one
 * turn of up to three throws. Clearing a target destroys a spider and adds points that grow with
 * the clear streak; the game ends once a player has destroyed eight spiders or the last round is
 * played. SpiderGameController checks every hit against the target, keeps a per-round bust and
 * combo record and drives the spider models and effects. SpiderGBPlayer holds each player's score,
 * target and counters, plus a snapshot taken at the start of each turn so a reversed round can
 * roll them back. Game-judge events arrive in order: board hits, then turn finish, then player
 * change.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

using DRAVOVIA.Game.UI.Spider;
using TeldaDor;

namespace DRAVOVIA.Game.Spider {
    /// <summary>
    /// Controller for one Spider game. Game-judge callbacks update per-player SpiderGBPlayer
    /// objects, and the current target and remaining score are held in shared fields. Player
    /// indexes are one-based unless a member says otherwise.
    /// </summary>
    public class SpiderGameController : BaseGameControllor
    {
        /// <summary>
        /// In test mode these flags are written into the game configuration in Start before it is
        /// read. _Fake_CheckSpiderMode forces every target to 1.
        /// </summary>
        public bool _Fake_CheckSpiderMode;
        public bool _Fake_SeparateBull;
        public bool _Fake_DoubleOut;
        public bool _Fake_MasterOut;
        public bool _Fake_GameLevel;
        
        /// <summary>
        /// Destroy count that ends the game in test mode, used in place of 8.
        /// </summary>
        public int _FakeDestroyCount;

        private bool mSet_SBULL;
        private bool mSet_DOut;
        private bool mSet_MOut;
        private bool mGamelevel;
        private bool mSet_DoubleOut;
        private bool mSet_TripleOut;
        private bool mSet_Clear;
        private bool mSet_ClearCombo;
        private bool mSet_Miss;
        private bool mReverseTarget;
        
        public TextAsset _OpenOut;
        public TextAsset _DoubleOut;
        public TextAsset _MasterOut;
        public TextAsset _SepaBullOpenOut;
        public TextAsset _SepaBullDoubleOut;
        public TextAsset _SepaBullMasterOut;

        /// <summary>
        /// Indexed [player-1][round-1]. An entry is null when the round has no result yet, true
        /// when it busted or missed, and false when the target was cleared.
        /// </summary>
        private List<object[]> mBustRecord = new List<object[]>();
        /// <summary>
        /// Indexed like mBustRecord; holds the player's destroy combo at the end of that round.
        /// </summary>
        private List<int[]> mComboRecord = new List<int[]>();
        
        /// <summary>
        /// Lines of the selected arrangement text. The check methods look up a score in the first
        /// tab-separated field of these lines.
        /// </summary>
        private string[]  mArrangeInfo;  
        
        private int mTargetScore;
        private int mRemainScore;
    
        /// <summary>
        /// Set once a player reaches the destroy count that ends the game. It is cleared only by
        /// InitScore.
        /// </summary>
        public bool mGameEndFlag;
    
        /// <summary>
        /// Player and round of the turn in progress. OnPlayerChange uses them to close that turn
        /// before they are moved to the new one.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;
        /// <summary>
        /// True once SetResetScore has taken a snapshot for the current turn, so OnPlayerChange
        /// takes none of its own.
        /// </summary>
        private bool mCreateCache;
        /// <summary>
        /// Object rather than bool so it can hold three states. It is null while a hit is still
        /// being judged, true on a bust and false on a clear.
        /// </summary>
        private object mBust = false;

		public GameObject _FireAttack;
		public GameObject[] _SpidersSpawn = new GameObject[8];
		public GameObject[] _SpiderObjects = new GameObject[8];
		private GameObject m3Dobject;
     	public GameObject _3Dobjectposition;
		public GameObject _3dCamera;
        private GameObject mSpider;
        private Animator spideranimation;
        private Animator showspideranimation;
        
        private SpiderGBPlayer[] spiderPlayer;
     
        public bool SBULL {get{ return mSet_SBULL; }}
        public bool DOut { get { return mSet_DOut; } }
        public bool MOut { get { return mSet_MOut; } }
        public bool Level { get { return mGamelevel; } }
        public bool TripleOut { get { return mSet_TripleOut; } }
        public bool DoubleOut { get { return mSet_DoubleOut; } }
        public bool ClearFlag { get { return mSet_Clear; } }
        public bool ClearComboFlag { get { return mSet_ClearCombo; } }
        public bool MissFlag { get { return mSet_Miss; } }

        /// <summary>
        /// Indexes are zero-based here, unlike most other members.
        /// </summary>
        public object BustRecord(int playerIndex, int round)
        { return mBustRecord[playerIndex][round]; }

        public int ComboRecord(int playerIndex, int round)
        { return mComboRecord[playerIndex][round]; }

        /// <summary>
        /// Configuration is read before base.Start(). The round limit and the player-change handler
        /// are also set up first, because InitRecord sizes its arrays from MaxRound.
        /// </summary>
        protected override void Start()
        {
			// In test mode the inspector values overwrite the configuration, so the reads below
			// return them.
			if(_FakeTest)
			{
				GM.GJ.AddConfigur("separate_bull", _Fake_SeparateBull, false);
				GM.GJ.AddConfigur("double_out", _Fake_DoubleOut, false);
				GM.GJ.AddConfigur("master_out", _Fake_MasterOut, false);
				GM.GJ.AddConfigur("game_level", _Fake_GameLevel, false);
			}
			
            mSet_SBULL = GM.GJ.GetConfigur<bool>("separate_bull");
            mSet_DOut = GM.GJ.GetConfigur<bool>("double_out");
            mSet_MOut = GM.GJ.GetConfigur<bool>("master_out");
            mGamelevel = GM.GJ.GetConfigur<bool>("game_level");

            Log.i(string.Format("hard mode flag: {0}", mGamelevel));
      
            GM.GJ.MaxRound = 15;  
            GM.GJ.OnPlayerChange += OnPlayerChange;

            base.Start();            
        }
    
        /// <summary>
        /// InitArrange must run before InitScore. InitScore picks targets through
        /// CheckArrangeFirstScore, which reads mArrangeInfo.
        /// </summary>
        protected override void OnGameStart()
        {
            base.OnGameStart();
        
            InitArrange();
            InitScore();
            InitRecord();
            InitOutFlag();
            InitSpiderAnimeFlag();
			// Every destroy count is zero at the start, so this shows the first spider model.
			ChangeSpider(GetDestroyCount(1));
        }

       	protected override void OnGameRestart()
        {
	   		base.OnGameRestart();
	
			InitArrange();
			InitScore();
			InitRecord();
			InitOutFlag();
			Load3DObjects();
			InitSpiderAnimeFlag();
		
			ChangeSpider(GetDestroyCount(1));
    	}
     
        /// <summary>
        /// Creates fresh SpiderGBPlayer objects for every player, sized by PlayerCount. It then
        /// draws the first target, snapshots player 1 and resets the turn trackers.
        /// </summary>
        private void InitScore() 
        {
            mPlayerIndex = 1;
            mRoundIndex = 1;
     
            spiderPlayer = new SpiderGBPlayer[GM.GJ.PlayerCount];
            for(int ii=0; ii< spiderPlayer.Length; ii++)
            {
                spiderPlayer[ii] = new SpiderGBPlayer();
                spiderPlayer[ii].SetArrangeArray(Level, DOut, MOut);
                spiderPlayer[ii].SetCurrentRandScore();
            }

            SetTargetScore(1);
            SetResetScore(1);
            SetPlayerRound(1,1);
            mReverseTarget = false;
        
            mGameEndFlag = false;
            mCreateCache = false;
        }
 
        /// <summary>
        /// Fills each player's records with MaxRound entries: no bust result yet and a combo of 0.
        /// </summary>
        private void InitRecord()
        {
            mComboRecord.Clear();
            mBustRecord.Clear();

            for (int ii=0;ii < GM.GJ.PlayerCount; ii++)
            {
                int[] comboRecord = new int[GM.GJ.MaxRound];
                object[] bustRecord = new object[GM.GJ.MaxRound];
     
                for (int jj = 0; jj < GM.GJ.MaxRound; jj++)
                {
                    bustRecord[jj] = null;
                    comboRecord[jj] = 0;
                }

                mBustRecord.Add(bustRecord);
                mComboRecord.Add(comboRecord);
            }
        }

        /// <summary>
        /// The open-out text is the default. Separate bull has its own set of three texts, and
        /// within each set double out takes precedence over master out.
        /// </summary>
        private void InitArrange()
        {
            // Splitting on CR and LF separately leaves an empty entry between them on CRLF text,
            // which the check methods skip.
            char[] spliter = new char[] {'\r', '\n'};
            mArrangeInfo = _OpenOut.text.Split(spliter);
          
            if (SBULL)
            {
                mArrangeInfo = _SepaBullOpenOut.text.Split(spliter);
                Log.i("Sepa");
                if (DOut)
                {
                    Log.i("SepaDoubleOut");
                    mArrangeInfo = _SepaBullDoubleOut.text.Split(spliter);
                }
                else if (MOut)
                {
                    Log.i("SepaMasterOut");
                    mArrangeInfo = _SepaBullMasterOut.text.Split(spliter);
                }
            }
            else if(DOut)
            {
                mArrangeInfo = _DoubleOut.text.Split(spliter);
                Log.i("DoubleOut");
            }
            else if(MOut)
            {
                Log.i("MasterOut");
                mArrangeInfo = _MasterOut.text.Split(spliter);
            }
        }

        private void InitOutFlag()
        {
            mSet_TripleOut = false;
            mSet_DoubleOut = false;
        }
 
        private void InitSpiderAnimeFlag() 
        {
            mSet_Clear = false;
            mSet_Miss = false;
            mSet_ClearCombo = false;
        }

        /// <summary>
        /// Judges one throw against the current target and records the outcome in mBust. A bust
        /// ends the turn with no score. A valid throw passes to the base handler and plays the fire
        /// effect. An exact finish also adds the bonus and counts a destroy.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            // The first throw of a turn snapshots the player's score, target and out counts so a
            // reversed round can restore them.
            if (gThrow == 1) 
                SetResetScore(GM.GJ.CurrentPlayerIndex);
  
            // The remaining score counts every throw of the round so far. For example, a target of
            // 57 with throws of 20 and 17 leaves 0.
            int score = GetRemainScore(GM.GJ.CurrentPlayer, round);
            // Cleared to "undecided"; the branches below set it to true or false only on a bust or
            // a clear.
            mBust = null;
            
            Log.i("nowScore:" + score);  

            // CheckBust returns true when the throw keeps the turn alive and false when it busts.
            if (CheckBust(score, key, gThrow)) {
                if (score == 0) {
                    // The bonus is added before Success, so the combo multiplier uses the streak
                    // as it stood before this clear.
                    BonusScore(GM.GJ.CurrentPlayerIndex, key);
                    Success(GM.GJ.CurrentPlayerIndex);
                    mBust = false;
                    mSet_Clear = true;

                    // A clear on the third throw needs no early finish; the turn ends after its
                    // last throw.
                    if (gThrow < 3)
                        GM.GJ.OnTurnFinish();
                } else if (gThrow < 3)
                    GM.LEDController.TargetHit(key, "7D0000", "7D3200",GM.GJ.CurrentPlayerIndex);
            }
            else
            {
                mBust = true;
                mSet_Miss = true;
                Log.i("bustFlag" + mBust);
            }

            // SetRemainScore stores the value unclamped; GetRemainScore() clamps a negative value
            // to zero when it is read.
            SetRemainScore(score);

            // A null mBust means the throw was valid but not a finish, so it takes the same branch
            // as a clear.
            if (mBust != null && (bool) mBust)
            {
                ResetCombo(GM.GJ.CurrentPlayerIndex);
                GM.GJ.CurrentPlayer.RestRound(GM.GJ.CurrentRound);
                GM.GJ.OnTurnFinish();
            }
            else
            {
                base.OnBoardHit(round, gThrow, key);
                ShotFireAttack();
            }
            
            // Written after handling, so the record holds null, true or false for this round.
            mBustRecord[GM.GJ.CurrentPlayerIndex - 1][GM.GJ.CurrentRound - 1] = mBust;
        }
   
        /// <summary>
        /// Plays the death or attack animation depending on whether this turn cleared the target.
        /// It also records the combo and checks whether the game is over.
        /// </summary>
        protected override void OnTurnFinish()
        {
            int destroyCombo = GetDestroyCombo(GM.GJ.CurrentPlayerIndex);

            // ClearFlag was set by a clearing hit during this turn. OnPlayerChange resets it only
            // later.
            if (ClearFlag)
            {
                StartCoroutine(DeathSpider(GetDestroyCount(GM.GJ.CurrentPlayerIndex)));
				// A combo of 2 or more means at least two clears in a row, counting this one.
				if (destroyCombo >= 2)
					mSet_ClearCombo = true;
            }
            else
                AttackSpider(GetDestroyCount(GM.GJ.CurrentPlayerIndex));

            mComboRecord[GM.GJ.CurrentPlayerIndex - 1][GM.GJ.CurrentRound - 1]
                = destroyCombo;
    
            GameEndJudge(GM.GJ.CurrentPlayerIndex);    		
        }

        /// <summary>
        /// Handles a change of player, and runs before the new turn starts. It first closes the
        /// turn still held in mPlayerIndex and mRoundIndex, then moves them to the new turn and
        /// prepares its target and spider.
        /// </summary>
        private void OnPlayerChange() 
        {
            // A turn with no first-throw hit took no snapshot in OnBoardHit, so one is taken here
            // for the departing player.
            if( !mCreateCache)
            {
                SetResetScore(mPlayerIndex);
            }

            mCreateCache = false;
            // Must run before InitSpiderAnimeFlag below, because it reads the previous turn's
            // ClearFlag.
            AddMissFlag(mPlayerIndex, mRoundIndex);
            SetPlayerRound(mPlayerIndex, mRoundIndex);

            mRoundIndex = GM.GJ.CurrentRound;
            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
 
            InitOutFlag();
            InitSpiderAnimeFlag(); 
            SetTargetScore(GM.GJ.CurrentPlayerIndex);
			ChangeSpider(GetDestroyCount(GM.GJ.CurrentPlayerIndex));
        }

        /// <summary>
        /// Undoes a round by restoring the current player's snapshot. The target, destroy count,
        /// out counts, score and combo are all restored, and the round's records are rolled back.
        /// The spider model is then redrawn for the restored destroy count.
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            InitOutFlag();
            InitSpiderAnimeFlag();

            // mReverseTarget is cleared right after so a later reverse can restore the target
            // again.
            ReverseTarget(GM.GJ.CurrentPlayerIndex);
            mReverseTarget = false;
            ReverseRecord(GM.GJ.CurrentPlayerIndex, GM.GJ.CurrentRound);
            ReverseOutCount(GM.GJ.CurrentPlayerIndex);
            ReverseScore(GM.GJ.CurrentPlayerIndex);
            ReverseDestroyCombo(GM.GJ.CurrentPlayerIndex);
			ChangeSpider(GetDestroyCount(GM.GJ.CurrentPlayerIndex));
        }

        /// <summary>
        /// For each player, adds the bonus for finishing early and joins their award counts into
        /// "id,count;id,count". It then prepares a result for players who have a dranetecId.
        /// </summary>
        protected override void OnGameOver()
        {
            base.OnGameOver();
			
            for (int ii = 1 ; ii <= GM.GJ.PlayerCount ; ++ii)
            {
                GBPlayer player = GM.GJ.GetPlayer(ii);
                string awards = string.Empty;
                SpiderGBPlayer spiderPlayer = GetSpiderGBplayer(ii - 1);

     			// Only takes effect for a player with 8 destroys; everyone else keeps their score
     			// unchanged.
     			spiderPlayer.SetBonusRound(GM.GJ.CurrentRound);
                spiderPlayer.SetBonusRoundScore();
				                
                foreach(var item in GUI.Award.GetAllAwardCounts(ii))
                {
                    string award = item.Key.ToString() + "," 
                        + item.Value.ToString() + ";";
                    awards += award;

                    Log.i("award id " + item.Key);
                    Log.i("award count " + item.Value);
                    Log.i("awards.Length:" + awards.Length);
                }
                
                // Drops the trailing ';' left by the loop.
                if (awards != string.Empty)
                {
                    awards = awards.Remove(awards.Length - 1, 1);
                }

                Log.i(ii+"Playerscore" + spiderPlayer.Score);

                // Test runs and players without a dranetecId are still given their bonus, but they are
                // not reported.
                if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty)
                {
                    continue;
                }
                string playerScore = spiderPlayer.Score.ToString();
                // Any optional rule turns the reported score into "0"; the award string is still
                // sent.
                if (this.Level || SBULL || DOut || MOut)
                {
                    playerScore = "0";
                }                
                GBEntities.GBResultEntity result = new GBEntities.GBResultEntity(
                    0,
                    player.PlayerEntiy.dranetecId,
                    411,
                    GM.GJ.PlayerCount,
                    "210",
                    playerScore,
                    string.Empty,
                    awards,
                    "0",
                    "0",
                    "0",
                    string.Empty,
                    0,
                    100
                    );

                GM.GJ.GetPlayer(ii).PrepareRusult(result);               
                GM.NM.GameNet.PrepareResult(player);
            }
        }

        /// <summary>
        /// Marks an uncleared turn as a miss: the round records a bust with a combo of 0, and the
        /// player's combo and destroy flag are reset. Nothing happens while a reverse is in
        /// progress.
        /// </summary>
        public void AddMissFlag(int player, int round)
        {
            if( GM.GJ.ClickReverse)
                return;

            if( !ClearFlag)
            {
                mBustRecord[player-1][round-1] = true;
                mComboRecord[player-1][round-1] = 0;
                spiderPlayer[player-1].DestroyFlag = false;
                ResetCombo(player);
            }
        }
        
        /// <summary>
        /// Subtracts the points scored so far this round from the shared target. The result is
        /// negative once the player has overshot it.
        /// </summary>
        public int GetRemainScore(GBPlayer player, int round)
        {
    		
            int score =  mTargetScore - SumOfRound(player, round);
            Log.i("RoundScore:" + SumOfRound(player, round));
            return score ;
        }
        
        /// <summary>
        /// Adds up the points for throws 1 to MaxThrow of the round. With separate bull on, a
        /// single bull counts 25 whatever GetScore would give.
        /// </summary>
        public int SumOfRound(GBPlayer player, int round)
        {
            int sum = 0;
            for (int ii = 1; ii <= GM.GJ.MaxThrow; ii++) {
                string key = player.GetKey(round, ii);

                if (SBULL && GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
                {
                    sum += 25;
                }
                else 
                {
                    sum += GM.GJ.GetScore(key);
                }
            }
            return sum;
        }
        
        /// <summary>
        /// Draws a new target for the given player and stores it both on the player and in
        /// mTargetScore. The bound range is refreshed for the current player, which makes the
        /// result depend on that player's destroy count.
        /// </summary>
        public void SetTargetScore(int player)
        {
            SetRandScoreArray( GM.GJ.CurrentPlayerIndex);
           
            // During a reverse, the saved target is restored instead of drawing a new one.
            if(GM.GJ.ClickReverse)
            {
                ReverseTarget(GM.GJ.CurrentPlayerIndex);
                mTargetScore = spiderPlayer[player-1].TargetScore;
                return;
            }
           
            if(_Fake_CheckSpiderMode)
            {
                mTargetScore = 1;
            }
            else
            {           
                // Draws again until the arrangement accepts the number, with no limit on attempts.
                while(true)
                {
                    mTargetScore = spiderPlayer[player-1].TargetScore = spiderPlayer[player-1].SetRamdomScore();

                    if( CheckArrangeFirstScore(mTargetScore.ToString()) )
                        break;
                }
            }   

            Log.i("targetscore" + spiderPlayer[player-1].TargetScore);               
        }

        public int GetTargetScore()
        {
            return mTargetScore;
        }
        
        /// <summary>
        /// Clamps a negative remaining score to 0 and stores the clamped value.
        /// </summary>
        public int GetRemainScore()
        {
            if (mRemainScore < 0)
                mRemainScore = 0;
  
            return mRemainScore;
        }
        
        public void SetRemainScore(int score)
        {
            mRemainScore = score;
        }
       
        public void SetRandScoreArray(int player)
        {
            spiderPlayer[player-1].SetCurrentRandScore();
        }

        /// <summary>
        /// Snapshots the score, target and double/triple counts used by the Reverse methods, and
        /// marks the turn as cached. Nothing happens while a reverse is in progress, so the
        /// snapshot being restored stays intact.
        /// </summary>
        private void SetResetScore(int player)
        {
            if( GM.GJ.ClickReverse)
                return;

            spiderPlayer[player-1].SetResetScore();
            spiderPlayer[player-1].SetResetTarget();
            spiderPlayer[player-1].SetResetOutCount();
            mCreateCache = true;
        }

        private void SetPlayerRound(int player, int round)
        {
           	spiderPlayer[player-1].SetClearRound(round);
        }

        /// <summary>
        /// The flag lets the target and destroy count be rolled back only once until it is cleared.
        /// </summary>
        private void ReverseTarget(int player)
        {
            if( mReverseTarget)
                return;

            spiderPlayer[player-1].ReverseTarget();
            spiderPlayer[player-1].ReverseDestroyCount();
            mReverseTarget = true;
        }

        private void ResetCombo(int player)
        {
            spiderPlayer[player-1].DestroyCombo = 0;
        }
        
        private void ReverseScore(int player)
        {
            spiderPlayer[player-1].ReverseScore();
        }
        
        private void ReverseDestroyCombo(int player)
        {
            spiderPlayer[player-1].ReverseCombo();
        }

        private void ReverseOutCount(int player)
        {
            spiderPlayer[player-1].ReverseOutCount();
        }

        /// <summary>
        /// Clears the round's bust result and lowers its recorded combo by one, not below zero.
        /// </summary>
        private void ReverseRecord(int player, int round) 
        {
            mBustRecord[player-1][round-1] = null;

            int combo = mComboRecord[player-1][round-1];

            if(combo > 0)
                combo -= 1;

            mComboRecord[player-1][round-1] = combo;
        }
        /// <summary>
        /// Takes a zero-based index, unlike GetDestroyCount and GetDestroyCombo.
        /// </summary>
        public SpiderGBPlayer GetSpiderGBplayer(int player)
        {
            return spiderPlayer[player];
        }
        public int GetDestroyCount(int player)
        {
            return spiderPlayer[player-1].DestroyCount;
        }

        public int GetDestroyCombo(int player) 
        {
            return spiderPlayer[player-1].DestroyCombo;
        }

        /// <summary>
        /// Finds the first arrangement line whose first field equals the score. It rejects the
        /// score only when fields 1 to 3 are each a single space. A score with no matching line is
        /// accepted.
        /// </summary>
        private bool CheckArrangeFirstScore(string score)
        {
            int index = 0;

            for(int ii = index; ii < mArrangeInfo.Length; ii++)
            {
                // Comment lines, lines starting with a tab and blank entries are skipped.
                if(mArrangeInfo[ii].StartsWith("#") 
                    || mArrangeInfo[ii].StartsWith("\t") 
                    || mArrangeInfo[ii] == string.Empty)
                    continue;

                string[] arrangeScore = mArrangeInfo[ii].Split("\t"[0]);
                if( arrangeScore[0] == score)
                { 
                    // A matching line must have at least four tab-separated fields, or this
                    // indexing throws.
                    if( arrangeScore[1] == " " 
                        && arrangeScore[2] == " " 
                        && arrangeScore[3] == " ")
                        return false;
                        
                        return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Same lookup as CheckArrangeFirstScore, but the search starts at index 183 for throw 1
        /// and 366 for throw 2; any other throw starts at 0.
        /// </summary>
        private bool CheckArrangeNextScore(string score, int gThrow)
        {
            int index = 0;

            switch(gThrow)
            {
                case 1: index = 183;
                    break;
                case 2: index = 366;
                    break;            
            }

            for(int ii = index; ii < mArrangeInfo.Length; ii++)
            {
                if(mArrangeInfo[ii].StartsWith("#") 
                    || mArrangeInfo[ii].StartsWith("\t") 
                    || mArrangeInfo[ii] == string.Empty)
                    continue;

                string[] arrangeScore = mArrangeInfo[ii].Split("\t"[0]);
                if( arrangeScore[0] == score)
                { 
                    if( arrangeScore[1] == " " 
                        && arrangeScore[2] == " " 
                        && arrangeScore[3] == " ")
                        return false;
                        
                        return true;
                }
            }    
            return true;
        }
        
        /// <summary>
        /// Returns true when the throw stands and false on a bust. An exact finish must meet the
        /// out rule. An overshoot busts, and so does any non-zero remainder after the third throw.
        /// Otherwise the remaining score must be accepted by the arrangement for this throw. For
        /// example, a remainder of 40 after throw 1 is looked up from index 183.
        /// </summary>
        public bool CheckBust(int tRemainScore, string key, int gThow)
        {
            //if result is zero
            if (tRemainScore == 0)
            {
                // The dart name is read as text, and the out rules match "D", "T" and "BULL"
                // inside it.
                string score = GM.GJ.GetDart(key);
                if( DOut)
                {
                    if( !score.Contains("D"))
                    {
                        if( score.Contains("BULL")) 
                            return true; 
                        
                        return false;
                    }
                    return true;
                }
                else if( MOut)
                {
                    // Master out accepts a double, a triple or any bull as the finishing dart.
                    if(!score.Contains("D") && !score.Contains("T") && !score.Contains("BULL"))
                        return false;
                    return true;
                }
                return true;                
            }
            
            //if result is minus
            if( tRemainScore < 0)
                return false;
            
            //if counter is 3
            if( gThow == 3)
                return false;            
            
            return CheckArrangeNextScore(tRemainScore.ToString(), gThow);
        }

        public int GetPlayerScore( int player)
        {
            return spiderPlayer[player-1].Score;
        }
        
        /// <summary>
        /// The multiplier is 1, or 2 for a triple or a non-bull double; a double on the bull keeps
        /// 1. The out counters and flags for the GUI are updated as well. For example, a target of
        /// 100 with a prior combo of 1 and a double finish adds 100 × 2 × 2 = 400.
        /// </summary>
        public void BonusScore(int player, string key)
        { 
            int arrangeBonus = 1;
            string score = GM.GJ.GetDart(key);
            
            if( score.Contains("T"))
            {
                arrangeBonus = 2;
                spiderPlayer[player-1].TripleCount += 1;
                mSet_TripleOut = true;
            }
            if( score.Contains("D") && !score.Contains("BULL"))
            {
                arrangeBonus = 2;
                spiderPlayer[player-1].DoubleCount += 1;
                mSet_DoubleOut = true;
            }
            
            spiderPlayer[player-1].AddBonusScore(arrangeBonus);

            Log.i(player+"player's Score:"+spiderPlayer[player-1].Score);
        }
        
        /// <summary>
        /// Once any player reaches the destroy limit, the game ends after the last player's turn,
        /// so every player gets the same number of rounds. Otherwise it ends after the last
        /// player's turn of the final round.
        /// </summary>
        public void GameEndJudge(int player)
        {
            if( _FakeTest)
            {
                if(spiderPlayer[player-1].DestroyCount == _FakeDestroyCount)
                    mGameEndFlag = true;
                if( mGameEndFlag)
                {
                    if ( GM.GJ.PlayerCount == GM.GJ.CurrentPlayerIndex)
                        GM.GJ.OverGame();
                }
                else
                {
                    if( GM.GJ.CurrentRound == GM.GJ.MaxRound && GM.GJ.PlayerCount == GM.GJ.CurrentPlayerIndex)
                        GM.GJ.OverGame();
                }
            }
            else
            {
                if(spiderPlayer[player-1].DestroyCount == 8)
                    mGameEndFlag = true;
                if( mGameEndFlag)
                {
                    if ( GM.GJ.PlayerCount == GM.GJ.CurrentPlayerIndex)
                        GM.GJ.OverGame();
                }
                else
                {
                    if( GM.GJ.CurrentRound == GM.GJ.MaxRound && GM.GJ.PlayerCount == GM.GJ.CurrentPlayerIndex)
                        GM.GJ.OverGame();
                }
            }
        }

        /// <summary>
        /// Gives 500 points for each round left before MaxRound; for example, a finish in round 10
        /// of 15 gives 2500.
        /// </summary>
        public int GameEndBonus()
        {
            return (GM.GJ.MaxRound-GM.GJ.CurrentRound)*500;            
        }
        
        /// <summary>
        /// Counts one destroy, sets DestroyFlag so a reverse can undo it, and raises the combo
        /// while saving its old value.
        /// </summary>
        public void Success(int player)
        {
            Log.i(player+"player Success!!!");
                
            spiderPlayer[player-1].CurrentDestroyCount();
            spiderPlayer[player-1].CurrentDestroyCombo();            
        
            Log.i("DestroyCount" + spiderPlayer[player-1].DestroyCount);
        }

		private void Load3DObjects()
		{
		}

		/// <summary>
		/// Creates a new effect under the 3D position each time it is called, with two sounds.
		/// </summary>
		public void ShotFireAttack()
		{
			NGUITools.AddChild(_3Dobjectposition, _FireAttack);
			GM.Sound.PlaySE(SE.Channel.FireAttack, true);
			GM.Sound.PlaySE(SE.Channel.Spider_PlayerAttack, true);
		}	
		
		/// <summary>
		/// Removes every spawned spider and shows model number under spawn number. Both arrays hold
		/// eight entries, so number must be 0 to 7.
		/// </summary>
		public void ChangeSpider (int number)
		{
			Delete3Dobject();
			
			string objName = "Prefabs/Game/Spider/Spider"+(number+1);
			GameObject spiderName = _SpiderObjects[number];
			mSpider = NGUITools.AddChild(_SpidersSpawn[number],spiderName);
			// The prefab must have at least two Animator components: the first for the shown model
			// and the second for the animated one.
			showspideranimation = mSpider.GetComponentsInChildren<Animator>()[0];
			spideranimation = mSpider.GetComponentsInChildren<Animator>()[1];
			mSpider.SetActive(true);
			
			// A spider that has already entered waits; a new one walks in, plays the score
			// animation and sets the flag.
			if(GetSpiderGBplayer(GM.GJ.CurrentPlayerIndex-1).EntryAnimationFlag)
			{
				showspideranimation.Play("wait");
				spideranimation.Play("wait");
			}
			else 
			{
				showspideranimation.Play("walk");
				spideranimation.Play("walk");
				GM.GJ.GameCtl.GUI.GetComponentInChildren<SpiderGUIController>().ChangeScoreAnimation();
				GetSpiderGBplayer(GM.GJ.CurrentPlayerIndex-1).EntryAnimationFlag = true;
			}	
		}
		
		/// <summary>
		/// The shake is delayed by one second, and the Invoke delay matches it so the attack sound
		/// plays with the shake.
		/// </summary>
		public void AttackSpider (int number)
		{
			spideranimation.Play("Attack");
			iTween.ShakePosition(GM.GJ.GameCtl.GUI.GetComponentInChildren<SpiderGUIController>().gameObject, iTween.Hash("x",0.2f,"y",0.2f,"delay",1.0f));
			Invoke("PlayAttackSE",1f);
		}
		
		private void PlayAttackSE()
		{
			GM.Sound.PlaySE(SE.Channel.Spider_SpiderAttack, true);
		}
		
		/// <summary>
		/// Clears the entry flag at once so the next ChangeSpider plays the walk-in. After half a
		/// second it plays the death and turns on the "DeathFire" child, which the spider must
		/// have.
		/// </summary>
		public IEnumerator DeathSpider (int number)
		{
			GetSpiderGBplayer(GM.GJ.CurrentPlayerIndex-1).EntryAnimationFlag = false;
			yield return new WaitForSeconds(0.5f );
			spideranimation.Play("Death");
			mSpider.transform.Find("DeathFire").gameObject.SetActive(true);
			GM.Sound.PlaySE(SE.Channel.Spider_DestroySpider, true);
		}
		
		/// <summary>
		/// Unity's Destroy takes effect at the end of the frame, so the old children still exist
		/// until then.
		/// </summary>
		public void Delete3Dobject()
		{
			for(int ii = 0; ii<_SpidersSpawn.Length; ii++)
			{
				foreach(Transform child in _SpidersSpawn[ii].transform) 
					Destroy(child.gameObject);
			}
		}
	}
}

/// <summary>
/// Per-player state for the Spider game. Fields set by SetResetScore, SetResetTarget and
/// SetResetOutCount form the snapshot that the Reverse methods restore.
/// </summary>
public class SpiderGBPlayer 
{
	//min and max score of the current target score.
    private int _MaxScore;
    private int _MinScore;
    
    /// <summary>
    /// Eight-entry bound tables indexed by DestroyCount; they hold one pair of target bounds per
    /// spider.
    /// </summary>
    private int[] increase_max;
    private int[] increase_min;
    
    public int TargetScore;
    public int Score;
    public int ResetScore;
    public int ResetTarget;
	public int DestroyCount;
    public int DestroyCombo;
    /// <summary>
    /// Combo value before the last CurrentDestroyCombo, restored by ReverseCombo.
    /// </summary>
    private int gotCombo;
    
    /// <summary>
    /// True only between a destroy and the next SetResetTarget. While it is set,
    /// ReverseDestroyCount and ReverseCombo may undo that destroy.
    /// </summary>
    public bool DestroyFlag;
    /// <summary>
    /// False until the current spider has played its walk-in.
    /// </summary>
    public bool EntryAnimationFlag;
    
    public int ClearRoundCount;
    
    /// <summary>
    /// Round in which the player destroyed the eighth spider. BonusRoundCount holds the rounds left
    /// out of 15.
    /// </summary>
    public int BonusRound;
    public int BonusRoundCount;
    public int BonusScore;

    public int DoubleCount;
    private int DoubleCache;
	public int TripleCount;
    private int TripleCache;
	
    public SpiderGBPlayer() {
        Init();
    }

    private void Init()
    {
        DoubleCache = 0;
        TripleCache = 0;
        ClearRoundCount = 0;
        BonusRoundCount = 0;
        BonusScore = 0;
        BonusRound = 0;
        DoubleCount = 0;
        TripleCount = 0;
		DestroyCount = 0;
		DestroyCombo = 0;
        gotCombo = 0;
        Score = 0;
        EntryAnimationFlag = false;
    }
    
    /// <summary>
    /// Picks the bound tables. Hard mode has separate tables for double out and master out, with
    /// double out taking precedence; the other tables are used when hard mode is off.
    /// </summary>
    public void SetArrangeArray(bool flag, 
                                bool dOut,
                                bool mOut)
    { 
        if(flag)            
        {
            if(dOut)
			{
                increase_max = new int[]{100,112,123,134,145,156,157,158};
                increase_min = new int[]{90,99,108,117,126,135,144,153};
            }
            else if (mOut)
            {
                increase_max = new int[]{100,112,123,134,145,154,155,162};
                increase_min = new int[]{90,99,108,117,126,135,144,153};
            }
        	else
            {
                increase_max = new int[]{100,112,123,134,145,156,167,178};//recomend
                increase_min = new int[]{90,99,108,117,126,135,144,153}; //recomend
            }
		}
        else
        {
            increase_max = new int[]{30,50,69,88,107,126,145,160}; //easy
            increase_min = new int[]{20,30,50,69,88,107,126,145}; //easy
        }
    }

    /// <summary>
    /// Loads the bounds for the next spider from the tables. Needs DestroyCount between 0 and 7.
    /// </summary>
    public void SetCurrentRandScore()
    {
        _MinScore = increase_max[DestroyCount];
        _MaxScore = increase_min[DestroyCount];
    }

    public void SetResetScore()
    {
        ResetScore = Score;
    }

    public void SetResetTarget()
    {
        ResetTarget = TargetScore;
        DestroyFlag = false;
    }

    public void ReverseScore()
    {
        Score = ResetScore;
    }

    public void ReverseTarget()
    {
        TargetScore = ResetTarget;
    }

    /// <summary>
    /// Returns a number from Unity's integer Random.Range over the two stored bounds.
    /// </summary>
    public int SetRamdomScore()
    {
        return UnityEngine.Random.Range(_MinScore, _MaxScore);
    }
    
    public void SetClearRound (int round)
    {
    }

    /// <summary>
    /// Only a player with all 8 destroys gets bonus rounds. For example, clearing in round 12 gives
    /// 3.
    /// </summary>
    public void SetBonusRound(int round)
    {
        if( DestroyCount < 8)  //Playr not clear
            return;
        
        BonusRound = round;
        BonusRoundCount = 15 - round;
        Log.i("Set Bonus round" + BonusRound );
    }

    public void SetBonusRoundScore()
    {
        if( DestroyCount < 8)  //Playr not clear
            return;

        Log.i("Set Bonus score");
        // Each remaining round is worth 500 points, added to the score once.
        BonusScore = BonusRoundCount*500;
        Score += BonusScore;
    }

    public void AddBonusScore(int arrangeBonus)
    {
        // The target is multiplied by the combo plus one and by the out multiplier. For example,
        // 57 × (0 + 1) × 2 = 114 for a first clear with a triple.
        int bonus = TargetScore * (DestroyCombo + 1) * arrangeBonus;
        Log.i(""+bonus+"= (targetscore:"+TargetScore+ "x DestroyCombo:"+(DestroyCombo + 1)+")x arrangeBonus:"+arrangeBonus);
        Score += bonus;
        Log.i("Score:"+Score + " GetScore:" +(bonus));
    }

    public void CurrentDestroyCount() 
    {
        DestroyCount += 1; 
		DestroyFlag = true;
    }
    /// <summary>
    /// Only undoes a destroy that happened after the last snapshot, and never goes below zero.
    /// </summary>
    public void ReverseDestroyCount() 
    {
        if(!DestroyFlag)
			return;
        DestroyCount -= 1;
        if(DestroyCount < 0)
            DestroyCount = 0;
        Log.i("ReverseCount" + DestroyCount);
    }
    public void CurrentDestroyCombo()
    {
        gotCombo = DestroyCombo;
        DestroyCombo += 1;
    }
    /// <summary>
    /// Restores only one step, the value saved by the last CurrentDestroyCombo.
    /// </summary>
    public void ReverseCombo()
    {
        if(!DestroyFlag)
            return;
        DestroyCombo = gotCombo;
        Log.i("beforecombo" + gotCombo);
    }

    /// <summary>
    /// Capped at 8, one for each spider.
    /// </summary>
    public void AdditionTriple()
    {
        TripleCount += 1;
        if(TripleCount >= 8)
            TripleCount = 8;
    }
    public void AdditionDouble()
    {
        DoubleCount += 1;
        if(DoubleCount >= 8)
            DoubleCount = 8;
    }

    /// <summary>
    /// The caches hold the counts from the start of the turn, so ReverseOutCount can undo double or
    /// triple outs counted in it.
    /// </summary>
    public void SetResetOutCount()
    {
        TripleCache = TripleCount;
        DoubleCache = DoubleCount;
    }

    public void ReverseOutCount()
    {
        TripleCount = TripleCache;
        DoubleCount = DoubleCache;
    }

}
