/*
 * Abstract base for each game scene's UI singleton. It sizes the NGUI root and camera, shows
 * popups when GBBleCore.Me reports a connection change, and relays score, round and animation
 * calls to other singletons. Scene changes go through PlayExitAnimation or FinishGameAnimation,
 * which store the target scene and start a fade whose callback, FadeOutFinished, loads it. Finish
 * and award stops set StopFinishAnime and are routed by scene name to the CutThroat and Hidden
 * scene managers. The automatic player change runs as one stored coroutine, so starting a new
 * count or ending the game cancels the old one.
 */
using UnityEngine;
using System.Collections;

using TeldaDor;

public abstract class UIManager : MonoSingleton<UIManager> {

	public bool GameEndFlag { get; set; }
	public bool WhiteHoseFlag { get; set; }
	
    /// <summary>
    /// Target scene read by FadeOutFinished. Each exit path sets it before its fade starts.
    /// </summary>
    private CommonConstants.SceneName mToTransactionSceneName;

	/// <summary>
	/// 0 when connected at initialization and 1 otherwise. CheckBLECoroutine lowers it toward zero.
	/// </summary>
	int ble_ccnt = 0;
	
	public int StopFinishAnime { get; set; }
	// Values of StopFinishAnime, as HiddenCutThroatSceneManager names them.
	public static class FinishAnimeStopFlag
	{
		public const int Foundation = 0, Got_Final_Mark_Only = 1, Game_End = 2;
	}

	/// <summary>
	/// Makes PlayFinishAnimation act once per instance: the first call raises it to 1 and later
	/// calls do nothing.
	/// </summary>
	int finishCount = 0;
    protected UIManager() {}
	
    public override void OnInitialize() {

		// Subscribing before the scene check means scenes that skip the layout below still get
		// connection popups.
		SetBle ();

        int sceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        // Build indexes 2, 33 and 34 keep the root and camera settings of their own scene.
        if (sceneIndex == 2 ||
            sceneIndex == 33 ||
            sceneIndex == 34) {
            //Do not excute
            return;
        }



        UIRoot root = GetComponent<UIRoot>();

        // Reference size is 1334 by 750 when the PrefsUtil flag is set and 1136 by 640 otherwise.
        // Fitting width only fixes the horizontal extent and lets the visible height vary.
        if(PrefsUtil.IphoneXSupported) {
            root.manualWidth = 1334;
            root.manualHeight = 750;
        }else {
            root.manualWidth = 1136;
            root.manualHeight = 640;
        }
		root.fitWidth = true;
		root.fitHeight = false;

		Camera camera = this.GetComponentInChildren<Camera>();
		camera.clearFlags = CameraClearFlags.SolidColor;		
		camera.backgroundColor = Color.black;
    }

	void SetBle()
	{
		// Paired with the removal in OnDestroy, so the shared GBBleCore.Me does not keep calling
		// into a destroyed manager.
		GBBleCore.Me.OnConnected_Callback += OnConnected_Callback;

		if (GBBleCore.Me.IsConnected) {
			ble_ccnt = 0;
		} else {
			ble_ccnt = 1;
		}
	}

	void OnDestroy()
	{
		GBBleCore.Me.OnConnected_Callback -= OnConnected_Callback;
	}

    IEnumerator CheckBLECoroutine () {

		// Runs until stopped. Each 7-second cycle logs and lowers ble_ccnt by one while it is
		// above zero.
		while (true) {
			Log.i ("start check ble from ui manager");
			if (ble_ccnt > 0)
				ble_ccnt--;
		
			if (GBBleCore.Me.IsConnected) {
			
				if (ble_ccnt == 1) {
				}
				
			}
			
			yield return new WaitForSeconds ( 7.0f);
			
			
		}
		
    }


	/// <summary>
	/// true adds the connected popup and false the disconnected one. Both popup methods are virtual
	/// for subclasses.
	/// </summary>
	public virtual void OnConnected_Callback (bool con) {

		if (con) {
			NewShowConnectedDialog ();
			Log.i ("CheckShowConnect");
		} else {
			NewShowDisconnectedDialog ();
			Log.i ("CheckShowDisConnect");
		}

	}
	    
	 #region ボタンイベント
	
    public virtual void OnBackButtonClicked() {}
     
    public virtual void ShowHowToPlayDialog() {}
    
