using System;
using System.Text;

/// <summary>
/// Base of the app's byte ciphers (RC4Crypto): a subclass supplies EncryptEx/DecryptEx, and this
/// class turns text to bytes with Encode and reads the cipher text in the chosen encoding.
/// </summary>
public abstract class CryptoBase : ICrypto
{
    public enum EncoderMode
    {
        HexEncoder,
        Base64Encoder
    }

    public static Encoding Encode = Encoding.UTF8;

    public abstract byte[] EncryptEx(byte[] data, string pass);

    public abstract byte[] DecryptEx(byte[] data, string pass);

    /// <summary>
    /// Reads data as hex or base64, deciphers it with pass and gives the text.
    /// </summary>
    public string Decrypt(string data, string pass, EncoderMode mode)
    {
        byte[] bytes;
        if (mode == EncoderMode.HexEncoder)
        {
            bytes = Convert.FromHexString(data);
        }
        else
        {
            bytes = Convert.FromBase64String(data);
        }
        return Encode.GetString(DecryptEx(bytes, pass));
    }
}
