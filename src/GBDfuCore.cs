/*
 * Wraps a native Android bridge object for Bluetooth LE firmware updates and turns its string
 * callbacks into DFUTag events on one delegate. Ready obtains the bridge, checks BLE support,
 * enables the service listener and starts a coroutine that copies the bundled hex file from
 * streaming assets to a writable path, then raises FILE_READY. Search, StartUpload and
 * OpenFileChooser forward to the bridge, and the On handlers map its replies to tags.
 * StopDFUListener turns the listener off, clears the delegate and destroys the object a second
 * later.
 */
using UnityEngine;
using System.Collections;
using System.IO;

using TeldaDor;

public class GBDfuCore : MonoSingleton<GBDfuCore> {


    public enum DFUTag
    { 
        NO_DEVICE,
        DEVICE_FOUND,
        FILE_READY,
        CONNECTING,
        CONNECTED,
        DISCONNECTING,
        DISCONNECTED,
        ABORTED,
        COMPLETED,
        STARTED,
        STARTING,
        ERROR,
        PROGRESS
    }

    public delegate void Del_OnDfuInfo(DFUTag tag,string message);
    /// <summary>
    /// Single subscriber slot; each place that raises an event checks it for null first, and
    /// StopDFUListener sets it back to null.
    /// </summary>
    public Del_OnDfuInfo OnDfuInfo_Callback;

    private string HexFileName = "GB3240.hex";
    /// <summary>
    /// Stays empty until CreateFile resolves it, so StartUpload sends an empty path if called
    /// before the copy has begun.
    /// </summary>
    private string HexFilePath = string.Empty;

    private const string PACK_NAME = "com.wiki.gb.dfu.GBDFUBridge";

    /// <summary>
    /// Set only in Ready; Search, StartUpload and OpenFileChooser use it directly, so they need
    /// Ready to have run first.
    /// </summary>
    private AndroidJavaObject mAndroidJavaObject;

	void Start () {
	}

    public void StopDFUListener()
    {
        // The catch covers both a bridge that was never created and a failing Java call; either
        // way the delegate is still cleared and the object destroyed.
        try
        {
            mAndroidJavaObject.Call("ToggleDfuServiceListener", false);
        }
        catch(System.Exception)
        {
            Log.e("dfu class destroyed");   
        }

        OnDfuInfo_Callback = null;
        // The second argument is a delay in seconds before Unity destroys the GameObject.
        Destroy(gameObject, 1);   
    }

    public void Ready()
    {
        AndroidJavaClass activityClass = new AndroidJavaClass(PACK_NAME);
        mAndroidJavaObject = activityClass.CallStatic<AndroidJavaObject>("Current");
        bool isSupport = mAndroidJavaObject.Call<bool>("isBLESupported");
        if (isSupport)
        {
	        // Only prompts when BLE is switched off; setup continues straight away without waiting
	        // for the dialog's outcome.
	        if(!mAndroidJavaObject.Call<bool>("isBLEEnabled"))
	        {
	        	mAndroidJavaObject.Call("showBLEDialog");
	        }
            
            mAndroidJavaObject.Call("ToggleDfuServiceListener", true);
            mAndroidJavaObject.Call("Init");
            StartCoroutine(CreateFile());

        }
        else
        {

            Log.i("Sorry, your device not supported!");  
        }
    }

    public void OpenFileChooser()
    {
        mAndroidJavaObject.Call("OpenFileChooser");

    }

    public void Search()
    {
        mAndroidJavaObject.Call("StartScan");

    }

    void OnDfuSearchResult(string result)
    {
        // Only the exact string "1" counts as found; any other value, including an empty one,
        // raises NO_DEVICE.
        if (result.Equals("1"))
        {
            Log.i("device found!");
            if (OnDfuInfo_Callback != null)
            {
                OnDfuInfo_Callback(DFUTag.DEVICE_FOUND, string.Empty);
            }
        }
        else
        {
            Log.i("no device");
            if(OnDfuInfo_Callback != null)
            {
                OnDfuInfo_Callback(DFUTag.NO_DEVICE, string.Empty);
            }
        }
    }

