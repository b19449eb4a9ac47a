/*
 * Pairs an IP address string with a port and formats both as text.
 */
using UnityEngine;

namespace DRAVOVIA.NET
{
    public class IpAndPort 
    {
        public IpAndPort(string ip, int port) { 
            Ip = ip;
            Port = port;
        }

        public string Ip { get; set; }
        public int Port { get; set; }

        public string toString() {
            return "ip:" + Ip + ",port:" + Port;
        }
    }
}
