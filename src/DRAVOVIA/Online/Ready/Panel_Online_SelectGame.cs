/*
 * Online game-select menu. Awake matches the two auto-handicap toggle pairs and icons to saved
 * settings and shows the activity score while an activity runs. Open resets the online game index,
 * registers select.game.back (whose reply moves to the player hall) and may jump straight to a
 * game or panel from a one-shot saved index. Selecting 01, Cricket or a practice sub-game lights
 * the LED and asks the server. The handicap handlers send the choice to the server and update the
 * toggles and icon together.
 */
using UnityEngine;
using TeldaDor;
using LitJson;
using Vectrosity;
namespace DRAVOVIA.Online.Ready
{
	public class Panel_Online_SelectGame : AirPanel
	{
		public GameObject _OnlineActivityWidget;
		public UILabel _Point;

		public GameObject _01HandicapIcon, _CRHandicapIcon;
		public UIToggle _01HandicapON, _01HandicapOFF, _CRHandicapON, _CRHandicapOFF;

		

		/// <summary>
		/// Awake runs once, so later changes reach the toggles only through the handicap handlers
		/// below.
		/// </summary>
		void Awake()
		{
			_01HandicapIcon.SetActive(false);
			_CRHandicapIcon.SetActive(false);

			// Each toggle pair is kept mutually exclusive, and its icon follows the ON toggle.
			bool statu01 = PrefsUtil.IsAutoHandicapNative(GameJudge.OnlineGameCode.ONLINE_GAMECODE_01);
			_01HandicapON.value = statu01;
			_01HandicapOFF.value = !statu01;
			_01HandicapIcon.SetActive(statu01);

			bool statuCR = PrefsUtil.IsAutoHandicapNative(GameJudge.OnlineGameCode.ONLINE_GAMECODE_CR);
			_CRHandicapON.value = statuCR;
			_CRHandicapOFF.value = !statuCR;
			_CRHandicapIcon.SetActive(statuCR);

			if (GM.NM.OnlineNet.IsOnlineActivity)
			{
				_OnlineActivityWidget.SetActive(true);
				_Point.text = GM.NM.OnlineNet.OnlineAcitivitySumScore.ToString();
			}
			else
			{
				_OnlineActivityWidget.SetActive(false);
			}
		}

		public override void Open()
		{
            GM.LEDController.ResetLED();        
			// Registered before any jump below, so a game chosen by Select01Game or
			// SelectCricketGame gets its reply routed here.
			GM.NM.OnlineNet.Reg_Callback("select.game.back", this.gameObject, false);
			GM.GJ.OnlineGameIndex = GameJudge.OnlineGameCode.ONLINE_GAMECODE_OUT;

			base.Open();

			// The saved index is read and then reset to 0, so the jump happens only on the first
			// Open after it is set. 1 selects 01, 2 selects Cricket, 3 opens options, 4 opens
			// practice, and anything else only resets the LED to the lobby.
			int jump2Game = PlayerPrefs.GetInt ("ReplayOnlineGameIndex", 0);
			// 游戏结束后，如果Replay和OnlineChanllenge就直接进各种页面
			// 只有每次试用的第一次有效
			PlayerPrefs.SetInt ("ReplayOnlineGameIndex", 0);

			switch (jump2Game)
			{
			case 1:
				this.Select01Game ();
				break;
			case 2:
				this.SelectCricketGame ();
				break;
			case 3:
				this.OpenOnlineOption ();
				break;
			case 4:
				this.OpenPracticeUI ();
				break;
			default:
				GM.LEDController.OnlineRoby();
				break;
			}

			// The announcement shows unless ShowOnlinAnnounce was saved as a value other than 1;
			// it defaults to 1.
			if (PlayerPrefs.GetInt ("ShowOnlinAnnounce", 1) == 1) 
				GM.PM.GetPage<Panel_Online_Announce> ().Open ();

		}

		private void OnDisable()
		{
			// Removes the registration that Open made, so replies stop reaching this panel once it
			// is disabled.
			GM.NM.OnlineNet.UnReg_Callback("select.game.back", this.gameObject);
		}

		public override void GoBack()
		{
			// Logs out of the online service before the base panel navigates back.
			GM.NM.OnlineNet.LogoutOnline(false);
			base.GoBack();
		}


		public void OpenOnlineOption()
		{
			GM.PM.GetPage<Panel_OnlineGameOption>().Open();
		}

		public void Select01Game()
		{
			GM.LEDController.SelectGame(0, true);
			GM.NM.OnlineNet.SelectGameBy(GameJudge.OnlineGameCode.ONLINE_GAMECODE_01, string.Empty);
		}
		public void SelectCricketGame()
		{
			GM.LEDController.SelectGame(1, true);
			GM.NM.OnlineNet.SelectGameBy(GameJudge.OnlineGameCode.ONLINE_GAMECODE_CR, string.Empty);
		}
		public void SelectPracticeGame(string subGame)
		{
            GM.LEDController.SelectGame(2, true);
			// Practice always sends the game with the current player's auto handicap cleared to 0.
			GM.DBM.CurrentPlayer.autoHandicap = 0;
			GM.NM.OnlineNet.SelectGameBy(GameJudge.OnlineGameCode.ONLINE_GAMECODE_PRACTICE, subGame);
		}

		private void select_game_back_Callback(JsonData data)
		{
			GM.PM.GoPage<Panel_Online_PlayerHall>();

		}

		public void OpenPracticeUI()
		{
			GM.LEDController.SelectGame(2, true);
			GM.PM.GetPage<Panel_PracticeGameSelect>().Open();
		}
		public void OpenCampaign()
		{
			GM.PM.GetPage<Panel_Campaign>().Open();
		}

		public void On01AutoHandicap()
		{
			GM.NM.OnlineNet.ToggleAutoHandicap(GameJudge.OnlineGameCode.ONLINE_GAMECODE_01, true);
			_01HandicapON.value = true;
			_01HandicapOFF.value = false;
			_01HandicapIcon.SetActive(true);
		}
		public void Off01AutoHandicap()
		{
			GM.NM.OnlineNet.ToggleAutoHandicap(GameJudge.OnlineGameCode.ONLINE_GAMECODE_01, false);
			_01HandicapON.value = false;
			_01HandicapOFF.value = true;
			_01HandicapIcon.SetActive(false);
		}

		public void OnCRAutoHandicap()
		{
			GM.NM.OnlineNet.ToggleAutoHandicap(GameJudge.OnlineGameCode.ONLINE_GAMECODE_CR, true);
			_CRHandicapON.value = true;
			_CRHandicapOFF.value = false;
			_CRHandicapIcon.SetActive(true);
		}
		public void OffCRAutoHandicap()
		{
			GM.NM.OnlineNet.ToggleAutoHandicap(GameJudge.OnlineGameCode.ONLINE_GAMECODE_CR, false);
			_CRHandicapON.value = false;
			_CRHandicapOFF.value = true;
			_CRHandicapIcon.SetActive(false);
		}

	}
}
