/*
 * Drives a firmware update from start to finish by reacting to GBDfuCore's events: when the hex
 * file is ready it starts a scan, when a device is found it starts the upload, and the other tags
 * are logged or ignored.
 */
using UnityEngine;

public class DfuTestor : MonoBehaviour {

	void Start () {
        // Assigns rather than adds, so any handler previously set on GBDfuCore is replaced.
        MonoSingleton<GBDfuCore>.instance.OnDfuInfo_Callback = new GBDfuCore.Del_OnDfuInfo(OnDfuInfo_Callback);
	}

    void OnDfuInfo_Callback(GBDfuCore.DFUTag tag,string message)
    {
        switch (tag)
        { 
            case GBDfuCore.DFUTag.NO_DEVICE:
                Log.i("NO_DEVICE message:" + message);
                break;

            // Second step of the chain: a found device triggers StartUpload, which sends the path
            // CreateFile wrote.
            case GBDfuCore.DFUTag.DEVICE_FOUND:
                MonoSingleton<GBDfuCore>.instance.StartUpload();
                break;

            // First step: FILE_READY is raised by CreateFile once the copy finishes, and the scan
            // started here reports back through OnDfuSearchResult as DEVICE_FOUND or NO_DEVICE.
            case GBDfuCore.DFUTag.FILE_READY:
                MonoSingleton<GBDfuCore>.instance.Search();
                break;

            case GBDfuCore.DFUTag.CONNECTING:
                Log.i("CONNECTING message:" + message);
                break;

            case GBDfuCore.DFUTag.CONNECTED:
                Log.i("CONNECTED message:" + message);
                break;

            case GBDfuCore.DFUTag.DISCONNECTING:
                Log.i("DISCONNECTING message:" + message);
                break;

            case GBDfuCore.DFUTag.DISCONNECTED:
                Log.i("DISCONNECTED message:" + message);
                break;

            case GBDfuCore.DFUTag.ABORTED:
                Log.i("ABORTED message:" + message);
                break;

            case GBDfuCore.DFUTag.COMPLETED:
                Log.i("COMPLETED message:" + message);
                break;

            // STARTED is accepted without logging, unlike the other state tags.
            case GBDfuCore.DFUTag.STARTED:
                break;

            case GBDfuCore.DFUTag.STARTING:
                Log.i("STARTING message:" + message);
                break;

            case GBDfuCore.DFUTag.ERROR:
                Log.e("error message:" + message);
                break;

            case GBDfuCore.DFUTag.PROGRESS:
                Log.i("progress message:" + message);
                break;
            
        }


    }

}
