/*
 * Fills a reset player's three rounds of three darts from board keys, then checks the round sums,
 * the total and the award counts that the analysis derives from them.
 */
using DRAVOVIA.Game;
using TeldaDor;
using Xunit;

public class PlayerScoreTests
{
    [Fact]
    public void RoundSumsAndAwardAnalysisFollowTheBoardKeys()
    {
        Stage.Open();
        var player = new GBPlayer(new PlayerEntity());
        player.Reset();
        string[] rounds = { "3.4@", "3.4@", "3.4@", "8.0@", "4.0@", "8.1@", "8.0@", "8.0@", "2.3@" };
        for (int i = 0; i < rounds.Length; i++)
        {
            // Index i maps to round i / 3 + 1 and dart i % 3 + 1, so i = 5 lands on round 2, dart
            // 3.
            player.SetThrow(i / 3 + 1, i % 3 + 1, rounds[i]);
        }

        player.CreateAnalysisAwardCount();

        Assert.Equal(180, player.SumOfRound(1));
        Assert.Equal(125, player.SumOfRound(2));
        // The third round adds 406 − 180 − 125 = 101.
        Assert.Equal(406, player.SumOfAllRound());
        Assert.Equal(3, player.LowtonCount);
        Assert.Equal(1, player.HatTrickCount);
        Assert.Equal(2, player.HatTryCount);
        Assert.Equal(1, player.HattrySucessCount);
    }
}
