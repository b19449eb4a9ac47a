using System;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

/// <summary>
/// The link to the dart board. It drives the native Bluetooth bridge through IBleCore
/// (AndroidBleCore) and turns the bridge's answers into the On…_Callback events. The bridge
/// answers by UnitySendMessage to the GameObject named "GBBleCore", calling the public methods
/// that take one string (OnSearchStarted, OnSearchStopped, OnDeviceFound, OnConnectionState,
/// OnServicesDiscovered, OnServicesOpened, OnReceiveData, OnPermissionError, OnBluetoothState,
/// OnBleNotSupported). A flag argument is "1" for yes and anything else for no.
/// Link order: StartSearch → OnDeviceFound("1") → Connect → OnConnectionState("1") →
/// DiscoverServices → OnServicesDiscovered("1") → OpenServices → OnServicesOpened("1") = connected.
/// Board data is one or more tokens ended by '@' ("3.4@", "BTN@"); text without '@' is passed on
/// whole, and a text starting with "GB" is the firmware version ("GB3240": GB3, code 3240).
/// </summary>
public class GBBleCore : MonoBehaviour
{
    public enum BluetoothState
    {
        Disconnect,
        Searching,
        Connecting,
        Connected
    }

    private const int LOG_LINES = 100;

    private static GBBleCore sMe;

    public Action<bool> OnConnected_Callback;
    public Action<string> OnSearchStartBack;
    public Action OnSearchStopBack;
    public Action<bool> OnFound_Callback;
    public Action OnConnectStart_Callback;
    public Action OnConnectFailed_Callback;
    public Action<string> OnTalking_Callback;

    private IBleCore mCore;
    private bool mCoreReady;
    private BluetoothState mState = BluetoothState.Disconnect;
    private bool mNotConnecting;
    private string mFirmwareVersion = string.Empty;
    private int mFirmwareVersionCode;
    private readonly List<string> mLog = new List<string>();

    public static GBBleCore Me
    {
        get
        {
            if (sMe == null)
            {
                sMe = FindObjectOfType<GBBleCore>();
                if (sMe == null)
                {
                    sMe = new GameObject("GBBleCore", typeof(GBBleCore)).GetComponent<GBBleCore>();
                }
            }
            return sMe;
        }
    }

    public bool IsConnected
    {
        get { return mState == BluetoothState.Connected; }
    }

    public bool IsSearching
    {
        get { return mState == BluetoothState.Searching; }
    }

    /// <summary>
    /// Set while the firmware update runs: no search is started and the connect pages stay shut.
    /// </summary>
    public bool UpdateMod { get; set; }

    public BluetoothState CurrentBleState
    {
        get { return mState; }
    }

    public string FirmwareVersion
    {
        get { return mFirmwareVersion; }
    }

    public int FirmwareVersionCode
    {
        get { return mFirmwareVersionCode; }
    }

    /// <summary>
    /// The timed link log for the support mail, one entry a line with HTML line breaks.
    /// </summary>
    public string ConnectLogtxt
    {
        get { return string.Join("<br>", mLog.ToArray()); }
    }

    private void Awake()
    {
        if (sMe != null && sMe != this)
        {
            gameObject.name = "GBBleCore (duplicate)";
            Destroy(gameObject);
            return;
        }
        sMe = this;
        DontDestroyOnLoad(gameObject);
        mCore = new AndroidBleCore();
        ReadyCore();
    }

    private void OnDestroy()
    {
        if (sMe == this)
        {
            sMe = null;
        }
    }

    #region Calls from the app

    /// <summary>
    /// Searches for the board on channel mode (1..3), which is kept as "BleSearchMode". Nothing
    /// starts while connected, while updating the firmware, or after NotConnectingWork.
    /// </summary>
    public void StartSearch(int mode)
    {
        if (mode < 1 || mode > 3)
        {
            mode = 1;
        }
        PlayerPrefs.SetInt("BleSearchMode", mode);

        if (mState == BluetoothState.Connected || mState == BluetoothState.Connecting)
        {
            return;
        }
        if (UpdateMod || mNotConnecting)
        {
            AddLog("search skipped ch" + mode);
            return;
        }
        if (!ReadyCore())
        {
            return;
        }
        if (!mCore.CheckBleSupport())
        {
            AddLog("BLE not supported");
            if (GM.PM != null)
            {
                GM.PM.NoSupportBle4();
            }
            return;
        }
        if (!mCore.CheckBletoothState())
        {
            AddLog("bluetooth off");
            mCore.OpenBluetooth();
        }

        if (mState == BluetoothState.Searching)
        {
            CancelInvoke("SearchTimeout");
            mCore.StopSearch();
        }
        AddLog("search ch" + mode);
        mState = BluetoothState.Searching;
        mCore.StartSearch(mode);
        Invoke("SearchTimeout", PlayerPrefs.GetFloat(Conster.Setting.SEARCHTING_TIMER, 15));
    }

