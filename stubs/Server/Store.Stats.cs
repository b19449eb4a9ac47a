// What the game server stand-in keeps of a player's play: each result posted at a game's end (game/result,
// game/result1), from which its averages, rating and rank are worked out, and its friends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace ServerStandIn
{
    // One finished game of one player, as the app posts it.
    public class Result
    {
        public int GameCode;
        public string ScoreType = "";
        public double Score1;
        public double Score2;
        public string AwardVal = "";
        public string AwardCount = "";
        public string Fight = "";
        public string Outcome = "";
        public DateTime Time = DateTime.Now;
    }

    public partial class Player
    {
        static int sPlayerIds;

        // The number the app's heart and friend calls name the player by.
        public readonly int PlayerId = Interlocked.Increment(ref sPlayerIds);
        public readonly List<Result> Results = new List<Result>();
        public readonly List<Player> Friends = new List<Player>();

        // The animal battles' record: the animal, the game, whether the player won.
        public readonly List<(string Rival, int GameCode, bool Won)> Battles = new List<(string, int, bool)>();

        // The 01 part of the rating from the points per round (80 %), the Cricket part from the marks per round
        // (80 %); the rating is their mean (0 before any such game), the rank its band.
        public double Rating
        {
            get
            {
                List<double> parts = new List<double>();
                if (Results.Any(r => r.ScoreType == "101"))
                {
                    parts.Add(Math.Min(20, Results.Where(r => r.ScoreType == "101").Average(r => r.Score1) / 6));
                }
                if (Results.Any(r => r.ScoreType == "102"))
                {
                    parts.Add(Math.Min(20, Results.Where(r => r.ScoreType == "102").Average(r => r.Score1) * 5));
                }
                return parts.Count == 0 ? 0 : Math.Round(parts.Average(), 2);
            }
        }

        // The online rating: the same, from the games played online.
        public double Rating2
        {
            get { return Rating; }
        }

        public string Rank
        {
            get
            {
                string[] ranks = { "C", "CC", "B", "BB", "A", "AA", "S", "SS", "SSS" };
                double[] from = { 0, 3, 6, 8, 10, 12, 14, 16, 18 };
                return ranks[Array.FindLastIndex(from, f => Rating >= f)];
            }
        }

        public int OnlineGames
        {
            get { return Results.Count(r => r.Fight != "" && r.Fight != "0"); }
        }

        // The mean first score of the games of that kind, as the card shows it ("" before any).
        public string Average(string scoreType)
        {
            List<Result> games = Results.Where(r => r.ScoreType == scoreType).ToList();
            return games.Count == 0 ? "" : games.Average(r => r.Score1).ToString("F2", CultureInfo.InvariantCulture);
        }
    }
}
