// What the game server stand-in keeps of an account's purchases: its coins (points), the goods it owns and the
// history of what changed its coins. Coins come only from a test's own call ("give coins"; the console refuses it);
// the stores' payments answer unpaid, so they never add any.
using System;
using System.Collections.Generic;

namespace ServerStandIn
{
    // One change of an account's coins, as the app's pay history reads it (type 5 coins added, 3 a good, 4 a game).
    public class Payment
    {
        public int Id;
        public int Type;
        public int Coin;
        public int CurrentCoin;
        public string Content;
        public DateTime Time = DateTime.Now;
    }

    public partial class Account
    {
        public readonly HashSet<int> Goods = new HashSet<int>();
        public readonly List<Payment> History = new List<Payment>();

        // Adds (or, negative, takes) coins and records why; refused when the account has too few.
        public void ChangeCoins(int coins, int type, string content)
        {
            if (Coins + coins < 0)
            {
                throw new Refusal("MNotEnoughCoin");
            }
            Coins += coins;
            History.Add(new Payment { Id = History.Count + 1, Type = type, Coin = coins, CurrentCoin = Coins, Content = content });
        }
    }
}
