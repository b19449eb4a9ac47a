/*
 * Drives the Rotation darts game UI from the base controller's game-flow overrides: start,
 * restart, board hit, turn finish, player and round change, reverse, game over and result. Game
 * state is read from the RotationGameController on the shared game controller object. The current
 * target appears in three places. The throw label and the rotation board are updated by the
 * RefreshBoard coroutine, through RefeshBoardSet. The LEDs are updated by ShowTarget, which is
 * scheduled with Invoke after a delay. Game over schedules the finish animation at 2 seconds and
 * the result screen at 9 seconds.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI.Rotation
{
    public class RotationGUIController : BaseGameGUIControllor
    {
        public RotationBoard _RotationBoard;
        public GameObject _GoalBonus;
        public GameObject _Continuation;
        GameObject mGoalBonus;
        GameObject mContinuation;
        public GameObject _AnimationSpawn;
        public Texture[] _GoalTexture;
        public UILabel _ThrowAtTargetLabel;
        /// <summary>
        /// The board key of the last hit. It is kept before a miss replaces the key with "MISS@",
        /// so OnTurnFinish can flash the real hit on the LEDs.
        /// </summary>
        string mHitkey = string.Empty;

        /// <summary>
        /// Looks up the component on first use and reuses it afterwards. A null lookup is retried
        /// on the next access.
        /// </summary>
        private DRAVOVIA.Game.Rotation.RotationGameController _RotationGtl{ 
            get 
            { 
                if (mRotationGtl == null)
                {
                    mRotationGtl = TeldaDor.GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.Rotation.RotationGameController>();
                }
                return mRotationGtl;
            }
        }
        DRAVOVIA.Game.Rotation.RotationGameController mRotationGtl;
        MultipleCricketScoreBoard mScoreBoard;
        /// <summary>
        /// Caches the cricket score board component of ScoreBoard in the same lazy way.
        /// </summary>
        private MultipleCricketScoreBoard _ScoreBoard{
            get 
            { 
                if (mScoreBoard == null)
                {
                    mScoreBoard = ScoreBoard.GetComponent<MultipleCricketScoreBoard>();
                }
                return mScoreBoard; 
            }
        }


        public Animator RotationAnimation;

        /// <summary>
        /// Holds the running RefreshBoard enumerator, so a new request can stop it.
        /// </summary>
        System.Collections.IEnumerator  mRefreshBoard;
        /// <summary>
        /// Stops any pending refresh before starting a new one, so only the latest request runs.
        /// For example, a hit asks for a refresh in 1 second; a player change right after asks for
        /// one in 0 seconds and replaces it.
        /// </summary>
        void RefeshBoardSet(float delay)
        {
            if (null != mRefreshBoard)
            {
                StopCoroutine(mRefreshBoard);
            }

            mRefreshBoard = RefreshBoard(delay);

            StartCoroutine(mRefreshBoard);
        }

        #region OVERRIDE
        /// <summary>
        /// The throw label stays hidden until the refresh 1 second later sets its alpha back to 1.
        /// The LED target follows at 1.5 seconds and the music at 1 second.
        /// </summary>
        public override void OnGameStart()
        {
            base.OnGameStart();
            _ThrowAtTargetLabel.alpha=0;
			ShowCenterScore(0);
            Invoke("ShowTarget",1.5f);
            PlayerBoard.Reset();
            // The board's mode must be set from the controller's Double and Triple flags before
            // the opening animation is chosen from the same flags.
            _RotationBoard.Init(_RotationGtl.DoubleMode, _RotationGtl.TripleMode);
            PlayOpeningAnimation();
            RefeshBoardSet(1f);
            StartCoroutine(StartBGM());
        }
        
        /// <summary>
        /// Restart reverses ShowResult: it turns the play boards back on, hides the result board
        /// and clears every board before replaying the opening.
        /// </summary>
        public override void OnGameRestart()
        {
            base.OnGameRestart();
            Invoke("ShowTarget",1.5f);
            _ThrowAtTargetLabel.alpha=0;
            NGUITools.SetActive(DartsBoard.gameObject, true);
            NGUITools.SetActive(PlayerBoard.gameObject, true);
            NGUITools.SetActive(ScoreBoard.gameObject, true);
            NGUITools.SetActive(ResultBoard.gameObject, false);
            ResultBoard.Clean();
            DartsBoard.Clean();
            ScoreBoard.Reset();
            PlayerBoard.Reset();
            ShowCenterScore(0);
            _RotationBoard.Init(_RotationGtl.DoubleMode, _RotationGtl.TripleMode);
            PlayOpeningAnimation();
            RefeshBoardSet(1f);
            StartCoroutine(StartBGM());
        }

        void PlayOpeningAnimation()
        {
            // Double mode takes priority over Triple, and the plain rotation animation plays only
            // when neither is set. Each clip is played from normalized time 0, so it restarts even
            // if it is already playing.
            if (_RotationGtl.DoubleMode)
                RotationAnimation.Play(Animator.StringToHash("DoubleAnimation"), 0, 0f);
            else if (_RotationGtl.TripleMode)
                RotationAnimation.Play(Animator.StringToHash("MasterAnimation"), 0, 0f);
            else
                RotationAnimation.Play(Animator.StringToHash("RotationTargetAnimation"), 0, 0f);
        }

        public void PlayGoalAnimation(int round)
        {
            // Rounds 8 and above get no goal effect. The round number is 1-based, so round 1 uses
            // _GoalTexture[0], and rounds 1 to 7 each need a texture.
            if (round >= 8) return;

            mGoalBonus = NGUITools.AddChild(_AnimationSpawn, _GoalBonus);
            var sprite = mGoalBonus.GetComponentInChildren<UITexture>();
            sprite.mainTexture = _GoalTexture[round - 1];

            TeldaDor.GM.LEDController.OneLineRainbowLoop();
        }
        
        public void PlayContinuationAnimation()
        {
            // No continuation effect or LED pattern once the game is over.
            if (TeldaDor.GM.GJ.IsOver) return;

            TeldaDor.GM.LEDController.RotationContinue();
            mContinuation = NGUITools.AddChild(_AnimationSpawn,_Continuation);
        }

        /// <summary>
        /// Runs after the delay and shows the current player's target on the label and on the
        /// rotation board.
        /// </summary>
        private System.Collections.IEnumerator RefreshBoard(float delay)
        {
            yield return new WaitForSeconds(delay);
            TeldaDor.GM.PM.StopCoroutine(HitAnimationBoard());
            string currenttarget = _RotationGtl.CurrentPlayerTarget(TeldaDor.GM.GJ.CurrentPlayerIndex);
            ShowThrowTarget(currenttarget);
            _RotationBoard.ShowTarget(currenttarget);
        }

        /// <summary>
        /// Plays the targets that the last hit advanced through. It waits 0.2 seconds before
        /// starting when there are 2 targets, 0.4 seconds when there are 3, and not at all
        /// otherwise. With more than one target, each step waits 0.2 seconds and plays the round
        /// sound, so 3 targets appear at 0.6, 0.8 and 1.0 seconds. It is started on TeldaDor.GM.PM
        /// rather than on this component.
        /// </summary>
        System.Collections.IEnumerator HitAnimationBoard()
        {
            var animationList = _RotationGtl.CurrentPlayerAnimationTargetList(TeldaDor.GM.GJ.CurrentPlayerIndex);
            var num = animationList.Count;

            switch (num)
            {
                case 2:
                    yield return new WaitForSeconds(0.2f);
                    break;
                case 3:
                    yield return new WaitForSeconds(0.4f);
                    break;
            }

            if (!TeldaDor.GM.GJ.IsOver)
            {
                foreach (var key in animationList)
                {
                    if (num > 1)
                    {
                        yield return new WaitForSeconds(0.2f);
                        TeldaDor.GM.Sound.PlaySE(SE.Channel.Rotation_Round);
                    }

                    _RotationBoard.ShowTarget(key);

                }
            }

            // The label ends on the current target, even when the game is over and the steps were
            // skipped.
            var currenttarget = _RotationGtl.CurrentPlayerTarget(TeldaDor.GM.GJ.CurrentPlayerIndex);
            ShowThrowTarget(currenttarget);
        }
        
        /// <summary>
        /// Normally the label reads "THROW\nAT " followed by the target. In bull mode it counts
        /// down from 3 bulls instead: a BullHitCount of 1 gives "LAST 2\n BULL", and the target
        /// text is dropped.
        /// </summary>
        void ShowThrowTarget(string currenttarget)
        {
            var target = "THROW\nAT ";
            if (_RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex).BullMode)
            {
                var bullhit = _RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex).BullHitCount;
                var laststep = 3 - bullhit;
                target = "LAST " + laststep + "\n BULL";

                currenttarget = string.Empty;
            }

            _ThrowAtTargetLabel.text = target + currenttarget;
            // Reveals the label, which start, restart and hit handling hide through alpha 0.
            _ThrowAtTargetLabel.alpha=1;
        }
        
        void TargetHitBoard(string key)
        {
            // In Double and Triple modes a hit does not mark the rotation board.
            if (_RotationGtl.DoubleMode || _RotationGtl.TripleMode)
                return;

            _RotationBoard.TargetHit(key);
        }

        void MissHitBoard(string key)
        {
            _RotationBoard.MissHit(key);
        }

        /// <summary>
        /// The score and score board are refreshed before the hit is classified. The controller's
        /// HitTarget flag picks the branch: a miss marks the board and then continues with the key
        /// "MISS@", so the effect, the hit sound and the darts board all get the miss key.
        /// </summary>
        public override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            var score = _RotationGtl.CurrentPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex);
            _ScoreBoard.RefreshRotationScore(round, _RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), key);
            
            PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, score.ToString());
            ShowCenterScore(score);
            mHitkey = key;

            if (!_RotationGtl.HitTarget)
            {
                MissHitBoard(key);
                key = "MISS@";
                Effect.ShowEffect(key);
            }
            else
            {
                TeldaDor.GM.PM.StartCoroutine(HitAnimationBoard());
                TargetHitBoard(key);
            }

            // For throws numbered below 3, the LED hit flash and a fresh 1.5-second ShowTarget
            // happen here. After the last throw, OnTurnFinish does this instead.
            if (gThrow < 3)
            {
                if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");
                Invoke("ShowTarget",1.5f);
                TeldaDor.GM.LEDController.TargetHit(mHitkey,  "02E702", "75FE1A",TeldaDor.GM.GJ.CurrentPlayerIndex);
            }
            // The refresh runs on every throw, after the hit animation started above.
            RefeshBoardSet(1f);
            PlayHitSound(key);
            DartsBoard.Refresh(gThrow, key);
        }

        public override void OnTurnFinish()
        {
            // When the game is over, the change-player object shown just before is hidden again at
            // once.
            ShowChangePlayerObjec();
            if (TeldaDor.GM.GJ.IsOver)
            {
                 HideChangePlayerObject();
            }
            else{
                if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");               
                // A continuation round delays the LED target to 8 seconds and skips the hit flash.
                // Otherwise the last hit flashes and the target returns after 1.5 seconds.
                if(TeldaDor.GM.GJ.ContinuationRound){
                    Invoke("ShowTarget",8F);
                }else{
                    TeldaDor.GM.LEDController.TargetHit(mHitkey, "02E702", "75FE1A",TeldaDor.GM.GJ.CurrentPlayerIndex);
                    Invoke("ShowTarget",1.5f);
                }               
            }
        }

        public override void OnPlayerChange()
        {
            base.OnPlayerChange();
            var player = TeldaDor.GM.GJ.CurrentPlayer;
            int score = _RotationGtl.CurrentPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex);
            // A delay of 0 replaces any pending 1-second refresh from the last hit, so the new
            // player's target shows at once.
            RefeshBoardSet(0);
            DartsBoard.Clean();
            _ScoreBoard.RefreshRotationScore(TeldaDor.GM.GJ.CurrentRound,_RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            PlayerBoard.ActivePlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
            ShowCenterScore(score);
            PlayerChangeBoard.ShowUp(player);
            if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");
            // The LED target waits 3 seconds, while the player-change board is showing.
            Invoke("ShowTarget", 3);
        }

        public override void OnRoundChange()
        {
            base.OnRoundChange();
            DartsBoard.Clean();
            RoundChangeBoard.ShowUp(TeldaDor.GM.GJ.CurrentRound,TeldaDor.GM.GJ.FinalRound);
            _ScoreBoard.RefreshRotationScore(TeldaDor.GM.GJ.CurrentRound,_RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            RefeshBoardSet(0);
        }

        /// <summary>
        /// After an undo, the board, score board, player score and center score are redrawn from
        /// the controller's rolled-back state.
        /// </summary>
        public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
        {
            base.OnRoundReverse(keys);
            var score = _RotationGtl.CurrentPlayerScore(TeldaDor.GM.GJ.CurrentPlayerIndex);
            RefeshBoardSet(0);
            DartsBoard.Clean();
            _ScoreBoard.RefreshRotationScore(TeldaDor.GM.GJ.CurrentRound,_RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, score.ToString());
            ShowCenterScore(score);
        }

        public override void OnGameOver()
        {
            base.OnGameOver();
            // Cancels any pending ShowTarget so the LEDs are not relit after the game ends.
            if (IsInvoking("ShowTarget")) CancelInvoke("ShowTarget");

            _ScoreBoard.RefreshRotationScore(TeldaDor.GM.GJ.CurrentRound,_RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex), string.Empty);
            HideChangePlayerObject();
            StopBGM();
            Invoke("ShowFinishAnimation", 2f);
            Invoke("ShowResult", 9f);
        }

        public override void ShowResult()
        {
            // Clears IsOver, which ShowTarget, PlayContinuationAnimation and the hit animation
            // check.
            TeldaDor.GM.GJ.IsOver = false;
            TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_FINISH);
            NGUITools.SetActive(DartsBoard.gameObject, false);
            NGUITools.SetActive(PlayerBoard.gameObject, false);
            NGUITools.SetActive(ScoreBoard.gameObject, false);

            // Ranks must be calculated before ResultBoard.Refresh, which reads the results they
            // produce.
            TeldaDor.GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.Rotation.RotationGameController>().CalculateRank();
            NGUITools.SetActive(ResultBoard.gameObject, true);
            ResultBoard.Refresh();
            PlayerChangeBoard.CloseDown();
            HideOptionMenu();
            HideCenterScore();
            HideChangePlayerObject();
            TeldaDor.GM.NM.GameNet.UploadResult();
        }
        #endregion
        
        /// <summary>
        /// Nothing plays while PrefsUtil.AwardMovieEnable is off. The bull checks must come first,
        /// because "S-BULL" also contains "S" and "D-BULL" also contains "D". After that, the
        /// letters S, D and T are tested in that order, so the first one found wins. A dart name
        /// with none of them plays no sound.
        /// </summary>
        void PlayHitSound(string key)
        {
            if (!PrefsUtil.AwardMovieEnable) return;

            if (TeldaDor.GM.GJ.GetDart(key).Equals("S-BULL"))
                TeldaDor.GM.Sound.PlaySE(SE.Channel.Rotation_Sbull);
            else if (TeldaDor.GM.GJ.GetDart(key).Equals("D-BULL"))
                TeldaDor.GM.Sound.PlaySE(SE.Channel.Rotation_Dbull);
            else if (TeldaDor.GM.GJ.GetDart(key).Contains("S"))
                TeldaDor.GM.Sound.PlaySE(SE.Channel.Rotation_Single);
            else if (TeldaDor.GM.GJ.GetDart(key).Contains("D"))
                TeldaDor.GM.Sound.PlaySE(SE.Channel.Rotation_Double);
            else if (TeldaDor.GM.GJ.GetDart(key).Contains("T"))
                TeldaDor.GM.Sound.PlaySE(SE.Channel.Rotation_Triple);
        }

        System.Collections.IEnumerator StartBGM()
        {
            yield return new WaitForSeconds(1);
            TeldaDor.GM.Sound.PlayBGM(BGM.Channel.Rotation);
        }

        void StopBGM()
        {
            TeldaDor.GM.Sound.StopBGM();
        }

        /// <summary>
        /// Builds a 40-character LED string with two characters for each segment from 1 to 20. The
        /// current target gets "04" and every other segment gets "00". For target "3" the string is
        /// "000004" followed by 34 zeros. A BULL target gives 40 zeros, with zeroColorArray used
        /// only for its length of 20.
        /// </summary>
        void ShowTarget()
        {
            if (TeldaDor.GM.GJ.IsOver)
                return;
            var str = string.Empty;
            var opendList = _RotationGtl.CurrentGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex).CreateOpendList();
            var zeroColorArray = new string[20];
            var openColorArray = new string[20];

            if (_RotationGtl.CurrentPlayerTarget(TeldaDor.GM.GJ.CurrentPlayerIndex).Equals("BULL"))
            {
                foreach(var color in zeroColorArray)
                {
                    str += "00";
                }

                TeldaDor.GM.LEDController.LightUpTarget(str);
                return;
            }

            for (int i = 1; i <= 20; i++)
            {
                var color = "00";
                if (_RotationGtl.CurrentPlayerTarget(TeldaDor.GM.GJ.CurrentPlayerIndex).Equals(i.ToString()))
                {
                    color = "04";
                }
                str += color;
            }

            TeldaDor.GM.LEDController.LightUpTarget(str);
        }
    }
}
