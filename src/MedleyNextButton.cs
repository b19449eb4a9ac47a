/*
 * Handles the Next button after a medley leg. It releases per-leg resources, finds the winner and
 * their win count, and either ends the medley at a result scene or carries on. When carrying on
 * and player 1 won, turn order is flipped by switching teams in VS mode or reversing the player
 * list otherwise. It then goes to the cork scene if the coming leg is the last, or builds a
 * GameInfo for the next leg's configured type and loads its scene. MedleyManager.instance.LegCount
 * is the shared zero-based leg counter, and both Go2Cork and Go2NextLeg increment it before
 * loading.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

/// <summary>
/// 次へボタンを管理するクラス
/// </summary>
public class MedleyNextButton : MonoBehaviour {
    /// <summary>
    /// LoadScene用の文字列
    /// </summary>
    private string mLoadLevelName;

	/// <summary>
	/// trueなら第一チームの勝利
	/// </summary>
	public bool FirstTeamWin = false;

	public void OnNextButton()
	{
		// Release runs before the winner is read, so it clears delegates and unloads assets but
		// leaves the player data the checks below use.
		Release ();
		string legSet = GetLeg ();
		int winner = GetWinner ();
		int winCount = GetWinCount (winner);
		// ゲーム終了判定
		if (GameEndJudge (legSet, winCount)) {
			// The end check comes before any turn-order swap, so a finished medley keeps the list
			// as it was.
			Go2MedleyResult ();
            return;
		}
        // 勝者がPlayer1なら先攻を切り替える
		if (winner == 1) {
			// 対戦モードはチーム切り替え
			if (GM.GJ.IsVSMod) {
				GM.GJ.SwitchTeam ();
			// 通常はリストの切り替え
			} else {
				GM.GJ.PlayersList.Reverse ();
			}
		}
        // 次のLegの値をプレイヤーIDに変換する
        int nextLeg = GetNextLeg();
        // Checked against LegCount before any increment. In a 3LEG medley LegCount 1 gives true
        // and goes to the cork scene for the deciding leg.
        if (FinalLegCheck(legSet, MedleyManager.instance.LegCount))
        {
            MedleyManager.instance.Final = true;
            Go2Cork();
        }
        else
        {
            // nextLeg is LegCount+1; Go2NextLeg turns it into the config key and increments
            // LegCount itself.
            Go2NextLeg(nextLeg);
        }
	}

	/// <summary>
	/// 3Legか5Legかを判定する
	/// </summary>
	/// <returns></returns>
	public string GetLeg(){
        return MedleyManager.instance.legSetName;
	}

    /// <summary>
    /// 次のLegがどれかを判定する
    /// </summary>
    public int GetNextLeg()
    {
        // Returns LegCount+1 without changing the stored counter, so LegCount 0 gives 1.
        int Leg = MedleyManager.instance.LegCount;
        Leg++;
        return Leg;
    }
		
	/// <summary>
	/// 勝者を判定する
	/// </summary>
	/// <returns>１か２を返却する</returns>
	public int GetWinner(){
		// Defaults to 1. In VS mode FirstTeamWin picks team 1 or 2. Otherwise players 1 to
		// PlayerCount are scanned and the last one with rank 1 wins; if nobody has rank 1 it stays
		// 1.
		int winner = 1;
        // 対戦モードの場合
        if (GM.GJ.IsVSMod)
        {
			if (this.FirstTeamWin)
				winner = 1;
			else
				winner = 2;
        }
        // 対戦モード以外の場合
        else
        {
            for (int PlayerID = 1; PlayerID <= GM.GJ.PlayerCount; PlayerID++)
            {
                // 順位が1位のヒトが見つかった場合
                if (GM.GJ.GetPlayer(PlayerID).Rank == 1)
                {
                    winner = PlayerID;
                }
            }
        }
		return winner;
	}
		
	/// <summary>
	///勝者の獲得チップスを返す
	/// </summary>
	/// <returns>winCount</returns>
	public int GetWinCount(int winner){
		// winner is used as a one-based player ID even in VS mode, where it stands for a team.
		return GM.GJ.GetPlayer (winner).WinCount;
	}
		
	/// <summary>
	/// ゲーム終了判定
	/// </summary>
	/// <returns>終了ならtrue</returns>
	public bool GameEndJudge(string legSet, int Count){
		// The medley ends when the winner's count equals a majority: 2 of 3, 3 of 5 or 4 of 7
		// legs. The test is exact equality, and an unknown set name never ends the game.
		switch(legSet)
		{
		case "3LEG MEDLEY":
			if (Count == 2)
				return true;
			break;
		case "5LEG MEDLEY":
			if (Count == 3)
				return true;
			break;
		case "7LEG MEDLEY":
			if (Count == 4)
				return true;
			break;
		}
		return false;

	}
	
	/// <summary>
	/// 次のレグ数を判定
	/// </summary>
	/// <returns>このレグが最終レグはtrue</returns>
	public bool FinalLegCheck(string legSet, int nowLeg) {
		Log.i ("Now Leg:" + nowLeg);
		Log.i ("Leg Set:" + legSet);
        // legNumber is the leg total minus one (2, 4 or 6), and the result is true when nowLeg
        // equals legNumber-1. For 5LEG that is LegCount 3, so the coming leg, index 4, is the
        // fifth and last. An unknown set name is treated like 3LEG.
        int legNumber = 2;
		switch(legSet)
		{
		case "3LEG MEDLEY":
                legNumber = 2;
			break;
		case "5LEG MEDLEY":
                legNumber = 4;
			break;
		case "7LEG MEDLEY":
                legNumber = 6;
			break;
		}

        if (nowLeg == (legNumber - 1))
        {
            return true;
        }
        else
        {
            return false;
        }

	}
	
	/// <summary>
	/// ResultSceneへ
	/// </summary>
	public void Go2MedleyResult(){
        // 通常ダーツであれば
        if (!GM.GJ.AnimalGame)
        {
            // Animal-battle medleys go to their own result scene.
            GM.PM.LoadScene(Conster.SceneName.MedleyResult);
        }
        // AB対戦時に
        else
        {
            GM.PM.LoadScene(Conster.SceneName.AnimalButtleResult);
        }
		
	}
	
	/// <summary>
	/// Corkへ
	/// </summary>
	public void Go2Cork(){
		// Incremented before loading, so the counter already points at the final leg when the cork
		// scene opens.
		MedleyManager.instance.LegCount++;
        // 通常ダーツであれば
        if (!GM.GJ.AnimalGame)
        {
            GM.PM.LoadScene(Conster.SceneName.MedleyCork);
        }
        // AB対戦時に
        else
        {
            GM.PM.LoadScene(Conster.SceneName.AnimalButtleReady);
        }
		
	}
	
	/// <summary>
	/// NextLegへ
	/// </summary>
	public void Go2NextLeg(int nextleg) {
        // Config keys are one-based while LegCount is zero-based: LegCount 0 gives nextleg 1 and
        // the key "medley_index2".
        string nextLegType = GM.GJ.GetConfigur<string>("medley_index" + (nextleg + 1).ToString());

        // DBの値と異なるため、生成してい入れを行います。
        GM.DBM.gameInfo = this.CreateNextGameInfo(nextLegType);
        // Incremented after building the info so the next leg's screens see the new leg number.
        MedleyManager.instance.LegCount++;

        // シーン遷移
        this.mLoadLevelName = GM.DBM.gameInfo.sceneName.ToString();
        GM.PM.LoadScene(this.mLoadLevelName);
	}

    private void Release()
    {
        // Delegatesをクリアする。
        GM.GJ.InitDelegates();

        // Collecting first lets UnloadUnusedAssets free assets reachable only from objects that
        // just became garbage.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 次のゲームの情報を作成します。
    /// </summary>
    /// <param name="nextLegType">次の種別</param>
    /// <returns>ゲーム情報</returns>
    private GameInfo CreateNextGameInfo(string nextLegType)
    {
        // game starts as GAME_301 and gameInfo as a blank GameInfo; an unrecognized type returns
        // that blank object with none of its fields set by this method.
        GameInfo.Game game = GameInfo.Game.GAME_301;
        GameInfo gameInfo = new GameInfo();
        string gameName = GM.DBM.CheckLanguageData("STANDARDCR");
        switch (nextLegType)
        {
            // Cricket leaves the ZeroOne score and PPR settings as they were.
            case "medley_type_CR":                
                game = GameInfo.Game.STANDARD_CRICKET;
                if(!GM.GJ.AnimalGame)
                {
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.StandardCR, game);
                }
                else
                {
                    gameName = GM.DBM.CheckLanguageData("AnimalButtleCricket");
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.AnimalStandardCR, game);
                }
                break;
            // Each 01 type writes the same score and PPR pair as the match-up screen before
            // building the info.
            case "medley_type_01_501":
                GM.GJ.AddConfigur("ZeroOneScore", 501, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 100, false);
                game = GameInfo.Game.GAME_501;
                gameName = GM.DBM.CheckLanguageData("ZeroOneGame")+ " 501";
                if(!GM.GJ.AnimalGame)
                {
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                }
                else
                {
                    // In animal mode the name becomes the animal-battle label, dropping the score
                    // suffix.
                    gameName = GM.DBM.CheckLanguageData("AnimalButtleZeroOne");
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.AnimalZeroOne, game);
                }
                break;
            case "medley_type_01_701":
                GM.GJ.AddConfigur("ZeroOneScore", 701, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 140, false);
                game = GameInfo.Game.GAME_701;
                gameName = GM.DBM.CheckLanguageData("ZeroOneGame") + " 701";
                if(!GM.GJ.AnimalGame)
                {
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                }
                else
                {
                    gameName = GM.DBM.CheckLanguageData("AnimalButtleZeroOne");
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.AnimalZeroOne, game);
                }
                break;
            case "medley_type_01_901":
                GM.GJ.AddConfigur("ZeroOneScore", 901, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 180, false);
                game = GameInfo.Game.GAME_901;
                gameName = GM.DBM.CheckLanguageData("ZeroOneGame")+ " 901";
                if(!GM.GJ.AnimalGame)
                {
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                }
                else
                {
                    gameName = GM.DBM.CheckLanguageData("AnimalButtleZeroOne");
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.AnimalZeroOne, game);
                }
                break;
            case "medley_type_01_1101":
                GM.GJ.AddConfigur("ZeroOneScore", 1101, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 220, false);
                game = GameInfo.Game.GAME_1101;
                gameName = GM.DBM.CheckLanguageData("ZeroOneGame")+ " 1101";
                if(!GM.GJ.AnimalGame)
                {
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                }
                else
                {
                    gameName = GM.DBM.CheckLanguageData("AnimalButtleZeroOne");
                    gameInfo = this.CreateGameInfo(gameName, CommonConstants.SceneName.AnimalZeroOne, game);
                }
                break;
            default:
                break;
        }

        return gameInfo;
    }

    /// <summary>
    /// ゲーム情報を生成します。
    /// </summary>
    /// <param name="gameName">ゲーム名</param>
    /// <param name="sceneName">シーン名</param>
    /// <param name="game">Game.</param>
    /// <returns>ゲーム情報</returns>
    private GameInfo CreateGameInfo(string gameName, CommonConstants.SceneName sceneName, GameInfo.Game game)
    {
        // hasMatchMode is set to true for every leg built here.
        GameInfo gameInfo = new GameInfo
        {
            gameName = gameName,
            game = game,
            hasMatchMode = true,
            sceneName = sceneName,
        };
        return gameInfo;
    }

}