    IEnumerator CreateFile()
    {
        // Removes any earlier copy at the same path first, so the File.Exists check below normally
        // takes the create branch.
        DeleteFile();


        HexFilePath = GM.DBM.FormerPath(HexFileName);

        Log.i("File path is " + HexFilePath);

        Stream tS = null;
        if (!File.Exists(HexFilePath))
        {
            tS = File.Create(HexFilePath);
      
            Log.i("文件不存在，创建空文件hex");
        }
        else
        {
            tS = File.Open(HexFilePath, FileMode.Open);
        }

        string tStreamPath = GetUpdateFilePath();
      
        WWW tw = new WWW(tStreamPath);
        yield return tw;

        // When isDone is false the write and the closing of the stream are skipped, but FILE_READY
        // is raised either way.
        if (tw.isDone)
        {
            tS.Write(tw.bytes, 0, tw.bytes.Length);
            tS.Close();
            tS.Dispose();
            tw.Dispose();
        }
        if (OnDfuInfo_Callback != null)
        {
            OnDfuInfo_Callback(DFUTag.FILE_READY, string.Empty);
        }
        Log.i("文件复制完毕");

    }

    private void DeleteFile()
    {
        string configPath = GM.DBM.FormerPath(HexFileName);

        if (File.Exists(configPath))
        {
            File.Delete(configPath);

            Log.i("文件已经删除");
        }
    }

    public void StartUpload()
    {
        mAndroidJavaObject.Call("StartUpload", HexFilePath, 10);
    }

    void OnDfuonProgressChanged(string progress)
    {
        Log.i("升级进度" + progress);
        if (OnDfuInfo_Callback != null)
        {
            OnDfuInfo_Callback(DFUTag.PROGRESS, progress);
        }

    }


    void OnDfuDeviceState(string state)
    {
        // int.Parse throws on a non-numeric string, and integers outside -1 to 2 raise no event;
        // for example "2" maps to CONNECTED and "0" to DISCONNECTED.
        switch (int.Parse(state))
        {
            case -1:
                Log.i("device disconnecting!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.DISCONNECTING, string.Empty);
                }
                break;
            case 0:
                Log.i("device disconnected!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.DISCONNECTED, string.Empty);
                }
                break;
            case 1:
                Log.i("device connecting!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.CONNECTING, string.Empty);
                }
                break;
            case 2:
                Log.i("device connected!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.CONNECTED, string.Empty);
                }
                break;
        }
    }

    void OnDfuState(string state)
    {
        // Same numbering as OnDfuDeviceState but for the update itself: -1 aborted, 0 starting, 1
        // started, 2 completed; other integers are ignored.
        switch (int.Parse(state))
        {
            case -1:
                Log.i("dfu aborted!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.ABORTED, string.Empty);
                }
                break;
            case 0:
                Log.i("dfu starting!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.STARTING, string.Empty);
                }
                break;
            case 1:
                Log.i("dfu started!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.STARTED, string.Empty);
                }
                break;
            case 2:
                Log.i("dfu completed!");

                if (OnDfuInfo_Callback != null)
                {
                    OnDfuInfo_Callback(DFUTag.COMPLETED, string.Empty);
                }
                break;
        }
    }

    void OnDfuError(string msg)
    {
        Log.e("dfu error " + msg);
        if (OnDfuInfo_Callback != null)
        {
            OnDfuInfo_Callback(DFUTag.ERROR, msg);
        }
      
    }

    void OnApplicationFocus(bool focus)
    {
    }

    private string GetUpdateFilePath()
    {
        string tPath = HexFileName;
        tPath = Path.Combine(Application.streamingAssetsPath, tPath);

        if (MoMoUtils.iOSPlatform)
            tPath = "file://" + tPath;

        return tPath;
    }

   
}
