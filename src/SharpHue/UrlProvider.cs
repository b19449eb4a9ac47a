using UnityEngine;

namespace SharpHue
{
    /// <summary>
    /// The Hue bridge's REST addresses for one bridge address (a host, or "host:port"). The
    /// user name is the api key stored as "BridgeApiKey" once the bridge has registered the app.
    /// </summary>
    public class UrlProvider
    {
        private readonly string mBase;

        public UrlProvider(string ip)
        {
            mBase = "http://" + ip + "/api";
        }

        private string UserUrl
        {
            get { return mBase + "/" + PlayerPrefs.GetString("BridgeApiKey", string.Empty); }
        }

        public string GetRegisterUrl()
        {
            return mBase;
        }

        /// <summary>
        /// All lights, keyed by the bridge's light ids.
        /// </summary>
        public string GetStatusUrl()
        {
            return UserUrl + "/lights";
        }

        public string GetGroups()
        {
            return UserUrl + "/groups";
        }

        public string GetLampUrl(string id)
        {
            return UserUrl + "/lights/" + id + "/state";
        }
    }
}
