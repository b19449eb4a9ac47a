using System.Collections.Generic;
using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Main.UI;
using ServerStandIn;
using TeldaDor;
using Xunit;

// The account's jobs through the app's own pages and the game server stand-in: sign-up, login.
public class AccountTests
{
    static readonly List<string> sPrinted = new List<string>();

    // A fresh program and server; what the screen prints is kept for the test.
    static GameServer Open()
    {
        GameServer server = Stage.OpenWithServer();
        sPrinted.Clear();
        HostScreen.Print = sPrinted.Add;
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        Stage.RunUntil(() => false, 0.5);
        return server;
    }

    static bool Toasted(string text)
    {
        return Stage.RunUntil(() => sPrinted.Contains("[host] toast: " + text), 10);
    }

    // An account the stand-in holds, with its master player.
    static Account Holding(GameServer server, string email, string id)
    {
        lock (server.Store)
        {
            Account a = server.Store.NewAccount(email, "secret1");
            server.Store.NewPlayer(a, "Ann", id, "/images/default.png");
            return a;
        }
    }

    static void Type(string page, params string[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            Assert.True(Stage.Do("type " + page + "." + fields[i] + " " + fields[i + 1]));
        }
    }

    [Fact]
    public void SignUpMakesTheAccountAndLogsIn()
    {
        GameServer server = Open();
        Assert.True(Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null));
        Type("Panel_User_Register", "_Ipt_Email", "new@b.c", "_Ipt_DranetecID", "newbie1", "_Ipt_Pwd", "secret1", "_Ipt_Pwd_Confirm", "secret1");

        Assert.True(Stage.Do("tap Panel_User_Register.CompleteUserRegister", () => Stage.OnScreen<Panel_Home>() != null));

        Assert.True(GM.DBM.Logined);
        Assert.Equal("newbie1", GM.DBM.DranetecId);
        Account made = server.Store.AccountByEmail("new@b.c");
        Assert.Equal(made.UserNo, GM.DBM.UserNo.ToString());
        Assert.Equal(0, made.Coins);
        Assert.Equal("NO NAME", made.Master.Nickname);
    }

    [Fact]
    public void LoginRefusesEmptyFieldsAndAWrongPasswordThenEnters()
    {
        GameServer server = Open();
        Holding(server, "ann@b.c", "annann1");
        // Signing up again with a taken e-mail is refused.
        Assert.True(Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null));
        Type("Panel_User_Register", "_Ipt_Email", "ann@b.c", "_Ipt_DranetecID", "other01", "_Ipt_Pwd", "secret1", "_Ipt_Pwd_Confirm", "secret1");
        Stage.Do("tap Panel_User_Register.CompleteUserRegister");
        Assert.True(Toasted("MEmailUsed"));
        Assert.Single(server.Store.Accounts);

        Stage.Do("tap Panel_User_Register.GoBack");
        Stage.Do("tap Panel_First_Login.OnLoginClick", () => Stage.OnScreen<Panel_Login>() != null);
        Stage.Do("tap Panel_Login.Login");
        Assert.True(Toasted("MFill"));
        Type("Panel_Login", "_Name", "annann1", "_Pwd", "wrong12");
        Stage.Do("tap Panel_Login.Login");
        Assert.True(Toasted("MLoginError"));
        Assert.False(GM.DBM.Logined);

        Type("Panel_Login", "_Pwd", "secret1");
        Assert.True(Stage.Do("tap Panel_Login.Login", () => Stage.OnScreen<Panel_Home>() != null));
        Assert.Equal("ann@b.c", GM.DBM.UserEntity.email);
        Assert.Equal("Ann", GM.DBM.CurrentPlayer.nickname);
    }
}
