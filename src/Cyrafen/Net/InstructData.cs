/*
 * One command record on the wire: action, a one-byte version, session token, a digest in md5 and a
 * text message. write serializes it as [4-byte length counting itself][action length
 * byte][action][version byte][token length byte][token][md5 length byte][md5][4-byte message
 * length][message], with strings in UTF-8. fill parses the same layout, starting after the 4-byte
 * length. genKey and fill both derive the digest with MoMoUtils.GetFromString(message + KEY).
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using TeldaDor;

namespace Cyrafen.Net
{
    public class InstructData
    {
        public string action = string.Empty;
        public int version = 1;
        public string token = string.Empty;
        public string md5 = string.Empty;
        public string message;

        public InstructData()
        {
        }

        /// <summary>
        /// data starts at the action length byte, because ProtocolData.convert strips each record's
        /// length prefix.
        /// </summary>
        public void fill(byte[] data)
        {
            try
            {
                // Short data throws partway through, and parsing stops with the fields read so far
                // kept.
                int offset = 0;
                Byte actLen = data[offset];
                offset++;
                action = string.Empty;
                if (actLen != 0)
                {
                    byte[] actB = ByteUtil.copyByte(data, offset, actLen);
                    offset += actLen;
                    action = Encoding.UTF8.GetString(actB);
                }
                version = data[offset];
                offset++;
                Byte tokenLen = data[offset];
                offset++;
                token = string.Empty;
                if (tokenLen != 0)
                {
                    var tokenData = ByteUtil.copyByte(data, offset, tokenLen);
                    offset += tokenLen;
                    token = Encoding.UTF8.GetString(tokenData);
                }
                Byte md5Len = data[offset];
                offset++;
                md5 = string.Empty;
                if (md5Len != 0)
                {
                    var md5Data = ByteUtil.copyByte(data, offset, md5Len);
                    offset += md5Len;
                    md5 = Encoding.UTF8.GetString(md5Data);
                }
                // The message length is a 4-byte big-endian int, unlike the one-byte lengths
                // above.
                int msgLen = ByteUtil.convertInt(data, offset);
                offset += 4;
                // With msgLen 0, message keeps its earlier value, which is null for a new
                // instance.
                if (msgLen != 0)
                {
                    byte[] b = ByteUtil.copyByte(data, offset, msgLen);
                    offset += msgLen;

                    message = Encoding.UTF8.GetString(b);
                    string k = string.Format("{0}{1}", message, ByteUtil.KEY);
                    string cMd5 = MoMoUtils.GetFromString(k);
                    // An empty digest skips the check, and a mismatch is only logged; the message
                    // is kept either way.
                    if (md5 != string.Empty && md5 != cMd5)
                    {
                        Log.e("message data check error!");
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        public bool write(MemoryStream data)
        {
            try
            {
                int offset = 0;
                MemoryStream _l = new MemoryStream();
                byte[] header = ByteUtil.convertByte(offset);
                // Zero-length placeholder, patched once the record is built.
                _l.Write(header, 0, 4);
                
                //write action
                byte[] actB = Encoding.UTF8.GetBytes(action);
                // action, token and md5 must each fit in 255 UTF-8 bytes, the range of a one-byte
                // length, and version must lie between 0 and 255.
                byte len = (byte)actB.Length;
                _l.WriteByte(len);
                _l.Write(actB, 0, len);
                //write version
                _l.WriteByte((byte)version);
                //write token
                actB = Encoding.UTF8.GetBytes(token);
                len = (byte)actB.Length;
                _l.WriteByte(len);
                _l.Write(actB, 0, len);
                //write md5
                actB = Encoding.UTF8.GetBytes(md5);
                len = (byte)actB.Length;
                _l.WriteByte(len);
                _l.Write(actB, 0, len);
                //write message
                actB = Encoding.UTF8.GetBytes(message);
                // A null message makes GetBytes throw, so write returns false.
                int len1 = actB.Length;
                header = ByteUtil.convertByte(len1);
                _l.Write(header, 0, 4);
                _l.Write(actB, 0, len1);
                // Rewinds to patch in the full size: action "a", empty token and md5, and message
                // "{}" give 4+1+1+1+1+1+4+2 = 15.
                _l.Position = 0;
                offset = (int)_l.Length;
                header = ByteUtil.convertByte(offset);
                _l.Write(header, 0, 4);

                byte[] dt = _l.ToArray();
                // Appends at data's current position, after the batch header and any earlier
                // records.
                data.Write(dt, 0, offset);
                return true;
            }
            catch (Exception e)
            {
            }
            return false;
        }

        public void genKey()
        {
            string k = string.Format("{0}{1}", message, ByteUtil.KEY);
            // Call after message is final; a null message hashes as KEY alone.
            md5 = MoMoUtils.GetFromString(k);
        }

        public override string ToString()
        {
            return string.Format("action:[{0}],ver:{1},token:{2},msg:{3}", action, version, token, message);
        }
    }
}
