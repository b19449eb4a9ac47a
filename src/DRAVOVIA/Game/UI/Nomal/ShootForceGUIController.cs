/*
 * Runs ShootForce scoring on top of the base game GUI, keeping one ShootForceScore per player plus
 * a cloned snapshot of all of them, taken at the first dart of each turn so OnRoundReverse can
 * roll the turn back. OnBoardHit sends each dart to one of two handlers. The normal handler
 * credits each area number once and builds streak and shoot bonuses until twenty areas are open,
 * after which that player is flagged for the bull challenge and scores only on bulls. Both
 * handlers reset the streak on a miss and set a flag that makes the dart display and LEDs show
 * MISS@. Invalidate redraws the score board, player board and target panel after each change, and
 * Invoke-delayed calls drive target LEDs and animations, some of which game over cancels before
 * ranking players and uploading results.
 */
using static TeldaDor.GameJudge;
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;
using static GBEntities;

namespace DRAVOVIA.Game.UI.Nomal
{
    public class ShootForceGUIController : BaseGameGUIControllor
    {
        [SerializeField]
        private ShootForcePanelManager mShootForcePanelManager;

        [SerializeField]
        private ShootForceAnimationPanelManager mShootForceAnimationPanelManager;

        /// <summary>
        /// One entry per player, indexed by player number minus one; see
        /// GetCurrentPlayerShootForceScore.
        /// </summary>
        private List<ShootForceScore> mShootForceScoreList;

        /// <summary>
        /// Set by either handler when the current dart counts as a miss, so OnBoardHit swaps the
        /// key for MISS@; cleared at the start of every hit.
        /// </summary>
        bool tMissFlag = false;

        /// <summary>
        /// Deep copies of every player's score written by PreCache; OnRoundReverse restores from
        /// them.
        /// </summary>
        private List<ShootForceScore> mShootForceCachedScoreList;

        /// <summary>
        /// Game code and score type are sent with each uploaded result in ShowResult.
        /// </summary>
        private int gameCode = 410;
        private string scoreType = "209";
        /// <summary>
        /// Delay in seconds for the complete-target animation and bull challenge mode when the
        /// triple bonus animation is still playing.
        /// </summary>
        public float waitTime = 1.5f;
        protected override void Start()
        {
            base.Start();

        }

        public void StartGame()
        {
            mShootForceScoreList = new List<ShootForceScore>();

            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                ShootForceScore score = new ShootForceScore();
                // Streak and throw counters start at 1; a miss puts ConsecutiveCount back to this
                // starting value.
                score.ConsecutiveCount = 1;
                score.ThrowCount = 1;
                mShootForceScoreList.Add(score);
            }
            tMissFlag = false;
            // Filled with placeholders so PreCache can assign by index.
            mShootForceCachedScoreList = new List<ShootForceScore>();
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                ShootForceScore score = new ShootForceScore();
                mShootForceCachedScoreList.Add(score);
            }

            // Draws round 1 for the current player's empty score before any dart lands.
            Invalidate(1);
            mShootForcePanelManager.OnPlayerChange(
                GetCurrentPlayerShootForceScore().GetHitAreaNumberList());
            // Takes a first snapshot so the cached list holds the fresh scores before the first
            // dart.
            PreCache();
            // Lights the target LEDs after 1.5 seconds.
            Invoke("ShowTarget", 1.5f);
        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();

            tMissFlag = false;

            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ChangeToNormalMode();

            // Rebuilds both score lists, discarding the previous game's scores and snapshots.
            StartGame();

