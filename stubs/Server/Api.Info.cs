// What the server tells every user: the news (Home's carousel and the news page, with how often each was
// opened).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // How often each news item was opened.
        public readonly Dictionary<int, int> NewsViews = new Dictionary<int, int>();

        void AddInfo()
        {
            // The news; an item's countryCode says, per country (9999 all), where its button leads: "codes;links;titles".
            Api("info/news_v2", call => Data["news"].DeepClone());
            Api("info/stats", call =>
            {
                NewsViews[call.Int("infoId")] = NewsViews.GetValueOrDefault(call.Int("infoId")) + 1;
                return new JsonObject();
            });
        }
    }
}