    public virtual void ChangePlayer(int changeToPlayerNumber) {
        MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(changeToPlayerNumber);
    }
     
    public void GameStart() {
        GM.GJ.StartGame();
    }
    
    public void OnOptionButtonClicked() {
        GM.LEDController.OptionTap();
        GM.Sound.PlaySE(SE.Channel.OPTION_BUTTON, true);

        MonoSingleton<OptionDialog>.instance.Show();
    }
	
    #endregion
	
    public void SetShotScoreText(string text) {
        this.GetComponentInChildren<ShotScoreLabel>().text = text;
    }
     
    public void SetShotScoreSprite(string text) {
        MonoSingleton<ShotScoreSprite>.instance.SetScore(text);
    }
	
    public void SetRoundCountText(string text) {
        MonoSingleton<RoundScoreContainer>.instance.RoundCountText = text;
    }
     
    /// <summary>
    /// The loop passes i + 1, so rounds 1 through 8 are blanked with a single space in white.
    /// </summary>
    public void ResetRoundScoreText() {
        int size = 8;
        for (int i = 0; i < size; i++) {
            MonoSingleton<RoundScoreContainer>.instance.SetRoundScoreText(i + 1, " ", Color.white);
        }
    }
     
    public void SetRoundScoreText(int round, string text, Color color) {
        MonoSingleton<RoundScoreContainer>.instance.SetRoundScoreText(round, text, color);
    }
     
    public void SetResultScoreText(int shotNumber, string text, Color color) {
        MonoSingleton<RoundResultContainer>.instance.SetResultScoreText(shotNumber, text, color);
    }
     
    public void SetTotalBullCountText(int hitarea, string hitCount, bool effect) {
    }
     
    public void SetPlayerScoreText(int playerNumber, string text) {
        MonoSingleton<PlayerScoreWindowGrid>.instance.SetPlayerScoreText(playerNumber, text);
    }

	public void ShowBackToGameSelectDialog() {
        MonoSingleton<BackToGameSelectDialog>.instance.ShowOutBack();
    }
     
    public void ShowBackToTopDialog() {
        MonoSingleton<BackToTopDialog>.instance.ShowOutBack();
    }
	
    public void ShowRoundReverseDialog() {
        MonoSingleton<RoundReverseDialog>.instance.ShowOutBack();
    }

    public void ShowResetGameDialog() {
        MonoSingleton<ResetGameDialog>.instance.ShowOutBack();
    }
	
	#region 画面遷移アニメーション
	
    /// <summary>
    /// The target must be stored before the fade, since FadeOutFinished reads it when the fade's
    /// callback fires.
    /// </summary>
    public void PlayExitAnimation(CommonConstants.SceneName toTransactionSceneName) {
        mToTransactionSceneName = toTransactionSceneName;
        MonoSingleton<ElsaDexBackGround>.instance.PlayExitAnimation();
        MonoSingleton<FadeOutContainer>.instance.StartFadeOut(new EventDelegate.Callback(this.FadeOutFinished));
        MonoSingleton<ContainerAnimation>.instance.PlayExitAnimation();
    }
	
    public void ShowSNSDialog() {
        MonoSingleton<SNSDialog>.instance.PopUp();
    }
    
    virtual public void NewShowConnectedDialog() {
		
		// No popup is added in portrait orientation. Otherwise each call adds a fresh instance of
		// the prefab under this object.
		if (UnityEngine.Screen.orientation == UnityEngine.ScreenOrientation.Portrait) {
			return;
		}
		Log.i( "NewShowConnect");

		GameObject prefab = Resources.Load<GameObject>("Prefabs/GUI/Dialog/BluetoothAction2");
		NGUITools.AddChild(this.gameObject, prefab);

    }
	
	
	virtual public void NewShowDisconnectedDialog() {

		if (UnityEngine.Screen.orientation == UnityEngine.ScreenOrientation.Portrait) {
			return;
		}
		Log.i( "NewShowDisConnect");

		GameObject prefab = Resources.Load<GameObject>("Prefabs/GUI/Dialog/BluetoothActionOff");
		NGUITools.AddChild(this.gameObject, prefab);

    }

