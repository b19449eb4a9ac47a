using System.Collections.Generic;
using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Game;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using ServerStandIn;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The paid games behind the server's shop/game status (bought with coins, or given on the server), and each
// game's rules as coded, played from game select through the typed taps and the board's hits.
public class PaidGameTests
{
    // A fresh program signed up (no coins, no games) on a fresh server stand-in, on the Home page.
    static GameServer SignedUp()
    {
        GameServer server = Stage.OpenWithServer();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        Stage.RunUntil(() => false, 0.5);
        Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null);
        foreach (string line in new[] { "_Ipt_Email a@b.c", "_Ipt_DranetecID player1", "_Ipt_Pwd secret1", "_Ipt_Pwd_Confirm secret1" })
        {
            Assert.True(Stage.Do("type Panel_User_Register." + line));
        }
        Assert.True(Stage.Do("tap Panel_User_Register.CompleteUserRegister", () => Stage.OnScreen<Panel_Home>() != null));
        return server;
    }

    // The game's item tapped on game select (in its category).
    static void Pick(int gameId)
    {
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Stage.Do("tap GameCatogryItem.ChangeButtonColor " + (gameId == 8049 || gameId > 8050 ? 5 : 4));
        Assert.True(Stage.Do("tap GameItem.OnClick " + gameId));
    }

    // The game given on the server, picked, its bundle downloaded (the player-select mask lifts), and
    // started from player select by the guests.
    static T Play<T>(int gameId, string scene, int guests = 1) where T : BaseGameControllor
    {
        GameServer server = SignedUp();
        Assert.Equal("a@b.c owns game " + gameId, server.Command("give game a@b.c " + gameId));
        Pick(gameId);
        Assert.True(Stage.RunUntil(() => !Stage.OnScreen<Panel_GameSelect>()._PlayerSelectMask.activeSelf));
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null));
        for (int i = 0; i < guests; i++)
        {
            Stage.Do("tap PlayerSelectButton.OnClick " + i);
        }
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == scene && GM.GJ.IsGaming));
        EngineLoop.RunSeconds(1f);
        return Stage.OnScreen<T>();
    }

    // Hits from the board; "BTN@" changes player once the darts are removed.
    static void Hits(params string[] hits)
    {
        foreach (string hit in hits)
        {
            if (hit == "BTN@")
            {
                EngineLoop.RunSeconds(2.5f);
            }
            Assert.True(Stage.Do(hit));
        }
        EngineLoop.RunSeconds(0.5f);
    }

    // The board's key of a dart ("S5", "T20").
    static string Key(string dart)
    {
        return GM.GJ.GetJaldaNixKey(dart);
    }

    // Red button until the game is over, then the result page.
    static void ToResult()
    {
        for (int i = 0; i < 40 && GM.GJ.IsGaming; i++)
        {
            Hits("BTN@");
        }
        Assert.True(Stage.RunUntil(() => { EngineLoop.RunSeconds(1f); return Stage.OnScreen<DRAVOVIA.Game.UI.BaseGameResultboard>() != null; }, 30));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ANotOwnedGameOffersItsBuyPageRefusesWithoutCoinsAndCannotBeEntered()
    {
        GameServer server = SignedUp();
        Pick(8046);
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_GameDetail>() != null));
        Assert.True(Stage.OnScreen<Panel_GameSelect>()._PlayerSelectMask.activeSelf);

        // 30 coins against none: the coin shop is offered, and the server refuses the purchase itself.
        Stage.Do("tap Panel_GameDetail.Openalpha");
        Assert.True(Stage.RunUntil(() => Stage.Printed.Any(p => p.Contains("Go2Coinshop"))));
        Assert.True(Stage.Do("tap AndroidDialog.YES", () => Stage.OnScreen<Panel_CoinShop>() != null));
        Stage.Do("tap Panel_CoinShop.Close");
        Stage.Do("tap Panel_GameDetail.Buy");
        Assert.True(Stage.RunUntil(() => Stage.Printed.Any(p => p.Contains("toast: Go2Coinshop"))));
        Assert.Empty(server.Store.AccountByEmail("a@b.c").Games);

        // Past the mask the game's scene is not there: its bundle was never downloaded.
        Stage.Do("tap Panel_GameDetail.Close");
        Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null);
        Stage.Do("tap PlayerSelectButton.OnClick 0");
        Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == "SpiderGame");
        EngineLoop.RunSeconds(1f);
        Assert.Null(Stage.OnScreen<BaseGameControllor>());
    }

    [Fact]
    public void HyperBullScoresBullsAndInnerSinglesToItsResult()
    {
        var game = Play<DRAVOVIA.Game.HyperBull.HyperBullGameController>(8052, "HyperBull");
        Hits("8.0@", "4.0@", "3.3@");
        Assert.Equal(75 + 100 + 50, game.GetCricketCountUpGBPlayer(1).Score);
        ToResult();
    }

    [Fact]
    public void SpiderKillsItsMonsterOnAnExactFinishForTheTargetScore()
    {
        var game = Play<DRAVOVIA.Game.Spider.SpiderGameController>(8046, "SpiderGame");
        int target = game.GetTargetScore();
        Hits(target <= 20 ? new[] { Key("S" + target) } : new[] { "3.3@", Key("S" + (target - 20)) });
        Assert.Equal(target, game.GetPlayerScore(1));
        Assert.Equal(1, game.GetDestroyCount(1));
        ToResult();
    }

    [Fact]
    public void PiratesDamageOnlyByBulls()
    {
        var game = Play<DRAVOVIA.Game.Pairates.PairatesGameController>(8047, "Pirates");
        Hits("4.0@", "8.0@", "3.4@");
        Assert.Equal(50 + 25, game.GetPlayerScore(1));
        ToResult();
    }

    [Fact]
    public void MultipleCricketMultipliesTheTargetAndFinesAZeroRound()
    {
        var game = Play<DRAVOVIA.Game.MultipleCricket.MultipleCricketGameController>(8048, "MultipleCricket");
        // Round 1 aims at 20: T20 ×1, S20 ×2, D20 ×3.
        Hits("3.4@", "3.3@", "3.6@");
        Assert.Equal(60 + 40 + 120, game.GetPlayerScore(1));
        // Round 2 aims at 19: nothing on it costs treble 19.
        Hits("BTN@", "3.4@", "MISS@", "OUT@", "BTN@");
        Assert.Equal(220 - 57, game.GetPlayerScore(1));
    }

    [Fact]
    public void FunMissionCostsALifeForAMissedMission()
    {
        var game = Play<DRAVOVIA.Game.Condition.FunMissionGameController>(8049, "FunMission");
        EngineLoop.RunSeconds(8f);
        Assert.Equal(4, game.CurrentGBPlayer(1).Life);
        Hits("BTN@");
        Assert.Equal(3, game.CurrentGBPlayer(1).Life);
    }

    [Fact]
    public void RotationCountsTheNumbersPassedAndGivesAnExtraTurnForThreeHits()
    {
        var game = Play<DRAVOVIA.Game.Rotation.RotationGameController>(8050, "Rotation");
        Hits(Key("S1"), Key("D2"), Key("T4"));
        Assert.Equal(1 + 2 + 3, game.CurrentGBPlayer(1).Score);
        Assert.Equal("7", game.CurrentPlayerTarget(1));
        Hits("BTN@");
        Assert.Equal(1, GM.GJ.CurrentRound);
        // Once the extra turn's pause is over, two misses then a hit on the third dart give no extra turn.
        Assert.True(Stage.RunUntil(() => !GM.GJ.IsPause));
        Hits(Key("S5"), Key("S5"), Key("S7"), "BTN@");
        Assert.Equal("8", game.CurrentPlayerTarget(1));
        Assert.Equal(2, GM.GJ.CurrentRound);
    }

    [Fact]
    public void TreasureHuntOpensEachCellOnce()
    {
        var game = Play<DRAVOVIA.Game.Treasure.TreasureHuntGameController>(8053, "TreasureHunt");
        string key = Object.FindObjectsOfType<TresureHuntHitAreaItem>().First(c => c._Itemtype == TreasureHuntHitArea.Treasure_box_2).HitareaName;
        Hits(key, key);
        Assert.Equal(200, game.TresureHuntGBPlayer[0].Score);
    }

    [Fact]
    public void TicTacToeClaimsASquareOnTheFourthMarkThenScoresIt()
    {
        var game = Play<DRAVOVIA.Game.TicTacToe.TicTacToeGameController>(8054, "TicTacToe", 2);
        string number = game.TicTacToeBlockData[0].TargetNumber;
        Hits(Key("T" + number), Key("S" + number), Key("T" + number));
        Assert.Equal(3 * int.Parse(number), game.PlayerData(1).Score);
        Assert.Equal(TicTacToeBlockData.TargetState.Player1, game.TicTacToeBlockData[0].BlockState);
    }

    // Arrange Practice's menu, after its buy page, the game given by the test's own call.
    static void ArrangePracticeGiven()
    {
        GameServer server = SignedUp();
        Stage.Do("tap Panel_Home.OnArrangePracticeClick");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_TopGameDetail>() != null));
        server.Command("give game a@b.c 8051");
        Stage.Do("tap Panel_TopGameDetail.Close");
        Assert.True(Stage.Do("tap Panel_Home.OnArrangePracticeClick", () => Stage.OnScreen<ArrangePracticeMenuController>() != null));
    }

    // The keypad's question finished as the master-out table gives it, from the board, and judged.
    static void FinishQuestion(string game)
    {
        string[] route = Resources.Load<TextAsset>("Arrange/MasterOut").text.Split('\n')[int.Parse(Stage.OnScreen<ArrangePracticeKeyBoard>().numberLabel.text)]
            .Split('\t').Skip(1).Where(d => d != " ").ToArray();
        Hits(route.Select(d => d == "BULL" ? "4.0@" : Key(char.IsDigit(d[0]) ? "S" + d : d)).ToArray());
        Stage.Do("tap " + game + ".ClickDecideButton");
    }

    [Fact]
    public void ArrangePracticeOnceGivenPlaysEachModeOfItsMenuAndEachModesBackReturnsToTheMenu()
    {
        ArrangePracticeGiven();
        // The menu with no mode over it.
        System.Func<bool> menu = () => Stage.OnScreen<ArrangePracticeMenuController>() != null && new Component[] { Stage.OnScreen<EndlessAdvancedController>(),
            Stage.OnScreen<TimeAttackController>(), Stage.OnScreen<NumberCalculationController>(), Stage.OnScreen<TimeAttackNumberCalculationController>(), Stage.OnScreen<ArrangeStudyController>() }.All(m => m == null);
        Assert.True(menu());
        // A mode picked (soft mode; the study has no option), past the timed modes' five seconds' countdown.
        System.Action<string> pick = mode =>
        {
            Stage.Do("tap UIButton.OnClick " + mode);
            if (mode != "ArrangeStudy")
            {
                Stage.Do("tap UIButton.OnClick SoftMode");
            }
            EngineLoop.RunSeconds(mode.StartsWith("TimeAttack") ? 6f : 1f);
        };
        foreach (string mode in new[] { "Endless", "Advanced", "TimeAttack" })
        {
            pick(mode);
            string game = mode == "TimeAttack" ? "TimeAttackController" : "EndlessAdvancedController";
            // The question finished as the master-out table gives it: right.
            FinishQuestion(game);
            Assert.Equal(1f, (mode == "TimeAttack" ? Stage.OnScreen<TimeAttackController>()._GameResults : Stage.OnScreen<EndlessAdvancedController>()._GameResults)[0].alpha);
            // The time attack's back answers once its next question is up.
            EngineLoop.RunSeconds(1.5f);
            Assert.True(Stage.Do("tap " + game + ".onBackButtonClicked", menu));
        }
        // The number modes keyed in: the three areas' total (right), then a total no three areas make (wrong).
        pick("NumberCalculation");
        foreach (char key in Stage.OnScreen<NumberCalculationController>().answerNumberLabel.text)
        {
            Assert.True(Stage.Do("tap UIButton.OnClick " + key));
        }
        Stage.Do("tap NumberCalculationController.OnNextButtonClicked");
        Assert.True(Stage.OnScreen<NumberCalculationController>().circleSprite.gameObject.activeSelf);
        Assert.True(Stage.Do("tap NumberCalculationController.OnExitClicked", menu));
        pick("TimeAttackNumberCalculation");
        Assert.True(Stage.Do("tap UIButton.OnClick 0"));
        Stage.Do("tap TimeAttackNumberCalculationController.OnNextButtonClicked");
        Assert.True(Stage.OnScreen<TimeAttackNumberCalculationController>().crossSprite.gameObject.activeSelf);
        Assert.True(Stage.Do("tap TimeAttackNumberCalculationController.OnExitClicked", menu));
        // The study: a score to look up keyed in (whose description nothing shows).
        pick("ArrangeStudy");
        Assert.True(Stage.Do("tap UIButton.OnClick 1"));
        Assert.True(Stage.Do("tap UIButton.OnClick 2"));
        Assert.Equal("12", Stage.OnScreen<ArrangeStudyController>().numberLabel.text);
        Assert.True(Stage.Do("tap ArrangeStudyController.OnExitClicked", menu));
        Assert.Empty(EngineLoop.Exceptions);
        // Home again: the keypads stop taking the board's hits while this program still runs.
        Assert.True(Stage.Do("tap ArrangePracticeMenuController.Back2Home", () => Stage.OnScreen<Panel_Home>() != null));
    }

    [Fact]
    public void ArrangePracticesWeeklyRankingListsThePlayersTimeAttackCountAndCountsATypeNotPlayedAsZero()
    {
        ArrangePracticeGiven();
        Stage.Do("tap UIButton.OnClick TimeAttack");
        Stage.Do("tap UIButton.OnClick SoftMode");
        EngineLoop.RunSeconds(6f);
        FinishQuestion("TimeAttackController");
        // The keypad's minute runs on the wall clock; its result page uploads the count (score type 501).
        TimeAttackResult result = null;
        Assert.True(Stage.RunUntil(() => (result = Stage.OnScreen<TimeAttackResult>()) != null, 75));
        string count = GM.DBM.CheckLanguageData("Count");
        string answered = result.timeLabel.text.Replace(count, "");
        Assert.NotEqual("0", answered);
        Assert.True(Stage.RunUntil(() => Stage.Server.Store.Player("player1").Results.Any(r => r.ScoreType == "501")));
        Assert.True(Stage.Do("tap ArrangeRankingPanel.OpenRanking 501", () => Stage.OnScreen<RankingItem>() != null && Stage.OnScreen<ArrangeRankingPanel>()._YourRank._PlayerCount.text != ""));
        ArrangeRankingPanel ranking = Stage.OnScreen<ArrangeRankingPanel>();
        RankingItem row = ranking._RankingGrid.GetComponentInChildren<RankingItem>();
        Assert.Equal(new[] { "1", GM.DBM.CurrentPlayer.nickname, answered }, new[] { row._Rank.text, row._PlayerName.text, row._PlayerCount.text });
        Assert.Equal(answered + count, ranking._YourRank._PlayerCount.text);
        // Score type 503 (the number time attack, soft), not played yet: no rows, the player's count 0.
        Assert.True(Stage.Do("tap ArrangeRankingPanel.OpenRanking 503", () => ranking._YourRank._PlayerCount.text == "0" + count));
        Assert.Empty(ranking._RankingGrid.GetComponentsInChildren<RankingItem>());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
