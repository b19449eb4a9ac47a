// What the game server stand-in keeps between players: friend requests, the notices a player's 30 s heart
// collects (a friend's login, a friend request, a message), the chats and their messages, an account's guests,
// and when a player was last seen (a friend seen in the last 90 s is online).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    // A conversation of two players.
    public class Chat
    {
        public int Id;
        public Player A;
        public Player B;
        public DateTime LastUpdate = DateTime.Now;
        public readonly List<Message> Messages = new List<Message>();

        public Player Other(Player p)
        {
            return p == A ? B : A;
        }
    }

    public class Message
    {
        public int Id;
        public Player From;
        public Player To;
        public int Type;
        public string Content;
        public DateTime Time = DateTime.Now;
        public bool Read;
    }

    public partial class Store
    {
        public readonly List<Chat> Chats = new List<Chat>();
        int mNextChat = 1;
        int mNextMessage = 1;
        int mNextGuest = 1;

        // The chat of the two players (made with the first message), newest message last.
        public Chat ChatOf(Player a, Player b)
        {
            Chat chat = Chats.FirstOrDefault(c => (c.A == a && c.B == b) || (c.A == b && c.B == a));
            if (chat == null)
            {
                chat = new Chat { Id = mNextChat++, A = a, B = b };
                Chats.Add(chat);
            }
            return chat;
        }

        public Message Send(Chat chat, Player from, int type, string content)
        {
            Message m = new Message { Id = mNextMessage++, From = from, To = chat.Other(from), Type = type, Content = content };
            chat.Messages.Add(m);
            chat.LastUpdate = m.Time;
            m.To.Notify(4, from, new JsonObject { ["msg"] = content, ["name"] = from.Nickname });
            return m;
        }

        // The account's guest entry for that player (a number the app keeps it by).
        public int GuestId(Account a, Player guest)
        {
            if (!a.Guests.TryGetValue(guest, out int id))
            {
                a.Guests[guest] = id = mNextGuest++;
            }
            return id;
        }
    }

    public partial class Account
    {
        // The players who logged in as this account's guests, by the id their entry has.
        public readonly Dictionary<Player, int> Guests = new Dictionary<Player, int>();
    }

    public partial class Player
    {
        // Who asked this player to be friends, oldest first.
        public readonly List<Player> Requests = new List<Player>();

        // What the next heart gives the app (type 1 friend login, 3 friend request, 4 message).
        public readonly List<JsonObject> Notices = new List<JsonObject>();

        public DateTime LastSeen = DateTime.MinValue;
        public string Comment = "";

        public bool Online
        {
            get { return DateTime.Now - LastSeen < TimeSpan.FromSeconds(90); }
        }

        public void Notify(int type, Player from, JsonNode content)
        {
            Notices.Add(new JsonObject { ["memberId"] = from.PlayerId, ["type"] = type, ["content"] = content });
        }

        public void Befriend(Player other)
        {
            Requests.Remove(other);
            other.Requests.Remove(this);
            if (!Friends.Contains(other))
            {
                Friends.Add(other);
                other.Friends.Add(this);
            }
        }

        public void Unfriend(Player other)
        {
            Friends.Remove(other);
            other.Friends.Remove(this);
        }
    }
}