    /// <summary>
    /// Each frame-out runs only if its container exists, so scenes without a round or result panel
    /// still reach the fade and scene load.
    /// </summary>
    public void FinishGameAnimation(CommonConstants.SceneName loadLevelName) {
        mToTransactionSceneName = loadLevelName;
        if (FindObjectOfType<RoundScoreContainer>() != null) {
            MonoSingleton<RoundScoreContainer>.instance.PlayFrameOutAnimation();
        }
        if (FindObjectOfType<RoundResultContainer>() != null) {
            MonoSingleton<RoundResultContainer>.instance.PlayFrameOutAnimation();
        }
        if (FindObjectOfType<PlayerScoreWindowGrid>() != null) {
            MonoSingleton<PlayerScoreWindowGrid>.instance.PlayFrameOutAnimation();
        }
        if (this.GetComponentInChildren<GameNameLabel>() != null) {
            this.GetComponentInChildren<GameNameLabel>().PlayFadeOutAnimation();
        }
        MonoSingleton<ElsaDexBackGround>.instance.PlayExitAnimation();
        ShotScoreLabel shotScoreLabel = this.GetComponentInChildren<ShotScoreLabel>();
        if (shotScoreLabel != null) {
        	shotScoreLabel.gameObject.SetActive(false);
        }
        MonoSingleton<FadeOutContainer>.instance.StartFadeOut(new EventDelegate.Callback(this.FadeOutFinished));
    }

	#endregion
	
    public void ShowPlayerChangeButton() {
        MonoSingleton<PlayerChangeButton>.instance.Show();

        // With auto change on, the count starts without delay and changes player after
        // PrefsUtil.AutoChangeInterval seconds.
        if (PrefsUtil.AutoChangeEnable) {
            StartCountToAutoChangePlayer(0f, PrefsUtil.AutoChangeInterval, false);
        }
    }
     
    public void HidePlayerChangeButton() {
        MonoSingleton<PlayerChangeButton>.instance.Hide();
    }
     
    public void PlayPlayerChangeAnimation(string changeToPlayerName) {
        MonoSingleton<PlayerChangeCutInAnimation>.instance.Play(changeToPlayerName, false);
    }
     
    public void HideThrowDartsAnimation() {
        MonoSingleton<PlayerChangeCutInAnimation>.instance.HideThrowDartsAnimation();
    }
     
    public void PlayRoundChangeAnimation(int roundCount) {
        MonoSingleton<RoundChangeAnimation>.instance.Play(roundCount, false);
    }
     
    public void PlayFinalRoundAnimation(string changeToPlayerName, int roundCount) {
        MonoSingleton<PlayerChangeCutInAnimation>.instance.Play(changeToPlayerName, true);
        MonoSingleton<RoundChangeAnimation>.instance.Play(roundCount, true);
    }
     
    public IEnumerator PlayFinishAnimation() {

        // Timing on the first call: the finish prefab appears after 0.5 seconds, and the sound and
        // LED follow 0.5 seconds later.
        if (finishCount < 1) {
            finishCount++;

            Log.i("PlayFinishAnime");
            yield return new WaitForSeconds(0.5f);
            GameObject finishAnimationPrefab = Resources.Load<GameObject>("Prefabs/Animation/FinishAnimation");
            NGUITools.AddChild(this.gameObject, finishAnimationPrefab);
            yield return new WaitForSeconds(0.5f);

            GM.Sound.PlaySE(SE.Channel.GameEnd, true);
            GM.LEDController.GameEnd();
        }
        
    }
    
    public IEnumerator FinishAnimationStop(float awardTime) {
        // The scene enum is compared by name, so the case labels must match SceneName member names
        // exactly.
        string gameName = GM.DBM.gameInfo.sceneName.ToString();
        
        Log.i("FinishAnimationの再生を"+awardTime+"秒中断");
        yield return new WaitForSeconds(awardTime);

        // 1 is FinishAnimeStopFlag.Got_Final_Mark_Only. For the three listed scenes, GameOver then
        // runs as a coroutine on this manager; other scenes only get the flag.
        StopFinishAnime = 1;

        Log.i(gameName);
        switch (gameName) {

			case "CutThroat":

                StartCoroutine(MonoSingleton<CutThroatSceneManager>.instance.GameOver());
                yield break;
            
			case "HiddenCricket":
                StartCoroutine(MonoSingleton<HiddenCRSceneManager>.instance.GameOver());
                yield break;
            
			case "HiddenCutThroat":
                StartCoroutine(MonoSingleton<HiddenCutThroatSceneManager>.instance.GameOver());
                yield break;
            
            default:
                yield break;
        }
    }


