using System;

namespace TeldaDor
{
    /// <summary>
    /// The app's own masking of stored values (the saved password, the request cache keys and
    /// values) and the hex form of board commands. Encrypt is plain, reversible and the same for
    /// the same text: the app's RC4 cipher under a fixed local pass, then base64.
    /// </summary>
    public static class Utils
    {
        private const string PASS = "PlayerPrefs";

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return Convert.ToBase64String(RC4Crypto.RC4.EncryptEx(CryptoBase.Encode.GetBytes(text), PASS));
        }

        /// <summary>
        /// Undoes Encrypt; a text that is not base64 gives an empty string.
        /// </summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            try
            {
                return RC4Crypto.RC4.Decrypt(text, PASS, CryptoBase.EncoderMode.Base64Encoder);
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
    }
}
