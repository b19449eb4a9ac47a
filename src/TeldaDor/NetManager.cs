/*
 * Sends requests to the scoreboard server through BestHTTP and hands back LitJson data. CallNet
 * posts the caller's fields plus the API key to API_URL + api with a 10 s timeout. When expireTime
 * is non-zero, it first serves a reply cached in PlayerPrefs, may skip the network, and stores a
 * successful reply back. Replies are sorted by their "result" value into callback and
 * conditionAction, or into exceptionAction with an "ex" code, while the OnNetWorking,
 * OnNetWorkDone and OnNetWorkError hooks report loading and errors. CallNetByStream downloads a
 * file from API_FILE_URL + api to disk in fragments, and lazily built per-feature controllers are
 * cleared by Release.
 */
using UnityEngine;
using DRAVOVIA.NET;
using System;
using System.Collections;
using BestHTTP.Forms;
using BestHTTP;
using System.IO;
using LitJson;
using System.Text;

namespace TeldaDor
{
    public class NetManager
    {
        /// <summary>
        /// Only OFFLINE is raised by this class, through OnNetStateCallback, when a call starts
        /// without a network.
        /// </summary>
        public enum State
        {
            ERROR,
            TIMEOUT,
            OFFLINE
        }

        // Settings: the host and the tests point these at a server on this machine.
        public static string API_URL = "https://api.scoreboard.example/board/inter/";
        public static string API_FILE_URL = "https://file.scoreboard.example";
        // The other hosts the code names: pictures, the bundles' md5 names, voice, help files, previews.
        public static string FILE_HOST = "http://file.example";
        public static string FILES_HOST = "http://files.example";
        public static string IMAGE_HOST = "http://file.dartboard.example";
        public static string VOICE_HOST = "http://voice-files.example";
        public static string HELP_HOST = "http://files.vendor.example";
        public static string MEDIA_HOST = "http://media.example";
        private const string API_KEY = "YOUR_API_KEY";
        /// <summary>
        /// Measured in seconds; in GetDataFromCache an expired entry is still reported as needing
        /// no renewal when expireTime is at least this value.
        /// </summary>
        private const float CACHE_KEEP_TIME = 600f;

        public delegate void DelNetStateCallback(State state);

        public delegate void Del_OnNetWork(string msg);

        /// <summary>
        /// Receives the reply's "data" node, or a cached copy, on success, and an object holding
        /// only "ex" on failure.
        /// </summary>
        public delegate void Del_RequestBack(JsonData data);
        /// <summary>
        /// Receives the bytes received divided by the total length, normally from 0 to 1.
        /// </summary>
        public delegate void Del_RequestProgressBack(float progress);


        public DelNetStateCallback OnNetStateCallback;
        /// <summary>
        /// In CallNet these fire only when needLoading is true. OnNetWorkError receives either the
        /// server's msg text or a fixed key string, and CallNetByStream calls it for an
        /// unsuccessful response regardless of any loading flag.
        /// </summary>
        public Del_OnNetWork OnNetWorking;
        public Del_OnNetWork OnNetWorkDone;
        public Del_OnNetWork OnNetWorkError;

