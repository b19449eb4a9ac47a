/*
 * Drives the Spider game's screen from the game-flow callbacks, reading all game state from the
 * SpiderGameController on the game-controller object. Each callback refreshes the fire list of
 * destroyed spiders, the centre score, the bonus labels and the boards. Miss, clear and combo
 * animations are spawned under three spawn points and removed on restart, round reversal, player
 * change and result. OnGameOver schedules the complete, finish and result steps by name with
 * Invoke, and HideAnimation (a bull press after the game ends) shortens or reschedules that
 * sequence. CalculateRank writes the ranks before the base result screen is shown.
 */
using TeldaDor;
using static TeldaDor.GM;
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game.Spider;
using System.Text;

namespace DRAVOVIA.Game.UI.Spider
{
    public class SpiderGUIController : BaseGameGUIControllor
    {
        public Animator		_WebAnimation;
        public SpiderList   _SpiderList;
        public GameObject[] _BonusLabel;
        public GameObject[] _AnimationSpawn;
        public GameObject   _MissAnimation;
        public GameObject   _ClearAnimation;
        public GameObject   _ClearComboAnimation;
        private GameObject  mMissAnimation;
        private GameObject  mClearAnimation;
        private GameObject  mClearComboAnimation;

        public GameObject _CompleteAnimation;
        public GameObject _AnimationPosition;
        private GameObject mCompleteAnimation;
        /// <summary>
        /// Looked up with GetComponent on every access; the reference is not cached.
        /// </summary>
        private SpiderGameController SpiderGtl
        {
            get
            {
                return GJ.GameCtl.GetComponent<SpiderGameController>();
            }
        }
        /// <summary>
        /// Prevents a second miss animation from spawning until StopMissAnimation clears it.
        /// </summary>
        private bool mPlayMiss;
        public UILabel[] _Lab_Settings;

        public override void OnGameStart()
        {
            SetSettingLabel();
            base.OnGameStart();
            StopMissAnimation();
            StopClearAnimation();
            StopClearComboAnimation();
            SetBonusLabel();
            LoadAnimationPrefab();
            // Start and restart read the destroy count at index 1; later callbacks pass
            // GJ.CurrentPlayerIndex.
            _SpiderList.SetSpiderList(SpiderGtl.GetDestroyCount(1));
            ShowCenterScore(SpiderGtl.GetTargetScore());
            StartBGM();
        }
        public override void OnGameRestart()
        {
            base.OnGameRestart();
            StopMissAnimation();
            StopClearAnimation();
            StopClearComboAnimation();
            _SpiderList.SetSpiderList(SpiderGtl.GetDestroyCount(1));
            ShowCenterScore(SpiderGtl.GetTargetScore());
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            SetBonusLabel();
            LoadAnimationPrefab();
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            StartBGM();
        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            // A negative remaining score leaves the centre untouched. After a miss, zero is not
            // shown either, so the centre keeps its previous value; for example, a miss that
            // leaves 0 remaining does not change the display.
            if (SpiderGtl.GetRemainScore() >= 0)
            {
                if (!SpiderGtl.MissFlag)
                {
                    ShowCenterScore(SpiderGtl.GetRemainScore());
                }
                else
                {
                    if(SpiderGtl.GetRemainScore() > 0)
                    {
                        ShowCenterScore(SpiderGtl.GetRemainScore());
                    }
                }
            }

            // The score is read before the boards refresh, and the base handler runs last.
            int score = SpiderGtl.GetPlayerScore(GJ.CurrentPlayerIndex);
            SetBonusLabel();
            ScoreBoard.Refresh(round, GJ.CurrentPlayer);
            DartsBoard.Refresh(gThrow, key);
            PlayerBoard.Refresh(GJ.CurrentPlayerIndex, score.ToString());

            base.OnBoardHit(round, gThrow, key);
        }
        public override void OnTurnFinish()
        {
            // A cleared turn shows the change-player object with no delay and plays either the
            // combo or the plain clear animation. Any other turn uses the default delay of
            // ShowChangePlayerObjec.
            if (SpiderGtl.ClearFlag)
            {
                Sound.PlaySE(SE.Channel.Spider_Extermination);
                ShowChangePlayerObjec(0.0f);
                if (SpiderGtl.ClearComboFlag)
                {
                    PlayClearComboAnimation();
                }
                else
                {
                    PlayClearAnimation();
                }
            }
            else
            {
                ShowChangePlayerObjec();
            }

            // Checked separately from the clear flag, so the miss animation plays whenever
            // MissFlag is set, even on a cleared turn.
            if (SpiderGtl.MissFlag)
            {
                PlayMissAnimation();
            }

            ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);
            _SpiderList.SetSpiderList(SpiderGtl.GetDestroyCount(GJ.CurrentPlayerIndex));
            // When the game is over, the change-player object shown above is hidden again.
            if (GJ.IsOver)
            {
                HideChangePlayerObject();
            }
        }

