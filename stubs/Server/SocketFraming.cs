// Stand-in for the online game server's wire format, written from the client's side of it (src/Cyrafen/Net:
// ProtocolData, InstructData, CoreSocket; src/ByteUtil.cs). A frame holds instructions (action, version, token, md5,
// message); their bytes are gzipped, then xor-ed with a key made from the gzipped length. Lengths are 4 bytes, high
// byte first. Client to server: [5+n][flag][n][body]; server to client: [9+n][flag][n][body] (CoreSocket reads 4
// bytes and then that value less 4). Each message carries md5(message + key), the key both sides share.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace ServerStandIn
{
    // One instruction of a frame.
    public class SocketMessage
    {
        public string Action = "";
        public int Version = 1;
        public string Token = "";
        public string Md5 = "";
        public string Text = "";
    }

    public static class SocketFraming
    {
        // The shared key as the source holds it (ByteUtil.KEY, a placeholder in the published source).
        public const string SignKey = "YOUR_SIGN_KEY";

        // The signature the client computes (MoMoUtils.GetFromString): md5 of the UTF-8 text, lower-case hex.
        public static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        // A frame of the messages as the server sends it (or, toClient false, as the client does).
        public static byte[] Encode(IList<SocketMessage> messages, bool toClient = true)
        {
            MemoryStream inner = new MemoryStream();
            inner.Write(new byte[4], 0, 4);
            inner.WriteByte((byte)messages.Count);
            foreach (SocketMessage m in messages)
            {
                MemoryStream one = new MemoryStream();
                one.Write(new byte[4], 0, 4);
                WriteShort(one, m.Action);
                one.WriteByte((byte)m.Version);
                WriteShort(one, m.Token);
                WriteShort(one, string.IsNullOrEmpty(m.Md5) ? Md5(m.Text + SignKey) : m.Md5);
                byte[] text = Encoding.UTF8.GetBytes(m.Text);
                one.Write(Int(text.Length), 0, 4);
                one.Write(text, 0, text.Length);
                byte[] bytes = one.ToArray();
                Array.Copy(Int(bytes.Length), bytes, 4);
                inner.Write(bytes, 0, bytes.Length);
            }
            byte[] body = inner.ToArray();
            Array.Copy(Int(body.Length), body, 4);
            body = Xor(Zip(body), -1);
            MemoryStream frame = new MemoryStream();
            frame.Write(Int((toClient ? 9 : 5) + body.Length), 0, 4);
            frame.WriteByte(2);
            frame.Write(Int(body.Length), 0, 4);
            frame.Write(body, 0, body.Length);
            return frame.ToArray();
        }

        // Reads one frame from the stream (fromClient: the header counts what follows it); null at the end.
        public static List<SocketMessage> Read(Stream stream, bool fromClient = true)
        {
            byte[] header = ReadExactly(stream, 4);
            if (header == null)
            {
                return null;
            }
            int length = ToInt(header, 0) - (fromClient ? 0 : 4);
            byte[] rest = length > 0 && length < 1 << 24 ? ReadExactly(stream, length) : null;
            if (rest == null)
            {
                throw new InvalidDataException("frame length " + length);
            }
            return Decode(rest);
        }

        // The messages of a frame after its length: [flag][n][body].
        public static List<SocketMessage> Decode(byte[] frame)
        {
            int flag = frame[0];
            int n = ToInt(frame, 1);
            byte[] body = new byte[n];
            Array.Copy(frame, 5, body, 0, n);
            if (flag == 2)
            {
                body = Xor(body, n);
            }
            if (flag >= 1)
            {
                body = Unzip(body);
            }
            List<SocketMessage> messages = new List<SocketMessage>();
            int count = body[4];
            int at = 5;
            for (int i = 0; i < count; i++)
            {
                int next = at + ToInt(body, at);
                at += 4;
                SocketMessage m = new SocketMessage();
                m.Action = ReadShort(body, ref at);
                m.Version = body[at++];
                m.Token = ReadShort(body, ref at);
                m.Md5 = ReadShort(body, ref at);
                int textLength = ToInt(body, at);
                m.Text = Encoding.UTF8.GetString(body, at + 4, textLength);
                messages.Add(m);
                at = next;
            }
            return messages;
        }

        // ByteUtil.encrypt: xor with the key's 4 bytes (a key under 1000 times 9876; a zero byte takes the last).
        static byte[] Xor(byte[] data, int key)
        {
            key = key < 0 ? data.Length : key;
            if (key < 1000)
            {
                key *= 9876;
            }
            byte[] k = Int(key);
            for (int i = 0; i < 4; i++)
            {
                k[i] = k[i] == 0 ? k[3] : k[i];
            }
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= k[i % 4];
            }
            return data;
        }

        static byte[] Zip(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
            {
                zip.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }

        static byte[] Unzip(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            {
                zip.CopyTo(output);
            }
            return output.ToArray();
        }

        static void WriteShort(Stream s, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            s.WriteByte((byte)bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }

        static string ReadShort(byte[] data, ref int at)
        {
            int length = data[at++];
            string text = Encoding.UTF8.GetString(data, at, length);
            at += length;
            return text;
        }

        static byte[] Int(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        static int ToInt(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }
    }
}
