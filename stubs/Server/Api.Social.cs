// Between players: friends (list, search, requests and answers, removal, the older "group" paths), the 30 s
// heart and the online friends on Home, and the chats (list, thread, newer messages, send, delete).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        void AddSocial()
        {
            Api("playdata/group/getv2", call =>
            {
                Player p = Store.Player(call.Str("dranetecId"));
                return new JsonObject { ["friends"] = Players(p.Friends, f => f["isfriend"] = 1), ["hasreply"] = p.Requests.Count };
            });
            Api("playdata/group/hasreplyv2", call => new JsonObject { ["friends"] = Players(Store.Player(call.Str("dranetecId")).Requests) });
            // By id (or name), all at once; else by rank and country, five a page.
            Api("playdata/group/searchv2", call =>
            {
                Player me = Store.Player(call.Str("dranetecId"));
                IEnumerable<Player> found = Store.Accounts.SelectMany(a => a.Players).Where(p => p != me);
                string id = call.Str("friendDranetecId");
                if (id != "")
                {
                    found = found.Where(p => p.DranetecId.Contains(id, StringComparison.OrdinalIgnoreCase) || p.Nickname.Contains(id, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    found = found.Where(p => (call.Str("rank") == "" || p.Rank == call.Str("rank")) && (call.Str("countryCode") == "" || p.Owner.CountryCode == call.Int("countryCode")))
                        .Skip(5 * (call.Int("page", 1) - 1)).Take(5);
                }
                return new JsonObject { ["friends"] = Players(found, f => f["isfriend"] = me.Friends.Contains(Store.Player((string)f["dranetecId"])) ? 1 : 0) };
            });
            Api("playdata/group/invite", call =>
            {
                Player me = Store.Player(call.Str("dranetecId"));
                Player other = Store.Player(call.Str("friendDranetecId"));
                if (other == me || me.Friends.Contains(other))
                {
                    throw new Refusal(other == me ? "Not_self_Friend" : "MAlreadyFriend");
                }
                // Two players who asked each other are friends.
                if (me.Requests.Contains(other))
                {
                    me.Befriend(other);
                    return new JsonObject { ["retmsg"] = "friends" };
                }
                if (!other.Requests.Contains(me))
                {
                    other.Requests.Add(me);
                    other.Notify(3, me, me.Nickname);
                }
                return new JsonObject { ["retmsg"] = "sent" };
            });
            // The answer to a request: 1 accepts, 2 refuses.
            Api("playdata/group/reply", call =>
            {
                Player me = Store.Player(call.Str("dranetecId"));
                Player other = Store.Player(call.Str("friendDranetecId"));
                if (!me.Requests.Contains(other))
                {
                    throw new Refusal("no such request");
                }
                if (call.Int("status") == 1)
                {
                    me.Befriend(other);
                }
                me.Requests.Remove(other);
                return new JsonObject();
            });
            Api("playdata/group/del", call =>
            {
                Store.Player(call.Str("dranetecId")).Unfriend(Store.Player(call.Str("friendDranetecId")));
                return new JsonObject();
            });
            // The older friend paths, as the legacy group screen reads them.
            Api("playdata/group/get", call => new JsonArray(Store.Player(call.Str("dranetecId")).Friends
                .Select(f => (JsonNode)new JsonObject { ["name"] = f.Nickname, ["addDate"] = "", ["rating"] = f.Rating, ["countryId"] = f.Owner.CountryCode, ["head"] = f.ImagePass }).ToArray()));
            Api("playdata/group/search", call =>
            {
                Player p = Store.Player(call.Str("friendDranetecId"));
                return new JsonObject { ["nickname"] = p.Nickname, ["dranetecId"] = p.DranetecId, ["rating"] = p.Rating, ["headImage"] = p.ImagePass, ["rank"] = p.Rank };
            });
            Api("playdata/group/hasreply", call => new JsonArray(Store.Player(call.Str("dranetecId")).Requests
                .Select(f => (JsonNode)new JsonObject { ["rating"] = f.Rating, ["name"] = f.Nickname, ["dranetecId"] = f.DranetecId, ["head"] = f.ImagePass }).ToArray()));

            // The heart: what happened since the last one (and the player is seen online).
            Api("sync/heart", call =>
            {
                Player p = PlayerByNumber(call.Int("playerId"));
                p.LastSeen = DateTime.Now;
                JsonArray msgs = new JsonArray(p.Notices.Select(n => (JsonNode)n).ToArray());
                p.Notices.Clear();
                return new JsonObject { ["hasmsg"] = msgs.Count > 0 ? 1 : 0, ["msgs"] = msgs };
            });
            Api("sync/onlineuser", call => new JsonObject { ["players"] = Players(PlayerByNumber(call.Int("playerId")).Friends.Where(f => f.Online).Take(5)) });

            // Chats: the partners, five a page, newest first, with what this player has not read.
            Api("chat/getplayers", call =>
            {
                Player me = Store.Player(call.Str("dranetecId"));
                IEnumerable<Chat> chats = Store.Chats.Where(c => c.A == me || c.B == me).OrderByDescending(c => c.LastUpdate).Skip(5 * (call.Int("page", 1) - 1)).Take(5);
                return new JsonObject
                {
                    ["chatPlayers"] = new JsonArray(chats.Select(c =>
                    {
                        JsonObject other = PlayerJson(c.Other(me));
                        other["chatId"] = c.Id;
                        other["unreadCount"] = c.Messages.Count(m => m.To == me && !m.Read);
                        other["lastUpdateTime"] = c.LastUpdate.ToString("yyyy-MM-dd HH:mm:ss");
                        other["isfriend"] = me.Friends.Contains(c.Other(me)) ? 1 : 0;
                        return (JsonNode)other;
                    }).ToArray()),
                };
            });
            // The thread up to a time, newest first; what this player reads is read.
            Api("chat/getmsg", call =>
            {
                Player me = Store.Player(call.Str("dranetecId"));
                Chat chat = ChatById(call.Int("chatId"));
                DateTime until = DateTime.TryParse(call.Str("lastTime").Replace(" 24:00:00", " 23:59:59"), out DateTime t) ? t : DateTime.MaxValue;
                return new JsonObject
                {
                    ["messages"] = Messages(chat.Messages.Where(m => m.Time <= until).Reverse().Take(20), me),
                    ["isfriend"] = me.Friends.Contains(chat.Other(me)) ? 1 : 0,
                };
            });
            Api("chat/getnewmsg", call =>
            {
                Chat chat = ChatById(call.Int("chatId"));
                return new JsonObject { ["messages"] = Messages(chat.Messages.Where(m => m.Id > call.Int("lastMsgId")).Reverse(), Store.Player(call.Str("dranetecId"))) };
            });
            // A message to a player (chat 0: the chat of the two, made with its first message).
            Api("chat/send", call =>
            {
                Player from = Store.Player(call.Str("sendDranetecId"));
                Chat chat = call.Int("chatId") == 0 ? Store.ChatOf(from, Store.Player(call.Str("receiveDranetecId"))) : ChatById(call.Int("chatId"));
                Message m = Store.Send(chat, from, call.Int("type", 1), call.Str("content"));
                return new JsonObject { ["chatId"] = chat.Id, ["id"] = m.Id };
            });
            Api("chat/del", call =>
            {
                Chat chat = ChatById(call.Int("chatId"));
                if (call.Int("msgId") == 0)
                {
                    Store.Chats.Remove(chat);
                }
                chat.Messages.RemoveAll(m => m.Id == call.Int("msgId"));
                return new JsonObject();
            });
        }

        // Players as the app's PlayerEntity[] reads them (each changed by the given step, if any).
        JsonArray Players(IEnumerable<Player> players, Action<JsonObject> with = null)
        {
            return new JsonArray(players.Select(p =>
            {
                JsonObject j = PlayerJson(p);
                with?.Invoke(j);
                return (JsonNode)j;
            }).ToArray());
        }

        JsonArray Messages(IEnumerable<Message> messages, Player reader)
        {
            return new JsonArray(messages.Select(m =>
            {
                m.Read |= m.To == reader;
                return (JsonNode)new JsonObject
                {
                    ["id"] = m.Id, ["chatId"] = Store.Chats.First(c => c.Messages.Contains(m)).Id, ["sendId"] = m.From.DranetecId, ["receiveId"] = m.To.DranetecId,
                    ["content"] = m.Content, ["addTime"] = m.Time.ToString("yyyy-MM-dd HH:mm:ss"), ["type"] = m.Type, ["status"] = m.Read ? 1 : 0,
                };
            }).ToArray());
        }

        Chat ChatById(int id)
        {
            return Store.Chats.FirstOrDefault(c => c.Id == id) ?? throw new Refusal("no such chat");
        }

        // The player the heart and online calls name by its number.
        Player PlayerByNumber(int playerId)
        {
            return Store.Accounts.SelectMany(a => a.Players).FirstOrDefault(p => p.PlayerId == playerId) ?? throw new Refusal("no such player");
        }
    }
}