        private NetworkReachability mCurrentNetworkType;
        /// <summary>
        /// Returns true for carrier data or a local network and false for NotReachable or any other
        /// value; mCurrentNetworkType only records the last value seen and does not affect the
        /// result.
        /// </summary>
        public bool IsNetReachable()
        {
            if (mCurrentNetworkType != Application.internetReachability)
            {
                mCurrentNetworkType = Application.internetReachability;
            }
            switch (Application.internetReachability)
            {
                case NetworkReachability.NotReachable:
                    return false;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return true;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Anything other than a local network counts as cellular here, including NotReachable.
        /// </summary>
        public bool IsCellPhone()
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return true;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the cached data whenever a non-empty entry exists, whatever its age; renew tells
        /// CallNet whether it must still ask the server.
        /// </summary>
        public JsonData GetDataFromCache(string api, Hashtable fields, float expireTime, out bool renew)
        {
            // The key is API_URL + api followed by every field value in the Hashtable's
            // enumeration order except the one under "md5", passed through Utils.Encrypt. For
            // example, fields {id: 7, md5: x} give API_URL + api + "7", so calls differing only in
            // md5 share one entry; null fields give just the URL.
            StringBuilder tHashRimFull = new StringBuilder();
            if (fields != null)
                foreach (DictionaryEntry item in fields)
                {
                    if (!item.Key.ToString().Equals("md5"))
                    {
                        tHashRimFull.Append(item.Value);
                    }
                }
            // renew starts true, so a missing timestamp, or an exception before the age check,
            // leaves the caller going to the server.
            renew = true;
            try
            {
                //检测时间
                if (PlayerPrefs.HasKey("cacheDataTime" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString())))
                {
                    string tTime = PlayerPrefs.GetString("cacheDataTime" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString()), string.Empty);
                    if (tTime.Length > 0)
                    {
                        // The stored time is parsed with the current culture, as CallNet wrote it
                        // with DateTime.Now.ToString(); a string that fails to parse throws, and
                        // the catch below returns null.
                        DateTime ctime = Convert.ToDateTime(tTime);
                        // Age in seconds is compared with expireTime. With expireTime 60 and an
                        // entry stored 90 s ago, the timestamp is deleted and renew is true. With
                        // expireTime 600 and 900 s, renew is false because 600 reaches
                        // CACHE_KEEP_TIME. With any entry stored 30 s ago against 60, renew is
                        // false.
                        if ((DateTime.Now - ctime).TotalSeconds > expireTime)
                        {
                            if (expireTime >= CACHE_KEEP_TIME)
                            {
                                renew = false;
                            }
                            else
                            {
                                // Only the timestamp is removed; the data entry stays and is still
                                // returned below, so the caller receives the old data first and
                                // the server's reply afterwards.
                                PlayerPrefs.DeleteKey("cacheDataTime" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString()));
                                renew = true;
                            }
                        }
                        else
                        {
                            renew = false;
                        }
                    }
                }
                else
                {
                    renew = true;
                }

                //缓存
                if (PlayerPrefs.HasKey("cacheData" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString())))
                {
                    // Stored data is encrypted JSON; it is decrypted and parsed here, whatever the
                    // timestamp checks above decided.
                    string tData = PlayerPrefs.GetString("cacheData" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString()), string.Empty);
                    if (!tData.Equals(string.Empty))
                    {
                        string originData = Utils.Decrypt(tData);
                        Log.i("load data frome cache by api: '" + api + "' with data: " + originData, Color.cyan);
                        return JsonMapper.ToObject(originData);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a bad date or unparseable JSON, is logged and the method
                // returns null; CallNet then treats it as a cache miss.
                Log.e(e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Uses the same key as GetDataFromCache but deletes only the data entry, leaving its
        /// timestamp; returns true only if a non-empty entry was there.
        /// </summary>
        public bool RemoveDataFromCache(string api, Hashtable fields)
        {
            StringBuilder tHashRimFull = new StringBuilder();
            if (fields != null)
                foreach (DictionaryEntry item in fields)
                {
                    if (!item.Key.ToString().Equals("md5"))
                    {
                        tHashRimFull.Append(item.Value);
                    }
                }
            string tData = PlayerPrefs.GetString("cacheData" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString()), string.Empty);
            if (!tData.Equals(string.Empty))
            {
                PlayerPrefs.DeleteKey("cacheData" + Utils.Encrypt(API_URL + api + tHashRimFull.ToString()));
                return true;
            }
            return false;
        }
        /// <summary>
        /// An expireTime of 0 turns caching off both ways: there is no cache read before the
        /// request and no cache write after it. callback and conditionAction receive the same data,
        /// conditionAction first, and conditionData supplies binary form parts.
        /// </summary>
        public void CallNet(string api, Hashtable fields, Del_RequestBack callback = null, bool needLoading = true, float expireTime = 0, Hashtable conditionData = null, Del_RequestBack conditionAction = null, Del_RequestBack exceptionAction = null)
        {
            // Offline calls never reach the cache or the loading hooks; only OnNetStateCallback
            // and exceptionAction, with ex -1, are told.
            if (!IsNetReachable())//无网络直接回调
            {
                if (OnNetStateCallback != null)
                {
                    OnNetStateCallback(State.OFFLINE);
                }
                if (exceptionAction != null)
                {
                    JsonData failJD = new JsonData();
                    failJD["ex"] = -1;
                    exceptionAction(failJD);
                }
                return;
            }

            if (expireTime != 0) //检测缓存
            {
                bool tRenew = false;
                JsonData iCacheData = GetDataFromCache(api, fields, expireTime, out tRenew);
                // On a cache hit the callers get the cached data at once. If renew is true the
                // method goes on to the server, so callback and conditionAction can run twice for
                // one call: first with cached data, then with the server reply.
                if (iCacheData != null)
                {
                    if (conditionAction != null)
                    {
                        conditionAction(iCacheData);
                    }
                    if (callback != null)
                    {
                        callback(iCacheData);
                    }
                    // With no renewal needed, the request is skipped entirely; OnNetWorkDone fires
                    // here even though OnNetWorking never did.
                    if (!tRenew)
                    {
                        if (needLoading && OnNetWorkDone != null)
                        {
                            OnNetWorkDone(string.Empty);
                        }
                        return;
                    }
                }
            }

            if (needLoading && OnNetWorking != null)
            {
                OnNetWorking(string.Empty);
            }
            // The handler runs once the request ends; OnNetWorkDone fires first, before any result
            // is examined, whenever needLoading is set.
            HTTPRequest request = RequestInit(api, (req, resp) =>
            {
                if (needLoading && OnNetWorkDone != null)
                {
                    OnNetWorkDone(string.Empty);
                }
                // The "ex" codes sent to exceptionAction are 0 for a reply whose result is 0 or
                // unreadable, and 2 for a timeout. Code 1 covers any other result, any other end
                // state, or a missing response; -1 comes from the offline path above.
                if (resp != null)
                {
                    switch (req.State)
                    {
                        case HTTPRequestStates.Finished:
                            string tData = resp.DataAsText;
                            JsonData jsonData = new JsonData();
                            // tResult stays 0 when the body is not JSON or has no integer
                            // "result", so such replies take the result-0 path; if "msg" cannot be
                            // read there, the inner catch logs it.
                            int tResult = 0;
                            try
                            {
                                jsonData = JsonMapper.ToObject(tData);
                                tResult = (int)jsonData["result"];
                            }
                            catch (Exception)
                            {
                                Log.e("no result found from call back data:  " + tData);
                            }
                            switch (tResult)
                            {
                                case 0:
                                    Log.w("the original data is ： " + tData + "$from" + req.Uri.ToString());
                                    if (exceptionAction != null)
                                    {
                                        JsonData failJD = new JsonData();
                                        failJD["ex"] = 0;
                                        exceptionAction(failJD);
                                    }
                                    if (needLoading && OnNetWorkError != null)
                                    {
                                        try
                                        {
                                            OnNetWorkError(jsonData["msg"].ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.e("json data error " + ex.ToString());
                                        }
                                    }
                                    break;
                                case 1:
                                    // Only the "data" node is passed on and cached; "result" and
                                    // "msg" are not kept.
                                    JsonData mData = jsonData["data"];
                                    // The log cuts API_URL off the front of the request URI to
                                    // show just the api part.
                                    Log.i("< '" + req.Uri.ToString().Substring(API_URL.Length) + "' > back data: " + mData.ToJson(), Color.yellow);
                                    if (expireTime != 0)
                                    {
                                        try
                                        {
                                            // The write key mirrors the read key in
                                            // GetDataFromCache. The request URI takes the place of
                                            // API_URL + api, and the field texts follow in the
                                            // order they were added, skipping md5 and the key
                                            // field this method appends, so only the caller's
                                            // values count.
                                            StringBuilder tStringBuilder = new StringBuilder();
                                            if (req.FieldCollector != null)
                                                foreach (HTTPFieldData item in req.FieldCollector.Fields)
                                                {
                                                    if (item.Name != "md5" && item.Name != "key")
                                                    {
                                                        tStringBuilder.Append(item.Text);
                                                    }
                                                }

                                            string finalKey = req.Uri.ToString() + tStringBuilder.ToString();
                                            // If the stored entry already equals the new data,
                                            // only the timestamp is refreshed, and the break
                                            // leaves the result switch before conditionAction and
                                            // callback, so this server reply is not passed to the
                                            // callers.
                                            if (Utils.Decrypt(PlayerPrefs.GetString("cacheData" + Utils.Encrypt(finalKey), string.Empty)).Equals(mData.ToJson()))
                                            {
                                                PlayerPrefs.SetString("cacheDataTime" + Utils.Encrypt(finalKey), DateTime.Now.ToString());
                                                Log.i("same cache data with: '" + req.Uri.ToString() + "' , no need to replace");
                                                break;
                                            }
                                            else
                                            {
                                                // New or changed data replaces the entry in
                                                // encrypted form, with the timestamp set to now; if
                                                // caching throws, it is logged and the callbacks
                                                // below still run.
                                                PlayerPrefs.SetString("cacheData" + Utils.Encrypt(finalKey), Utils.Encrypt(mData.ToJson()));
                                                PlayerPrefs.SetString("cacheDataTime" + Utils.Encrypt(finalKey), DateTime.Now.ToString());
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            Log.e("data cache failed");
                                        }
                                    }

                                    // conditionAction always runs before callback, and both
                                    // receive the same data node.
                                    if (conditionAction != null)
                                    {
                                        conditionAction(mData);
                                    }
                                    if (callback != null)
                                    {
                                        callback(mData); //根据返回值执行不同的方法
                                    }
                                    break;
                                // Any result other than 0 or 1 is reported as a generic network
                                // error with ex 1.
                                default:
                                    if (needLoading && OnNetWorkError != null)
                                    {
                                        OnNetWorkError("MNetWrokError");
                                    }
                                    if (exceptionAction != null)
                                    {
                                        JsonData failJD = new JsonData();
                                        failJD["ex"] = 1;
                                        exceptionAction(failJD);
                                    }
                                    Log.w("the original data is ： " + tData + "$from" + req.Uri.ToString());
                                    break;
                            }
                            break;
                        // Both timeout states, including the 10 s request timeout set below, give
                        // ex 2 and the timeout key string.
                        case HTTPRequestStates.TimedOut:
                        case HTTPRequestStates.ConnectionTimedOut:
                            if (needLoading && OnNetWorkError != null)
                            {
                                OnNetWorkError("MNextWorkTimeOut");
                            }
                            if (exceptionAction != null)
                            {
                                JsonData failJD = new JsonData();
                                failJD["ex"] = 2;
                                exceptionAction(failJD);
                            }
                            break;
                        default:
                            if (needLoading && OnNetWorkError != null)
                            {
                                OnNetWorkError("MNetWrokError");
                            }
                            if (exceptionAction != null)
                            {
                                JsonData failJD = new JsonData();
                                failJD["ex"] = 1;
                                exceptionAction(failJD);
                            }
                            break;
                    }
                }
                else if (req.Exception != null)
                {
                    // No response but a recorded exception is handled like any other generic
                    // error, with ex 1.
                    if (needLoading && OnNetWorkError != null)
                    {
                        OnNetWorkError("MNetWrokError");
                    }
                    if (exceptionAction != null)
                    {
                        JsonData failJD = new JsonData();
                        failJD["ex"] = 1;
                        exceptionAction(failJD);
                    }
                }
                else
                {
                    if (needLoading && OnNetWorkError != null)
                    {
                        OnNetWorkError("MNetWrokError");
                    }
                    if (exceptionAction != null)
                    {
                        JsonData failJD = new JsonData();
                        failJD["ex"] = 1;
                        exceptionAction(failJD);
                    }
                }
            });

            // The API key field is added only when fields is not null, so a call without fields
            // sends no key; conditionData is still attached.
            if (fields != null)
            {
                foreach (DictionaryEntry item in fields)
                {
                    request.AddField(item.Key.ToString(), item.Value.ToString());
                }
                request.AddField("key", API_KEY);
            }
            if (conditionData != null)
            {
                foreach (DictionaryEntry item in conditionData)
                {
                    // Each conditionData value must be a byte array; any other type throws
                    // InvalidCastException here, before Send.
                    request.AddBinaryData(item.Key.ToString(), (byte[])item.Value);
                }
            }

            // After 10 s the request ends in a timeout state, which the TimedOut cases above
            // handle.
            request.Timeout = TimeSpan.FromSeconds(10);
            request.Send();
        }

        /// <summary>
        /// Downloads api from the file host into path, size MB per fragment, with a timeout of time
        /// seconds. The callback gets "result": 1 on success, -2 for an unsuccessful response, -1
        /// for an error or abort, and 0 for a timeout.
        /// </summary>
        /// <summary>
        /// Writes a streamed download's fragments to the file, opened with the given mode.
        /// </summary>
        public static void WriteFragments(string path, System.Collections.Generic.List<byte[]> fragments, FileMode mode)
        {
            // Opens the file once per call: FileMode.Create truncates any existing file and Append
            // adds to its end. Fragments are written in list order, and the stream is closed after
            // the last one.
            using (FileStream fs = new FileStream(path, mode))
                foreach (byte[] data in fragments)
                {
                    fs.Write(data, 0, data.Length);
                }
        }

        /// <summary>
        /// Unlike CallNet, this calls callback every time the request ends, but not during
        /// Processing, not when offline and not when a duplicate is found; time is the timeout in
        /// seconds.
        /// </summary>
        public void CallNetByStream(string api, string path, Del_RequestBack callback, Del_RequestProgressBack progressCallback = null, int size = 5, int time = 60)
        {
            if (!IsNetReachable())//无网络直接回调
            {
                if (OnNetStateCallback != null)
                {
                    OnNetStateCallback(State.OFFLINE);
                }
                return;
            }
            // The download is skipped if any queued request's URI contains api as a substring, so
            // a second request for the same file while one is queued returns without calling
            // callback.
            foreach (var item in BestHTTP.HTTPManager.RequestQueue)
            {
                Log.i(item.Uri);
                if (item.Uri.ToString().Contains(api))
                {
                    Log.w("same requst about: " + api);
                    return;
                }
            }

            Log.i("Send To Sever by stream: **** <'" + api + "'>", Color.green);

            // api is appended directly to API_FILE_URL, with no separator added in between.
            Uri uri = new Uri(API_FILE_URL + api);
            // Shared by the handler across its calls: the first batch of fragments creates or
            // truncates the file, and every later batch appends.
            bool fileStarted = false;
            HTTPRequest request = new HTTPRequest(uri, (req, resp) =>
            {
                JsonData jsonData = new JsonData();
                switch (req.State)
                {
                    // BestHTTP calls the handler repeatedly while streaming; each Processing call
                    // writes the fragments gathered so far and returns without calling callback.
                    case HTTPRequestStates.Processing:
                        var parts = resp.GetStreamedFragments();
                        if (parts != null)
                        {
                            WriteFragments(path, parts, fileStarted ? FileMode.Append : FileMode.Create);
                            fileStarted = true;
                        }
                        return;

                    // The request finished without any problem.  
                    case HTTPRequestStates.Finished:
                        if (resp.IsSuccess)
                        {
                            // Leftover fragments are written when the download ends. A successful
                            // response not yet marked as fully streamed leaves jsonData empty, and
                            // callback receives that empty object.
                            var dta = resp.GetStreamedFragments();

                            // Write out the downloaded data to a file:
                            if (dta != null)
                                WriteFragments(path, dta, fileStarted ? FileMode.Append : FileMode.Create);
                            if (resp.IsStreamingFinished)
                            {
                                Log.i("download finished!");
                                jsonData["result"] = 1;
                                jsonData["path"] = path;
                            }
                        }
                        else
                        {
                            // An unsuccessful HTTP response calls OnNetWorkError even though this
                            // method has no needLoading switch.
                            jsonData["result"] = -2;
                            jsonData["path"] = string.Empty;
                            if (OnNetWorkError != null)
                            {
                                OnNetWorkError("MNetWrokError");
                            }
                        }
                        break;
                    // Processing the request up to an error occured.  
                    case HTTPRequestStates.Error:
                    case HTTPRequestStates.Aborted:
                        jsonData["result"] = -1;
                        jsonData["path"] = string.Empty;
                        break;
                    // Connecting to the server is timed out.  
                    case HTTPRequestStates.ConnectionTimedOut:
                    // The request didn't finished in the given time. 
                    case HTTPRequestStates.TimedOut:
                        jsonData["result"] = 0;
                        jsonData["path"] = string.Empty;
                        break;
                    default:
                        jsonData["result"] = -1;
                        jsonData["path"] = string.Empty;
                        break;
                }
                if (callback != null)
                {
                    callback(jsonData);
                }
            });

            request.UseStreaming = true;
            // This is the fragment size in bytes: the default 5 gives 5 * 1024 * 1024 = 5,242,880;
            // because the product is an int, a size of 2048 or more overflows.
            request.StreamFragmentSize = size * 1024 * 1024; // size in megabytes

            request.Timeout = TimeSpan.FromSeconds(time);

            request.OnProgress = (r, d, l)=>
            {
                if (progressCallback != null)
                {
                    // d is the bytes received and l the total length; 2,621,440 of 5,242,880 gives
                    // 0.5. Float division by a zero length yields NaN or infinity instead of
                    // throwing.
                    float progress = (float)d / l;
                    progressCallback.Invoke(progress);
                }
            };
            request.Send();
        }
        
        /// <summary>
        /// Every CallNet request is a POST to API_URL + api with the given finished handler.
        /// </summary>
        private HTTPRequest RequestInit(string api, OnRequestFinishedDelegate methon)
        {
            return (new HTTPRequest(new Uri(API_URL + api), HTTPMethods.Post, methon));
        }

        /// <summary>
        /// Only nulls the cached controllers, so the next accessor read builds new ones; it
        /// destroys no GameObject, so existing OnlineGameController and OnlineVideoNetController
        /// objects remain under GM.
        /// </summary>
        public void Release()
        {
            mUserNetController = null;
            mPlayerNetController = null;
            mGuestNetController = null;
            mShopNetController = null;
            mGameNetController = null;
            mEmailNetController = null;
            mInfoNetController = null;
            mOnlineGameController = null;
            mOnlineVideoController = null;
            mAbNetController = null;
            mSyncNetController = null;
            mMessageNetController = null;
        }

        #region 网络控制器

        private MessageNetController mMessageNetController;

        /// <summary>
        /// Each controller accessor creates its controller on first read and keeps it until
        /// Release.
        /// </summary>
        public MessageNetController MsgNet
        {
            get
            {
                if (mMessageNetController == null)
                {
                    mMessageNetController = new MessageNetController();
                }
                return mMessageNetController;
            }
        }

        private SyncNetController mSyncNetController;

        public SyncNetController SyncNet
        {
            get
            {
                if (mSyncNetController == null)
                {
                    mSyncNetController = new SyncNetController();
                }
                return mSyncNetController;
            }
        }

        private AbNetController mAbNetController;

        public AbNetController AbNet
        {
            get
            {
                if (mAbNetController == null)
                {
                    mAbNetController = new AbNetController();
                }
                return mAbNetController;
            }
        }

        private NewsNetController mInfoNetController;

        public NewsNetController NewsNet
        {
            get
            {
                if (mInfoNetController == null)
                {
                    mInfoNetController = new NewsNetController();
                }
                return mInfoNetController;
            }
        }

        private GameNetController mGameNetController;

        public GameNetController GameNet
        {
            get
            {
                if (mGameNetController == null)
                {
                    mGameNetController = new GameNetController();
                }
                return mGameNetController;
            }
        }

        private EmailNetController mEmailNetController;

        public EmailNetController EmailNet
        {
            get
            {
                if (mEmailNetController == null)
                {
                    mEmailNetController = new EmailNetController();
                }
                return mEmailNetController;
            }
        }

        private UserNetController mUserNetController;

        public UserNetController UserNet
        {
            get
            {
                if (mUserNetController == null)
                {
                    mUserNetController = new UserNetController();
                }
                return mUserNetController;
            }
        }

        private PlayerNetController mPlayerNetController;

        public PlayerNetController PlayerNet
        {
            get
            {
                if (mPlayerNetController == null)
                {
                    mPlayerNetController = new PlayerNetController();
                }
                return mPlayerNetController;
            }
        }


        private GuestNetController mGuestNetController;

        public GuestNetController GuestNet
        {
            get
            {
                if (mGuestNetController == null)
                {
                    mGuestNetController = new GuestNetController();
                }
                return mGuestNetController;
            }
        }

        private ShopNetController mShopNetController;

        public ShopNetController ShopNet
        {
            get
            {
                if (mShopNetController == null)
                {
                    mShopNetController = new ShopNetController();
                }
                return mShopNetController;
            }
        }

        private OnlineGameNetController mOnlineGameController;

        /// <summary>
        /// Unlike the plain controllers, this one is a component on its own GameObject parented to
        /// GM, so it lives through scene loads with GM; reading it creates GM through GM.Me if none
        /// exists.
        /// </summary>
        public OnlineGameNetController OnlineNet
        {
            get
            {
                if (mOnlineGameController == null)
                {
                    mOnlineGameController = new GameObject("OnlineGameController", typeof(OnlineGameNetController)).GetComponent<OnlineGameNetController>();
                    mOnlineGameController.transform.SetParent(GM.Me.transform);
                }
                return mOnlineGameController;
            }
        }

        private OnlineVideoNetController mOnlineVideoController;
        public OnlineVideoNetController OnlineVideoNet
        {
            get
            {
                // Outside play mode this returns null instead of creating an object, and it keeps
                // doing so until one is created during play.
                if (mOnlineVideoController == null && Application.isPlaying)
                {
                    mOnlineVideoController = new GameObject("OnlineVideoNetController", typeof(OnlineVideoNetController)).GetComponent<OnlineVideoNetController>();
                    mOnlineVideoController.transform.SetParent(GM.Me.transform);
                }
                return mOnlineVideoController;
            }
        }

        #endregion
    }
}
