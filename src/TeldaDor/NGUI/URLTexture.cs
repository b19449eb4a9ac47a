/*
 * Puts images into the UITexture on the same object, from bytes, from a texture or from a URL. A
 * URL load aborts any earlier request and checks a file cache under persistentDataPath, keyed by
 * the URL's file name. Only on a miss does it send an HTTP request, showing a loading-effect child
 * meanwhile. LoadPicBack shows and caches a successful download and retries failures up to three
 * times through RetryLoadPic, which reuses the saved URL, flag and priority. OnPicLoaded is
 * invoked after loads from the cache, bytes, a texture or a download, and after the final failed
 * retry, but not for the default portrait.
 */
using System;
using BestHTTP;
using UnityEngine;

namespace TeldaDor.NGUI
{
    /// <summary>
    /// 在线加载图片
    /// </summary>
    public class URLTexture : MonoBehaviour
    {
        public Del_PicLoaded OnPicLoaded;
        public delegate void Del_PicLoaded();

        private UITexture mPhoto;
        /// <summary>
        /// Retries used for the current URL; LoadPic resets it and RetryLoadPic restores it.
        /// </summary>
        private int mRetryTimes = 0;
        /// <summary>
        /// The latest request; LoadPicBack ignores callbacks for any other request.
        /// </summary>
        private HTTPRequest mRequest;
        /// <summary>
        /// Cache file name, taken from the last URL segment before its first dot.
        /// </summary>
        private string mTextureName;
        private bool mFullUrl;
        /// <summary>
        /// Saved with mFullUrl so a retry sends the same kind of request; -1 keeps the default
        /// priority.
        /// </summary>
        private int mPriority = -1;

        /// <summary>
        /// URL of the last download attempt; an empty value blocks retries.
        /// </summary>
        [HideInInspector]
        public string LoadUr = string.Empty;

        /// <summary>
        /// 头像
        /// </summary>
        public UITexture Photo
        {
            get
            {
                // Unity reports a destroyed component as equal to null, so after destruction the
                // property returns null and LoadPicBack can detect it.
                if (this == null)
                {
                    return null;
                }
                if (mPhoto == null)
                {
                    mPhoto = GetComponent<UITexture>();
                }
                return mPhoto;
            }

            // The setter ignores assignments; the texture always comes from the UITexture
            // component.
            set
            {

            }
        }

        void OnEnable()
        {
            // Each enable starts with a fresh retry budget.
            mRetryTimes = 0;
        }

        /// <summary>
        /// 停止加载
        /// </summary>
        public void Stop()
        {
            if (mRequest != null && mRequest.State != HTTPRequestStates.Finished)
            {
                mRequest.Abort();
            }
            // Clearing the reference makes a later callback for the aborted request look stale, so
            // LoadPicBack removes the effect instead of retrying.
            mRequest = null;
            RemoveLoadEffect();
        }

