/*
 * Runs the medley match-mode screen: on entry it localizes the medley name, plays the main music
 * and picks handicap or normal artwork. In a final game it sets up the final leg instead of
 * offering the start button. The start, final-start and back actions each set mLoadLevelName, may
 * reorder teams, and then fade out; FadeOutAnimationFinished loads that scene when the fade ends.
 * Team order follows MedleyReferee.FirstPlayerId, and MedleyManager's _TeamCount_A and
 * _TeamCount_B are swapped whenever the player list is reversed.
 */
using UnityEngine;
using TeldaDor;

/// <summary>
/// マッチモードUIマネージャー
/// </summary>
public class MedleyMatchModeUIManager : UIManager
{
	public MedleyGameStartButton _GameStartButton;
	public GameObject _BackButton;
	public UILabel _GamenameLabel;
	
	private string mLoadLevelName;

	[SerializeField]
	public Texture[] _BGImage;
	public UITexture _BG;

	[SerializeField]
	public Texture[] _Header_Image;
	public UITexture _Header;

	[SerializeField]
	public Texture[] _Footer_Image;
	public UITexture _Footer;




	private bool Autohandicap;

	void Start()
	{
        Autohandicap = TeldaDor.GM.GJ.GetConfigur<bool>("AutoHandicap");


		TeldaDor.GM.LEDController.EndlessPurple ();


		// For example, "5LEG MEDLEY" becomes "5" followed by the localized LEG and Medley words
		// joined by a space; any other name is shown unchanged.
		string leg = TeldaDor.GM.DBM.CheckLanguageData ("LEG") + " " + TeldaDor.GM.DBM.CheckLanguageData ("Medley");
		switch (TeldaDor.GM.DBM.gameInfo.gameName)
		{
		case "3LEG MEDLEY":
			TeldaDor.GM.DBM.gameInfo.gameName = "3" + leg;
			break;
		case "5LEG MEDLEY":
			TeldaDor.GM.DBM.gameInfo.gameName = "5" + leg;
			break;
		case "7LEG MEDLEY":
			TeldaDor.GM.DBM.gameInfo.gameName = "7" + leg;
			break;
		}
		_GamenameLabel.text = TeldaDor.GM.DBM.gameInfo.gameName;
        TeldaDor.GM.Sound.PlayBGM(BGM.Channel.Main);
        // In the final game the start button, back button and name label are hidden or cleared,
        // and SetFinalGame fills gameInfo for that leg.
        if (MonoSingleton<MedleyManager>.instance.Final)
        {
            _GameStartButton.gameObject.SetActive(false);
            SetFinalGame();
			_BackButton.SetActive(false);
			_GamenameLabel.text = string.Empty;
        }
        SwitchBG(Autohandicap);
    }

    
    
    /// <summary>
    /// Callback for the fade; mLoadLevelName must already have been set by whichever action started
    /// the exit.
    /// </summary>
    void FadeOutAnimationFinished()
    {
        TeldaDor.GM.Sound.StopBGM();
		_BackButton.SetActive(true);
        TeldaDor.GM.PM.LoadScene(mLoadLevelName,false);
    }
    public override void OnBackButtonClicked()
    {
        mLoadLevelName = CommonConstants.SceneName.PlayerSelect.ToString();
        PlayExitAnimation();
    }

