/*
 * Shows a panel of game buttons and turns the chosen game name into the settings used to start the
 * next game. The panel starts hidden, and ChoiceSelect shows it in place of the player-select
 * label. SelectGame writes the 01 score settings when needed and stores a new GameInfo. It then
 * marks MedleyManager as being in its final game and asks the MedleyMatchModeUIManager above it to
 * start.
 */
using UnityEngine;
using TeldaDor;

public class MedleyGameSelectButtonGrid : MonoBehaviour
{
    private string mLoadLevelName;
    public GameObject gameSelectLabel;
    public GameObject playerSelectLabel;

    // Use this for initialization
    void Start()
    {
        Hide();
    }

    public void ChoiceSelect()
    {
        gameObject.SetActive(true);
        gameSelectLabel.SetActive(true);
        playerSelectLabel.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        gameSelectLabel.SetActive(false);
    }

    public void SelectGame(string _SelectGameName)
    {
		GameInfo.Game selectgame = GameInfo.Game.GAME_301;
        GameInfo gameInfo = new GameInfo();
		string name ="STANDARD CR.";
        switch (_SelectGameName)
        {
            case("501"):
				// Each 01 game stores its starting score and a PPR value equal to (score − 1) / 5,
				// so 501 gives 100 and 1101 gives 220.
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",501);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",100);
				selectgame = GameInfo.Game.GAME_501;
				name = "01 GAME 501";
				gameInfo = CreateGameInfo(name, CommonConstants.SceneName.ZeroOneGame,selectgame);
                break;
            case("701"):
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",701);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",140);
				selectgame = GameInfo.Game.GAME_701;
				name = "01 GAME 701";
				gameInfo = CreateGameInfo(name, CommonConstants.SceneName.ZeroOneGame,selectgame);
                break;
            case("901"):
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",901);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",180);
				selectgame = GameInfo.Game.GAME_901;
				name = "01 GAME 901";
				gameInfo = CreateGameInfo(name, CommonConstants.SceneName.ZeroOneGame,selectgame);
                break;
            case("1101"):
				TeldaDor.GM.GJ.AddConfigur("ZeroOneScore",1101);
				TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR",220);
				selectgame = GameInfo.Game.GAME_1101;
				name = "01 GAME 1101";
				gameInfo = CreateGameInfo(name, CommonConstants.SceneName.ZeroOneGame,selectgame);
                break;
            case("StandardCR"):
				selectgame = GameInfo.Game.STANDARD_CRICKET;
				// Standard cricket keeps the default display name set above and writes no 01
				// settings.
				gameInfo= CreateGameInfo(name, CommonConstants.SceneName.StandardCR,selectgame);
                break;
        }
        TeldaDor.GM.DBM.gameInfo = gameInfo;
		MonoSingleton<MedleyManager>.instance.Final = true;
        mLoadLevelName = TeldaDor.GM.DBM.gameInfo.sceneName.ToString();
		Log.i("selectgame:"+mLoadLevelName);
		// The UI manager loads the scene named in the GameInfo stored above; mLoadLevelName here
		// only feeds the log line.
		GetComponentInParent<MedleyMatchModeUIManager>().OnFinalGameStartButtonClicked();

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
}
