/*
 * Open resets the board bridge, starts the program with a new GameServer unless a server string is
 * given, and waits for Panel_First_Login. The tests then act only through Stage.Do text commands
 * such as "tap Page.Method" and, through Type, "type Page.Field value". Refusals are checked by
 * Toasted, which waits for an exact toast line among Stage.Printed. Success is checked on both
 * sides: values read back from DBM on the client, and the server's Store, whose Account objects
 * are fetched once and read again after later steps. Accounts that a test needs beforehand are
 * made with server.Command.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Main.UI;
using ServerStandIn;
using TeldaDor;
using UnityEngine.SceneManagement;
using Xunit;

// The account's jobs through the app's own pages and the game server stand-in: sign-up, login, the account's
// and card's editors, sign-out, a lost password, the family and the old accounts' move.
public class AccountTests
{
    // A fresh program, its board, and a fresh server (or the given server).
    public static GameServer Open(string server = null)
    {
        // The board bridge is reset before the program opens, so every test built on Open starts
        // from the same board.
        BoardStandIn.GBBluetoothBridge.Reset();
        // With no server string, OpenWithServer opens the program together with a new GameServer,
        // which is returned. With one, stand stays null and the program opens against that string,
        // so Open(Stage.NoServer) returns null.
        GameServer stand = server == null ? Stage.OpenWithServer() : null;
        if (server != null)
        {
            Stage.Open(server);
        }
        // The first login page must appear, or the test fails here.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        // A condition that never holds only lets the program run on for 0.5 before the caller's
        // first step.
        Stage.RunUntil(() => false, 0.5);
        return stand;
    }

    public static string Dump() { return string.Join("\n", Stage.Printed); }

    public static bool Toasted(string text)
    {
        // The match is on a whole printed line, so Toasted("MFill") needs exactly "[host] toast:
        // MFill"; it waits up to 10 and returns false if the line never comes.
        return Stage.RunUntil(() => Stage.Printed.Contains("[host] toast: " + text), 10);
    }

    public static bool Printed(string line)
    {
        return Stage.RunUntil(() => Stage.Printed.Contains(line), 10);
    }

    /// <summary>
    /// Fields come as name and value pairs, so their count must be even; a name without a value
    /// throws at fields[i + 1]. Type("Panel_Login", "_Name", "annann1", "_Pwd", "secret1") sends
    /// "type Panel_Login._Name annann1" then "type Panel_Login._Pwd secret1", and a value with
    /// spaces goes whole after the name.
    /// </summary>
    public static void Type(string page, params string[] fields)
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
        // The Do overload with a condition returns whether it came true, so the tap must bring up
        // the sign-up page.
        Assert.True(Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null));
        Type("Panel_User_Register", "_Ipt_Email", "new@b.c", "_Ipt_DranetecID", "newbie1", "_Ipt_Pwd", "secret1", "_Ipt_Pwd_Confirm", "secret1");

        Assert.True(Stage.Do("tap Panel_User_Register.CompleteUserRegister", () => Stage.OnScreen<Panel_Home>() != null));

        Assert.True(GM.DBM.Logined);
        Assert.Equal("newbie1", GM.DBM.DranetecId);
        // The server's record is looked up by the e-mail just typed, and the client's UserNo is
        // turned into text to compare with the record's UserNo.
        Account made = server.Store.AccountByEmail("new@b.c");
        Assert.Equal(made.UserNo, GM.DBM.UserNo.ToString());
        // A new account starts with no coins, and its master player is named "NO NAME" until the
        // name page sets one.
        Assert.Equal(0, made.Coins);
        Assert.Equal("NO NAME", made.Master.Nickname);
        // The first-time name and icon page asks for both before anything is sent.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_PlayerIcon_NameSetting>() != null));
        // Only a name is typed, so the confirm is refused with IconsettingError.
        Type("Panel_PlayerIcon_NameSetting", "_Name", "Newbie");
        Stage.Do("tap Panel_PlayerIcon_NameSetting.OnConfirmClick");
        Assert.True(Toasted("IconsettingError"));
        // A picture picked and cropped (the snap page hands it back, as it does after the gallery).
        Stage.Do("tap PortraitObject.OnClick");
        // The snap page is handed an 8 by 8 texture directly, so nothing checked here depends on
        // the picture's contents.
        GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish(new UnityEngine.Texture2D(8, 8));
        Assert.True(Stage.Do("tap Panel_PlayerIcon_NameSetting.OnConfirmClick", () => Stage.OnScreen<Panel_PlayerIcon_NameSetting>() == null));
        Assert.Equal("Newbie", made.Master.Nickname);
        // The server keeps the uploaded picture under /uploads/, and that same path must be what
        // the client's current player holds.
        Assert.StartsWith("/uploads/", made.Master.ImagePass);
        Assert.Equal(made.Master.ImagePass, GM.DBM.CurrentPlayer.imagePass);
    }

    [Fact]
    public void LoginRefusesEmptyFieldsAndAWrongPasswordThenEnters()
    {
        GameServer server = Open();
        // The command's words are e-mail, password, DranetecId and nickname: annann1 is what logs
        // in below, and Ann is the nickname read back.
        server.Command("account ann@b.c secret1 annann1 Ann");
        // Signing up again with a taken e-mail is refused.
        Assert.True(Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null));
        Type("Panel_User_Register", "_Ipt_Email", "ann@b.c", "_Ipt_DranetecID", "other01", "_Ipt_Pwd", "secret1", "_Ipt_Pwd_Confirm", "secret1");
        Stage.Do("tap Panel_User_Register.CompleteUserRegister");
        Assert.True(Toasted("MEmailUsed"));
        // Single shows the refused sign-up added no second account.
        Assert.Single(server.Store.Accounts);

        Stage.Do("tap Panel_User_Register.GoBack");
        Stage.Do("tap Panel_First_Login.OnLoginClick", () => Stage.OnScreen<Panel_Login>() != null);
        // With both fields empty, Login is refused with MFill.
        Stage.Do("tap Panel_Login.Login");
        Assert.True(Toasted("MFill"));
        Type("Panel_Login", "_Name", "annann1", "_Pwd", "wrong12");
        Stage.Do("tap Panel_Login.Login");
        Assert.True(Toasted("MLoginError"));
        Assert.False(GM.DBM.Logined);

        // Only the password is retyped; the name field still holds annann1.
        Type("Panel_Login", "_Pwd", "secret1");
        Assert.True(Stage.Do("tap Panel_Login.Login", () => Stage.OnScreen<Panel_Home>() != null));
        // The refused attempt's handler is not run again: the top loads once.
        Stage.RunUntil(() => false, 1);
        // Counting over every printed line of the run, after a further second of running, catches
        // a second load however late it comes.
        Assert.Single(Stage.Printed.Where(l => l == "[host] scene loaded: UI"));
        Assert.Equal("ann@b.c", GM.DBM.UserEntity.email);
        Assert.Equal("Ann", GM.DBM.CurrentPlayer.nickname);
    }

    [Fact]
    public void ATransportErrorReachesTheLoginPageAsAToast()
    {
        // Open passes Stage.NoServer as the server string, so no GameServer is started and its
        // null return is dropped. The login must then fail with the MNetWrokError toast and stay
        // on Panel_Login.
        Open(Stage.NoServer);
        Stage.Do("tap Panel_First_Login.OnLoginClick", () => Stage.OnScreen<Panel_Login>() != null);
        Type("Panel_Login", "_Name", "annann1", "_Pwd", "secret1");
        Stage.Do("tap Panel_Login.Login");

        Assert.True(Toasted("MNetWrokError"));
        Assert.False(GM.DBM.Logined);
        Assert.NotNull(Stage.OnScreen<Panel_Login>());
    }

    [Fact]
    public void CardEditorsAndTheAccountEditorChangeWhatTheServerKeeps()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        // Stage.LogIn is given the DranetecId made by the command above.
        Stage.LogIn("annann1");
        Assert.True(Stage.Do("tap Panel_Home.OnMyPageClick", () => Stage.OnScreen<Panel_Account_Card>() != null));
        Stage.Do("tap Panel_Account_Card.OnEditClick", () => Stage.OnScreen<Panel_Account_Card_Edit>() != null);

        Stage.Do("tap Panel_Account_Card_Edit.OnBackgroundEditClick");
        Stage.Do("tap UIEventListener.OnClick _Colors3");
        Stage.Do("tap UIEventListener.OnClick _Bgs1");
        // Each editor's Confirm is waited on through a client value it changes, here the colour 3
        // picked with _Colors3. Each change therefore shows on the client before the next editor
        // opens.
        Stage.Do("tap Panel_Background_Edit_Card.Confirm", () => GM.DBM.UserEntity.color == 3);
        Stage.Do("tap Panel_Account_Card_Edit.OnSnSEditClick");
        Type("Panel_Sns_Edit", "_Ipt_Twitter", "ann_tw");
        Stage.Do("tap Panel_Sns_Edit.Confirm", () => GM.DBM.UserEntity.sns == ";ann_tw;;");
        // The Japan item is tapped only once the country list holds more than one CountryItem.
        Stage.Do("tap Panel_Account_Card_Edit.OnCountryClick", () => UnityEngine.Object.FindObjectsOfType<CountryItem>().Length > 1);
        Stage.Do("tap UIEventListener.OnClick Japan");
        Stage.Do("tap Panel_Country_Edit.Confirm", () => GM.DBM.UserEntity.countryCode == 1392);
        Stage.Do("tap Panel_Account_Card_Edit.OnPrayerIconClick");
        Type("Panel_PlayerIconEdit", "_Name", "Annie");
        Stage.Do("tap Panel_PlayerIconEdit.OnConfirmClick", () => GM.DBM.CurrentPlayer.nickname == "Annie");
        Stage.Do("tap Panel_Account_Card_Edit.OnProfileClick", () => Stage.OnScreen<Panel_Account_Summry>() != null);
        Type("Panel_Account_Summry", "_Profile", "Darts every day");
        // Gender, location and day are picked through the Close methods, with the choice as
        // argument; gender 2 is later read from the server card as an int.
        Stage.Do("tap Panel_Account_Summry.CloseGender 2");
        Stage.Do("tap Panel_Account_Summry.CloseLocation Tokyo");
        Stage.Do("tap Panel_Account_Summry.CloseDay Weekend");
        Stage.Do("tap Panel_Account_Summry.Confirm", () => Stage.OnScreen<Panel_Account_Summry>() == null);

        Account ann = server.Store.AccountByEmail("ann@b.c");
        // Each tuple compares several kept values in one assertion; this same Account object is
        // read again after the account editor.
        Assert.Equal((3, "1", "2", ";ann_tw;;", 1392, "Annie"), (ann.Color, ann.BackgroundType, ann.BackgroundIndex, ann.Sns, ann.CountryCode, ann.Master.Nickname));
        Assert.Equal(("Darts every day", 2, "Tokyo"), ((string)ann.Card["introduce"], (int)ann.Card["gender"], (string)ann.Card["address"]));
        // Reopened, the editor shows what was kept, and so does the profile others see.
        Assert.True(Stage.Do("tap Panel_Account_Card_Edit.OnProfileClick", () => HostScreen.Texts(Stage.OnScreen<Panel_Account_Summry>().gameObject) == "Darts every day | Tokyo | Weekend"));
        // The profile others see is opened directly with the current player rather than through a
        // tap.
        GM.PM.GetPage<Panel_Player_Summry>().OpenWith(GM.DBM.CurrentPlayer);
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<Panel_Player_Summry>().gameObject) == "Darts every day | Tokyo | Weekend"));

        // The account editor: a new e-mail and password, kept for the next login; then sign-out.
        Stage.Do("tap Panel_Mypage_Base.OnEditUserClick", () => Stage.OnScreen<Panel_User_Editor>() != null);
        // The editor is given a further second to run before its fields are typed.
        Stage.RunUntil(() => false, 1);
        Type("Panel_User_Editor", "_Ipt_Email", "ann2@b.c", "_Ipt_Pwd", "newpass1", "_Ipt_Pwd_Confirm", "newpass1");
        // The wait is on the server's record: the ann fetched earlier is read again for its new
        // e-mail.
        Stage.Do("tap Panel_User_Editor.UpdateUserData", () => ann.Email == "ann2@b.c");
        Assert.Equal("newpass1", ann.Password);
        // The client's UserPWD must also come to hold the new password, which is what the next
        // login would read.
        Assert.True(Stage.RunUntil(() => GM.DBM.UserPWD == "newpass1"));
        Stage.Do("tap Panel_Account_Card.OnEditClick");
        Stage.Do("tap Panel_Mypage_Base.OnEditUserClick", () => Stage.OnScreen<Panel_User_Editor>() != null);
        Stage.Do("tap Panel_User_Editor.OnLogoutClick");
        // Confirming sign-out in the dialog must bring back the Login scene, and afterwards
        // neither Logined nor IsAutoLogin may be set.
        Assert.True(Stage.Do("tap AndroidDialog.YES", () => SceneManager.GetActiveScene().name == "Login"));
        Assert.False(GM.DBM.Logined || GM.DBM.IsAutoLogin);
    }

    [Fact]
    public void ALostPasswordIsMailedOnlyToAKnownAddress()
    {
        GameServer server = Open();
        server.Command("account ann@b.c secret1 annann1 Ann");
        Stage.Do("tap Panel_First_Login.OnLoginClick", () => Stage.OnScreen<Panel_Login>() != null);
        Stage.Do("tap Panel_Login.ForgetPassword", () => Stage.OnScreen<Panel_Forget_Password>() != null);
        Type("Panel_Forget_Password", "_Email", "nobody@b.c");
        // An unknown address is refused with MEmailNotFound; the same page is then reused with a
        // known one.
        Stage.Do("tap Panel_Forget_Password.ForgetPwd");
        Assert.True(Toasted("MEmailNotFound"));

        Type("Panel_Forget_Password", "_Email", "ann@b.c");
        Stage.Do("tap Panel_Forget_Password.ForgetPwd");
        Assert.True(Toasted("Please check your email inbox"));
    }

    [Fact]
    public void AnOldAccountMovesToAFamilyWhichItsTabEdits()
    {
        GameServer server = Open();
        // Four comma-separated ids and no nickname make an account whose login does not go to
        // Home: the Players2Family scene opens first.
        server.Command("account old@b.c secret1 oldpa1,kid001,kid002,gran01");
        Stage.Do("tap Panel_First_Login.OnLoginClick", () => Stage.OnScreen<Panel_Login>() != null);
        Type("Panel_Login", "_Name", "oldpa1", "_Pwd", "secret1");
        Assert.True(Stage.Do("tap Panel_Login.Login", () => SceneManager.GetActiveScene().name == "Players2Family"));
        Stage.RunUntil(() => false, 0.5);
        // The main player page's choice is kept as shown and confirmed on both pages.
        Stage.Do("tap Panel_SetMainPlayer.Confirm");
        Stage.Do("tap Panel_ConfirmMainPlayer.Confirm");
        // Only kid001 is picked as family; the next UIButton to appear is the one that leads to
        // the top.
        Stage.Do("tap UIEventListener.OnClick kid001");
        Stage.Do("tap Panel_SetFamily.Confirm", () => Stage.OnScreen<UIButton>() != null);
        Assert.True(Stage.Do("tap UIButton.OnClick ToTop", () => Stage.OnScreen<Panel_Home>() != null && GM.DBM.Logined));

        Account old = server.Store.AccountByEmail("old@b.c");
        // The picked kid001 becomes the second player under the id oldpa1-2, keeping kid001 as its
        // nickname as a later check shows, while gran01 ends among the guests.
        Assert.Equal(new[] { "oldpa1", "oldpa1-2" }, old.Players.Select(p => p.DranetecId));
        Assert.Contains(old.Guests.Keys, g => g.DranetecId == "gran01");
        // The client's UserEntity holds the same two players.
        Assert.Equal(2, GM.DBM.UserEntity.Players.Count);

        // The family tab adds a member and deletes one.
        Stage.Do("tap Panel_Home.OnMyPageClick", () => Stage.OnScreen<Panel_Account_Card>() != null);
        Stage.Do("tap Panel_Mypage_Base.OnFamilyTabClick", () => Stage.OnScreen<Panel_Account_Family>() != null);
        Stage.Do("tap Panel_Account_Family.Edit", () => Stage.OnScreen<Panel_Account_Family_Edit>() != null);
        // The name goes into the second field, _Names[1]. The tap on the object named 2 must raise
        // the client's player count to 3, leaving Grandma third after kid001.
        Type("Panel_Account_Family_Edit", "_Names[1]", "Grandma");
        Stage.Do("tap UIEventListener.OnClick 2", () => GM.DBM.UserEntity.Players.Count == 3);
        Assert.Equal(new[] { "kid001", "Grandma" }, old.Players.Skip(1).Select(p => p.Nickname));
        // The tap on the object named 1 opens the delete page for kid001, so after Delete the
        // server has two players and Grandma moves up to index 1.
        Stage.Do("tap UIEventListener.OnClick 1", () => Stage.OnScreen<Panel_Account_Family_Delete>() != null);
        Stage.Do("tap Panel_Account_Family_Delete.Delete", () => old.Players.Count == 2);
        Assert.Equal("Grandma", old.Players[1].Nickname);
        // The family page's text must then begin with Grandma.
        Assert.True(Stage.RunUntil(() => HostScreen.Texts(Stage.OnScreen<Panel_Account_Family>().gameObject).StartsWith("Grandma")));

        // A member renamed in the editor is saved when it closes.
        Stage.Do("tap Panel_Account_Family.Edit", () => Stage.OnScreen<Panel_Account_Family_Edit>() != null);
        // With kid001 gone, the first field, _Names[0], is Grandma's, and she is still
        // old.Players[1] on the server.
        Type("Panel_Account_Family_Edit", "_Names[0]", "Granny");
        Assert.True(Stage.Do("tap Panel_Account_Family_Edit.Close", () => old.Players[1].Nickname == "Granny"));
    }
}
