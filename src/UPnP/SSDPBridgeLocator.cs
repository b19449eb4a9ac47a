using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UPnP
{
    /// <summary>
    /// Finds Hue bridges on the local network by SSDP: one M-SEARCH to the SSDP multicast group,
    /// then the answers that name a Hue bridge ("IpBridge" or "hue-bridgeid") are kept with their
    /// LOCATION (the bridge's description.xml). SearchEndPoint is the setting that points the
    /// search elsewhere, e.g. at a stand-in bridge on this machine.
    /// </summary>
    public class SSDPBridgeLocator
    {
        public static IPEndPoint SearchEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);

        private readonly List<string> mLocations = new List<string>();

        /// <summary>
        /// Searches for at most timeout (a short while longer is not waited once a bridge has
        /// answered); true when at least one bridge answered.
        /// </summary>
        public bool Discover(TimeSpan timeout)
        {
            mLocations.Clear();
            string request = "M-SEARCH * HTTP/1.1\r\n" +
                             "HOST: " + SearchEndPoint + "\r\n" +
                             "MAN: \"ssdp:discover\"\r\n" +
                             "MX: " + Math.Max(1, (int)timeout.TotalSeconds) + "\r\n" +
                             "ST: ssdp:all\r\n\r\n";
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                try
                {
                    client.Send(bytes, bytes.Length, SearchEndPoint);
                }
                catch (SocketException)
                {
                    return false;
                }

                DateTime end = DateTime.UtcNow + timeout;
                while (DateTime.UtcNow < end)
                {
                    client.Client.ReceiveTimeout = Math.Max(1, (int)(end - DateTime.UtcNow).TotalMilliseconds);
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] answer;
                    try
                    {
                        answer = client.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        break;
                    }
                    string location = ReadHueLocation(Encoding.ASCII.GetString(answer));
                    if (location != null && !mLocations.Contains(location))
                    {
                        mLocations.Add(location);
                        DateTime soon = DateTime.UtcNow.AddMilliseconds(300);
                        if (soon < end)
                        {
                            end = soon;
                        }
                    }
                }
            }
            return mLocations.Count > 0;
        }

        public IEnumerable<LocatedBridge> FilterBridges()
        {
            foreach (string location in mLocations)
            {
                yield return new LocatedBridge { IpAddress = location };
            }
        }

        private static string ReadHueLocation(string answer)
        {
            if (answer.IndexOf("IpBridge", StringComparison.OrdinalIgnoreCase) < 0
                && answer.IndexOf("hue-bridgeid", StringComparison.OrdinalIgnoreCase) < 0)
            {
                return null;
            }
            foreach (string line in answer.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("LOCATION", StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(colon + 1).Trim();
                }
            }
            return null;
        }
    }
}
