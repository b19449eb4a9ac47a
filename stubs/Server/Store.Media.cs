// What the game server stand-in keeps for the media paths: each QR code it made for a guest login, whose it is (the
// account that shows it), who scanned it and how far the login went; the voices uploaded (their URL paths, in order).
using System.Collections.Generic;

namespace ServerStandIn
{
    public partial class Store
    {
        public readonly Dictionary<string, QRCode> QRCodes = new Dictionary<string, QRCode>();
        public readonly List<string> Voices = new List<string>();
    }

    public class QRCode
    {
        // 0 made, 1 scanned, 2 confirmed by the scanner, 3 the guest logged in on the showing side.
        public int Status;
        public Account Owner;
        public string Action;
        public Player Scanner;
    }
}
