/*
 * Drives a fresh program through typed taps and board hits, checking after each step which page is
 * on screen. Each test calls Stage.Open and first waits for the first-login page, because every
 * later tap names a page that must already exist. The second test follows the same path into a 501
 * game and reads the result from the board's texts.
 */
using DRAVOVIA.Account.UI;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using UnityEngine.SceneManagement;
using Xunit;

// The scenes the host builds and the taps it takes, as a user goes from the first run into a game.
public class ScreenTests
{
    [Fact]
    public void TapsLeadFromTheFirstRunToHomeAndGameSelect()
    {
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));

        Assert.True(Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<Panel_GameSelect>() != null));
    }

    [Fact]
    public void A501PickedOnScreenIsScoredFromBoardHits()
    {
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null);
        // This waits for a GameItem rather than the game-select page, so the item tap that follows
        // has something to hit; the results of these two steps are not asserted.
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Assert.True(Stage.Do("tap GameItem.OnClick 1"));
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null));
        Assert.True(Stage.Do("tap PlayerSelectButton.OnClick 0"));
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == "ZeroOneGame" && TeldaDor.GM.GJ.IsGaming));

        foreach (string hit in new[] { "3.4@", "3.4@", "3.4@" })
        {
            Assert.True(Stage.Do(hit));
        }

        // The three equal hits are expected to take 501 down to 321, which is 180 in all; the
        // 5-second limit lets the board's texts catch up over a few frames.
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<Panel_ZeroOne_PlayersBboard>().gameObject).Contains("321"), 5));
    }
}
