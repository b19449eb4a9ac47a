using System.Collections.Generic;
using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Account.UI.Friend;
using DRAVOVIA.Account.UI.Message;
using DRAVOVIA.Main.UI;
using DRAVOVIA.Main.UI.Rule;
using ServerStandIn;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AccountTests;

// Between players, through the app's pages and the stand-in (another phone's calls go straight to the
// stand-in): friends and their requests, Home's counters from the heart, messages, news, help, Home's buttons,
// push notifications.
public class AccountSocialTests
{
    static GameServer OpenWithAnnBobAndCarl()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        server.Command("account bob@b.c secret1 bobbob1 Bob");
        server.Command("account carl@b.c secret1 carlca1 Carl");
        return server;
    }

    [Fact]
    public void AFriendRequestIsCountedOnHomeAcceptedSearchedForAndDeleted()
    {
        GameServer server = OpenWithAnnBobAndCarl();
        // Bob's invite is sent before Ann logs in, so the count Home shows must come from what the
        // server already holds.
        Stage.Ask(server, "playdata/group/invite", "dranetecId", "bobbob1", "friendDranetecId", "annann1");
        Stage.LogIn("annann1");
        Player ann = server.Store.Player("annann1");
        // Both the count in GM.DBM and Home's _FriendCount label must reach 1, so a count that
        // arrives but is never drawn still fails.
        Assert.True(Stage.RunUntil(() => GM.DBM.Heart_FriendCount == 1 && Stage.OnScreen<Panel_Home>()._FriendCount.text == "1"));

        Assert.True(Stage.Do("tap Panel_Home.OnFriendsClick", () => Stage.OnScreen<PlayerItemByMessage>() != null));
        // One request fits one page: neither Next nor Previous is shown.
        Panel_Account_Friends friends = Stage.OnScreen<Panel_Account_Friends>();
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(friends._Panel_StrangerBoard.gameObject).Contains("Bob")));
        Assert.False(friends._Btn_NextInvite.activeSelf || friends._Btn_PreInvite.activeSelf);
        Stage.Do("tap PlayerItemByMessage.OnClick Bob", () => Stage.OnScreen<Panel_Player_Card>() != null);
        // Agreeing must put Bob into Ann's Friends in the store, empty her Requests and bring the
        // counter back to 0.
        Assert.True(Stage.Do("tap Panel_Player_Card.AgreeMakeFriend", () => ann.Friends.Any(f => f.Nickname == "Bob")));
        Assert.Empty(ann.Requests);
        Assert.True(Stage.RunUntil(() => GM.DBM.Heart_FriendCount == 0));

        // A player found by id is asked to be a friend.
        Stage.Do("tap Panel_Account_Friends.OnSearchClick");
        // The typed text, carl, is neither the full id carlca1 nor the exact nickname Carl, yet
        // the search must list Carl.
        Type("Panel_Account_Friends", "_Ipt_ID", "carl");
        Assert.True(Stage.Do("tap Panel_Account_Friends.OnSearchCofirmClick", () => Stage.OnScreen<PlayerItemBySearch>() != null));
        Stage.Do("tap PlayerItemBySearch.OnClick Carl", () => Stage.OnScreen<Panel_Player_Card>() != null);
        Stage.Do("tap Panel_Player_Card.MakeFriend");
        Stage.Do("tap Panel_Account_Friend_Make.Confirm");
        Assert.True(Toasted("Invite_Success"));
        // Assert.Equal compares the sequence, so Carl must hold exactly one request, and it must
        // be Ann's.
        Assert.Equal(new[] { ann }, server.Store.Player("carlca1").Requests);

        // Bob's phone beats: Ann's Home lists him among the online friends; his card there deletes him.
        Stage.Ask(server, "sync/heart", "userNo", "1001", "playerId", server.Store.Player("bobbob1").PlayerId.ToString());
        Stage.Do("tap Panel_Mypage_Base.Go2Top", () => Stage.OnScreen<Panel_Home>() != null);
        // FindObjectsOfType looks at every FriendItemAtHome at once, and the wait ends when any
        // one of them shows Bob.
        Assert.True(Stage.RunUntil(() => UnityEngine.Object.FindObjectsOfType<DRAVOVIA.Main.UI.Home.FriendItemAtHome>().Any(f => HostScreen.Texts(f.gameObject).Contains("Bob"))));
        Stage.Do("tap FriendItemAtHome.OnClick Bob", () => Stage.OnScreen<Panel_Player_Card>() != null);
        Stage.Do("tap Panel_Player_Card.DeleteFriend");
        Stage.Do("tap Panel_Account_Friend_Delete.Delete");
        Assert.True(Toasted("Friend_Deleted"));
        Assert.Empty(ann.Friends);
    }

    [Fact]
    public void SixFriendRequestsArePagedFiveAtATime()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        // One command makes six accounts from a comma list of ids and gives no nickname, and the
        // board is later searched for the ids themselves.
        server.Command("account pals@b.c secret1 pal0001,pal0002,pal0003,pal0004,pal0005,pal0006");
        for (int i = 1; i <= 6; i++)
        {
            // Appending i gives pal0001 for i = 1 up to pal0006 for i = 6, and the ids keep seven
            // characters only while i has one digit.
            Stage.Ask(server, "playdata/group/invite", "dranetecId", "pal000" + i, "friendDranetecId", "annann1");
        }
        Stage.LogIn("annann1");
        Assert.True(Stage.RunUntil(() => GM.DBM.Heart_FriendCount == 6));

        Stage.Do("tap Panel_Home.OnFriendsClick", () => Stage.OnScreen<PlayerItemByMessage>() != null);
        Panel_Account_Friends friends = Stage.OnScreen<Panel_Account_Friends>();
        GameObject board = friends._Panel_StrangerBoard.gameObject;
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(board).Contains("pal0001")));
        // At five requests a page, six give a full first page starting at pal0001, with Next shown
        // and Previous hidden. Page two holds pal0006 and flips both buttons, and going back
        // restores the first state.
        Assert.True(friends._Btn_NextInvite.activeSelf && !friends._Btn_PreInvite.activeSelf);
        Assert.True(Stage.Do("tap Panel_Account_Friends.NextInvitePage"));
        Assert.Contains("pal0006", HostScreen.Texts(board));
        Assert.True(!friends._Btn_NextInvite.activeSelf && friends._Btn_PreInvite.activeSelf);
        Assert.True(Stage.Do("tap Panel_Account_Friends.PreInvitePage"));
        Assert.Contains("pal0001", HostScreen.Texts(board));
        Assert.True(friends._Btn_NextInvite.activeSelf && !friends._Btn_PreInvite.activeSelf);
        // Paging that logged an exception fails here even if the buttons look right.
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMessageIsCountedReadAnsweredPolledAndTheChatDeleted()
    {
        GameServer server = OpenWithAnnBobAndCarl();
        // Bob's first message goes out with chatId 0. The single chat it leaves in the store is
        // what Single finds later, and its Id is reused for his next message.
        Stage.Ask(server, "chat/send", "chatId", "0", "type", "1", "sendDranetecId", "bobbob1", "receiveDranetecId", "annann1", "content", "Hi Ann");
        Stage.LogIn("annann1");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Home>()._MessageCount.text == "1"));

        // Dump() is an ordinary argument, so it is evaluated on every run, and its text is what
        // xUnit reports if the tap's condition fails.
        Assert.True(Stage.Do("tap Panel_Home.OnMessagesClick", () => Stage.OnScreen<PlayerItemByChat>() != null), Dump());
        Stage.Do("tap PlayerItemByChat.OnClick Bob");
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<Panel_Account_Message>().gameObject).Contains("Hi Ann")));
        Chat chat = server.Store.Chats.Single();
        Assert.True(chat.Messages.Single().Read);

        Stage.Do("tap Panel_Account_Message.OpenMessageByText", () => Stage.OnScreen<Panel_Account_Message_Sender>() != null);
        Stage.Do("tap Panel_Account_Message_Sender.SendTextMessage Hi Bob");
        Assert.True(Toasted("Message_Sended"));
        // The order is checked too: the store lists the message Ann received before her reply.
        Assert.Equal(new[] { "Hi Ann", "Hi Bob" }, chat.Messages.Select(m => m.Content));

        // The open chat polls: Bob's next message shows up.
        Stage.Ask(server, "chat/send", "chatId", chat.Id.ToString(), "type", "1", "sendDranetecId", "bobbob1", "receiveDranetecId", "annann1", "content", "See you");
        // This wait also passes 15 to RunUntil, because Bob's message reaches the screen only when
        // the open chat next polls.
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<Panel_Account_Message>().gameObject).Contains("See you"), 15));

        Stage.Do("tap PlayerItemByChat.OnClickDelete Bob", () => Stage.OnScreen<Panel_Account_Message_Delete>() != null);
        Stage.Do("tap Panel_Account_Message_Delete.Delete");
        Assert.True(Toasted("Message_Deleted"));
        // Deleting removes the chat itself from the store, not only its messages.
        Assert.Empty(server.Store.Chats);
    }

    [Fact]
    public void NewsLeadToTheirJumpTargetAndHelpRulesComeFromTheFileHost()
    {
        GameServer server = OpenWithAnnBobAndCarl();
        Stage.LogIn("annann1");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<ThumbnailNewsItem>() != null));
        Stage.Do("tap ThumbnailNewsItem.OnItemClick", () => Stage.OnScreen<NewsItem>() != null);
        Stage.Do("tap NewsItem.OnItemClick MY PAGE");
        // The jump target must load the MyPage scene with Panel_Account_Card, and the server must
        // have counted one view under key 1 of NewsViews.
        Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "MyPage" && Stage.OnScreen<Panel_Account_Card>() != null));
        Assert.Equal(1, server.NewsViews[1]);

        Stage.Do("tap Panel_Mypage_Base.Go2Top", () => Stage.OnScreen<Panel_Home>() != null);
        Stage.Do("tap Panel_Home.OnHelpClick");
        Stage.Do("tap Panel_Help.OnRule");
        Stage.Do("tap Panel_New_Help_Rule.ShowRule ZeroOneGame");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<RuleCaption>() != null && HostScreen.Texts(Stage.OnScreen<Panel_New_Rules>().gameObject).Contains("01 GAME")));
        // A kept file is shown again when the server's md5 says it is current.
        Stage.Do("tap Panel_New_Help_Rule.ShowRule ZeroOneGame");
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<Panel_New_Rules>().gameObject).Contains("01 GAME")));
    }

    [Fact]
    public void HomeButtonsReachTheirPagesAndScenesAndQuitAsksFirst()
    {
        GameServer server = OpenWithAnnBobAndCarl();
        Stage.LogIn("annann1");
        Assert.True(Stage.Do("tap Panel_Home.OnSettingClick", () => Stage.OnScreen<Panel_Setting>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnH5VideoClick", () => Stage.OnScreen<Panel_H5Animation>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnCoinShopClick", () => Stage.OnScreen<Panel_CoinShop>() != null));
        Stage.Do("tap Panel_Home.GoBack");
        // GoBack on Home raises an AndroidDialog whose message mentions quit, and answering NO
        // must leave EngineLoop.QuitRequested false.
        Assert.True(Stage.RunUntil(() => AndroidDialog.Last != null && AndroidDialog.Last.Message.Contains("quit")));
        Stage.Do("tap AndroidDialog.NO");
        Assert.False(EngineLoop.QuitRequested);
        foreach ((string button, string scene) in new[] { ("OnMyDataClick", "MyData"), ("OnBlockKingClick", "BlockKing"), ("OnBleSettingClick", "BleSetting") })
        {
            Stage.Do("tap Panel_Home." + button, () => SceneManager.GetActiveScene().name == scene);
            // Stage.Do's result is not asserted here; Assert.Equal fails with the scene actually
            // reached.
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            // Loading the UI scene and waiting for Panel_Home puts the next button's tap back on
            // Home.
            GM.PM.LoadScene(Conster.SceneName.UI);
            Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Home>() != null));
        }
    }

    [Fact]
    public void APhoneRegistersForPushAtLoginAndALaunchNotificationOpensTheRequests()
    {
        // Platform and Play services status are statics set before the server opens. The finally
        // block sets them to LinuxPlayer and SERVICE_MISSING even when an assertion fails, so
        // later tests do not run as an Android phone.
        Application.platform = RuntimePlatform.Android;
        GooglePlayManager.Status = GP_PlayServicesStatus.SUCCESS;
        try
        {
            GameServer server = OpenWithAnnBobAndCarl();
            Stage.LogIn("annann1");
            // A push token beginning gcm- on Ann's account shows that the login registered the
            // phone with the server.
            Assert.True(Stage.RunUntil(() => server.Store.AccountByEmail("ann@b.c").PushToken.StartsWith("gcm-")));

            // A launch notification with itype 2 must open the message page in MyPage, and the
            // next one, with itype 1, must open the friend requests.
            GoogleCloudMessageService.Launch("Bob sent a message", new Dictionary<string, object> { ["itype"] = "2" });
            Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "MyPage" && Stage.OnScreen<Panel_Account_Message>() != null));
            GoogleCloudMessageService.Launch("Bob asks to be friends", new Dictionary<string, object> { ["itype"] = "1" });
            Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Account_Friends>() != null));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            GooglePlayManager.Status = GP_PlayServicesStatus.SERVICE_MISSING;
        }
    }
}
