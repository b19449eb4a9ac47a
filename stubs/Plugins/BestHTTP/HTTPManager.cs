// Stand-in for BestHTTP's HTTPManager: the shared System.Net.Http client (its per-server connection limit is
// taken when the first request is sent) and the list of requests sent and not yet answered.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace BestHTTP
{
    public static class HTTPManager
    {
        public static byte MaxConnectionPerServer = 4;

        private static readonly object sLock = new object();
        private static readonly List<HTTPRequest> sRequests = new List<HTTPRequest>();
        private static HttpClient sClient;

        /// <summary>A copy of the requests sent and not yet answered.</summary>
        public static List<HTTPRequest> RequestQueue
        {
            get
            {
                lock (sLock)
                {
                    return new List<HTTPRequest>(sRequests);
                }
            }
        }

        internal static HttpClient Client
        {
            get
            {
                lock (sLock)
                {
                    if (sClient == null)
                    {
                        SocketsHttpHandler handler = new SocketsHttpHandler();
                        handler.MaxConnectionsPerServer = Math.Max(1, (int)MaxConnectionPerServer);
                        handler.ConnectTimeout = TimeSpan.FromSeconds(20);
                        sClient = new HttpClient(handler);
                        sClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    }
                    return sClient;
                }
            }
        }

        internal static void Add(HTTPRequest request)
        {
            lock (sLock)
            {
                sRequests.Add(request);
            }
        }

        internal static void Remove(HTTPRequest request)
        {
            lock (sLock)
            {
                sRequests.Remove(request);
            }
        }
    }
}
