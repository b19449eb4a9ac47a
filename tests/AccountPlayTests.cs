/*
 * Drives the logged-in app through its pages by named taps and checks the result on both sides:
 * the app's own state and the server's store and answers. Each test starts from `Open()`, creates
 * an account with a server command and logs in by its player id. `Stage.Do` with a condition and
 * `Stage.RunUntil` keep the program running until a page, toast or value appears, so an assertion
 * only fails after a wait, not at once. Shop tests go through `ToShopCategory`. Play tests go
 * through game select and player select into a game scene.
 */
using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Data.UI;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using ServerStandIn;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AccountTests;

// What an account plays and buys, through the app's pages and the stand-in: a game's result counted in MyData,
// guests joining a game, the customize shop, the coin shop (whose stores never pay).
public class AccountPlayTests
{
    /// <summary>
    /// Expects to start on `Panel_Home` after login. Each tap is asserted on the screen it should
    /// open (my page, then the customize tab, then the category's goods), so a broken step fails
    /// here rather than in the caller.
    /// </summary>
    static void ToShopCategory(string category)
    {
        // The my-page tap counts as done only once an account card is on screen.
        Assert.True(Stage.Do("tap Panel_Home.OnMyPageClick", () => Stage.OnScreen<Panel_Account_Card>() != null));
        Assert.True(Stage.Do("tap Panel_Mypage_Base.OnCustomizeTabClick", () => Stage.OnScreen<GoodCategoryItem>() != null));
        Assert.True(Stage.Do("tap GoodCategoryItem.OnClick " + category, () => Stage.OnScreen<GoodItem>() != null));
    }

    [Fact]
    public void AGoodIsNotBoughtWithoutCoins()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        Stage.LogIn("annann1");
        ToShopCategory("CRICKET");
        // Not asserted: the next step fails anyway if the preview never opened.
        Stage.Do("tap GoodItem.OnClick Gold Rush", () => Stage.OnScreen<Panel_Customize_Preview>() != null);

