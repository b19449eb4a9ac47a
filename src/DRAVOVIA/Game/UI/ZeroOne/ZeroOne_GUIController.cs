/*
 * Drives the zero-one game screen from the lifecycle callbacks of the base GUI controller. Start
 * and restart reset the boards, hint bar and real-time stats. Each hit, turn end, round reverse
 * and player change recompute the remaining score, taken per team in VS mode, and refresh the
 * score, player and darts boards. Game over schedules the finish animation and the result with
 * delays that depend on awards. ShowResult ranks players and activates one of four result boards
 * according to medley and VS mode, then uploads the result. Continue mode keeps a pending
 * coroutine and a spawned finish object, which HideContinueAnimation stops and destroys.
 */
using DRAVOVIA.Game.UI;
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Game.UI.ZeroOne {
    public class ZeroOne_GUIController : BaseGameGUIControllor {
        //MEDLEY
        public BaseGameResultboard _MedleyResultBoard;
        public BaseGameResultboard _DoublesResultBoard;
        public BaseGameResultboard _DoublesMedleyResultBoard;


        //BUST
        public GameObject _BustPosition;
        /// <summary>
        /// Instantiated as a child of _BustPosition on every bust.
        /// </summary>
        public GameObject _Pre_Bust;

        //ZERO ONE 
        public UILabel[] _Lab_Settings;

        //BAR
        public ArrengeBar _Top_HintBar;

        //REALTIMESTATS
        public Offline_realtimestats _RealTimeStats;

        /// <summary>
        /// Active only in VS mode, set on both start and restart.
        /// </summary>
        public GameObject VSItem;

        // CONTINUE MODE
        public GameObject _ContinueModeFinishObject;
        /// <summary>
        /// The spawned continue-mode finish object and the coroutine that will spawn it. Both are
        /// cleared or destroyed by HideContinueAnimation.
        /// </summary>
        private GameObject mContinueModeFinishObject;
        private System.Collections.IEnumerator mContinueAnimation;

        private DRAVOVIA.Game.ZeroOne.ZeroOne_GameController ZeroOneGtl {
            get {
                return GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.ZeroOne.ZeroOne_GameController>();
            }
        }

        private void PlayBustAnimation() {
            GM.Sound.PlaySE(SE.Channel.BUST, true);
            NGUITools.AddChild(_BustPosition, _Pre_Bust);
            GM.LEDController.Bust();
        }

        #region HintBarDraw

        private void ShowHintBar(int score, int gThrow) {
            // The hint bar is only updated for scores up to 180; for 181 or more, the previous
            // content stays.
            if (score <= 180) {
                _Top_HintBar.ReadArrange(score.ToString(), gThrow);
            } 
        }

        public void Show_RealTimeStats(int playernumber,float getstats,float nowstats,int PPRFlag)
        {
            // A NaN current stat is detected through its string form and resets that player's
            // stats display to its default.
            if (nowstats.ToString()=="NaN"){
                _RealTimeStats.Set_default(playernumber);
            }else{
                _RealTimeStats.Update_Stats(playernumber,getstats,nowstats,PPRFlag);
            }
        }
        #endregion

        #region OptionSettingDraw
        /// <summary>
        /// Creates the master setting label.
        /// </summary>
        private void CreateMasterSettingLabel() {
            // Builds a newline-separated list of the enabled options and counts them. For example,
            // with DOUBLE IN and DOUBLE OUT on, the count is 2.
            System.Text.StringBuilder NewSettingText = new System.Text.StringBuilder();

            int NewTextNum = 0;

            if (ZeroOneGtl.SBULL) {
                NewSettingText.Append("SEPARATE BULL\n");
                NewTextNum++;
            }
            if (ZeroOneGtl.DIn) {
                NewSettingText.Append("DOUBLE IN\n");
                NewTextNum++;
            }
            if (ZeroOneGtl.DOut) {
                NewSettingText.Append("DOUBLE OUT\n");
                NewTextNum++;
            }
            if (ZeroOneGtl.MIn) {
                NewSettingText.Append("MASTER IN\n");
                NewTextNum++;
            }
            if (ZeroOneGtl.MOut) {
                NewSettingText.Append("MASTER OUT\n");
                NewTextNum++;
            }
            if (ZeroOneGtl.ContinueMode) {
                NewSettingText.Append("CONTINUE MODE\n");
                NewTextNum++;
            }

            string test = NewSettingText.ToString();

            // Both branches set the same position and both width branches set the same width. The
            // font drops to 16 when real-time stats are on or fewer than three options are listed.
            if (PrefsUtil.RealTimeStatsEnable){
                _Lab_Settings[0].fontSize = 16;
                _Lab_Settings[1].fontSize = 16;
                _Lab_Settings[0].gameObject.transform.localPosition = new Vector3(428f,308f,0f);
            }else{
                _Lab_Settings[0].gameObject.transform.localPosition = new Vector3(428f,308f,0f);
            }

            if (NewTextNum >= 3){
                _Lab_Settings[0].width = 162;
                _Lab_Settings[1].width = 162;
            }else{
                _Lab_Settings[0].width = 162;
                _Lab_Settings[1].width = 162;
                _Lab_Settings[0].fontSize = 16;
                _Lab_Settings[1].fontSize = 16;
            }

            // Both labels get the same text.
            _Lab_Settings[0].text = _Lab_Settings[1].text = test;
        }
        #endregion

        #region GameTrigger

        public override void OnGameStart() {
            base.OnGameStart();

            // Option List
            CreateMasterSettingLabel();

            if (GM.GJ.IsVSMod){
                VSItem.SetActive(true);
            }else {
                VSItem.SetActive(false);
            }

            // Setting First Times
            _Top_HintBar.Init();
            ShowCenterScore(ZeroOneGtl.TargetScore);
            PlayerBoard.Reset();

            _RealTimeStats.Init();
        }

        public override void OnGameRestart() {
            base.OnGameRestart();

            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);

            // Hides all four result boards, whichever one the previous game used.
            NGUITools.SetActive(ResultBoard.gameObject, false);
            NGUITools.SetActive(_MedleyResultBoard.gameObject, false);
            NGUITools.SetActive(_DoublesResultBoard.gameObject, false);
            NGUITools.SetActive(_DoublesMedleyResultBoard.gameObject, false);

            _MedleyResultBoard.Clean();
            ResultBoard.Clean();

            if (GM.GJ.IsVSMod){
                VSItem.SetActive(true);
            }else {
                VSItem.SetActive(false);
            }

            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();

            _DoublesResultBoard.Clean();
            _DoublesMedleyResultBoard.Clean();

            ShowCenterScore(ZeroOneGtl.TargetScore);

            _Top_HintBar.Init();

            _RealTimeStats.Init();

        }

        #endregion

        #region Ingame

        //命中
        public override void OnBoardHit(int round, int gThrow, string key) {
            base.OnBoardHit(round, gThrow, key);
            // PlayerIndex is 1-based, so this zero-based index is passed to BustRecord. In VS mode
            // the index instead becomes the team slot: 0 for team A and 1 otherwise, so a team B
            // player reads the team remaining score at slot 2.
            int CurrentPlayerIndex = ZeroOneGtl.PlayerIndex - 1;
            int remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer, ZeroOneGtl.PlayerIndex);

            if (GM.GJ.IsVSMod){
                CurrentPlayerIndex=1;
                if (GM.GJ.CurrentPlayer.CompareTeam(GBPlayer.TeamTagEnum.A)){
                    CurrentPlayerIndex=0;
                }

                remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer.TeamTag, CurrentPlayerIndex + 1);
            }

            ShowHintBar(remainScore, gThrow);

            ScoreBoard.Refresh(round, GM.GJ.CurrentPlayer);

            PlayerBoard.Refresh(ZeroOneGtl.PlayerIndex, remainScore.ToString());

            ShowCenterScore(remainScore);

            GM.LEDController.TargetHit(ZeroOneGtl.SoundKey, PlayerPrefs.GetString("CustomHitLEDColor0", "7D0000"), PlayerPrefs.GetString("CustomHitLEDColor1", "7D3200"), ZeroOneGtl.PlayerIndex);
            Effect.ShowEffect(ZeroOneGtl.SoundKey);

            // BustRecord receives round-1. On a bust, the darts board and hint bar are cleared and
            // change-player object 1 is shown instead of the hit dart.
            if (ZeroOneGtl.BustRecord(CurrentPlayerIndex, round-1)) {
                DartsBoard.Clean();
                _Top_HintBar.ClearAllTest();
                PlayBustAnimation();

                ShowChangePlayerObjec(1);
            }else {
                DartsBoard.Refresh(gThrow, GM.GJ.CurrentPlayer.GetKey());
            }

        }

        //玩家結束
        public override void OnTurnFinish() {
            bool ChangePlayer = false;
            int CurrentPlayerIndex = ZeroOneGtl.PlayerIndex - 1;
            // CurrentPlayerIndex + 1 equals PlayerIndex here, so this matches the lookup used in
            // OnBoardHit.
            int remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer, CurrentPlayerIndex + 1);

            if (GM.GJ.IsVSMod){
                CurrentPlayerIndex=1;
                if (GM.GJ.CurrentPlayer.CompareTeam(GBPlayer.TeamTagEnum.A)){
                    CurrentPlayerIndex=0;
                }
                remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer.TeamTag, CurrentPlayerIndex + 1);
            }

            // Awards are shown only when the round is not a bust. After a bust, ChangePlayer stays
            // false, so change-player object 0 is shown.
            if (!ZeroOneGtl.BustRecord(CurrentPlayerIndex, ZeroOneGtl.RoundIndex - 1)){
                Award.ShowAward(GM.GJ.CurrentPlayer.GetKeys(ZeroOneGtl.RoundIndex), out ChangePlayer);
            }

            ScoreBoard.Refresh(ZeroOneGtl.RoundIndex, GM.GJ.CurrentPlayer);

            if (ChangePlayer) {
                ShowChangePlayerObjec(1);

            }else {
                ShowChangePlayerObjec(0);

            }

            PlayerBoard.Refresh(ZeroOneGtl.PlayerIndex, remainScore.ToString());

            // At game over, the change-player object shown just above is hidden again.
            if (GM.GJ.IsOver) {
                HideChangePlayerObject();
            }

        }

        public override void OnRoundReverse(List<string> keys) {
            base.OnRoundReverse(keys);

            int remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer, ZeroOneGtl.PlayerIndex);

            if (GM.GJ.IsVSMod){
                int CurrentPlayerIndex=1;
                if (GM.GJ.CurrentPlayer.CompareTeam(GBPlayer.TeamTagEnum.A)){
                    CurrentPlayerIndex=0;
                }
                remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer.TeamTag, CurrentPlayerIndex + 1);
            }

            // A throw count of 0 redraws the hint for a fresh set of darts after the round's darts
            // are undone. ReverseAward then removes that round's awards.
            ShowHintBar(remainScore, 0);

            Award.ReverseAward(GM.GJ.CurrentPlayer, ZeroOneGtl.RoundIndex);

            DartsBoard.Clean();
            ScoreBoard.Refresh(ZeroOneGtl.RoundIndex, GM.GJ.CurrentPlayer);

            PlayerBoard.Refresh(ZeroOneGtl.PlayerIndex, remainScore.ToString());

            ShowCenterScore(remainScore);
        }

        //玩家轉換
        public override void OnPlayerChange() {
            base.OnPlayerChange();
            _Top_HintBar.ClearAllTest();
            GBPlayer curr = GM.GJ.CurrentPlayer;
            int remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer, ZeroOneGtl.PlayerIndex);
            
            if (GM.GJ.IsVSMod){
                int CurrentPlayerIndex=1;
                if (GM.GJ.CurrentPlayer.CompareTeam(GBPlayer.TeamTagEnum.A)){
                    CurrentPlayerIndex=0;
                }
                remainScore = GM.GJ.GetRemainScore(GM.GJ.CurrentPlayer.TeamTag, CurrentPlayerIndex + 1);
            }
            // Resets the throw counter so the new player starts from the first dart. This also
            // ends any continue-mode animation that is still pending.
            ZeroOneGtl.ThrowCount = 0;

            ShowHintBar(remainScore, 0);

            DartsBoard.Clean();

            ScoreBoard.Refresh(ZeroOneGtl.RoundIndex, curr);

            PlayerBoard.ActivePlayer(ZeroOneGtl.PlayerIndex);

            ShowCenterScore(remainScore);

            PlayerChangeBoard.ShowUp(curr);

            HideContinueAnimation();
        }

        //局數轉換
        public override void OnRoundChange() {
            base.OnRoundChange();

            DartsBoard.Clean();

            RoundChangeBoard.ShowUp(GM.GJ.CurrentRound, GM.GJ.FinalRound);

            ScoreBoard.Refresh(ZeroOneGtl.RoundIndex, GM.GJ.CurrentPlayer);

        }

        public override void OnRedButtonPressed() {
            base.OnRedButtonPressed();

            // In medley mode, the red button acts as the Next button of whichever medley result
            // board is active.
            if (ZeroOneGtl.MedleyMode && _MedleyResultBoard.gameObject.activeSelf) {
                _MedleyResultBoard.GetComponent<Panel_MedleyGame_Result>().NextButtonClick();
            }
            if (ZeroOneGtl.MedleyMode && _DoublesMedleyResultBoard.gameObject.activeSelf) {
                _DoublesMedleyResultBoard.GetComponent<Panel_DoublesMedleyGameResult>().NextButtonClick();
            }
        }

        public override void HideAnimation() {
            // Skipping a playing award also passes award=true, so a continue-mode animation that
            // was still waiting restarts at once with no delay.
            if (Award.IsPlaying()) {
                Award.StopAward();
                HideContinueAnimation(true);
            }
            base.HideAnimation();
        }

        #endregion

        #region GameFinish

        /// <summary>
        /// Raises the game over event.
        /// </summary>
        public override void OnGameOver() {
            base.OnGameOver();

            HideContinueAnimation();
            HideChangePlayerObject();

            bool AwardFlag = false;
            // The delays are in seconds and invoked by name: 7 and 14 when an award is found or
            // still playing, otherwise the finish animation runs immediately and the result comes
            // 7 seconds later.
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(ZeroOneGtl.RoundIndex), out AwardFlag);

            if (AwardFlag || Award.IsPlaying()) {
                Invoke("ShowFinishAnimation", 7);
                Invoke("ShowResult", 14);
            } else {
                Invoke("ShowFinishAnimation", 0);
                Invoke("ShowResult", 7);
            }

        }


        public void SetLowTonAward(int playerCount, int roundCount, bool flag){
            Log.i("playernumber " + playerCount + " roundCount"+roundCount+" flag"+flag);
            // playerCount is passed as the player index of the award controller; roundCount only
            // reaches the log.
            Award.GetComponentInChildren<DRAVOVIA.Game.ZeroOne.ZeroOneAwardController>().SetLowTonAward(playerCount, roundCount, flag);
        }

        #endregion


        #region ContinueAnimation

        public void ShowContinueModeFinishAnimation()
        {
            // The delay is 8 seconds when the last keys earn an award or one is still playing,
            // otherwise 0. The coroutine is stored so HideContinueAnimation can stop it.
            int rank = GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.ZeroOne.ZeroOne_GameController>().GetEndPlayerRank();
            bool hasAwards = false;
            Award.CheckAward(GM.GJ.CurrentPlayer.GetKeys(ZeroOneGtl.RoundIndex), out hasAwards);
            int timer = 0;
            if (hasAwards || Award.IsPlaying())
            {
                timer = 8;
            }
            mContinueAnimation = PlayContinueModeAnimation(rank, timer);
            StartCoroutine(mContinueAnimation);
        }

        private System.Collections.IEnumerator PlayContinueModeAnimation(int rank, int timer)
        {
            yield return new WaitForSeconds(timer);
            // Ranks outside 1 through PlayerCount, such as 0, finish the coroutine without showing
            // anything.
            if (rank >= 1 && rank <= GM.GJ.PlayerCount)
            {
                Log.i("rank:" + rank);
                Log.i("timer:" + timer);
                GM.Sound.PlaySE(SE.Channel.GameEnd, true);
                mContinueModeFinishObject = NGUITools.AddChild(this.gameObject, _ContinueModeFinishObject);
                mContinueModeFinishObject.GetComponentInChildren<ContinueModeFinishAnimation>().ShowAnimation(rank);
                GM.LEDController.GameEnd();
            }
        }

        public void HideContinueAnimation(bool award = false)
        {
            // Records whether a coroutine was still pending. A finish object that was already
            // spawned is destroyed. The animation restarts immediately only when award is true, a
            // coroutine was pending and no finish object exists.
            bool roll_flag = false;
            if(mContinueAnimation != null)
            {
                roll_flag = true;
                StopCoroutine(mContinueAnimation);
            }
            mContinueAnimation = null;
            if (mContinueModeFinishObject != null)
            {
                Destroy(mContinueModeFinishObject);
            }
            else if(award == true && roll_flag == true)
            {
                int rank = GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.ZeroOne.ZeroOne_GameController>().GetEndPlayerRank();
                mContinueAnimation = PlayContinueModeAnimation(rank, 0);
                StartCoroutine(mContinueAnimation);
            }
        }

        #endregion

        public override void ShowResult() {

            // IsOver is cleared and set again only in the medley branches, so it stays false after
            // a normal or doubles result.
            GM.GJ.IsOver = false;
            GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);

            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);

            // Ranking runs before the boards refresh because the doubles boards read
            // ZeroOneGtl.TeamRank. VS mode uses team ranking, continue mode uses its own ranking,
            // and every other game uses the general ranking.
            if (GM.GJ.IsVSMod){
                ZeroOneGtl.CalculateTeamRank();
            }else if (!ZeroOneGtl.ContinueMode) {
                GM.GJ.CalculateRank();
            }else{
                ZeroOneGtl.ContinueRank();
            }

            if (ZeroOneGtl.MedleyMode) {
                if (GM.GJ.IsVSMod) {
                    GM.GJ.IsOver = true;
                    NGUITools.SetActive(_DoublesMedleyResultBoard.gameObject, true);
                    _DoublesMedleyResultBoard.GetComponentInChildren<Panel_DoublesMedleyGameResult>().TeamRank = ZeroOneGtl.TeamRank;
                    _DoublesMedleyResultBoard.Refresh();
                    
                } else {
                    GM.GJ.IsOver = true;
                    NGUITools.SetActive(_MedleyResultBoard.gameObject, true);
                    _MedleyResultBoard.Refresh();
                }

            } else {
                if (GM.GJ.IsVSMod){
                    NGUITools.SetActive(_DoublesResultBoard.gameObject, true);
                    _DoublesResultBoard.GetComponentInChildren<Panel_DoublesGameResult>().TeamRank = ZeroOneGtl.TeamRank;
                    _DoublesResultBoard.Refresh();
                }else{
                    NGUITools.SetActive(ResultBoard.gameObject, true);
                    ResultBoard.Refresh();
                }
            }

            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();

            // Uploads once the chosen result board has been filled.
            GM.NM.GameNet.UploadResult();

        }
    }
}
