/*
 * Drives the game selection screen: it resets shared game options when opened, turns a chosen game
 * id into a GameInfo record plus configuration values written into GM.GJ and GBB, lights the
 * matching LED group, and after a short delay loads the player select scene. Selection starts in
 * ReadyGame, which clears the animal and medley flags and dispatches on the id. GoPlayerSelect and
 * LoadPlayerSelectScene later read those flags to pick the game mode. Downloadable coin games (ids
 * 8046 to 8054) instead query the shop service and either open a detail page or download an asset
 * bundle, tracking the pending game in mCurrentGameItem and mCurrentAbGameEntity. On start the
 * panel can check all eight coin games in one chained series of requests and store a flag per game
 * in PlayerPrefs.
 */
using System;
using System.Collections;
using DRAVOVIA.NET;
using static GBEntities;
using LitJson;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    /// <summary>
    /// Keeps the selection state that the later scene load reads, and forwards level 1, level 2 and
    /// setting menu actions to mGameSelect_Horizontal.
    /// </summary>
    public class Panel_GameSelect : AirPanel
    {
        /// <summary>
        /// Set only by OnAnimalClick and cleared at the start of every ReadyGame;
        /// LoadPlayerSelectScene checks it before the medley flag, so it wins if both were set.
        /// </summary>
        private bool mIsAnimalPlay = false;         //是否生存征服
        /// <summary>
        /// Set only by the three medley handlers; when it is true, LoadPlayerSelectScene validates
        /// the leg count before loading and may refuse to leave the panel.
        /// </summary>
        private bool mIsMedleyPlay = false;         //是否是混合游戏， 一般混合游戏都是进入设置界面
        /// <summary>
        /// One leg setting widget per medley length; SetSettingMenuId resets all three whenever a
        /// medley id is chosen.
        /// </summary>
        public ShowLegSetting _Show3Leg;
        public ShowLegSetting _Show5Leg;
        public ShowLegSetting _Show7Leg;
        /// <summary>
        /// One-based page to preselect on Open: page 1 selects _JumpGame[0]. Open does not clear
        /// it, so it stays in force until Start or GoBack sets it back to 1.
        /// </summary>
        public int _JumpPage = 1;
        /// <summary>
        /// One-based index into _JumpCoinItem, where 0 means no item jump. Open consumes it and
        /// resets it to 0, so each assigned value causes one jump only.
        /// </summary>
        public int _JumpGameId = 0;
        /// <summary>
        /// Raised by ResetMask, medley selection and the coin game requests; in this panel only a
        /// finished download with a non-empty path lowers it.
        /// </summary>
        public GameObject _PlayerSelectMask;        //显示玩家选择界面前显示10s的遮罩
        /// <summary>
        /// Shown while an asset bundle download runs and hidden again by the finish callback,
        /// whatever its result.
        /// </summary>
        public UITexture _GameDownLoadMask;
        /// <summary>
        /// Seconds GetOfflineGameInfo waits before it sends its shop request. JumpGame sets it to
        /// 1; Start, Open, GoBack and GetOfflineGameInfo itself set it back to 0.
        /// </summary>
        private float mDelayTime;
        /// <summary>
        /// _JumpCoinItem is indexed by jump id minus one and _JumpGame by page minus one, both by
        /// JumpGame.
        /// </summary>
        public GameItem[] _JumpCoinItem;
        public GameCatogryItem[] _JumpGame;

        /// <summary>
        /// Null until SetSettingMenuId stores an item, and reset to null on every level 1
        /// selection, which turns ShowSettingMenu into a no-op until a new item is picked.
        /// </summary>
        private GameItem selectItem;                //选中的Game item--2LEVEL设置Item
        public Panel_GameSelect_Horizontal mGameSelect_Horizontal;

        /// <summary>
        /// Describes the pending coin game. Each coin handler builds it, and GetOfflineGameInfo
        /// then fills it with cost and preview URL or with the download URL from the shop reply.
        /// </summary>
        private GBEntities.ABGameEntity mCurrentAbGameEntity;   //当前点击的游戏，（assetbundle游戏）
        /// <summary>
        /// Set by ReadyGame just before a coin handler runs, because the handlers read its _GameId
        /// and the download callbacks drive its progress bar, button and state.
        /// </summary>
        private GameItem mCurrentGameItem;

        //游戏ledId
        private int mCricketId = 1;
        /// <summary>
        /// Has no initializer, so it holds the default 0 and all zero-one games select LED group 0.
        /// </summary>
        private int mZeroOneId;
        private int mPracticeId = 2;
        private int mAnimalId = 3;
        private int mPartyId = 4;
        private int mMedleyId = 5;

        // Use this for initialization
        void Start()
        {
            // Clears jump state before the first Open, then runs the coin game check, which sends
            // requests only while the CoinGameChecked flag is still false.
            _JumpPage = 1;
            _JumpGameId = 0;

            mDelayTime = 0;

            CheckCoinGame();
        }

        public override void GoBack()
        {
            // Restores the jump defaults so a later Open lands on page 1 with no item jump, then
            // rolls the horizontal menu back.
            base.GoBack();
            _JumpPage = 1;
            _JumpGameId = 0;
            mDelayTime = 0;
            mGameSelect_Horizontal.Back();
        }

        public override void Open()
        {
            base.Open();
            // The mask and shared options are reset before the jump selection. Afterwards
            // _JumpGameId and mDelayTime are cleared so the next Open does not repeat the item
            // jump; _JumpPage is kept.
            ResetMask();
            // 打开时复位
            RestGameSetting();
            JumpGame(_JumpPage, _JumpGameId);
            _JumpGameId = 0;
            mDelayTime = 0;
        }

        private void JumpGame(int page, int gameId)
        {
            // page is one-based: page 2 selects _JumpGame[1]. A page of 0, or one greater than the
            // array length, throws IndexOutOfRangeException.
            _JumpGame[page - 1].DefaltSelect();
            if (gameId != 0)
            {
                // The one second delay is stored before the item jump so a coin game reached this
                // way waits before querying the shop; gameId 3 selects _JumpCoinItem[2].
                mDelayTime = 1f;
                _JumpCoinItem[gameId - 1].JumpGameItem();
            }
        }

        /// <summary>
        /// 切换3级菜单时，指针修正归零
        /// </summary>
        public void ResetMask()
        {
            // Only raises the mask; lowering happens elsewhere, for example after a successful
            // download.
            _PlayerSelectMask.SetActive(true);
        }

        /// <summary>
        /// 复位游戏公共设置到出厂初始化
        /// </summary>
        public void RestGameSetting()
        {
            //option_flgs[0] "OPT_Bull_Up_Mode"
            //option_flgs[1] "OPT_Speed_Mode"
            //option_flgs[2] "OPT_Last_Bull"
            //option_flgs[3] "OPT_With_Bull"
            //option_flgs[4] "OPT_Number_8"
            GBB.option_flgs[0] = GBB.option_flgs[1] = GBB.option_flgs[2] = GBB.option_flgs[3] = GBB.option_flgs[4] = false;
            // Both listed entries of ble_pnt_dic go back to 50 every time the panel opens; other
            // keys in that dictionary are left as they are.
            GBB.ble_pnt_dic["8.0@"] = 50;
            GBB.ble_pnt_dic["4.0@"] = 50;
        }

        /// <summary>
        /// 1级菜单点击
        /// </summary>
        /// <param name="catogry"></param>
        public void OnLevel1Selected(GameCatogryItem catogry)
        {
            // Deselection runs first so only the tapped category stays marked. The background
            // panel is refreshed with the category number, and selectItem is cleared so a level 2
            // choice from another category cannot open a settings menu.
            CancelAllLevelMenu1Item(catogry);
            GetComponentInChildren<Panel_Bg_Select>().Refresh(catogry._CatogryNum);
            mGameSelect_Horizontal.OnLevel1Selected(catogry);
            mGameSelect_Horizontal.DisBG();
            selectItem = null;
        }

        public void ShowSettingMenu()
        {
            // Returns before the button sound plays, so the tap is silent when no item has been
            // stored.
            if (selectItem == null) return;
            GM.Sound.PlaySE(SE.Channel.TOP_PAGE_BUTTON, true);
            mGameSelect_Horizontal.ShowSettingMenu(selectItem);
        }

        //每个Item对应的游戏设置
        public void SetSettingMenuId(GameItem item)
        {
            selectItem = item;

            // Ids 43, 44 and 45 are the medley entries, the same ids ReadyGame sends to
            // On3LEGClicked, On5LEGClicked and On7LEGClicked. They skip the level 2 menu and go
            // straight to the setting menu with match mode on and all three leg widgets reset.
            if (item._GameId == 43 || item._GameId == 44 || item._GameId == 45)
            {
                // The chained assignment writes the same value to GM.DBM.gameInfo and GM.GJ so the
                // two flags agree.
                GM.DBM.gameInfo.isMatchMode = GM.GJ.IsMatchMod = true;
                // The true argument lets GetComponentInChildren find the SettingPanel even while
                // it is inactive.
                mGameSelect_Horizontal._Menu_Level3.GetComponentInChildren<SettingPanel>(true).ResetMedleyOption();
                mGameSelect_Horizontal.ShowSettingMenu(item);
                mGameSelect_Horizontal._Menu_Level2.gameObject.SetActive(false);
                _PlayerSelectMask.SetActive(true);
                _Show3Leg.ResetLegSetting();
                _Show5Leg.ResetLegSetting();
                _Show7Leg.ResetLegSetting();
            }
            else
            {
                // Any other id turns match mode off in both places.
                GM.DBM.gameInfo.isMatchMode = GM.GJ.IsMatchMod = false;
            }
        }

        public void CancelAllLevelMenu1Item(GameCatogryItem catogry)
        {
            mGameSelect_Horizontal.CancelAllLevelMenu1Item(catogry);
        }

        public void CancelAllLevelMenu2Item()
        {
            mGameSelect_Horizontal.CancelAllLevelMenu2Item();
        }

        /// <summary>
        /// 游戏选择完毕，播放对应游戏的准备动画
        /// </summary>
        /// <param name="game"></param>
        public void ReadyGame(GameItem game)
        {

            // Every selection starts from a clean state: the animal and medley flags and match
            // mode are cleared, game_mode goes back to normal and the stored MedleyGameId key is
            // deleted. Only the medley cases write that key again.
            mGameSelect_Horizontal.DisBG();
            mIsAnimalPlay = false;
            mIsMedleyPlay = GM.GJ.IsMatchMod = false;
            GM.GJ.AnimalGame = false;
            // CurrentGameId is stored before the switch, so GoPlayerSelect later picks its LED
            // group from this id even when the switch falls to default.
            GM.DBM.CurrentGameId = game._GameId;
            GM.GJ.AddConfigur("game_mode", "game_mode_nomal");
            GM.Sound.PlaySE(SE.Channel.Game_Select, true);
            PlayerPrefs.DeleteKey("MedleyGameId");
            // Ids are grouped by range: 0-5 zero-one, 10-13 cricket, 20-29 animal, 30-39 practice,
            // 40-42 party, 43-45 medley and 8046-8054 downloadable games. Any id without a case,
            // 8051 included, only shows a toast and leaves GM.DBM.gameInfo as it was.
            switch (game._GameId)
            {
                case 0:
                    On301Clicked(); GM.LEDController.SelectGame(mZeroOneId);
                    break;
                case 1:
                    On501Clicked(); GM.LEDController.SelectGame(mZeroOneId);
                    break;
                case 2:
                    On701Clicked(); GM.LEDController.SelectGame(mZeroOneId);
                    break;
                case 3:
                    On901Clicked(); GM.LEDController.SelectGame(mZeroOneId);
                    break;
                case 4:
                    On1101Clicked(); GM.LEDController.SelectGame(mZeroOneId);
                    break;
                case 5:
                    On1501Clicked(); GM.LEDController.SelectGame(mZeroOneId);
                    break;
                case 10:
                    OnStandardCricketClicked(); GM.LEDController.SelectGame(mCricketId);
                    break;
                case 11:
                    OnCutThroatClicked(); GM.LEDController.SelectGame(mCricketId);
                    break;
                case 12:
                    OnHiddenCricketClicked(); GM.LEDController.SelectGame(mCricketId);
                    break;
                case 13:
                    OnHiddenCutThroatClicked(); GM.LEDController.SelectGame(mCricketId);
                    break;
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                    // All ten animal ids share one handler, which derives the animal from the id:
                    // 27 % 20 gives animal_id 7.
                    GM.LEDController.SelectGame(mAnimalId);
                    OnAnimalClick(game._GameId);
                    break;
                case 30:
                    GM.LEDController.SelectGame(mPracticeId); OnCountUpClicked();
                    break;
                case 31:
                    GM.LEDController.SelectGame(mPracticeId); OnCricketCountUpClicked();
                    break;
                case 32:
                    GM.LEDController.SelectGame(mPracticeId); OnHalfItClicked();
                    break;
                case 33:
                    GM.LEDController.SelectGame(mPracticeId); OnOnirenClicked();
                    break;
                case 34:
                    GM.LEDController.SelectGame(mPracticeId); OnBullChallengeClicked();
                    break;
                case 35:
                    OnT20ChallengeClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 36:
                    OnHatChallengeClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 37:
                    OnHorseChallengeClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 38:
                    OnShootForseClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 39:
                    OnChoiceChallengeClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 40:
                    OnBeyondTopClicked(); GM.LEDController.SelectGame(mPartyId);
                    break;
                case 41:
                    OnTwoLineClicked(); GM.LEDController.SelectGame(mPartyId);
                    break;
                case 42:
                    OnHideAndSeekClicked(); GM.LEDController.SelectGame(mPartyId);
                    break;
                case 43:
                    GM.LEDController.SelectGame(mMedleyId);
                    // The medley id is written to PlayerPrefs, so it stays stored across scene
                    // loads until ReadyGame deletes it on the next selection.
                    PlayerPrefs.SetInt("MedleyGameId", 43); On3LEGClicked();
                    break;
                case 44:
                    GM.LEDController.SelectGame(mMedleyId);
                    PlayerPrefs.SetInt("MedleyGameId", 44); On5LEGClicked();
                    break;
                case 45:
                    GM.LEDController.SelectGame(mMedleyId);
                    PlayerPrefs.SetInt("MedleyGameId", 45); On7LEGClicked();
                    break;
                case 8046:
                    // mCurrentGameItem must be assigned before the handler runs, because the
                    // handler reads its _GameId and the later download callbacks update its
                    // progress bar and state.
                    mCurrentGameItem = game; OnSpiderClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 8047:
                    mCurrentGameItem = game; OnPairatesClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 8048:
                    mCurrentGameItem = game;OnMultipleCRClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 8049:
                    mCurrentGameItem = game;OnFunMissionClicked(); GM.LEDController.SelectGame(mPartyId);
                    break;
                case 8050:
                    mCurrentGameItem = game; OnRotationClicked(); GM.LEDController.SelectGame(mPracticeId);
                    break;
                case 8052:
                    mCurrentGameItem = game;OnHyperBullClicked(); GM.LEDController.SelectGame(mPartyId);
                    break;
                case 8053:
                    mCurrentGameItem = game; OnTresureHuntClicked(); GM.LEDController.SelectGame(mPartyId);
                    break;
                case 8054:
                    mCurrentGameItem = game; OnTicTacToeClicked();  GM.LEDController.SelectGame(mPartyId);
                    break;
                default:
                    GM.PM.Toast("this game is no exist!");
                    break;
            }
        }

        public void GoPlayerSelect()
        {
            // Second LED call, with false as the extra argument, chosen from the same id groups as
            // ReadyGame. Ids 30-39 and the coin games 8046, 8047, 8048 and 8050 reach default and
            // use the practice group, as they do in ReadyGame.
            TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_SELECT_TAP, true);
            switch (GM.DBM.CurrentGameId)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    GM.LEDController.SelectGame(mZeroOneId, false);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                    GM.LEDController.SelectGame(mCricketId, false);
                    break;
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                    GM.LEDController.SelectGame(mAnimalId, false);
                    break;
                case 43:
                case 44:
                case 45:
                    GM.LEDController.SelectGame(mMedleyId, false);
                    break;
                case 40:
                case 41:
                case 42:
                case 8049:
                case 8052:
                case 8053:
                case 8054:
                    GM.LEDController.SelectGame(mPartyId, false);
                    break;
                default:
                    GM.LEDController.SelectGame(mPracticeId, false);
                    break;
            }
            // Invoke finds LoadPlayerSelectScene by its name string after 0.5 seconds, so renaming
            // that method breaks the call without a compile error.
            Invoke("LoadPlayerSelectScene", 0.5f);
        }

        private void LoadPlayerSelectScene()
        {
            // game_mode is first written as normal and then overwritten in the animal and medley
            // branches, so the last write decides the mode the next scene sees.
            GM.GJ.AddConfigur("game_mode", "game_mode_nomal");
            String nextScene = String.Empty;
            if (mIsAnimalPlay)
            {
                GM.GJ.AddConfigur("game_mode", "game_mode_animal");
                // The animal flag is asserted again just before loading, together with the animal
                // game_mode.
                GM.GJ.AnimalGame = true;
                nextScene = Conster.SceneName.PlayerSelect.ToString();
            }
            else if (mIsMedleyPlay)
            {
                GM.GJ.AddConfigur("game_mode", "game_mode_medley");
                //                      首先判断是否校验通过
                if (!gameObject.GetComponentInChildren<ShowLegSetting>().CheckLegCount())
                {
                    return;
                }
                else
                {
                    gameObject.GetComponentInChildren<ShowLegSetting>().SetLegSetting();
                    nextScene = Conster.SceneName.PlayerSelect.ToString();
                }
            }
            else
            {
                nextScene = Conster.SceneName.PlayerSelect.ToString();
            }

            // All three branches load the same PlayerSelect scene; they differ only in the
            // configuration written before it.
            GM.PM.LoadScene(nextScene, true);
        }

        private void OnAnimalClick(int id)
        {
            // Sets up an animal battle as a 701 game with 20 rounds, PPR 140 and two players; id
            // 20 gives animal_id 0 and id 29 gives 9.
            mIsAnimalPlay = true;
            int animalId = id % 20;
            GM.GJ.AddConfigur("RoundCount", 20);
            GM.GJ.AddConfigur("ZeroOneScore", 701);
            GM.GJ.AddConfigur("ZeroOnePPR", 140);
            GM.GJ.AddConfigur("animal_id", animalId);
            GM.GJ.AnimalGame = true;

            GBB.animal_id = animalId;
            GBB.player_num = 2;

            GameInfo gameInfo = new GameInfo();
            gameInfo.game = GameInfo.Game.ANIMAL;
            // Unlike the other handlers the name is a fixed string rather than a localized lookup,
            // and the record is assigned directly instead of through TransitionToPlayerSelect.
            gameInfo.gameName = "Animal Battle";
            gameInfo.hasMatchMode = false;
            gameInfo.sceneName = CommonConstants.SceneName.AnimalZeroOne;
            GM.DBM.gameInfo = gameInfo;
        }

        /// <summary>
        /// 301
        /// </summary>
        private void On301Clicked()
        {
            // Every zero-one handler follows one pattern. zero1_id counts up from 1 for 301 to 6
            // for 1501, the round count is 20, and PPR equals the starting score divided by five
            // and rounded down (301 gives 60, 701 gives 140, 1501 gives 300).
            GameInfo gameInfo = CreateGameInfo("301", GameInfo.Game.GAME_301);
            GBB.zero1_id = 1;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.GJ.AddConfigur("ZeroOneScore", 301);
            GM.GJ.AddConfigur("ZeroOnePPR", 60);
            TransitionToPlayerSelect(gameInfo);
        }

        /// <summary>
        /// 501
        /// </summary>
        private void On501Clicked()
        {
            GameInfo gameInfo = CreateGameInfo("501", GameInfo.Game.GAME_501);
            GBB.zero1_id = 2;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.GJ.AddConfigur("ZeroOneScore", 501);
            GM.GJ.AddConfigur("ZeroOnePPR", 100);
            TransitionToPlayerSelect(gameInfo);
        }

        /// <summary>
        /// 701
        /// </summary>
        private void On701Clicked()
        {
            GameInfo gameInfo = CreateGameInfo("701", GameInfo.Game.GAME_701);
            GBB.zero1_id = 3;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.GJ.AddConfigur("ZeroOneScore", 701);
            GM.GJ.AddConfigur("ZeroOnePPR", 140);
            TransitionToPlayerSelect(gameInfo);
        }

        /// <summary>
        /// 901
        /// </summary>
        private void On901Clicked()
        {
            GameInfo gameInfo = CreateGameInfo("901", GameInfo.Game.GAME_901);
            GBB.zero1_id = 4;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.GJ.AddConfigur("ZeroOneScore", 901);
            GM.GJ.AddConfigur("ZeroOnePPR", 180);
            TransitionToPlayerSelect(gameInfo);
        }

        /// <summary>
        /// 1101
        /// </summary>
        private void On1101Clicked()
        {
            GameInfo gameInfo = CreateGameInfo("1101", GameInfo.Game.GAME_1101);
            GBB.zero1_id = 5;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.GJ.AddConfigur("ZeroOneScore", 1101);
            GM.GJ.AddConfigur("ZeroOnePPR", 220);
            TransitionToPlayerSelect(gameInfo);
        }

        /// <summary>
        /// 1501
        /// </summary>
        private void On1501Clicked()
        {
            GameInfo gameInfo = CreateGameInfo("1501", GameInfo.Game.GAME_1501);
            GBB.zero1_id = 6;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.GJ.AddConfigur("ZeroOneScore", 1501);
            GM.GJ.AddConfigur("ZeroOnePPR", 300);
            TransitionToPlayerSelect(gameInfo);
        }

        private GameInfo CreateGameInfo(string gameName, GameInfo.Game game)
        {
            GameInfo gameInfo = new GameInfo();
            // Only this overload, used by the zero-one games, turns match mode on. The display
            // name is the localized ZeroOneGame text followed by the raw score text, such as
            // "501".
            gameInfo.gameName = GM.DBM.CheckLanguageData("ZeroOneGame") + gameName;
            gameInfo.game = game;
            gameInfo.hasMatchMode = true;
            gameInfo.sceneName = CommonConstants.SceneName.ZeroOneGame;
            return gameInfo;
        }

        /// <summary>
        /// Despite its name it only stores the record in GM.DBM.gameInfo; the scene change itself
        /// happens later in LoadPlayerSelectScene.
        /// </summary>
        private void TransitionToPlayerSelect(GameInfo gameInfo)
        {
            GM.DBM.gameInfo = gameInfo;
        }

        //-------------------cricket---------------------->>

        private void OnStandardCricketClicked()
        {
            // Built inline with match mode on. The other cricket variants go through the
            // three-argument CreateGameInfo and so have match mode off.
            GameInfo gameInfo = new GameInfo();
            gameInfo.game = GameInfo.Game.STANDARD_CRICKET;
            gameInfo.gameName = GM.DBM.CheckLanguageData("STANDARDCR");
            gameInfo.hasMatchMode = true;
            gameInfo.sceneName = CommonConstants.SceneName.StandardCR;
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
            GM.DBM.gameInfo = gameInfo;
        }

        private void OnCutThroatClicked()
        {
            // The cricket variants all write 20 rounds to both GM.GJ and GBB.round_num after
            // storing the game info.
            GameInfo gameInfo = CreateGameInfo("CUTTHTOAT", CommonConstants.SceneName.CutThroat, GameInfo.Game.CUT_THORAT);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
        }

        private void OnHiddenCricketClicked()
        {
            GameInfo gameInfo = CreateGameInfo("HIDDENCR", CommonConstants.SceneName.HiddenCricket, GameInfo.Game.HIDDEN_CRICKET);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
        }

        private void OnHiddenCutThroatClicked()
        {
            GameInfo gameInfo = CreateGameInfo("HIDDENCUT", CommonConstants.SceneName.HiddenCutThroat, GameInfo.Game.HIDDEN_CUT_THORAT);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("RoundCount", 20);
            GBB.round_num = 20;
        }

        //-------------------cricket11----------------------<<

        //-------------------practices----------------------<<

        private void OnCountUpClicked()
        {
            // Count up only stores the game info; no round or target count is written for it.
            GameInfo gameInfo = CreateGameInfo("COUNTUP", CommonConstants.SceneName.CountUpGame, GameInfo.Game.COUNT_UP);
            TransitionToPlayerSelect(gameInfo);
        }

        private void OnOnirenClicked()
        {
            string gameName = "ONIREN";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.Oniren, GameInfo.Game.Oniren);
            TransitionToPlayerSelect(gameInfo);
        }

        private void OnBullChallengeClicked()
        {
            string gameName = "TARGETBULL";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.BullChallenge, GameInfo.Game.TARGET_BULL);
            TransitionToPlayerSelect(gameInfo);
            // TargetCount is written after the game info. The target challenges use 30, except the
            // horse challenge, which uses 5.
            GM.GJ.AddConfigur("TargetCount", 30);
        }

        private void OnT20ChallengeClicked()
        {
            string gameName = "TARGETT20";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.T20Challenge, GameInfo.Game.TARGET_T20);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("TargetCount", 30);
        }

        private void OnHatChallengeClicked()
        {
            String gameName = "TARGETHAT";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.HatChallenge, GameInfo.Game.TARGET_HAT);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("TargetCount", 30);
        }

        private void OnHorseChallengeClicked()
        {
            String gameName = "TARGETHORCE";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.HorseChallnege, GameInfo.Game.TARGET_HORSE);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("TargetCount", 5);
        }

        private void OnChoiceChallengeClicked()
        {
            String gameName = "TARGETCHOICE";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ChoiceChallenge, GameInfo.Game.TARGET_CHOICE);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("TargetCount", 30);
        }

        #region AssetBundle游戏

        private void DownloadGameAssetbundle()
        {
            // Both callbacks are registered before DownLoadAbScene starts the request. The finish
            // callback first unregisters both handlers. An empty JSON reply is then ignored, a
            // non-empty path refreshes the item state and lowers both masks, and an empty path
            // hides the progress bar and shows the download button again.
            GM.NM.AbNet.Reg_DownloadAbSceneFinish(delegate (JsonData data)
            {
                GM.NM.AbNet.UnReg_Reg_DownloadAbSceneFinish();
                GM.NM.AbNet.UnReg_DownloadAbSceneProgress();
                Log.i("item:" + data.ToJson());
                if (!data.ToJson().Equals(""))
                {
                    if (!data["path"].ToString().Equals(string.Empty))
                    {
                        mCurrentGameItem.CheckState();
                        _PlayerSelectMask.SetActive(false);
                        _GameDownLoadMask.gameObject.SetActive(false);
                        string gameRootPath = data["path"].ToString();
                    }
                    else
                    {
                        mCurrentGameItem._Progress.gameObject.SetActive(false);
                        _GameDownLoadMask.gameObject.SetActive(false);
                        mCurrentGameItem._BtnDownload.gameObject.SetActive(true);
                    }
                }

            }, true);
            GM.NM.AbNet.Reg_DownloadAbSceneProgress(delegate (float data)
            {
                // The reported value is inverted for the fill: 0.25 shows a fill of 0.75, so the
                // bar drains as the value rises from 0 to 1.
                mCurrentGameItem._Progress.fillAmount = 1 - data;
            }, true);
            // The bar starts full and visible, and the download mask is shown, before the request
            // goes out.
            mCurrentGameItem._Progress.fillAmount = 1;
            mCurrentGameItem._Progress.gameObject.SetActive(true);
            _GameDownLoadMask.gameObject.SetActive(true);
            // Needs mCurrentAbGameEntity.Url, which GetOfflineGameInfo fills from a status 2 reply
            // before calling this method.
            GM.NM.AbNet.DownLoadAbScene(mCurrentAbGameEntity.Url, mCurrentAbGameEntity.GameId);
        }

        public void RefreshGameItem()
        {
            // Re-reads the state of the last coin game selected through ReadyGame;
            // mCurrentGameItem stays null until such a selection happens.
            mCurrentGameItem.CheckState();
        }

        private void GetOfflineGame()
        {
            _PlayerSelectMask.SetActive(true);
            // The coroutine is started on GM.PM rather than on this panel, so it is tied to that
            // object's lifetime instead of this one.
            GM.PM.StartCoroutine(GetOfflineGameInfo());
        }

        private IEnumerator GetOfflineGameInfo()
        {
            // Waits mDelayTime seconds first: 1 after a jump from Open, otherwise 0.
            yield return new WaitForSeconds(mDelayTime);
            GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data)
            {
                GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                // Status 1 stores the coin cost and full preview URL, sets this game's
                // Assetbundle_ flag to false and opens the detail page. Status 2 sets the flag to
                // true, takes the download URL and starts the download. Any other status does
                // nothing beyond unregistering.
                if (data["status"].ToString().Equals("1"))
                {
                    mCurrentAbGameEntity.Cost = (int)data["coin"];
                    mCurrentAbGameEntity.PreviewUrl = NetManager.FILE_HOST + data["videoUrl"].ToString();
                    PlayerPrefsX.SetBool("Assetbundle_" + mCurrentAbGameEntity.GameId, false);
                    GM.PM.OpenPage<Panel_GameDetail>(mCurrentAbGameEntity);
                }
                else if (data["status"].ToString().Equals("2"))
                {
                    // A null url value stops here with a toast, before the flag is written or a
                    // download starts.
                    if (data["url"] == null)
                    {
                        GM.PM.Toast("sorry, the url path is null");
                        return;
                    }
                    PlayerPrefsX.SetBool("Assetbundle_" + mCurrentAbGameEntity.GameId, true);
                    mCurrentAbGameEntity.Url = data["url"].ToString();
                    DownloadGameAssetbundle();
                }
            }, true);
            Log.w("get offline");
            // The delay is cleared once the handler is registered, so later requests go out
            // without waiting. The request is sent last, after its handler is in place.
            mDelayTime = 0;
            GM.NM.ShopNet.GetOfflineGameInfo(mCurrentAbGameEntity.GameTag);
        }

        private void OnSpiderClicked()
        {
            // The mask is raised before the reachability check, so it stays raised when the device
            // is offline and the method returns early. In that case neither the game info nor the
            // entity is stored.
            _PlayerSelectMask.SetActive(true);
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            string gameName = "SPIDER";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.SpiderGame, GameInfo.Game.SPIDER_GAME);
            TransitionToPlayerSelect(gameInfo);
            // game_level is false for Spider and true for Rotation; the other coin games do not
            // write it.
            GM.GJ.AddConfigur("game_level", false);
            // mCurrentGameItem._GameId is the id ReadyGame has just stored, 8046 in this case.
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.spider, mCurrentGameItem._GameId, CommonConstants.SceneName.SpiderGame.ToString(), true);
            GetOfflineGame();
        }

        private void OnMultipleCRClicked()
        {
            // Unlike Spider, this handler does not raise the mask before the check, so an offline
            // tap only shows the toast; when online, GetOfflineGame raises the mask.
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            string gameName = "MltipleCR";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.MultipleCricket, GameInfo.Game.MULTIPLE_CRICKET);
            TransitionToPlayerSelect(gameInfo);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.multiple_cricket, mCurrentGameItem._GameId, CommonConstants.SceneName.MultipleCricket.ToString(), true);
            GetOfflineGame();
        }

        private void OnFunMissionClicked()
        {
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            string gameName = "FUNMISSION";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.FunMission, GameInfo.Game.FUN_MISSION);
            // Match mode is switched back on after CreateGameInfo, which always sets it to false;
            // among the coin games only Fun Mission has it on.
            gameInfo.hasMatchMode = true;
            TransitionToPlayerSelect(gameInfo);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.fun_mission, mCurrentGameItem._GameId, CommonConstants.SceneName.FunMission.ToString(), false);
            GetOfflineGame();
        }

        private void OnRotationClicked()
        {
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            string gameName = "ROTATION";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.Rotation, GameInfo.Game.ROTATION);
            TransitionToPlayerSelect(gameInfo);
            GM.GJ.AddConfigur("game_level", true);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.rotation, mCurrentGameItem._GameId, CommonConstants.SceneName.Rotation.ToString(), true);
            GetOfflineGame();
        }

        private void OnPairatesClicked()
        {
            _PlayerSelectMask.SetActive(true);
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            String gameName = "PIRATES";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.Pirates, GameInfo.Game.PIRATES);
            TransitionToPlayerSelect(gameInfo);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.pirate_ship, mCurrentGameItem._GameId, CommonConstants.SceneName.Pirates.ToString(), true);
            GetOfflineGame();
        }

        private void OnTresureHuntClicked()
        {
            _PlayerSelectMask.SetActive(true);
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            String gameName = "TreasureHunt";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.TreasureHunt, GameInfo.Game.TREASUER_HUNT);
            TransitionToPlayerSelect(gameInfo);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.tresure_hunt, mCurrentGameItem._GameId, CommonConstants.SceneName.TreasureHunt.ToString(), true);
            GetOfflineGame();
        }


        private void OnHyperBullClicked()
        {
            _PlayerSelectMask.SetActive(true);
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            String gameName = "HyperBull";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.HyperBull, GameInfo.Game.HYPER_BULL);
            TransitionToPlayerSelect(gameInfo);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.hyper_bull, mCurrentGameItem._GameId, CommonConstants.SceneName.HyperBull.ToString(), true);
            GetOfflineGame();
        }

        private void OnTicTacToeClicked()
        {
            _PlayerSelectMask.SetActive(true);
            if (!GM.NM.IsNetReachable())
            {
                GM.PM.Toast("MNetWorkOffline");
                return;
            }
            String gameName = "TicTacToe";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.TicTacToe, GameInfo.Game.TICTACTOE);
            TransitionToPlayerSelect(gameInfo);
            mCurrentAbGameEntity = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.tictactoe, mCurrentGameItem._GameId, CommonConstants.SceneName.TicTacToe.ToString(), true);
            GetOfflineGame();
        }

        #endregion

        #region 11月组件游戏
        private void OnShootForseClicked()
        {
            // The three practice games in this region only store game info and write no extra
            // configuration.
            String gameName = "SHOOTFORCE";
            GameInfo gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ShootForce, GameInfo.Game.SHOOT_FORCE);
            TransitionToPlayerSelect(gameInfo);
        }
        private void OnCricketCountUpClicked()
        {
            GameInfo gameInfo = CreateGameInfo("CRCOUNTUP", CommonConstants.SceneName.CricketCountUp, GameInfo.Game.CRICKET_COUNT_UP);
            TransitionToPlayerSelect(gameInfo);
        }
        private void OnHalfItClicked()
        {
            GameInfo gameInfo = CreateGameInfo("HALFIT", CommonConstants.SceneName.HalfIt, GameInfo.Game.HALF_IT);
            TransitionToPlayerSelect(gameInfo);
        }
        #endregion

        private GameInfo CreateGameInfo(String gameName, CommonConstants.SceneName sceneName, GameInfo.Game game)
        {
            GameInfo gameInfo = new GameInfo();
            // The medley names are the only ones not looked up as a whole key: "5LEG MEDLEY"
            // becomes "5" followed by the localized LEG text, a space and the localized Medley
            // text. Every other name is used as a language key, and match mode is always set to
            // false.
            String Medley = GM.DBM.CheckLanguageData("LEG") + " " + GM.DBM.CheckLanguageData("Medley");
            switch (gameName)
            {
                case "3LEG MEDLEY": gameInfo.gameName = "3" + Medley; break;
                case "5LEG MEDLEY": gameInfo.gameName = "5" + Medley; break;
                case "7LEG MEDLEY": gameInfo.gameName = "7" + Medley; break;
                default: gameInfo.gameName = GM.DBM.CheckLanguageData(gameName); break;
            }
            gameInfo.game = game;
            gameInfo.hasMatchMode = false;
            gameInfo.sceneName = sceneName;
            return gameInfo;
        }

        private void OnBeyondTopClicked()
        {
            GameInfo gameInfo = new GameInfo();
            gameInfo.game = GameInfo.Game.BEYOND_TOP;
            gameInfo.gameName = GM.DBM.CheckLanguageData("BeyondTop");
            gameInfo.hasMatchMode = false;
            gameInfo.sceneName = CommonConstants.SceneName.BeyondTop;
            // This is the only handler that sets 10 rounds.
            GM.GJ.AddConfigur("RoundCount", 10);
            GBB.round_num = 10;
            GM.DBM.gameInfo = gameInfo;
        }

        private void OnTwoLineClicked()
        {
            // Writes no round count, so the RoundCount and GBB.round_num left by an earlier
            // selection stay in place.
            GameInfo gameInfo = new GameInfo();
            gameInfo.game = GameInfo.Game.TWO_LINE_BATTLE;
            gameInfo.gameName = GM.DBM.CheckLanguageData("TWOLINE");
            gameInfo.hasMatchMode = false;
            gameInfo.sceneName = CommonConstants.SceneName.TwoLineBattle;
            GM.DBM.gameInfo = gameInfo;
        }

        private void OnHideAndSeekClicked()
        {
            GameInfo gameInfo = CreateGameInfo("HIDEAndSEEK", CommonConstants.SceneName.HideAndSeek, GameInfo.Game.HIDE_AND_SEEK);
            TransitionToPlayerSelect(gameInfo);
        }

        private void On3LEGClicked()
        {
            // Each medley length is set up as a 701 zero-one game with PPR 140 and match mode on.
            // Only the display name and MedleyManager.legSetName differ, and the leg count is
            // checked later in LoadPlayerSelectScene.
            GM.GJ.IsMatchMod = mIsMedleyPlay = true;
            GM.GJ.AddConfigur("game_mode", "game_mode_medley");
            GM.GJ.AddConfigur("ZeroOneScore", 701);
            GM.GJ.AddConfigur("ZeroOnePPR", 140);
            GameInfo gameInfo = CreateGameInfo("3LEG MEDLEY", CommonConstants.SceneName.ZeroOneGame, GameInfo.Game.GAME_701);
            // legSetName receives the same raw key that CreateGameInfo matched, not the localized
            // display name.
            MonoSingleton<MedleyManager>.instance.legSetName = "3LEG MEDLEY";
            TransitionToPlayerSelect(gameInfo);
        }

        private void On5LEGClicked()
        {
            GM.GJ.IsMatchMod = mIsMedleyPlay = true;
            GM.GJ.AddConfigur("game_mode", "game_mode_medley");
            GM.GJ.AddConfigur("ZeroOneScore", 701);
            GM.GJ.AddConfigur("ZeroOnePPR", 140);
            GameInfo gameInfo = CreateGameInfo("5LEG MEDLEY", CommonConstants.SceneName.ZeroOneGame, GameInfo.Game.GAME_701);
            MonoSingleton<MedleyManager>.instance.legSetName = "5LEG MEDLEY";
            TransitionToPlayerSelect(gameInfo);
        }

        private void On7LEGClicked()
        {
            GM.GJ.IsMatchMod = mIsMedleyPlay = true;
            GM.GJ.AddConfigur("game_mode", "game_mode_medley");
            GM.GJ.AddConfigur("ZeroOneScore", 701);
            GM.GJ.AddConfigur("ZeroOnePPR", 140);
            GameInfo gameInfo = CreateGameInfo("7LEG MEDLEY", CommonConstants.SceneName.ZeroOneGame, GameInfo.Game.GAME_701);
            MonoSingleton<MedleyManager>.instance.legSetName = "7LEG MEDLEY";
            TransitionToPlayerSelect(gameInfo);
        }

        #region On Online GameClick

        public void OnOnlineGameClick()
        {
            // Hands the tap to the Panel_Home page that GM.PM returns.
            GM.PM.GetPage<Panel_Home>().OnOnlineClick();
        }

        #endregion

        #region coin game
        /// <summary>
        /// Sends requests only while the CoinGameChecked flag is false. That flag is written at the
        /// end of the chain, so if any reply never arrives the next Start repeats the whole check.
        /// Each step registers its handler and sends its request. Inside the handler it unregisters
        /// and starts the next game, so only one of these handlers is registered at a time. The
        /// order is spider, pirates, multiple cricket, fun mission, rotation, hyper bull, treasure
        /// hunt and tic tac toe.
        /// </summary>
        private void CheckCoinGame()
        {
            Log.i("CheckCoinGame");
            if (!PlayerPrefsX.GetBool("CoinGameChecked", false))
            {
                GBEntities.ABGameEntity spiderItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.spider, 8046, CommonConstants.SceneName.SpiderGame.ToString(), true);
                GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data)
                {
                    GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                    // Status 1 and 2 set the Assetbundle_ flag to false and true, as
                    // GetOfflineGameInfo does. Any other status leaves the stored flag unchanged,
                    // and the chain still moves on.
                    if (data["status"].ToString().Equals("1"))
                    {
                        Log.i("set to false spider");
                        PlayerPrefsX.SetBool("Assetbundle_" + spiderItem.GameId, false);
                    }
                    else if (data["status"].ToString().Equals("2"))
                    {
                        Log.i("set to true spider");
                        PlayerPrefsX.SetBool("Assetbundle_" + spiderItem.GameId, true);
                    }

                    GBEntities.ABGameEntity piratesItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.pirate_ship, 8047, CommonConstants.SceneName.Pirates.ToString(), true);
                    GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data1)
                    {
                        GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                        if (data1["status"].ToString().Equals("1"))
                        {
                            Log.i("set to false pirates");
                            PlayerPrefsX.SetBool("Assetbundle_" + piratesItem.GameId, false);
                        }
                        else if (data1["status"].ToString().Equals("2"))
                        {
                            Log.i("set to true pirates");
                            PlayerPrefsX.SetBool("Assetbundle_" + piratesItem.GameId, true);
                        }

                        GBEntities.ABGameEntity multipleCRItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.multiple_cricket, 8048, CommonConstants.SceneName.MultipleCricket.ToString(), true);
                        GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data2)
                        {
                            GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                            if (data2["status"].ToString().Equals("1"))
                            {
                                Log.i("set to false multipleCR");
                                PlayerPrefsX.SetBool("Assetbundle_" + multipleCRItem.GameId, false);
                            }
                            else if (data2["status"].ToString().Equals("2"))
                            {
                                Log.i("set to true multipleCR");
                                PlayerPrefsX.SetBool("Assetbundle_" + multipleCRItem.GameId, true);
                            }

                            GBEntities.ABGameEntity funmissionItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.fun_mission, 8049, CommonConstants.SceneName.FunMission.ToString(), true);
                            GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data3)
                            {
                                GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                                if (data3["status"].ToString().Equals("1"))
                                {
                                    Log.i("set to false funmission");
                                    PlayerPrefsX.SetBool("Assetbundle_" + funmissionItem.GameId, false);
                                }
                                else if (data3["status"].ToString().Equals("2"))
                                {
                                    Log.i("set to true funmission");
                                    PlayerPrefsX.SetBool("Assetbundle_" + funmissionItem.GameId, true);
                                }

                                GBEntities.ABGameEntity rotationItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.rotation, 8050, CommonConstants.SceneName.Rotation.ToString(), true);
                                GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data4)
                                {
                                    GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                                    if (data4["status"].ToString().Equals("1"))
                                    {
                                        Log.i("set to false rotation");
                                        PlayerPrefsX.SetBool("Assetbundle_" + rotationItem.GameId, false);
                                    }
                                    else if (data4["status"].ToString().Equals("2"))
                                    {
                                        Log.i("set to true rotation");
                                        PlayerPrefsX.SetBool("Assetbundle_" + rotationItem.GameId, true);
                                    }

                                    GBEntities.ABGameEntity hyperbullItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.hyper_bull, 8052, CommonConstants.SceneName.HyperBull.ToString(), true);
                                    GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data5)
                                    {
                                        GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                                        if (data5["status"].ToString().Equals("1"))
                                        {
                                            Log.i("set to false hyperbull");
                                            PlayerPrefsX.SetBool("Assetbundle_" + hyperbullItem.GameId, false);
                                        }
                                        else if (data5["status"].ToString().Equals("2"))
                                        {
                                            Log.i("set to true hyperbull");
                                            PlayerPrefsX.SetBool("Assetbundle_" + hyperbullItem.GameId, true);
                                        }

                                        GBEntities.ABGameEntity TresureHuntItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.tresure_hunt, 8053, CommonConstants.SceneName.TreasureHunt.ToString(), true);
                                        GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data6)
                                        {
                                            GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                                            if (data6["status"].ToString().Equals("1"))
                                            {
                                                Log.i("set to false TresureHunt");
                                                PlayerPrefsX.SetBool("Assetbundle_" + TresureHuntItem.GameId, false);
                                            }
                                            else if (data6["status"].ToString().Equals("2"))
                                            {
                                                Log.i("set to true TresureHunt");
                                                PlayerPrefsX.SetBool("Assetbundle_" + TresureHuntItem.GameId, true);
                                            }

                                            GBEntities.ABGameEntity TicTacToeItem = new GBEntities.ABGameEntity(ShopNetController.OFFLINE_GAME_TAG.tictactoe, 8054, CommonConstants.SceneName.TicTacToe.ToString(), true);
                                            GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data7)
                                            {
                                                GM.NM.ShopNet.UnReg_GetOfflineGameInfo();
                                                if (data7["status"].ToString().Equals("1"))
                                                {
                                                    Log.i("set to false TicTacToe");
                                                    PlayerPrefsX.SetBool("Assetbundle_" + TicTacToeItem.GameId, false);
                                                }
                                                else if (data7["status"].ToString().Equals("2"))
                                                {
                                                    Log.i("set to true TicTacToe");
                                                    PlayerPrefsX.SetBool("Assetbundle_" + TicTacToeItem.GameId, true);
                                                }
                                                // Reached only after all eight replies; the item
                                                // states are then refreshed from the new flags.
                                                PlayerPrefsX.SetBool("CoinGameChecked", true);
                                                CheckStateAllCoinGames();
                                            }, true);
                                            GM.NM.ShopNet.GetOfflineGameInfo(TicTacToeItem.GameTag);
                                        }, true);

                                        GM.NM.ShopNet.GetOfflineGameInfo(TresureHuntItem.GameTag);
                                    }, true);
                                    GM.NM.ShopNet.GetOfflineGameInfo(hyperbullItem.GameTag);
                                }, true);
                                GM.NM.ShopNet.GetOfflineGameInfo(rotationItem.GameTag);
                            }, true);
                            GM.NM.ShopNet.GetOfflineGameInfo(funmissionItem.GameTag);
                        }, true);
                        GM.NM.ShopNet.GetOfflineGameInfo(multipleCRItem.GameTag);
                    }, true);
                    GM.NM.ShopNet.GetOfflineGameInfo(piratesItem.GameTag);
                }, true);
                // The first request of the chain is sent only after its handler has been
                // registered above.
                GM.NM.ShopNet.GetOfflineGameInfo(spiderItem.GameTag);
            }
            else
            {
                Log.i("coin games checked");
                // Already checked: item states come straight from the stored flags with no network
                // request.
                CheckStateAllCoinGames();
            }
        }

        private void CheckStateAllCoinGames()
        {
            // The true argument includes inactive children, so items on hidden pages are refreshed
            // too. Only the eight coin game ids are touched.
            GameItem[] gameItems = base.GetComponentsInChildren<GameItem>(true);
            for (int i = 0; i < gameItems.Length; i++)
            {
                if (gameItems[i]._GameId == 8047 ||
                    gameItems[i]._GameId == 8046 ||
                    gameItems[i]._GameId == 8048 ||
                    gameItems[i]._GameId == 8049 ||
                    gameItems[i]._GameId == 8050 ||
                    gameItems[i]._GameId == 8052 ||
                    gameItems[i]._GameId == 8053 ||
                    gameItems[i]._GameId == 8054)
                {
                    gameItems[i].CheckState();
                }
            }
        }
        #endregion
    }
}
