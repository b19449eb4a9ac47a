/*
 * Implements IBleCore on Android by forwarding each Bluetooth LE operation to a Java plugin object
 * through Unity's AndroidJavaObject bridge. StartUp must run before any other member, because it
 * fetches the plugin's static Current instance into mAndroidJavaObject, which every other method
 * calls into. Most operations log their name before forwarding. Results and arguments pass
 * straight through, so the plugin alone decides what each call does.
 */
using UnityEngine;

public class AndroidBleCore : IBleCore
{
    

    private const string PACK_NAME = "com.wiki.gb.GBBluetoothBridge";

    /// <summary>
    /// Set only by StartUp; it stays null until then.
    /// </summary>
    private AndroidJavaObject mAndroidJavaObject;

    public bool CheckBletoothState()
    {
        return mAndroidJavaObject.Call<bool>("CheckBLEEnabled");
    }

    public bool CheckBleSupport()
    {
        return mAndroidJavaObject.Call<bool>("CheckBLESupported");
    }

    public void OpenBluetooth()
    {
        mAndroidJavaObject.Call("ShowBLEDialog");
    }

    public void StartUp()
    {
        Log.i ("android StartUp");
        var androidPlugin = new AndroidJavaClass(PACK_NAME);
        // Current is a static Java member that returns the plugin instance, which must exist
        // before StartUp is forwarded to it.
        mAndroidJavaObject = androidPlugin.CallStatic<AndroidJavaObject>("Current");
        mAndroidJavaObject.Call("StartUp");
    }

    public void StartSearch(int mode)
    {
       Log.i ("android StartSearch");
        // The search mode int is passed through unchanged.
        mAndroidJavaObject.Call("StartSearch", mode);
    }

    public void StopSearch()
    {
       Log.i ("android StopSearch");
        mAndroidJavaObject.Call("StopSearch");
    }

    public void Connect()
    {
       Log.i ("android Connect");
        mAndroidJavaObject.Call("Connect");
    }

    public void Disconnect()
    {
       Log.i ("android Disconnect");
        mAndroidJavaObject.Call("Disconnect");
    }

    public void DiscoverServices()
    {
       Log.i ("android DiscoverServices");
        mAndroidJavaObject.Call("DiscoverServices");
    }

    public void OpenServices()
    {
       Log.i ("android OpenServices");
        mAndroidJavaObject.Call("OpenServices");
    }

    public void CloseServices()
    {
       Log.i ("android CloseServices");
        mAndroidJavaObject.Call("CloseServices");
    }

    public void WriteCharacteristic(byte[] data)
    {
       Log.i ("android WriteCharacteristic");
        // Unity converts the byte array into a Java byte array for the plugin call.
        mAndroidJavaObject.Call("WriteCharacteristic", data);
    }

    public void Reconnect()
    {
        mAndroidJavaObject.Call("Reconnect");
    }
}
