using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Account.UI.Message;
using DRAVOVIA.Game;
using DRAVOVIA.Main.UI;
using ServerStandIn;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

// The media jobs through the app's own pages, with what the phone's devices hold made here: a QR code (ZXing), a
// picture, a tone, a movie's header. The other phone of a QR login is played by calls to the server stand-in.
public class MediaTests : IDisposable
{
    /// <summary>
    /// A temp folder of its own for each test-class instance, which xUnit makes anew for each test,
    /// so two tests never share their files.
    /// </summary>
    readonly string mFolder = Directory.CreateTempSubdirectory("darts-media-").FullName;

    public void Dispose()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        PhoneMedia.Reset();
        MediaPlayerCtrl.MovieFolder = null;
    }

    // A fresh program and server stand-in, logged in on the screen as a player the server holds.
    GameServer LoggedIn(string id)
    {
        GameServer server = Stage.OpenWithServer();
        Holding(server, id);
        Stage.LogIn(id);
        return server;
    }

    /// <summary>
    /// Both the account and its player are made under the store's lock, so no other holder of that
    /// lock sees the account without its player. The player's short name is the id's first three
    /// characters ("annann1" gives "ann"), so the id needs at least three.
    /// </summary>
    static Account Holding(GameServer server, string id)
    {
        lock (server.Store)
        {
            Account a = server.Store.NewAccount(id + "@b.c", "secret1");
            server.Store.NewPlayer(a, id.Substring(0, 3), id, "/images/default.png");
            return a;
        }
    }


    // A picture file: colour by position (x, y from the top left).
    string Picture(string name, int w, int h, Func<int, int, Color32> colour)
    {
        Texture2D t = new Texture2D(w, h);
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Texture rows count from the bottom. Flipping y lets the colour function take y
                // from the top: with h = 300, the function's y = 0 is written to texture row 299.
                t.SetPixel(x, h - 1 - y, colour(x, y));
            }
        }
        string path = Path.Combine(mFolder, name);
        File.WriteAllBytes(path, t.EncodeToPNG());
        return path;
    }

    string Qr(string text)
    {
        // A 300 by 300 module matrix, drawn as black on white with one pixel per matrix cell.
        BitMatrix m = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 300, 300);
        return Picture("qr.png", 300, 300, (x, y) => m[x, y] ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255));
    }

    static string Decode(Texture2D t)
    {
        Color32[] px = t.GetPixels32();
        byte[] gray = new byte[px.Length];
        for (int y = 0; y < t.height; y++)
        {
            for (int x = 0; x < t.width; x++)
            {
                // GetPixels32 gives the bottom row first. This turns the rows back to top-first
                // order for ZXing. Only the green channel is kept: in black and white pixels it
                // equals the grey level.
                gray[y * t.width + x] = px[(t.height - 1 - y) * t.width + x].g;
            }
        }
        // One byte per pixel, read as Gray8 luminance. The hybrid binarizer turns it into black
        // and white modules for the QR reader.
        LuminanceSource source = new RGBLuminanceSource(gray, t.width, t.height, RGBLuminanceSource.BitmapFormat.Gray8);
        return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text;
    }

    /// <summary>
    /// Red and blue are far apart in their red and blue channels, so Near cannot mistake one for
    /// the other.
    /// </summary>
    static Color32 Red = new Color32(220, 30, 30, 255), Blue = new Color32(30, 30, 220, 255);

    static bool Near(Color32 c, Color32 want)
    {
        // A difference under 40 in each channel allows for the drift that scaling and JPEG coding
        // add to a flat colour.
        return Math.Abs(c.r - want.r) < 40 && Math.Abs(c.g - want.g) < 40 && Math.Abs(c.b - want.b) < 40;
    }

    [Fact]
    public void TheScannerReadsTheCameraConfirmsTheGuestLoginAndHearsItDone()
    {
        GameServer server = LoggedIn("bobbob1");
        Account ann = Holding(server, "annann1");
        // The code is made on the server as if ann's phone showed it for a guest login. Its status
        // starts at 0.
        string code = (string)Stage.Ask(server, "qrcode/gen", "userNo", ann.UserNo, "dranetecId", "annann1", "action", "guestlogin")["qrcode"];
        // A frame with no QR code in it: the scanner keeps looking.
        PhoneMedia.BackCamera = Picture("plain.png", 320, 240, (x, y) => Blue);
        Assert.True(Stage.Do("tap Panel_Home.OnQRClick", () => Stage.OnScreen<Panel_QRScanner>() != null));
        // The condition is never true, so this simply runs the program for one second.
        Stage.RunUntil(() => false, 1);
        Assert.Equal(0, server.Store.QRCodes[code].Status);

        PhoneMedia.BackCamera = Qr(code);
        // Status 2 shows that the scan reached the server, and the scanner is the logged-in
        // player.
        Assert.True(Stage.RunUntil(() => server.Store.QRCodes[code].Status == 2));
        Assert.Equal("bobbob1", server.Store.QRCodes[code].Scanner.DranetecId);
        // The showing phone logs its guest in; the scanner, polling, tells the user and leaves.
        Stage.Ask(server, "qrcode/login", "userNo", ann.UserNo, "qrcode", code);
        Assert.True(Stage.RunUntil(() => Stage.Printed.Contains("[host] toast: Logined success!")));
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Home>() != null));
    }

    [Fact]
    public void ACodeScannedBeforeIsRefusedAndAnAddressOpensTheBrowser()
    {
        GameServer server = LoggedIn("bobbob1");
        Account ann = Holding(server, "annann1");
        Holding(server, "carcar1");
        string code = (string)Stage.Ask(server, "qrcode/gen", "userNo", ann.UserNo, "dranetecId", "annann1", "action", "guestlogin")["qrcode"];
        // Another player scans first, using user number "0". This leaves the code at status 1 with
        // carcar1 as its scanner, which the later asserts show did not change.
        Stage.Ask(server, "qrcode/scanning", "userNo", "0", "dranetecId", "carcar1", "qrcode", code);

        PhoneMedia.BackCamera = Qr(code);
        Assert.True(Stage.Do("tap Panel_Home.OnQRClick", () => Stage.Printed.Contains("[host] toast: qr code scan by other!")));
        Assert.Equal("carcar1", server.Store.QRCodes[code].Scanner.DranetecId);
        Assert.Equal(1, server.Store.QRCodes[code].Status);

        Assert.True(Stage.Do("tap Panel_QRScanner.Close", () => Stage.OnScreen<Panel_Home>() != null));
        PhoneMedia.BackCamera = Qr("darts.example/rules");
        Assert.True(Stage.Do("tap Panel_Home.OnQRClick", () => EngineLoop.OpenedUrls.Contains("http://darts.example/rules")));
    }

    [Fact]
    public void TheAccountsCodeIsDrawnAndThePlayerWhoScansItBecomesAGuest()
    {
        GameServer server = LoggedIn("annann1");
        Account bob = Holding(server, "bobbob1");
        Stage.Do("tap Panel_Home.OnGameSelectBtnClick", () => Stage.OnScreen<GameItem>() != null);
        Stage.Do("tap GameItem.OnClick 1");
        Assert.True(Stage.Do("tap Panel_GameSelect.GoPlayerSelect", () => Stage.OnScreen<DRAVOVIA.PlayerSelect.UI.PlayerSelectUIManager>() != null));
        // The panel is ready once its QR texture is set. The test then reads that texture as the
        // guest's phone would.
        Assert.True(Stage.Do("tap PlayerSelectUIManager.OnQRClick", () => Stage.OnScreen<Panel_Account_QRCode>()?._Tex_QR.mainTexture != null));

        // The guest's phone reads the code off the screen.
        string code = Decode((Texture2D)Stage.OnScreen<Panel_Account_QRCode>()._Tex_QR.mainTexture);
        // A "ret" of 1 means the server took bob's scan. The page then shows "scanning!", found by
        // its own polling.
        Assert.Equal(1, (int)Stage.Ask(server, "qrcode/scanning", "userNo", bob.UserNo, "dranetecId", "bobbob1", "qrcode", code)["ret"]);
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Account_QRCode>()._Lab_Tip.text == "scanning!"));
        Stage.Ask(server, "qrcode/confirm", "userNo", bob.UserNo, "qrcode", code);
        Assert.True(Stage.RunUntil(() => GM.DBM.CurrentPlayer.PlayGuests.Any(g => g.dranetecId == "bobbob1")));
        // After the confirm the code's status is 3, and bob is among the current player's guests.
        Assert.Equal(3, server.Store.QRCodes[code].Status);
    }

    [Fact]
    public void APictureFromTheAlbumIsCutToAPortraitAndUploaded()
    {
        GameServer server = LoggedIn("annann1");
        Application.platform = RuntimePlatform.Android;
        // The album path is taken only on this platform setting. The portrait button must be on
        // screen before it is tapped.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<PortraitObject>() != null));
        // The user cancels the album: nothing to cut.
        Stage.Do("tap PortraitObject.OnClick");
        // With the album slot still empty, half a second passes and no cut page opens.
        Stage.RunUntil(() => false, 0.5);
        Assert.Null(Stage.OnScreen<Panel_PortraitSnap>());

        // Red on the left, blue on the right, 4:3.
        PhoneMedia.Album = Picture("photo.png", 400, 300, (x, y) => x < 200 ? Red : Blue);
        Assert.True(Stage.Do("tap PortraitObject.OnClick", () => Stage.OnScreen<Panel_PortraitSnap>() != null));
        Stage.Do("tap Panel_PortraitSnap.CutShort");
        Stage.Do("type Panel_PlayerIcon_NameSetting._Name Annie");
        Assert.True(Stage.Do("tap Panel_PlayerIcon_NameSetting.OnConfirmClick", () => Stage.OnScreen<Panel_PlayerIcon_NameSetting>() == null));

        // The server keeps the uploaded file under a name, and the program's player must hold that
        // same name.
        string uploaded = server.Store.Player("annann1").ImagePass;
        Assert.Equal(uploaded, GM.DBM.CurrentPlayer.imagePass);
        Texture2D portrait = new Texture2D(2, 2);
        Assert.True(portrait.LoadImage(File.ReadAllBytes(server.FilePath(uploaded))));
        // A 400 by 300 photo cut to a 256 square is scaled to 256 by 192 (0.64). It is centred,
        // with 32 black rows above and below.
        Assert.Equal((256, 256), (portrait.width, portrait.height));
        // The photo fills the square's width; above and below it the cut is black.
        Assert.True(Near(portrait.GetPixel(60, 128), Red));
        // Pixel x 196 maps back to about x 306 in the photo, on the blue side. Pixel x 60 maps to
        // about 94, on the red side.
        Assert.True(Near(portrait.GetPixel(196, 128), Blue));
        // Row 8 is inside a 32-row black band, and both bands are black, so the row's end does not
        // matter.
        Assert.True(Near(portrait.GetPixel(128, 8), new Color32(0, 0, 0, 255)));
    }

    [Fact]
    public void APlayersPhotosOpenInTheAlbumAndPage()
    {
        GameServer server = LoggedIn("annann1");
        Account bob = Holding(server, "bobbob1");
        // The two pictures are 64 and 48 pixels wide, so the width of a loaded texture shows which
        // photo it is.
        string first = server.Keep(File.ReadAllBytes(Picture("a.png", 64, 48, (x, y) => Red)), ".png");
        string second = server.Keep(File.ReadAllBytes(Picture("b.png", 48, 64, (x, y) => Blue)), ".png");
        JsonObject card = new JsonObject { ["id"] = 1, ["gender"] = 1, ["image2"] = first, ["image5"] = second };
        foreach (string f in new[] { "birthday", "playWeek", "introduce", "shape", "manufactor", "likePlayer", "likeGame", "dartsArea", "playTime", "image1", "image3", "image4", "image6", "address", "playAge" })
        {
            // The card keeps the fields set above and gives each field listed here an empty string
            // when it has no value.
            card[f] = card[f] ?? "";
        }
        lock (server.Store)
        {
            bob.Card = card;
        }
        // As the player card opens the profile of the player it shows.
        GM.PM.GetPage<Panel_Player_Summry>().OpenWith(new PlayerEntity { userNo = int.Parse(bob.UserNo) });
        // The page has loaded once its fifth picture slot, the card's image5, shows the
        // 48-pixel-wide photo.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Player_Summry>()._Pic[4].Photo.mainTexture?.width == 48));

        Assert.True(Stage.Do("tap Panel_Player_Summry.ClickBg5", () => Stage.OnScreen<PhotoItem>() != null));
        Panel_PhotoAlbum album = Stage.OnScreen<Panel_PhotoAlbum>();
        // Two items wider than 2 pixels means that both of the card's photos have loaded in the
        // album.
        Assert.True(Stage.RunUntil(() => album.GetComponentsInChildren<PhotoItem>().Count(p => p._Tex_Img.Photo.mainTexture?.width > 2) == 2));
        // Opened at the second photo: back, not on.
        Assert.True(Stage.RunUntil(() => album._Btn_Pre.activeSelf && !album._Btn_Next.activeSelf));
        // Going back from the second photo reaches the first: "next" shows and "previous" hides.
        Stage.Do("tap Panel_PhotoAlbum.OnPreClick");
        Assert.True(album._Btn_Next.activeSelf && !album._Btn_Pre.activeSelf);
    }

    [Fact]
    public void AnAwardMoviePlaysItsLengthAndEndsEarlyOnATapOrNotAtAllWhenSwitchedOff()
    {
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        // A movie of 2 seconds: its MP4 header (ftyp, moov/mvhd with timescale 1000 and duration 2000).
        byte[] mvhd = new byte[8 + 100];
        // Box sizes and fields are big-endian. BitConverter's bytes are reversed for that, on a
        // little-endian host. The mvhd box is its 8-byte header and 100 bytes of body, 108 in all.
        BitConverter.GetBytes(108).Reverse().ToArray().CopyTo(mvhd, 0);
        "mvhd"u8.ToArray().CopyTo(mvhd, 4);
        // In a version-0 mvhd, the header, version and flags, and the two times take 20 bytes. The
        // timescale is at 20 and the duration at 24: 2000 ticks of 1/1000 s is 2 s.
        BitConverter.GetBytes(1000).Reverse().ToArray().CopyTo(mvhd, 20);
        BitConverter.GetBytes(2000).Reverse().ToArray().CopyTo(mvhd, 24);
        // The moov box is its own 8-byte header around the 108-byte mvhd, which makes 116.
        byte[] moov = BitConverter.GetBytes(116).Reverse().Concat("moov"u8.ToArray()).Concat(mvhd).ToArray();
        // The ftyp box is 16 bytes: size, "ftyp", brand "isom" and a zero minor version. The moov
        // box follows it.
        File.WriteAllBytes(Path.Combine(mFolder, "HAT_TRICK.mp4"), BitConverter.GetBytes(16).Reverse().Concat("ftypisom"u8.ToArray()).Concat(new byte[4]).Concat(moov).ToArray());
        MediaPlayerCtrl.MovieFolder = mFolder;

        MoviePlayerUtil.instance.ShowMovie("HAT_TRICK");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<MediaPlayerForMovieItem>()?.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        // After 50 frames the movie is still within its two seconds. The 15 frames after that take
        // it past its end, so it closes by itself.
        EngineLoop.RunFrames(50);
        Assert.NotNull(Stage.OnScreen<MediaPlayerForMovieItem>());
        EngineLoop.RunFrames(15);
        Assert.Null(Stage.OnScreen<MediaPlayerForMovieItem>());

        MoviePlayerUtil.instance.ShowMovie("HAT_TRICK");
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<MediaPlayerForMovieItem>()?.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
        // A tap closes the playing movie within one second, before its length is up.
        Assert.True(Stage.Do("tap screen", () => Stage.OnScreen<MediaPlayerForMovieItem>() == null, 1));

        // A movie that is not there closes at once.
        MoviePlayerUtil.instance.ShowMovie("BED");
        Assert.NotNull(Stage.OnScreen<MediaPlayerForMovieItem>());
        // The player opens for a name with no file and closes within 2 s.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<MediaPlayerForMovieItem>() == null, 2));

        Stage.Do("tap Panel_First_Login.GoToTop", () => Stage.OnScreen<Panel_Home>() != null);
        Stage.Do("tap Panel_Home.OnSettingClick", () => Stage.OnScreen<Panel_Setting>() != null);
        // With award movies switched off in the settings, ShowMovie shows nothing even two frames
        // later.
        Stage.Do("tap Panel_Setting.OnAwardMovieClick");
        MoviePlayerUtil.instance.ShowMovie("HAT_TRICK");
        EngineLoop.RunFrames(2);
        Assert.Null(Stage.OnScreen<MediaPlayerForMovieItem>());
    }

    [Fact]
    public void AVoiceMessageIsRecordedFromTheMicrophoneUploadedAndPlayedBack()
    {
        GameServer server = LoggedIn("annann1");
        Holding(server, "bobbob1");
        // A tone of 400 Hz, 16 kHz, 3 s.
        string wav = Path.Combine(mFolder, "tone.wav");
        using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
        {
            // A RIFF size of 36 + data size, then a 16-byte fmt chunk: PCM (1), one channel.
            w.Write("RIFF"u8.ToArray()); w.Write(36 + 96000); w.Write("WAVEfmt "u8.ToArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
            // 16000 samples a second at 2 bytes each gives a byte rate of 32000 and a block align
            // of 2. The data is 96000 bytes.
            w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16); w.Write("data"u8.ToArray()); w.Write(96000);
            // 48000 samples at 16 kHz are 3 s. An amplitude of 16000 stays within the 16-bit
            // range.
            for (int i = 0; i < 48000; i++)
            {
                w.Write((short)(16000 * Math.Sin(2 * Math.PI * 400 * i / 16000)));
            }
        }
        PhoneMedia.Sound = wav;
        // As the player card opens the voice message page.
        GM.PM.GetPage<Panel_Account_Message_Sender>().OpenWith(new Hashtable { { "player", new PlayerEntity { dranetecId = "bobbob1" } }, { "type", 2 } });
        // The button rests for 3 s after a send, and after the program's start.
        EngineLoop.Step();
        // The page's button waits 3 s after the program starts. One step first puts the page up,
        // then the loop runs until that time has passed.
        Stage.RunUntil(() => Time.realtimeSinceStartup > 3);
        Assert.True(Stage.Do("tap MicphoneAtAccountMessage.OnClick"));
        EngineLoop.RunFrames(45);
        // The send has worked once the server holds exactly one voice file.
        Assert.True(Stage.Do("tap MicphoneAtAccountMessage.Send", () => server.Store.Voices.Count == 1));

        float[] sent = File.ReadAllBytes(server.FilePath(server.Store.Voices[0])).ToFloatArray();
        // The uploaded sound is expected at 8 kHz. About 12000 samples (8000 × 3 / 2 = 12000, give
        // or take 400) means 1.5 s of it.
        Assert.InRange(sent.Length, 8000 * 3 / 2 - 400, 8000 * 3 / 2 + 400);
        for (int i = 0; i < sent.Length; i += 97)
        {
            // Every 97th sample is checked against the tone as an 8 kHz float scaled by 16000 /
            // 32768, within 0.01.
            Assert.InRange(sent[i] - 16000f / 32768 * Math.Sin(2 * Math.PI * 400 * i / 8000), -0.01, 0.01);
        }

        // The other side plays the message it got.
        MessageItem item = new GameObject("Message", typeof(MessageItem)).GetComponent<MessageItem>();
        // The content names the uploaded file, then the sample count, then a 1, split by "&".
        item.ChatEntity = new GBEntities.ChatEntity { type = 2, content = server.Store.Voices[0] + "&" + sent.Length + "&1" };
        EngineLoop.Step();
        item.PlayAudio();
        AudioSource heard = item.GetComponent<AudioSource>();
        // The clip must be loaded and playing before its samples are read back.
        Assert.True(Stage.RunUntil(() => heard.clip != null && heard.isPlaying));
        float[] played = new float[sent.Length];
        heard.clip.GetData(played, 0);
        // Playback gives back exactly the samples that were uploaded.
        Assert.Equal(sent, played);
    }

    [Fact]
    public void TheOnlineVideoCameraSendsTheFrontOrBackPictureAsJpeg()
    {
        Stage.Open();
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_First_Login>() != null));
        PhoneMedia.BackCamera = Picture("back.png", 640, 480, (x, y) => Red);
        PhoneMedia.FrontCamera = Picture("front.png", 640, 480, (x, y) => Blue);
        WebCameraUtil camera = new GameObject("Video", typeof(WebCameraUtil)).GetComponent<WebCameraUtil>();
        // Init opens the front camera, so the first frame is the blue picture, halved to 320 by
        // 240 and sent as bytes the texture can load.
        camera.Init();

        Texture2D frame = new Texture2D(2, 2);
        Assert.True(frame.LoadImage(camera.Data));
        Assert.Equal((320, 240), (frame.width, frame.height));
        Assert.True(Near(frame.GetPixel(160, 120), Blue));
        // Camera 0 is the back one, so the next frame is red.
        Assert.True(camera.SwitchCamera(0));
        Assert.True(frame.LoadImage(camera.Data));
        Assert.True(Near(frame.GetPixel(160, 120), Red));
    }

    [Fact]
    public void TheSupportMailAndAScreenShareReachThePhonesMailAndShareSheet()
    {
        LoggedIn("annann1");
        Application.platform = RuntimePlatform.Android;
        Stage.Do("tap Panel_Home.OnHelpClick", () => Stage.OnScreen<Panel_Help>() != null);
        Stage.Do("tap Panel_Help.OpenContactpage");
        Stage.Do("tap Panel_Help.Contact");
        // The support mail is addressed, and its body names the player and the user number.
        Assert.Equal("support@vendor.example", SharedPost.Last.To);
        Assert.Contains("annann1 / " + GM.DBM.UserNo, SharedPost.Last.Message);

        Panel_SNS_Share share = GM.PM.GetPage<Panel_SNS_Share>();
        share.Open();
        Assert.True(Stage.RunUntil(() => share._Tex_Share.mainTexture != null));
        Stage.Do("tap Panel_SNS_Share.OnTwitterClick");
        Assert.Equal("twi", SharedPost.Last.Via);
        // This share sends the whole screen.
        Assert.Equal((Screen.width, Screen.height), (SharedPost.Last.Picture.width, SharedPost.Last.Picture.height));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Stage.Do("tap Panel_SNS_Share.OnInstagramClick");
        // On the iPhone setting this share sends a square as wide as the screen.
        Assert.Equal((Screen.width, Screen.width), (SharedPost.Last.Picture.width, SharedPost.Last.Picture.height));
        Assert.Contains(Stage.Printed, l => l.StartsWith("[host] mail to support@vendor.example: 「Message from Darts Console App」"));
    }
}
