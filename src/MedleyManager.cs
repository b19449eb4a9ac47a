/*
 * Singleton that holds medley match state and sets up the first leg of a medley. Start calls Init,
 * which zeroes the leg count and both team counts and clears the Final and Player3Top flags.
 * ResetFirstGame reads the configured first leg type. For 01 games it writes that type, the
 * starting score and the PPR value back into the configuration. It then stores the resulting
 * GameInfo in GM.DBM.gameInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

public class MedleyManager : MonoSingleton<MedleyManager>
{
    static Dictionary<string, int> tt;

    #region Field
    #endregion;

    #region Params
    public bool Player3Top;

    /// <summary>
    /// Becomes the gameName of every GameInfo built by CreateGameInfo, so it should be set before
    /// ResetFirstGame.
    /// </summary>
    public string legSetName { get; set; }

    public int LegCount { get; set; }

    public bool Final { get; set; }
    #endregion

    #region Monobehaviour


    public override void OnInitialize()
    {

    }
    // Use this for initialization
    void Start()
    {
        Init();
    }

    #endregion;

    public void Init()
    {
        LegCount = 0;
        Final = false;
        Player3Top = false;
        _TeamCount_A = _TeamCount_B = 0;
    }
    /// <summary>
    /// 最初ゲームを遊びますように、メデレイ戦のスケジュールを作る。
    /// </summary>
    public void ResetFirstGame()
    {
        // "medley_index" + 1 concatenates to the key medley_index1, the same key
        // CreateNextGameInfo writes; a null result matches no case and yields a default GameInfo.
        var gameType = GM.GJ.GetConfigur<string>("medley_index" + 1, null);
        GM.DBM.gameInfo = CreateNextGameInfo(gameType);
    }

    /// <summary>
    /// メデレイ戦のスケジュールを作る。
    /// </summary>
    /// <param name="gameName">次のゲーム名</param>
    /// <returns></returns>
    private GameInfo CreateNextGameInfo(string gameName)
    {
        var game = GameInfo.Game.GAME_301;
        var gameInfo = new GameInfo();

        // CHOICE and any unrecognised name return the GameInfo created above, with no scene or
        // game set by this method.
        switch (gameName)
        {
            case "medley_type_CHOICE":
                GM.GJ.AddConfigur("medley_index1", "medley_type_CHOICE", false);
                break;
            case "medley_type_CR":
                GM.GJ.AddConfigur("medley_index1", "medley_type_CR", false);
                game = GameInfo.Game.STANDARD_CRICKET;
                // Cricket legs store only the type; no score or PPR entries are written.
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.StandardCR, game);
                break;
            case "medley_type_01_301":
                GM.GJ.AddConfigur("medley_index1", "medley_type_01_301", false);
                // The PPR value is (score - 1) / 5 for every 01 leg: (301 - 1) / 5 = 60, and
                // likewise 501 gives 100 and 1501 gives 300.
                GM.GJ.AddConfigur("ZeroOneScore", 301, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 60, false);
                game = GameInfo.Game.GAME_301;
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                break;
            case "medley_type_01_501":
                GM.GJ.AddConfigur("medley_index1", "medley_type_01_501", false);
                GM.GJ.AddConfigur("ZeroOneScore", 501, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 100, false);
                game = GameInfo.Game.GAME_501;
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                break;
            case "medley_type_01_701":
                GM.GJ.AddConfigur("medley_index1", "medley_type_01_701", false);
                GM.GJ.AddConfigur("ZeroOneScore", 701, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 140, false);
                game = GameInfo.Game.GAME_701;
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                break;
            case "medley_type_01_901":
                GM.GJ.AddConfigur("medley_index1", "medley_type_01_901", false);
                GM.GJ.AddConfigur("ZeroOneScore", 901, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 180, false);
                game = GameInfo.Game.GAME_901;
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                break;
            case "medley_type_01_1101":
                GM.GJ.AddConfigur("medley_index1", "medley_type_01_1101", false);
                GM.GJ.AddConfigur("ZeroOneScore", 1101, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 220, false);
                game = GameInfo.Game.GAME_1101;
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                break;
            case "medley_type_01_1501":
                GM.GJ.AddConfigur("medley_index1", "medley_type_01_1501", false);
                GM.GJ.AddConfigur("ZeroOneScore", 1501, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 300, false);
                game = GameInfo.Game.GAME_1501;
                gameInfo = CreateGameInfo(gameName, CommonConstants.SceneName.ZeroOneGame, game);
                break;
        }
        return gameInfo;
    }

    /// <summary>
    /// Every leg built here enables hasMatchMode and takes its display name from legSetName.
    /// </summary>
    private GameInfo CreateGameInfo(string gameName, CommonConstants.SceneName sceneName, GameInfo.Game game)
    {
        var gameInfo = new GameInfo()
        {
            gameName = this.legSetName,
            game = game,
            hasMatchMode = true,
            sceneName = sceneName
        };
        return gameInfo;
    }

    #region チーム戦のパルメーター 
    /// <summary>
    /// Team counters reset by Init; no other code in this class changes them.
    /// </summary>
    public int _TeamCount_A;
    public int _TeamCount_B;
    #endregion
}
