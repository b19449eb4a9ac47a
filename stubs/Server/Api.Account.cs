// The account's paths: sign-up and login, the account editor, the countries, the account's players (the master
// and its family) and the cards the app shows of them. Answers carry the fields of the app's UserEntity and
// PlayerEntity (LitJson maps them by name and type: ids and ranks are strings, counts ints).
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        partial void AddAccount()
        {
            AddSocial();
            AddInfo();
            AddData();
            // The login name is what the user typed (e-mail or player id) or, on auto-login, the account's number.
            Api("user/login", call =>
            {
                Account a = Store.AccountByLogin(call.Str("userNo"));
                if (a == null || a.Password != call.Str("password"))
                {
                    throw new Refusal("MLoginError");
                }
                a.Language = call.Str("language", a.Language);
                // The master's friends hear that it logged in.
                if (!a.Master.Online)
                {
                    a.Master.Friends.ForEach(f => f.Notify(1, a.Master, a.Master.Nickname));
                }
                a.Master.LastSeen = System.DateTime.Now;
                return UserJson(a);
            });
            Api("user/check", call =>
            {
                if (Store.AccountByEmail(call.Str("email")) != null)
                {
                    throw new Refusal("MEmailUsed");
                }
                return new JsonObject();
            });
            Api("user/registermaster", call =>
            {
                if (Store.AccountByEmail(call.Str("email")) != null)
                {
                    throw new Refusal("MEmailUsed");
                }
                if (Store.PlayerById(call.Str("dranetecId")) != null)
                {
                    throw new Refusal("GRANID_unique");
                }
                Account a = Store.NewAccount(call.Str("email"), call.Str("password"));
                a.Birthday = call.Str("birthdayStr");
                a.Gender = call.Int("gender");
                a.CountryCode = call.Int("countryCode");
                a.ProvinceCode = call.Int("provinceCode");
                a.Color = call.Int("color", 1);
                a.BackgroundType = call.Str("backgroundType", "1");
                a.BackgroundIndex = Picture(call, "backgroundPass", call.Str("backgroundIndex", "1"));
                a.Language = call.Str("language", "en");
                Store.NewPlayer(a, call.Str("nickname"), call.Str("dranetecId"), Picture(call, "imagePass", DefaultPortrait));
                return UserJson(a);
            });
            Api("user/get", call => UserJson(Store.AccountByNo(call.Str("userNo"))));
            Api("user/update", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                Account owner = Store.AccountByEmail(call.Str("email"));
                if (owner != null && owner != a)
                {
                    throw new Refusal("MEmailUsed");
                }
                a.Email = call.Str("email");
                a.Password = call.Str("password");
                a.Birthday = call.Str("birthdayStr");
                a.Gender = call.Int("gender");
                a.CountryCode = call.Int("countryCode");
                a.ProvinceCode = call.Int("provinceCode");
                return new JsonObject();
            });
            Api("user/getcountry", call => new JsonObject { ["countries"] = Data["countries"].DeepClone() });
            Api("user/setCountryCode", call =>
            {
                Store.AccountByNo(call.Str("userNo")).CountryCode = call.Int("country");
                return new JsonObject();
            });
            // The card's background: a colour and a built-in picture (type 1) or one sent (type 2).
            Api("user/background", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                a.Color = call.Int("color", a.Color);
                a.BackgroundType = call.Str("backgroundType", a.BackgroundType);
                a.BackgroundIndex = Picture(call, "backgroundPass", call.Str("backgroundIndex", a.BackgroundIndex));
                return new JsonObject { ["backgroundType"] = a.BackgroundType, ["backgroundIndex"] = a.BackgroundIndex, ["color"] = a.Color };
            });
            Api("user/sns", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                a.Sns = call.Str("sns");
                return new JsonObject { ["sns"] = a.Sns };
            });
            // The profile card: what was sent, with the pictures kept on the file host (an empty one keeps the last).
            Api("user/card", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                JsonObject card = a.Card ?? new JsonObject { ["id"] = int.Parse(a.UserNo), ["addTime"] = Now() };
                foreach (string f in new[] { "introduce", "birthday", "address", "playAge", "manufactor", "shape", "likeGame", "dartsArea", "likePlayer", "playWeek", "playTime" })
                {
                    card[f] = call.Str(f);
                }
                card["gender"] = call.Int("gender");
                for (int i = 1; i <= 6; i++)
                {
                    card["image" + i] = Picture(call, "image" + i, (string)card["image" + i] ?? "");
                }
                card["percentage"] = card.Count(f => f.Value is JsonValue v && v.ToString() != "") * 100 / card.Count;
                card["lastGameTime"] = a.Master.Results.Count == 0 ? "" : a.Master.Results.Last().Time.ToString("yyyy-MM-dd HH:mm:ss");
                a.Card = card;
                return new JsonObject();
            });
            // The old accounts' move to a family: the chosen master first, the chosen members named after it, and
            // every other player to an account of its own, kept as a guest of this one.
            Api("user/transfer", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                Player master = OwnPlayer(a, call.Str("masterPlayer"));
                Player[] family = new[] { "family1", "family2", "family3" }.Where(f => call.Str(f) != "").Select(f => OwnPlayer(a, call.Str(f))).ToArray();
                foreach (Player p in a.Players.Where(p => p != master && !family.Contains(p)).ToList())
                {
                    a.Players.Remove(p);
                    Account own = Store.NewAccount("", a.Password);
                    own.Players.Add(p);
                    p.Owner = own;
                    Store.GuestId(a, p);
                }
                a.Players.Clear();
                a.Players.Add(master);
                for (int i = 0; i < family.Length; i++)
                {
                    family[i].DranetecId = master.DranetecId + "-" + (i + 2);
                    a.Players.Add(family[i]);
                }
                return new JsonObject();
            });

            // Guests: a player of another account joins with that account's password.
            Api("guest/login", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                Player guest = Store.PlayerById(call.Str("guestDranetecId"));
                if (guest == null || guest.Owner.Password != call.Str("guestPassword"))
                {
                    throw new Refusal("MGuestLoginError");
                }
                JsonObject entry = PlayerJson(guest);
                entry["id"] = Store.GuestId(a, guest);
                return entry;
            });
            Api("guest/set", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                if (!a.Guests.ContainsValue(call.Int("guestId")))
                {
                    throw new Refusal("no such guest");
                }
                return new JsonObject();
            });
            Api("guest/delete", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                foreach (Player g in a.Guests.Where(g => g.Value == call.Int("guestId")).Select(g => g.Key).ToList())
                {
                    a.Guests.Remove(g);
                }
                return new JsonObject();
            });

            // The password mail: the stand-in sends no mail, it only says whether the address is known.
            Api("email/password", call =>
            {
                if (Store.AccountByEmail(call.Str("email")) == null)
                {
                    throw new Refusal("MEmailNotFound");
                }
                Log?.Invoke("[server] a password mail would go to " + call.Str("email"));
                return new JsonObject();
            });
            Api("push/upload", call =>
            {
                Store.AccountByNo(call.Str("userNo")).PushToken = call.Str("deviceToken");
                return new JsonObject();
            });
            Api("player/commont", call =>
            {
                Store.Player(call.Str("dranetecId")).Comment = call.Str("commont");
                return new JsonObject();
            });
            Api("player/getcommont", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                return new JsonObject { ["commont"] = p.Comment, ["rank"] = p.Rank, ["rating"] = p.Rating, ["rating2"] = p.Rating2, ["goodCount"] = 0 };
            });
            Api("player/blechannelRecord", call => new JsonObject());
            // The md5 of a file the file host serves (help files, the paid games' bundles), by which the app knows a
            // kept copy is current. The path is the file's whole URL (whichever host the app names): its path here counts.
            Api("assetsmd5", call =>
            {
                string url = call.Str("path");
                int host = url.IndexOf("://");
                int path = host < 0 ? 0 : url.IndexOf('/', host + 3);
                string file = FilePath(path < 0 ? "" : url.Substring(path));
                if (file == null)
                {
                    throw new Refusal("no such file " + url);
                }
                return new JsonObject { ["md5"] = System.Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant() };
            });

            // An account an operator sets up for a try, its players named and with a portrait already chosen:
            // "account <email> <password> <id>[,<id>...] [name]" (several ids: an old account, one player each).
            Command("account", words =>
            {
                if (Store.AccountByEmail(words[1]) != null)
                {
                    throw new Refusal("MEmailUsed");
                }
                Account a = Store.NewAccount(words[1], words[2]);
                foreach (string id in words[3].Split(','))
                {
                    Store.NewPlayer(a, words.Length > 4 && a.Players.Count == 0 ? words[4] : id, id, "/images/blank.png");
                }
                return "account " + a.UserNo + ": " + a.Email + ", players " + words[3];
            });
            // Coins and goods, given by a test's own call (the app's stores never pay; the console refuses these).
            Command("give coins", words =>
            {
                Account a = Store.AccountByEmail(words[2]) ?? Store.AccountByLogin(words[2]) ?? throw new Refusal("no account " + words[2]);
                a.ChangeCoins(int.Parse(words[3]), 5, "given by the operator");
                return a.Email + " has " + a.Coins + " coins";
            });
            Command("give good", words =>
            {
                Account a = Store.AccountByEmail(words[2]) ?? Store.AccountByLogin(words[2]) ?? throw new Refusal("no account " + words[2]);
                a.Goods.Add(int.Parse(words[3]));
                return a.Email + " owns good " + words[3];
            });

            // A player added to the account under the id the user chose.
            Api("player/register", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                return PlayerJson(Store.NewPlayer(a, call.Str("nickname"), call.Str("dranetecId"), Picture(call, "imagePass", DefaultPortrait)));
            });
            Api("player/update", call =>
            {
                Player p = OwnPlayer(call);
                p.Nickname = call.Str("nickname");
                p.ImagePass = Picture(call, "imagePass", p.ImagePass);
                return PlayerJson(p);
            });
            Api("player/delete", call =>
            {
                Player p = OwnPlayer(call);
                if (p == p.Owner.Master)
                {
                    throw new Refusal("the account's master player stays");
                }
                p.Owner.Players.Remove(p);
                return new JsonObject();
            });
            // The family: the three members after the master, by their place; a name for an empty place adds a member
            // (named after the master's id: "<id>-2".."<id>-4"), an empty name leaves that place as it is.
            Api("player/registerfamily", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                for (int n = 2; n <= 4; n++)
                {
                    string name = call.Str("nickname" + n);
                    if (name == "")
                    {
                        continue;
                    }
                    Player member = a.Players.ElementAtOrDefault(n - 1)
                        ?? Store.NewPlayer(a, name, Enumerable.Range(2, 4).Select(k => a.Master.DranetecId + "-" + k).First(id => Store.PlayerById(id) == null), DefaultPortrait);
                    member.Nickname = name;
                    member.ImagePass = Picture(call, "imagePass" + n, member.ImagePass);
                }
                return new JsonObject { ["player"] = new JsonArray(a.Players.Select(p => (JsonNode)PlayerJson(p)).ToArray()) };
            });

            // Cards: a player's (its account's background and SNS, its averages, its owner's profile card) and
            // the account's profile card alone.
            Api("player/getcard", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                JsonObject card = PlayerJson(p);
                card["ret"] = p.Owner.Card == null ? 0 : 1;
                card["usercard"] = p.Owner.Card?.DeepClone();
                return card;
            });
            Api("user/getcard", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                return new JsonObject { ["ret"] = a.Card == null ? 0 : 1, ["usercard"] = a.Card?.DeepClone() };
            });
        }

        // A new player's portrait until one is sent (the app shows its own default for it).
        const string DefaultPortrait = "/images/default.png";

        // The URL path of the picture sent in that file field, or what was there before when none came.
        string Picture(Call call, string field, string otherwise)
        {
            return call.Files.TryGetValue(field, out byte[] bytes) && bytes.Length > 0 ? Keep(bytes, ".jpg") : otherwise;
        }

        // The player the call names, which must belong to the account the call names.
        Player OwnPlayer(Call call)
        {
            return OwnPlayer(Store.AccountByNo(call.Str("userNo")), call.Str("dranetecId"));
        }

        Player OwnPlayer(Account a, string dranetecId)
        {
            Player p = Store.Player(dranetecId);
            if (p.Owner != a)
            {
                throw new Refusal("not this account's player");
            }
            return p;
        }

        static string Now()
        {
            return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // The account as the app's UserEntity reads it, with its players.
        JsonObject UserJson(Account a)
        {
            return new JsonObject
            {
                ["userNo"] = int.Parse(a.UserNo),
                ["language"] = a.Language,
                ["email"] = a.Email,
                ["password"] = a.Password,
                ["birthday"] = a.Birthday,
                ["gender"] = a.Gender,
                ["countryCode"] = a.CountryCode,
                ["provinceCode"] = a.ProvinceCode,
                ["languageVersion"] = ((int)Data["version"]["languageVersion"]).ToString(),
                ["backgroundType"] = a.BackgroundType,
                ["backgroundIndex"] = a.BackgroundIndex,
                ["color"] = a.Color,
                ["sns"] = a.Sns,
                ["pointBalance"] = a.Coins,
                ["friendCount"] = a.Master == null ? 0 : a.Master.Friends.Count,
                ["player"] = new JsonArray(a.Players.Select(p => (JsonNode)PlayerJson(p)).ToArray()),
            };
        }

        // A player as the app's PlayerEntity reads it, with what its card shows.
        JsonObject PlayerJson(Player p)
        {
            Account a = p.Owner;
            return new JsonObject
            {
                ["userNo"] = int.Parse(a.UserNo),
                ["playerId"] = p.PlayerId,
                ["dranetecId"] = p.DranetecId,
                ["nickname"] = p.Nickname,
                ["imagePass"] = p.ImagePass,
                ["isFamily"] = p != a.Master,
                ["rating"] = p.Rating,
                ["rating2"] = p.Rating2,
                ["rank"] = p.Rank,
                ["countryCode"] = a.CountryCode,
                ["friendCount"] = p.Friends.Count,
                ["backgroundType"] = a.BackgroundType,
                ["backgroundIndex"] = a.BackgroundIndex,
                ["color"] = a.Color,
                ["sns"] = a.Sns,
                ["a101"] = p.Average("101"),
                ["a102"] = p.Average("102"),
                ["a201"] = p.Average("201"),
                ["totalOlgame"] = p.OnlineGames,
            };
        }
    }
}
