/*
 * Drives the screen and LED display of the same game, reacting to the base GUI's game events and
 * reading every score and key from HalfItGameController. Each round's target comes from indexing
 * Target_tbl with the current round, which sets the throw-at label, the target graphic and an LED
 * pattern. ShowTarget lights that pattern after a delay, and the delay is restarted on hits and
 * player changes. mPlayerIndex and mRoundIndex follow the player whose turn is shown and stay on
 * the outgoing player until OnPlayerChange has finished that player's display. The skull appears
 * when the controller reports a halved round, and Show_SkullFLG keeps it from showing twice for
 * one turn; at game over the result screen is scheduled, filled and uploaded.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.HalfIt;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI.HalfIt
{
    public class HalfItGUIController : BaseGameGUIControllor
    {
        public PredictionScoreLabel _PredictionScore;
        public DRAVOVIA.Game.HalfIt.HalfItGameController mHalfItGtl;
        /// <summary>
        /// Looks the controller up on the game object on first use when the field is unassigned,
        /// then reuses it; only ShowResult reads through this property.
        /// </summary>
        private DRAVOVIA.Game.HalfIt.HalfItGameController _HalfItGtl
        {
            get
            {
                if (mHalfItGtl == null)
                {
                    mHalfItGtl = GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.HalfIt.HalfItGameController>();
                }
                return mHalfItGtl;
            }
        }

        public UITexture _Skull;
        public UILabel _ThrowAtLabel;
        public HalfIt_Target _HalfIt_Target;
        /// <summary>
        /// Target names in round order, indexed by CurrentRound - 1; the order matches the targets
        /// HalfItJudge checks for rounds 1 to 9.
        /// </summary>
        private string[] Target_tbl = new string[] { "Fifteen", "Sixteen", "Double", "Seventeen", "Eighteen", "Triple", "Nineteen", "Twenty", "Bull" };
        private int mPlayerIndex;
        private int mRoundIndex;
        /// <summary>
        /// Target index handed to the target graphic; a name with no matching case leaves the
        /// previous value in place.
        /// </summary>
        private int playerRound;
        /// <summary>
        /// True once the skull has been shown for the current turn; cleared at each player change
        /// and on restart.
        /// </summary>
        private bool Show_SkullFLG;

        private Panel_HalfItScoreBoard mHalfItScoreBoard;
        private Panel_HalfItScoreBoard _HalfItScoreBoard
        {
            get
            {
                if (mHalfItScoreBoard == null)
                {
                    mHalfItScoreBoard = ScoreBoard.GetComponent<Panel_HalfItScoreBoard>();
                }

                return mHalfItScoreBoard;
            }
        }

        /// <summary>
        /// LED pattern for the current target, written by SetHalfItTarget and read by ShowTarget.
        /// </summary>
        private string LEDmark;
	

        public void InitShow()
        {
            _HalfIt_Target.HideAllChild();
            SetHalfItTarget(Target_tbl[GM.GJ.CurrentRound - 1]);
            // The shown player and round restart at 1 along with the current round's target.
            mPlayerIndex = 1;
            mRoundIndex = 1;
        }

        /// <summary>
        /// ゲームスタートした時に、スタグリを空にする
        /// ラベルリセット、スコアボードリセット。ターゲットの的もリセットしない
        /// </summary>
        public override void OnGameStart()
        {
            base.OnGameStart();
            Skull_texture(false);
            ShowCenterScore(mHalfItGtl.GetPlayerScore(1));
            PlayerBoard.Reset();
            InitShow();
            // ShowTarget is called by name 1.5 seconds later and lights the target LEDs.
            Invoke("ShowTarget", 1.5f);

        }
        /// <summary>
        /// ゲームリスタートした時にキャンセルが押されてOKが押されたら、スタグリを空にする
        /// ラベルリセット、スコアボードリセット。ターゲットの的もリセットしない
        /// </summary>
        public override void OnGameRestart()
        {
            base.OnGameRestart();
            Skull_texture(false);
            Show_SkullFLG = false;
            // A restart brings the play boards back, then hides and clears the result board left
            // from the previous game.
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(mHalfItGtl.GetPlayerScore(1));
            InitShow();
            Invoke("ShowTarget", 1.5f);
        }
        /// <summary>
        /// キーをヒットするとき、
        /// スコア記録(Gamejudge,GUI) 、プレイヤーのスコア更新、ボトムバーのヒット的表示
        /// ショットスコアアニメーション、ダーツボードに記録
        /// </summary>
        /// <param name="round"></param>
        /// <param name="gThrow"></param>
        /// <param name="key"></param>
        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            int currentScore = mHalfItGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex);

            // Replaces the raw key with the judged key the controller stored for this throw, so
            // the boards, LEDs and effect below use it.
            key = mHalfItGtl.GetHitArea_HalfIt(round, gThrow);
            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);
            // The hit colors come from saved preferences and fall back to the given defaults when
            // none are saved.
            GM.LEDController.TargetHit(key,PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"),PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"),GM.GJ.CurrentPlayerIndex);
            _HalfItScoreBoard.RefreshScore(round, mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex), key);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, currentScore.ToString());

            ShowCenterScore(currentScore);

            Effect.ShowEffect(key);

            DartsBoard.Refresh(gThrow, key);
            // After the first and second dart, any pending ShowTarget is cancelled and rescheduled
            // so the target lights 1.5 seconds after the latest hit; the third dart schedules
            // nothing.
            if (gThrow < 3)
            {
                if (IsInvoking("ShowTarget"))
                {
                    CancelInvoke("ShowTarget");
                }

                Invoke("ShowTarget", 1.5f);
            }
        }
        /// <summary>
        /// ターン終了後、プレイヤーATPと中央のスコアを更新
        /// 
        /// </summary>
        public override void OnTurnFinish()
        {
            ShowCenterScore(mHalfItGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex));
            PlayerBoard.Refresh(mPlayerIndex, mHalfItGtl.GetPlayerScore(mPlayerIndex).ToString());
            _HalfItScoreBoard.RefreshScore(GM.GJ.CurrentRound, mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);

            // Shows the skull when the controller's check for this turn halved the total;
            // Show_SkullFLG then stops OnPlayerChange from showing it again.
            if (mHalfItGtl.skullFlag)
            {
                ShowSkull();
                Show_SkullFLG = true;
            }
            base.OnTurnFinish();
        }
        /// <summary>
        /// プレイヤー交代時の表示(スコア表示)(カットイン)
        /// </summary>
        public override void OnPlayerChange()
        {
            base.OnPlayerChange();


            // The indices still name the outgoing player here, so this catches a halving applied
            // for a turn that ended early, unless the skull was already shown.
            if (mHalfItGtl.skullFlag && !Show_SkullFLG && mHalfItGtl.GetSkullRecord(mPlayerIndex, mRoundIndex - 1))
            {
                ShowSkull();
            }
            Show_SkullFLG = false;

            // Refreshes the outgoing player's total before the indices move to the incoming
            // player.
            PlayerBoard.Refresh(mPlayerIndex, mHalfItGtl.GetPlayerScore(mPlayerIndex).ToString());

            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            mRoundIndex = GM.GJ.CurrentRound;

            GBPlayer currentPlayer = GM.GJ.CurrentPlayer;
            SetHalfItTarget(Target_tbl[GM.GJ.CurrentRound - 1]);
            PlayerBoard.ActivePlayer(GM.GJ.CurrentPlayerIndex);
            PlayerBoard.Refresh(mPlayerIndex, mHalfItGtl.GetPlayerScore(mPlayerIndex).ToString());
            DartsBoard.Clean();

            _HalfItScoreBoard.RefreshScore(GM.GJ.CurrentRound, mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);
            ShowCenterScore(mHalfItGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex));

            PlayerChangeBoard.ShowUp(currentPlayer);


            if (IsInvoking("ShowTarget"))
            {
                CancelInvoke("ShowTarget");
            }

            // The target waits 3 seconds here, longer than after a hit, while the player-change
            // board is up.
            Invoke("ShowTarget", 3F);
        }

        /// <summary>
        /// ラウンド交代時の処理(ダーツボードクリア・ラウンド遷移アニメーション)
        /// </summary>
        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();

            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);
           

            ScoreBoard.Refresh(GM.GJ.CurrentRound, GM.GJ.CurrentPlayer);


        }
        /// <summary>
        /// リバース時の処理
        /// </summary>
        /// <param name="keys"></param>
        public override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            // The displayed total is the round-start score the controller saved, which the reverse
            // has restored.
            int reverseScore = mHalfItGtl.halfItGBplayer[mPlayerIndex - 1].GetReverseScore(GM.GJ.CurrentRound);
            Award.ReverseAward(GM.GJ.CurrentPlayer, GM.GJ.CurrentRound);
            DartsBoard.Clean();

            _HalfItScoreBoard.RefreshScore(GM.GJ.CurrentRound, mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);
            PlayerBoard.Refresh(GM.GJ.CurrentPlayerIndex, reverseScore.ToString());
            ShowCenterScore(reverseScore);



        }

        /// <summary>
        /// ゲーム終了時の処理
        /// results画面に移行しながら、スコア、勝率等、集計されたゲーム結果を表示する。
        /// </summary>
        public override void OnGameOver()
        {
            base.OnGameOver();
            HideChangePlayerObject();

            bool isAnyAward = false;
            // A final turn shorter than three darts gets its skull and award check here: the skull
            // shows if that round was halved and not yet shown.
            if (GM.GJ.CurrentThrow < 3)
            {
                if (mHalfItGtl.GetSkullRecord(mPlayerIndex, mRoundIndex - 1) && !Show_SkullFLG)
                {
                    ShowSkull();
                    ShowCenterScore(mHalfItGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex));
                    PlayerBoard.Refresh(mPlayerIndex, mHalfItGtl.GetPlayerScore(mPlayerIndex).ToString());
                }
                Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out isAnyAward);
            }

            _HalfItScoreBoard.RefreshScore(GM.GJ.CurrentRound, mHalfItGtl.GetHalfItGBPlayer(mPlayerIndex), string.Empty);


            if (IsInvoking("ShowTarget"))
            {
                CancelInvoke("ShowTarget");
            }
            // When an award was found or is still playing, the finish animation waits 7 seconds
            // and the result 14; otherwise they come at 0 and 7 seconds.
            if (isAnyAward || Award.IsPlaying())
            {
                Invoke("ShowFinishAnimation", 7.0f);
                Invoke("ShowResult", 14.0f);
            }
            else
            {
                Invoke("ShowFinishAnimation", 0.0f);
                Invoke("ShowResult", 7.0f);
            }
        }


        public override void ShowResult()
        {

            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);
            // Ranks are computed just before the result board is shown and refreshed.
            GM.GJ.GameCtl.GetComponentInChildren<HalfItGameController>().CalculateRank();
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            List<Transform> tScoreList = ResultBoard._Score_Grid.GetChildList();
            // Score items are matched to players by position, so the i-th child gets player i.
            for (int i = 1; i <= tScoreList.Count; i++)
            {
                HalfItResultScoreItem tScoreItem = tScoreList[i - 1].GetComponent<HalfItResultScoreItem>();
                tScoreItem.SetScore(_HalfItGtl.GetCurrentPlayerHalfItGBPlayer(i));
            }
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            GM.NM.GameNet.UploadResult();
        }



        /// <summary>
        /// SKULLマークとSEを表示
        /// </summary>
        public void ShowSkull()
        {


            _Skull.gameObject.SetActive(true);
            GM.Sound.PlaySE(SE.Channel.HALFIT_SOUND ,true);
            // The skull hides itself after 3 seconds through HideSkull.
            Invoke("HideSkull", 3f);
            GM.LEDController.Half();
        }




        private void HideSkull()
        {

            _Skull.gameObject.SetActive(false);
        }

        public void SetLowTonAward(int playerCount, int roundCount, bool flag)
        {

            Award.GetComponentInChildren<HalfItAwardController>().SetLowTonAward(playerCount, roundCount, flag);
        }

        public void Skull_texture(bool flag)
        {
            _Skull.gameObject.SetActive(flag);
        }


        /// <summary>
        /// Maps a target name to the label text, the graphic's target index and an LED pattern;
        /// Bull keeps the pattern assigned before the switch.
        /// </summary>
        public void SetHalfItTarget(string Target_tbl)
        {
            LEDmark = "0000000000000000000000000000000000000000";
            switch (Target_tbl)
            {
                case "Fifteen":
                    playerRound = 0;
                    _ThrowAtLabel.text = "THROW AT 15";
                    LEDmark = "0000000000000000000000000000060000000000";
                    break;
                case "Sixteen":
                    playerRound = 1;
                    _ThrowAtLabel.text = "THROW AT 16";
                    LEDmark = "0000000000000000000000000000000600000000";
                    break;
                case "Double":
                    playerRound = 2;
                    _ThrowAtLabel.text = "THROW AT DOUBLE";
                    LEDmark = "0606060606060606060606060606060606060606";
                    break;
                case "Seventeen":
                    playerRound = 3;
                    _ThrowAtLabel.text = "THROW AT 17";
                    LEDmark = "0000000000000000000000000000000006000000";
                    break;
                case "Eighteen":
                    playerRound = 4;
                    _ThrowAtLabel.text = "THROW AT 18";
                    LEDmark = "0000000000000000000000000000000000060000";
                    break;
                case "Triple":
                    playerRound = 5;
                    _ThrowAtLabel.text = "THROW AT TRIPLE";
                    LEDmark = "0606060606060606060606060606060606060606";
                    break;
                case "Nineteen":
                    playerRound = 6;
                    _ThrowAtLabel.text = "THROW AT 19";
                    LEDmark = "0000000000000000000000000000000000000600";
                    break;
                case "Twenty":
                    playerRound = 7;
                    _ThrowAtLabel.text = "THROW AT 20";
                    LEDmark = "0000000000000000000000000000000000000006";
                    break;
                case "Bull":
                    playerRound = 8;
                    _ThrowAtLabel.text = "THROW AT BULL";
                    break;

                default:
                    break;
            }
            _HalfIt_Target.ShowTargetPoint(playerRound);
        }

        private void ShowTarget()
        {
            // Does nothing once the game is over, so a delayed call still pending cannot relight
            // the board.
            if (GM.GJ.IsOver)
            {
                return;
            }
            
            string tLEDmark = LEDmark;
                GM.LEDController.LightUpTarget(tLEDmark);
            
        }
        private static Dictionary<string, int> tj;
    }
}
