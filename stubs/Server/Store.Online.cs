// What the game server stand-in keeps of online play: the pass each entry to online mode is given (gateway/servers,
// named again by the socket login), the players' online settings (camera, auto handicap per game), the accounts'
// online membership (paid days; an operator's gift has no end) and the finished online matches, from which the
// head-to-head records are counted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerStandIn
{
    // A finished online match as both sides report it (game.finished).
    public class OnlineMatch
    {
        public int GameCode;
        public string[] Players;
        public string Winner;
        public string[] Scores = { "0", "0" };
        public DateTime Time = DateTime.Now;
    }

    public partial class Store
    {
        // authCode → the player who entered online mode with it.
        public readonly Dictionary<string, Player> OnlinePasses = new Dictionary<string, Player>();
        public readonly List<OnlineMatch> OnlineMatches = new List<OnlineMatch>();

        // The two players' matches of that game, the newest first.
        public List<OnlineMatch> MatchesBetween(string self, string rival, int gameCode)
        {
            return OnlineMatches.Where(m => m.GameCode == gameCode && m.Players.Contains(self) && m.Players.Contains(rival))
                .OrderByDescending(m => m.Time).ToList();
        }
    }

    public partial class Account
    {
        // The end of the paid online days; null with OnlineStatus "pay" means no end.
        public DateTime? OnlineUntil;
        public bool OnlineApplied;

        // "unpaid", "pay", or "expire" once the paid days are over.
        public string OnlineState
        {
            get { return OnlineStatus == "pay" && OnlineUntil < DateTime.Now ? "expire" : OnlineStatus; }
        }
    }

    public partial class Player
    {
        public bool OnlineCamera = true;
        public readonly Dictionary<int, bool> OnlineHandicap = new Dictionary<int, bool> { [101] = false, [102] = false };
    }
}
