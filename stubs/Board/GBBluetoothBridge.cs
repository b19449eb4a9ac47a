// Stand-in for the dart board and its Java Bluetooth bridge com.wiki.gb.GBBluetoothBridge: it answers the
// calls AndroidBleCore makes (search, connect, services, writes) as the bridge would, and sends its answers
// and the board's data (the firmware version, hit tokens such as "3.4@" or "BTN@") to the "GBBleCore" object
// through the engine's thread-safe UnitySendMessage. A flag argument is "1" for yes, "0" for no.
using System.Collections.Generic;
using UnityEngine;

namespace BoardStandIn
{
    public class GBBluetoothBridge
    {
        public const string JAVA_CLASS = "com.wiki.gb.GBBluetoothBridge";
        public const string RECEIVER = "GBBleCore";

        private static GBBluetoothBridge sCurrent;

        private readonly object mLock = new object();
        private readonly List<byte[]> mWritten = new List<byte[]>();
        private bool mStarted;
        private bool mSearching;
        private bool mConnected;
        private bool mNotifying;
        private bool mPresent = true;
        private bool mBusy;

        // Where the board tells what it was sent (the host's console; a test may silence it).
        public static System.Action<string> Print = System.Console.WriteLine;

        // The board's identification, sent once notifications are open; "GB2…" for an older board.
        public string FirmwareVersion = "GB3240";

        // The phone's Bluetooth: supported, and switched on (ShowBLEDialog switches it on, as a user would).
        public bool BleSupported = true;
        public bool BleEnabled = true;

        // Search channel (1..3) of the last StartSearch.
        public int SearchMode { get; private set; }

        // Registers the bridge under its Java class name, so AndroidJavaClass reaches it.
        // The board's firmware-update mode answers through its own Java class (GBDFUBridge).
        public static void Install()
        {
            AndroidJavaStandIns.Register(JAVA_CLASS, typeof(GBBluetoothBridge));
            AndroidJavaStandIns.Register(GBDFUBridge.JAVA_CLASS, typeof(GBDFUBridge));
        }

        // The bridge object, as the Java class's static Current() gives it.
        public static GBBluetoothBridge Current()
        {
            if (sCurrent == null)
            {
                sCurrent = new GBBluetoothBridge();
            }
            return sCurrent;
        }

        // Drops the bridge object, so the next Current() gives a fresh board.
        public static void Reset()
        {
            sCurrent = null;
        }

        // Switched on and in range.
        public bool IsPresent
        {
            get { lock (mLock) { return mPresent; } }
        }

        public bool IsConnected
        {
            get { lock (mLock) { return mConnected && mNotifying; } }
        }

        // Every command the app wrote to the board, oldest first.
        public List<byte[]> Written
        {
            get { lock (mLock) { return new List<byte[]>(mWritten); } }
        }

        public void StartUp()
        {
            lock (mLock)
            {
                mStarted = true;
            }
        }

        public bool CheckBLEEnabled()
        {
            return BleEnabled;
        }

        public bool CheckBLESupported()
        {
            return BleSupported;
        }

        public void ShowBLEDialog()
        {
            BleEnabled = true;
            Send("OnBluetoothState", "PoweredOn");
        }

        // Scans; a board that is switched on is found at once.
        public void StartSearch(int mode)
        {
            lock (mLock)
            {
                if (!mStarted || !BleEnabled)
                {
                    return;
                }
                SearchMode = mode;
                mSearching = true;
                Send("OnSearchStarted", mode.ToString());
                if (mPresent)
                {
                    Send("OnDeviceFound", "1");
                }
            }
        }

        public void StopSearch()
        {
            lock (mLock)
            {
                if (mSearching)
                {
                    mSearching = false;
                    Send("OnSearchStopped", string.Empty);
                }
            }
        }

        public void Connect()
        {
            lock (mLock)
            {
                mConnected = mStarted && mPresent && !mBusy;
                Send("OnConnectionState", mConnected ? "1" : "0");
            }
        }

        public void Reconnect()
        {
            Connect();
        }

        public void Disconnect()
        {
            lock (mLock)
            {
                mConnected = false;
                mNotifying = false;
                Send("OnConnectionState", "0");
            }
        }

        public void DiscoverServices()
        {
            lock (mLock)
            {
                Send("OnServicesDiscovered", mConnected ? "1" : "0");
            }
        }

        // Opens the board's notifications; the board then names its firmware.
        public void OpenServices()
        {
            lock (mLock)
            {
                mNotifying = mConnected;
                Send("OnServicesOpened", mNotifying ? "1" : "0");
                if (mNotifying && !string.IsNullOrEmpty(FirmwareVersion))
                {
                    Send("OnReceiveData", FirmwareVersion);
                }
            }
        }

        public void CloseServices()
        {
            lock (mLock)
            {
                mNotifying = false;
            }
        }

        public void WriteCharacteristic(byte[] data)
        {
            lock (mLock)
            {
                if (mConnected && data != null)
                {
                    mWritten.Add((byte[])data.Clone());
                    Print?.Invoke("[board] LED " + System.BitConverter.ToString(data).Replace("-", ""));
                }
            }
        }

        // A dart or the button: sends the token ("3.4@" = T20, "BTN@" = change player) as board data.
        // False when no board is connected to hear it.
        public bool Hit(string token)
        {
            lock (mLock)
            {
                if (!mConnected || !mNotifying || string.IsNullOrEmpty(token))
                {
                    return false;
                }
                Send("OnReceiveData", token);
                return true;
            }
        }

        // Switches the board on or off: a running search finds a board switched on, and switching it off
        // ends a link as going out of range would.
        public void SetPowered(bool on)
        {
            lock (mLock)
            {
                bool wasOn = mPresent;
                mPresent = on;
                if (on && !wasOn && mSearching)
                {
                    Send("OnDeviceFound", "1");
                }
                if (!on && mConnected)
                {
                    mConnected = false;
                    mNotifying = false;
                    Send("OnConnectionState", "0");
                }
            }
        }

        // A typed state: "on", "off", or "busy" (switched on and found, but it refuses a link, as a board
        // linked to another phone would).
        public void SetState(string state)
        {
            lock (mLock)
            {
                mBusy = state == "busy";
            }
            SetPowered(state != "off");
        }

        private static void Send(string method, string message)
        {
            AndroidJavaStandIns.UnitySendMessage(RECEIVER, method, message);
        }
    }
}
