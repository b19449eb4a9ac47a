// What the game server stand-in keeps of an account beyond its sign-in: the details sent at sign-up and in the
// editors (birthday, country, card background, SNS links, profile card), and how a player is found by what
// the app sends as its login name (the account's number, its e-mail or one of its players' ids).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class Store
    {
        // A player with the id the user chose (the store's own id when none was given).
        public Player NewPlayer(Account owner, string nickname, string dranetecId, string imagePass)
        {
            if (!string.IsNullOrEmpty(dranetecId) && PlayerById(dranetecId) != null)
            {
                throw new Refusal("GRANID_unique");
            }
            Player p = NewPlayer(owner, nickname);
            p.DranetecId = string.IsNullOrEmpty(dranetecId) ? p.DranetecId : dranetecId;
            p.ImagePass = imagePass;
            return p;
        }

        // The account a login names: its number, its e-mail or the id of one of its players.
        public Account AccountByLogin(string login)
        {
            return Accounts.FirstOrDefault(a => a.UserNo == login || a.Email == login) ?? PlayerById(login)?.Owner;
        }
    }

    public partial class Account
    {
        public string Birthday = "20000000";
        public int Gender = 1;
        public int CountryCode;
        public int ProvinceCode;
        public string Language = "en";
        public int Color = 1;
        public string BackgroundType = "1";
        public string BackgroundIndex = "1";
        public string Sns = "";
        public string PushToken = "";

        // The profile card (user/card), null until it is first saved.
        public JsonObject Card;

        // The account's owner: the first of its players.
        public Player Master
        {
            get { return Players.FirstOrDefault(); }
        }
    }
}
