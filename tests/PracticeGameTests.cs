using System.Collections.Generic;
using System.Linq;
using BoardStandIn;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Game;
using DRAVOVIA.Game.BeyondTop;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.HalfIt;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The practice games played from game select through the board's hits to their result pages: Count Up,
// Cricket Count Up, Half It, the target challenges, Shoot Force, Beyond Top; and the in-game frame they share.
public class PracticeGameTests
{
    // From the first run through game select (the game's item in its category, then the option taps) and
    // player select (that many guests) into the game's scene, waiting for the first dart.
    static void Play(int category, int game, int players, string scene, params string[] options)
    {
        GBBluetoothBridge.Reset();
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null && GBBleCore.Me.IsConnected));
        Assert.True(Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null));
        Pick(category, game, players, scene, options);
    }

    // On game select: the game, its options, its players.
    static void Pick(int category, int game, int players, string scene, params string[] options)
    {
        Assert.True(Stage.Do("tap GameCatogryItem.ChangeButtonColor " + category));
        Assert.True(Stage.Do("tap GameItem.OnClick " + game));
        foreach (string option in options)
        {
            Assert.True(Stage.Do(option));
        }
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null));
        for (int i = 0; i < players; i++)
        {
            Assert.True(Stage.Do("tap PlayerSelectButton.OnClick " + i));
        }
        Start(scene);
    }

    static void Start(string scene)
    {
        string start = scene == "TargetSelect" ? "OnTargetSelectButtonClicked" : "OnGameStartButtonClicked";
        Assert.True(Stage.Do("tap PlayerSelectUIManager." + start, () => SceneManager.GetActiveScene().name == scene && (GM.GJ.IsGaming || scene == "TargetSelect")));
    }

    // Darts thrown by the board; "BTN@" (the red button) also waits out the player change's pause.
    static void Throw(params string[] keys)
    {
        foreach (string key in keys)
        {
            Assert.True(Stage.Do(key));
            if (key == "BTN@")
            {
                Stage.RunUntil(() => !GM.GJ.IsPause);
            }
        }
    }

    // A tap in the game; a change of player it makes pauses the game a moment.
    static void Tap(string line)
    {
        Assert.True(Stage.Do("tap " + line));
        Stage.RunUntil(() => !GM.GJ.IsPause);
    }

    // Turns of the current player: each its darts, then the red button.
    static void Turns(params string[][] turns)
    {
        foreach (string[] darts in turns)
        {
            Throw(darts);
            Throw("BTN@");
        }
    }

    static string[] Darts(params string[] keys)
    {
        return keys;
    }

    static readonly string[] None = new string[0];

    static T Ctl<T>() where T : Component
    {
        return Stage.OnScreen<T>();
    }

    // The result board has opened, the game's exceptions none.
    static string Result()
    {
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<BaseGameResultboard>() != null && Stage.OnScreen<BaseGameResultboard>().gameObject.activeInHierarchy, 30));
        Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions.Select(e => e.Message + e.StackTrace)));
        return HostScreen.Texts(Stage.OnScreen<BaseGameResultboard>().gameObject);
    }

    [Fact]
    public void CountUpSumsEveryDartAndRanksThePlayersAtTheEnd()
    {
        Play(4, 30, 2, "CountUpGame");
        Turns(Darts("3.4@", "6.0@", "8.0@"), Darts("4.0@"));
        Assert.Equal(167, GM.GJ.GetPlayer(1).SumOfAllRound());
        Assert.Equal(50, GM.GJ.GetPlayer(2).SumOfAllRound());
        Assert.Contains("167", HostScreen.Texts(Ctl<DRAVOVIA.Game.UI.Nomal.Panel_Game_Playersboard>().gameObject));
        for (int i = 0; i < 14; i++)
        {
            Throw("BTN@");
        }

        string result = Result();
        Assert.Equal(1, GM.GJ.GetPlayer(1).GBResult.Rank);
        Assert.Equal(2, GM.GJ.GetPlayer(2).GBResult.Rank);
        Assert.Contains("167", result);
        Assert.Contains("20.88", result);
    }

    [Fact]
    public void TheGameFrameUndoesPausesChangesPlayersRestartsAndLeaves()
    {
        Play(4, 30, 2, "CountUpGame");
        PrefsUtil.AutoChangeEnable = true;
        GBPlayer first = GM.GJ.GetPlayer(1);
        // Undo takes the round back; hits while the options menu is open are ignored.
        Throw("3.4@", "3.4@");
        Assert.True(Stage.Do("tap Panel_GameOption.ReverseRound"));
        Assert.Equal(0, first.SumOfAllRound());
        Assert.True(Stage.Do("tap Panel_GameOption.ShowOptionMenu"));
        Throw("3.4@");
        Assert.Equal(0, first.SumOfAllRound());
        Assert.True(Stage.Do("tap Panel_GameOption.HideOptionMenu"));
        Throw("6.0@");
        Assert.Equal(57, first.SumOfAllRound());
        // The on-screen button changes player; after three darts the change comes by itself.
        Tap("CountUpGUIController.OnPlayerChangeClick");
        Assert.Equal(2, GM.GJ.CurrentPlayerIndex);
        Throw("8.0@", "8.0@", "8.0@");
        Assert.True(Stage.RunUntil(() => GM.GJ.CurrentPlayerIndex == 1 && GM.GJ.CurrentRound == 2, 10));
        // Restart starts over; quitting leads back to player select, then to game select.
        Assert.True(Stage.Do("tap Panel_GameOption.ReStartGame"));
        Assert.Equal(0, first.SumOfAllRound());
        Assert.Equal(1, GM.GJ.CurrentRound);
        Assert.True(Stage.Do("tap Panel_GameOption.OnBackToPlayerSelectClicked", () => Stage.OnScreen<PlayerListContainer>() != null));
        Assert.True(Stage.Do("tap PlayerSelectButton.OnClick 0"));
        Start("CountUpGame");
        Assert.True(Stage.Do("tap Panel_GameOption.Jump2GameSelect", () => Stage.OnScreen<GameItem>() != null));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheResultPageRetriesOrGoesBack()
    {
        Play(4, 30, 1, "CountUpGame");
        Turns(Darts("3.4@"), None, None, None, None, None, None, None);
        Assert.Contains("60", Result());
        Assert.True(Stage.Do("tap DialogNext_Result.OnRetryButtonClicked", () => GM.GJ.IsGaming));
        Assert.Equal(0, GM.GJ.GetPlayer(1).SumOfAllRound());
        Turns(Darts("6.0@"), None, None, None, None, None, None, None);
        Assert.Contains("57", Result());
        Assert.True(Stage.Do("tap Panel_Game_Result.ShowNextDialog"));
        Assert.True(Stage.Do("tap DialogNext_Result.OnGoToGameSelectButtonClicked", () => Stage.OnScreen<GameItem>() != null));
    }

    [Fact]
    public void CricketCountUpScoresOnlyTheRoundsTarget()
    {
        Play(4, 31, 1, "CricketCountUp");
        CricketCountUpGameController game = Ctl<CricketCountUpGameController>();
        // Round 1 is 20: T20 and S20 count, T19 is a miss; round 2 is 19.
        Turns(Darts("3.4@", "3.3@", "6.0@"), Darts("6.0@", "3.4@"));
        Assert.Equal(80 + 57, game.GetPlayerScore(1));
        Turns(None, None, None, None, None, None);
        Assert.Contains("137", Result());
    }

    [Fact]
    public void HalfItHalvesTheScoreOnARoundThatMissesItsTarget()
    {
        Play(4, 32, 1, "HalfIt");
        HalfItGameController game = Ctl<HalfItGameController>();
        Assert.Equal(40, game.GetPlayerScore(1));
        // Round 1 is 15: T15 adds 45; round 2 (16) missed halves 85, rounding up.
        Turns(Darts("3.1@"), Darts("3.4@"));
        Assert.Equal(43, game.GetPlayerScore(1));
        // Round 3 takes any double.
        Turns(Darts("3.6@"));
        Assert.Equal(83, game.GetPlayerScore(1));
        Turns(None, None, None, None, None, None);
        Assert.Equal(2, game.GetPlayerScore(1));
        Result();
    }

    [Fact]
    public void TheBullAndT20ChallengesCountTheirAreasUpToTheTarget()
    {
        // Five bulls: double and both single-bull keys count, T20 does not; the fifth ends the game.
        Play(4, 34, 1, "BullChallenge", "tap Panel_GameSelect.ShowSettingMenu", "tap SettingPanel.OnBull5Click");
        Assert.Equal(15, GM.GJ.MaxRound);
        Turns(Darts("8.0@", "4.0@", "3.4@"));
        Throw("4.0@", "8.1@");
        Assert.True(GM.GJ.IsGaming);
        Throw("4.0@");
        Assert.False(GM.GJ.IsGaming);
        Assert.Contains("50.0%", Result());
        Assert.True(Stage.Do("tap DialogNext_Result.OnGoToGameSelectButtonClicked", () => Stage.OnScreen<GameItem>() != null));
        Pick(4, 35, 1, "T20Challenge", "tap Panel_GameSelect.ShowSettingMenu", "tap SettingPanel.OnBull5Click");
        Turns(Darts("3.4@", "3.6@", "3.3@"), Darts("3.4@", "3.4@", "3.4@"));
        Throw("3.4@");
        Assert.False(GM.GJ.IsGaming);
        Result();
    }

    // The first player reaches the target on her own turn: her row wears the crown, the other's does not.
    [Fact]
    public void TheBullChallengesWinnerWearsTheCrownThoughSheIsTheFirstPlayer()
    {
        Play(4, 34, 2, "BullChallenge", "tap Panel_GameSelect.ShowSettingMenu", "tap SettingPanel.OnBull5Click");
        Turns(Darts("8.0@", "4.0@", "4.0@"), None);
        Throw("4.0@", "4.0@");
        Result();
        var rows = Object.FindObjectsOfType<DRAVOVIA.Game.UI.TargetShoot.BullChallenge.BullChallengeResultScoreItem>().OrderBy(r => r.transform.GetSiblingIndex());
        Assert.Equal(new[] { true, false }, rows.Select(r => r.crownObject.activeSelf));
    }

    [Fact]
    public void TheHatChallengeCountsTurnsOfThreeBullsForEachPlayer()
    {
        // Both single-bull keys count toward a hat trick; a T20 spoils one. Each player's turns are kept apart.
        // Player 1 is logged in (its rate is sent), player 2 a guest.
        AccountTests.Open().Command("account ann@b.c secret1 annann1 Ann");
        Stage.LogIn("annann1");
        Assert.True(Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null));
        foreach (string line in new[] { "GameCatogryItem.ChangeButtonColor 4", "GameItem.OnClick 36", "Panel_GameSelect.ShowSettingMenu", "SettingPanel.OnBull5Click" })
        {
            Assert.True(Stage.Do("tap " + line));
        }
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<FamilyPlayerItem>() != null));
        Assert.True(Stage.Do("tap FamilyPlayerItem.OnClick 0"));
        Assert.True(Stage.Do("tap PlayerSelectButton.OnClick 0"));
        Start("HatChallenge");
        Turns(Darts("8.0@", "4.0@", "3.4@"), Darts("8.0@", "4.0@", "8.1@"), Darts("4.0@", "8.0@", "4.0@"));
        Assert.Equal(1, GM.GJ.GameCtl.GUI.Award.GetAwardCount(1, BaseAwardControllor.AwardType.HatTrick));
        Assert.Equal(1, GM.GJ.GameCtl.GUI.Award.GetAwardCount(2, BaseAwardControllor.AwardType.HatTrick));
        Assert.Equal(2, GM.GJ.CurrentPlayerIndex);
        Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));
        // A recorded round's row shows one clear or miss stamp.
        Assert.All(Object.FindObjectsOfType<DRAVOVIA.Game.UI.TargetShooting.TargetShoot_ScoreBoardItem>(), row => Assert.InRange(row._Anchors[1].childCount, 0, 1));
        // Player 2's fifth hat trick ends round 5: each card and player 1's rate sent are its own (1 and 5 in 5).
        string[] hat = { "8.0@", "4.0@", "8.1@" };
        Turns(hat, None, hat, None, hat, None);
        Throw(hat);
        string result = Result();
        Assert.Contains("100.0%", result);
        Assert.Contains("20.0%", result);
        Assert.Equal("20.00", GM.GJ.GetPlayer(1).GBResult.Score1);
    }

    [Fact]
    public void TheHorseChallengeCountsEachWhiteHorseOnce()
    {
        // A white horse is three different triples of 15 to 20; the fifth ends the game, counted once.
        Play(4, 37, 1, "HorseChallnege");
        string[] horse = { "3.4@", "6.0@", "1.4@" };
        Turns(horse, Darts("3.4@", "3.4@", "1.4@"), horse, horse, horse);
        Throw(horse);
        Assert.False(GM.GJ.IsGaming);
        Assert.Contains("83.3%", Result());
        Assert.Equal(5, GM.GJ.GameCtl.GUI.Award.GetAwardCount(1, BaseAwardControllor.AwardType.WhiteHorse));
    }

    [Fact]
    public void TheChoiceChallengeCountsTheTargetPickedOnTheBoard()
    {
        Play(4, 39, 1, "TargetSelect", "tap Panel_GameSelect.ShowSettingMenu", "tap SettingPanel.OnBull5Click");
        // A single is not a choice; T19 is, and the red button starts the game on it.
        Throw("3.3@");
        Assert.Null(GM.DBM.AreaKey);
        Throw("6.0@");
        Assert.Equal("6.0@", GM.DBM.AreaKey);
        Assert.True(Stage.Do("BTN@", () => SceneManager.GetActiveScene().name == "ChoiceChallenge" && GM.GJ.IsGaming));
        Turns(Darts("6.0@", "3.4@", "6.0@"));
        Throw("6.0@", "6.0@", "6.0@");
        Assert.False(GM.GJ.IsGaming);
        Assert.Contains("T19", Result());
    }

    [Fact]
    public void ShootForceMultipliesNewNumbersAndMissesARepeat()
    {
        Play(4, 38, 1, "ShootForce");
        // S1, S2, T3: each score times the streak and the count of numbers hit (1, 2·2·2, 9·3·3).
        Turns(Darts("2.3@", "9.1@", "7.0@"));
        Assert.Contains("90", HostScreen.Texts(Ctl<DRAVOVIA.Game.UI.Nomal.Panel_Game_Playersboard>().gameObject));
        // S1 again is a miss and breaks the streak: S4 then scores 4·1·4.
        Turns(Darts("2.3@", "0.1@"));
        Assert.Contains("106", HostScreen.Texts(Ctl<DRAVOVIA.Game.UI.Nomal.Panel_Game_Playersboard>().gameObject));
        Turns(None, None, None, None, None, None);
        Assert.Contains("106", Result());
    }

    [Fact]
    public void BeyondTopCostsAHeartBelowThePreviousTurnAndEndsWithOneLeft()
    {
        Play(5, 40, 2, "BeyondTop");
        BeyondTopGameController game = Ctl<BeyondTopGameController>();
        // The first turn must reach 30: 62 clears it ((62 − 30) / 10 = 3 points); 22 does not reach 62.
        Turns(Darts("3.4@", "2.3@", "2.3@"), Darts("3.3@", "2.3@", "2.3@"));
        Assert.Equal(3, game.GetBeyondTopGBplayer(1).Point);
        Assert.Equal(6, game.GetBeyondTopGBplayer(1).HeartCount);
        Assert.Equal(5, game.GetBeyondTopGBplayer(2).HeartCount);
        // Undo gives the heart back; the turn thrown again costs it again.
        Tap("Panel_GameOption.ReverseRound");
        Assert.Equal(6, game.GetBeyondTopGBplayer(2).HeartCount);
        Turns(Darts("3.3@", "2.3@", "2.3@"));
        Assert.Equal(5, game.GetBeyondTopGBplayer(2).HeartCount);
        // Player 2 misses every turn: the sixth heart lost ends the game, player 1 ranked first.
        for (int i = 0; i < 5; i++)
        {
            Turns(Darts("3.4@"), None);
        }
        Assert.False(GM.GJ.IsGaming);
        Result();
        Assert.Equal(1, GM.GJ.GetPlayer(1).GBResult.Rank);
        Assert.Equal(2, GM.GJ.GetPlayer(2).GBResult.Rank);
    }

    // A heart lost while the hearts are still coming in one by one: once they are in, the five left show.
    [Fact]
    public void BeyondTopShowsTheHeartsLeftAfterOneIsLostDuringTheOpening()
    {
        Play(5, 40, 2, "BeyondTop");
        Turns(None);
        Assert.Equal(5, Ctl<BeyondTopGameController>().GetBeyondTopGBplayer(1).HeartCount);
        Stage.RunUntil(() => false, 1.5);
        var players = Object.FindObjectsOfType<BeyondTopPlayerItem>().OrderBy(p => p.transform.GetSiblingIndex());
        Assert.Equal(new[] { "11111-", "111111" }, players.Select(p => string.Concat(p.heartGrid._HeartGrid.GetChildList().Select(h => h.gameObject.activeSelf ? "1" : "-"))));
    }

    [Fact]
    public void ALoggedInPlayersResultIsPostedAtTheEnd()
    {
        GBBluetoothBridge.Reset();
        ServerStandIn.GameServer server = Stage.OpenWithServer();
        List<string> calls = new List<string>();
        server.Log = calls.Add;
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null && GBBleCore.Me.IsConnected));
        Stage.RunUntil(() => false, 0.5);
        Assert.True(Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null));
        foreach (string field in new[] { "_Ipt_Email p@b.c", "_Ipt_DranetecID prac001", "_Ipt_Pwd secret1", "_Ipt_Pwd_Confirm secret1" })
        {
            Assert.True(Stage.Do("type Panel_User_Register." + field));
        }
        Assert.True(Stage.Do("tap Panel_User_Register.CompleteUserRegister", () => Stage.OnScreen<Panel_Home>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null));
        Stage.Do("tap GameCatogryItem.ChangeButtonColor 4");
        Stage.Do("tap GameItem.OnClick 30");
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<FamilyPlayerItem>() != null));
        Assert.True(Stage.Do("tap FamilyPlayerItem.OnClick 0"));
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == "CountUpGame" && GM.GJ.IsGaming));
        // The pack waits ten seconds after the program starts before it is sent.
        Stage.RunUntil(() => Time.realtimeSinceStartup > 11, 15);
        Turns(Darts("3.4@", "3.4@", "3.4@"), None, None, None, None, None, None, None);

        Assert.True(Stage.RunUntil(() => calls.Any(c => c.StartsWith("[server] game/result ")), 30));
        GBEntities.GBResultEntity posted = GM.GJ.GetPlayer(1).GBResult;
        Assert.Equal("prac001", posted.Id);
        Assert.Equal(401, posted.GameCode);
        Assert.Equal("180.00", posted.Score1);
    }
}