    public void OnGameStartButtonClicked()
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON);
        // Match mode goes to the match-up scene first instead of straight to the game scene.
        if (TeldaDor.GM.GJ.IsMatchMod)
        {
            mLoadLevelName = CommonConstants.SceneName.MedleyMatchUp.ToString();
        }
        else
        {
            mLoadLevelName = TeldaDor.GM.DBM.gameInfo.sceneName.ToString();
        }
        SwitchTeam();
        PlayExitAnimation();
    }

    /// <summary>
    /// Reorders players so the side chosen to throw first comes first; a FirstPlayerId of 0 means
    /// the order already fits. In match mode outside VS mode, only index 1 reverses the list and
    /// swaps the team counts; in all other cases GJ.SwitchTeam does the swap.
    /// </summary>
    private void SwitchTeam()
    {
        if (MonoSingleton<MedleyReferee>.instance.FirstPlayerId == 0)
        {
            return;
        }
        if (TeldaDor.GM.GJ.IsMatchMod)
        {
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                TeldaDor.GM.GJ.SwitchTeam();
            }
            else if (MonoSingleton<MedleyReferee>.instance.FirstPlayerId == 1)
            {
                TeldaDor.GM.GJ.PlayersList.Reverse();
                int tmp = MonoSingleton<MedleyManager>.instance._TeamCount_A;
                MonoSingleton<MedleyManager>.instance._TeamCount_A = MonoSingleton<MedleyManager>.instance._TeamCount_B;
                MonoSingleton<MedleyManager>.instance._TeamCount_B = tmp;
            }
        }
        else
        {
            TeldaDor.GM.GJ.SwitchTeam();
        }
    }

    public void OnFinalGameStartButtonClicked()
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON);
        mLoadLevelName = TeldaDor.GM.DBM.gameInfo.sceneName.ToString();
        // Unlike SwitchTeam, only team 1 triggers a swap; team counts are swapped with the player list.
        if (MonoSingleton<MedleyReferee>.instance.FirstPlayerId == 1)
        {
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                TeldaDor.GM.GJ.SwitchTeam();
            }
            else
            {
                TeldaDor.GM.GJ.PlayersList.Reverse();
                int tmp = MonoSingleton<MedleyManager>.instance._TeamCount_A;
                MonoSingleton<MedleyManager>.instance._TeamCount_A = MonoSingleton<MedleyManager>.instance._TeamCount_B;
                MonoSingleton<MedleyManager>.instance._TeamCount_B = tmp;
            }
        }
        PlayExitAnimation();
    }

    /// <summary>
    /// The start button's slide and the fade run together; the scene load happens only in the fade
    /// callback.
    /// </summary>
    void PlayExitAnimation()
    {
		_GameStartButton.PlayFrameOutAnimation();
        MonoSingleton<FadeOutContainer>.instance.StartFadeOut(FadeOutAnimationFinished);
    }

    public void SetFinalGame()
    {

		// The final leg's config key is one past the number of legs already played, so a LegCount
		// of 2 reads "medley_index3".
		string finalId = TeldaDor.GM.GJ.GetConfigur<string>("medley_index" + (MonoSingleton<MedleyManager>.instance.LegCount + 1).ToString());
		if(finalId == "medley_type_CHOICE")
		{
			// A choice leg only sets Choice and leaves gameInfo as it is.
			MonoSingleton<MedleyReferee>.instance.Choice = true;
		}
		else
		{
			// Any id that matches none of the 01 cases falls back to standard cricket with its
			// localized name.
			Conster.SceneName scenename = Conster.SceneName.StandardCR;
			string name = TeldaDor.GM.DBM.CheckLanguageData("STANDARDCR");
			GameInfo.Game game = GameInfo.Game.STANDARD_CRICKET;
			switch(finalId)
			{
			case "medley_type_01_501":
				scenename = Conster.SceneName.ZeroOneGame;
				name = TeldaDor.GM.DBM.CheckLanguageData("ZeroOneGame")+" 501";
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",501);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",100);
				game = GameInfo.Game.GAME_501;
				break;
			case "medley_type_01_701":
				scenename = Conster.SceneName.ZeroOneGame;
				name = TeldaDor.GM.DBM.CheckLanguageData("ZeroOneGame")+" 701";
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",701);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",140);
				game = GameInfo.Game.GAME_701;
				break;
			case "medley_type_01_901":
				scenename = Conster.SceneName.ZeroOneGame;
				name = TeldaDor.GM.DBM.CheckLanguageData("ZeroOneGame")+" 901";
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",901);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",180);
				game = GameInfo.Game.GAME_901;
				break;
			case "medley_type_01_1101":
				scenename = Conster.SceneName.ZeroOneGame;
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",1101);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",220);
				name = TeldaDor.GM.DBM.CheckLanguageData("ZeroOneGame")+" 1101";
				game = GameInfo.Game.GAME_1101;
				break;
			}
			CommonConstants.SceneName levelname = Convert2SceneName(scenename);
			TeldaDor.GM.DBM.gameInfo = CreateGameInfo(name,levelname,game);
		}
   }

	/// <summary>
	/// Only ZeroOneGame maps directly; every other Conster value becomes StandardCR.
	/// </summary>
	CommonConstants.SceneName Convert2SceneName(Conster.SceneName name)
	{
		switch (name)
		{
			case Conster.SceneName.ZeroOneGame:
				return CommonConstants.SceneName.ZeroOneGame;
			default:
				return CommonConstants.SceneName.StandardCR;
		}
	}

	GameInfo CreateGameInfo(string gameName,CommonConstants.SceneName sceneName, GameInfo.Game game)
	{
		return new GameInfo()
		{
			gameName = gameName,
			game = game,
			hasMatchMode = true,
			sceneName = sceneName,
		};
	}
	
	/// <summary>
	/// Index 1 of each image array holds the handicap art and index 0 the normal art, so each array
	/// needs at least two entries.
	/// </summary>
	private void SwitchBG(bool handicap)
    {
        if (handicap)
        {
            _BG.mainTexture = _BGImage[1];
            _Header.mainTexture = _Header_Image[1];
            _Footer.mainTexture = _Footer_Image[1];
        }
        else
        {
            _BG.mainTexture = _BGImage[0];
            _Header.mainTexture = _Header_Image[0];
            _Footer.mainTexture = _Footer_Image[0];
        }
    }


}
