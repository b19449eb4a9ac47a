/*
 * Shows an image in the RawImage on the same object. When a cache file under persistentDataPath is
 * named after the URL, it is read from there; otherwise it is downloaded with BestHTTP under a
 * 10-second timeout and then written to that cache. Errors, timeouts and non-success responses are
 * retried up to three times before giving up. mRequest holds the only request whose response
 * counts, and Stop and OnDestroy abort it. OnPicLoaded fires after cache hits, successful
 * downloads, the byte and texture overloads, and final failure.
 */
using System;
using System.IO;
using BestHTTP;
using UnityEngine;
using UnityEngine.UI;

public class URLTextureForUGUI : MonoBehaviour
{
    private int mRetryTimes;
    public Del_PicLoaded OnPicLoaded;

    public RawImage Photo
    {
        get
        {
            // Unity reports a destroyed component as equal to null, so the getter returns null
            // then; LoadPicBack relies on this to drop late responses.
            if (this == null) return null;
            if (mPhoto == null) mPhoto = GetComponent<RawImage>();
            return mPhoto;
        }
    }

    /// <summary>
    /// 当URLTextureForUGUI实例被复用时重置重试次数
    /// </summary>
    private void OnEnable()
    {
        mRetryTimes = 0;
    }

    /// <summary>
    /// 强制请求终止
    /// </summary>
    public void Stop()
    {
        if (mRequest != null) mRequest.Abort();
        RemoveLoadEffect();
    }

    /// <summary>
    /// 加载图片的公共接口，作为加载图片的入口（所有需要加载图片的废话给老子滚一边去掉用LoadPic完事
    /// </summary>
    /// <param name="url">URL地址，如果是网络图片需要开头带http[s]://，如果是资源图片，需要带Assets/Resources之后的地址，不要带后缀</param>
    /// <param name="fullUrl">传递网络图片时设为true，传递以Assets/Resources开头的资源图片时不需要设置此项</param>
    /// <param name="priority">图片加载优先级，值越大表示优先级越高（如果同时有大量图片需要加载可以设置优先级来指定优先加载）</param>
    public void LoadPic(string url, bool fullUrl = false, int priority = -1)
    {
        mRetryTimes = 0;

        // Returns without any callback when the network is unreachable or the URL is null or
        // empty.
        if (!TeldaDor.GM.NM.IsNetReachable() || url == null || url.Equals(String.Empty))
        {
            return;
        }

        mLoadUr = url;
        mFullUrl = fullUrl;
        // Relative paths are appended to FILE_HOST; new Uri throws on a malformed address.
        Uri urlForBestHttp = fullUrl ? new Uri(url) : new Uri(TeldaDor.NetManager.FILE_HOST + url);

        // The cache name is the last path segment cut at its first dot: "img/photo.v2.png" gives
        // "photo", so different URLs with the same base name share one cache file.
        if (url.Contains("/"))
        {
            var temp = url.Split('/');
            mTextureName = temp[temp.Length - 1];
        }
        else
        {
            mTextureName = url;
        }

        mTextureName = mTextureName.Split('.')[0];
        var path = Application.persistentDataPath;
        //在Android平台上不允许直接在数据卷下创建目录，除非有用户允许，下面的代码就是为了解决这个问题
        if ((TeldaDor.MoMoUtils.AndroidPlatform))
        {
            path = path + "//" + mTextureName;
        }
        else if (TeldaDor.MoMoUtils.iOSPlatform)
        {
            // Only iOS uses a Data subfolder, which is created on demand.
            if (!Directory.Exists(path + "/Data"))
            {
                Directory.CreateDirectory(path + "/Data");
            }

            path = path + "/Data/" + mTextureName;
        }
        else
        {
            path = path + "//" + mTextureName;
        }

        // A cached file is used without any network request. Its first two bytes are swapped back
        // before decoding, and clearing mRequest makes any earlier pending response be ignored.
        if (File.Exists(path))
        {
            var tex2dd = new Texture2D(0, 0, TextureFormat.RGBA32, false);
            var datasa = File.ReadAllBytes(path);
            var a =   datasa[0]  ;
            datasa[0] = datasa[1];
            datasa[1] = a;
            ImageConversion.LoadImage( tex2dd ,datasa);
            mRequest = null;
            Photo.texture = tex2dd;

            if (OnPicLoaded != null) OnPicLoaded();
            return;
        }


        AddLoadEffect();

        // The new request replaces mRequest without aborting the old one; responses to the old one
        // are discarded in LoadPicBack.
        mRequest = new HTTPRequest(urlForBestHttp, LoadPicBack);
        // -1 leaves BestHTTP's default priority.
        if (priority != -1) mRequest.Priority = priority;
        mRequest.Timeout = TimeSpan.FromSeconds(10);
        mRequest.Send();
    }