    public void StopSearch()
    {
        CancelInvoke("SearchTimeout");
        if (mState == BluetoothState.Searching)
        {
            mState = BluetoothState.Disconnect;
            AddLog("search stop");
            mCore.StopSearch();
        }
    }

    /// <summary>
    /// Drops the link or a running search or connect; listeners hear OnConnected_Callback(false)
    /// when a link was up.
    /// </summary>
    public void Disconnect()
    {
        StopSearch();
        CancelInvoke("ConnectTimeout");
        BluetoothState old = mState;
        if (old == BluetoothState.Disconnect)
        {
            return;
        }
        mState = BluetoothState.Disconnect;
        AddLog("disconnect");
        if (old == BluetoothState.Connected)
        {
            mCore.CloseServices();
        }
        mCore.Disconnect();
        if (old == BluetoothState.Connected)
        {
            LinkDown();
        }
    }

    public void WriteData(byte[] data)
    {
        if (mState != BluetoothState.Connected || data == null)
        {
            return;
        }
        mCore.WriteCharacteristic(data);
    }

    /// <summary>
    /// The user gave up on the board: the search stops and no new one starts until
    /// AnRockNotConnectingWork or BraneRaNotConnectingWork.
    /// </summary>
    public void NotConnectingWork()
    {
        AddLog("not connecting");
        mNotConnecting = true;
        StopSearch();
    }

    /// <summary>
    /// Lifts NotConnectingWork so searching may start again.
    /// </summary>
    public void AnRockNotConnectingWork()
    {
        mNotConnecting = false;
    }

    /// <summary>
    /// Lifts NotConnectingWork and clears the failure count, so a section that needs the board
    /// (online play) searches again with fresh retries.
    /// </summary>
    public void BraneRaNotConnectingWork()
    {
        mNotConnecting = false;
        if (GM.PM != null)
        {
            GM.PM._RetryCount = 0;
        }
    }

    /// <summary>
    /// Asks again for the location permissions a Bluetooth search needs, and for Bluetooth to be
    /// switched on when it is off.
    /// </summary>
    public void CheckPermission()
    {
        MoMoUtils.RequestPermission(AN_Permission.ACCESS_COARSE_LOCATION);
        MoMoUtils.RequestPermission(AN_Permission.ACCESS_FINE_LOCATION);
        if (ReadyCore() && mCore.CheckBleSupport() && !mCore.CheckBletoothState())
        {
            mCore.OpenBluetooth();
        }
    }

    public void ChangeSceneLog(string scenename)
    {
        AddLog("scene " + scenename);
    }

    #endregion

    #region Messages from the native bridge

    public void OnSearchStarted(string msg)
    {
        if (mState != BluetoothState.Searching)
        {
            return;
        }
        if (OnSearchStartBack != null)
        {
            OnSearchStartBack(msg);
        }
    }

    /// <summary>
    /// The scan has stopped. While a search is still meant to run (a restarted one) this is the
    /// old scan's stop and is dropped; the search timeout decides when a search has failed.
    /// </summary>
    public void OnSearchStopped(string msg)
    {
        if (mState == BluetoothState.Searching)
        {
            return;
        }
        if (OnSearchStopBack != null)
        {
            OnSearchStopBack();
        }
    }

    public void OnDeviceFound(string msg)
    {
        if (mState != BluetoothState.Searching)
        {
            return;
        }
        if (!IsYes(msg))
        {
            SearchFailed();
            return;
        }
        CancelInvoke("SearchTimeout");
        AddLog("found, connect");
        mState = BluetoothState.Connecting;
        mCore.StopSearch();
        mCore.Connect();
        Invoke("ConnectTimeout", PlayerPrefs.GetFloat(Conster.Setting.CONNECTING_TIMER, 15));
        if (OnFound_Callback != null)
        {
            OnFound_Callback(true);
        }
        if (OnConnectStart_Callback != null)
        {
            OnConnectStart_Callback();
        }
    }

    public void OnConnectionState(string msg)
    {
        if (IsYes(msg))
        {
            if (mState == BluetoothState.Connecting)
            {
                mCore.DiscoverServices();
            }
            return;
        }

        if (mState == BluetoothState.Connecting)
        {
            ConnectFailed();
        }
        else if (mState == BluetoothState.Connected)
        {
            AddLog("link lost");
            mState = BluetoothState.Disconnect;
            LinkDown();
        }
    }

    public void OnServicesDiscovered(string msg)
    {
        if (mState != BluetoothState.Connecting)
        {
            return;
        }
        if (IsYes(msg))
        {
            mCore.OpenServices();
        }
        else
        {
            mCore.Disconnect();
            ConnectFailed();
        }
    }

