/*
 * Help panel that, on Open, picks a rule page from _GameName and asks _Panel_Rules to open it by a
 * fixed page name. Each Show method starts the LoadFile coroutine, which waits 0.1 seconds and
 * then calls OpenWith with its string. Start adds a Fence prefab from Resources as a child
 * anchored to the panel.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Main.UI.Rule;

namespace DRAVOVIA.Main.UI
{
	/// <summary>
	/// ゲーム準備画面のHELPボタン押下後に開く
	/// </summary>
	public class Panel_Game_Help : AirPanel
    {
		public UITexture howToPlayTexture;
		public GameName _GameName;
        public Panel_New_Rules _Panel_Rules;

        private void Start()
        {
            // SetAnchor is applied to the loaded prefab with zero offsets on each side before
            // AddChild makes the child copy under this panel.
            GameObject obj = Resources.Load<GameObject>("Prefabs/GUI/Fence");
            obj.GetComponent<UIWidget>().SetAnchor(this.gameObject, 0, 0, 0, 0);
            NGUITools.AddChild(this.gameObject, obj);
        }

		public override void Open()
		{
			// base.Open runs before the page is chosen; a _GameName with no case opens nothing.
			base.Open();
			switch (_GameName)
			{
				case GameName.TARGET_BULL:
					ShowTargetBull();
					break;

				case GameName.TARGET_T20:
					ShowTargetT20();
					break;

				case GameName.TARGET_HAT:
					ShowTargetHat();
					break;

				case GameName.TARGET_HORSE:
					ShowTargetHorse();
					break;

				case GameName.TARGET_CHOICE:
					ShowTargetChoice();
					break;

                // SHOOT_FORSE is the enum member's own spelling; it maps to the ShootForce page.
                case GameName.SHOOT_FORSE:
                    ShowShootForce();
                    break;

                case GameName.GAME_301:
                    ShowZeroOne();
                    break;

                case GameName.STANDARD_CRICKET:
                    ShowStandardCricket();
                    break;

                case GameName.COUNT_UP:
                    ShowCountUp();
                    break;

                case GameName.HALF_IT:
                    ShowHalfIt();
                    break;

                case GameName.CRICKET_COUNT_UP:
                    ShowCricketCountUp();
                    break;

                case GameName.SPIDER:
                    ShowSpider();
                    break;

                case GameName.ANIMAL:
                    ShowAnimalButtle();
                    break;

                case GameName.PIRATES:
                    ShowPirates();
                    break;

                case GameName.MULTIPLE_CRCKET:
                    ShowMultipleCR();
                    break;

                case GameName.FUN_MISSION:
                    ShowFunmission();
                    break;

                case GameName.ROTATION:
                    ShowRotation();
                    break;

                case GameName.BEYOND_TOP:
                    ShowBeyondTop();
                    break;

                case GameName.HYPER_BULL:
                    ShowHyperBull();
                    break;

                case GameName.TREASUER_HUNT:
                    ShowTreasureHunt();
                    break;
                case GameName.TICTACTOE:
                    ShowTICTACTOE();
                    break;

                default:
					break;
			}
        }

        /// <summary>
        /// The 0.1-second wait puts the OpenWith call in a later frame than Open, and gameName is
        /// passed to OpenWith as is.
        /// </summary>
        public IEnumerator LoadFile(string gameName)
        {
            yield return new WaitForSeconds(0.1f);
            _Panel_Rules.OpenWith(gameName);
        }

        public void ShowCountUp()
        {
            // Each Show method differs only in the fixed page name it hands to LoadFile, spelled
            // exactly as written here, for example HarfIt for HALF_IT.
            StartCoroutine(LoadFile("CountUp"));
        }
        public void ShowSpider()
        {
            StartCoroutine(LoadFile("Spider"));
        }
        public void ShowPirates()
        {
            StartCoroutine(LoadFile("Pirates"));
        }
        public void ShowMultipleCR()
        {
            StartCoroutine(LoadFile("MultipleCricket"));
        }
        public void ShowFunmission()
        {
            StartCoroutine(LoadFile("FunMission"));
        }
        public void ShowRotation()
        {
            StartCoroutine(LoadFile("Rotation"));
        }
        public void ShowZeroOne()
        {
            StartCoroutine(LoadFile("ZeroOneGame"));
        }
        public void ShowStandardCricket()
        {
            StartCoroutine(LoadFile("StandardCricket"));
        }
        public void ShowCutThroat()
        {
            StartCoroutine(LoadFile("CutThroatCricket"));
        }
        public void ShowHiddenStandardCricket()
        {
            StartCoroutine(LoadFile("HiddenCricket"));
        }
        public void ShowHiddenCutThroat()
        {
            StartCoroutine(LoadFile("HiddenCutThroat"));
        }
        public void ShowCricketCountUp()
        {
            StartCoroutine(LoadFile("CricketCountUp"));
        }
        public void ShowHalfIt()
        {
            StartCoroutine(LoadFile("HarfIt"));
        }
        public void ShowBeyondTop()
        {
            StartCoroutine(LoadFile("BeyondTop"));
        }
        public void ShowHyperBull()
        {
            StartCoroutine(LoadFile("HyperBull"));
        }
        public void ShowTreasureHunt()
        {
            StartCoroutine(LoadFile("TreasureHunt"));
        }
        public void ShowAnimalButtle()
        {
            StartCoroutine(LoadFile("AnimalBattle"));
        }
        public void ShowOniren()
        {
            StartCoroutine(LoadFile("ONIREN"));
        }
        public void ShowShootForce()
        {
            StartCoroutine(LoadFile("ShootForce"));
        }
        public void ShowTwoLine()
        {
            StartCoroutine(LoadFile("TwoLine"));
        }
        public void ShowHideAndSeek()
        {
            StartCoroutine(LoadFile("HideAndSeek"));
        }
        public void ShowTargetBull()
        {
            // The target games each map to their own page: TARGET_BULL to TargetBull, TARGET_T20
            // to TargetT20, and so on through TARGET_CHOICE.
            StartCoroutine(LoadFile("TargetBull"));
        }
        public void ShowTargetT20()
        {
            StartCoroutine(LoadFile("TargetT20"));
        }
        public void ShowTargetHat()
        {
            StartCoroutine(LoadFile("TargetHat"));
        }
        public void ShowTargetHorse()
        {
            StartCoroutine(LoadFile("TargetHorse"));
        }
        public void ShowTargetChoice()
        {
            StartCoroutine(LoadFile("TargetChoice"));
        }
        public void ShowTICTACTOE()
        {
            // TICTACTOE in the enum maps to the page name TicTacToe, with mixed case.
            StartCoroutine(LoadFile("TicTacToe"));
        }
    }
}
