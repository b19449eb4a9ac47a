/*
 * Home resets the board and firmware bridges, opens the program (with a GameServer only when
 * asked), waits for the first login page with the board connected, and taps through to Panel_Home
 * without logging in. The tests then act from either side, tapping pages or powering and hitting
 * the board through Board, and read what the board was sent from Board.Written. Each test notes
 * Written.Count before the step it checks and looks only at later writes, turned into text by Hex
 * for comparison with literals. Play501 is the shared path from Home into a running ZeroOneGame.
 */
using System.Linq;
using BoardStandIn;
using DRAVOVIA.Account.UI;
using DRAVOVIA.BleTutorial.UI;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Main.UI;
using DRAVOVIA.Online.Game;
using DRAVOVIA.PlayerSelect.UI;
using ServerStandIn;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The devices: the board link's prompts, the board LEDs, the firmware update, the Hue lamps, the beacon shops
// and the settings page, each against its stand-in.
public class DeviceTests
{
    // A fresh program (and board, and game server if asked) on Home, the board connected.
    static GameServer Home(bool withServer = false)
    {
        GBBluetoothBridge.Reset();
        GBDFUBridge.Reset();
        GBBluetoothBridge.Print = null;
        GameServer server = withServer ? Stage.OpenWithServer() : null;
        if (!withServer)
        {
            Stage.Open();
        }
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null && GBBleCore.Me.IsConnected));
        Assert.True(Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null));
        return server;
    }

    /// <summary>
    /// Board is read from Current() on every use rather than stored, so it follows whatever bridge
    /// is current at that moment.
    /// </summary>
    static GBBluetoothBridge Board
    {
        get { return GBBluetoothBridge.Current(); }
    }

    // From Home into a 501 of two guests, waiting for the first dart.
    static void Play501()
    {
        // Game item 1 and player buttons 0 and 1 are tapped by index. The game counts as started
        // once the ZeroOneGame scene is active and IsGaming is set.
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Stage.Do("tap GameItem.OnClick 1");
        Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<PlayerListContainer>() != null);
        Stage.Do("tap PlayerSelectButton.OnClick 0");
        Stage.Do("tap PlayerSelectButton.OnClick 1");
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnGameStartButtonClicked", () => SceneManager.GetActiveScene().name == "ZeroOneGame" && GM.GJ.IsGaming));
    }

    static string Hex(byte[] b)
    {
        // BitConverter gives dash-separated pairs, so bytes 0x03, 0x7D become "03-7D" and then
        // "037D"; an empty array gives an empty string.
        return System.BitConverter.ToString(b).Replace("-", "");
    }

    [Fact]
    public void NoBoardFoundTwiceEndsInTheFailureDialog()
    {
        Home();
        // With the board off, the first search ends on Panel_NotConnectJaldaNix naming
        // NotFoundJaldaNix.
        Board.SetPowered(false);
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_NotConnectJaldaNix>() != null, 30));
        Assert.Contains("NotFoundJaldaNix", HostScreen.Texts(Stage.OnScreen<Panel_NotConnectJaldaNix>().gameObject));

        // The first retry fails back onto the same page, and only the second ends on
        // Panel_OKDialog; each is given up to 30 to get there.
        Stage.Do("tap Panel_NotConnectJaldaNix.RetryConnect", () => Stage.OnScreen<Panel_NotConnectJaldaNix>() != null, 30);
        Stage.Do("tap Panel_NotConnectJaldaNix.RetryConnect", () => Stage.OnScreen<Panel_OKDialog>() != null, 30);

        Assert.Contains("ConnectFailedJaldaNix", HostScreen.Texts(Stage.OnScreen<Panel_OKDialog>().gameObject));
        // Once the failure dialog is up, power coming back starts neither a search nor a
        // connection within a second.
        Board.SetPowered(true);
        Stage.RunUntil(() => false, 1);
        Assert.False(GBBleCore.Me.IsSearching || GBBleCore.Me.IsConnected);
    }

    [Fact]
    public void TheTutorialPairsTheBoardOnTheChannelChosen()
    {
        GBBluetoothBridge.Reset();
        // The board is off before the program opens, so GoToTop leads to the pairing tutorial
        // rather than to Home.
        Board.SetPowered(false);
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        Assert.True(Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_BluetoothConnectTutorial>() != null));
        Stage.Do("tap Panel_BluetoothConnectTutorial.Jump CheckPairing");
        Stage.Do("tap Panel_CheckPairing.OnCheckOS PairingAndroid PairingiOS");
        Stage.Do("tap Panel_BluetoothConnectTutorial.ConnectingBoardCheck Panel_ConnetToGb", () => Stage.OnScreen<Panel_ConnetToGb>() != null);
        // The two SwitchBleMode taps are what leave the search on channel 3, which SearchMode
        // confirms at the end.
        Stage.Do("tap Panel_BluetoothConnectTutorial.SwitchBleMode");
        Stage.Do("tap Panel_BluetoothConnectTutorial.SwitchBleMode");

        // On channel 3 the counting page gives up on the contact page.
        Assert.True(Stage.RunUntil(() => GameObject.Find("Contact") != null, 30));
        Board.SetPowered(true);
        // Once the board is powered, ConnectSuccess must appear with the board connected.
        Assert.True(Stage.RunUntil(() => GameObject.Find("ConnectSuccess") != null && GBBleCore.Me.IsConnected));
        Assert.Equal(3, Board.SearchMode);
        Assert.True(Stage.Do("tap Panel_BluetoothConnectTutorial.GoToTop", () => Stage.OnScreen<Panel_Home>() != null));
    }

    [Fact]
    public void GameHitsLightTheBoardAndALostBoardIsNoticedInTheGame()
    {
        Home();
        Play501();
        // Counting writes first lets Skip(before) look only at frames the dart caused.
        int before = Board.Written.Count;
        Stage.Do("3.4@", () => Board.Written.Count > before, 5);

        // T20: a triple (03) in the first pair of hit colours, on the LED of 20 (19), for 20 ticks (14), mat on (01).
        Assert.Contains("037D00007D32007D0000190014000001", Board.Written.Skip(before).Select(Hex));
        // Power lost mid-game must bring up Panel_OnlineTip_SelfBleBreak within 5, and power back
        // must bring up Panel_OnlineTip_RivalBleRestore.
        Board.SetPowered(false);
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_OnlineTip_SelfBleBreak>() != null, 5));
        Board.SetPowered(true);
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_OnlineTip_RivalBleRestore>() != null, 5));
    }

    [Fact]
    public void SettingsAreKeptWhereTheGameReadsThemAndTakeEffect()
    {
        Home();
        Assert.True(Stage.Do("tap Panel_Home.OnSettingClick", () => Stage.OnScreen<Panel_Setting>() != null));
        foreach (string tap in new[] { "OnLEDClick", "OnSoundClick", "OnAutoChangeClick", "OnAutoChangeIntervalClick" })
        {
            Stage.Do("tap Panel_Setting." + tap);
        }
        // The page's text lists every setting it shows, so a tap that changed the wrong setting
        // also breaks the match.
        Assert.Equal("Sound off | AwardMovie on | RealTimeStats on | AutoChange on | SeparateBull off | LED off | Mattless on | Hue off | 9s | ch1 | GB3240",
            HostScreen.Texts(Stage.OnScreen<Panel_Setting>().gameObject));
        Stage.Do("tap Panel_Setting.Close");
        // The first AudioSource's clip is cleared, so it is still null at the end only if no clip
        // was set on it during the turn.
        AudioSource se = GM.Sound.GetComponents<AudioSource>()[0];
        se.clip = null;
        // With LED off, a whole turn of three darts may add no board writes.
        int written = Board.Written.Count;
        Play501();

        foreach (string hit in new[] { "3.3@", "3.3@", "3.3@" })
        {
            Stage.Do(hit);
        }
        // The player changes on its own between 9 and 10 after the third dart, matching the 9s
        // interval the page showed.
        float turnEnd = Time.time;
        Assert.True(Stage.RunUntil(() => GM.GJ.CurrentPlayerIndex == 2, 10));
        Assert.InRange(Time.time - turnEnd, 9f, 10f);
        Assert.Equal(written, Board.Written.Count);
        Assert.Null(se.clip);
    }

    [Fact]
    public void CustomHitColoursAreSavedAndPreviewedOnTheBoard()
    {
        Home();
        // Nothing in the app opens the page; a tap opens it as a button wired to it would.
        Assert.True(Stage.Do("tap Panel_Custom_HitLEDColor.Open", () => Stage.OnScreen<Panel_Custom_HitLEDColor>() != null));
        // Slot 2 gets 00FF00, which must be kept under CustomHitLEDColor2. TripleHit then previews
        // it, and the last frame written must contain the expected bytes.
        Stage.Do("tap Panel_Custom_HitLEDColor.ClickSelectColor 2");
        Stage.Do("tap Panel_Custom_HitLEDColor.ClickColorTable 00FF00");
        int before = Board.Written.Count;
        Stage.Do("tap Panel_Custom_HitLEDColor.TripleHit Hit1");

        Assert.Equal("00FF00", PlayerPrefs.GetString("CustomHitLEDColor2"));
        Assert.Contains("0300FF0075FE1A00FF0019", Hex(Board.Written.Last()));
    }

    [Fact]
    public void EachFactoryTestHitLightsItsPattern()
    {
        Home();
        // LoadSceneAfterLoading with Factory opens the factory test scene.
        Assert.True(Stage.Do("tap AirPanelManager.LoadSceneAfterLoading Factory", () => SceneManager.GetActiveScene().name == "Factory"));
        int before = Board.Written.Count;
        // Five test hits must give exactly five four-byte frames, in hit order; an extra or
        // missing frame breaks the sequence check.
        foreach (string hit in new[] { "4.0@", "8.0@", "3.4@", "8.4@", "3.6@" })
        {
            Stage.Do(hit);
        }
        Stage.RunUntil(() => Board.Written.Count == before + 5, 5);

        Assert.Equal(new[] { "55000154", "55000257", "55000356", "55000451", "55000550" }, Board.Written.Skip(before).Select(Hex));
    }

    [Fact]
    public void FirmwareUpdateShowsTheRetryMessageUntilTheBoardIsFoundThenCompletes()
    {
        // Home(true) also starts a GameServer.
        Home(true);
        Stage.Do("tap Panel_Home.OnSettingClick");
        Stage.Do("tap Panel_Setting.OnDFUTutorialClick");
        Stage.Do("tap Panel_Gb3Check.SelectAndroid");
        // Choosing Android then English opens the English Android tutorial video, found among
        // EngineLoop.OpenedUrls by its file name.
        Assert.True(Stage.Do("tap Panel_Gb3Check.SelectEnglish", () => EngineLoop.OpenedUrls.Any(u => u.EndsWith("/DFU_Tutorial_English_Android.mp4"))));
        Assert.True(Stage.Do("tap Panel_Gb3Check.OpenDfuPage", () => Stage.OnScreen<Panel_DFUUpdate>() != null));
        Board.SetPowered(false);
        // The start and the two retries after it each fail with the board off and show the retry
        // grid. After the third failure, Panel_OKDialog shows DFUUpdateFailedRetry.
        for (int i = 0; i < 3; i++)
        {
            Stage.Do(i == 0 ? "tap Panel_DFUUpdate.StartFirmwareUpdate" : "tap Panel_DFUUpdate.OnRetryClick", () => Stage.OnScreen<Panel_DFUUpdate>()._Retrygrid.activeSelf);
        }
        Assert.Contains("DFUUpdateFailedRetry", HostScreen.Texts(Stage.OnScreen<Panel_OKDialog>().gameObject));

        Board.SetPowered(true);
        // With the board back, one more retry must complete. The label reads fmwCompTtl, the
        // progress bar is full, and the firmware bridge holds the firmware sent.
        Assert.True(Stage.Do("tap Panel_DFUUpdate.OnRetryClick", () => Stage.OnScreen<Panel_DFUUpdate>()._LabInfo.text == "fmwCompTtl", 10));
        Assert.Equal(1f, Stage.OnScreen<Panel_DFUUpdate>()._Progress.fillAmount);
        Assert.NotNull(GBDFUBridge.Current().Firmware);
    }

    [Fact]
    public void HueRegistersOnceItsLinkButtonIsPressedAndFlashesTheChosenGroup()
    {
        // The using block disposes the Hue bridge when the test ends, even when an assertion
        // throws.
        using (HueBridgeStandIn hue = HueBridgeStandIn.Start(0))
        {
            hue.Log = null;
            Home();
            // SSDP search is pointed at the Hue bridge's endpoint after Home, before the Hue page
            // starts looking.
            UPnP.SSDPBridgeLocator.SearchEndPoint = hue.SsdpEndPoint;
            Stage.Do("tap Panel_Home.OnSettingClick");
            Assert.True(Stage.Do("tap Panel_Setting.OnHueClick", () => Stage.OnScreen<Panel_HueBridgeTip>() != null, 30));
            // The bridge has been found but not linked, so the app is not yet authenticated.
            Assert.False(GM.HUE.IsAuthenticated);

            hue.PressLinkButton();
            // Pressing the link button lets registration finish: the bridge address is kept in
            // PrefsUtil.HueIp and the tip page closes.
            Assert.True(Stage.RunUntil(() => PrefsUtil.HueIp == hue.Address && Stage.OnScreen<Panel_HueBridgeTip>() == null));
            Stage.Do("tap Panel_Setting.OnHueSettingClick");
            Stage.Do("tap Panel_HueSetting.OpenGroup");
            Stage.Do("tap UIEventListener.OnClick Bar counter");
            // Testing the chosen Bar counter group turns on the state under "3" while "1" stays
            // off, and the group is kept as "2" under HueGroup.
            Assert.True(Stage.Do("tap Panel_HueSetting.OnTestClick", () => (bool)hue.State("3")["on"]));

            Assert.False((bool)hue.State("1")["on"]);
            Assert.Equal("2", PlayerPrefs.GetString("HueGroup"));
        }
    }

    [Fact]
    public void ABeaconListsTheShopsMachinesAndTheAccountLogsInAndOutOfOne()
    {
        GBBluetoothBridge.Reset();
        // A fresh account is registered through the sign-up page, giving annann1 as the id that
        // the machine login below records.
        GameServer server = Stage.OpenWithServer();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        Stage.RunUntil(() => false, 0.5);
        Stage.Do("tap Panel_First_Login.OnRegisterClick", () => Stage.OnScreen<Panel_User_Register>() != null);
        foreach (string field in new[] { "_Ipt_Email ann@b.c", "_Ipt_DranetecID annann1", "_Ipt_Pwd secret1", "_Ipt_Pwd_Confirm secret1" })
        {
            Stage.Do("type Panel_User_Register." + field);
        }
        Assert.True(Stage.Do("tap Panel_User_Register.CompleteUserRegister", () => Stage.OnScreen<Panel_Home>() != null));
        IBeaconPlugin.Enter("DartsBar1", "E2C56DB5-DFFB-48D2-B060-D0F5A7A1B2C3", 1, 7);
        // IsBeaconFound must be set once the beacon region is entered.
        Assert.True(Stage.RunUntil(() => BeaconCore.instance.IsBeaconFound));

        // The same three taps run twice. After the first, machine 12 records annann1; after the
        // second it no longer does, so the second login through the same machine undoes the first.
        for (int visit = 0; visit < 2; visit++)
        {
            Assert.True(Stage.Do("tap Panel_Home.OnShopByBeaconClick", () => Stage.OnScreen<BeaconProkitItem>() != null));
            Assert.True(Stage.Do("tap BeaconProkitItem.OnItemClick Board 2", () => Stage.OnScreen<Panel_Beacon_ProkitLogin>() != null));
            Assert.True(Stage.Do("tap Panel_Beacon_ProkitLogin.OnLoginClick", () => Stage.OnScreen<Panel_Home>() != null));
            // The read holds a lock on the Store object, which keeps out only code that locks the
            // same object.
            lock (server.Store)
            {
                Assert.Equal(visit == 0, server.Store.MachineLogins.TryGetValue(12, out string on) && on == "annann1");
            }
        }
    }
}
