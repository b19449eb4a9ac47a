/*
 * Drives the cricket count-up game screen by answering the base controller's game-flow callbacks
 * (start, restart, hit, turn end, player and round change, reverse and game over): it refreshes
 * the player, score, darts and result boards and drives the board LEDs. Each round is bound to one
 * of eight targets in Target_tbl, and SetCRCUPTarget shows that target's sprite and stores an LED
 * pattern that ShowTarget sends later through a delayed Invoke. mPlayerIndex and mRoundIndex
 * remember the turn being shown, so a player change can redraw the outgoing player before
 * switching. At game over, the finish animation and ShowResult are scheduled with delays that
 * depend on which awards apply.
 */
using System.Collections.Generic;
using DRAVOVIA.Game;
using DRAVOVIA.Game.CricketCountUp;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.CricketCountUp
{
    /// <summary>
    /// Cricket count up GUI controller.
    /// </summary>
    public class CricketCountUpGUIController : BaseGameGUIControllor
    {
        /// <summary>
        /// 腳本連結 - Prediction.
        /// </summary>
        public PredictionScoreLabel _PredictionScore;

        /// <summary>
        /// 實例化CricketCountUpGameController.
        /// </summary>
        public CricketCountUpGameController mCricketCountUpGtl;

        /// <summary>
        /// 腳本連結 - Target.
        /// </summary>
        public UISprite _ThrowAtSprite;

        /// <summary>
        /// 腳本連結 - Target
        /// </summary>
        public CricketCountUp_Target _CricketCountUp_Target; 

        /// <summary>
        /// 選手角色.
        /// </summary>
        private int mPlayerIndex;

        /// <summary>
        /// 輪數.
        /// </summary>
        private int mRoundIndex;

        /// <summary>
        /// Logs the target tbl.
        /// </summary>
        private string[] Target_tbl = new string[8] { "Twenty", "Nineteen", "Eighteen", "Seventeen", "Sixteen", "Fifteen", "Bull", "Flee" };

        /// <summary>
        /// 實例化屬性 - CricketCountUp
        /// </summary>
        private DRAVOVIA.Game.CricketCountUp.CricketCountUpGameController _CricketCountUpGtl
        {
            get
            {
                // Looks the game controller up on GM.GJ.GameCtl only while the public field is
                // still null, then keeps it in that field; the other methods of this class read
                // the field directly.
                if (mCricketCountUpGtl == null)
                {
                    mCricketCountUpGtl = GM.GJ.GameCtl.GetComponent<CricketCountUpGameController>();
                }
                return mCricketCountUpGtl;
            }
        }

        private Panel_CricketCountUpScoreBoard mCRCUPScoreBoard;

        /// <summary>
        /// Fetched once from the inherited ScoreBoard object and then cached; this count-up panel
        /// draws the per-round dart marks, while ScoreBoard itself receives the base Reset and
        /// Refresh calls.
        /// </summary>
        private Panel_CricketCountUpScoreBoard _CRCUPScoreBoard //積分板獲得Componnet
        {
            get 
            {
                if(mCRCUPScoreBoard == null)
                {
                    mCRCUPScoreBoard = ScoreBoard.GetComponent<Panel_CricketCountUpScoreBoard>();
                }
                return mCRCUPScoreBoard;
            }
        }

        /// <summary>
        /// Hides every target child and shows the target of GM.GJ.CurrentRound: round 1 maps to
        /// Target_tbl[0], "Twenty", and round 8 to "Flee". It then sets the stored player and round
        /// back to 1.
        /// </summary>
        public void InitShow()
        {
            _CricketCountUp_Target.HideAllChild();
            SetCRCUPTarget(Target_tbl[GM.GJ.CurrentRound - 1]);
            mPlayerIndex = 1;
            mRoundIndex = 1; //Initial set player and round
        }

        //輪數
        private int playerRound;

        /// <summary>
        /// LED pattern chosen by the last SetCRCUPTarget call; ShowTarget sends it.
        /// </summary>
        string LEDmark;

        public override void Init()
        {
            base.Init();
            // Besides the base setup, resets the count-up award controller found under Award.
            Award.GetComponentInChildren<CricketCountUpAwardController>().Reset();
        }

        public override void OnGameStart()
        {
            base.OnGameStart();
			// The target light-up runs 1.5 s later, so it reads the LEDmark that InitShow below
			// sets for the first round.
			Invoke("ShowTarget", 1.5f);
            PlayerBoard.Reset();
            ScoreBoard.Reset();

            //Initial set player and round
            InitShow();
        }

        public override void OnGameRestart()
        {
            base.OnGameRestart();

            Invoke("ShowTarget", 1.5f);

            // Restart shows the play boards again and hides the result board, since ShowResult
            // reversed both, and only then clears them.
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);

            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();

            //Initial set player and round
            InitShow();
        }

        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);

            // The score is read before the boards are redrawn. The incoming key is replaced by the
            // hit area the game controller holds for this round and throw, and that area drives
            // the score marks, the LED hit, the effect and the darts board.
            int score = mCricketCountUpGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex);

            key = mCricketCountUpGtl.GetHitArea_CricketCountUp(round, gThrow);
           
            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);

            _CRCUPScoreBoard.RefreshScore(round, mCricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), key);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, score.ToString());

            // The two hit colours come from PlayerPrefs, with fixed defaults when no custom value
            // is saved.
            GM.LEDController.TargetHit(key,
            UnityEngine.PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"), UnityEngine.PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"), GM.GJ.CurrentPlayerIndex);

            Effect.ShowEffect(key);
            DartsBoard.Refresh(gThrow, key);

            // After throws 1 and 2, any pending target light-up is cancelled and scheduled again
            // 1.5 s after this hit. A gThrow of 3 or more leaves any pending call as it is.
            if (gThrow < 3)
            {
                if (IsInvoking("ShowTarget"))
                {
                    CancelInvoke("ShowTarget");
                }
                Invoke("ShowTarget", 1.5f);
            }
        }

        public override void OnTurnFinish()
        {
            // The award controller's player and round fields are set before ShowAward runs. The
            // change-player object appears after 1 s when an award was shown and at once
            // otherwise, and it is hidden again if the game is already over.
            bool anyAward = false;

            PlayerBoard.Refresh(mPlayerIndex, mCricketCountUpGtl.GetPlayerScore(mPlayerIndex).ToString());
            Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = GM.GJ.CurrentRound;
            Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out anyAward);

            if (anyAward)
            {
                ShowChangePlayerObjec(1f);
            }
            else
            {
                ShowChangePlayerObjec(0f);
            }

            if (GM.GJ.IsOver)
            {
                HideChangePlayerObject();
            }
        }

        public override void OnPlayerChange()
        {
            // Order matters here. mPlayerIndex and mRoundIndex still hold the outgoing turn, so
            // that player's score and round marks are redrawn first. Only then are the fields
            // overwritten with the current player and round, and the new target, boards and change
            // banner are shown. The target LED waits 3 s here instead of 1.5 s.
            base.OnPlayerChange();

            PlayerBoard.Refresh(mPlayerIndex, mCricketCountUpGtl.GetPlayerScore(mPlayerIndex).ToString());

            _CRCUPScoreBoard.RefreshScore(mRoundIndex, mCricketCountUpGtl.GetCricketCountUpGBPlayer(mPlayerIndex), string.Empty);

            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            mRoundIndex = GM.GJ.CurrentRound;
            GBPlayer player = GM.GJ.CurrentPlayer;

            // The target depends only on the current round, so every player in a round aims at the
            // same target.
            SetCRCUPTarget(Target_tbl[GM.GJ.CurrentRound - 1]);

            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            PlayerBoard.Refresh(mPlayerIndex, mCricketCountUpGtl.GetPlayerScore(mPlayerIndex).ToString());

            DartsBoard.Clean();

            _CRCUPScoreBoard.RefreshScore(GM.GJ.CurrentRound, mCricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);
            PlayerChangeBoard.ShowUp(player);

            if (IsInvoking("ShowTarget"))
            {
                CancelInvoke("ShowTarget");
            }

            Invoke("ShowTarget", 3f);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();

            // Clears the darts board and shows the round banner with the final round. It then
            // redraws the current player's marks using mRoundIndex, the round stored at the last
            // player change.
            DartsBoard.Clean();

            //每回合顯示輪數，改在在OnPlayerChange點燈

            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);//每回合顯示輪數
           
            //重新計算分數以;UI刷新
            _CRCUPScoreBoard.RefreshScore(mRoundIndex, _CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);
        }

        //當回復上一回顯示之格式&LED
        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            // Shows the stored player's reverse score for the current round; the list is
            // zero-based, so player index 1 reads element 0. The round's awards are taken back and
            // the darts board is cleared before the boards are redrawn.
            int score = mCricketCountUpGtl.cricketCountUpGBplayer[mPlayerIndex - 1].GetReverseScore(GM.GJ.CurrentRound);

            Award.ReverseAward(GM.GJ.CurrentPlayer, GM.GJ.CurrentRound);
            DartsBoard.Clean();

            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, score.ToString());
            _CRCUPScoreBoard.RefreshScore(GM.GJ.CurrentRound, mCricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);
            
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();
            bool award = false;
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out award);

            // When the controller's ThrowCount is below 3, its GameEndAwardCheck result is stored
            // in mPlayCountAward, and that flag selects the middle delay below.
            if (mCricketCountUpGtl.ThrowCount < 3)
            {
                Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out award);
                Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayCountAward = mCricketCountUpGtl.GameEndAwardCheck(GM.GJ.CurrentPlayerIndex, GM.GJ.CurrentRound);
                _CRCUPScoreBoard.RefreshScore(mRoundIndex, _CricketCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);
            }

            // Cancelling the pending light-up stops a target from being lit after game over.
            if (IsInvoking("ShowTarget"))
            {
                CancelInvoke("ShowTarget");
            }

            // Delays give award animations time to play: the finish animation starts at 7 s and
            // the result at 14 s when an award was found or is still playing; 3 s and 10 s when
            // only the count award applies; otherwise at once and after 7 s.
            if (award || Award.IsPlaying())
            {
                Invoke("ShowFinishAnimation", 7f);
                Invoke("ShowResult", 14f);
            }
            else
            {
                if (Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayCountAward)
                {
                    Invoke("ShowFinishAnimation", 3f);
                    Invoke("ShowResult", 10f);
                }
                else
                {
                    Invoke("ShowFinishAnimation", 0f);
                    Invoke("ShowResult", 7f);
                }
            }
        }

        public override void ShowResult()
        {
            // Clears IsOver, hides the play boards, and runs CalculateRank before the result rows
            // are filled.
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            GM.GJ.GameCtl.GetComponentInChildren<CricketCountUpGameController>().CalculateRank();
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            List<Transform> items = ResultBoard._Score_Grid.GetChildList();

            // Row i − 1 of the result grid gets player i, so rows follow player order. The result
            // upload comes last, after the screen is complete.
            for (int i = 1; i <= items.Count; i++)
            {
                CricketCountUpResultScoreItem item = items[i - 1].GetComponent<CricketCountUpResultScoreItem>();
                item.SetScore(_CricketCountUpGtl.GetCricketCountUpGBPlayer(i));
            }

            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();

            GM.NM.GameNet.UploadResult();
        }

        /// <summary>
        /// Maps a target name to a slot index for the target display, a sprite and an LED pattern.
        /// The pattern is reset before the switch, so "Bull", which sets none, and any unknown name
        /// keep that reset value; an unknown name also leaves playerRound unchanged.
        /// </summary>
        public void SetCRCUPTarget(string Target_tbl)//設定輪數目標
        {
            LEDmark = "0000000000000000000000000000000000000000";
            switch (Target_tbl)
            {
                case "Twenty":
                    playerRound = 0;
                    _ThrowAtSprite.spriteName = "target_twenty";
                    LEDmark = "0000000000000000000000000000000000000005";
                    break;
                case "Nineteen":
                    playerRound = 1;
                    _ThrowAtSprite.spriteName = "target_nineteen";
                    LEDmark = "0000000000000000000000000000000000000500";
                    break;
                case "Eighteen":
                    playerRound = 2;
                    _ThrowAtSprite.spriteName = "target_eighteen";
                    LEDmark = "0000000000000000000000000000000000050000";
                    break;
                case "Seventeen":
                    playerRound = 3;
                    _ThrowAtSprite.spriteName = "target_seventeen";
                    LEDmark = "0000000000000000000000000000000005000000";
                    break;
                case "Sixteen":
                    playerRound = 4;
                    _ThrowAtSprite.spriteName = "target_sixteen";
                    LEDmark = "0000000000000000000000000000000500000000";
                    break;
                case "Fifteen":
                    playerRound = 5;
                    _ThrowAtSprite.spriteName = "target_fifteen";
                    LEDmark = "0000000000000000000000000000050000000000";
                    break;
                case "Bull":
                    playerRound = 6;
                    _ThrowAtSprite.spriteName = "target_bull";
                    break;
                case "Flee":
                    playerRound = 7;
                    _ThrowAtSprite.spriteName = "target_free";
                    LEDmark = "0000000000000000000000000000050505050505";
                    break;
            }
            _CricketCountUp_Target.ShowTargetPoint(playerRound);
            // Resizes the sprite to match the image just chosen.
            _ThrowAtSprite.MakePixelPerfect();
        }

        /// <summary>
        /// Shows awards for the given player and round, and returns whether any was given. The keys
        /// are read from the round argument.
        /// </summary>
        public bool CheckAward(int index, int round)
        {
            // Same award flow as OnTurnFinish, but for any player index and round passed in, and
            // without touching the change-player object.
            bool award = false;
            Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = index;
            Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = round;
            Award.ShowAward(GM.GJ.GetPlayer(index).GetKeys(round), out award);
            return award;
        }

        private void ShowTarget()
        {
            // Runs from Invoke; does nothing once the game is over.
            if(GM.GJ.IsOver)
            {
                return;
            }

            string mark = LEDmark;
            GM.LEDController.LightUpTarget(mark);
        }
    }
}
