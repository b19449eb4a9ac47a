/*
 * Runs the animal battle ready screen. Start plays the entry animation, hides the game buttons
 * and, outside a medley final, loads the human's win record against this animal into two labels.
 * Clicking the player or animal window picks who throws first and reveals the game selection.
 * Choosing a 01, cricket or medley game writes GBB and config values, builds a two-player list
 * with the human first, reorders it for throw order and picks the next scene. mLoadLevelName is
 * shared by the start and back paths and is read only once the fade-out callback fires, so it must
 * be set before the fade starts.
 */
using UnityEngine;
using LitJson;
using TeldaDor;

public class AnimalButtleReadyUIManager : UIManager {
	public GameObject[] gameStartButtonObject;
	public GameObject gameSelectButtonObject;
	public GameObject playerWindow;
	public GameObject animalWindow;
	public GameObject _BackButton;

    public GameObject _MedleyGameSelect;
    public GameObject _01GameSelect;
    public GameObject _ChoiceGameSelect;

    /// <summary>
    /// Index 0 shows the human's wins and index 1 the animal's.
    /// </summary>
    public UILabel[] _AnimalwinCount;

    /// <summary>
    /// 1 selects the 01 scene and 2 the standard cricket scene in Go2NextPage.
    /// </summary>
    private int mAnimalGameId;
	private string mLoadLevelName;
	private int mAnimalId;
	private int mPlayerNumber;

    private int zeroOneBattleCount;
    private int zeroOneWinCount;
    private int animalZeroOneWinCount;
    private int crBattleCount;
    private int crWinCount;
    private int animalCRWinCount;

    /// <summary>
    /// Matches the JSON fields of one game result record so JsonMapper can fill it by property
    /// name.
    /// </summary>
    public class AnimalWinCount
    {
        public int gameCode
        {
            get;
            set;
        }
        public int sum
        {
            get;
            set;
        }
        public int winCount
        {
            get;
            set;
        }
    }

    /// <summary>
    /// In a medley final the players are already set, so the back button is hidden and no record is
    /// fetched. Otherwise GBB slot 0 gets id 0 for the human and slot 1 the animal id, which is the
    /// default order until a window is clicked.
    /// </summary>
    void Start () {
		GM.Sound.PlayBGM (BGM.Channel.Animal);
		PlayInAnimation ();
		GM.GJ.AnimalGame = true;
		SetDisActiveGameStartButton ();
		mAnimalGameId = 1;
		mAnimalId = GM.GJ.GetConfigur<int> ("animal_id");
        
		mPlayerNumber = 0;

        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            _BackButton.SetActive(false);
        }
        else
        {
            GBB.player_info[0].user_id = 0;
            GBB.player_info[1].user_id = mAnimalId;
            GetResultRecord();
        }

