/*
 * Drives the on-screen Half It game during online play by reacting to game events: a board hit,
 * the end of a turn, a player change, a round change or reverse, and game over. Each handler reads
 * scores from HalfItOnlineGameController and pushes them to the player board, the centre score and
 * the Half It scoreboard. A skull overlay appears when a skull flag or record is set. The target
 * LEDs light after a delay through ShowTarget, which reads LEDmark as last set by SetHalfItTarget.
 * mPlayerIndex and mRoundIndex carry the outgoing player and round across a player change, and
 * Show_SkullFLG stops the skull from showing twice in one turn.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DRAVOVIA;
using DRAVOVIA.Game;
using DRAVOVIA.Game.HalfIt;
using TeldaDor;
using DRAVOVIA.Game.UI.HalfIt;

namespace DRAVOVIA.Online.Game.HalfIt
{
    /// <summary>
    /// ハーフイットゲームで、ゲーム画面ですべてのGUIを処理します。
    /// </summary>
    public class HalfItOnlineGUIController : Online_GUIController
    {

        #region - Fields -

        /// <summary>
        /// Cached by _HalfItGtl the first time it is used.
        /// </summary>
        private HalfItOnlineGameController mHalfItGtl;
        private HalfItOnlineGameController _HalfItGtl
        {
            get
            {
                // GetComponent runs only while the cache is null, so later accesses reuse the
                // first result.
                if (mHalfItGtl == null)
                {
                    mHalfItGtl = TeldaDor.GM.GJ.GameCtl.GetComponent<HalfItOnlineGameController>();
                }
                return mHalfItGtl;
            }
        }

        private Panel_HalfItOnline_ScoreBoard mHalfItScoreBoard;
        private Panel_HalfItOnline_ScoreBoard _HalfItScoreBoard
        {
            get
            {
                if (mHalfItScoreBoard == null)
                {
                    // Found on the inherited ScoreBoard object the first time it is needed.
                    mHalfItScoreBoard = ScoreBoard.GetComponent<Panel_HalfItOnline_ScoreBoard>();
                }
                return mHalfItScoreBoard;
            }
        }

        public UITexture _Skull;
        public UILabel _ThrowAtLabel;
        public HalfIt_Target _HalfIt_Target;


        /// <summary>
        /// These hold the player and round whose turn last began. OnPlayerChange reads them for the
        /// outgoing player before it replaces them.
        /// </summary>
        private int mPlayerIndex = 0;
        private int mRoundIndex = 0;
        private int playerRound = 0;
        /// <summary>
        /// Set when OnTurnFinish shows the skull, so that OnPlayerChange and OnGameOver do not show
        /// it a second time.
        /// </summary>
        private bool Show_SkullFLG = false;
        /// <summary>
        /// Indexed by CurrentRound - 1, so round 1 selects Fifteen and round 9 selects Bull. The
        /// strings must match the cases in SetHalfItTarget.
        /// </summary>
        private string[] Target_tbl = { "Fifteen", "Sixteen", "Double", "Seventeen", "Eighteen", "Triple", "Nineteen", "Twenty", "Bull" };
        /// <summary>
        /// Written by SetHalfItTarget and sent to the LEDs by ShowTarget.
        /// </summary>
        private string LEDmark;

        #endregion

        #region - Initialize -

        public void InitShow()
        {
            _HalfIt_Target.HideAllChild();
            // Shows the target for the current round before the first throw.
            SetHalfItTarget(Target_tbl[TeldaDor.GM.GJ.CurrentRound - 1]);

            // Both indexes are 1-based, which matches the mRoundIndex - 1 lookup in
            // OnPlayerChange.
            mPlayerIndex = 1;
            mRoundIndex = 1;
        }

        #endregion

        #region - Override 創建/ 釋放 -
        public override void OnGameStart()
        {
            base.OnGameStart();

            // Hides the skull overlay when the game starts.
            Skull_texture(false);
        }
        protected override void StartGame()
        {
            base.StartGame();

            _GameTitle.text = "HALF IT";

            //隱藏後重置
            ShowCenterScore(_HalfItGtl.GetPlayerScore(1));
            PlayerBoard.Reset();
            InitShow();
            // The target LEDs light 1.5 s after the start. ShowTarget is invoked by name, so
            // renaming it breaks every Invoke and CancelInvoke call.
            Invoke("ShowTarget", 1.5f);
        }

        public override void OnBoardHitByOnline(int round, int gThrow, string key)
        {

            base.OnBoardHitByOnline(round, gThrow, key);

            int PlayerScore = _HalfItGtl.GetPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex);
            // Refreshes every player's board entry, not only the thrower's.
            foreach (var _players in TeldaDor.GM.GJ.PlayersList)
            {
                int Score = _HalfItGtl.GetPlayerScore(TeldaDor.GM.GJ.GetPlayerIndex(_players));
                PlayerBoard.Refresh(TeldaDor.GM.GJ.GetPlayerIndex(_players), Score.ToString());
            }

            // The darts board gets the raw key. From the next line on, key holds the value
            // returned by GetHitArea_HalfIt, and the LEDs, the scoreboard and the effect all
            // receive that value.
            DartsBoard.Refresh(gThrow, key);
            key = _HalfItGtl.GetHitArea_HalfIt(round, gThrow);

            ScoreBoard.Refresh(round, TeldaDor.GM.GJ.CurrentPlayer);
            //LED 
            TeldaDor.GM.LEDController.TargetHit(key, PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"), PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"), TeldaDor.GM.GJ.CurrentPlayerIndex);
            // The "MISS@" check in RefreshScore compares against this replaced key.
            _HalfItScoreBoard.RefreshScore(round, _HalfItGtl.GetHalfItGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), key);
            ShowCenterScore(PlayerScore);
            Effect.ShowEffect(key);

            // After throws 1 and 2, the target LEDs are relit 1.5 s later. Cancelling first leaves
            // only one pending call. After the third throw nothing is scheduled here.
            if (gThrow < 3)
            {
                if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");
                Invoke("ShowTarget", 1.5f);
            }
        }

        public override void OnTurnFinish()
        {
            // halfItGBplayer is 0-based, which is why the index is CurrentPlayerIndex - 1.
            Log.i("ラウンド数" + TeldaDor.GM.GJ.CurrentRound + "スコア" + _HalfItGtl.halfItGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].GetRoundScore(TeldaDor.GM.GJ.CurrentRound));
            ShowCenterScore(_HalfItGtl.GetPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex));
            PlayerBoard.Refresh(mPlayerIndex, _HalfItGtl.GetPlayerScore(mPlayerIndex).ToString());
            _HalfItScoreBoard.RefreshScore(TeldaDor.GM.GJ.CurrentRound, _HalfItGtl.GetHalfItGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            // Show_SkullFLG records that the skull has already appeared for this turn.
            if (_HalfItGtl.skullFlag)
            {
                ShowSkull();
                Show_SkullFLG = true;

            }
            // The base call comes last, after this turn's scores are drawn.
            base.OnTurnFinish();
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            Log.i("プレイヤースコアーフラグ：" + _HalfItGtl.GetSkullRecord(mPlayerIndex, mRoundIndex - 1) + "スローカウント：" + _HalfItGtl.mThrowCount);
            // Shows the outgoing player's skull only if OnTurnFinish has not already shown it. The
            // record is looked up with the old mPlayerIndex and with mRoundIndex - 1.
            if (_HalfItGtl.skullFlag && !Show_SkullFLG && _HalfItGtl.GetSkullRecord(mPlayerIndex, mRoundIndex - 1))
            {
                ShowSkull();
            }
            // Cleared for the next turn.
            Show_SkullFLG = false;

            // mPlayerIndex still points to the outgoing player here and is updated on the next
            // line, so both the old and the new player's entries are refreshed.
            PlayerBoard.Refresh(mPlayerIndex, _HalfItGtl.GetPlayerScore(mPlayerIndex).ToString());
            mPlayerIndex = TeldaDor.GM.GJ.CurrentPlayerIndex;
            mRoundIndex = TeldaDor.GM.GJ.CurrentRound;
            // Captured for the player change board that is shown further down.
            GBPlayer currentPlayer = TeldaDor.GM.GJ.CurrentPlayer;
            SetHalfItTarget(Target_tbl[TeldaDor.GM.GJ.CurrentRound - 1]);
            PlayerBoard.ActivePlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
            PlayerBoard.Refresh(mPlayerIndex, _HalfItGtl.GetPlayerScore(mPlayerIndex).ToString());

            DartsBoard.Clean();

            _HalfItScoreBoard.RefreshScore(TeldaDor.GM.GJ.CurrentRound, _HalfItGtl.GetHalfItGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            ShowCenterScore(_HalfItGtl.GetPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex));

            PlayerChangeBoard.ShowUp(currentPlayer);

            //更換玩家後才顯示亮燈
            if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");
            // Cancelling and then rescheduling leaves a single LED call 3 s after the change.
            Invoke("ShowTarget", 3f);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();

            DartsBoard.Clean();

            // Uses the base ScoreBoard.Refresh, not RefreshScore.
            ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);
        }

        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            // The reversed score for the current round is shown on both the player board and the
            // centre score. mPlayerIndex - 1 turns the player number into the 0-based list index.
            int _RoundScore = _HalfItGtl.halfItGBplayer[mPlayerIndex - 1].GetReverseScore(TeldaDor.GM.GJ.CurrentRound);
            Award.ReverseAward(TeldaDor.GM.GJ.CurrentPlayer, TeldaDor.GM.GJ.CurrentRound);

            DartsBoard.Clean();

            _HalfItScoreBoard.RefreshScore(TeldaDor.GM.GJ.CurrentRound, _HalfItGtl.GetHalfItGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, _RoundScore.ToString());

            ShowCenterScore(_RoundScore);
        }


        public override void OnGameOver()
        {

            HideChangePlayerObject();

            bool IsFinalAward = false;

            // Uses mPlayerIndex, which is the player whose turn last began.
            _HalfItScoreBoard.RefreshScore(TeldaDor.GM.GJ.CurrentRound, _HalfItGtl.GetHalfItGBPlayer(mPlayerIndex), string.Empty);

            //增加一個判斷：第四段最後一投為reverse時
            //若第四段為Reverse Skull，畫面有顯示SKULL，則不再顯示一次
            if (TeldaDor.GM.GJ.CurrentThrow < 3 && _HalfItGtl.GetSkullRecord(mPlayerIndex, mRoundIndex - 1) && !Show_SkullFLG)
            {
                ShowSkull();
                ShowCenterScore(_HalfItGtl.GetPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex));
                PlayerBoard.Refresh(mPlayerIndex, _HalfItGtl.GetPlayerScore(mPlayerIndex).ToString());
            }
            if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");

            // CheckAward sets IsFinalAward from the current player's keys for the current round.
            Award.CheckAward(_HalfItGtl.GetHalfItGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex).GetKeys(TeldaDor.GM.GJ.CurrentRound), out IsFinalAward);

            // A final award pushes every step back by 7 s: win at 7 s, finish at 10 s and result
            // at 17 s, against 0, 3 and 10 s otherwise. The 3 s and 7 s gaps between steps stay
            // the same.
            if (IsFinalAward)
            {
                Invoke("ShowWinAnimation", 7f);
                Invoke("ShowFinishAnimation", 10);
                Invoke("ShowResult", 17f);
            }
            else
            {
                Invoke("ShowWinAnimation", 0f);
                Invoke("ShowFinishAnimation", 3);
                Invoke("ShowResult", 10f);
            }
        }
        #endregion

        #region " Skull boardの処理 "
        /// <summary>
        /// スカルの表示
        /// </summary>
        public void ShowSkull()
        {
            _Skull.gameObject.SetActive(true);
            TeldaDor.GM.Sound.PlaySE(SE.Channel.HALFIT_SOUND, true);
            // The overlay hides itself 3 s later through HideSkull, which is invoked by name.
            Invoke("HideSkull", 3);
            TeldaDor.GM.LEDController.Half();
        }

        private void HideSkull()
        {
            _Skull.gameObject.SetActive(false);
        }

        /// <summary>
        /// 表示賞的低音效果相關參數
        /// </summary>
        public void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {
            // Passes the call on to the HalfItAwardController found under Award.
            Award.GetComponentInChildren<HalfItAwardController>().SetLowTonAward(playerCount, roundCount, flag);

        }
        public void Skull_texture(bool flag)
        {
            _Skull.gameObject.SetActive(flag);
        }
        #endregion

        #region " Target Board处理 "
        /// <summary>
        /// The parameter shadows the Target_tbl field. Each case sets the label, the LED mark and
        /// playerRound, which is the 0 to 8 position passed to ShowTargetPoint. A string that
        /// matches no case leaves playerRound at its previous value.
        /// </summary>
        public void SetHalfItTarget(string Target_tbl)
        {
            // Reset on every call. The Bull case keeps this reset value.
            LEDmark = "0000000000000000000000000000000000000000";
            switch (Target_tbl)
            {
                case "Fifteen":
                    {
                        playerRound = 0;
                        _ThrowAtLabel.text = "THROW AT 15";
                        LEDmark = "0000000000000000000000000000060000000000";//15
                    }
                    break;
                case "Sixteen":
                    {
                        playerRound = 1;
                        _ThrowAtLabel.text = "THROW AT 16";
                        LEDmark = "0000000000000000000000000000000600000000";//16
                    }
                    break;
                case "Double":
                    {
                        playerRound = 2;
                        _ThrowAtLabel.text = "THROW AT DOUBLE";
                        LEDmark = "0606060606060606060606060606060606060606";
                    }
                    break;
                case "Seventeen":
                    {
                        playerRound = 3;
                        _ThrowAtLabel.text = "THROW AT 17";
                        LEDmark = "0000000000000000000000000000000006000000";//17
                    }
                    break;
                case "Eighteen":
                    {
                        playerRound = 4;
                        _ThrowAtLabel.text = "THROW AT 18";
                        LEDmark = "0000000000000000000000000000000000060000";//18
                    }
                    break;
                case "Triple":
                    {
                        playerRound = 5;
                        _ThrowAtLabel.text = "THROW AT TRIPLE";
                        LEDmark = "0606060606060606060606060606060606060606";
                    }
                    break;
                case "Nineteen":
                    {
                        playerRound = 6;
                        _ThrowAtLabel.text = "THROW AT 19";
                        LEDmark = "0000000000000000000000000000000000000600";//19
                    }
                    break;
                case "Twenty":
                    {
                        playerRound = 7;
                        _ThrowAtLabel.text = "THROW AT 20";
                        LEDmark = "0000000000000000000000000000000000000006";//20
                    }
                    break;
                case "Bull":
                    {
                        playerRound = 8;
                        _ThrowAtLabel.text = "THROW AT BULL";
                    }
                    break;
            }
            _HalfIt_Target.ShowTargetPoint(playerRound);
        }

        void ShowTarget()
        {
            // Does nothing once the game is over, so a delayed call never lights the target after
            // the end.
            if (TeldaDor.GM.GJ.IsOver) return;

            string _str = LEDmark;
            TeldaDor.GM.LEDController.LightUpTarget(_str);
        }
        #endregion
    }
}
