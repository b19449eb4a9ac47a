using System;
using System.Text;

namespace TeldaDor
{
    /// <summary>
    /// The app's own masking of stored values (the saved password, the request cache keys and
    /// values) and the hex form of board commands. Encrypt is plain, reversible and the same for
    /// the same text: UTF-8 bytes mixed with a position key, then URL-safe base64.
    /// </summary>
    public static class Utils
    {
        private const byte MASK = 0x5A;

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            Mix(bytes);
            return Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Undoes Encrypt; a text Encrypt did not make gives an empty string.
        /// </summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            try
            {
                byte[] bytes = Convert.FromBase64String(text.Replace('-', '+').Replace('_', '/'));
                Mix(bytes);
                return Encoding.UTF8.GetString(bytes);
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// "0A1F" → { 0x0A, 0x1F }; a last odd digit is dropped.
        /// </summary>
        public static byte[] HexToByte(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        private static void Mix(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= (byte)(MASK + i * 7);
            }
        }
    }
}