    public void OnServicesOpened(string msg)
    {
        if (mState != BluetoothState.Connecting)
        {
            return;
        }
        if (!IsYes(msg))
        {
            mCore.Disconnect();
            ConnectFailed();
            return;
        }
        CancelInvoke("ConnectTimeout");
        mState = BluetoothState.Connected;
        mNotConnecting = false;
        AddLog("connected");
        if (OnConnected_Callback != null)
        {
            OnConnected_Callback(true);
        }
    }

    /// <summary>
    /// Board data: each '@'-ended token, or a text without '@', goes to OnTalking_Callback.
    /// </summary>
    public void OnReceiveData(string data)
    {
        if (mState != BluetoothState.Connected || string.IsNullOrEmpty(data))
        {
            return;
        }
        int start = 0;
        while (start < data.Length)
        {
            int end = data.IndexOf('@', start);
            end = end < 0 ? data.Length : end + 1;
            string token = data.Substring(start, end - start).Trim();
            start = end;
            if (token.Length == 0)
            {
                continue;
            }
            if (token.StartsWith("GB"))
            {
                ReadFirmware(token);
            }
            if (OnTalking_Callback != null)
            {
                OnTalking_Callback(token);
            }
            if (mState != BluetoothState.Connected)
            {
                return;
            }
        }
    }

    /// <summary>
    /// A permission the search needs is missing; msg is the language key the page shows.
    /// </summary>
    public void OnPermissionError(string msg)
    {
        AddLog("permission " + msg);
        StopSearch();
        if (GM.PM != null)
        {
            GM.PM.OpenPermissionPanel(msg);
        }
    }

    /// <summary>
    /// "PoweredOn" or "PoweredOff"; switching Bluetooth off ends the link.
    /// </summary>
    public void OnBluetoothState(string msg)
    {
        AddLog("bluetooth " + msg);
        if (GM.PM != null)
        {
            GM.PM.BluetoothiOSState(msg);
        }
        if (msg == "PoweredOff")
        {
            OnConnectionState("0");
            StopSearch();
        }
    }

    public void OnBleNotSupported(string msg)
    {
        AddLog("BLE not supported");
        StopSearch();
        if (GM.PM != null)
        {
            GM.PM.NoSupportBle4();
        }
    }

    #endregion

    private bool ReadyCore()
    {
        if (mCoreReady)
        {
            return true;
        }
        try
        {
            mCore.StartUp();
            mCoreReady = true;
        }
        catch (Exception e)
        {
            AddLog("no bluetooth bridge");
            Log.e("GBBleCore start up failed: " + e.Message);
        }
        return mCoreReady;
    }

    private void SearchTimeout()
    {
        if (mState != BluetoothState.Searching)
        {
            return;
        }
        mCore.StopSearch();
        SearchFailed();
    }

    private void SearchFailed()
    {
        CancelInvoke("SearchTimeout");
        AddLog("not found");
        mState = BluetoothState.Disconnect;
        if (OnFound_Callback != null)
        {
            OnFound_Callback(false);
        }
    }

    private void ConnectTimeout()
    {
        if (mState != BluetoothState.Connecting)
        {
            return;
        }
        mCore.Disconnect();
        ConnectFailed();
    }

    private void ConnectFailed()
    {
        CancelInvoke("ConnectTimeout");
        AddLog("connect failed");
        mState = BluetoothState.Disconnect;
        if (OnConnectFailed_Callback != null)
        {
            OnConnectFailed_Callback();
        }
    }

    private void LinkDown()
    {
        PlayerPrefs.SetInt(Conster.Setting.GB3_CONNECTING, 0);
        if (OnConnected_Callback != null)
        {
            OnConnected_Callback(false);
        }
    }

    /// <summary>
    /// "GB3240" → version code 3240; a GB3 board turns the board LEDs on (and the mat lights from
    /// GB3_VERSION_1CODE on).
    /// </summary>
    private void ReadFirmware(string version)
    {
        mFirmwareVersion = version;
        int code = 0;
        for (int i = 2; i < version.Length && char.IsDigit(version[i]); i++)
        {
            code = code * 10 + (version[i] - '0');
        }
        mFirmwareVersionCode = code;
        AddLog("firmware " + version);
        if (version.Contains(Conster.Setting.GB3_CODE))
        {
            PlayerPrefs.SetInt(Conster.Setting.GB3_CONNECTING, 1);
            PrefsUtil.LEDSettingEnable = true;
            PrefsUtil.MattlessSettingEnable = code >= Conster.Setting.GB3_VERSION_1CODE;
        }
    }

    private static bool IsYes(string msg)
    {
        return msg != null && msg.Trim() == "1";
    }

    private void AddLog(string text)
    {
        Log.i("GBBleCore: " + text);
        mLog.Add(DateTime.Now.ToString("HH:mm:ss") + " " + text);
        if (mLog.Count > LOG_LINES)
        {
            mLog.RemoveAt(0);
        }
    }
}
