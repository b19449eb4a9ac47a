// The start's path: the version check (user/verifyVersion).
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        partial void AddStart()
        {
            // type 0: up to date; 2: the version is below the one the server forces; 1: a newer one exists.
            Api("user/verifyVersion", call =>
            {
                JsonNode v = Data["version"];
                int version = call.Int("version");
                int type = version < int.Parse((string)v["forced"]) ? 2 : version < int.Parse((string)v["current"]) ? 1 : 0;
                return new JsonObject
                {
                    ["type"] = type,
                    ["newsopen"] = 0,
                    ["languageVersion"] = (int)v["languageVersion"],
                    ["infoVersion"] = (int)v["infoVersion"],
                };
            });
        }
    }
}
