// Stand-in for the Java firmware-update bridge com.wiki.gb.dfu.GBDFUBridge and the board in its update (DFU)
// mode: it answers the calls GBDfuCore makes (Bluetooth checks, the listener, scan, upload) and reports to the
// "GBDfuCore" object through UnitySendMessage, as the Java side would: OnDfuSearchResult "1"/"0",
// OnDfuDeviceState -1..2 (disconnecting, disconnected, connecting, connected), OnDfuState -1..2 (aborted,
// starting, started, completed), OnDfuonProgressChanged "0".."100" and OnDfuError. The board takes the Intel-hex
// file: it reads its data records (each checked by its checksum, up to the end record) and receives the image in
// 20-byte packets; progress is the share of the image's bytes received, reported every `packets` packets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace BoardStandIn
{
    public class GBDFUBridge
    {
        public const string JAVA_CLASS = "com.wiki.gb.dfu.GBDFUBridge";
        public const string RECEIVER = "GBDfuCore";
        const int PACKET = 20;

        static GBDFUBridge sCurrent;

        readonly object mLock = new object();
        bool mListening;

        // The image the board took in its last completed update.
        public byte[] Firmware { get; private set; }

        // The bridge object, as the Java class's static Current() gives it.
        public static GBDFUBridge Current()
        {
            if (sCurrent == null)
            {
                sCurrent = new GBDFUBridge();
            }
            return sCurrent;
        }

        public static void Reset()
        {
            sCurrent = null;
        }

        public bool isBLESupported()
        {
            return GBBluetoothBridge.Current().BleSupported;
        }

        public bool isBLEEnabled()
        {
            return GBBluetoothBridge.Current().BleEnabled;
        }

        public void showBLEDialog()
        {
            GBBluetoothBridge.Current().BleEnabled = true;
        }

        // Only a listening bridge reports.
        public void ToggleDfuServiceListener(bool on)
        {
            lock (mLock)
            {
                mListening = on;
            }
        }

        public void Init()
        {
        }

        // A board in update mode is found when it is switched on and in range.
        public void StartScan()
        {
            bool found = GBBluetoothBridge.Current().IsPresent;
            GBBluetoothBridge.Print?.Invoke("[board] DFU scan: " + (found ? "found" : "no board"));
            Send("OnDfuSearchResult", found ? "1" : "0");
        }

        public void StartUpload(string path, int packets)
        {
            Task.Run(() => Upload(path, Math.Max(1, packets)));
        }

        void Upload(string path, int packets)
        {
            Send("OnDfuDeviceState", "1");
            if (!GBBluetoothBridge.Current().IsPresent)
            {
                Fail("device disconnected");
                return;
            }
            Send("OnDfuDeviceState", "2");
            byte[] image;
            try
            {
                image = ReadHex(File.ReadAllLines(path));
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException)
            {
                Fail("invalid firmware file: " + e.Message);
                return;
            }
            Send("OnDfuState", "0");
            Send("OnDfuState", "1");
            int total = (image.Length + PACKET - 1) / PACKET;
            for (int sent = 1; sent <= total; sent++)
            {
                if (sent % packets == 0 || sent == total)
                {
                    Send("OnDfuonProgressChanged", (Math.Min(image.Length, sent * PACKET) * 100 / image.Length).ToString());
                }
            }
            if (total == 0)
            {
                Send("OnDfuonProgressChanged", "100");
            }
            Firmware = image;
            GBBluetoothBridge.Print?.Invoke("[board] DFU: took " + Path.GetFileName(path) + ", " + image.Length + " bytes of firmware");
            Send("OnDfuState", "2");
            Send("OnDfuDeviceState", "-1");
            Send("OnDfuDeviceState", "0");
        }

        void Fail(string message)
        {
            GBBluetoothBridge.Print?.Invoke("[board] DFU error: " + message);
            Send("OnDfuError", message);
            Send("OnDfuDeviceState", "0");
        }

        // The data of an Intel-hex file's records (":" count, address, type, data, checksum), to its end record.
        static byte[] ReadHex(string[] lines)
        {
            List<byte> image = new List<byte>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line[0] != ':' || line.Length < 11 || line.Length % 2 == 0)
                {
                    throw new FormatException("not a hex record: " + line);
                }
                byte[] record = new byte[(line.Length - 1) / 2];
                byte sum = 0;
                for (int i = 0; i < record.Length; i++)
                {
                    record[i] = byte.Parse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber);
                    sum += record[i];
                }
                if (sum != 0 || record.Length != record[0] + 5)
                {
                    throw new FormatException("bad record: " + line);
                }
                if (record[3] == 1)
                {
                    return image.ToArray();
                }
                if (record[3] == 0)
                {
                    image.AddRange(new ArraySegment<byte>(record, 4, record[0]));
                }
            }
            throw new FormatException("no end record");
        }

        void Send(string method, string message)
        {
            lock (mLock)
            {
                if (mListening)
                {
                    AndroidJavaStandIns.UnitySendMessage(RECEIVER, method, message);
                }
            }
        }
    }
}
