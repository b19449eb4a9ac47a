/*
 * Drives the online match screen on top of the shared game GUI. Play waits until both sides have
 * signalled ready. A countdown ends the local player's turn automatically. It also times the
 * game-over animations and shows the virtual board during the rival's turn. The countdown is
 * started and stopped from board hits, player changes, the change-player object and the game
 * controller's connection callbacks, which all share mCountFlag, mCountStart and
 * mAutoChangePlayMethod. StartGame sets mCountFlag and the win animation clears it, so no turn is
 * forced after that.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game;
using LitJson;

using System.Collections;
using System.Collections.Generic;

namespace DRAVOVIA.Online.Game
{
    public class Online_GUIController : BaseGameGUIControllor
    {
        public UIPanel _Panel_Game;

        public UISprite _CountDown_sprite;
        public UILabel _Lab_Time;
        public Color _default_color;

        private GameObject mWinEffect;
        public GameObject _Pre_WinEffect;

        public Online_realtimestats _RealTimeStats;

        /// <summary>
        /// Selects the middle game-over timing in OnGameOver when no finishing award was found.
        /// </summary>
        public bool mCountAwardFlag { get; set; }

        public OnlineBoard _OnlineBoard;
        public bool _SwitchOnlineBoard = true;

        /// <summary>
        /// mCountFlag permits countdowns at all; mCountStart turns true once a running countdown
        /// has passed its initial delay, and while it is true new start requests are refused.
        /// </summary>
        private bool mCountFlag;
        private bool mCountStart;
        /// <summary>
        /// The long delay follows game start and player changes; the short one follows each dart
        /// hit.
        /// </summary>
        private float mAutoChangeTime_Long = 20f;
        private float mAutoChangeTime_Short = 15f;
        private System.Collections.IEnumerator mAutoChangePlayMethod;

        protected bool mRivalReady;

        #region Init

        public override void Init()
        {
            base.Init();
            GM.NM.OnlineNet.Reg_OnSyncOnlineDataCompletedCallback(OnSynOLDataCompleted_Callback, true);
        }

        protected virtual void OnSynOLDataCompleted_Callback(JsonData data)
        {
            Log.i("syncData");

            GM.NM.OnlineNet.SendMessageToRival("Online_Ready", "1");

        }
        #endregion

        #region Count
        /// <summary>
        /// Waits delay seconds, then counts coolTime seconds, and ends the turn only if the player
        /// whose dranetecId was captured at start is still current and mCountFlag is still set.
        /// With coolTime 15 the label reads 14, 13 and so on; after the tenth second it reads 5 and
        /// turns red with the "5" sprite. With showTip false it waits silently.
        /// </summary>
        private IEnumerator CountToAutoChangePlayer(float delay, string counterId, int coolTime = 15, bool showTip = true)
        {
            yield return new WaitForSeconds(delay);

            int tCount = coolTime;
            int tTime = coolTime;
            if (mCountFlag && showTip)
            {
                _CountDown_sprite.gameObject.SetActive(true);
                _CountDown_sprite.spriteName = "15";
                _Lab_Time.text = tTime.ToString();
                _Lab_Time.color = _default_color;

            }
            mCountStart = true;

            if (showTip)
            {
                for (int i = 1; i <= tCount; i++)
                {
                    yield return new WaitForSeconds(1f);
                    tTime = tCount - i;
                    _Lab_Time.text = tTime.ToString();
                    if (tTime <= 5)
                    {
                        _CountDown_sprite.spriteName = "5";
                        _Lab_Time.color = Color.red;
                    }
                }
            }
            else
            {
                yield return new WaitForSeconds(coolTime);
            }

            if (GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId.Equals(counterId))
            {
                if (mCountFlag)
                {
                    GM.GJ.ChangePlayer();
                }

                Log.i("Auto ChangePlayer");
            }
        }

        /// <summary>
        /// Refused when it is not our turn, no game is running, countdowns are disabled or a
        /// countdown is already past its delay; a countdown still in its delay phase is replaced,
        /// which restarts the wait.
        /// </summary>
        public void StartCountToAutoChangePlayer(float delay = 20f, int coolTime = 15, bool showTip = true)
        {
            if (!GM.GJ.IsMyTurn || !GM.GJ.IsGaming || !mCountFlag || mCountStart)
            {
                return;
            }
            StopCountToAutoChangePlayer();
            Log.i("start time count");
            // The current player's dranetecId is captured now, so the countdown can later tell whether
            // the turn moved on.
            mAutoChangePlayMethod = this.CountToAutoChangePlayer(delay, GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId, coolTime, showTip);
            this.StartCoroutine(mAutoChangePlayMethod);
        }

        public void StopCountToAutoChangePlayer()
        {
            if (mAutoChangePlayMethod != null)
            {
                StopCoroutine(mAutoChangePlayMethod);
                mAutoChangePlayMethod = null;
            }
            mCountStart = false;
            _CountDown_sprite.gameObject.SetActive(false);
            Log.i("stop time count");
        }

        public virtual void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            if (key.Equals("BTN@"))
            {
                return;
            }

            // Each counted hit restarts a pending wait with the short delay; a countdown that is
            // already counting is not replaced, so the visible seconds keep running.
            StartCountToAutoChangePlayer(mAutoChangeTime_Short, 15, true);

            ShowTargetArea(key);
        }

        #endregion

        public override void ShowCenterScore(int score)
        {
            if (_Disable_Center_Score) { return; }
            if (GM.GJ.IsMyTurn)
            {
                CerScore.ShowUp(score, 1f);
            }
            else
            {
                CerScore.ShowUp(score, 0.45f);
            }

        }

        public override void ShowChangePlayerObjec(float time)
        {
            // The countdown is dropped first, which clears mCountStart so the start calls below
            // are not refused.
            StopCountToAutoChangePlayer();

            if (GM.GJ.IsMyTurn)
            {
                base.ShowChangePlayerObjec(time);

                if (!GM.GJ.IsOver)
                {
                    // With no delay, the turn is ended silently after 11 seconds while an award
                    // animation plays, otherwise after 5.
                    if (this.Award.IsPlaying())
                    {
                        StartCountToAutoChangePlayer(0f, 11, false);
                    }
                    else
                    {
                        StartCountToAutoChangePlayer(0f, 5, false);
                    }
                }
            }
        }

        #region Mono

        void OnDestroy()
        {
            // Cancelling invokes and coroutines keeps pending ReadyGame, StartGame or result
            // timers from firing after destruction.
            base.CancelInvoke();
            base.StopAllCoroutines();
        }
        #endregion


        #region Set UI View

        public override void OnGameStart()
        {
            base.OnGameStart();

            _CountDown_sprite.gameObject.SetActive(false);

            // Play stays paused with the game panel hidden until StartGame runs, either at once
            // for a resumed game or after the rival's ready message.
            GM.GJ.PauseGame();

            GM.GJ.IsOver = false;

            mRivalReady = false;

            NGUITools.SetActive(_Panel_Game.gameObject, false);

            if (PlayerPrefsX.GetBool("Online_Resume", false))
            {
                Log.i("It's game restored, pass the match up & game on!");
                mRivalReady = true;

                if (GM.NM.OnlineNet.IsCameraOpened || GM.NM.OnlineNet.Rival.IsCameraOpened )
                {
                    GM.NM.OnlineVideoNet.Init();
                }
                StartGame();
            }
            else
            {
                // Runs once and unregisters itself. If our ReadyGame timer is still pending, it is
                // cancelled and our ready message is sent now, so the rival also gets one.
                GM.NM.OnlineNet.Reg_OnlineReady(delegate (JsonData data)
                {
                    GM.NM.OnlineNet.UnReg_OnlineReady(null);

                    if (IsInvoking("DelayStartGame"))
                    {
                        CancelInvoke("DelayStartGame");
                    }

                    if (IsInvoking("ReadyGame"))
                    {
                        CancelInvoke("ReadyGame");
                        GM.NM.OnlineNet.SendMessageToRival("Online_Ready", "1");
                    }
                    mRivalReady = true;
                    StartGame();
                }, false);

                GM.PM.GetPage<Panel_Online_MatchUp>().Open();
            }
        }


        public void GameOn()
        {
            GM.PM.GetPage<Panel_Online_GameOn>().Open();
            // After 8 seconds ReadyGame sends our ready message; StartGame follows 10 seconds
            // later unless the rival's ready arrives first.
            Invoke("ReadyGame", 8f);
        }

        protected virtual void ReadyGame()
        {
            GM.NM.OnlineNet.SendMessageToRival("Online_Ready", "1");
            // This timed StartGame is a fallback that starts play even if no ready message comes
            // from the rival.
            Invoke("StartGame", 10f);
        }

        private void DelayStartGame()
        {
        }

        protected virtual void StartGame()
        {
            // Either the rival's ready or the fallback timer may arrive first; cancelling the
            // pending call stops the timed start from running a second time.
            if (IsInvoking("StartGame"))
            {
                CancelInvoke("StartGame");
            }

            mRivalReady = true;

            GM.GJ.ResumeGame();
            mCountFlag = true;
            mCountStart = false;

            GM.PM.GetPage<Panel_Online_GameOn>().Close();
            NGUITools.SetActive(_Panel_Game.gameObject, true);
            ShowVirtualBoard();

            GM.PM.GetPage<Panel_Online_Video>().RePositionSelfPortrait();

            StartCountToAutoChangePlayer(mAutoChangeTime_Long, 15, true);

            // A resumed game requests the room data only now that the game UI is active.
            if (PlayerPrefsX.GetBool("Online_Resume", false))
            {
                Log.i("all ui is ready, syn the game data now");
                GM.NM.OnlineNet.GetRoomData();
                GM.PM.OpenPage<Panel_OnlineTip_RivalRestore>();
            }
        }

        #endregion

        #region Button Evnet

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();

            // Stopping first clears mCountStart so a fresh long-delay countdown can start for the
            // new turn; it still only runs when that turn is ours.
            StopCountToAutoChangePlayer();
            StartCountToAutoChangePlayer(mAutoChangeTime_Long, 15, true);

            ShowVirtualBoard();

            // While the game runs, the rest is skipped; after game over, the countdown just
            // started is stopped again and the boards are reset to the current player.
            if (!GM.GJ.IsOver)
            {
                return;
            }
            StopCountToAutoChangePlayer();

            DartsBoard.Clean();
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();

            StopCountToAutoChangePlayer();
            HideChangePlayerObject();
            bool Isfinish = false;
            // Isfinish comes from checking the award for the current player's keys in the current
            // round and selects the longest timing.
            this.Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out Isfinish);
            if (Isfinish)
            {

                // Each branch keeps 3 seconds between the win and finish animations and 7 between
                // finish and result, shifted by 7, 3 or 0 seconds.
                Invoke("ShowWinAnimation", 7f);
                Invoke("ShowFinishAnimation", 10f);
                Invoke("ShowResult", 17f);
            }
            else if (mCountAwardFlag)
            {
                Invoke("ShowWinAnimation", 3f);
                Invoke("ShowFinishAnimation", 6f);
                Invoke("ShowResult", 13f);
            }
            else
            {
                Invoke("ShowWinAnimation", 0f);
                Invoke("ShowFinishAnimation", 3f);
                Invoke("ShowResult", 10f);
            }
        }

        public override void HideAnimation()
        {
            Log.i("ignore hide animation");
        }
        #endregion

        public void ShowWinAnimation()
        {
            GM.Sound.PlaySE(SE.Channel.Winner, true);
            // Clearing mCountFlag stops any pending countdown from ending a turn and refuses new
            // ones.
            mCountFlag = false;

            string name = string.Empty;
            // Looks up the winner's name among players 1 and 2. If the winner's dranetecId matches
            // neither player, the name stays empty.
            for (int i = 1; i <= 2; i++)
            {
                if (GM.NM.OnlineNet.Winner.Equals(GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId))
                {
                    name = GM.GJ.GetPlayer(i).PlayerEntiy.nickname;
                    break;
                }
            }

            mWinEffect = NGUITools.AddChild(this.gameObject, _Pre_WinEffect, new Vector2(-276, -65));
            mWinEffect.GetComponent<Panel_Onlin_WinEffect>().SetName(name);
        }

        #region Virtual Board

        public void ShowVirtualBoard()
        {
            // With the board turned off in preferences it is hidden outright; otherwise highlights
            // are cleared, and when _SwitchOnlineBoard is set the board shows only during the
            // rival's turn.
            if (!PrefsUtil.IsBoardOpened)
            {
                _OnlineBoard.gameObject.SetActive(false);
                return;
            }

            _OnlineBoard.HideAllChild();
            if (!_SwitchOnlineBoard)
            {
                return;
            }
            if (GM.GJ.IsMyTurn)
            {
                _OnlineBoard.gameObject.SetActive(false);
            }
            else
            {
                _OnlineBoard.gameObject.SetActive(true);
            }
        }

        public void ShowTargetArea(string key)
        {
            // The judge maps the key to a board area; the board itself ignores the Out and Miss
            // areas.
            if (PrefsUtil.IsBoardOpened)
            {
                _OnlineBoard.ShowTragetArea(GM.GJ.GetAreaName(key));
            }
        }

        #endregion
    }
}