        GM.LEDController.EndlessYellow();
	}

    /// <summary>
    /// Counters are reset first because SetGameWinCount adds to them.
    /// </summary>
    private void GetResultRecord()
    {
        Reset();
        PlayerEntity player = new PlayerEntity(string.Empty, string.Empty, string.Empty);
        player = GM.GJ.GetPlayer(1).PlayerEntiy;
        Log.i("mainPlayer.dranetecId:" + player.dranetecId);
        Log.i("mAnimalId.dranetecId:" + mAnimalId);
        // No record is asked for when the human has no id, the animal's id, or "0", which
        // OnGameStartButtonClicked uses for a player without an id.
        if (player.dranetecId.Equals(string.Empty) || player.dranetecId.Equals(mAnimalId.ToString()) || player.dranetecId.Equals("0"))
        {
            return;
        }
        string playerId = player.dranetecId;
        string playerName = player.nickname;
        // Holds at most three records, one per game code.
        AnimalWinCount[] mWincounts = new AnimalWinCount[3];

        // The callback is registered before the request is sent so the reply cannot be missed. It
        // unregisters itself first so it runs once.
        GM.NM.GameNet.Reg_GetGameResultRecord(delegate (JsonData data)
        {
            GM.NM.GameNet.UnReg_GetGameResultRecord(null);

            JsonData inJsonObjDic = JsonMapper.ToObject(data.ToJson());
            // An empty reply leaves the labels as they are.
            if (inJsonObjDic.Count == 0)
            {
                return;
            }
            Log.i("length:" + inJsonObjDic.Count);
            for (int i = 0; i < inJsonObjDic.Count; i++)
            {
                mWincounts[i] = JsonMapper.ToObject<AnimalWinCount>(data[i].ToJson());
                SetGameWinCount(mWincounts[i]);
            }
            SetWincount();
        }, true);
        GM.NM.GameNet.GetGameResultRecord(GM.DBM.UserNo, playerId, mAnimalId.ToString());
    }

    private void Reset()
    {
        zeroOneBattleCount = 0;
        zeroOneWinCount = 0;
        animalZeroOneWinCount = 0;
        crBattleCount = 0;
        crWinCount = 0;
        animalCRWinCount = 0;
    }

    /// <summary>
    /// 301 and 302 both add to the 01 totals, 303 adds to cricket, and other codes are ignored. The
    /// animal's wins are battles minus the human's wins: for 01 records with sums 6 and 4 and wins
    /// 3 and 2, the human shows 5 and the animal 5.
    /// </summary>
    private void SetGameWinCount(AnimalWinCount data)
    {
        switch (data.gameCode)
        {
            case 301:
            case 302:
                zeroOneBattleCount += data.sum;
                zeroOneWinCount += data.winCount;
                animalZeroOneWinCount = zeroOneBattleCount - zeroOneWinCount;
                break;
            case 303:
                crBattleCount += data.sum;
                crWinCount += data.winCount;
                animalCRWinCount = crBattleCount - crWinCount;
                break;
         }
    }

    private void SetWincount()
    {
        string[] player = new string[2];
        string[] animal = new string[2];

        player[0] = zeroOneWinCount.ToString();
        player[1] = crWinCount.ToString();

        animal[0] = animalZeroOneWinCount.ToString();
        animal[1] = animalCRWinCount.ToString();

        CreateWinCount(player, animal);
    }

    /// <summary>
    /// For example, 4 and 2 give "01 :4win  CR :2win".
    /// </summary>
    private void CreateWinCount(string[] player, string[] animal)
    {
        _AnimalwinCount[0].text = "01 :" + player[0] + "win  CR :" + player[1] + "win";
        _AnimalwinCount[1].text = "01 :"+ animal[0] + "win  CR :"+ animal[1] + "win";
    }

    /// <summary>
    /// Only sets the target scene and game info here. The scene itself loads after the fade
    /// finishes.
    /// </summary>
    public override void OnBackButtonClicked() {
		GM.Sound.StopBGM ();
        mLoadLevelName = CommonConstants.SceneName.PlayerSelect.ToString();
        GameInfo g = new GameInfo();
        g.game = GameInfo.Game.ANIMAL;
        g.gameName = "Animal Battle";
        g.hasMatchMode = false;
        g.sceneName = CommonConstants.SceneName.AnimalZeroOne;

        GM.DBM.gameInfo = g;
        PlayBackAnimation ();

	}

	private void PlayInAnimation() {
	
		// MoveFrom starts each window 1000 units off to its side and slides it back to its placed
		// position.
		iTween.MoveFrom (playerWindow, iTween.Hash ("x", -1000, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
		iTween.MoveFrom (animalWindow, iTween.Hash ("x", 1000, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
	}

	private void PlayBackAnimation() {
		iTween.MoveTo (playerWindow, iTween.Hash ("x", -1000, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		iTween.MoveTo (animalWindow, iTween.Hash ("x", 1000, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		MonoSingleton<FadeOutContainer>.instance.StartFadeOut(FadeOutAnimationFinished);

	}

    /// <summary>
    /// The human always goes first in the list; Go2NextPage reverses it when the animal throws
    /// first. An empty id becomes "0". The animal's entity uses the animal id with fixed name and
    /// image strings.
    /// </summary>
    public void OnGameStartButtonClicked() {
        System.Collections.Generic.List<DRAVOVIA.Game.GBPlayer> listPlayer = new System.Collections.Generic.List<DRAVOVIA.Game.GBPlayer>();
        PlayerEntity initPlayer = new PlayerEntity(string.Empty, string.Empty, string.Empty);
        PlayerEntity mainPlayer = GM.GJ.GetPlayer(1).PlayerEntiy;

        string playerId = mainPlayer.dranetecId;
        string playerName = mainPlayer.nickname;
        string playerImg = mainPlayer.imagePass;

        PlayerEntity p1 = new PlayerEntity(playerId, playerName, playerImg);
        if (playerId == string.Empty)
        {
            p1.dranetecId = "0";
            p1.nickname = playerName;
            p1.imagePass = playerImg;
        }
        DRAVOVIA.Game.GBPlayer gp = new DRAVOVIA.Game.GBPlayer(p1);

        listPlayer.Add(gp);
        string aName = "animalName";
        string aImg = "animalImg";

        PlayerEntity p2 = new PlayerEntity(mAnimalId.ToString(), aName, aImg);
        DRAVOVIA.Game.GBPlayer ga = new DRAVOVIA.Game.GBPlayer(p2);
        listPlayer.Add(ga);

        // Players must be readied before StartGame and before Go2NextPage reads player 1.
        GM.GJ.ReadyPlayers(listPlayer);

        GM.DBM.StartGame();
        Go2NextPage();
    }

    private void Go2NextPage()
    {

        // In a final, the list is first turned so the human is player 1 when the animal holds that
        // slot, and is then reversed again if the animal throws first. Outside a final, the list
        // was just built human-first, so only the throw-order reversal is needed.
        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            if (GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(mAnimalId.ToString()))
            {
                GM.GJ.PlayersList.Reverse();
            }
            if (MonoSingleton<AnimalButtleReadyAnimalWindow>.instance.AnimalFirst)
            {
                GM.GJ.PlayersList.Reverse();
            }
        }
        else if(MonoSingleton<AnimalButtleReadyAnimalWindow>.instance.AnimalFirst)
        {
            GM.GJ.PlayersList.Reverse();
        }

        GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON, true);
		// Any other id leaves mLoadLevelName unchanged.
		switch(mAnimalGameId){
		case 1:
			mLoadLevelName = CommonConstants.SceneName.AnimalZeroOne.ToString();
			break;
		case 2:
			mLoadLevelName = CommonConstants.SceneName.AnimalStandardCR.ToString();
			break;
		}
		PlayExitAnimation ();
	}

	/// <summary>
	/// Puts the human first in GBB and in the window markers. Outside a final the start buttons
	/// appear only if no selection panel is already open, so a second click does not stack panels.
	/// </summary>
	public void OnPlayerWindowClicked(){
		GM.Sound.PlaySE(SE.Channel.CORK_SENKOU_SENTAKU, true);
		GBB.player_info[0].user_id = 0;
		GBB.player_info[1].user_id =mAnimalId;
		mPlayerNumber = 0;
		MonoSingleton<AnimalButtleReadyPlayerWindow> .instance.First = true;
		MonoSingleton<AnimalButtleReadyAnimalWindow>.instance.First = false;
        GM.LEDController.SelectGame(3, true);
        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            SetActiveChoiceGameSelectButton();
        }
        else if (!gameSelectButtonObject.activeSelf && !_MedleyGameSelect.activeSelf && !_01GameSelect.activeSelf)
        {
            SetActiveGameStartButton();
        }
    }

	/// <summary>
	/// Mirror of OnPlayerWindowClicked with the animal taking GBB slot 0 and the first-throw
	/// marker.
	/// </summary>
	public void OnAnimalWindowClicked(){
		GM.Sound.PlaySE(SE.Channel.CORK_SENKOU_SENTAKU, true);
		GBB.player_info[0].user_id =mAnimalId;
		GBB.player_info[1].user_id = 0;
		mPlayerNumber = 1;
		MonoSingleton<AnimalButtleReadyPlayerWindow> .instance.First = false;
		MonoSingleton<AnimalButtleReadyAnimalWindow> .instance.First = true;
        GM.LEDController.SelectGame(3, true);
        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            SetActiveChoiceGameSelectButton();
        }
        else if (!gameSelectButtonObject.activeSelf && !_MedleyGameSelect.activeSelf && !_01GameSelect.activeSelf)
        {
            SetActiveGameStartButton();
        }
    }

	private void PlayExitAnimation() {
		iTween.MoveTo (playerWindow, iTween.Hash ("x", -1000, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		iTween.MoveTo (animalWindow, iTween.Hash ("x", 1000, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		MonoSingleton<FadeOutContainer>.instance.StartFadeOut(FadeOutAnimationFinished);
	}

	private void FadeOutAnimationFinished() {
		GM.Sound.StopBGM ();
		GM.PM.LoadScene (mLoadLevelName, false);
	}

	/// <summary>
	/// Expects at least three start buttons. Each is turned on with its collider enabled, and the
	/// panel then slides in.
	/// </summary>
	private void SetActiveGameStartButton(){
		gameSelectButtonObject.SetActive (true);
		gameStartButtonObject [0].SetActive (true);
		gameStartButtonObject [1].SetActive (true);
		gameStartButtonObject [2].SetActive (true);
		gameStartButtonObject [0].GetComponent<Collider> ().enabled = true;
		gameStartButtonObject [1].GetComponent<Collider> ().enabled = true;
		gameStartButtonObject [2].GetComponent<Collider> ().enabled = true;

		FrameInAnimation (gameSelectButtonObject);
	}

	/// <summary>
	/// Colliders are turned off along with the buttons so a hidden button cannot take a click.
	/// </summary>
	private void SetDisActiveGameStartButton(){
		FrameOutAnimation (gameSelectButtonObject);
		gameStartButtonObject [0].GetComponent<Collider> ().enabled = false;
		gameStartButtonObject [1].GetComponent<Collider> ().enabled = false;
		gameStartButtonObject [2].GetComponent<Collider> ().enabled = false;
		gameStartButtonObject [0].SetActive (false);
		gameStartButtonObject [1].SetActive (false);
		gameStartButtonObject [2].SetActive (false);
	}

    /// <summary>
    /// Returns early when the panel is already shown so the slide-in is not replayed.
    /// </summary>
    private void SetActiveChoiceGameSelectButton()
    {
        if (_ChoiceGameSelect.activeSelf)
        {
            return;
        }
        _ChoiceGameSelect.SetActive(true);
        FrameInAnimation(_ChoiceGameSelect);
    }

    public void OnZeroOneClick()
    {
        SetDisActiveGameStartButton();
        _01GameSelect.SetActive(true);

        FrameInAnimation(_01GameSelect);
    }

    public void OnMedleyClick()
    {
        SetDisActiveGameStartButton();
        _MedleyGameSelect.SetActive(true);
        FrameInAnimation(_MedleyGameSelect);
    }

    public void GameSelectBackButton(GameObject selectGame)
    {
        FrameOutAnimation(selectGame);

        SetActiveGameStartButton();
    }

    private void FrameInAnimation(GameObject gameObject)
    {
        // Slides the object in from 300 units below its local position.
        iTween.MoveFrom(gameObject, iTween.Hash("y", -300, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
    }

    private void FrameOutAnimation(GameObject gameObject)
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", -300, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the 701 start score and the PPR value 140, then names the game in the current game
    /// info. In a final the player list already exists, so only the reorder and scene load run.
    /// Otherwise the full start path builds the players.
    /// </summary>
    public void OnAnimal701ZeroOneClick()
    {
        GBB.game_id = 1;
        mAnimalGameId = 1;
        GameInfo ltt = CreateGameInfo("AnimalBattle", GameInfo.Game.ANIMAL);
        ltt.sceneName = CommonConstants.SceneName.AnimalZeroOne;
        GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("AnimalButtleZeroOne");
        GM.GJ.AddConfigur("ZeroOneScore", 701);
        GM.GJ.AddConfigur("ZeroOnePPR", 140);

        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            Go2NextPage();
        }
        else
        {
            OnGameStartButtonClicked();
        }
    }

    /// <summary>
    /// Same as the 701 path with start score 501 and PPR value 100.
    /// </summary>
    public void OnAnimal501ZeroOneClick()
    {
        GBB.game_id = 1;
        mAnimalGameId = 1;
        GameInfo ltt = CreateGameInfo("AnimalBattle", GameInfo.Game.ANIMAL);
        ltt.sceneName = CommonConstants.SceneName.AnimalZeroOne;
        GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("AnimalButtleZeroOne");
        GM.GJ.AddConfigur("ZeroOneScore", 501);
        GM.GJ.AddConfigur("ZeroOnePPR", 100);

        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            Go2NextPage();
        }
        else
        {
            OnGameStartButtonClicked();
        }
    }

    /// <summary>
    /// Cricket sets no score configuration; only the ids and the localized name change.
    /// </summary>
    public void OnAnimalCricketClick()
    {
        GBB.game_id = 2;
        mAnimalGameId = 2;

        GameInfo ltc = CreateGameInfo("AnimalBattle", GameInfo.Game.ANIMAL);
        ltc.sceneName = CommonConstants.SceneName.AnimalStandardCR;
        GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("AnimalButtleCricket");

        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            Go2NextPage();
        }
        else
        {
            OnGameStartButtonClicked();
        }
    }

    /// <summary>
    /// Match mode is always off for animal games.
    /// </summary>
    private GameInfo CreateGameInfo(string gameName, GameInfo.Game game)
    {
        GameInfo i = new GameInfo();
        i.gameName = gameName;
        i.game = game;
        i.hasMatchMode = false;

        return i;
    }

    /// <summary>
    /// Resets the medley and stores its three legs (501, cricket, choice) in config, then starts
    /// the first leg as a 501 game. Medley_701_CR_CHOICE_Click does the same with 701.
    /// </summary>
    public void Medley_501_CR_CHOICE_Click()
    {
        MonoSingleton<MedleyManager>.instance.Init();
        MonoSingleton<MedleyManager>.instance.legSetName = "3LEG MEDLEY";
        GM.GJ.AddConfigur("game_mode", "game_mode_medley");
        GM.GJ.AddConfigur("medley_index1", "medley_type_01_501");
        GM.GJ.AddConfigur("medley_index2", "medley_type_CR");
        GM.GJ.AddConfigur("medley_index3", "medley_type_CHOICE");
        OnAnimal501ZeroOneClick();
    }

    public void Medley_701_CR_CHOICE_Click()
    {
        MonoSingleton<MedleyManager>.instance.Init();
        MonoSingleton<MedleyManager>.instance.legSetName = "3LEG MEDLEY";
        GM.GJ.AddConfigur("game_mode", "game_mode_medley");
        GM.GJ.AddConfigur("medley_index1", "medley_type_01_701");
        GM.GJ.AddConfigur("medley_index2", "medley_type_CR");
        GM.GJ.AddConfigur("medley_index3", "medley_type_CHOICE");
        OnAnimal701ZeroOneClick();
    }

    /// <summary>
    /// Repeats the first leg's 01 variant read from medley_index1; any other value does nothing.
    /// </summary>
    public void Choice01GameClick()
    {
        string medleyIndex1 = GM.GJ.GetConfigur<string>("medley_index1");
        switch (medleyIndex1)
        {
            case "medley_type_01_501":
                OnAnimal501ZeroOneClick();
                break;
            case "medley_type_01_701":
                OnAnimal701ZeroOneClick();
                break;
        }
    }

    public void ChoiceCRGameClick()
    {
        OnAnimalCricketClick();
    }
}
