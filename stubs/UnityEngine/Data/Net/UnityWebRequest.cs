// Stand-in for UnityEngine.Networking's UnityWebRequest and its handlers: a real HTTP call through System.Net.Http
// (or a local file read), awaited by a coroutine through the AsyncOperation that SendWebRequest returns.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] mData;

        /// <summary>
        /// This handler reports done only once the request hands it the body, and that happens on
        /// the first read of UnityWebRequest.isDone after the fetch finishes. Unity's
        /// DownloadHandler.isDone turns true on its own.
        /// </summary>
        public bool isDone { get { return mData != null; } }
        public byte[] data { get { return mData; } }
        public string text { get { return mData == null ? string.Empty : WWW.DecodeText(mData); } }

        internal virtual void Receive(byte[] body)
        {
            mData = body;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }
        public override bool isDone { get { return webRequest.isDone; } }
        public override float progress { get { return webRequest.downloadProgress; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        private readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private HttpFetch mFetch;
        private bool mHandled;

        public UnityWebRequest()
            : this(null, kHttpVerbGET, null, null)
        {
        }

        public UnityWebRequest(string url)
            : this(url, kHttpVerbGET, null, null)
        {
        }

        public UnityWebRequest(string url, string method)
            : this(url, method, null, null)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.AbsoluteUri; } }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone
        {
            get
            {
                if (mFetch == null || !mFetch.Done)
                {
                    return false;
                }
                if (!mHandled)
                {
                    mHandled = true;
                    if (downloadHandler != null && mFetch.NetworkError == null)
                    {
                        downloadHandler.Receive(mFetch.Body);
                    }
                }
                return true;
            }
        }

        public long responseCode { get { return isDone ? mFetch.Code : 0; } }
        public float downloadProgress { get { return mFetch == null ? 0f : mFetch.Progress; } }
        public ulong downloadedBytes { get { return mFetch == null ? 0UL : (ulong)mFetch.Received; } }

        public Result result
        {
            get
            {
                if (!isDone)
                {
                    return Result.InProgress;
                }
                if (mFetch.NetworkError != null)
                {
                    return Result.ConnectionError;
                }
                // This stub never reports DataProcessingError, which Unity can return when a
                // download handler fails to process the data.
                return mFetch.Code >= 400 ? Result.ProtocolError : Result.Success;
            }
        }

        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }

        public string error
        {
            get
            {
                switch (result)
                {
                    case Result.ConnectionError:
                        return mFetch.NetworkError;
                    case Result.ProtocolError:
                        return "HTTP/1.1 " + mFetch.Code + " " + mFetch.Reason;
                    default:
                        return null;
                }
            }
        }

        public void SetRequestHeader(string name, string value)
        {
            mHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string value;
            return mHeaders.TryGetValue(name, out value) ? value : null;
        }

        public string GetResponseHeader(string name)
        {
            string value;
            return isDone && mFetch.Headers.TryGetValue(name, out value) ? value : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (mFetch != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent");
            }
            mFetch = new HttpFetch();
            byte[] body = uploadHandler == null ? null : uploadHandler.data ?? new byte[0];
            string contentType = GetRequestHeader("Content-Type")
                ?? (uploadHandler != null ? uploadHandler.contentType : null) ?? "application/octet-stream";
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            mFetch.OnDone = () => EngineLoop.Post(() =>
            {
                if (isDone)
                {
                    op.SetDone();
                }
            });
            mFetch.Start(url, method, body, contentType, mHeaders, timeout);
            return op;
        }

        public void Abort()
        {
            if (mFetch != null)
            {
                mFetch.Abort();
            }
        }

        /// <summary>
        /// This Dispose only aborts the fetch. Unity's Dispose also disposes the attached download
        /// and upload handlers by default, while the handlers' Dispose bodies here are empty.
        /// </summary>
        public void Dispose()
        {
            Abort();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }
    }
}
