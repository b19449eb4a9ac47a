// What the game server stand-in keeps, in memory: the accounts with their players (the account's family), and
// what each area adds to them (Store.*.cs). A new account starts with no coins, no goods, no paid games and
// online membership "unpaid": only a test's own call gives more.
using System.Collections.Generic;
using System.Linq;

namespace ServerStandIn
{
    public partial class Store
    {
        public readonly List<Account> Accounts = new List<Account>();
        int mNextUserNo = 1000;
        int mNextPlayer = 1;

        public Account NewAccount(string email, string password)
        {
            Account a = new Account { UserNo = (mNextUserNo++).ToString(), Email = email, Password = password };
            Accounts.Add(a);
            return a;
        }

        public Player NewPlayer(Account owner, string nickname)
        {
            Player p = new Player { DranetecId = "D" + (mNextPlayer++).ToString("D7"), Nickname = nickname, Owner = owner };
            owner.Players.Add(p);
            return p;
        }

        public Account AccountByNo(string userNo)
        {
            Account a = Accounts.FirstOrDefault(x => x.UserNo == userNo);
            if (a == null)
            {
                throw new Refusal("no such user");
            }
            return a;
        }

        public Account AccountByEmail(string email)
        {
            return Accounts.FirstOrDefault(x => x.Email == email);
        }

        public Player PlayerById(string dranetecId)
        {
            return Accounts.SelectMany(a => a.Players).FirstOrDefault(p => p.DranetecId == dranetecId);
        }

        public Player Player(string dranetecId)
        {
            Player p = PlayerById(dranetecId);
            if (p == null)
            {
                throw new Refusal("no such player");
            }
            return p;
        }
    }

    public partial class Account
    {
        public string UserNo;
        public string Email;
        public string Password;
        public int Coins;
        public string OnlineStatus = "unpaid";
        public readonly List<Player> Players = new List<Player>();
    }

    public partial class Player
    {
        public string DranetecId;
        public string Nickname;
        public string ImagePass = "";
        public Account Owner;
    }
}