            Invoke("ShowTarget", 1.5f);


        }

        private void PreCache()
        {
            // Clones every player's score, not only the current one.
            for (int i = 0; i < mShootForceScoreList.Count; i++)
            {
                var score = mShootForceScoreList[i];
                mShootForceCachedScoreList[i] = score.Clone();
            }
        }

        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            // Restores clones rather than the cached objects, so the snapshot stays untouched for
            // a further reverse.
            for (int i = 0; i < mShootForceScoreList.Count; i++)
            {
                var score = mShootForceCachedScoreList[i];
                mShootForceScoreList[i] = score.Clone();
            }
            // Re-runs player-change handling to redraw the boards, target panel and mode for the
            // restored state.
            OnPlayerChange();
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();

            // Cancels pending LED calls so they do not fire over the game-over sequence.
            if (IsInvoking("ShowTarget"))
                CancelInvoke("ShowTarget");

            if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
                CancelInvoke("PlayBullChallengeModeLEDAnimation");
            GM.Sound.StopBGM();
            HideChangePlayerObject();

            // Every player starts at rank 1; the loops below add one for each player with a
            // strictly higher total.
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                mShootForceScoreList[i].IsRank = 1;
                GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }

            if (GM.GJ.PlayerCount == 1)
            {
                mShootForceScoreList[0].IsWinner = true;
            }
            else
            {
                for (int i = 0; i < GM.GJ.PlayerCount; i++)
                {
                    for (int j = 0; j < GM.GJ.PlayerCount; j++)
                    {
                        Log.i(mShootForceScoreList[i].GetTotalScore() + " VS "
                            + mShootForceScoreList[j].GetTotalScore());
                        // Ties add nothing, so tied players share a rank: totals 500, 700 and 700
                        // give ranks 3, 1 and 1.
                        if (mShootForceScoreList[i].GetTotalScore() < mShootForceScoreList[j].GetTotalScore())
                        {
                            mShootForceScoreList[i].IsRank++;
                            GM.GJ.GetPlayer(i + 1).GBResult.Rank++;
                        }

                    }
                }
                // Every player left at rank 1 is marked winner, so a tie at the top gives several
                // winners.
                for (int i = 0; i < GM.GJ.PlayerCount; i++)
                {
                    if (mShootForceScoreList[i].IsRank == 1)
                    {
                        mShootForceScoreList[i].IsWinner = true;
                    }
                }
            }

            // Finish animation 3 seconds and result screen 8 seconds after game over.
            Invoke("ShowFinishAnimation", 3.0f);

            Invoke("ShowResult", 8.0f);

        }

        public override void ShowResult()
        {
            GM.GJ.IsOver = false;
            //SE & Finish
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();

            // Result items are matched by position: child i shows mShootForceScoreList[i], which
            // belongs to player i + 1.
            List<Transform> childList = ResultBoard._Score_Grid.GetChildList();
            for (int i = 0; i < childList.Count; i++)
            {
                ShootForceResultScoreItem item = childList[i].GetComponent<ShootForceResultScoreItem>();
                var score = mShootForceScoreList[i];
                item.SetShootForceScore(score);
                string tBoard_dranetecId = string.Empty;//hideboard dranetecId
                GBPlayer tGBPlayer = GM.GJ.GetPlayer(i + 1);
                //Check DranetecId is exist
                if (tGBPlayer.PlayerEntiy.dranetecId == string.Empty)
                    continue;
                // Only players with a dranetecId get here; the total is written with the
                // fixed-point F format.
                GBResultEntity pObject = 
                    new GBResultEntity(0, tGBPlayer.PlayerEntiy.dranetecId, gameCode, GM.GJ.PlayerCount, 
                    scoreType, score.GetTotalScore().ToString("F"), "0", tBoard_dranetecId, "0", 
                    "0", "0", string.Empty, 0, 100);
                // Attaches the result to the player, then prepares and uploads it, once per player
                // in this loop.
                GM.GJ.GetPlayer(i + 1).PrepareRusult(pObject);
                GM.NM.GameNet.PrepareResult(tGBPlayer);
                GM.NM.GameNet.UploadResult();
            }

        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            // Cleared before the handlers run, so only this dart's outcome decides whether the key
            // becomes MISS@.
            tMissFlag = false;
            // On the first dart of a turn, snapshots all scores before this dart is scored, so a
            // reverse undoes the whole turn.
            if (gThrow == 1)
            {
                PreCache();
            }

            // Players in the bull challenge score only on bulls; the others score on numbered
            // areas.
            if (GetCurrentPlayerShootForceScore().IsBullChallenge)
            {
                BullChallengeHandler(round, gThrow, key);
                // 子彈挑戰的LED跑馬燈
                if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
                    CancelInvoke("PlayBullChallengeModeLEDAnimation");
                // Restarts the bull-challenge LED loop 1.5 seconds after the hit, replacing any
                // pending start.
                Invoke("PlayBullChallengeModeLEDAnimation", 1.5f);
                if (tMissFlag)
                {
                    key = "MISS@";
                }
            }
            else
            {
                NotBullChallengeHandler(round, gThrow, key);
                if (IsInvoking("ShowTarget"))
                    CancelInvoke("ShowTarget");
                Invoke("ShowTarget", 1.5f);
                if (tMissFlag)
                {
                    key = "MISS@";
                }
                // Sends the hit, or MISS@, to the LEDs for the current player; the bull branch
                // does not call TargetHit.
                GM.LEDController.TargetHit(key, "00007D", "00CC7D",
                    GM.GJ.CurrentPlayerIndex);
            }
            // Shows the dart in slot gThrow, as MISS@ when the handler rejected it.
            DartsBoard.Refresh(gThrow, key);
        }

        private void BullChallengeHandler(int round, int gThrow, string key)
        {
            // 紀錄子彈挑戰嘗試的次數
            GetCurrentPlayerShootForceScore().BullChallengeTryCount++;

            // Any area other than single or double bull is a miss: the streak goes back to 1,
            // while the try count above has already risen.
            DartsAreaNames areaName = GM.GJ.GetAreaName(key);
            // 判斷是否有射中子彈區，如果沒射中則連續射中次數歸零
            if (areaName != DartsAreaNames.Single_Bull && areaName != DartsAreaNames.Double_Bull)
            {
                GetCurrentPlayerShootForceScore().ConsecutiveCount = 1;
                Invalidate(round);
                Effect.ShowEffect("MISS@");
                tMissFlag = true;
                return;
            }

            Effect.ShowEffect(key);
            mShootForceAnimationPanelManager.PlayBullHitAnimation();

            // 外圈加10000分，內圈加110000分
            if (areaName == DartsAreaNames.Single_Bull)
            {
                // A single bull adds 10000 before the weighted score below; a double bull adds
                // 110000 and plays the outer animation, then the inner one 0.3 seconds later.
                GetCurrentPlayerShootForceScore().AddScore(round, 10000);
                mShootForceAnimationPanelManager.PlayOuterbullBonusAnimation();
            }
            if (areaName == DartsAreaNames.Double_Bull)
            {
                GetCurrentPlayerShootForceScore().AddScore(round, 110000);
                mShootForceAnimationPanelManager.PlayOuterbullBonusAnimation();
                Invoke("PlayInbullBonusAnimation", 0.3f);
            }

            // 連續射中加權
            var consecutiveBonus =
                ShootForceUtil.GetConsecutiveBonus(GetCurrentPlayerShootForceScore().ConsecutiveCount);
            // 擊中靶次數加權
            var shootBonus =
                ShootForceUtil.GetShootBonus(GetCurrentPlayerShootForceScore().ThrowCount);

            // 最後得分
            var hitScore = 100 * consecutiveBonus * shootBonus;

            // 加上得分
            GetCurrentPlayerShootForceScore().AddScore(round, hitScore);
            // Both bonuses were read before the increments below, so a bull uses the streak and
            // throw counts as they stood before it; both carry over from the normal phase.
            Log.i(consecutiveBonus + " * " + shootBonus + " * 100 = " + hitScore);

            // 連續擊中次數增加
            GetCurrentPlayerShootForceScore().ConsecutiveCount++;
            // ThrowCount keeps counting bull hits on top of normal-phase hits and sets the shoot
            // bonus for the next bull.
            GetCurrentPlayerShootForceScore().ThrowCount++;
            Invalidate(round);
        }

        private void PlayInbullBonusAnimation()
        {
            mShootForceAnimationPanelManager.PlayInbullBonusAnimation();
        }

        private void PlayCompleteTargetAnimation()
        {
            mShootForceAnimationPanelManager.PlayCompleteTargetAnimation();
        }

        private void NotBullChallengeHandler(int round, int gThrow, string key)
        {
            // 判斷是否有射中目標區域，如果沒射中則連續射中次數歸零
            if (!ShootForceUtil.IsNumberArea(key))
            {
                // A dart outside the numbered areas is a miss and resets the streak.
                GetCurrentPlayerShootForceScore().ConsecutiveCount = 1;
                Invalidate(round);
                Effect.ShowEffect("MISS@");
                tMissFlag = true;
                return;
            }

            int areaNumber = ShootForceUtil.GetAreaNumber(key);

            // 檢查對應的區塊是否打過
            if (GetCurrentPlayerShootForceScore().IsExistAreaNumber(areaNumber))
            {
                // An area this player already opened is treated as a miss as well, resetting the
                // streak without scoring.
                GetCurrentPlayerShootForceScore().ConsecutiveCount = 1;
                Invalidate(round);
                Effect.ShowEffect("MISS@");
                tMissFlag = true;
                return;
            }

            Effect.ShowEffect(key);

            // Recorded before the shoot bonus is read, so the first new area is scored with a list
            // count of 1.
            GetCurrentPlayerShootForceScore().AddAreaNumber(areaNumber);
            mShootForceAnimationPanelManager.PlayTargetHitAnimation();

            // Starts from the game judge's score for the key, then multiplies by the streak bonus
            // and by the shoot bonus.
            var hitScore = GM.GJ.GetScore(key);
            Log.i("hit score = " + hitScore);

            // 加上連續擊中的權重
            var consecutiveBonus =
                ShootForceUtil.GetConsecutiveBonus(GetCurrentPlayerShootForceScore().ConsecutiveCount);
            // The streak bonus uses the count before this hit; the count then rises for the next
            // dart.
            hitScore *= consecutiveBonus;
            Log.i("consecutiveBonus = " + consecutiveBonus);
            // 連續擊中次數增加
            GetCurrentPlayerShootForceScore().ConsecutiveCount++;


            // 加上擊中靶的權重
            var shootBonus =
                ShootForceUtil.GetShootBonus(GetCurrentPlayerShootForceScore().GetHitAreaNumberList().Count);
            // This bonus uses the number of opened areas, while the panel label reads ThrowCount.
            hitScore *= shootBonus;
            Log.i("shootBonus = " + shootBonus);

            // increase the count of the hitting target
            GetCurrentPlayerShootForceScore().ThrowCount++;

            Log.i("add score = " + hitScore);
            // 加上得分
            GetCurrentPlayerShootForceScore().AddScore(round, hitScore);

            // 記錄這一回合有沒有射到三倍的靶
            if (DartsUtil.IsTriple(key))
            {
                GetCurrentPlayerShootForceScore().HitTripleCount++;
            }

            // 連續擊中三顆三倍靶判斷
            if (gThrow == 3 && GetCurrentPlayerShootForceScore().HitTripleCount == 3)
            {
                // Three darts this turn were triples on new areas, since HitTripleCount resets on
                // player change and only scored hits raise it: add 3000.
                GetCurrentPlayerShootForceScore().AddScore(round, 3000);
                mShootForceAnimationPanelManager.PlayTripleBonusAnimation();
                GetCurrentPlayerShootForceScore().TripleBonusCount++;

                GM.LEDController.ThreeLineRainbowLoop();
            }

            // 完成全部靶，開始子彈挑戰
            if (GetCurrentPlayerShootForceScore().IsCompleteTarget())
            {
                // Twentieth area opened: add 9700 and switch this player to the bull challenge.
                GetCurrentPlayerShootForceScore().AddScore(round, 9700);
                GetCurrentPlayerShootForceScore().IsBullChallenge = true;

                // Trible Animation+Complete Target Animation
                //將Complete Target與Bull Challenge Animation的時間錯開
                if (mShootForceAnimationPanelManager.IsTripleAnimationPlaying())
                {
                    // Waits waitTime so the complete-target and bull challenge effects start after
                    // the triple bonus animation instead of over it.
                    Invoke("PlayCompleteTargetAnimation", waitTime);
                    Invoke("ChangeToBullChallengeMode", waitTime);
                }
                else
                {
                    mShootForceAnimationPanelManager.PlayCompleteTargetAnimation();
                    ChangeToBullChallengeMode();
                }

            }

            // Redraws once after all scoring steps for this dart.
            Invalidate(round);
        }
        private ShootForceScore GetCurrentPlayerShootForceScore()
        {
            // CurrentPlayerIndex is 1-based: player 2 reads list entry 1.
            int currentPlayerIndex = GM.GJ.CurrentPlayerIndex - 1;
            return mShootForceScoreList[currentPlayerIndex];
        }

        private void Invalidate(int round)
        {
            // The score board must be a ShootForceScoreBoard here; the cast throws otherwise.
            ShootForceScoreBoard sfScoreBoard = (ShootForceScoreBoard)ScoreBoard;
            sfScoreBoard.Refresh(round, GetCurrentPlayerShootForceScore());

            int totalScore = GetCurrentPlayerShootForceScore().GetTotalScore();
            // The player board shows the running total in the current player's slot.
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, totalScore.ToString());

            mShootForcePanelManager.Invalidate(GetCurrentPlayerShootForceScore());
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();

            Award.StopAward();

            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            PlayerChangeBoard.ShowUp(GM.GJ.CurrentPlayer);
            DartsBoard.Clean();

            // Triples are counted per turn, so the triple bonus needs three in one visit.
            GetCurrentPlayerShootForceScore().HitTripleCount = 0;

            // Resets the target panel to the incoming player's opened areas before redrawing.
            mShootForcePanelManager.OnPlayerChange(
                GetCurrentPlayerShootForceScore().GetHitAreaNumberList());

            Invalidate(GM.GJ.CurrentRound);

            // The mode follows each player's own score, so switching between a challenger and a
            // normal player toggles the board.
            if (GetCurrentPlayerShootForceScore().IsBullChallenge)
            {
                ChangeToBullChallengeMode();

                // 子彈挑戰的LED跑馬燈
                if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
                    CancelInvoke("PlayBullChallengeModeLEDAnimation");
                // ChangeToBullChallengeMode already started the LED loop; it is started again 3
                // seconds later.
                Invoke("PlayBullChallengeModeLEDAnimation", 3.0f);
            }
            else
            {
                ChangeToNormalMode();
                // 離開子彈挑戰模式後顯示已完成的靶
                if (IsInvoking("ShowTarget"))
                    CancelInvoke("ShowTarget");
                // Target LEDs are relit after 3 seconds, replacing any pending ShowTarget.
                Invoke("ShowTarget", 3.0f);
            }
        }

        private void ChangeToBullChallengeMode()
        {
            mShootForceAnimationPanelManager.PlayBullChallengeAnimation();
            mShootForcePanelManager.ChangeToBullChallengeMode();

            if (IsInvoking("PlayBullChallengeModeLEDAnimation"))
                CancelInvoke("PlayBullChallengeModeLEDAnimation");
            // Starts the LED loop at once, dropping any delayed start.
            PlayBullChallengeModeLEDAnimation();
        }

        private void ChangeToNormalMode()
        {
            mShootForceAnimationPanelManager.StopBullChallengeAnimation();
            mShootForcePanelManager.ChangeToNormalMode();
        }

        private void ShowTarget()
        {
            // Skipped once the game is over, so delayed calls do not relight targets.
            if (GM.GJ.IsOver)
                return;

            string ledString = string.Empty;
            List<int> activeList = mShootForcePanelManager.GetActiveList();
            // Builds 40 characters, two per target for 20 targets: with only the first target
            // active the string is 02 followed by 38 zeros.
            for (int i = 0; i < 20; i++)
            {
                string colorString = "00";
                if (activeList[i] == 1)
                    colorString = "02";

                ledString += colorString;
            }

            GM.LEDController.LightUpTarget(ledString);
        }

        private void PlayBullChallengeModeLEDAnimation()
        {
            GM.LEDController.EndlessBlue();
        }
    }
}
