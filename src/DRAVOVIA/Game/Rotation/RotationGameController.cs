/*
 * Runs the rotation dart game on top of the shared game controller. Each board hit reaches
 * OnBoardHit, which judges the dart against the thrower's current target, advances that player's
 * progress and score, grants an extra turn when all three darts of a turn hit, and ends the turn
 * or the game once a player clears. Per-seat state lives in one RotationGBplayer per player,
 * reached 1-based through CurrentGBPlayer. OnPlayerChange, registered in Start, picks the next
 * seat still playing and keeps the previous player and round for a reverse click. A per-turn
 * snapshot lets OnRoundReverse restore a player's state.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using DRAVOVIA.Game.UI;
using static TeldaDor.GM;
using DRAVOVIA.Game.UI.Rotation;
using static GBEntities;
using TeldaDor;

namespace DRAVOVIA.Game.Rotation
{
    public class RotationGameController : BaseGameControllor
    {
        /* ------------------------------------------------------------ */

        private int mPlayerIndex;
        /// <summary>
        /// Player and round in play before the most recent player change; a reverse click in
        /// OnPlayerChange puts GJ back to these.
        /// </summary>
        private int mPlayerIndexChace;
        private int mRoundIndex;
        private int mRoundIndexChace;
        /// <summary>
        /// Dart number of the latest hit in the turn, as passed to OnBoardHit; reset to 0 on each
        /// player change and round reverse, so 0 in OnPlayerChange means no hit was recorded since
        /// then.
        /// </summary>
        private int mThrowCount = 0;
        /// <summary>
        /// Hits on target in the current turn; reset on the first dart, and reaching 3 on the third
        /// dart grants the extra turn.
        /// </summary>
        private int mHitCount = 0;

        /// <summary>
        /// Inspector overrides used only when _FakeTest is set: they seed the three mode settings
        /// in Init and can place every player at a chosen start target index.
        /// </summary>
        public bool _UseFakeStartTarget = false;
        public int _FakeStartTarget = 1;
        public bool _FakeNomal = false;
        public bool _FakeDouble = false;
        public bool _FakeTriple = false;

        private float mPredictionScore = 0.0f;
        /// <summary>
        /// Sent as the score type field of each player's result entity in OnGameOver.
        /// </summary>
        protected string mScoreType = "201";
        private RotationGBplayer[] mRotationGBplayer = null;
        /// <summary>
        /// Result of the last judged dart, cleared before each judgement and exposed through
        /// HitTarget.
        /// </summary>
        private bool mHitTarget = false;
        /// <summary>
        /// Set only when the third dart of a turn is the third hit; it makes OnPlayerChange keep
        /// the same player and stops RotationRoundChange from advancing the round.
        /// </summary>
        private bool mContinuationRound = false;

        /// <summary>
        /// Game variant flags, refreshed from configuration by each Init.
        /// </summary>
        private bool mNomalMode = false;
        public bool NomalMode { get { return mNomalMode; } }
        private bool mDoubleMode = false;
        public bool DoubleMode { get { return mDoubleMode; } }
        private bool mTripleMode = false;
        public bool TripleMode { get { return mTripleMode; } }

        /* ------------------------------------------------------------ */
    
        protected override void Start()
        {
            // RotationGBplayer's bonus table has eight entries indexed by round, so rounds above
            // this limit have no bonus value.
            TeldaDor.GM.GJ.MaxRound = 8;

            /* OnPlayerChangeイベント登録 */
            GJ.OnPlayerChange += OnPlayerChange;

            // Init follows base.Start, and each player's round lists are sized from the
            // GJ.MaxRound set above.
            base.Start();
            Init();
        }
        protected override void OnGameStart()
        {
            base.OnGameStart();
            // Every new or restarted game rebuilds all per-player state from scratch.
            Init();
        }

        protected override void OnGameRestart()
        {
            base.OnGameRestart();
            Init();
        }

        private void Init()
        {
            // Lets GJ honour the extra turn that OnBoardHit signals through GJ.ContinuationRound.
            GJ.UseContinuationRound = true;

            /* 設定読み込み */
            mThrowCount = 0;
            // Player and round indexes are 1-based throughout, matching GJ.CurrentPlayerIndex and
            // CurrentGBPlayer.
            mPlayerIndexChace = mPlayerIndex = 1;
            mRoundIndexChace = mRoundIndex = 1;
            // One state object per seat; CurrentGBPlayer maps seat n to element n-1.
            mRotationGBplayer = new RotationGBplayer[GJ.PlayerCount];

            #region フェイクデータ
            if (_FakeTest)
            {
                GJ.AddConfigur("double_only", _FakeDouble, false);
                GJ.AddConfigur("triple_out", _FakeTriple, false);
                GJ.AddConfigur("game_level", _FakeNomal, false);
              
            }
            #endregion

            mNomalMode = GJ.GetConfigur<bool>("game_level", null);
            mDoubleMode = GJ.GetConfigur<bool>("double_only", null);
            mTripleMode = GJ.GetConfigur<bool>("triple_out", null);

            // Double-only and triple-out apply only in NomalMode, so DoubleMode or TripleMode
            // being true implies NomalMode.
            if (!mNomalMode)
            {
                mDoubleMode = false;
                mTripleMode = false;
            }

            for (int i = 0; i < mRotationGBplayer.Length; i++)
            {
                // Each player gets its target order from NomalMode: 1 to 20 in sequence when set,
                // a fixed order ending in 20 otherwise.
                mRotationGBplayer[i] = new RotationGBplayer(NomalMode);
            }
               
            

            if (_FakeTest&&_UseFakeStartTarget)
            {
                // FakeGameTargetIndex also writes the cached index, so a round reverse returns to
                // the fake start rather than target 1.
                foreach (RotationGBplayer gBplayer in mRotationGBplayer) gBplayer.FakeGameTargetIndex(_FakeStartTarget);
            }

            mContinuationRound = false;
        }



        /// <summary>
        /// Handles one dart hit: gThrow is the dart number within the turn and key identifies the
        /// segment for GJ.GetDart and GJ.GetScore.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);

            mThrowCount = gThrow;
            // Cleared on every dart, so the extra-turn flag stays set only if the third dart sets
            // it again.
            mContinuationRound = false;
            mHitTarget = false;

            // The snapshot is taken before the first dart is judged, because HitTargetJudge
            // changes the target index and bull count. In round 1 outside an extra turn no
            // snapshot is taken, leaving the constructor's initial cached values in place.
            if (mThrowCount == 1)
            {
                mHitCount = 0;
                if (CurrentGBPlayer(mPlayerIndex).ContinuationRound)
                {
                    CreateChace(round);
                }
                else if (round != 1)
                {
                    CreateChace(round);
                }
            }

            // HitTargetJudge both decides the hit and, on a hit, advances the player's target or
            // bull count, so it must run exactly once per dart.
            mHitTarget = HitTargetJudge(mPlayerIndex, key);

            if (mHitTarget)
            {
                ++mHitCount;
                // Scoring follows the judgement, so SetPlayerScore sees the already advanced
                // target index and bull count.
                SetPlayerScore(GJ.GetScore(key), CurrentPlayerScore(mPlayerIndex), key);
                
                // GamePlay turns false inside HitTargetJudge when the bull count reaches 3, so the
                // else branch handles the clearing dart.
                if (CurrentGBPlayer(mPlayerIndex).GamePlay)
                {     
                    // Only a turn whose three darts all hit grants the extra turn; once the player
                    // has cleared, the finish path below runs instead.
                    if (gThrow == 3 && mHitCount == 3)
                    {
                        GJ.ContinuationRound = mContinuationRound = true;
                        GJ.GameCtl.GUI.GetComponent<RotationGUIController>().PlayContinuationAnimation();
                    }
                }
                else
                {
                    // The goal animation shows the round in which the player cleared.
                    if (!NomalMode)
                        GJ.GameCtl.GUI.GetComponent<RotationGUIController>().PlayGoalAnimation(mRoundIndex);
                    mContinuationRound = false;

                    // A clear either ends the game, as decided by GameEndCheck, or calls
                    // GJ.OnTurnFinish to end this player's turn.
                    if (GameEndCheck()) GJ.OverGame();
                    else
                        GJ.OnTurnFinish();
                }
            }
        }


        protected override void OnTurnFinish()
        {

            // The game ends after the last seat's turn in the final round, but not while an extra
            // turn is pending.
            if (!GJ.ContinuationRound &&
                GJ.CurrentRound == GJ.MaxRound &&
                GJ.CurrentPlayerIndex == GJ.PlayerCount)
            {
                GJ.IsOver = true;
                GJ.OverGame();

                return;
            }
            
        }

        /// <summary>
        /// プレイヤー交代
        /// </summary>
        private void OnPlayerChange()
        {
            // Forward change: a turn with no hit recorded drops the extra turn, then
            // GetNextActivePlayerIndex skips cleared players and may advance the round.
            if (!GJ.ClickReverse)
            {
                if (mThrowCount == 0)
                {
                    mContinuationRound = false;
                }
                GJ.CurrentPlayerIndex = GetNextActivePlayerIndex(GJ.CurrentPlayerIndex,false);
            }
            else
            {
                // Reverse click: return to the player and round saved at the previous change.
                GJ.CurrentPlayerIndex = mPlayerIndexChace;
                GJ.CurrentRound = mRoundIndexChace;


                //逆戻しの場合
            }
            if (!GJ.ClickReverse &&
                mThrowCount == 0)
            {
                // A turn with no recorded hit never reached OnBoardHit's first-dart snapshot, so
                // it is taken here for the player who just finished.
                CreateChace(mRoundIndex);
            }

            // An extra turn overrides the chosen next player and marks that player's
            // ContinuationRound, which OnBoardHit uses to snapshot even in round 1.
            if (mContinuationRound)
            {
                GJ.CurrentPlayerIndex = mPlayerIndex;
                CurrentGBPlayer(mPlayerIndex).ContinuationRound = true;
            }
            else { CurrentGBPlayer(mPlayerIndex).ContinuationRound = false; }

            // The outgoing player and round become the reverse target, then the new values are
            // read back from GJ.
            mPlayerIndexChace = mPlayerIndex;
            mRoundIndexChace = mRoundIndex;
            mPlayerIndex = GJ.CurrentPlayerIndex;
            mRoundIndex = GJ.CurrentRound;
            mThrowCount = 0;

        }

        /// <summary>
        /// ラウンドをリセットする
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            // During an extra turn the player index is set back to the player who earned it before
            // that player's round is reset.
            if (mContinuationRound)
            {
                GJ.CurrentPlayerIndex = mPlayerIndex;
            }

            // Restores the snapshot taken at the start of the turn; see ResetRound.
            ResetRound(mPlayerIndex);
            mThrowCount = 0;
        }


        /// <summary>
        /// Rank equals 1 plus the number of players with a strictly higher score, so ties share a
        /// rank: scores 30, 50, 30 give ranks 2, 1, 2. A lone player gets rank 0.
        /// </summary>
        public void CalculateRank()
        {

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            if (GJ.PlayerCount == 1)
            {
                GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i + 1);

                for (int j = 0; j < GJ.PlayerCount; j++)
                {
                    GBPlayer toRankPlayer = GJ.GetPlayer(j + 1);

                    if (CurrentGBPlayer(i + 1).Score > CurrentGBPlayer(j + 1).Score)
                    {

                        toRankPlayer.GBResult.Rank++;
                    }
                }

            }


            for (int i = 0; i < GJ.PlayerCount; i++)
                Log.i(GJ.GetPlayer(i + 1).GBResult.Rank);
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();

            mGameCode = 414;

            for (int i = 1; i <= GJ.PlayerCount; ++i)
            {
                GBPlayer player = GJ.GetPlayer(i);


                // Local players with an empty dranetecId and test runs skip result submission.
                if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty) continue;   //Local用
                // Only the player id, game code, player count and score type vary; every other
                // field is a constant.
                GBResultEntity resultEntiy = new GBResultEntity(
                  0,
                  player.PlayerEntiy.dranetecId,
                  mGameCode,
                  GJ.PlayerCount,
                  mScoreType,
                  "0",
                  string.Empty,
                  string.Empty,
                  "0",
                  "0",
                  "0",
                  string.Empty,
                  0,
                    100
                );
                // The entity is attached to the player before the network layer prepares that
                // player's result.
                GJ.GetPlayer(i).PrepareRusult(resultEntiy);
                //ネットワーク
                GM.NM.GameNet.PrepareResult(player);

            }
        }

      

        /// <summary>
        /// Decides whether the dart hits the player's current target and, if so, records progress
        /// at once: in bull mode it adds 2 for a dart containing D and 1 otherwise, clearing at 3;
        /// otherwise it moves the target index forward.
        /// </summary>
        public bool HitTargetJudge(int index, string key)
        {
           
            string dart = GJ.GetDart(key);
            // Drops the first character so the rest can be compared with target names from
            // TargetList.
            string dartTarget = dart.Remove(0, 1);
            string currentTarget = CurrentPlayerTarget(index);

            if (currentTarget.Equals("BULL"))
            {
                if (!dartTarget.Contains("BULL"))
                {
                    return false;
                }
            }
            else {
                if (!dartTarget.Equals(currentTarget))
                {
                    return false;
                }
                else
                {
                    // Double-only needs a dart code containing D; triple-out needs one containing
                    // T.
                    if (DoubleMode && !dart.Contains("D"))
                    {
                        return false;
                    }
                    if (TripleMode)
                    {
                        if ((!dart.Contains("T"))||dart.Equals("OUT")) return false;
                    }
                }
            }


            if (CurrentGBPlayer(index).BullMode)
            {
                if (dart.Contains("D")) CurrentGBPlayer(index).BullHitCount += 2;
                else CurrentGBPlayer(index).BullHitCount += 1;


                // Example: a D hit after one single hit gives 1 + 2 = 3, which clears; the count
                // is capped at 3 and GameClear records bonus and clear round.
                if (CurrentGBPlayer(index).BullHitCount >= 3)
                {
                    CurrentGBPlayer(index).BullHitCount = 3;
                    CurrentGBPlayer(index).GameClear();
                }
            }
            else
            {

                int addCount = 1;

                // Segment multipliers advance extra targets only when neither double-only nor
                // triple-out applies; there each hit advances one. Example: current index 5 and a
                // T hit gives index 8.
                if (!DoubleMode && !TripleMode)
                {
                    if (dart.Contains("D"))
                    {
                        addCount = 2;
                    }
                    else if (dart.Contains("T"))
                    {
                        addCount = 3;
                    }
                }

                // TargetCount records the step so GetAnimationTargetList, and through it
                // SetPlayerScore, can list the targets it covered.
                CurrentGBPlayer(index).TargetCount = addCount;
                

                #region nomal


                CurrentGBPlayer(index).CurrentTargetIndex += addCount;
                #endregion

            }
            
            return true;


        }

        /// <summary>
        /// The game ends when the round has passed MaxRound and the current player is the highest
        /// active seat, when any player has cleared in NomalMode, or when every player has cleared
        /// otherwise.
        /// </summary>
        public bool GameEndCheck()
        {
            int endflag = 0;
            List<int> playerFlag = new List<int>();

            for (int i = 1; i <= GJ.PlayerCount; ++i)
            {
                if (!CurrentGBPlayer(i).GamePlay)
                {
                    ++endflag;
                    continue;
                }
                playerFlag.Add(i);
            }


            if (GJ.CurrentRound > GJ.MaxRound && playerFlag[playerFlag.Count - 1] == mPlayerIndex)
            {
                return true;
            }

            if (NomalMode)
            {
                if (endflag >= 1)
                {
                    return true;
                }
            }
            else
            {
                if (endflag == GJ.PlayerCount)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Seats are 1-based; index 0 or above PlayerCount is out of range.
        /// </summary>
        public RotationGBplayer CurrentGBPlayer(int playerIndex)
        {
            return mRotationGBplayer[playerIndex - 1];
        }
        /// <summary>
        /// In NomalMode a bull hit scores 2 for a dart containing D and 1 otherwise, and the
        /// clearing dart scores 1; a plain hit scores the distinct targets from
        /// GetAnimationTargetList, so index 5 plus a T hit covers positions 6 to 8 and scores 3.
        /// Other cases keep the score passed in.
        /// </summary>
        public void SetPlayerScore(int score,int tCurrentScore,string key)
        {
            string dart = GJ.GetDart(key);
            string dartTarget = dart.Remove(0, 1);

            if (NomalMode)
            {
                if (CurrentGBPlayer(GJ.CurrentPlayerIndex).BullMode)
                {
                    if (dart.Contains("D")) score = 2;
                    else score = 1;
                    if (CurrentGBPlayer(GJ.CurrentPlayerIndex).BullHitCount >= 3) score = 1;
                }
                else
                {
                    if (!DoubleMode && !TripleMode)
                    {
                        score = CurrentPlayerAnimationTargetList(GJ.CurrentPlayerIndex).Count;
                    }
                }
            }
            
            

            // A hit on target 20 switches the player to bull mode, so GetCurrentTarget returns
            // BULL once the index passes 20.
            if (dartTarget.Equals("20"))
            {
                CurrentGBPlayer(GJ.CurrentPlayerIndex).BullMode = true;
            }


            tCurrentScore += score;

            // The stored total is the player's score plus this hit plus BonusScore.
            CurrentGBPlayer(GJ.CurrentPlayerIndex).Score = tCurrentScore + CurrentGBPlayer(GJ.CurrentPlayerIndex).BonusScore;
            CurrentGBPlayer(GJ.CurrentPlayerIndex).AddScoreList(GJ.CurrentRound,score);
        }

        /// <summary>
        /// Snapshots the current player: the score goes into the reverse list for this round, and
        /// SetCacheScore saves every field that ResetScore restores.
        /// </summary>
        private void CreateChace(int round)
        {
            CurrentGBPlayer(mPlayerIndex).AddReverseScoreList(round,CurrentPlayerScore(mPlayerIndex));

            CurrentGBPlayer(mPlayerIndex).SetTargetIndexChace();
            CurrentGBPlayer(mPlayerIndex).SetCacheScore();
        }
        /// <summary>
        /// Clears the current round's keys and score, then ResetScore overwrites the recomputed
        /// Score with the snapshot, so the snapshot decides the final values.
        /// </summary>
        public void ResetRound(int index)
        {
            CurrentGBPlayer(index).ResetRound(GJ.CurrentRound);

            CurrentGBPlayer(index).ResetTargetIndex();
            CurrentGBPlayer(index).ResetScore();
        }

        public int CurrentPlayerScore(int index)
        {
            return CurrentGBPlayer(index).Score;
        }
        public string CurrentPlayerTarget(int index)
        {

            return CurrentGBPlayer(index).GetCurrentTarget();
        }

        public List<string> CurrentPlayerAnimationTargetList(int index)
        {
            return CurrentGBPlayer(index).GetAnimationTargetList();
        }

        public bool HitTarget {
            get { return mHitTarget; }
        }
        /// <summary>
        /// When every player is still active the index is returned unchanged. Otherwise the round
        /// may advance first, a single remaining player is chosen outright, and a cleared index
        /// moves to the next active seat above it, wrapping to the lowest. Example: active 1 and 3,
        /// index 2 gives 3; index 4 gives 1.
        /// </summary>
        private int GetNextActivePlayerIndex(int index,bool reverse)
        {

            List<int> activePlayers = new List<int>();

            for (int i = 1; i <= GJ.PlayerCount; ++i)
            {
                if (CurrentGBPlayer(i).GamePlay)
                {
                    activePlayers.Add(i);
                }
            }


            int nextindex = index;



            if (activePlayers.Count == GJ.PlayerCount)
            {
                return nextindex;
            }


            RotationRoundChange(activePlayers,reverse);


            if (activePlayers.Count == 1)
            {
                return activePlayers[0];
            }

            if (!CurrentGBPlayer(nextindex).GamePlay)
            {
                nextindex = activePlayers[0];
                foreach (int i in activePlayers)
                {
                    if (i > index)
                    {
                        nextindex = i;
                        break;
                    }

                }

            }


            return nextindex;
        }



        /// <summary>
        /// Advances the round only when no extra turn is pending, the highest seat has cleared, and
        /// the outgoing player is the last active seat. Past MaxRound the game ends instead of
        /// starting a new round.
        /// </summary>
        private void RotationRoundChange(List<int> activeplayers,bool reverse)
        {
            if (mContinuationRound)
            {
                return;
            }
            if (CurrentGBPlayer(GJ.PlayerCount).GamePlay)
            {   
                return;
            }
            if (activeplayers[activeplayers.Count - 1] != mPlayerIndex)
            {
                return;
            }


                //ラウンドチェンジ
                GJ.CurrentRound += 1;
                if (GJ.CurrentRound > GJ.MaxRound)
                {
                    Log.i("RotationRoundChange");
                    GJ.OverGame();
                    return;
                }
                else
                GJ.OnRoundChange();


        }

    }
}
