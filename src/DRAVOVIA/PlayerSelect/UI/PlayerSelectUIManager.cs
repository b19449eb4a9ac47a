/*
 * Drives the player-select screen. On start it resets the mode buttons and panels, and it switches
 * between the singles and doubles layouts and toggles the auto-handicap visuals. A start-button
 * press becomes a prepared player list and a scene load. Each start handler follows the same
 * order: reset the LEDs, return if GBB.player_num is 0, set IsVSMod, store the destination in
 * mLoadLevelName, run the exit animation, then call ReadyPlayers. The exit animation ends in a
 * fade-out whose callback, FadeOutAnimationFinished, loads the stored scene, so mLoadLevelName is
 * the state shared between the handlers and that callback. Guest logins arrive through a callback
 * registered in Start and unregistered when the exit begins.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using DRAVOVIA.Game;
using TeldaDor;
using DRAVOVIA.Main.UI;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class PlayerSelectUIManager : UIManager
	{
		/// <summary>
		/// Scene to load when the fade-out finishes; an empty string makes FadeOutAnimationFinished
		/// return without loading, and the back paths leave it empty.
		/// </summary>
		string mLoadLevelName;
		/// <summary>
		/// Both entries receive the same option summary text from MasterSettingLabelSet.
		/// </summary>
		public UILabel[] SettingLabel;
		public GameObject OptionPanel;

        [SerializeField]
        public AirPanel _Panel_FirstIn;

		/// <summary>
		/// Last value passed to AutohandicapSetting; only the single and doubles start handlers
		/// copy it into the "AutoHandicap" config.
		/// </summary>
		bool mAutohandicap;

        public GameObject _HandicapIcon;

        /// <summary>
        /// _BG, _Animation, _Btnbgcolor and _EntryBgtexture are indexed 0 for normal and 1 for auto
        /// handicap.
        /// </summary>
        public GameObject[] _BG;
        public GameObject[] _Animation;

        public UnityEngine.Color[] _Btnbgcolor;
        public UITexture[] _BtnBg;

        public Texture[] _EntryBgtexture;
        public UITexture _EntryBg;

		/// <summary>
		/// Filled from the doubles panel's DoublesTeam by GetDoublesEntryList and read by index in
		/// GetDoublesGBPlayer.
		/// </summary>
		List<PlayerEntity> entryList = new List<PlayerEntity>();

		/// <summary>
		/// Index 0 is the singles panel; index 1 is the doubles panel, which carries the
		/// DoublesTeam component.
		/// </summary>
		public GameObject[] _SwitchUI;
		public GameObject playerListObject;
		public GameObject footerButtonGridObject;

		public GameObject _VSitem;

		void Start()
		{
			GM.Sound.PlayBGM(BGM.Channel.Main);
			GM.GJ.IsVSMod = false;
			MedleyManager.instance.Init();
			ResetUI();
			// Paired with UnReg_GuestLogin in StartTransitionAnimation, so guests can be added
			// until a game start begins the exit.
			GM.NM.GuestNet.Reg_GuestLogin(OnGuestLoginCallBack,true);
			OptionPanel.GetComponent<SettingPanel>().ChackUseOption(GM.DBM.CurrentGameId);
			GM.LEDController.EndlessPurple();
			GM.PM.ShowBoardSearchPanel();
		}

		void Update()
		{
			// Runs every frame, so the option mask follows the player count as players are added
			// or removed.
			OptionPanel.GetComponent<SettingPanel>().ChackUpdateOptionMask(GM.DBM.CurrentGameId, GBB.player_num);
		}

		public void AutohandicapSetting(bool flag){
			mAutohandicap = flag;

			_HandicapIcon.SetActive(flag);

            // num selects which of each pair of backgrounds, animations, colours and entry
            // textures is shown: 1 with handicap, 0 without.
            int num = 0;
            if (flag)
            {
                _BG[0].SetActive(false);
                _BG[1].SetActive(true);
                _Animation[0].SetActive(false);
                _Animation[1].SetActive(true);
                num = 1;
            }
            else
            {
                _BG[1].SetActive(false);
                _BG[0].SetActive(true);
                _Animation[1].SetActive(false);
                _Animation[0].SetActive(true);
                num = 0;
            }

            foreach (var item in _BtnBg)
            {
                item.color = _Btnbgcolor[num];
                _EntryBg.mainTexture = _EntryBgtexture[num];
            }

			// Passes the flag on so the singles slot windows and the doubles team both swap their
			// base sprites too.
			SelectedPlayerWindowGrid.instance.UpdatePlayerBase(flag);
			_SwitchUI[1].GetComponent<DoublesTeam>().UpdatePlayerBase(flag);
		}

		public override void OnBackButtonClicked()
		{
			GM.GJ.IsMatchMod = false;
			mLoadLevelName = string.Empty;
			GM.Sound.StopBGM();
			this.back2Gameselect();
		}

		public void Back2Family(){
			GM.GJ.IsMatchMod = false;
			mLoadLevelName = string.Empty;
			GM.Sound.StopBGM();

			// Exit motion shared with back2Gameselect and StartTransitionAnimation: the footer
			// drops to local y -400 over 0.3 s, and the player list moves to y 80 after a 0.1 s
			// delay; only the fade-out callback differs.
			iTween.MoveTo(footerButtonGridObject, iTween.Hash("y", -400, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));

			iTween.MoveTo(playerListObject, iTween.Hash("y", 80, "islocal", true, "delay", 0.1f, "time", 0.3f ,"easetype", iTween.EaseType.easeInQuad));

			ElsaDexBackGround.instance.PlayExitAnimation();
			GetComponentInChildren<GameNameLabel>().PlayFadeOutAnimation();
			FadeOutContainer.instance.StartFadeOut(Go2Family);


		}
		void Go2Family(){
			// Stores 4 under MyPageJumpIndex in PlayerPrefs before the MyPage scene loads.
			PlayerPrefs.SetInt("MyPageJumpIndex", 4);
            GM.PM.LoadScene(Conster.SceneName.MyPage, true);
		}

		void back2Gameselect(){

			iTween.MoveTo(footerButtonGridObject, iTween.Hash("y", -400, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));

			iTween.MoveTo(playerListObject, iTween.Hash("y", 80, "islocal", true, "delay", 0.1f, "time", 0.3f ,"easetype", iTween.EaseType.easeInQuad));

			ElsaDexBackGround.instance.PlayExitAnimation();
			GetComponentInChildren<GameNameLabel>().PlayFadeOutAnimation();
			FadeOutContainer.instance.StartFadeOut(GM.PM.JumpBack2GameSelect);
		}

		void ResetUI()
		{
			// The count is cleared first because SwitchPlayerSelectUI and the button Show calls
			// below read GBB.player_num when setting button state.
			GBB.player_num = 0;
			SwitchPlayerSelectUI(0);
			this.AutohandicapSetting(false);

			// Games with a match mode show the option summary and the single and doubles buttons,
			// and hide the plain game start button; other games hide the single mode button.
			if ( GM.DBM.gameInfo.hasMatchMode )
			{
				this.MasterSettingLabelSet();
				SingleModeButton.instance.Show();
				if(GetComponentInChildren<GameStartButton>() != null){
					GetComponentInChildren<GameStartButton>().Hide();
				}

				if(GM.GJ.IsMatchMod)
				{
					_VSitem.SetActive(true);
					DoublesButton.instance.Show();
				}
				else{
					DoublesButton.instance.Show();
				}


			}
			else
			{
				SingleModeButton.instance.DisShow();
			}

			// The ChoiceChallenge scene uses the target select button in place of the plain start
			// button.
			if (GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.ChoiceChallenge)
			{
				TargetSelectButton.instance.Show();
				if(GetComponentInChildren<GameStartButton>() != null){
					GetComponentInChildren<GameStartButton>().Hide();
				}
			}
		}


		public void OnOptionClicked(){
			this.OnOptionButtonClicked();
		}


		/// <summary>
		/// Index 0 selects singles and any other value selects doubles. The layouts are swapped
		/// through panel alpha rather than activation, and the entry list is copied and the UI
		/// redrawn after IsDoubles is set.
		/// </summary>
		public void SwitchPlayerSelectUI(int index){
			if( index == 0 )
			{
				GM.PM.GetPage<PlayerListContainer>().IsDoubles = false;
				_SwitchUI[0].GetComponent<UIPanel>().alpha = 1;
				_SwitchUI[1].GetComponent<UIPanel>().alpha = 0;
				// In match mode the VS item stays visible even in the singles layout.
				if(!GM.GJ.IsMatchMod)
				{
					_VSitem.SetActive(false);
				}

				SingleModeButton.instance.Show();
				MatchModeButton.instance.DisShow();
				DoublesButton.instance.GetComponent<UISprite>().spriteName = "DoublesBtn";
			}else{
				GM.PM.GetPage<PlayerListContainer>().IsDoubles = true;
				_SwitchUI[1].GetComponent<UIPanel>().alpha = 1;
				_SwitchUI[0].GetComponent<UIPanel>().alpha = 0;

				MatchModeButton.instance.Show();
				SingleModeButton.instance.DisShow();
				_VSitem.SetActive(true);
				DoublesButton.instance.GetComponent<UISprite>().spriteName = "Singles";
			}
			GM.PM.GetPage<PlayerListContainer>().CopyEntryList();
			GM.PM.GetPage<PlayerListContainer>().UpdateUI();
		}

		void StartTransitionAnimation()
		{
			GM.NM.GuestNet.UnReg_GuestLogin(OnGuestLoginCallBack);

			iTween.MoveTo(footerButtonGridObject, iTween.Hash("y", -400, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));

			iTween.MoveTo(playerListObject, iTween.Hash("y", 80, "islocal", true, "delay", 0.1f, "time", 0.3f ,"easetype", iTween.EaseType.easeInQuad));

			ElsaDexBackGround.instance.PlayExitAnimation();
			GetComponentInChildren<GameNameLabel>().PlayFadeOutAnimation();
			FadeOutContainer.instance.StartFadeOut(FadeOutAnimationFinished);
		}

		void FadeOutAnimationFinished()
		{
			// Empty after the back paths, so no scene is loaded.
			if ( mLoadLevelName.Equals(string.Empty) ) { return; }

			// Each listed scene name first loads a fixed game id through LoadGame and then loads
			// the scene; any other name goes straight to LoadScene.
			if ( mLoadLevelName.Equals(Conster.SceneName.SpiderGame.ToString()))
			{
				GM.DBM.LoadGame(8046);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.Pirates.ToString()))
			{
				GM.DBM.LoadGame(8047);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.MultipleCricket.ToString()))
			{
				GM.DBM.LoadGame(8048);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.FunMission.ToString()))
			{
				GM.DBM.LoadGame(8049);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.Rotation.ToString()))
			{
				GM.DBM.LoadGame(8050);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.HyperBull.ToString()))
			{
				GM.DBM.LoadGame(8052);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.TreasureHunt.ToString()))
			{
				GM.DBM.LoadGame(8053);
			}
			else if ( mLoadLevelName.Equals(Conster.SceneName.TicTacToe.ToString()))
			{
				GM.DBM.LoadGame(8054);
			}
			Log.i("mLoadLevelName:" + mLoadLevelName);
			GM.PM.LoadScene(mLoadLevelName,false);
		}


		public void MasterSettingLabelSet(){

			// The key built here is "medley_index1"; a value of "medley_type_CR" leaves both
			// labels unchanged.
			string ModeIndex = GM.GJ.GetConfigur<string>("medley_index" + 1.ToString());

			if(ModeIndex == "medley_type_CR"){
				return;
			}

			StringBuilder optionText = new StringBuilder();
			int outputCounter = 0;
			// Only flag indexes 0 to 4 produce a line, and later flags are skipped. For example,
			// with only flags 1 and 2 set, the text is "DOUBLE IN\nDOUBLE OUT\n" and outputCounter
			// is 2.
			for(int i = 0 ; i < GBB.option_flgs.Length ; i ++){
				bool flag = GBB.option_flgs[i];

				switch (i) {
					case 0 :
						if(flag){
							optionText.Append("SEPARATE BULL\n");
							outputCounter ++;
						}
						break;
					case 1 :
						if(flag){
							optionText.Append("DOUBLE IN\n");
							outputCounter ++;
						}
						break;
					case 2 :
						if(flag){
							optionText.Append("DOUBLE OUT\n");
							outputCounter ++;
						}
						break;
					case 3 :
						if(flag){
							optionText.Append("MASTER IN\n");
							outputCounter ++;
						}
						break;
					case 4 :
						if(flag){
							optionText.Append("MASTER OUT\n");
							outputCounter ++;
						}
						break;
				}
			}

			// CONTINUE MODE is listed only with more than two players and the ContinueMode config
			// set.
			if ( GBB.player_num > 2 ) {
				if(GM.GJ.GetConfigur<bool>("ContinueMode")){
					optionText.Append("CONTINUE MODE\n");
					outputCounter++;
				}
			}

			string message = optionText.ToString();
			// With fewer than three lines, both labels get font size 20; with three or more they
			// keep the size they already have.
			if ( outputCounter >= 3 )
			{
			}
			else
			{
				SettingLabel[0].fontSize = 20;
				SettingLabel[1].fontSize = 20;
			}
			SettingLabel[0].text = message;
			SettingLabel[1].text = message;
		}


		public void ShowSettingMenu(){
			OptionPanel.GetComponent<AirPanel>().Open();
			OptionPanel.GetComponent<SettingPanel>().Init(GM.DBM.CurrentGameId, true);
			OptionPanel.GetComponent<SettingPanel>().DeletenotShowButton();
			GM.LEDController.TapGameSetting();
		}

		/// <summary>
		/// Reads the singles entry list held by SelectedPlayerWindowGrid, not GBB, and wraps the
		/// entry at the index in a new GBPlayer.
		/// </summary>
		GBPlayer GetGBPlayerFromGBB(int index)
		{
			PlayerEntity entryUser = SelectedPlayerWindowGrid.instance.EntryUserList[index];

			return new GBPlayer(entryUser);
		}

		void GetDoublesEntryList()
		{
			entryList = _SwitchUI[1].GetComponent<DoublesTeam>().CreateEntryTeamList();
		}

		GBPlayer GetDoublesGBPlayer(int index)
		{
			PlayerEntity entryUser = entryList[index];

			return new GBPlayer(entryUser);
		}

		void ReadyPlayers()
		{
			// The doubles list is fetched on every call, though only the VS path reads it.
			GetDoublesEntryList();

			List<GBPlayer> playerList = new List<GBPlayer>();

			#region VS Mode
			if (GM.GJ.IsVSMod)
			{
				// Slots 0 and 1 join team A, and slots 2 and 3 join team B.
				for ( int i=0; i<GBB.player_num; i++)
				{
					GBPlayer gbPlayer = GetDoublesGBPlayer(i);
					switch (i)
					{
					case 0:
					case 1:
						gbPlayer.SetTeam(GBPlayer.TeamTagEnum.A);
						break;
					case 2:
					case 3:
						gbPlayer.SetTeam(GBPlayer.TeamTagEnum.B);
						break;
					}
					playerList.Add(gbPlayer);
				}

				//// チーム戦のため、2番目と3番目の足順を入れ替える
				GBPlayer tmp = playerList[1];
				// Swapping positions 1 and 2 makes the order alternate teams: slots A0, A1, B2, B3
				// become A0, B2, A1, B3. The swap reads indexes 1 and 2, so this path relies on at
				// least three players.
				playerList[1] = playerList[2];
				playerList[2] = tmp;
			}
			#endregion VS Mode
			#region Animal Mode
			else if ( GM.GJ.AnimalGame )
			{
				// Animal games take only the first entry, whatever the player count.
				GBPlayer gbPlayer = GetGBPlayerFromGBB(0);
				gbPlayer.SetTeam(GBPlayer.TeamTagEnum.None);

				playerList.Add(gbPlayer);
			}
			#endregion Animal Mode
			#region Other Mode
			else
			{
			
				int playerCount = GBB.player_num;
				// Match mode always readies exactly two players from the singles list.
				if (GM.GJ.IsMatchMod)
				{
					playerCount = 2;
				}

				for ( int i=0; i<playerCount; i++)
				{
					GBPlayer gbPlayer = GetGBPlayerFromGBB(i);
					gbPlayer.SetTeam(GBPlayer.TeamTagEnum.None);
					playerList.Add(gbPlayer);
				}
			}
			#endregion Other Mode

			// The finished list goes to GJ before the game is started.
			GM.GJ.ReadyPlayers(playerList);
			GM.DBM.StartGame();
		}


		public void OnGameStartButtonClicked()
		{
			GM.LEDController.ResetLED();
			// With no players entered nothing else happens, though the LEDs have already been
			// reset.
			if ( GBB.player_num == 0 ) { return; }

			GM.Sound.StopBGM();
			GM.GJ.IsVSMod = false;
			GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON);
			mLoadLevelName = GM.DBM.gameInfo.sceneName.ToString();
			// For animal games mLoadLevelName is reassigned below, after the exit has started; the
			// scene loaded is whichever value the fade-out callback finds.
			this.StartTransitionAnimation();
			Log.i("Animalgame:"+GM.GJ.AnimalGame);
			if (GM.GJ.AnimalGame)
			{
				mLoadLevelName = CommonConstants.SceneName.AnimalButtleReady.ToString();
			}

			this.ReadyPlayers();
		}

		public void OnSingleModeButtonClicked()
		{
			GM.LEDController.ResetLED();
			if ( GBB.player_num == 0 ) { return; }
			GM.Sound.StopBGM();
			GM.GJ.IsVSMod = false;
			GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON);
			// Only the single and doubles start paths pass the handicap choice on to the game.
			GM.GJ.AddConfigur("AutoHandicap", mAutohandicap);

			// In match mode, singles go to the MedleyCork scene instead of the game's own scene.
			if(GM.GJ.IsMatchMod)
			{
				mLoadLevelName = CommonConstants.SceneName.MedleyCork.ToString();
			}
			else
			{
				mLoadLevelName = GM.DBM.gameInfo.sceneName.ToString();
			}

			this.StartTransitionAnimation();
			this.ReadyPlayers();
		}

		public void OnDoublesModeButtonClicked()
		{
			GM.LEDController.ResetLED();
			if ( GBB.player_num == 0 ) { return; }

			GM.Sound.StopBGM();
			// Marks the run as VS, so ReadyPlayers builds teams from the doubles list, and flags
			// the game info as match mode.
			GM.GJ.IsVSMod =true;
			GM.DBM.gameInfo.isMatchMode = true;
			GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON);
			GM.GJ.AddConfigur("AutoHandicap", mAutohandicap);

			// FunMission keeps its own scene for doubles; every other game goes through
			// MedleyCork.
			if(GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.FunMission )
			{
				mLoadLevelName = CommonConstants.SceneName.FunMission.ToString();
			}
			else
			{
				mLoadLevelName = CommonConstants.SceneName.MedleyCork.ToString();
			}

			this.StartTransitionAnimation();
			this.ReadyPlayers();
		}

		public void OnTargetSelectButtonClicked()
		{
			GM.LEDController.ResetLED();
			if ( GBB.player_num == 0 ) { return; }
			GM.Sound.StopBGM();
			GM.GJ.IsVSMod = false;
			GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON);
			// Always goes to TargetSelect; TargetSelectButton enables this only with exactly one
			// player.
			mLoadLevelName = CommonConstants.SceneName.TargetSelect.ToString();
			this.StartTransitionAnimation();
			this.ReadyPlayers();
		}

		/// <summary>
		/// QRコードの読み込みウインドウを表示する.
		/// </summary>
		public void OnQRClick(){

			GM.LEDController.SelectGame(5, true);

			// Without a login, a login tip page opens in place of the QR window.
			if (!GM.DBM.Logined) {
				GM.PM.OpenPage<Panel_LoginTip>();
				return;
			}

			GM.LEDController.TapPlayerSelect(5);
			GM.PM.OpenPage<Panel_Account_QRCode>();
		}

		private void OnGuestLoginCallBack(LitJson.JsonData data)
		{
		 	
			// The payload is read as a Guest directly, or from its "guestData" node when the JSON
			// text contains that string anywhere.
			PlayerEntity.Guest tempGuest = JsonMapper.ToObject<PlayerEntity.Guest>(data.ToJson());
			if(data.ToJson().Contains("guestData")){
				tempGuest = JsonMapper.ToObject<PlayerEntity.Guest>(data["guestData"].ToJson());
			}

			Log.i("tGuestName:" + tempGuest.nickname);
			Log.i("tGuestID:" + tempGuest.dranetecId);


			// A guest already listed among the play guests or among the account's family players
			// is rejected with the same toast.
			foreach(var item in GM.DBM.CurrentPlayer.PlayGuests){
				if(item.dranetecId.Equals(tempGuest.dranetecId)){
					Log.i("EntryGuest:" + item.nickname);
					Log.i("EntryGuestID:" + item.dranetecId);
					GM.PM.Toast("MGuestExistInList");
					return;
				}
			}

			foreach(var item in GM.DBM.UserEntity.Players){
				if(item.dranetecId.Equals(tempGuest.dranetecId)){
					Log.i("familyname:" + item.nickname);
					Log.i("familyID:" + item.dranetecId);
					GM.PM.Toast("MGuestExistInList");
					return;
				}
			}


			// Four guests at most: a fifth is refused with the limit toast.
			if(GM.DBM.CurrentPlayer.PlayGuests.Count >= 4){
				GM.PM.Toast("MPlayGuestLimit");
				return;
			}
           
			GM.DBM.CurrentPlayer.PlayGuests.Add(tempGuest);
            // The whole guest list is reparsed into GBB after each addition.
            GBB.parse_Guests(GM.DBM.CurrentPlayer.PlayGuests.ToArray());

			// Refreshes the new guest's slot: with two guests before, the count becomes 3 and
			// index 2 is refreshed.
			GM.PM.GetPage<PlayerListContainer>().RefreshPlayerForGame(GM.DBM.CurrentPlayer.PlayGuests.Count-1);
           
		}

    }
}