        public override void OnRoundReverse(List<string> keys)
        {
            // A reversed round removes any animation still on screen and shows the target score
            // again, as at a turn start.
            base.OnRoundReverse(keys);
            StopMissAnimation();
            StopClearAnimation();
            StopClearComboAnimation();
            _SpiderList.SetSpiderList(SpiderGtl.GetDestroyCount(GJ.CurrentPlayerIndex));
            ShowCenterScore(SpiderGtl.GetTargetScore());
            SetBonusLabel();
            int score = SpiderGtl.GetPlayerScore(GJ.CurrentPlayerIndex);
            DartsBoard.Clean();
            ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);
            PlayerBoard.Refresh(GJ.CurrentPlayerIndex, score.ToString());
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            StopMissAnimation();
            StopClearAnimation();
            StopClearComboAnimation();
            _SpiderList.SetSpiderList(SpiderGtl.GetDestroyCount(GJ.CurrentPlayerIndex));
            ShowCenterScore(SpiderGtl.GetTargetScore());
            SetBonusLabel();
            DartsBoard.Clean();
            ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);
            PlayerBoard.ActivePlayer(GJ.CurrentPlayerIndex);
            PlayerChangeBoard.ShowUp(GJ.CurrentPlayer);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(GJ.CurrentRound, GJ.FinalRound);
            ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            StopBGM();
            HideChangePlayerObject();
            bool finishFlag = false;
            // The judge can end the game twice (the controller's end check, then the last dart), so
            // the sequence is scheduled once: a finished game clears its end flag, any other waits
            // for the result already pending.
            if (SpiderGtl.mGameEndFlag)
            {
                finishFlag = true;
            }
            else if (IsInvoking("ShowResult"))
            {
                return;
            }
            SpiderGtl.mGameEndFlag = false;
            HideFinishAnimation();
            // Eight monsters killed: the complete animation first; the rounds ran out: finish and result.
            if (finishFlag)
            {
                Invoke("ShowCompleteAnimation", 3.0f);
                Invoke("ShowFinishAnimation", 7.0f);
                Invoke("ShowResult", 14.0f);
            }
            else
            {
                Invoke("ShowFinishAnimation", 3.0f);
                Invoke("ShowResult", 10.0f);
            }
        }

        public override void ShowResult()
        {
            // A scheduled call that fires while the game is not over does nothing.
            if (!GJ.IsOver)
            {
                return;
            }

            Sound.PlaySE(SE.Channel.GAME_FINISH);
            StopMissAnimation();
            StopClearAnimation();
            StopClearComboAnimation();
            // The ranks are written into each player's GBResult before base.ShowResult runs.
            CalculateRank();
            base.ShowResult();
            _SpiderList.Clear();
            SpiderGtl.Delete3Dobject();
        }

        /// <summary>
        /// Every player starts at rank 1, and for each pair where player i's Spider score beats
        /// player j's, player j's rank goes up by one. A rank is therefore 1 plus the number of
        /// higher scorers, and ties share a rank: scores 50, 80, 80 give ranks 3, 1, 1. GJ players
        /// are 1-based and Spider players 0-based, so j + 1 and j refer to the same player.
        /// </summary>
        public void CalculateRank()
        {
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }

            if (GJ.PlayerCount == 1)
            {
                // A solo player gets rank 0, and the result row hides the crown for one player.
                GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                SpiderGBPlayer targetPlayer = SpiderGtl.GetSpiderGBplayer(i);
                for (int j = 0; j < GJ.PlayerCount; j++)
                {
                    GBPlayer compPlayer = GJ.GetPlayer(j + 1);
                    SpiderGBPlayer sPlayer = SpiderGtl.GetSpiderGBplayer(j);
                    if (targetPlayer.Score > sPlayer.Score)
                    {
                        compPlayer.GBResult.Rank++;
                    }
                }
            }
        }

        public void SetSettingLabel()
        {
            // Adds one line for each enabled option, and the text is empty when none is set. Both
            // labels get the same text, size and width, but only label 0 is moved.
            StringBuilder sb = new StringBuilder();
            int width = 0;
            if (SpiderGtl.SBULL) { sb.Append("SEPARATE BULL\n"); width++; }
            if (SpiderGtl.DOut) { sb.Append("DOUBLE OUT\n"); width++; }
            if (SpiderGtl.MOut) { sb.Append("MASTER OUT\n"); width++; }
            string text = sb.ToString();
            _Lab_Settings[0].width = 162;
            _Lab_Settings[1].width = 162;
            _Lab_Settings[0].gameObject.transform.localPosition = new Vector3(400, 316f, 0f);
            _Lab_Settings[0].fontSize = 16;
            _Lab_Settings[1].fontSize = 16;
            _Lab_Settings[0].text = _Lab_Settings[1].text = text;
        }

        public void SetBonusLabel()
        {
            // Both labels are hidden first so each call matches the current flags: index 0 is for
            // triple out and index 1 for double out.
            _BonusLabel[0].SetActive(false);
            _BonusLabel[1].SetActive(false);

            if (SpiderGtl.TripleOut)
            {
                _BonusLabel[0].SetActive(true);
            }
            if (SpiderGtl.DoubleOut)
            {
                _BonusLabel[1].SetActive(true);
            }
        }

        public void ChangeScoreAnimation()
        {
            // Restarts the web animation from time 0 on layer 0, even if it is already playing.
            _WebAnimation.Play("ArrangeAreaWebAnimation", 0, 0f);
        }

        /// <summary>
        /// ゲーム終了後にブルをクリックした時に呼ばれる
        /// </summary>
        public override void HideAnimation()
        {
            // Does nothing before the game is over. While the complete animation exists, the
            // pending steps are dropped and the finish animation plays at once, with the result 7
            // s later. Otherwise the finish animation is skipped, and a pending result is shown
            // immediately.
            if (!GJ.IsOver)
            {
                return;
            }
            // Once Destroy has run, Unity's null check treats the reference as null, so a second
            // bull press takes the else branch.
            if (mCompleteAnimation && mCompleteAnimation != null)
            {
                HideCompleteAnimation();
                CancelInvoke("ShowFinishAnimation");
                CancelInvoke("ShowResult");
                Invoke("ShowFinishAnimation", 0.0f);
                Invoke("ShowResult", 7.0f);
            }
            else
            {
                if (IsInvoking("ShowFinishAnimation"))
                {
                    CancelInvoke("ShowFinishAnimation");
                }
                HideFinishAnimation();

                if (IsInvoking("ShowResult"))
                {
                    CancelInvoke("ShowResult");
                    ShowResult();
                }
            }
        }

        #region completeAnimation
        // ゲームクリア時のアニメーション
        public void ShowCompleteAnimation()
        {
            Sound.PlaySE(SE.Channel.Spider_GameClear);
            // The instance is kept so HideCompleteAnimation and HideAnimation can find and destroy
            // it.
            mCompleteAnimation = NGUITools.AddChild(_AnimationPosition, _CompleteAnimation);
            LEDController.OneLineRainbowLoop();
        }
        public void HideCompleteAnimation()
        {
            if (mCompleteAnimation && mCompleteAnimation != null)
            {
                Sound.StopSE(SE.Channel.Spider_GameClear);
                Destroy(mCompleteAnimation);
            }
        }
        #endregion
        #region SpiderAnimation
        public void LoadAnimationPrefab()
        {
            // The Play methods use these private copies of the inspector prefabs, so this must run
            // before any animation plays; start and restart call it.
            mMissAnimation      = _MissAnimation;
            mClearAnimation     = _ClearAnimation;
            mClearComboAnimation = _ClearComboAnimation;
        }
        // ミスアニメーション
        public void PlayMissAnimation()
        {
            if (mPlayMiss) return;
            mPlayMiss = true;
            Sound.PlaySE(SE.Channel.Spider_MissShot);
            // Spawn point 0 holds the miss animation, 1 the clear and 2 the combo; each Stop
            // method destroys every child of its own point.
            NGUITools.AddChild(_AnimationSpawn[0], mMissAnimation);
            LEDController.SpiderBust();
        }
        public void StopMissAnimation()
        {
            mPlayMiss = false;
            foreach (Transform n in _AnimationSpawn[0].transform)
            {
                Destroy(n.gameObject);
            }
        }
        // クリアアニメーション
        public void PlayClearAnimation()
        {
            NGUITools.AddChild(_AnimationSpawn[1], mClearAnimation);
            LEDController.ArrangeSuccess();
        }
        public void StopClearAnimation()
        {
            foreach (Transform n in _AnimationSpawn[1].transform)
            {
                Destroy(n.gameObject);
            }
        }
        // コンボ時のクリアアニメーション
        public void PlayClearComboAnimation()
        {
            NGUITools.AddChild(_AnimationSpawn[2], mClearComboAnimation);
            LEDController.ArrangeSuccess();
        }
        public void StopClearComboAnimation()
        {
            foreach (Transform n in _AnimationSpawn[2].transform)
            {
                Destroy(n.gameObject);
            }
        }

        #endregion
        #region Sound
        private void StartBGM()
        {
            Sound.PlayBGM(BGM.Channel.Spider);
        }
        private void StopBGM()
        {
            Sound.StopBGM();
        }
        #endregion
    }
}
