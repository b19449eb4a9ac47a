// Stand-in for BestHTTP's HTTPResponse: the status, the whole body (or, when streaming, the fragments not yet
// taken), and whether this delivery is the last of a streamed download.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly object mLock = new object();
        private List<byte[]> mFragments = new List<byte[]>();

        internal HTTPResponse(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; private set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public byte[] Data { get; internal set; }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }

        public Texture2D DataAsTexture2D
        {
            get
            {
                if (Data == null)
                {
                    return null;
                }
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(Data);
                return texture;
            }
        }

        public bool IsStreamingFinished { get; internal set; }

        /// <summary>Hands over the streamed fragments received since the last call, oldest first.</summary>
        public List<byte[]> GetStreamedFragments()
        {
            lock (mLock)
            {
                List<byte[]> taken = mFragments;
                mFragments = new List<byte[]>();
                return taken;
            }
        }

        internal void AddFragment(byte[] fragment)
        {
            lock (mLock)
            {
                mFragments.Add(fragment);
            }
        }
    }
}
