using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The legacy game families (Cut Throat, Hidden Cricket, Hidden Cut Throat, Oniren, Two Line Battle, Hide and Seek)
// played from game select through their scene managers to the legacy Result scene.
public class LegacyGameTests : System.IDisposable
{
    // The game's scene is left while the program still runs: its UIManager unhooks from the board's core when
    // destroyed, and if that happened while the next test's fresh program tears this one down, it would make a
    // stray core that outlives it.
    public void Dispose()
    {
        SceneManager.LoadScene("Empty");
        EngineLoop.Step();
    }

    [Fact]
    public void CutThroatPointsGoToOpponentsStillOpenAndUndoTakesThemBack()
    {
        Play(2, 11, 2);

        Hit("3.4@", "3.4@", "8.1@");
        Assert.Equal("0 | 60", Scores());

        Tap("OptionButton.OnClick", "OptionDialog.OnRoundReverseButtonClicked", "RoundReverseDialog.OnYesButtonClicked");
        Assert.Equal("0 | 0", Scores());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CutThroatEndsWhenTheLowestScoreClosesAllAndTheResultRanksIt()
    {
        Play(2, 11, 2);

        Turn("3.4@", "3.4@", "6.0@");
        Turn();
        Turn("1.4@", "10.0@", "11.3@");
        Turn();
        Hit("3.1@", "4.0@", "8.0@");

        string result = Result<StandardCRResultScoreContainer>();
        Assert.Equal(new[] { "win", "second" }, Object.FindObjectsOfType<ResultPlayerWindow>().OrderBy(w => w.transform.GetSiblingIndex()).Select(w => w.rankSprite.spriteName));
        Assert.StartsWith("0 | ", result);
        Assert.Contains("| 60 |", result);
    }

    // Closing a target with a double from two marks counts one mark, the third: the round has three marks and
    // so has the player on that target.
    [Fact]
    public void CutThroatClosingWithADoubleFromTwoMarksCountsOnlyTheThirdMark()
    {
        Play(2, 11, 2);
        Turn("3.4@");

        Hit(GM.GJ.GetJaldaNixKey("S20"), GM.GJ.GetJaldaNixKey("S20"), GM.GJ.GetJaldaNixKey("D20"));
        Assert.Equal(3, CutThroatTargetManager.instance.RoundMarkCount);
        Turn();
        Assert.Equal(3, StandardCRRonudReverseCache.instance.TargetMarkArray[1, 5].MarkCount);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData(12, "27 | 0")]
    [InlineData(13, "0 | 27")]
    public void HiddenCricketsScoreTheirHiddenTargets(int game, string scores)
    {
        Play(2, game, 2);
        string[] targets = game == 12 ? HiddenCRTargetManager.instance.RandomTargets : HiddenCutThroatTargetManager.instance.RandomTargets;
        string target = targets.First(t => t != "BULL");
        string triple = GM.GJ.GetJaldaNixKey("T" + target);

        Hit(triple, triple);

        Assert.Equal(scores.Replace("27", (3 * int.Parse(target)).ToString()), Scores());
    }

    // A lead of 200 is an overkill: the leader's darts score no more. A turn that brought the lead under 200, taken
    // back, gives the overkill back.
    [Theory]
    [InlineData(11)]
    [InlineData(13)]
    public void ACutThroatOverkillComesBackWhenTheTurnThatEndedItIsUndone(int game)
    {
        Play(2, game, 2);
        string[] targets = game == 11 ? new[] { "19", "20" } : HiddenCutThroatTargetManager.instance.RandomTargets;
        int[] numbers = targets.Where(t => t != "BULL").Select(int.Parse).OrderByDescending(n => n).ToArray();
        string leaders = GM.GJ.GetJaldaNixKey("T" + numbers[1]), others = GM.GJ.GetJaldaNixKey("T" + numbers[0]);
        // Player 1 scores on her target until player 2 has 200.
        Turn(leaders, leaders, leaders);
        while (int.Parse(Scores().Split(" | ")[1]) < 200)
        {
            Turn();
            Turn(leaders, leaders, leaders);
        }

        // Player 2 brings the lead under 200 and takes her turn back; player 1's next dart scores nothing.
        Hit(others, others);
        Tap("OptionButton.OnClick", "OptionDialog.OnRoundReverseButtonClicked", "RoundReverseDialog.OnYesButtonClicked");
        Turn();
        string scores = Scores();
        Hit(leaders);

        Assert.Equal(scores, Scores());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void OnirenScoresTheTargetAndEndsWhenTheLivesAreGone()
    {
        Play(4, 33, 1);
        string key = BoardAreaNameDictionary.GetKey((int)OnirenTargetManager.instance.CurrentTargetName);

        Turn(key, key, key);
        Assert.Equal((3 * GBB.ble_pnt_dic[key]).ToString(), Scores());
        for (int round = 0; round < 8; round++)
        {
            string miss = OnirenTargetManager.instance.CurrentTargetName == BoardAreaName.Single_Bull ? "OUT@" : "8.1@";
            Turn(miss, "OUT@", "MISS@");
        }

        Assert.Contains("KEEP ROUND COUNT 9", Result<OnirenResultScoreContainer>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    // From the ninth round on the round board shows only its last eight rounds; undoing there clears the last cell.
    [Fact]
    public void OnirenUndoesARoundFromTheNinthRoundOn()
    {
        Play(4, 33, 1);
        while (OnirenRoundManager.instance.CurrentRoundCount < 9)
        {
            string key = BoardAreaNameDictionary.GetKey((int)OnirenTargetManager.instance.CurrentTargetName);
            Turn(key, key, key);
        }
        string score = Scores();

        Hit(BoardAreaNameDictionary.GetKey((int)OnirenTargetManager.instance.CurrentTargetName));
        Assert.NotEqual(score, Scores());
        Tap("OptionButton.OnClick", "OptionDialog.OnRoundReverseButtonClicked", "RoundReverseDialog.OnYesButtonClicked");

        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal(score, Scores());
        Assert.Equal(9, OnirenRoundManager.instance.CurrentRoundCount);
    }

    [Fact]
    public void TwoLineBattleScoresClaimedCellsAndTwoLinesWinTheResult()
    {
        Play(5, 41, 2);
        TwoLineBlockTable table = Stage.OnScreen<TwoLineBlockTable>();
        string[] cells = table.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
        int[][] lines = Enumerable.Range(0, 5).Select(r => Enumerable.Range(r * 5, 5).ToArray())
            .Concat(Enumerable.Range(0, 5).Select(c => Enumerable.Range(0, 5).Select(r => r * 5 + c).ToArray())).ToArray();
        int[] numbers = lines.SelectMany((a, i) => lines.Skip(i + 1).Select(b => a.Union(b).Where(i => cells[i] != "★").Select(i => int.Parse(cells[i])).ToArray()))
            .Where(n => n.Length > 0).OrderBy(n => n.Length).First();

        Hit(GM.GJ.GetJaldaNixKey("T" + numbers[0]));
        Assert.Equal(numbers[0].ToString(), Scores());
        for (int i = 1; i < numbers.Length; i++)
        {
            if (i % 3 == 0)
            {
                Turn();
                Turn();
            }
            Hit(GM.GJ.GetJaldaNixKey("T" + numbers[i]));
        }

        Assert.Contains("SCORE:" + numbers.Sum(), Result<TwoLineResultScoreContainer>());
        Assert.Equal(new[] { 1, 2 }, new[] { GBB.player_info[0].result_order, GBB.player_info[1].result_order });
    }

    // A TON80 also raises the common award manager's add-event, which nothing in this game listens to.
    [Fact]
    public void TwoLineBattleTakesATonEightyAndTheTurnEnds()
    {
        Play(5, 41, 2);
        string t20 = GM.GJ.GetJaldaNixKey("T20");

        Hit(t20, t20, t20);

        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal("60", Scores());
        Assert.NotNull(Stage.OnScreen<PlayerChangeButton>());
    }

    [Fact]
    public void HideAndSeekFindsAnAnimalThenGivesTheDoubleBonusAndAMissEndsTheTurn()
    {
        Play(5, 42, 2);
        HideAndSeekTarget animal = Stage.OnScreen<HideAndSeekTargetManager>().GetTargetArray().First(t => t.AnimalId != 0 && !t.IsPenalty);

        Hit(GM.GJ.GetJaldaNixKey("S" + animal.TargetNumber), GM.GJ.GetJaldaNixKey("D" + animal.TargetNumber), "MISS@");

        Assert.Equal((animal.Score + 100).ToString(), Scores().Split(" | ")[0]);
        Assert.NotNull(Stage.OnScreen<PlayerChangeButton>());
    }

    // From the first run: home, game select (the game's category, then its item), player select with guests,
    // into the game's scene.
    static void Play(int category, int game, int players)
    {
        BoardStandIn.GBBluetoothBridge.Reset();
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null && GBBleCore.Me.IsConnected));
        Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null);
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameCatogryItem>() != null);
        Tap("GameCatogryItem.ChangeButtonColor " + category, "GameItem.OnClick " + game);
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null));
        for (int i = 0; i < players; i++)
        {
            Tap("PlayerSelectButton.OnClick " + i);
        }
        string scene = GM.DBM.gameInfo.sceneName.ToString();
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == scene));
        Wait(2);
    }

    static void Tap(params string[] taps)
    {
        foreach (string tap in taps)
        {
            Assert.True(Stage.Do("tap " + tap));
        }
    }

    static void Hit(params string[] keys)
    {
        foreach (string key in keys)
        {
            Assert.True(Stage.Do(key));
            Wait(0.1f);
        }
    }

    // A turn: its darts, then the red button and the cut-in that follows.
    static void Turn(params string[] keys)
    {
        Hit(keys);
        Hit("BTN@");
        Wait(2.5f);
    }

    static void Wait(float seconds)
    {
        float until = Time.time + seconds;
        Stage.RunUntil(() => Time.time >= until);
    }

    // The Result scene's score panels (of the family's kind) once they show.
    static string Result<T>() where T : Component
    {
        Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "Result" && Stage.OnScreen<T>() != null, 60));
        Wait(0.5f);
        return HostScreen.Texts(Stage.OnScreen<ResultScoreContainerGrid>().gameObject);
    }

    static string Scores()
    {
        return HostScreen.Texts(Stage.OnScreen<PlayerScoreWindowGrid>().gameObject);
    }
}