        Stage.Do("tap Panel_Customize_Preview.Buy");
        // With no coins, buying asks whether to go to the coin shop instead of confirming a
        // purchase.
        Assert.True(Stage.RunUntil(() => AndroidDialog.Last?.Message == "Go2Coinshop"));
        Assert.True(Stage.Do("tap AndroidDialog.YES", () => Stage.OnScreen<Panel_CoinShop>() != null));
        // The server refuses it too.
        Assert.Equal("MNotEnoughCoin", (string)server.Answer(new Call { Path = "shop/purchase", Fields = { ["userNo"] = "1000", ["itemCode"] = "102" } })["msg"]);
        // After both the app's and the direct purchase attempt, the account still owns no goods.
        Assert.Empty(server.Store.AccountByEmail("ann@b.c").Goods);
    }

    [Fact]
    public void GivenCoinsBuyAGoodWhichIsAppliedAndSetBackToDefault()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        // The command answers with the new balance, which doubles as a check that the gift landed.
        Assert.Equal("ann@b.c has 100 coins", server.Command("give coins ann@b.c 100"));
        Stage.LogIn("annann1");
        ToShopCategory("CRICKET");
        Stage.Do("tap GoodItem.OnClick Gold Rush", () => Stage.OnScreen<Panel_Customize_Preview>() != null);
        Stage.Do("tap Panel_Customize_Preview.Buy");
        Assert.True(Stage.RunUntil(() => AndroidDialog.Last?.Message == "MBuyConfirm"));
        Account ann = server.Store.AccountByEmail("ann@b.c");
        // Waiting on `pointBalance` lets the purchase reply arrive. Starting from 100 coins, a
        // balance of 70 means good 102 cost 30.
        Assert.True(Stage.Do("tap AndroidDialog.YES", () => GM.DBM.UserEntity.pointBalance == 70));
        // `Single()` also proves exactly one good was added, so a repeated purchase would fail
        // here.
        Assert.Equal((70, 102), (ann.Coins, ann.Goods.Single()));

        // Applied: its file is downloaded and the category's slot (CRICKET's order 2) holds it.
        Assert.True(Stage.Do("tap Panel_Customize_Preview.Set", () => GM.DBM.GetNativeGoodId(GoodItem.GOODTYPE_BG, 2) == 102));
        // Only asserts that the server counted at least one use of good 102.
        Assert.Equal(1, server.GoodUses[102] > 0 ? 1 : 0);
        // Setting back to default clears the slot to 0, the same slot 2 that held 102.
        Assert.True(Stage.Do("tap Panel_Customize_GoodList.SetCurrentDefault", () => GM.DBM.GetNativeGoodId(GoodItem.GOODTYPE_BG, 2) == 0));
        Assert.True(Toasted("Set Default!"));
    }

    [Fact]
    public void TheCoinShopsStoresAddNoCoinsAndTheHistoryShowsWhatWasGiven()
    {
        // An Android phone without Play services pays through WeChat.
        Application.platform = RuntimePlatform.Android;
        // `Application.platform` is shared across tests, so the `finally` puts it back even when
        // an assertion throws.
        try
        {
            GameServer server = Open();
            server.Command("account ann@b.c secret1 annann1 Ann");
            // The 30 coins given here are what the history must later show as the operator's gift.
            server.Command("give coins ann@b.c 30");
            Stage.LogIn("annann1");
            Assert.True(Stage.Do("tap Panel_Home.OnCoinShopClick", () => Stage.OnScreen<Panel_CoinShop>() != null));
            Stage.Do("tap Panel_CoinShop.OnPurchaseClick2");
            // A prepay id shows the purchase reached WeChat payment.
            Assert.True(Stage.RunUntil(() => WechatPayStandIn.WechatPayBridge.LastPrepayId != null));
            // The condition never holds, so this simply runs the program 8 seconds, leaving time
            // for any coins to be credited.
            Stage.RunUntil(() => false, 8);
            // After the wait, the server and the app both still show only the 30 given coins.
            Assert.Equal(30, server.Store.AccountByEmail("ann@b.c").Coins);
            Assert.Equal(30, GM.DBM.UserEntity.pointBalance);

            // The history counts as open once at least one payment item is listed.
            Assert.True(Stage.Do("tap Panel_CoinShop.ShowHistory", () => Stage.OnScreen<DRAVOVIA.Main.UI.CoinShop.PaymentItem>() != null));
            Assert.Contains("given by the operator", HostScreen.Texts(Stage.OnScreen<DRAVOVIA.Main.UI.CoinShop.Panel_PayHistory>().gameObject));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void AGuestJoinsWithItsPasswordButNotTwiceNorAsOneself()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        server.Command("account bob@b.c secret1 bobbob1 Bob");
        Stage.LogIn("annann1");
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Stage.Do("tap GameItem.OnClick 1");
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null));
        // The player select page's guest button opens the guest page (the host's scene has no such button).
        GM.PM.OpenPage<Panel_Guest>();
        // Guest slot 0 opens the guest login page.
        Assert.True(Stage.Do("tap ReadyGuestItem.OnClick 0", () => Stage.OnScreen<Panel_Guest_Login>() != null));

        // `Type` fills the page's inputs, given as field name and value pairs.
        Type("Panel_Guest_Login", "_Ipt_Id", "annann1", "_Ipt_Pwd", "secret1");
        Stage.Do("tap Panel_Guest_Login.GuestLogin");
        // The host's own id and password are refused as a guest.
        Assert.True(Toasted("MSameId"));
        Type("Panel_Guest_Login", "_Ipt_Id", "bobbob1", "_Ipt_Pwd", "wrong12");
        Stage.Do("tap Panel_Guest_Login.GuestLogin");
        // A wrong password is refused with its own toast.
        Assert.True(Toasted("MGuestLoginError"));
        Type("Panel_Guest_Login", "_Ipt_Id", "bobbob1", "_Ipt_Pwd", "secret1");
        // Success shows up in the current player's guest list by Bob's id.
        Assert.True(Stage.Do("tap Panel_Guest_Login.GuestLogin", () => GM.DBM.CurrentPlayer.PlayGuests.Any(g => g.dranetecId == "bobbob1")));
        // Bob's name must also reach the player list on screen.
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<PlayerListContainer>().gameObject).Contains("Bob")));
        // The server records Bob as one of Ann's guests too.
        Assert.Contains(server.Store.Player("bobbob1"), server.Store.AccountByEmail("ann@b.c").Guests.Keys);

        // Same slot, same credentials: the second join is refused because Bob is already listed.
        Stage.Do("tap ReadyGuestItem.OnClick 0", () => Stage.OnScreen<Panel_Guest_Login>() != null);
        Type("Panel_Guest_Login", "_Ipt_Id", "bobbob1", "_Ipt_Pwd", "secret1");
        Stage.Do("tap Panel_Guest_Login.GuestLogin");
        Assert.True(Toasted("MGuestExistInList"));
    }

    [Fact]
    public void AGamePlayedLoggedInIsCountedInMyData()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        Stage.LogIn("annann1");
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Stage.Do("tap GameItem.OnClick 1");
        Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<FamilyPlayerItem>() != null);
        // Gives the family player list half a second before its first item is tapped.
        Stage.RunUntil(() => false, 0.5);
        Stage.Do("tap FamilyPlayerItem.OnClick 0");
        Stage.Do("tap PlayerSelectButton.OnClick 0");
        // Both conditions are needed: the scene name alone would pass before the game starts.
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == "ZeroOneGame" && GM.GJ.IsGaming));
        // 501 in three rounds for Ann (180, 180, T20 T19 D12); Guest1 passes.
        foreach (string hit in new[] { "3.4@", "3.4@", "3.4@", "BTN@", "BTN@", "3.4@", "3.4@", "3.4@", "BTN@", "BTN@", "3.4@", "6.0@", "5.6@" })
        {
            // Each hit is one key sent to the program.
            Stage.Do(hit);
            // After the red button (`BTN@`) the test waits 2.5 s for the turn change, and 0.1 s
            // after a dart.
            Stage.RunUntil(() => false, hit == "BTN@" ? 2.5 : 0.1);
        }
        Player ann = server.Store.Player("annann1");
        // Results are posted asynchronously, so up to 30 s are allowed.
        Assert.True(Stage.RunUntil(() => ann.Results.Count == 1, 30));
        // The result is stored as score type "101" with a positive game code.
        Assert.Equal(("101", 1), (ann.Results[0].ScoreType, ann.Results[0].GameCode > 0 ? 1 : 0));
        // The rating the app holds must match the server's, and that rating must be above zero.
        Assert.True(Stage.RunUntil(() => GM.DBM.CurrentPlayer.rating == ann.Rating && ann.Rating > 0));

        // Leaving the game scene for the UI scene brings back the home page.
        GM.PM.LoadScene(Conster.SceneName.UI);
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Home>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnMyDataClick", () => Stage.OnScreen<StatsUILayer>() != null));
        // Invariant culture keeps the decimal point, so 45.5 becomes "45.50" whatever the
        // machine's locale, matching the stats page text.
        string ppr = ann.Results[0].Score1.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<StatsUILayer>().gameObject).Contains(ppr)));
        Stage.Do("tap OperateUILayer.onBtnAwardClick", () => Stage.OnScreen<AwardUILayer>() != null);
        // The list tab, tapped before the awards arrive, fills once it is tapped again after.
        Stage.Do("tap AwardUILayer.onBtnListClick");
        // Two TON 80s (three treble 20s in a round) today.
        Assert.True(Stage.RunUntil(() => PlayDataNetManager.Instance.AwardDatas?[1]?.value[0] == 2));
        // Tapped again now that `AwardDatas` holds the count, so the list is filled.
        Assert.True(Stage.Do("tap AwardUILayer.onBtnListClick"));
        // The second award row's text ends with its count of 2.
        Assert.EndsWith("| 2", HostScreen.Texts(Stage.OnScreen<AwardUILayer>()._AwardItem[1].gameObject));
        Stage.Do("tap OperateUILayer.onBtnRankingClick", () => Stage.OnScreen<RankingUILayer>() != null);
        Stage.Do("tap RankingButtonType.onBtnClick A01_GAME");
        // Ann must be ranked first, and the ranking must show the same value as MyData.
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<RankingUILayer>().gameObject).StartsWith("1 | Ann | " + ppr)));
        Stage.Do("tap OperateUILayer.onBtnAnalysisClick", () => Stage.OnScreen<AnalysisUILayer>() != null);
        // The analysis request returns 19 entries.
        Assert.True(Stage.RunUntil(() => PlayDataNetManager.Instance.AnalysisDatas?.Count == 19));
    }
}
