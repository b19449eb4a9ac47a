// Stand-in plumbing for Unity's WWW and UnityWebRequest: one real HTTP exchange through System.Net.Http, or the read
// of a local file for file:// URLs and rooted paths, run off the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpFetch
    {
        private static readonly HttpClient sClient = new HttpClient(new HttpClientHandler { UseCookies = false, AutomaticDecompression = DecompressionMethods.All })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        private readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        private volatile bool mDone;
        private volatile bool mAborted;
        private long mReceived;
        private long mExpected = -1;

        public byte[] Body = new byte[0];
        public long Code;
        public string Reason = string.Empty;
        public string NetworkError;
        public bool TimedOut;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Action OnDone;

        public bool Done { get { return mDone; } }
        public long Received { get { return Interlocked.Read(ref mReceived); } }

        public float Progress
        {
            get
            {
                if (mDone)
                {
                    return 1f;
                }
                long expected = Interlocked.Read(ref mExpected);
                return expected > 0 ? Math.Min(1f, (float)Received / expected) : 0f;
            }
        }

        public void Abort()
        {
            mAborted = !mDone;
            mCancel.Cancel();
        }

        internal static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string rest = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
                bool drive = rest.Length > 1 && rest[1] == ':';
                return drive ? rest : "/" + rest;
            }
            return !url.Contains("://") && Path.IsPathRooted(url) ? url : null;
        }

        public void Start(string url, string method, byte[] body, string contentType, IDictionary<string, string> headers, int timeoutSeconds)
        {
            string path = LocalPath(url);
            Task.Run(() => path != null ? ReadFile(path) : Send(url, method, body, contentType, headers, timeoutSeconds));
        }

        private Task ReadFile(string path)
        {
            try
            {
                Body = File.ReadAllBytes(path);
                Interlocked.Exchange(ref mReceived, Body.Length);
                Code = 200;
                Reason = "OK";
            }
            catch (Exception e)
            {
                NetworkError = "Cannot open file " + path + ": " + e.Message;
            }
            Finish();
            return Task.CompletedTask;
        }

        private async Task Send(string url, string method, byte[] body, string contentType, IDictionary<string, string> headers, int timeoutSeconds)
        {
            if (timeoutSeconds > 0)
            {
                mCancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            }
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType ?? "application/octet-stream");
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> pair in headers)
                        {
                            if (string.Equals(pair.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            {
                                if (request.Content != null)
                                {
                                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(pair.Value);
                                }
                            }
                            else if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && request.Content != null)
                            {
                                request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage response = await sClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, mCancel.Token))
                    {
                        Code = (long)response.StatusCode;
                        Reason = response.ReasonPhrase ?? string.Empty;
                        Headers["STATUS"] = string.Format("HTTP/{0} {1} {2}", response.Version, Code, Reason);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                        {
                            Headers[h.Key] = string.Join(", ", h.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                        {
                            Headers[h.Key] = string.Join(", ", h.Value);
                        }
                        Interlocked.Exchange(ref mExpected, response.Content.Headers.ContentLength ?? -1);
                        using (Stream stream = await response.Content.ReadAsStreamAsync(mCancel.Token))
                        using (MemoryStream buffer = new MemoryStream())
                        {
                            byte[] chunk = new byte[16384];
                            int n;
                            while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, mCancel.Token)) > 0)
                            {
                                buffer.Write(chunk, 0, n);
                                Interlocked.Add(ref mReceived, n);
                            }
                            Body = buffer.ToArray();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                TimedOut = !mAborted;
                NetworkError = TimedOut ? "Request timeout" : "Request aborted";
            }
            catch (HttpRequestException e)
            {
                SocketException socket = e.InnerException as SocketException;
                NetworkError = socket != null && socket.SocketErrorCode == SocketError.HostNotFound
                    ? "Cannot resolve destination host"
                    : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                NetworkError = e.Message;
            }
            Finish();
        }

        private void Finish()
        {
            mDone = true;
            if (OnDone != null)
            {
                OnDone();
            }
        }
    }
}
