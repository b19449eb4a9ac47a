/*
 * Handles the option button and the option menu during a game. ShowOptionMenu opens the menu and
 * pauses the game. Each menu button handler plays a sound and closes the menu through
 * HideOptionMenu, which resumes the game; most then open a confirmation panel, while the
 * player-select and player-change buttons act at once. The virtual methods at the end carry out
 * actions directly: reversing a round, restarting, or leaving for the game-select, top or
 * animal-select page. The leaving methods stop the music, quit the game, call MedleyManager's
 * Init, call DBM.StopGame and jump to a page, each in its own order.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Online.Game;

namespace DRAVOVIA.Game.UI {
	/** 遊戲界面選項按鈕部份 */
	public class Panel_GameOption : MonoBehaviour {
		/** 遊戲中選項面板 */
		public AirPanel _Panel_OptionMenu;
		/** 換輪次面板 */
		public AirPanel _Panel_RoundReverse;
		/** 重新開始遊戲面板 */
		public AirPanel _Panel_GameRestart;
		/** 跳回首頁面板 */
		public AirPanel _Panel_BackToTop;
		/** 跳回遊戲選擇面板 */
		public AirPanel _Panel_BackToGameSelect;
		/** 遊戲玩法介紹面板 */
		public AirPanel _Panel_Help;
		/** SNS */
		public AirPanel _Panel_SNS;

		/// <summary>
		/// When false, OnRoundResetClick returns before doing anything.
		/// </summary>
		public bool _OpenReset = true;

		// Use this for initialization
		void Start () {

		}

		/** 按下選項按鈕click */
		public void OnRoundReverseClick() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			_Panel_RoundReverse.Open();
			HideOptionMenu();
		}

		/** 按下選項按鈕click */
		public void OnRoundResetClick() {
			if(!_OpenReset)
				return;
			
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			// Opens the same round-reverse panel as OnRoundReverseClick; the two handlers differ
			// only in the _OpenReset check.
			_Panel_RoundReverse.Open();
			HideOptionMenu();
		}
		
		/** 按下重新開始遊戲click */
		public void OnRestartGameClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			HideOptionMenu();
			_Panel_GameRestart.Open();
		}
		
		/** 按下回到玩家選擇page按鈕click */
		public void OnBackToPlayerSelectClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			// This handler leaves the game at once, with no confirmation panel and no LED
			// OptionTap.
			HideOptionMenu();
			GM.GJ.AddConfigur("UIJumpTarget", 0, false);
			// The name is saved before StopGame and then chooses the route: a name containing
			// "Animal" retries the game and returns to the animal ready page, and any other name
			// quits to player select.
			string preGameName = GM.DBM.gameInfo.gameName;
			GM.Sound.StopBGM();
			GM.DBM.StopGame();
			MonoSingleton<MedleyManager>.instance.Init();
			if (preGameName.Contains("Animal")){
				GM.GJ.RetryAnimalGame();
				GM.PM.JumpBack2AnimalReady();
			} else {
				GM.GJ.QuitGame();
				GM.PM.JumpBack2PlayerSelect();
			}
		}
		
		/** 按下回到遊戲選擇page按鈕click */
		public void OnBackToGameSelectClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			HideOptionMenu();
			_Panel_BackToGameSelect.Open();
		}

		public void OnBackToTopClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			HideOptionMenu();
			_Panel_BackToTop.Open();
		}

		public void OnSNSClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			HideOptionMenu();
			_Panel_SNS.Open();
		}
		
		/** 按下遊戲玩法介紹click */
		public void OnHowToPlayClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			HideOptionMenu();
			_Panel_Help.Open();
		}

		/** 按下變更玩家數click */
		public void OnPlayerChangeClicked() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			GM.LEDController.OptionTap();
			HideOptionMenu();
 			GM.GJ.ChangePlayer();
		}
		
		/** 顯示選項面板 */
		public virtual void ShowOptionMenu() {
 			GM.Sound.PlaySE(SE.Channel.OPTION_BUTTON, true);
			GM.LEDController.OptionTap();
			_Panel_OptionMenu.Open();
			// The game stays paused until HideOptionMenu, which every menu button handler above
			// calls.
			GM.GJ.PauseGame();

			if (GM.PM.IsPageActive<Panel_OnlineTip_SelfBleBreak>()) {
				GM.PM.GetPage<Panel_OnlineTip_SelfBleBreak>().Close();
			}
		}
		
		/** 隱藏選項面板 */
		public virtual void HideOptionMenu() {
			_Panel_OptionMenu.Close();
			GM.GJ.ResumeGame();
		}

		/** 換輪次 */
		public virtual void ReverseRound() {
			// ClickReverse is set to true before ReverseRound is called.
			GM.GJ.ClickReverse = true;
			GM.GJ.ReverseRound();
		}

		/** 重新開始遊戲 */
		public virtual void ReStartGame() {
			GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
			// Unlike the menu button handlers, this method leaves the option menu open and the
			// game paused, and does not call HideOptionMenu.
			GM.GJ.RestartGame();
		}

		/** 跳到遊戲選擇 */
		public virtual void Jump2GameSelect() {
			GM.Sound.StopBGM();
			GM.GJ.QuitGame();
			MonoSingleton<MedleyManager>.instance.Init();
			GM.DBM.StopGame();
			GM.PM.JumpBack2GameSelect();
		}
		
		/** 跳到首頁 */
		public virtual void Jump2Top() {
			GM.DBM.StopGame();
			GM.GJ.QuitGame();
			MonoSingleton<MedleyManager>.instance.Init();
			GM.Sound.StopBGM();
			GM.PM.JumpBack2Top();
		}

		public virtual void OnGoToAnimalSelectButtonClicked() {
			GM.Sound.StopBGM();
			GM.GJ.QuitGame();
			MonoSingleton<MedleyManager>.instance.Init();
			GM.DBM.StopGame();
			GM.PM.JumpBack2AnimalSelect();
		}
	}
}