    /// <summary>
    /// 以指定图片的baits来替换UGUI原图
    /// </summary>
    /// <param name="data">byte数组</param>
    public void LoadPic(byte[] data)
    {
        // Sets the texture directly; a download still in flight is not aborted and may replace
        // this texture when it finishes.
        var tex2d = new Texture2D(0, 0);
        ImageConversion.LoadImage(tex2d, data);
        Photo.texture = tex2d;
        if (OnPicLoaded != null) OnPicLoaded();
    }

    /// <summary>
    /// 以指定图片来替换UPUI原图
    /// </summary>
    /// <param name="tex">Texture2d</param>
    public void LoadPic(Texture2D tex)
    {
        Photo.texture = tex;
        if (OnPicLoaded != null) OnPicLoaded();
    }

    /// <summary>
    /// 图片Loaded回调
    /// </summary>
    /// <param name="req"></param>
    /// <param name="resp"></param>
    private void LoadPicBack(HTTPRequest req, HTTPResponse resp)
    {
        if (Photo == null) return;
        // Only the latest request counts; responses to earlier or cleared requests are dropped.
        if (req != mRequest) return;
        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    Photo.texture = resp.DataAsTexture2D;
                    if (OnPicLoaded != null) OnPicLoaded();
                    RemoveLoadEffect();
                    // The swap runs after the texture has been built, so the displayed image is
                    // unaffected; the file gets the swapped order, which the cache-read path
                    // undoes.
                    var bytes = resp.Data;
                    var a   =   bytes[0]   ;
                    bytes[0] = bytes[1];
                    bytes[1] = a;
                    var path = Application.persistentDataPath;
                    //在Android平台上不允许直接在数据卷下创建目录，除非有用户允许，下面的代码就是为了解决这个问题
                    if ((TeldaDor.MoMoUtils.AndroidPlatform))
                    {
                        path = path + "//" + mTextureName;
                    }
                    else if (TeldaDor.MoMoUtils.iOSPlatform)
                    {
                        if (!Directory.Exists(path + "/Data"))
                        {
                            Directory.CreateDirectory(path + "/Data");
                        }
                        path = path + "/Data/" + mTextureName;
                    }
                    else
                    {
                        path = path + "//" + mTextureName;
                    }


                    try
                    {
                        // CreateNew throws if the file already exists and the catch only logs, so
                        // an existing cache file is never overwritten.
                        var fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Dispose();
                        fs.Close();
                        fs = null;
                    }
                    catch (Exception e)
                    {
                        Log.w(e.ToString());
                    }
                }
                else
                {
                    // A non-success status, such as an HTTP error code, is retried the same way as
                    // a transport error.
                    if (!mLoadUr.Equals(String.Empty))
                    {
                        if (mRetryTimes < 3)
                        {
                            mRetryTimes++;
                            // LoadPic resets mRetryTimes to 0, so the incremented value is saved
                            // and restored around the call. Example: failures one to three take it
                            // to 1, 2 and 3, and the fourth failure finds 3 and gives up.
                            var retryTimes = mRetryTimes;
                            LoadPic(mLoadUr, mFullUrl);
                            mRetryTimes = retryTimes;
                        }
                        else
                        {
                            RemoveLoadEffect();
                            // After the last retry OnPicLoaded still fires with the texture
                            // unchanged, so the callback alone does not show success.
                            if (OnPicLoaded != null) OnPicLoaded();
                        }
                    }
                }
                break;

            // A request stopped through Stop or OnDestroy is not sent again.
            case HTTPRequestStates.Aborted:
                break;

            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
            case HTTPRequestStates.ConnectionTimedOut:
            case HTTPRequestStates.TimedOut:
                if (!mLoadUr.Equals(String.Empty))
                {
                    if (mRetryTimes < 3)
                    {
                        mRetryTimes++;
                        var retryTimes = mRetryTimes;
                        LoadPic(mLoadUr, mFullUrl);
                        mRetryTimes = retryTimes;
                    }
                    else
                    {
                        RemoveLoadEffect();
                        if (OnPicLoaded != null) OnPicLoaded();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Called when a download starts; the body is empty.
    /// </summary>
    private void AddLoadEffect()
    {
    }

    private void RemoveLoadEffect()
    {
    }

    private void OnDestroy()
    {
        // Dropping the delegate and aborting the request keep callbacks from reaching a destroyed
        // object.
        OnPicLoaded = null;
        if (mRequest != null) mRequest.Abort();
    }


    ///   回调委托，用于外部捕获加载结果
    public delegate void Del_PicLoaded();
    ///    当前加载图片的请求对象
    private HTTPRequest mRequest;
    ///   用于加载图片的image对象
    private RawImage mPhoto;
    ///    加密到本地的图片名称
    private string mTextureName;
    /// <summary>
    /// Stays empty until LoadPic passes its guard; the retry branches do nothing while it is empty.
    /// </summary>
    private string mLoadUr = string.Empty;
    ///    当前加载的url是否为完整网络地址
    private bool mFullUrl;
}
