// Stand-in for the servers the app talks to, all on 127.0.0.1: the game's HTTP API (NetManager.API_URL, the
// /board/inter/ paths) and its file host (NetManager.API_FILE_URL). It answers from what it was sent and what it
// stored in memory, with the plain data a server would hold in Data/server-data.json; beside it a Hue bridge
// (HueBridgeStandIn, SSDP on 127.0.0.1:1900), the online game socket and the video relay. Lines typed on its console
// are commands for the stand-ins, as an operator of the server would type them (e.g. "hue link", "drop <email>").
// Coins, goods, paid games and online membership come from purchases, which stay unpaid: the console refuses every
// "give" line, and only a test's own call on the stand-in gives those.
using System;

namespace ServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "http://127.0.0.1:8480";
            using (GameServer server = GameServer.Start(url))
            using (HueBridgeStandIn hue = HueBridgeStandIn.Start(1900))
            {
                server.Hue = hue;
                Console.WriteLine("[server] game server on " + server.Url + " (type 'quit' to stop)");
                Console.WriteLine("[hue] Hue bridge on " + hue.Address + ", SSDP on " + hue.SsdpEndPoint + " ('hue link' presses its link button)");
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    bool bought = words.Length > 0 && words[0] == "give";
                    Console.WriteLine("[server] " + (bought ? "coins, goods, games and membership are bought: the stores answer unpaid" : server.Command(line.Trim())));
                }
            }
        }
    }
}
