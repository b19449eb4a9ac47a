// The device area's paths: the shop machines a beacon names (gateway/beacon) and logging a player in and out of
// one (gateway/beaconlogin, gateway/beaconlogout), and the Bluetooth channel a board was set up on
// (player/blechannelRecord). The shops are plain data ("shops" in Data/server-data.json); who is logged in on
// which machine is kept in the store. The Hue bridge stand-in started beside the server (Hue) takes the console
// line "hue link" (its link button).
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class Store
    {
        // Machine id → the player logged in on it.
        public readonly System.Collections.Generic.Dictionary<int, string> MachineLogins = new System.Collections.Generic.Dictionary<int, string>();

        // The channel each account's board was last set up on (userNo → channel).
        public readonly System.Collections.Generic.Dictionary<string, int> BleChannels = new System.Collections.Generic.Dictionary<string, int>();
    }

    public partial class GameServer
    {
        public HueBridgeStandIn Hue;

        partial void AddDevices()
        {
            // The beacon's uuid comes as its last six characters.
            Api("gateway/beacon", call =>
            {
                string dranetecId = Store.Player(call.Str("dranetecId")).DranetecId;
                JsonNode shop = Data["shops"].AsArray().FirstOrDefault(s => ((string)s["uuid"]).EndsWith(call.Str("uuid", "?"))
                    && (int)s["major"] == call.Int("major") && (int)s["minor"] == call.Int("minor"));
                if (shop == null)
                {
                    throw new Refusal("no shop for this beacon");
                }
                JsonArray machines = new JsonArray();
                foreach (JsonNode m in shop["machines"].AsArray())
                {
                    JsonObject row = m.DeepClone().AsObject();
                    row["logined"] = Store.MachineLogins.TryGetValue((int)m["id"], out string on) && on == dranetecId ? 1 : 0;
                    machines.Add(row);
                }
                return new JsonObject { ["name"] = shop["name"].DeepClone(), ["machines"] = machines };
            });
            Api("gateway/beaconlogin", call =>
            {
                string dranetecId = Store.Player(call.Str("dranetecId")).DranetecId;
                int machine = Machine(call.Int("machineId"));
                if (Store.MachineLogins.TryGetValue(machine, out string on) && on != dranetecId)
                {
                    throw new Refusal("the machine is in use");
                }
                Store.MachineLogins[machine] = dranetecId;
                Log?.Invoke("[server] " + dranetecId + " logged in on machine " + machine);
                return new JsonObject { ["machineId"] = machine };
            });
            Api("gateway/beaconlogout", call =>
            {
                string dranetecId = Store.Player(call.Str("dranetecId")).DranetecId;
                int machine = Machine(call.Int("machineId"));
                if (!Store.MachineLogins.TryGetValue(machine, out string on) || on != dranetecId)
                {
                    throw new Refusal("not logged in on this machine");
                }
                Store.MachineLogins.Remove(machine);
                Log?.Invoke("[server] " + dranetecId + " logged out of machine " + machine);
                return new JsonObject { ["machineId"] = machine };
            });
            Api("player/blechannelRecord", call =>
            {
                Store.BleChannels[call.Str("userNo")] = call.Int("channel");
                return new JsonObject();
            });
            Command("hue", words =>
            {
                if (Hue == null || words.Length < 2 || words[1] != "link")
                {
                    return Hue == null ? "no Hue bridge runs here" : "hue link: presses the bridge's link button";
                }
                Hue.PressLinkButton();
                return "the Hue bridge's link button is pressed (30 s)";
            });
        }

        int Machine(int id)
        {
            if (!Data["shops"].AsArray().SelectMany(s => s["machines"].AsArray()).Any(m => (int)m["id"] == id))
            {
                throw new Refusal("no such machine");
            }
            return id;
        }
    }
}
