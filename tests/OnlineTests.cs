/*
 * Tests online play end to end. The app runs in the test's process, and a second player, `Rival`,
 * is a raw TCP client that logs in through the server's HTTP gateway and then speaks the socket
 * protocol with the app's own frame classes. `Rival`'s reader thread fills an inbox. `Expect`
 * drains it from inside `Stage.RunUntil`, so the app keeps running while the test waits for the
 * other side. Server state is changed directly under a lock on the store, or through text commands
 * such as `drop` and `give membership`. The video test uses a UDP client against the relay port,
 * and the last test checks that both framing codes read each other's bytes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Cyrafen.Net;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Main.UI;
using DRAVOVIA.Online.Game.ZeroOne;
using DRAVOVIA.Online.Ready;
using LitJson;
using ServerStandIn;
using TeldaDor;
using UnityEngine.SceneManagement;
using Xunit;

// Online play: the app on one side, on the other a second player speaking the socket's protocol (the engine
// stand-in holds one program a process), both through the stand-ins' game socket.
public class OnlineTests
{
    // A fresh program and server, the app's account with its player (its portrait chosen).
    static GameServer Open(params string[] players)
    {
        // Gives a fresh program and a server on each call, so tests share no state.
        GameServer server = Stage.OpenWithServer();
        // For "ann0001", the player name is "Ann" (capitalised first letter plus the next two) and
        // the portrait path is "/images/ann0001.png".
        foreach (string id in players)
        {
            // The server reads the store from its own threads, so writes go under its lock, as
            // elsewhere in these tests.
            lock (server.Store)
            {
                server.Store.NewPlayer(server.Store.NewAccount(id + "@b.c", "secret1"), char.ToUpper(id[0]) + id.Substring(1, 2), id, "/images/" + id + ".png");
            }
        }
        return server;
    }

    // The app logs in and enters online mode.
    static void EnterOnline(string id)
    {
        // Logs in by email, so the account must exist with the "@b.c" address `Open` gives it.
        Stage.LogIn(id + "@b.c");
        Assert.True(Stage.Do("tap Panel_Home.OnOnlineClick", () => Stage.OnScreen<Panel_Online>() != null));
        // The splash takes a tap a second after it shows.
        Stage.RunUntil(() => false, 1.2);
        // Not asserted: the splash may already be gone.
        Stage.Do("tap Panel_Online.OnSplashMovieClick");
    }

    static int Remain(int player)
    {
        // The index is passed straight to `GM.GJ.GetPlayer`. In the match test, 1 is the rival and
        // 2 is the app's own player.
        return GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().GetRemainScore(GM.GJ.GetPlayer(player));
    }

    [Fact]
    public void A01MatchRelaysBothSidesThrowsAndComesBackAfterADrop()
    {
        GameServer server = Open("ann0001", "bob0001");
        // The command's reply confirms the membership was granted.
        Assert.Equal("ann0001@b.c is an online member", server.Command("give membership ann0001@b.c"));
        server.Command("give membership bob0001@b.c");
        // Disposing the rival closes its socket, which also ends its reader thread.
        using (Rival bob = Rival.LogIn(server, "bob0001"))
        {
            // The `finally` disposes the app's online connection even on failure, so it cannot
            // outlive the test.
            try
            {
                // Bob picks the 01 game first, so he is already listed when Ann opens the hall.
                bob.Send("select.game", "gameCode", 101, "subGameCode", "");
                EnterOnline("ann0001");
                Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Online_SelectGame>() != null));
                // The hall must show Bob alone, with his average of 0.00.
                Assert.True(Stage.Do("tap Panel_Online_SelectGame.Select01Game", () => Stage.OnScreen<Panel_Online_PlayerHall>() != null && HostScreen.Texts(Stage.OnScreen<Panel_Online_PlayerHall>().gameObject) == "Bob | 0.00"));

                // Ann invites Bob to 501; Bob accepts: a room for both, the inviter seats the rival first.
                Assert.True(Stage.Do("tap OnlinePlayerItem.OnClick 0", () => Stage.OnScreen<Panel_Online_01InviteOut>() != null));
                Stage.Do("tap Panel_Online_01InviteOut.Click501");
                // The invite reaches Bob with Ann's id, and its message starts with the chosen
                // game, 501.
                JsonData invite = bob.Expect("search.invite.push");
                Assert.Equal("ann0001", (string)invite["dranetecId"]);
                Assert.StartsWith("501;", (string)invite["msg"]);
                // Type 1 is taken as acceptance, since the match scene follows. The message fields
                // are passed through as given.
                bob.Send("search.reply", "replyDranetecId", "ann0001", "type", 1, "msg", "1;0;(0.0, 0.0);0;2;0");
                // The app reaches the online scene paused, waiting for the rival.
                Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "ZeroOneOnline" && GM.GJ.GameCtl != null && GM.GJ.IsPause));
                // Bob's ready notice unpauses it.
                bob.Send("transform.send", "tranData", "Online_Ready:1", "rivalDranetecId", "ann0001");
                Assert.True(Stage.RunUntil(() => !GM.GJ.IsPause));
                // The rival sits at index 1.
                Assert.Equal("bob0001", GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId);

                // Bob's turn reaches Ann's board.
                for (int t = 1; t <= 3; t++)
                {
                    // Bob's round 1: three darts, numbered 1 to 3.
                    bob.Send("game.data", "dranetecId", "bob0001", "round", 1, "throwCount", t, "key", "3.4@");
                }
                // The red button carries the turn's last throw count and ends Bob's turn.
                bob.Send("game.data", "dranetecId", "bob0001", "round", 1, "throwCount", 3, "key", "BTN@");
                // 501 - 321 = 180 taken by Bob's three darts. The turn must then be Ann's and
                // unpaused.
                Assert.True(Stage.RunUntil(() => Remain(1) == 321 && GM.GJ.IsMyTurn && !GM.GJ.IsPause));

                // Ann's darts reach Bob.
                Stage.Do("3.4@");
                // Ann's first dart reaches Bob as throw 1 with the same key.
                Assert.Equal("3.4@", (string)bob.Expect("game.data.push", m => (int)m["throwCount"] == 1)["key"]);

                // The network loses Ann: her next dart stays on her side until she is back, then goes again.
                server.Command("drop ann0001@b.c");
                // Status 2 tells Bob that Ann's connection is lost.
                bob.Expect("room.net.change.push", m => (int)m["status"] == 2);
                // This dart is thrown while Ann is disconnected.
                Stage.Do("6.0@");
                // Reconnection can take a while, so up to 20 s are allowed for status 1.
                bob.Expect("room.net.change.push", m => (int)m["status"] == 1, 20);
                // The dart held during the drop then arrives as throw 2.
                Assert.Equal("6.0@", (string)bob.Expect("game.data.push", m => (int)m["throwCount"] == 2)["key"]);
                // Ann's remainder after her two darts: 501 - 60 - 57 = 384.
                Assert.Equal(501 - 60 - 57, Remain(2));
                Assert.True(GM.NM.OnlineNet.IsLiving);

                // Ann logs in elsewhere: this session ends.
                using (Rival elsewhere = Rival.LogIn(server, "ann0001"))
                {
                    // A second login on Ann's account ends the app's session: it shows the offline
                    // toast and returns to the UI scene.
                    Assert.True(Stage.RunUntil(() => Stage.Printed.Contains("[host] toast: MOnlineOfflineyou") && SceneManager.GetActiveScene().name == "UI"));
                    Assert.False(GM.NM.OnlineNet.IsLiving);
                }
            }
            finally
            {
                GM.NM.OnlineNet.Dispose();
            }
        }
    }

    // Online mode's gate: an account without membership only applies; an expired one sees the purchase page,
    // where days cost coins it may not have.
    [Fact]
    public void WithoutMembershipTheAppOnlyAppliesAndDaysCostCoins()
    {
        GameServer server = Open("cat0001");
        EnterOnline("cat0001");
        // Without membership, online mode opens the apply page.
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Online_Apply>() != null));
        Assert.True(Stage.Do("tap Panel_Online_Apply.ApplyFor", () => Stage.Printed.Contains("[host] toast: You had apply for the certificate!")));
        Account cat = server.Store.AccountByEmail("cat0001@b.c");
        // Applying leaves the account "unpaid".
        Assert.Equal("unpaid", cat.OnlineState);

        lock (server.Store)
        {
            // Status "pay" with an end date of yesterday makes the membership expired.
            cat.OnlineStatus = "pay";
            cat.OnlineUntil = DateTime.Now.AddDays(-1);
        }
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Home>() != null));
        Assert.True(Stage.Do("tap Panel_Home.OnOnlineClick", () => Stage.OnScreen<Panel_Online>() != null));
        // The splash may or may not show within 1.2 s. It is tapped only if the purchase page
        // hasn't appeared yet.
        if (!Stage.RunUntil(() => Stage.OnScreen<Panel_Online_Purchase>() != null, 1.2))
        {
            Stage.Do("tap Panel_Online.OnSplashMovieClick");
        }
        Assert.True(Stage.RunUntil(() => Stage.OnScreen<Panel_Online_Purchase>() != null));
        Stage.Do("tap Panel_Online_Purchase.Purchase10Day");
        // Runs the program 1 s after confirming, with the account still at 0 coins.
        Stage.Do("tap Panel_Online_Purchase.ConfirmPurchase", () => false, 1);
        // With no coins the purchase fails: still expired, still on the purchase page.
        Assert.Equal("expire", cat.OnlineState);
        Assert.NotNull(Stage.OnScreen<Panel_Online_Purchase>());

        lock (server.Store)
        {
            cat.Coins = 150;
        }
        // Waits until the server records the purchase.
        Stage.Do("tap Panel_Online_Purchase.ConfirmPurchase", () => cat.OnlineState == "pay");
        // 150 - 50 leaves ten days costing 100 coins.
        Assert.Equal(50, cat.Coins);
        GM.NM.OnlineNet.Dispose();
    }

    // The head-to-head record counts the finished matches against that rival, game by game.
    [Fact]
    public void TheFightRecordCountsTheMatchesAgainstTheRival()
    {
        GameServer server = Open("ann0001", "bob0001", "cat0001");
        lock (server.Store)
        {
            // Two 101 matches between Ann and Bob, one won by each. The 102 match is against
            // cat0001, not Bob.
            server.Store.OnlineMatches.Add(new OnlineMatch { GameCode = 101, Players = new[] { "ann0001", "bob0001" }, Winner = "ann0001", Scores = new[] { "80.00", "60.00" } });
            server.Store.OnlineMatches.Add(new OnlineMatch { GameCode = 101, Players = new[] { "bob0001", "ann0001" }, Winner = "bob0001", Scores = new[] { "70.00", "50.00" } });
            server.Store.OnlineMatches.Add(new OnlineMatch { GameCode = 102, Players = new[] { "cat0001", "ann0001" }, Winner = "cat0001" });
        }
        Stage.LogIn("ann0001@b.c");
        GM.PM.GetPage<Panel_Player_FightRecord>().OpenWith(new PlayerEntity("bob0001", "Bob", "/images/bob0001.png"));
        Panel_Player_FightRecord record = Stage.OnScreen<Panel_Player_FightRecord>();
        // Waits for the 01 results to load. One win and one loss against Bob give "1" and "1".
        Assert.True(Stage.RunUntil(() => record._01Result[0].text == "1"));
        Assert.Equal("1", record._01Result[1].text);
        // No 102 match against Bob, so this count is "0".
        Assert.Equal("0", record._CRResult[0].text);
        Assert.Equal("Bob", record._RivalPlayerName[0].text);
        // Scores are shown with Ann's first, so the match Bob won with 70 against 50 reads "50.00
        // - 70.00". Sorting makes the check independent of list order, and the third item's score
        // text is empty.
        Assert.Equal(new[] { "", "50.00 - 70.00", "80.00 - 60.00" }, record._01Grid.GetComponentsInChildren<FightRecordItem>().Take(3).Select(i => i._Score.text).OrderBy(t => t));
    }

    // The camera's frames go through the video relay to the rival by its id, cut in chunks and rebuilt on the
    // other side, both ways.
    [Fact]
    public void VideoFramesGoThroughTheRelayBothWays()
    {
        GameServer server = Open("ann0001");
        Stage.LogIn("ann0001@b.c");
        // Frames from the app are addressed to this rival's id.
        GM.NM.OnlineNet.Rival = new PlayerEntity("bob0001", "Bob", "/images/bob.png");
        // Room 5 here must match the room id in Bob's login below.
        GM.NM.OnlineNet.NewPlayRoom("127.0.0.1", server.VideoPort, 5, true);
        // Port 0 gives Bob a free loopback port.
        using (UdpClient bob = new UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0)))
        {
            try
            {
                System.Net.IPEndPoint relay = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, server.VideoPort);
                byte[] login = System.Text.Encoding.UTF8.GetBytes("{\"action\":\"login\",\"dranetecId\":\"bob0001\",\"ip\":\"127.0.0.1\",\"port\":1,\"roomId\":5}\n");
                bob.Send(login, login.Length, relay);
                // Bob must be logged in at the relay before the app's video connection starts.
                Assert.StartsWith("{\"action\":\"login.back\"", System.Text.Encoding.UTF8.GetString(bob.ReceiveAsync().Result.Buffer));
                GM.NM.OnlineVideoNet.Init();
                Assert.True(Stage.RunUntil(() => GM.NM.OnlineVideoNet.Logined));

                // Bob's frame in one chunk: [id length][Ann's id][chunk 1][of 1][frame 1][bytes][\n].
                byte[] id = System.Text.Encoding.UTF8.GetBytes("ann0001");
                // The bytes after the id are chunk 1, of 1, the four-byte frame number 1, the
                // payload 7 8 9, and 10, the newline that ends the chunk.
                byte[] chunk = new[] { (byte)id.Length }.Concat(id).Concat(new byte[] { 1, 1, 1, 0, 0, 0, 7, 8, 9, 10 }).ToArray();
                bob.Send(chunk, chunk.Length, relay);
                byte[] rebuilt = null;
                Assert.True(Stage.RunUntil(() => (rebuilt = GM.NM.OnlineVideoNet.getBytes()) != null));
                // The terminating newline is not part of the rebuilt frame.
                Assert.Equal(new byte[] { 7, 8, 9 }, rebuilt);

                // Ann's frame of 2500 bytes: three chunks of 1024 at most, each for Bob.
                byte[] frame = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
                GM.NM.OnlineVideoNet.SendDataAuto(frame);
                List<byte> received = new List<byte>();
                for (int n = 1; n <= 3; n++)
                {
                    byte[] part = bob.ReceiveAsync().Result.Buffer;
                    // Each chunk starts with the rival's id, prefixed by its length byte.
                    Assert.Equal("bob0001", System.Text.Encoding.UTF8.GetString(part, 1, part[0]));
                    // Chunk n of 3, in order.
                    Assert.Equal(new byte[] { (byte)n, 3 }, part.Skip(part[0] + 1).Take(2));
                    // Skips the length byte, the id, the two counts and the four-byte frame number
                    // (`part[0] + 7`), and drops the trailing newline (hence `- 8`).
                    received.AddRange(part.Skip(part[0] + 7).Take(part.Length - part[0] - 8));
                }
                // Concatenating the payloads in arrival order must give back all 2500 bytes.
                Assert.Equal(frame, received);
            }
            finally
            {
                GM.NM.OnlineVideoNet.Dispose();
            }
        }
    }

    // The socket's frames both ways: the app's own frame as the server reads it, and the server's frame as the
    // app's socket reads it (a 4-byte length counting itself, then the flag, the body's length and the body).
    [Fact]
    public void FramesReadTheSameOnBothSides()
    {
        InstructData sent = new InstructData { action = "game.data", token = "7", message = "{\"key\":\"3.4@\",\"round\":2}" };
        // `genKey` fills in the `md5` that the server side must read back unchanged.
        sent.genKey();
        ProtocolData outgoing = new ProtocolData();
        outgoing.addInstructs(sent);
        byte[] frame = outgoing.convert();
        // The app's frame starts with a length equal to the frame's size minus its 4-byte header.
        Assert.Equal(frame.Length - 4, ByteUtil.convertInt(frame, 0));
        // The server's reader must find exactly one message in it.
        SocketMessage read = SocketFraming.Read(new MemoryStream(frame)).Single();
        Assert.Equal(("game.data", "7", sent.message, sent.md5), (read.Action, read.Token, read.Text, read.Md5));

        byte[] back = SocketFraming.Encode(new[] { new SocketMessage { Action = "heart.back", Text = "{\"level\":1}" }, new SocketMessage { Action = "notify", Text = "{\"code\":\"other_login\"}" } });
        // The server's frame length counts its own 4 bytes, so subtracting 4 gives the body's
        // size.
        int length = ByteUtil.convertInt(back, 0) - 4;
        Assert.Equal(back.Length - 4, length);
        // Skips the header and parses only the body, as the app's socket does.
        ProtocolData incoming = ProtocolData.convert(back.Skip(4).Take(length).ToArray());
        Assert.Equal(new[] { "heart.back", "notify" }, incoming.instructs.Select(i => i.action));
        Assert.Equal("{\"code\":\"other_login\"}", incoming.instructs[1].message);
        // The checksum is the hash of the message with `ByteUtil.KEY` appended, the same scheme
        // the rival uses to answer the sync challenge.
        Assert.Equal(MoMoUtils.GetFromString(incoming.instructs[0].message + ByteUtil.KEY), incoming.instructs[0].md5);
    }

    // The other player: a client of the game socket written from its protocol, with the app's own frame classes.
    sealed class Rival : IDisposable
    {
        readonly TcpClient mTcp = new TcpClient();
        /// <summary>
        /// Filled by the reader thread and drained by the test thread. `BlockingCollection` makes
        /// the handover thread-safe.
        /// </summary>
        readonly BlockingCollection<(string Action, JsonData Data)> mInbox = new BlockingCollection<(string, JsonData)>();
        /// <summary>
        /// Only the test thread touches this list. It keeps messages not yet matched, so expecting
        /// one action doesn't lose others that came first.
        /// </summary>
        readonly List<(string Action, JsonData Data)> mKept = new List<(string, JsonData)>();

        // Enters online mode as the player does (gateway/servers gives the socket's address and the pass),
        // answers the socket's challenge and logs in.
        public static Rival LogIn(GameServer server, string id)
        {
            // The account must already exist, as made by `Open`.
            Account a = server.Store.AccountByEmail(id + "@b.c");
            Dictionary<string, string> form = new Dictionary<string, string> { ["userNo"] = a.UserNo, ["dranetecId"] = id, ["version"] = "430" };
            // Blocks on the HTTP reply. The gateway's data gives both the socket's port and the
            // auth code used at login.
            string reply = new HttpClient().PostAsync(server.Url + "/board/inter/gateway/servers", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
            JsonData gateway = JsonMapper.ToObject(reply)["data"];
            Rival r = new Rival();
            r.mTcp.Connect("127.0.0.1", (int)gateway["servers"][0]["port"]);
            // A background thread doesn't keep the process alive if the socket never closes.
            new Thread(r.Read) { IsBackground = true }.Start();
            // The challenge is answered by hashing the received sign with `ByteUtil.KEY` appended.
            r.Send("sync", "sign", MoMoUtils.GetFromString((string)r.Expect("sync")["sign"] + ByteUtil.KEY));
            r.Expect("connect.success");
            r.Send("login", "scene", "Online", "authCode", (string)gateway["authCode"]);
            r.Expect("login.back");
            return r;
        }

        /// <summary>
        /// Fields alternate names and values. Ints become JSON numbers and anything else is cast to
        /// string, so `("gameCode", 101, "subGameCode", "")` sends
        /// `{"gameCode":101,"subGameCode":""}`.
        /// </summary>
        public void Send(string action, params object[] fields)
        {
            JsonData data = new JsonData();
            data.SetJsonType(JsonType.Object);
            for (int i = 0; i < fields.Length; i += 2)
            {
                data[(string)fields[i]] = fields[i + 1] is int n ? new JsonData(n) : new JsonData((string)fields[i + 1]);
            }
            InstructData instruct = new InstructData { action = action, message = data.ToJson() };
            instruct.genKey();
            ProtocolData frame = new ProtocolData();
            frame.addInstructs(instruct);
            byte[] bytes = frame.convert();
            // Each call writes one frame holding a single instruction.
            mTcp.GetStream().Write(bytes, 0, bytes.Length);
        }

        // The first message of that action (and match) that came or comes, while the app runs.
        public JsonData Expect(string action, Func<JsonData, bool> match = null, double seconds = 10)
        {
            // Set inside `take`, so the last successful check's message is returned.
            JsonData found = null;
            Func<bool> take = () =>
            {
                // Moves everything received so far into the kept list before searching it.
                while (mInbox.TryTake(out (string Action, JsonData Data) m))
                {
                    mKept.Add(m);
                }
                // Takes the earliest message matching both the action and the optional predicate.
                int at = mKept.FindIndex(m => m.Action == action && (match == null || match(m.Data)));
                if (at >= 0)
                {
                    found = mKept[at].Data;
                    // Removing it makes the next `Expect` for the same action wait for a later
                    // message.
                    mKept.RemoveAt(at);
                }
                return found != null;
            };
            // `take` runs within `Stage.RunUntil`, so the app keeps running for up to the given
            // seconds. On timeout the assertion names the missing action.
            Assert.True(Stage.RunUntil(take, seconds), "no " + action);
            return found;
        }

        // Reads frames as the app's socket does: the length, then ProtocolData.
        void Read()
        {
            try
            {
                Stream s = mTcp.GetStream();
                while (true)
                {
                    // The header's length counts itself, so the body is that length minus 4.
                    byte[] header = ReadBytes(s, 4);
                    foreach (InstructData i in ProtocolData.convert(ReadBytes(s, ByteUtil.convertInt(header, 0) - 4)).instructs)
                    {
                        // Every instruction in the frame is queued in order with its message
                        // parsed as JSON.
                        mInbox.Add((i.action, JsonMapper.ToObject(i.message)));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// `Stream.Read` may return fewer bytes than asked, so it loops until n bytes are in. A
        /// zero read means the peer closed, and the `IOException` ends the reader loop through its
        /// filter.
        /// </summary>
        static byte[] ReadBytes(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = s.Read(b, got, n - got);
                got += r > 0 ? r : throw new IOException("closed");
            }
            return b;
        }

        public void Dispose()
        {
            // Closing the client makes the reader thread's pending read throw, which ends it
            // quietly.
            mTcp.Close();
        }
    }
}
