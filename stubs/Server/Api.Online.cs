// Online play's paths and its two servers. gateway/servers names the game socket server (started here, beside the
// HTTP server; its port from DARTS_SOCKET_PORT, any free one by default) and tells the player's membership: "unpaid"
// until the user pays days with coins (online/pay) or a test's own call gives it; only a member gets the pass the socket
// login needs. online/qualified records the application (an operator decides it). online/getrecord counts the
// head-to-head matches. The video relay (UDP, DARTS_VIDEO_PORT) is named by each room. Console: "drop <email or
// id>" (the network loses the player's connection), "online" (who is on, which rooms).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // What a day of online play costs.
        public const int CoinsPerOnlineDay = 10;

        partial void AddOnline()
        {
            StartSocketServer(PortSetting("DARTS_SOCKET_PORT"));
            StartVideoRelay(PortSetting("DARTS_VIDEO_PORT"));
            mApp.Lifetime.ApplicationStopping.Register(() =>
            {
                StopSocketServer();
                mVideoSocket.Close();
            });

            Api("gateway/servers", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                Player p = Store.Player(call.Str("dranetecId"));
                JsonNode v = Data["version"];
                int version = call.Int("version");
                string pass = Guid.NewGuid().ToString("N");
                if (a.OnlineState == "pay" && p.Owner == a)
                {
                    Store.OnlinePasses[pass] = p;
                }
                return new JsonObject
                {
                    ["verStatus"] = version < int.Parse((string)v["forced"]) ? "upgrade_must" : version < int.Parse((string)v["current"]) ? "upgrade" : "normal",
                    ["authCode"] = pass,
                    ["playerStatus"] = a.OnlineState,
                    ["tokenid"] = p.PlayerId,
                    ["currentNode"] = "local",
                    ["servers"] = new JsonArray(new JsonObject
                    {
                        ["ip"] = "127.0.0.1", ["port"] = SocketPort, ["tag"] = "local", ["name"] = "127.0.0.1", ["group"] = "ASIA", ["status"] = 1,
                    }),
                };
            });
            // type 2: a member already (the app reloads online mode); 1: the application is recorded.
            Api("online/qualified", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                a.OnlineApplied = true;
                return new JsonObject { ["type"] = a.OnlineState == "pay" ? 2 : 1 };
            });
            // type 1: paid, the days are added; 2: not enough coins.
            Api("online/pay", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                int days = call.Int("day");
                if (days < 1 || a.Coins < days * CoinsPerOnlineDay)
                {
                    return new JsonObject { ["type"] = 2 };
                }
                a.Coins -= days * CoinsPerOnlineDay;
                DateTime from = a.OnlineState == "pay" && a.OnlineUntil != null ? a.OnlineUntil.Value : DateTime.Now;
                a.OnlineUntil = a.OnlineState == "pay" && a.OnlineUntil == null ? null : from.AddDays(days);
                a.OnlineStatus = "pay";
                return new JsonObject { ["type"] = 1 };
            });
            // Per game code asked for: wins, losses and the last ten matches against the rival.
            Api("online/getrecord", call =>
            {
                string self = call.Str("dranetecId");
                string rival = call.Str("rivalDranetecId");
                JsonObject record = new JsonObject();
                foreach (string code in call.Str("gameCodes").Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    var matches = Store.MatchesBetween(self, rival, int.Parse(code));
                    record[code] = new JsonObject
                    {
                        ["win"] = matches.Count(m => m.Winner == self),
                        ["lost"] = matches.Count(m => m.Winner == rival),
                        ["record"] = new JsonArray(matches.Take(10).Select(m => (JsonNode)new JsonObject
                        {
                            ["time"] = m.Time.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"),
                            ["selfScore"] = m.Scores[Array.IndexOf(m.Players, self)],
                            ["rivalScore"] = m.Scores[Array.IndexOf(m.Players, rival)],
                            ["isWin"] = m.Winner == self ? 1 : 0,
                        }).ToArray()),
                    };
                }
                return record;
            });

            // Membership as a test's own call gives it (the console refuses it).
            Command("give membership", words =>
            {
                Account a = Store.AccountByEmail(words[2]) ?? Store.AccountByLogin(words[2]) ?? throw new Refusal("no account " + words[2]);
                a.OnlineStatus = "pay";
                a.OnlineUntil = null;
                return a.Email + " is an online member";
            });
            Command("drop", words => Drop(words[1]));
            Command("online", words => "socket 127.0.0.1:" + SocketPort + ", video relay udp 127.0.0.1:" + VideoPort + " | players: " + string.Join("; ", mConnections.Where(c => c.Player != null).Select(c => c.Player.DranetecId + (c.Dropped ? " (lost)" : "") + " game " + c.GameCode))
                + " | rooms: " + string.Join("; ", mRooms.Select(r => r.Id + " " + string.Join(" vs ", r.Players.Select(p => p.DranetecId)) + (r.Over ? " (over)" : ""))));
        }

        static int PortSetting(string name)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out int port) ? port : 0;
        }
    }
}
