// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP GET/POST (or local file read) that a coroutine can wait on;
// the form builds a url-encoded or multipart body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly HttpFetch mFetch = new HttpFetch();
        private Texture2D mTexture;

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form)
            : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData)
            : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string contentType = null;
            if (postData != null && (headers == null || !headers.TryGetValue("Content-Type", out contentType)))
            {
                contentType = "application/x-www-form-urlencoded";
            }
            mFetch.Start(url, postData != null ? "POST" : "GET", postData, contentType, headers, 0);
        }

        public string url { get; private set; }
        public bool isDone { get { return mFetch.Done; } }
        public float progress { get { return mFetch.Progress; } }
        public override bool keepWaiting { get { return !mFetch.Done; } }

        public string error
        {
            get
            {
                if (!mFetch.Done)
                {
                    return null;
                }
                if (mFetch.NetworkError != null)
                {
                    return mFetch.NetworkError;
                }
                return mFetch.Code >= 400 ? mFetch.Code + " " + mFetch.Reason : null;
            }
        }

        public byte[] bytes { get { return mFetch.Done ? mFetch.Body : new byte[0]; } }

        public string text { get { return mFetch.Done ? DecodeText(mFetch.Body) : string.Empty; } }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                Dictionary<string, string> copy = new Dictionary<string, string>();
                if (mFetch.Done)
                {
                    foreach (KeyValuePair<string, string> pair in mFetch.Headers)
                    {
                        copy[pair.Key.ToUpperInvariant()] = pair.Value;
                    }
                }
                return copy;
            }
        }

        /// <summary>
        /// In this stub the first read builds one Texture2D and every later read returns that same
        /// object, while in Unity each read of texture allocates a new Texture2D.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (mTexture == null)
                {
                    mTexture = new Texture2D(2, 2);
                    LoadImageIntoTexture(mTexture);
                }
                return mTexture;
            }
        }

        /// <summary>
        /// When the bytes are not an image, this stub only resizes the texture to 8 by 8, while
        /// Unity fills it with a small question-mark image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (!tex.LoadImage(bytes))
            {
                tex.Resize(8, 8);
            }
        }

        public void Dispose()
        {
            mFetch.Abort();
        }

        internal static string DecodeText(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
            return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
        }
    }

    public class WWWForm
    {
        private readonly List<string> mNames = new List<string>();
        private readonly List<byte[]> mValues = new List<byte[]>();
        private readonly List<string> mFileNames = new List<string>();
        private readonly List<string> mTypes = new List<string>();
        private readonly string mBoundary = "unity-" + Guid.NewGuid().ToString("N");
        private bool mMultipart;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            mNames.Add(fieldName);
            mValues.Add(e.GetBytes(value ?? string.Empty));
            mFileNames.Add(null);
            // The part's type always names utf-8 here, whatever Encoding e was passed, while
            // Unity's form names the charset of e.
            mTypes.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            mMultipart = true;
            mNames.Add(fieldName);
            mValues.Add(contents ?? new byte[0]);
            mFileNames.Add(fileName ?? fieldName + ".dat");
            mTypes.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = mMultipart
                    ? "multipart/form-data; boundary=" + mBoundary
                    : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    for (int i = 0; i < mNames.Count; i++)
                    {
                        if (!mMultipart)
                        {
                            string pair = (i > 0 ? "&" : string.Empty) + WebUtility.UrlEncode(mNames[i]) + "="
                                + WebUtility.UrlEncode(Encoding.UTF8.GetString(mValues[i]));
                            Write(stream, pair);
                            continue;
                        }
                        string disposition = "form-data; name=\"" + mNames[i] + "\""
                            + (mFileNames[i] != null ? "; filename=\"" + mFileNames[i] + "\"" : string.Empty);
                        Write(stream, "--" + mBoundary + "\r\nContent-Type: " + mTypes[i] + "\r\nContent-disposition: " + disposition + "\r\n\r\n");
                        stream.Write(mValues[i], 0, mValues[i].Length);
                        Write(stream, "\r\n");
                    }
                    if (mMultipart)
                    {
                        Write(stream, "--" + mBoundary + "--\r\n");
                    }
                    return stream.ToArray();
                }
            }
        }

        private static void Write(Stream stream, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            stream.Write(b, 0, b.Length);
        }
    }
}
