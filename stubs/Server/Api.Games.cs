// The paid offline games' paths: a game's status for the account (shop/game: "1" not owned, with its price and
// preview; "2" owned, with where its bundle is on the file host), buying one with the account's coins
// (shop/buygame), the md5 of a hosted file (assetsmd5, by which the app knows its kept bundle is current), and
// "give game <email> <gameId>" for a test's own call. The games are named by the app's tag ("spider_u2018"...) and
// listed in Data/server-data.json ("games"); their bundles on the file host are blank placeholders (the art and
// bundles are not part of the source).
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        partial void AddGames()
        {
            Api("shop/game", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                JsonNode game = Game(call.Str("gameTag"));
                if (!a.Games.Contains((int)game["id"]))
                {
                    return new JsonObject { ["status"] = "1", ["coin"] = (int)game["coin"], ["videoUrl"] = (string)game["videoUrl"] };
                }
                return new JsonObject { ["status"] = "2", ["url"] = (string)game["url"] };
            });
            // status 2: bought now; 3: owned already. Coins short: refused.
            Api("shop/buygame", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                JsonNode game = Game(call.Str("gameTag"));
                int status = 3;
                if (!a.Games.Contains((int)game["id"]))
                {
                    if (a.Coins < (int)game["coin"])
                    {
                        throw new Refusal("Go2Coinshop");
                    }
                    a.Coins -= (int)game["coin"];
                    a.Games.Add((int)game["id"]);
                    status = 2;
                }
                return new JsonObject { ["status"] = status, ["pointBalance"] = a.Coins };
            });
            // The path is the file's whole URL; its path on this file host counts.
            if (!mApi.ContainsKey("assetsmd5"))
            {
                Api("assetsmd5", call =>
                {
                    string url = call.Str("path");
                    int host = url.IndexOf("://");
                    string file = FilePath(host < 0 ? url : url.Substring(System.Math.Max(url.IndexOf('/', host + 3), 0)));
                    if (file == null)
                    {
                        throw new Refusal("no such file " + url);
                    }
                    return new JsonObject { ["md5"] = System.Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant() };
                });
            }
            // "give game <email> <gameId>": a test's own call gives a paid game (the console refuses it).
            Command("give game", words =>
            {
                Account a = Store.AccountByLogin(words[2]) ?? throw new Refusal("no account " + words[2]);
                int id = int.Parse(words[3]);
                if (!Data["games"].AsObject().Any(g => (int)g.Value["id"] == id))
                {
                    throw new Refusal("no paid game " + id);
                }
                a.Games.Add(id);
                return a.Email + " owns game " + id;
            });
        }

        // The paid game the app's tag names.
        JsonNode Game(string tag)
        {
            return Data["games"][tag] ?? throw new Refusal("no such game " + tag);
        }
    }
}