    /// <summary>
    /// Same flag and routing as FinishAnimationStop, but it does not wait and calls
    /// ChangePlayerEvent instead of GameOver.
    /// </summary>
    public void StopAward() {
        string gameName = GM.DBM.gameInfo.sceneName.ToString();
        
        Log.i("Award中断");
        
        StopFinishAnime = 1;
        
        Log.i(gameName);
        switch (gameName) {

			case "CutThroat":
                MonoSingleton<CutThroatSceneManager>.instance.ChangePlayerEvent ();
                break;
            
			case "HiddenCricket":
                MonoSingleton<HiddenCRSceneManager>.instance.ChangePlayerEvent();
                break;
            
			case "HiddenCutThroat":
                MonoSingleton<HiddenCutThroatSceneManager>.instance.ChangePlayerEvent();
                break;
            
        }
    }
	
    /// <summary>
    /// Each of the three hit animations is added as a child at local position (400, 180, 0).
    /// </summary>
    public void PlayBullAnimation () {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Animation/prkt_sbull");
		GameObject sbullObj = NGUITools.AddChild(this.gameObject, prefab);
		sbullObj.transform.localPosition = new Vector3(400, 180, 0);
    }
	
    public void PlayDBullAnimation () {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Animation/prkt_dbull");
		GameObject sbullObj = NGUITools.AddChild(this.gameObject, prefab);
		sbullObj.transform.localPosition = new Vector3(400, 180, 0);
    }

    public void PlayTwentyTripleAnimation () {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Animation/prkt_t20");
		GameObject sbullObj = NGUITools.AddChild(this.gameObject, prefab);
		sbullObj.transform.localPosition = new Vector3(400, 180, 0);
    }
     
    /// <summary>
    /// Static shortcut to BeyondTopUIManager.GetInstance, separate from this class's own singleton
    /// instance.
    /// </summary>
    public static BeyondTopUIManager beyondTopInstance {
        get {
            return BeyondTopUIManager.GetInstance;
        }
    }
     
    #region 内部イベント
    /// <summary>
    /// Loads whichever scene the most recent PlayExitAnimation or FinishGameAnimation stored.
    /// </summary>
    private void FadeOutFinished() {
		GM.PM.LoadScene(mToTransactionSceneName.ToString(),false);
    }
	
    /// <summary>
    /// Cancelling the count here keeps an automatic player change from firing after the game is
    /// over.
    /// </summary>
    public void GameOver() {
        GM.GJ.OverGame();
        StopCountToAutoChangePlayer();
    }
    #endregion
	
	#region プレイヤー交代カウント
    /// <summary>
    /// Waits delay seconds, sets mCountStart, then after coolTime more seconds makes DartsManager
    /// change player. Stopping the coroutine during either wait prevents the change.
    /// </summary>
    IEnumerator CountToAutoChangePlayer(float delay, string counterId, int coolTime = 15, bool showTip = true) {
        yield return new WaitForSeconds(delay);
        mCountStart = true;
        yield return new WaitForSeconds(coolTime);

        // 投げていない場合
        MonoSingleton<DartsManager>.instance.ChangePlayer();
        Log.i("Auto ChangePlayer");
    }
    
    /// <summary>
    /// The running count, kept so StopCountToAutoChangePlayer can cancel that exact coroutine. It
    /// is null when no count is running.
    /// </summary>
    IEnumerator mAutoChangePlayMethod;
	
    bool mCountFlag, mCountStart;
    public void StartCountToAutoChangePlayer(float delay = 20, int coolTime = 15, bool showTip = true) {
        // Stopping first keeps at most one count alive. With the defaults, the change comes 35
        // seconds after this call.
        StopCountToAutoChangePlayer();
        Log.i("start time count");
        // Requires a current player, since its dranetecId is read here.
        mAutoChangePlayMethod = CountToAutoChangePlayer(delay, TeldaDor.GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId, coolTime, showTip);
        StartCoroutine(mAutoChangePlayMethod);
    }
     
    public void StopCountToAutoChangePlayer() {
        if (mAutoChangePlayMethod != null) {
            StopCoroutine(mAutoChangePlayMethod);
            mAutoChangePlayMethod = null;
        }
        // Cleared even when no count was running.
        mCountStart = false;
        Log.i("stop time count");
    }
	
	#endregion


}
