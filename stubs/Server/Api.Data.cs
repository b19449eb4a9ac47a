// Play data: the results posted at each game's end (game/result, game/result1, the animal battles' record) and
// everything worked out from them: the rating, the stats chart, awards, scores, analysis, rankings, the
// family's averages and the in-game 80 % stats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        void AddData()
        {
            // A finished game; the answer is the player's new rating (the app drops the result from its queue by id).
            Api("game/result", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                p.Results.Add(new Result
                {
                    GameCode = call.Int("gameCode"), ScoreType = call.Str("scoreType"), Score1 = Number(call.Str("score1")), Score2 = Number(call.Str("score2")),
                    AwardVal = call.Str("awardVal"), AwardCount = call.Str("awardCount"), Fight = call.Str("fightDranetecId"), Outcome = call.Str("result"),
                });
                return Rated(p);
            });
            // A medley or animal battle game: who it was against and how it ended.
            Api("game/result1", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                p.Results.Add(new Result { GameCode = call.Int("gameCode"), Fight = call.Str("fightDranetecId"), Outcome = call.Str("result") });
                return Rated(p);
            });
            Api("game/score", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                p.Battles.Add((call.Str("rivalDranetecId"), call.Int("gameCode"), call.Int("isWin") == 1));
                return new JsonObject();
            });
            Api("game/getscore", call => new JsonArray(Store.Player(call.Str("dranetecId")).Battles.Where(b => b.Rival == call.Str("rivalDranetecId"))
                .GroupBy(b => b.GameCode).Select(g => (JsonNode)new JsonObject { ["gameCode"] = g.Key, ["sum"] = g.Count(), ["winCount"] = g.Count(b => b.Won) }).ToArray()));

            // The last 30 games of 01 and Cricket: [order, 80 % score, 100 % score].
            Api("playdata/stats/get", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                return new JsonObject { ["type101"] = Chart(p, "101"), ["type102"] = Chart(p, "102") };
            });
            // Awards of each of the 14 kinds today, this week, this month, last month and in all.
            Api("playdata/award/get", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                DateTime now = DateTime.Now;
                DateTime[] from = { now.Date, now.Date.AddDays(-(int)now.DayOfWeek), new DateTime(now.Year, now.Month, 1), new DateTime(now.Year, now.Month, 1).AddMonths(-1), DateTime.MinValue };
                DateTime[] until = { DateTime.MaxValue, DateTime.MaxValue, DateTime.MaxValue, new DateTime(now.Year, now.Month, 1), DateTime.MaxValue };
                return new JsonArray(Enumerable.Range(1, 14).Select(kind => (JsonNode)new JsonObject
                {
                    ["index"] = kind,
                    ["value"] = new JsonArray(Enumerable.Range(0, 5).Select(i => (JsonNode)p.Results.Where(r => r.Time >= from[i] && r.Time < until[i]).Sum(r => Awards(r, kind))).ToArray()),
                }).ToArray());
            });
            // Each analysed rate ("type;hits;chances" of a game) over the last 30 and the last 5 games, in percent.
            Api("playdata/analysis/get", call =>
            {
                List<int[][]> games = Store.Player(call.Str("dranetecId")).Results.Where(r => r.AwardCount != "").Select(r => r.AwardCount.Split(',')
                    .Select(a => a.Split(';').Select(n => int.TryParse(n, out int v) ? v : 0).ToArray()).Where(a => a.Length == 3).ToArray()).ToList();
                Func<int, int, double> rate = (type, last) =>
                {
                    int[][] rows = games.Skip(Math.Max(0, games.Count - last)).SelectMany(g => g).Where(a => a[0] == type).ToArray();
                    int chances = rows.Sum(a => a[2]);
                    return chances == 0 ? 0 : Math.Round(100.0 * rows.Sum(a => a[1]) / chances, 2);
                };
                return new JsonArray(games.SelectMany(g => g).Select(a => a[0]).Distinct().OrderBy(t => t)
                    .Select(t => (JsonNode)new JsonObject { ["awardType"] = t, ["near30val"] = rate(t, 30), ["near5val"] = rate(t, 5) }).ToArray());
            });
            // 01 and Cricket (now and before the last game), and the best and mean score of every other game.
            Api("playdata/stats/getscore", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                JsonObject titles = Data["scoreTitles"].AsObject();
                return new JsonObject
                {
                    ["score101"] = Score(p, "101"),
                    ["score102"] = Score(p, "102"),
                    ["scores"] = new JsonArray(titles.Where(t => p.Results.Any(r => r.ScoreType == t.Key)).Select((t, i) =>
                    {
                        List<Result> games = p.Results.Where(r => r.ScoreType == t.Key).ToList();
                        return (JsonNode)new JsonObject
                        {
                            ["scoreType"] = int.Parse(t.Key), ["order"] = i + 1, ["title"] = (string)t.Value, ["subTitle"] = games.Count + " games",
                            ["val1"] = games.Max(r => r.Score1).ToString("F2", CultureInfo.InvariantCulture), ["val2"] = games.Average(r => r.Score1).ToString("F2", CultureInfo.InvariantCulture),
                        };
                    }).ToArray()),
                };
            });
            // A ranking of a game's mean score or an award's count, in the country, among friends or everywhere.
            Api("playdata/rank/get", call =>
            {
                Player me = Store.Player(call.Str("dranetecId"));
                int award = call.Int("awardType");
                string scoreType = call.Str("scoreType");
                Func<Player, double> value = p => award > 0 ? p.Results.Sum(r => Awards(r, award)) : p.Results.Where(r => r.ScoreType == scoreType).Select(r => r.Score1).DefaultIfEmpty().Average();
                IEnumerable<Player> among = call.Int("categoryType") == 2 ? me.Friends.Append(me)
                    : Store.Accounts.SelectMany(a => a.Players).Where(p => call.Int("categoryType") != 1 || p.Owner.CountryCode == me.Owner.CountryCode);
                return Ranking(among.Where(p => award > 0 || p.Results.Any(r => r.ScoreType == scoreType)), me, value);
            });
            // The arrange practice's ranking of its score: each player's best (0 for one who has none of that type yet).
            Api("playdata/rank/getrank", call =>
            {
                string scoreType = call.Str("scoreType");
                return Ranking(Store.Accounts.SelectMany(a => a.Players).Where(p => p.Results.Any(r => r.ScoreType == scoreType)), Store.Player(call.Str("dranetecId")),
                    p => p.Results.Where(r => r.ScoreType == scoreType).Select(r => r.Score1).DefaultIfEmpty().Max());
            });
            Api("player/getfamilystats", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                JsonObject stats = new JsonObject { ["rating"] = p.Rating, ["rank"] = p.Rank };
                foreach (string type in new[] { "101", "102", "201", "202", "203", "209" })
                {
                    stats["a" + type] = p.Average(type);
                }
                return stats;
            });
            // The 80 % score of 01 or Cricket that the game shows beside the player.
            Api("player/getstats", call => new JsonObject
            {
                ["statsScore"] = new JsonObject { ["formatScore1"] = Store.Player(call.Str("dranetecId")).Average(call.Str("scoreType")) is string a && a != "" ? a : "0.00" },
            });
        }

        static double Number(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) && !double.IsNaN(v) ? v : 0;
        }

        JsonObject Rated(Player p)
        {
            return new JsonObject { ["dranetecId"] = p.DranetecId, ["rating"] = p.Rating, ["rating2"] = p.Rating2, ["rank"] = p.Rank, ["totalOlgame"] = p.OnlineGames };
        }

        // How many awards of that kind the game counted ("kind,count;kind,count").
        static int Awards(Result r, int kind)
        {
            return r.AwardVal.Split(';').Select(a => a.Split(',')).Where(a => a.Length == 2 && a[0] == kind.ToString()).Sum(a => int.TryParse(a[1], out int n) ? n : 0);
        }

        static JsonArray Chart(Player p, string scoreType)
        {
            List<Result> games = p.Results.Where(r => r.ScoreType == scoreType).ToList();
            return new JsonArray(games.Skip(Math.Max(0, games.Count - 30)).Select((r, i) => (JsonNode)new JsonArray(i + 1, r.Score1, r.Score2)).ToArray());
        }

        static JsonObject Score(Player p, string scoreType)
        {
            List<Result> games = p.Results.Where(r => r.ScoreType == scoreType).ToList();
            Func<IEnumerable<Result>, Func<Result, double>, double> mean = (rs, f) => rs.Select(f).DefaultIfEmpty().Average();
            List<Result> before = games.Take(games.Count - 1).ToList();
            return new JsonObject
            {
                ["scoreType"] = int.Parse(scoreType), ["score1"] = mean(games, r => r.Score1), ["score2"] = mean(games, r => r.Score2),
                ["prevScore1"] = mean(before, r => r.Score1), ["prevScore2"] = mean(before, r => r.Score2),
            };
        }

        static JsonObject Ranking(IEnumerable<Player> players, Player me, Func<Player, double> value)
        {
            List<Player> ranked = players.Distinct().OrderByDescending(value).ToList();
            return new JsonObject
            {
                ["ranks"] = new JsonArray(ranked.Take(50).Select((p, i) => (JsonNode)new JsonArray(i + 1, p.Nickname, Math.Round(value(p), 2), p.Owner.CountryCode, p.DranetecId, p.ImagePass, p.Rating)).ToArray()),
                ["myRankOrder"] = ranked.IndexOf(me) + 1,
                ["myRankValue"] = Math.Round(value(me), 2),
            };
        }
    }
}
