/*
 * Plain data holder pairing a located bridge's ID with its IP address.
 */
namespace UPnP
{
    public class LocatedBridge
    {
        #region Public properties

        public string BridgeId { get; set; }
        public string IpAddress { get; set; }

        #endregion
    }
}
