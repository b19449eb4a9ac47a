/*
 * Static byte helpers for the socket protocol: big-endian int conversion, bounds-checked slicing,
 * gzip compression and a 4-byte XOR cipher. ProtocolData chains zip then encrypt when sending, and
 * encrypt then unzip when receiving.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Text;
using LitJson;

public class ByteUtil {
    /// <summary>
    /// Appended to the message text before MoMoUtils.GetFromString in InstructData, and to the
    /// server's sign in the sync reply; if the peer uses another value, InstructData.fill logs a
    /// check error.
    /// </summary>
    public static string KEY = "YOUR_SIGN_KEY";

    public static int convertInt(byte[] data, int index) {
        // Reverses the four bytes so that on a little-endian host they are read most significant
        // first: {0,0,1,2} gives 258.
        byte[] _data = new byte[] { data[index + 3], data[index + 2], data[index + 1], data[index] };
        int len = BitConverter.ToInt32(_data, 0);
        return len;
    }

    public static byte[] convertByte(int val) {
        byte[] data = BitConverter.GetBytes(val);
        // Inverse of convertInt: 258 becomes {0,0,1,2}.
        data = new byte[] { data [ 3], data[2], data[1], data[0] };
        return data;
    }

    public static byte[] copyByte(byte[] data, int index, int len) {
        // Any bad index or length throws; index equal to data.Length with len 0 yields an empty
        // array.
        if (index < 0 || len < 0 || index > data.Length || len > data.Length - index) {
            throw new ArgumentOutOfRangeException("len");
        }
        byte[] result = new byte[len];
        for (int i = 0; i < len; i++) {
            result[i] = data[index + i];
        }
        return result;
    }


    public static byte[] zip(byte[] rawData) {
        try {
            MemoryStream ms = new MemoryStream();
            using (ICSharpCode.SharpZipLib.GZip.GZipOutputStream compressedzipStream = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms)) {
                compressedzipStream.Write(rawData, 0, rawData.Length);
                // Closing first flushes the gzip trailer into ms, and MemoryStream.ToArray still
                // works after the stream is closed; any exception makes zip return null.
                compressedzipStream.Close();
                return ms.ToArray();
            }
        } catch (Exception ex) {
        }
        return null;
    }

    public static byte[] unzip(byte[] byteDatas) {
        try {
            MemoryStream inStream = new MemoryStream(byteDatas);
            inStream.Seek(0, SeekOrigin.Begin);
            ICSharpCode.SharpZipLib.GZip.GZipInputStream zipStream = null;
            zipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(inStream);
            MemoryStream outStream = new MemoryStream();
            var size = 2048;
       
            var writeData = new byte[2048];
            while (true) {
                // Reads until Read returns 0; an exception from a malformed stream reaches the
                // caller.
                size = zipStream.Read(writeData, 0, writeData.Length);
                if (size > 0) {
                    outStream.Write(writeData, 0, size);
                } else {
                    break;
                }
            }
            zipStream.Close();
            return outStream.ToArray();
        } finally {
        }
    }

    public static string bytes2String(byte[] data) {
        string result = string.Empty;
        foreach (var item in data) {
            result += item + ",";
        }
        return result;
    }

    public static byte[] encrypt(byte[] data, int key) {
        if (key < 1000) {
            // Small keys are scaled: 500 becomes 4938000, whose bytes are {0x00,0x4B,0x59,0x10}.
            key *= 9876;
        }
        byte[] kb = convertByte(key);
        for (int i = 0; i < kb.Length; i++) {
            if (kb[i] == 0) {
                // A zero key byte would leave its data bytes as they are, so it takes the last key
                // byte instead; the example key becomes {0x10,0x4B,0x59,0x10}.
                kb[i] = kb [3 ];
            }
        }
        var kl = kb.Length;
        for (int i = 0; i < data.Length; i++) {
            // Changes data in place and returns the same array; XOR is its own inverse, so the
            // same call with the same key decrypts.
            data [i] = (byte)(data [i] ^ kb [i % kl]);
        }
        return data;
    }
}
