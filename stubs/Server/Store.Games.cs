// What the game server stand-in keeps of the paid offline games: which games each account owns (none at first;
// only a purchase with enough coins or a test's own call adds one).
using System.Collections.Generic;

namespace ServerStandIn
{
    public partial class Account
    {
        // The ids of the paid games the account owns (8046 Spider ... 8054 Tic-Tac-Toe, 8051 Arrange Practice).
        public readonly HashSet<int> Games = new HashSet<int>();
    }
}
