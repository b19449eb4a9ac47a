// The account's paths: sign-up and login, the account editor, the countries, the account's players (the master
// and its family) and the cards the app shows of them. Answers carry the fields of the app's UserEntity and
// PlayerEntity (LitJson maps them by name and type: ids and ranks are strings, counts ints).
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        partial void AddAccount()
        {
            // The login name is what the user typed (e-mail or player id) or, on auto-login, the account's number.
            Api("user/login", call =>
            {
                Account a = Store.AccountByLogin(call.Str("userNo"));
                if (a == null || a.Password != call.Str("password"))
                {
                    throw new Refusal("MLoginError");
                }
                a.Language = call.Str("language", a.Language);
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
            // The family: up to three more players, named after the master's id ("<id>-2".."<id>-4"); a name
            // left empty keeps (or removes) the member at that place.
            Api("player/registerfamily", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                for (int n = 2; n <= 4; n++)
                {
                    string id = a.Master.DranetecId + "-" + n;
                    Player member = Store.PlayerById(id);
                    string name = call.Str("nickname" + n);
                    if (name == "")
                    {
                        continue;
                    }
                    if (member == null)
                    {
                        member = Store.NewPlayer(a, name, id, DefaultPortrait);
                    }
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
            Player p = Store.Player(call.Str("dranetecId"));
            if (p.Owner.UserNo != call.Str("userNo"))
            {
                throw new Refusal("not this account's player");
            }
            return p;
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
