// What the server tells every user: the news (Home's carousel and the news page, with how often each was
// opened) and the md5 of a file it hosts (help files, bundles), by which the app knows a kept copy is current.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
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
            // The path is the file's whole URL (whichever host the app names): its path on this file host counts.
            // (Shared with the paid games' bundles.)
            Api("assetsmd5", call =>
            {
                string url = call.Str("path");
                int host = url.IndexOf("://");
                string file = FilePath(host < 0 ? url : url.Substring(url.IndexOf('/', host + 3) is int i && i > 0 ? i : url.Length));
                if (file == null)
                {
                    throw new Refusal("no such file " + url);
                }
                return new JsonObject { ["md5"] = System.Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant() };
            });
        }
    }
}
