/*
 * Runs the match-mode screen. After 1.2 s it plays a sound and asks the Referee singleton to start
 * the roulette. The start and back buttons store a target scene name, then slide the start button
 * and grid out and begin a fade. When the fade ends, FadeOutAnimationFinished loads that scene, so
 * mLoadLevelName must be set before PlayExitAnimation runs. SetFinalGame turns a stored medley
 * config string into the next GameInfo.
 */
using UnityEngine;
using System.Collections;

public class MatchModeUIManager : UIManager
{
	GameStartButton mGameStartButton;
	string mLoadLevelName;
	public bool _ShowChoiceButton = false;

	void Start ()
	{
		TeldaDor.GM.Sound.PlayBGM(BGM.Channel.Main);

		mGameStartButton =  GetComponentInChildren<GameStartButton>();
		// The start button begins unclickable.
		mGameStartButton.GetComponent<Collider>().enabled = false;
		
		StartCoroutine(OnCorkButtonClicked());
	}

	void FadeOutAnimationFinished()
	{
		TeldaDor.GM.Sound.StopBGM();
		
		// Loads whichever scene the back or start handler stored last.
		TeldaDor.GM.PM.LoadScene(mLoadLevelName, false);
	}

	public override void OnBackButtonClicked()
	{
		mLoadLevelName  = CommonConstants.SceneName.PlayerSelect.ToString();
		PlayExitAnimation();
	}

	public IEnumerator OnCorkButtonClicked()
	{
		yield return new WaitForSeconds(1.2f);
		
		TeldaDor.GM.Sound.PlaySE(SE.Channel.CORK_BUTTON, true);
		
		MonoSingleton<Referee>.instance.StartRoulette();
	}

	public void OnGameStartButtonClicked()
	{
		TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START_BUTTON, true);

		// Medley matches go to MedleyMatchUp; otherwise the current gameInfo's scene is used.
		if(TeldaDor.GM.GJ.IsMatchMod)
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
	/// 最初に選ばれたプレーヤーが紫ならば、
	/// 青がペアになるように反転。
	/// </summary>
	void SwitchTeam()
	{
		// FirstPlayerId 0 keeps the current order; any other id switches teams.
		if ( MonoSingleton<Referee>.instance.FirstPlayerId == 0 ) {
			return;
		}
		
		TeldaDor.GM.GJ.SwitchTeam();

		if (GBB.player_num == 2)
		{
			// With two players and first id 1, the list is also reversed, so [P1, P2] becomes [P2,
			// P1].
			if ( MonoSingleton<Referee>.instance.FirstPlayerId == 1) {
				TeldaDor.GM.GJ.PlayersList.Reverse();
			}			
		}
	}

	void PlayExitAnimation()
	{
		GetComponentInChildren<GameStartButton>().PlayFrameOutAnimation();
		GetComponentInChildren<MatchModeGrid>().PlayFrameOutAnimation();
		
		MonoSingleton<FadeOutContainer>.instance.StartFadeOut(FadeOutAnimationFinished);
	}

	public void SetFinalGame ()
	{
		// The key uses the next leg: LegCount 2 reads "medley_index3", with null as the default.
		string gameName = TeldaDor.GM.GJ.GetConfigur<string>( "medley_index" + (MonoSingleton<MedleyManager>.instance.LegCount + 1), null );
		if ( gameName == "medley_type_CHOICE" )
		{
			// CHOICE only sets the choice flags and returns, leaving gameInfo unchanged.
			_ShowChoiceButton = true;
			MonoSingleton<MedleyReferee>.instance.Choice = true;
			return;
		}

		//ゲーム情報を用意する
		Conster.SceneName sceneName = Conster.SceneName.StandardCR;
		string game_name = "STANDARD CR.";
		GameInfo.Game game = GameInfo.Game.STANDARD_CRICKET;
		// An unmatched or null name keeps the Standard Cricket defaults set above.
		switch ( gameName )
		{
			case "medley_type_01_501":
				sceneName = Conster.SceneName.ZeroOneGame;
				game_name = "01 GAME 501";
				// In every case the second stored value is (score - 1) / 5; for example (501 - 1)
				// / 5 = 100.
				TeldaDor.GM.GJ.AddConfigur( "ZeroOneScore", 501 ,false);
				TeldaDor.GM.GJ.AddConfigur( "ZeroOnePPR", 100 ,false);
				game = GameInfo.Game.GAME_501;
				break;
			case "medley_type_01_701":
				sceneName = Conster.SceneName.ZeroOneGame;
				game_name = "01 GAME 701";
				TeldaDor.GM.GJ.AddConfigur( "ZeroOneScore", 701 ,false);
				TeldaDor.GM.GJ.AddConfigur( "ZeroOnePPR", 140 ,false);
				game = GameInfo.Game.GAME_701;
				break;
			case "medley_type_01_901":
				sceneName = Conster.SceneName.ZeroOneGame;
				game_name = "01 GAME 901";
				TeldaDor.GM.GJ.AddConfigur( "ZeroOneScore", 901 ,false);
				TeldaDor.GM.GJ.AddConfigur( "ZeroOnePPR", 180 ,false);
				game = GameInfo.Game.GAME_901;
				break;
			case "medley_type_01_1101":
				sceneName = Conster.SceneName.ZeroOneGame;
				TeldaDor.GM.GJ.AddConfigur( "ZeroOneScore", 1101 ,false);
				TeldaDor.GM.GJ.AddConfigur( "ZeroOnePPR", 220 ,false);
				game_name = "01 GAME 1101";
				game = GameInfo.Game.GAME_1101;
				break;
		}

		// Only ZeroOneGame maps to itself; every other value becomes StandardCR.
		CommonConstants.SceneName convertSceneName = Convert2SceneName( sceneName );
		TeldaDor.GM.DBM.gameInfo = CreateGameInfo( game_name , convertSceneName , game );
	}

	CommonConstants.SceneName Convert2SceneName( Conster.SceneName name )
	{
		if ( name == Conster.SceneName.ZeroOneGame )
		{
			return CommonConstants.SceneName.ZeroOneGame;
		}

		return CommonConstants.SceneName.StandardCR;
	}
	
	GameInfo CreateGameInfo( string gameName , CommonConstants.SceneName sceneName , GameInfo.Game game)
	{
		// Every GameInfo built here has hasMatchMode set to true.
		return new GameInfo ()
		{
			gameName = gameName,
			game = game,
			hasMatchMode = true,
			sceneName = sceneName
		};
	}

	string Get01Name( GameInfo.Game game)
	{
		string gameName = "01 GAME 501";
		// GAME_1101 and any unlisted game fall back to "01 GAME 501".
		switch ( game )
		{
			case GameInfo.Game.GAME_501:
				gameName = "01 GAME 501";
				break;
			case GameInfo.Game.GAME_701:
				gameName = "01 GAME 701";
				break;
			case GameInfo.Game.GAME_901:
				gameName = "01 GAME 901";
				break;
		}

		return gameName;
	}

}