        /// <summary>
        /// 这是个下载图片函数
        /// </summary>
        public void LoadPic(string url, bool fullUrl = false, int priority = -1)
        {
            mRetryTimes = 0;
            // These early returns happen before the old request is aborted, so an earlier download
            // keeps running and may still land.
            if (!GM.NM.IsNetReachable() || url == null || url.Equals(string.Empty))
            {
                return;
            }

            if (mRequest != null && mRequest.State != HTTPRequestStates.Finished)
            {
                mRequest.Abort();
            }
            mRequest = null;

            // A URL containing default.png gets the built-in portrait with no request, and LoadUr
            // keeps its earlier value.
            if (url.Contains("default.png"))
            {
                Photo.mainTexture = GM.DBM.DefaultPortrait;
                return;
            }

            LoadUr = url;
            mFullUrl = fullUrl;
            mPriority = priority;

            // Placeholder only; the try block replaces it or returns.
            Uri uri = new Uri(NetManager.FILES_HOST);
            try
            {
                // Relative URLs are appended to NetManager.FILES_HOST; with fullUrl the string is
                // taken as an absolute URI.
                uri = fullUrl ? new Uri(url) : new Uri(NetManager.FILES_HOST + url);
            }
            catch (Exception e)
            {
                Log.e("invalid url: " + url + "  " + e.ToString());
                return;
            }

            if (uri.ToString().Contains("/"))
            {
                string[] temp = uri.ToString().Split(new char[] { '/' });
                mTextureName = temp[temp.Length - 1];
                // Example: ".../img/user_42.png" gives "user_42". Different URLs ending in the
                // same name share one cache file.
                mTextureName = mTextureName.Split(new char[] { '.' })[0];

                string path = Application.persistentDataPath;
                // Android and other platforms use persistentDataPath + "//" + name, and iOS uses a
                // Data subfolder created on demand. LoadPicBack builds the same path when saving.
                if (MoMoUtils.AndroidPlatform)
                {
                    path = path + "//" + mTextureName;
                }
                else if (MoMoUtils.iOSPlatform)
                {
                    if (!System.IO.Directory.Exists(path + "/Data"))
                    {
                        System.IO.Directory.CreateDirectory(path + "/Data");
                    }
                    path = path + "/Data/" + mTextureName;
                }
                else
                {
                    path = path + "//" + mTextureName;
                }
                if (System.IO.File.Exists(path))
                {
                    Texture2D t = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                    byte[] data = System.IO.File.ReadAllBytes(path);
                    // Saved files have their first two bytes swapped, so they are swapped back
                    // before decoding.
                    byte temp2 = data[0];
                    data[0] = data[1];
                    data[1] = temp2;
                    t.LoadImage(data);
                    Photo.mainTexture = t;

                    if (OnPicLoaded != null)
                    {
                        OnPicLoaded.Invoke();
                    }
                }
                else
                {
                    AddLoadEffect();
                    // LoadPicBack runs for this request when it ends.
                    mRequest = new HTTPRequest(uri, LoadPicBack);
                    if (priority != -1)
                    {
                        mRequest.Priority = priority;
                    }
                    // Each attempt may last at most 10 seconds before it ends as timed out.
                    mRequest.Timeout = TimeSpan.FromSeconds(10);
                    mRequest.Send();
                }
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        public void LoadPic(byte[] data)
        {
            if (data == null)
            {
                return;
            }

            // LoadImage resizes the 0×0 texture to the decoded image. These bytes are not swapped
            // the way cached files are.
            Texture2D t = new Texture2D(0, 0);
            t.LoadImage(data);
            this.GetComponent<UITexture>().mainTexture = t;
            if (OnPicLoaded != null)
            {
                OnPicLoaded.Invoke();
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        public void LoadPic(Texture2D tex)
        {
            Photo.mainTexture = tex;
            if (OnPicLoaded != null)
            {
                OnPicLoaded.Invoke();
            }
        }

        /// <summary>
        /// 重新加载，保留已重试次数
        /// </summary>
        private void RetryLoadPic()
        {
            // LoadPic resets mRetryTimes to 0, so the count is saved and restored; without this
            // the retry limit would never be reached.
            int retryTimes = mRetryTimes;
            LoadPic(LoadUr, mFullUrl, mPriority);
            mRetryTimes = retryTimes;
        }

        /// <summary>
        /// 加载头像后的回调
        /// </summary>
        /// <param name="req">Req.</param>
        /// <param name="resp">Resp.</param>
        private void LoadPicBack(HTTPRequest req, HTTPResponse resp)
        {
            if (Photo == null)
            {
                //图书馆页面因为是对象池，所以每次离开此页面，都会销毁，所以在这加判断
                return;
            }
            // A replaced or stopped request is ignored; its load effect goes unless a newer request
            // still shows it.
            if (req != mRequest)
            {
                if (mRequest == null) RemoveLoadEffect();
                return;
            }

            // States not listed below fall through without any action.
            switch (req.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        Photo.mainTexture = resp.DataAsTexture2D;
                        //下载成功后的委托
                        if (OnPicLoaded != null)
                        {
                            OnPicLoaded.Invoke();
                        }

                        RemoveLoadEffect();

                        // The swap happens after DataAsTexture2D has built the shown texture, so
                        // only the cached file changes; a cache hit in LoadPic swaps the bytes
                        // back.
                        byte[] data = resp.Data;
                        byte temp = data[0];
                        data[0] = data[1];
                        data[1] = temp;

                        //保存图片
                        string path = Application.persistentDataPath;
                        if (MoMoUtils.AndroidPlatform)
                        {
                            path = path + "//" + mTextureName;
                        }
                        else if (MoMoUtils.iOSPlatform)
                        {
                            if (!System.IO.Directory.Exists(path + "/Data"))
                            {
                                System.IO.Directory.CreateDirectory(path + "/Data");
                            }
                            path = path + "/Data/" + mTextureName;
                        }
                        else
                        {
                            path = path + "//" + mTextureName;
                        }

                        // Saving is best effort: a failed write is logged as a warning, and the
                        // shown texture is kept.
                        try
                        {
                            System.IO.FileStream fs = new System.IO.FileStream(path,
                                                                               System.IO.FileMode.OpenOrCreate,
                                                                               System.IO.FileAccess.ReadWrite,
                                                                               System.IO.FileShare.None);
                            fs.Write(data, 0, data.Length);
                            fs.Dispose();
                            fs.Close();
                            fs = null;
                        }
                        catch (Exception e1)
                        {
                            Log.w(e1.ToString());
                        }
                    }
                    //这里是为了下载image不成功的情况。也就是说httpRequist的state是：finish，而resp却不成功的情况。比如获取微信的用户头像
                    else if (!LoadUr.Equals(string.Empty))
                    {
                        // Worked case: the first failure raises the count to 1 and retries, and so
                        // on; the fourth failure finds 3 and gives up, so one URL makes at most 4
                        // requests.
                        if (mRetryTimes < 3)
                        {
                            mRetryTimes++;
                            RetryLoadPic();
                        }
                        else
                        {
                            RemoveLoadEffect();
                            //连续3次请求图片都请求不成功，那么就不在继续请求图片了
                            if (OnPicLoaded != null)
                            {
                                // OnPicLoaded also fires here with no new texture, so listeners
                                // can stop waiting.
                                OnPicLoaded.Invoke();
                            }
                        }
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                // 每个case都先进行重复尝试请求（3次）
                case HTTPRequestStates.Error:
                    // Error, Aborted, TimedOut and ConnectionTimedOut all use the same retry rule
                    // as a failed response above.
                    if (!LoadUr.Equals(string.Empty))
                    {
                        if (mRetryTimes < 3)
                        {
                            mRetryTimes++;
                            RetryLoadPic();
                        }
                        else
                        {
                            RemoveLoadEffect();
                            //连续3次请求图片都请求不成功，那么就不在继续请求图片了
                            if (OnPicLoaded != null)
                            {
                                OnPicLoaded.Invoke();
                            }
                        }
                    }
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    // Only aborts not started by Stop or LoadPic reach here, because those clear
                    // mRequest, and their callbacks are dropped as stale.
                    if (!LoadUr.Equals(string.Empty))
                    {
                        if (mRetryTimes < 3)
                        {
                            mRetryTimes++;
                            RetryLoadPic();
                        }
                        else
                        {
                            RemoveLoadEffect();
                            //连续3次请求图片都请求不成功，那么就不在继续请求图片了
                            if (OnPicLoaded != null)
                            {
                                OnPicLoaded.Invoke();
                            }
                        }
                    }
                    break;

                // Connection to the server timed out.
                case HTTPRequestStates.TimedOut:
                    if (!LoadUr.Equals(string.Empty))
                    {
                        if (mRetryTimes < 3)
                        {
                            mRetryTimes++;
                            RetryLoadPic();
                        }
                        else
                        {
                            RemoveLoadEffect();
                            //连续3次请求图片都请求不成功，那么就不在继续请求图片了
                            if (OnPicLoaded != null)
                            {
                                OnPicLoaded.Invoke();
                            }
                        }
                    }
                    break;

                // The request finished without reaching the server.
                case HTTPRequestStates.ConnectionTimedOut:
                    if (!LoadUr.Equals(string.Empty))
                    {
                        if (mRetryTimes < 3)
                        {
                            mRetryTimes++;
                            RetryLoadPic();
                        }
                        else
                        {
                            RemoveLoadEffect();
                            //连续3次请求图片都请求不成功，那么就不在继续请求图片了
                            if (OnPicLoaded != null)
                            {
                                OnPicLoaded.Invoke();
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 加载时的特效
        /// </summary>
        private void AddLoadEffect()
        {
            // At most one effect child is added, from the GM.DBM._TextureLoadEffect prefab.
            if (gameObject.GetComponentInChildren<URLTextureLoadEffect>() == null)
            {
                NGUITools.AddChild(gameObject, GM.DBM._TextureLoadEffect);
            }
        }

        /// <summary>
        /// 移除加载时的特效
        /// </summary>
        private void RemoveLoadEffect()
        {
            if (gameObject.GetComponentInChildren<URLTextureLoadEffect>() != null)
            {
                Destroy(gameObject.GetComponentInChildren<URLTextureLoadEffect>().gameObject);
            }
        }

        void OnDisable()
        {
            // Disabling removes the effect but leaves the request running; its callback can still
            // set the texture.
            RemoveLoadEffect();
        }

        void OnDestroy()
        {
            OnPicLoaded = null;
            Stop();
        }
    }
}
