// Stand-in for the online game server: the TCP server the app's socket (src/Cyrafen/Net) talks to, on 127.0.0.1.
// A connection is challenged (sync: the client answers md5(sign + key)), then given a token (connect.success) and
// logs in with the pass gateway/servers gave its player. Logged-in players choose a game (select.game), list each
// other (player.list), invite and answer (search.invite, search.reply: a room for both, with the video relay's
// address); in a room each side's throws (game.data) and messages (transform.send) go to the rival, and the room keeps
// the throws for a player who comes back (room.data). A finished room offers a rematch (refight.quest, room.invite,
// room.reply) or leaving (leave.quest, room.dismiss). A player whose connection is lost keeps the room for
// OfflineTimeout; logging in again from elsewhere sends the older connection "other_login".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace ServerStandIn
{
    public partial class GameServer
    {
        TcpListener mSocketListener;
        Timer mRoomTimer;
        readonly List<Connection> mConnections = new List<Connection>();
        readonly List<Room> mRooms = new List<Room>();
        int mNextRoom = 1;
        int mNextToken = 1;

        public int SocketPort { get; private set; }

        // How long a room waits for a player whose connection was lost.
        public TimeSpan OfflineTimeout = TimeSpan.FromSeconds(90);

        class Connection
        {
            public TcpClient Client;
            public string Token;
            public string Sign;
            public bool Synced;
            public Player Player;
            public string AuthCode;
            public int GameCode = 100;
            public string SubGame = "";
            public int Level = 1;
            // The network lost it (the console's "drop"): nothing more goes either way.
            public bool Dropped;
            // The player it invited and the game, while the answer is awaited.
            public Connection Inviting;
            public int InviteCode;
        }

        // A player's throws in a room: the keys of each round (null where none came), and the last message.
        class Throws
        {
            public readonly List<string[]> Keys = new List<string[]>();
            public string Key = "";
            public int Round;
            public int ThrowCount;
        }

        class Room
        {
            public int Id;
            public int GameCode;
            public Player[] Players;
            public readonly Dictionary<Player, Throws> Throws = new Dictionary<Player, Throws>();
            public readonly Dictionary<Player, DateTime> LostAt = new Dictionary<Player, DateTime>();
            public bool Over;
            public OnlineMatch Match;
            // After the match: who asked for a rematch, who left.
            public Player Rematch;
            public readonly HashSet<Player> Left = new HashSet<Player>();

            public Player Rival(Player p)
            {
                return Players[0] == p ? Players[1] : Players[0];
            }
        }

        void StartSocketServer(int port)
        {
            mSocketListener = new TcpListener(IPAddress.Loopback, port);
            mSocketListener.Start();
            SocketPort = ((IPEndPoint)mSocketListener.LocalEndpoint).Port;
            new Thread(AcceptConnections) { IsBackground = true, Name = "socket accept" }.Start();
            mRoomTimer = new Timer(_ => { lock (Store) { CloseAbandonedRooms(); } }, null, 1000, 1000);
        }

        void StopSocketServer()
        {
            mRoomTimer?.Dispose();
            mSocketListener?.Stop();
            lock (Store)
            {
                foreach (Connection c in mConnections.ToList())
                {
                    c.Client.Close();
                }
            }
        }

        void AcceptConnections()
        {
            try
            {
                while (true)
                {
                    TcpClient client = mSocketListener.AcceptTcpClient();
                    Connection c = new Connection { Client = client, Sign = Guid.NewGuid().ToString("N") };
                    lock (Store)
                    {
                        mConnections.Add(c);
                        c.Token = (mNextToken++).ToString();
                        Send(c, "sync", new JsonObject { ["sign"] = c.Sign });
                    }
                    new Thread(() => ReadConnection(c)) { IsBackground = true, Name = "socket " + c.Token }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        void ReadConnection(Connection c)
        {
            try
            {
                List<SocketMessage> frame;
                while ((frame = SocketFraming.Read(c.Client.GetStream())) != null)
                {
                    lock (Store)
                    {
                        foreach (SocketMessage m in frame.Where(m => !c.Dropped))
                        {
                            JsonObject data = m.Text.Length > 0 ? JsonNode.Parse(m.Text).AsObject() : new JsonObject();
                            Receive(c, m.Action, data);
                        }
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException || e is System.IO.InvalidDataException)
            {
            }
            lock (Store)
            {
                Lost(c);
                mConnections.Remove(c);
                c.Client.Close();
            }
        }

        // The connection is gone (closed, dropped or logged out): its room is told and waits for it.
        void Lost(Connection c)
        {
            Player p = c.Player;
            c.Player = null;
            c.Inviting = null;
            if (p == null || Online(p) != null)
            {
                return;
            }
            Log?.Invoke("[socket] " + p.DranetecId + " is offline");
            Room room = RoomOf(p);
            if (room == null)
            {
                return;
            }
            if (room.Over)
            {
                Dismiss(room, p);
                return;
            }
            room.LostAt[p] = DateTime.Now;
            Push(room.Rival(p), "room.net.change.push", new JsonObject { ["status"] = 2 });
        }

        void CloseAbandonedRooms()
        {
            foreach (Room room in mRooms.ToList())
            {
                foreach (KeyValuePair<Player, DateTime> lost in room.LostAt.ToList())
                {
                    if (DateTime.Now - lost.Value > OfflineTimeout)
                    {
                        mRooms.Remove(room);
                        Push(room.Rival(lost.Key), "room.offline.timeout.push", new JsonObject { ["roomId"] = room.Id });
                        Log?.Invoke("[socket] room " + room.Id + " closed: " + lost.Key.DranetecId + " did not come back");
                        break;
                    }
                }
            }
        }

        // The player's live connection, if any.
        Connection Online(Player p)
        {
            return mConnections.FirstOrDefault(c => c.Player == p && !c.Dropped);
        }

        Room RoomOf(Player p)
        {
            return mRooms.FirstOrDefault(r => r.Players.Contains(p));
        }

        void Push(Player p, string action, JsonObject data)
        {
            Connection c = Online(p);
            if (c != null)
            {
                Send(c, action, data);
            }
        }

        void Send(Connection c, string action, JsonObject data)
        {
            if (c.Dropped)
            {
                return;
            }
            byte[] frame = SocketFraming.Encode(new[] { new SocketMessage { Action = action, Token = c.Token, Text = data.ToJsonString() } });
            try
            {
                c.Client.GetStream().Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        void Receive(Connection c, string action, JsonObject data)
        {
            if (action != "heart")
            {
                Log?.Invoke("[socket] " + (c.Player?.DranetecId ?? "#" + c.Token) + ": " + action + " " + data.ToJsonString());
            }
            if (action == "sync")
            {
                c.Synced = (string)data["sign"] == SocketFraming.Md5(c.Sign + SocketFraming.SignKey);
                if (c.Synced)
                {
                    Send(c, "connect.success", new JsonObject { ["token"] = c.Token });
                }
                else
                {
                    c.Client.Close();
                }
                return;
            }
            if (!c.Synced)
            {
                return;
            }
            if (action == "login")
            {
                Login(c, (string)data["authCode"] ?? "");
                return;
            }
            Player p = c.Player;
            if (p == null)
            {
                return;
            }
            Room room = RoomOf(p);
            switch (action)
            {
                case "heart":
                    long t = (long?)data["t"] ?? 0;
                    c.Level = t < 100 ? 1 : t < 200 ? 2 : t < 400 ? 3 : t < 800 ? 4 : 5;
                    Send(c, "heart.back", new JsonObject { ["level"] = c.Level });
                    break;
                case "logout":
                    Lost(c);
                    break;
                case "select.game":
                    c.GameCode = Int(data, "gameCode");
                    c.SubGame = (string)data["subGameCode"] ?? "";
                    Send(c, "select.game.back", new JsonObject { ["roomno"] = room?.Id ?? 0 });
                    break;
                case "player.list":
                    Send(c, "player.list.back", new JsonObject { ["data"] = PlayerList(c, Int(data, "type"), Math.Max(1, Int(data, "page"))) });
                    break;
                case "open.camera":
                    p.OnlineCamera = Int(data, "status") == 1;
                    break;
                case "open.handicap":
                    p.OnlineHandicap[Int(data, "gameCode")] = Int(data, "status") == 1;
                    break;
                case "search.invite":
                    Invite(c, (string)data["inviteDranetecId"], Int(data, "gameCode"), (string)data["msg"] ?? "");
                    break;
                case "search.reply":
                    Reply(c, (string)data["replyDranetecId"], Int(data, "type"), (string)data["msg"] ?? "");
                    break;
                case "game.win.num":
                    List<OnlineMatch> matches = Store.MatchesBetween(p.DranetecId, (string)data["rivalPlayerId"], Int(data, "gameCode"));
                    Send(c, "game.win.num.back", new JsonObject { ["data"] = new JsonObject
                    {
                        ["selfWinNum"] = matches.Count(m => m.Winner == p.DranetecId),
                        ["rivalWinNum"] = matches.Count(m => m.Winner == (string)data["rivalPlayerId"]),
                    } });
                    break;
                case "game.data":
                    if (room != null)
                    {
                        Throw(room, p, Int(data, "round"), Int(data, "throwCount"), (string)data["key"] ?? "");
                        Send(c, "game.data.back", new JsonObject { ["ret"] = 1 });
                        Push(room.Rival(p), "game.data.push", new JsonObject
                        {
                            ["ret"] = 1, ["dranetecId"] = p.DranetecId, ["round"] = Int(data, "round"),
                            ["throwCount"] = Int(data, "throwCount"), ["key"] = (string)data["key"],
                        });
                    }
                    break;
                case "transform.send":
                    Player to = Store.PlayerById((string)data["rivalDranetecId"] ?? "");
                    if (to != null)
                    {
                        Push(to, "transform.receive", new JsonObject { ["tranData"] = (string)data["tranData"] });
                    }
                    break;
                case "room.data":
                    Send(c, "room.data.back", RoomData(room, p));
                    break;
                case "game.finished":
                    if (room != null)
                    {
                        Finished(room, p, (string)data["winDranetecId"] ?? "", (string)data["selfScore"] ?? "0");
                    }
                    break;
                case "refight.quest":
                case "leave.quest":
                    AfterMatch(c, room, action);
                    break;
                case "room.invite":
                    RoomInvite(c, room, Int(data, "gameCode"), (string)data["msg"] ?? "");
                    break;
                case "room.reply":
                    RoomReply(c, room, Int(data, "type"), (string)data["msg"] ?? "");
                    break;
                case "room.dismiss":
                    if (room != null)
                    {
                        Dismiss(room, p);
                    }
                    break;
            }
        }

        static int Int(JsonObject data, string name)
        {
            JsonNode v = data[name];
            return v == null ? 0 : v.GetValueKind() == System.Text.Json.JsonValueKind.Number ? (int)v : int.TryParse((string)v, out int n) ? n : 0;
        }

        // The pass names the player; a second login of the player closes the older connection: quietly when it
        // is the same entry coming back (the same pass), with "other_login" when it is another device.
        void Login(Connection c, string authCode)
        {
            if (!Store.OnlinePasses.TryGetValue(authCode, out Player p))
            {
                c.Client.Close();
                return;
            }
            foreach (Connection old in mConnections.Where(o => o != c && o.Player == p).ToList())
            {
                old.Player = null;
                if (old.AuthCode == authCode)
                {
                    old.Client.Close();
                }
                else
                {
                    Send(old, "notify", new JsonObject { ["code"] = "other_login", ["msg"] = "logged in elsewhere" });
                }
            }
            c.Player = p;
            c.AuthCode = authCode;
            Room room = RoomOf(p);
            c.GameCode = room?.GameCode ?? c.GameCode;
            if (room != null && room.LostAt.Remove(p))
            {
                Push(room.Rival(p), "room.net.change.push", new JsonObject { ["status"] = 1 });
            }
            Send(c, "login.back", new JsonObject
            {
                ["roomno"] = room?.Id ?? 0,
                ["data"] = new JsonObject
                {
                    ["activityData"] = new JsonObject { ["activity"] = 0 },
                    ["openCanera"] = p.OnlineCamera ? 1 : 0,
                    ["commont"] = Motto(p),
                    ["rank"] = p.Rank,
                    ["rating"] = p.Rating,
                    ["rating2"] = p.Rating2,
                    ["goodCount"] = 0,
                    ["totalOlgame"] = p.OnlineGames,
                    ["gameSetting"] = new JsonArray(p.OnlineHandicap.Select(h => (JsonNode)new JsonObject { ["gameCode"] = h.Key, ["autoHandicap"] = h.Value ? 1 : 0 }).ToArray()),
                },
            });
        }

        // The player's motto, as the account's paths keep it (none where they keep none).
        string Motto(Player p)
        {
            if (!mApi.TryGetValue("player/getcommont", out Func<Call, JsonNode> get))
            {
                return "";
            }
            Call call = new Call { Path = "player/getcommont" };
            call.Fields["dranetecId"] = p.DranetecId;
            return (string)get(call)?["commont"] ?? "";
        }

        // A player as the hall and an invite show it: its card, its state on this server and its settings.
        JsonObject OnlinePlayer(Connection c, int status)
        {
            JsonObject json = PlayerJson(c.Player);
            json["status"] = status;
            json["netLevel"] = c.Level;
            json["openCamera"] = c.Player.OnlineCamera ? 1 : 0;
            json["autoHandicap"] = c.Player.OnlineHandicap.TryGetValue(c.GameCode, out bool on) && on ? 1 : 0;
            json["subGameCode"] = c.SubGame;
            json["comment"] = Motto(c.Player);
            return json;
        }

        // The players in the same game's hall, eight a page: of the player's country (type 1), its friends (3,
        // the club: idle ones are 8) or all (4). Status 1 idle, 2 in a match, 3 after a match, 4 awaiting an answer.
        JsonArray PlayerList(Connection self, int type, int page)
        {
            List<JsonNode> list = new List<JsonNode>();
            foreach (Connection c in mConnections.Where(o => o != self && o.Player != null && !o.Dropped && o.GameCode == self.GameCode))
            {
                if (type == 1 && c.Player.Owner.CountryCode != self.Player.Owner.CountryCode || type == 3 && !self.Player.Friends.Contains(c.Player))
                {
                    continue;
                }
                Room room = RoomOf(c.Player);
                bool waiting = c.Inviting != null || mConnections.Any(o => o.Inviting == c);
                int status = room != null ? (room.Over ? 3 : 2) : waiting ? 4 : type == 3 ? 8 : 1;
                list.Add(OnlinePlayer(c, status));
            }
            return new JsonArray(list.Skip((page - 1) * 8).Take(8).ToArray());
        }

        // search.invite.back type: 1 sent, 2 not online, 3 in a match, 4 awaiting another answer, 5 in another game.
        void Invite(Connection c, string id, int gameCode, string msg)
        {
            Player invitee = Store.PlayerById(id ?? "");
            Connection to = invitee == null ? null : Online(invitee);
            int type = to == null ? 2 : RoomOf(invitee) != null ? 3
                : to.Inviting != null || mConnections.Any(o => o.Inviting == to) ? 4 : to.GameCode != gameCode ? 5 : 1;
            Send(c, "search.invite.back", new JsonObject { ["type"] = type });
            if (type == 1)
            {
                c.Inviting = to;
                c.InviteCode = gameCode;
                JsonObject push = OnlinePlayer(c, 4);
                push["gameCode"] = gameCode;
                push["msg"] = msg;
                Send(to, "search.invite.push", push);
            }
        }

        // The invitee's answer (type 1 yes, 2 no): a yes makes the room and gives both the video relay's address.
        void Reply(Connection c, string inviterId, int type, string msg)
        {
            Connection inviter = mConnections.FirstOrDefault(o => o.Player != null && o.Player.DranetecId == inviterId && o.Inviting == c && !o.Dropped);
            if (inviter == null)
            {
                Send(c, "search.reply.back", new JsonObject { ["type"] = 3 });
                return;
            }
            inviter.Inviting = null;
            if (type != 1)
            {
                Send(c, "search.reply.back", new JsonObject { ["type"] = 2 });
                Send(inviter, "search.reply.push", new JsonObject { ["data"] = new JsonObject { ["type"] = 2, ["msg"] = msg } });
                return;
            }
            Room room = NewRoom(inviter.InviteCode, inviter.Player, c.Player);
            JsonObject back = new JsonObject { ["type"] = 1, ["videoIp"] = "127.0.0.1", ["videoPort"] = VideoPort, ["roomId"] = room.Id };
            Send(c, "search.reply.back", back);
            JsonObject push = (JsonObject)back.DeepClone();
            push["msg"] = msg;
            Send(inviter, "search.reply.push", new JsonObject { ["data"] = push });
        }

        Room NewRoom(int gameCode, Player a, Player b)
        {
            mRooms.RemoveAll(r => r.Players.Contains(a) || r.Players.Contains(b));
            Room room = new Room { Id = mNextRoom++, GameCode = gameCode, Players = new[] { a, b } };
            mRooms.Add(room);
            Log?.Invoke("[socket] room " + room.Id + ": " + a.DranetecId + " and " + b.DranetecId + ", game " + gameCode);
            return room;
        }

        // A throw kept for the room (the turn's end, BTN@, only as the last message).
        static void Throw(Room room, Player p, int round, int throwCount, string key)
        {
            if (!room.Throws.TryGetValue(p, out Throws t))
            {
                room.Throws[p] = t = new Throws();
            }
            while (t.Keys.Count < round)
            {
                t.Keys.Add(new string[3]);
            }
            if (key != "BTN@" && round >= 1 && throwCount >= 1 && throwCount <= 3)
            {
                t.Keys[round - 1][throwCount - 1] = key;
            }
            t.Key = key;
            t.Round = round;
            t.ThrowCount = throwCount;
        }

        JsonObject RoomData(Room room, Player p)
        {
            if (room == null)
            {
                return new JsonObject { ["gameProcess"] = "over", ["rivalStatus"] = 2, ["offlineTime"] = 0, ["roundData"] = new JsonObject() };
            }
            Player rival = room.Rival(p);
            JsonObject rounds = new JsonObject();
            foreach (Player player in room.Players.Where(room.Throws.ContainsKey))
            {
                Throws t = room.Throws[player];
                rounds[player.DranetecId] = new JsonObject
                {
                    ["key"] = t.Key, ["round"] = t.Round, ["throwCount"] = t.ThrowCount,
                    ["keys"] = new JsonArray(t.Keys.Select(k => (JsonNode)new JsonArray(k.Select(x => (JsonNode)x).ToArray())).ToArray()),
                };
            }
            bool away = room.LostAt.TryGetValue(rival, out DateTime since) || Online(rival) == null;
            return new JsonObject
            {
                ["gameProcess"] = room.Over ? "over" : "gaming",
                ["rivalStatus"] = away ? 2 : 1,
                ["offlineTime"] = room.LostAt.ContainsKey(rival) ? (long)(DateTime.Now - since).TotalMilliseconds : 0,
                ["roundData"] = rounds,
            };
        }

        // Both sides report the end; the match is recorded once, with each side's own score.
        void Finished(Room room, Player p, string winner, string score)
        {
            room.Over = true;
            if (room.Match == null)
            {
                room.Match = new OnlineMatch { GameCode = room.GameCode, Players = room.Players.Select(x => x.DranetecId).ToArray(), Winner = winner };
                Store.OnlineMatches.Add(room.Match);
            }
            room.Match.Scores[Array.IndexOf(room.Players, p)] = score;
        }

        // After the match. refight.quest: 4 go ahead (invite), 2 the rival asked first, 1 the rival left, 3 the
        // rival is not online. leave.quest: 2 the rival asks for a rematch (the player confirms), else 0.
        void AfterMatch(Connection c, Room room, string action)
        {
            Player p = c.Player;
            Player rival = room?.Rival(p);
            int status;
            if (action == "leave.quest")
            {
                status = room != null && room.Rematch == rival ? 2 : 0;
                room?.Left.Add(p);
            }
            else
            {
                status = room == null || room.Left.Contains(rival) ? 1 : Online(rival) == null ? 3 : room.Rematch == rival ? 2 : 4;
                if (status == 4)
                {
                    room.Rematch = p;
                }
            }
            Send(c, action + ".back", new JsonObject { ["overStatus"] = status });
        }

        // room.invite.back type: 1 sent, 7 the rival left or is not online.
        void RoomInvite(Connection c, Room room, int gameCode, string msg)
        {
            Player rival = room?.Rival(c.Player);
            bool there = rival != null && Online(rival) != null && !room.Left.Contains(rival);
            Send(c, "room.invite.back", new JsonObject { ["type"] = there ? 1 : 7 });
            if (there)
            {
                c.InviteCode = gameCode;
                room.Rematch = c.Player;
                Push(rival, "room.invite.push", new JsonObject { ["gameCode"] = gameCode, ["msg"] = msg });
            }
        }

        // The answer to a rematch: a yes makes the next room for both (the video relay stays).
        void RoomReply(Connection c, Room room, int type, string msg)
        {
            Player rival = room?.Rival(c.Player);
            Connection inviter = rival == null ? null : Online(rival);
            if (inviter == null || room.Rematch != rival)
            {
                Send(c, "room.reply.back", new JsonObject { ["type"] = 3 });
                return;
            }
            if (type != 1)
            {
                room.Rematch = null;
                Send(c, "room.reply.back", new JsonObject { ["type"] = 2 });
                Push(rival, "room.reply.push", new JsonObject { ["type"] = 2, ["msg"] = msg });
                return;
            }
            Room next = NewRoom(inviter.InviteCode, rival, c.Player);
            Send(c, "room.reply.back", new JsonObject { ["type"] = 1, ["roomIndex"] = next.Id });
            Push(rival, "room.reply.push", new JsonObject { ["type"] = 1, ["roomIndex"] = next.Id, ["msg"] = msg });
        }

        // The player leaves the room, which closes; the rival is told.
        void Dismiss(Room room, Player p)
        {
            mRooms.Remove(room);
            Push(room.Rival(p), "room.dismiss.push", new JsonObject { ["roomId"] = room.Id });
        }

        // The console's "drop": the network loses the player's connection (nothing more goes either way).
        string Drop(string who)
        {
            Player p = Store.AccountByLogin(who)?.Master;
            Connection c = p == null ? null : Online(p);
            if (c == null)
            {
                throw new Refusal(who + " is not online");
            }
            c.Dropped = true;
            Lost(c);
            return p.DranetecId + "'s connection is lost";
        }
    }
}
