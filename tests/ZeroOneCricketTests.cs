/*
 * Plays each game through the host. Pick opens a fresh program and taps a category and a game.
 * Start picks guests and taps a start handler until the named scene is active. Throw sends board
 * keys one at a time, and Remain and Shown read GM.GJ's state and a component's printed texts.
 * Every test runs Pick, then Start, then any Throw.
 */
using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using TeldaDor;
using UnityEngine.SceneManagement;
using Xunit;

// The 01 games with their options, Standard Cricket, the animal battle, the medley and the in-game frame, each
// played from game select through the host's scenes with hits from the board.
public class ZeroOneCricketTests
{
    // A fresh program on game select, the board connected; picks the category and the game.
    static void Pick(int category, int game)
    {
        Stage.Open();
        // This waits for the board connection as well as the page, because the hits later in each
        // test go through the board.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null && GBBleCore.Me.IsConnected));
        Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null);
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Assert.True(Stage.Do("tap GameCatogryItem.ChangeButtonColor " + category));
        Assert.True(Stage.Do("tap GameItem.OnClick " + game));
    }

    // On to player select, the guests picked, and the start tapped until the scene is there.
    static void Start(int guests, string start, string scene)
    {
        Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null);
        for (int i = 0; i < guests; i++)
        {
            Assert.True(Stage.Do("tap PlayerSelectButton.OnClick " + i));
        }
        Assert.True(Stage.Do("tap PlayerSelectUIManager." + start, () => SceneManager.GetActiveScene().name == scene));
    }

    // Hits (a player change waits out the "remove your darts" pause).
    static void Throw(params string[] keys)
    {
        foreach (string key in keys)
        {
            Assert.True(Stage.Do(key));
            // After each key this waits for GJ.IsPause to clear, so the next key is not sent
            // during the pause after a change; the result of the wait is not checked.
            Stage.RunUntil(() => !GM.GJ.IsPause);
        }
    }

    static int Remain(int player)
    {
        return GM.GJ.GetRemainScore(GM.GJ.GetPlayer(player), player);
    }

    static string Shown<T>() where T : UnityEngine.Component
    {
        return HostScreen.Texts(Stage.OnScreen<T>().gameObject);
    }

    [Fact]
    public void DoubleOutBustRestoresTheRoundAndADoubleFinishesTo301sResult()
    {
        Pick(1, 0);
        Stage.Do("tap Panel_GameSelect.ShowSettingMenu");
        Assert.True(Stage.Do("tap SettingPanel.OnDoubleOutClick"));
        Start(1, "OnSingleModeButtonClicked", "ZeroOneGame");
        Stage.RunUntil(() => GM.GJ.IsGaming);

        // With double out on, the asserts trace the remain: the first round takes 301 to 121 and
        // the second leaves 4. The next key busts and restores the 121 the round began with, and
        // the last round ends on 0.
        Throw("3.4@", "3.4@", "3.4@", "BTN@", "3.4@", "6.0@");
        Assert.Equal(4, Remain(1));
        Throw("0.1@");
        Assert.Equal(121, Remain(1));
        Throw("BTN@", "3.4@", "6.0@", "8.2@");

        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Game_Result>() != null));
        Assert.Equal(0, Remain(1));
        Assert.Contains("DOUBLE OUT", Shown<ZeroOne_GUIController>());
        // Retry starts the same game over, so the remain is back at 301.
        Assert.True(Stage.Do("tap DialogNext_Result.OnRetryButtonClicked", () => GM.GJ.IsGaming));
        Assert.Equal(301, Remain(1));
    }

    [Fact]
    public void CricketClosesOnThreeMarksScoresOnTheFourthAndNotOnAClosedNumber()
    {
        Pick(2, 10);
        Start(2, "OnSingleModeButtonClicked", "StandardCR");
        Stage.RunUntil(() => GM.GJ.IsGaming);

        // These are two rounds, one per guest, with a change between them; afterwards the board's
        // text must read Guest1 with 20 and Guest2 with 0.
        Throw("3.4@", "3.3@", "BTN@", "3.4@", "3.3@");

        Assert.Equal("Guest1 | 20 | Guest2 | 0", Shown<Panel_Game_Playersboard>());
    }

    [Fact]
    public void TheAnimalThrowsItsTurnAndHandsBackToThePlayer()
    {
        Pick(3, 21);
        Start(1, "OnGameStartButtonClicked", "AnimalButtleReady");
        Stage.Do("tap AnimalButtleReadyUIManager.OnPlayerWindowClicked");
        Assert.True(Stage.Do("tap AnimalButtleReadyUIManager.OnAnimal701ZeroOneClick", () => SceneManager.GetActiveScene().name == "AnimalZeroOne" && GM.GJ.IsGaming));

        Throw("3.4@", "3.4@", "3.4@", "BTN@");
        GBPlayer animal = GM.GJ.GetPlayer(2);
        Assert.Equal("1", animal.PlayerEntiy.dranetecId);
        // After the player's change the animal throws on its own; the test waits until the turn is
        // back with player 1 and no pause is set.
        Assert.True(Stage.RunUntil(() => GM.GJ.CurrentPlayerIndex == 1 && !GM.GJ.IsPause));

        Assert.Equal(521, Remain(1));
        Assert.Equal(3, animal.GetKeys(1).Count(k => !string.IsNullOrEmpty(k)));
        // The animal's remain is 701 less what its three darts scored in round 1, so this check
        // holds whatever it hit.
        Assert.Equal(701 - animal.SumOfRound(1), Remain(2));
        Assert.True(animal.SumOfRound(1) > 0);

        Throw("3.4@", "3.4@", "3.4@", "BTN@");
        UndoTheAnimalsFirstDart(2);
    }

    // Undo tapped after the animal's first dart of the round: it throws that round anew, once, and hands back
    // to the player once (a second throw run would add darts in the player's next round and change again).
    static void UndoTheAnimalsFirstDart(int round)
    {
        GBPlayer animal = GM.GJ.GetPlayer(2);
        // This waits until the animal is the current player and the first dart of the round has a
        // key, so the undo lands after exactly one dart.
        Assert.True(Stage.RunUntil(() => GM.GJ.CurrentPlayerIndex == 2 && !string.IsNullOrEmpty(animal.GetKey(round, 1))));
        Assert.True(Stage.Do("tap Panel_GameOption.ReverseRound"));
        float undone = UnityEngine.Time.time;
        // This runs frames for 20 seconds of game time, so the redone round, and any extra throw
        // run, shows up in the asserts below.
        Stage.RunUntil(() => UnityEngine.Time.time > undone + 20);

        // It expects the next round on the player's first throw, the animal's undone round full
        // with three darts, and the round after it empty.
        Assert.Equal(new[] { round + 1, 1, 1 }, new[] { GM.GJ.CurrentRound, GM.GJ.CurrentPlayerIndex, GM.GJ.CurrentThrow });
        Assert.Equal(3, animal.GetKeys(round).Count(k => !string.IsNullOrEmpty(k)));
        Assert.All(animal.GetKeys(round + 1), k => Assert.True(string.IsNullOrEmpty(k)));
    }

    [Fact]
    public void UndoDuringTheAnimalsCricketTurnLetsItThrowTheRoundOnce()
    {
        Pick(3, 21);
        Start(1, "OnGameStartButtonClicked", "AnimalButtleReady");
        Stage.Do("tap AnimalButtleReadyUIManager.OnPlayerWindowClicked");
        Assert.True(Stage.Do("tap AnimalButtleReadyUIManager.OnAnimalCricketClick", () => SceneManager.GetActiveScene().name == "AnimalStandardCR" && GM.GJ.IsGaming));

        Throw("3.4@", "3.4@", "3.4@", "BTN@");
        UndoTheAnimalsFirstDart(1);
    }

    // A 501 leg of the medley won by the player throwing first while the other only changes.
    static void WinLeg()
    {
        Stage.RunUntil(() => GM.GJ.IsGaming && !GM.GJ.IsPause);
        // Rounds by the first thrower alternate with a bare change by the other, three rounds in
        // all, and the last one ends the leg; after that the medley result panel must appear.
        Throw("3.4@", "3.4@", "3.4@", "BTN@", "BTN@", "3.4@", "3.4@", "3.4@", "BTN@", "BTN@", "3.4@", "6.0@", "5.6@");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_MedleyGame_Result>() != null));
        // The board takes the red button a second after it opened.
        float open = UnityEngine.Time.realtimeSinceStartup;
        // This waits 1.5 real seconds so that the next red button press comes after the board's
        // one-second delay.
        Stage.RunUntil(() => UnityEngine.Time.realtimeSinceStartup > open + 1.5f);
    }

    // A medley of 501, 501 and Cricket for two guests, on the cork once its roulette has stopped.
    static void ToTheMedleyCork()
    {
        Pick(6, 43);
        foreach (string leg in new[] { "501", "501", "Cricket" })
        {
            // This sets the three legs in order; Start then goes to the cork scene, and the
            // roulette must stop before a side can be picked.
            Assert.True(Stage.Do("tap ShowLegSetting.SetLegSprite " + leg));
        }
        Start(2, "OnSingleModeButtonClicked", "MedleyCork");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<MedleyReferee>()?.IsFinishedRoulette == true));
    }

    [Fact]
    public void AMedleyLegsWinnerGetsAWinAndTheOtherThrowsFirstTwoWinsEndIt()
    {
        ToTheMedleyCork();
        Stage.Do("tap MedleySingleModeWindow.OnClick Left(Clone)");
        Assert.True(Stage.Do("BTN@", () => SceneManager.GetActiveScene().name == "ZeroOneGame"));

        WinLeg();
        GBPlayer first = GM.GJ.GetPlayer(1);
        Assert.Equal(1, first.WinCount);
        Assert.True(Stage.Do("BTN@", () => SceneManager.GetActiveScene().name == "ZeroOneGame" && GM.GJ.IsGaming));
        // The first leg's winner is now player 2, so the player who lost throws first in the next
        // leg.
        Assert.Same(first, GM.GJ.GetPlayer(2));

        // Guest2 throws first now and only changes; Guest1 wins again.
        Throw("BTN@");
        WinLeg();
        Assert.Equal(new[] { "Win", "Win" }, first.ResultList);
        // Two wins end the medley here, so the Cricket leg is not played and the red button leads
        // to MedleyResult.
        Assert.True(Stage.Do("BTN@", () => SceneManager.GetActiveScene().name == "MedleyResult"));
    }

    [Fact]
    public void AMedleyStartsWithThePlayerChosenOnTheCorkThoughTheRedButtonIsPressedTwice()
    {
        ToTheMedleyCork();
        Stage.Do("tap MedleySingleModeWindow.OnClick Right(Clone)");
        Assert.True(Stage.Do("BTN@"));
        // Even after two presses, Guest2, picked on the right, must be player 1.
        Assert.True(Stage.Do("BTN@", () => SceneManager.GetActiveScene().name == "ZeroOneGame"));

        Assert.Equal("Guest2", GM.GJ.GetPlayer(1).PlayerEntiy.nickname);
    }

    [Fact]
    public void DoublesAlternateTheTeamsAndShareTheTeamsScore()
    {
        Pick(1, 1);
        Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null);
        // The first selected-player slot, still empty, takes a tap and does nothing.
        Assert.True(Stage.Do("tap SelectedPlayerWindow.OnClick"));
        Stage.Do("tap DoublesButton.SwitchMode");
        for (int i = 0; i < 4; i++)
        {
            Stage.Do("tap PlayerSelectButton.OnClick " + i);
        }
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnDoublesModeButtonClicked", () => SceneManager.GetActiveScene().name == "MedleyCork"));
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<MedleyReferee>()?.IsFinishedRoulette == true));
        Stage.Do("tap MedleyDoublesModeWindow.OnClick TeamLeft(Clone)");
        Assert.True(Stage.Do("BTN@", () => SceneManager.GetActiveScene().name == "ZeroOneGame" && GM.GJ.IsGaming));
        // The players alternate team by team, so the turn order is Guest1, Guest3, Guest2, Guest4.
        Assert.Equal(new[] { "Guest1", "Guest3", "Guest2", "Guest4" }, GM.GJ.PlayersList.Select(p => p.PlayerEntiy.nickname));

        Throw("3.4@", "BTN@", "BTN@", "3.4@");

        Assert.Equal("Guest2", GM.GJ.CurrentPlayer.PlayerEntiy.nickname);
        // The two hits, by Guest1 and Guest2, come off team A's shared remain (501 less 120 leaves
        // 381), while Guest3 only changed and team B is still at 501.
        Assert.Equal(381, GM.GJ.GetRemainScore(GBPlayer.TeamTagEnum.A, 1));
        Assert.Equal(501, GM.GJ.GetRemainScore(GBPlayer.TeamTagEnum.B, 2));
    }

    [Fact]
    public void UndoPauseChangeAutoChangeRestartAndQuitInA501()
    {
        Pick(1, 1);
        Start(2, "OnSingleModeButtonClicked", "ZeroOneGame");
        Stage.RunUntil(() => GM.GJ.IsGaming);

        Throw("3.4@", "3.4@", "3.4@");
        Assert.True(Stage.Do("tap Panel_GameOption.ReverseRound"));
        Assert.Equal(501, Remain(1));
        Stage.Do("tap Panel_GameOption.ShowOptionMenu");
        // A hit while the option menu is open must not count, so the remain is still 501 after the
        // menu closes.
        Assert.True(Stage.Do("3.4@"));
        Stage.Do("tap Panel_GameOption.HideOptionMenu");
        Assert.Equal(501, Remain(1));

        Stage.Do("tap ZeroOne_GUIController.OnPlayerChangeClick", () => !GM.GJ.IsPause);
        Assert.Equal(2, GM.GJ.CurrentPlayerIndex);
        PrefsUtil.AutoChangeEnable = true;
        Throw("2.3@", "2.3@", "2.3@");
        // With auto change on, the round of three hits hands the turn back to player 1 without a
        // change tap; the wait allows up to 30 seconds.
        Assert.True(Stage.RunUntil(() => GM.GJ.CurrentPlayerIndex == 1, 30));

        Assert.True(Stage.Do("tap Panel_GameOption.ReStartGame"));
        Assert.Equal(new[] { 501, 501 }, new[] { Remain(1), Remain(2) });
        Assert.True(Stage.Do("tap Panel_GameOption.OnBackToPlayerSelectClicked", () => SceneManager.GetActiveScene().name == "PlayerSelect"));
    }
}
