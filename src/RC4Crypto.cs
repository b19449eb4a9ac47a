/*
 * Implements a symmetric RC4-style stream cipher over byte arrays. EncryptEx builds a fresh
 * 127-byte state box from the password on each call, then for each input byte advances two
 * indices, swaps two box entries and XORs the byte with a box entry they select. Because the same
 * password always yields the same keystream from the start, DecryptEx simply runs EncryptEx again.
 */
using System.Security.Cryptography;

/// <summary>
/// RC4加解密算法的实现
/// </summary>
public class RC4Crypto : CryptoBase
{

    /// <summary>
    /// RC4加密算法的实现
    /// </summary>
    /// <param name="data">待加密的明文</param>
    /// <param name="pass">密钥</param>
    public override byte[] EncryptEx(byte[] data, string pass)
    {
        if (data == null || pass == null)
        {
            return null;
        }



        //初始化密钥
        byte[] cipherText = new byte[data.Length];

        //下面进行加密
        long i = 0, j = 0;
        // The box holds 127 entries, so all index arithmetic below is modulo 127.
        byte[] k = GetKey(Encode.GetBytes(pass), 127);


        for (long counter = 0; counter < data.Length; counter++)
        {

            i = (i + 1) % k.Length;
            j = (j + k[i]) % k.Length;

            byte temp = k[i];
            k[i] = k[j];
            k[j] = temp;


            byte inputByte = data[counter];

            // Box values lie in 1..127, so the sum modulo k.Length always indexes inside the box.
            byte v = k[(k[i] + k[j]) % k.Length];
            cipherText[counter] = (byte)(inputByte ^ v);
        }
        return cipherText;
    }

    /// <summary>
    /// 得到密钥，密钥长度要求1-256
    /// </summary>
    /// <param name="pass">字符串密钥</param>
    private static byte[] GetKey(byte[] pass, int kLen)
    {
        //初始化密钥
        byte[] mBox = new byte[kLen];

        for (long i = 0; i < kLen; i++)
        {
            // Entries start as 1..kLen rather than 0..kLen-1.
            mBox[i] = (byte)(i + 1);
        }

        //打乱密钥顺序
        long j = 0;

        for (long i = 0; i < kLen; i++)
        {
            // Password bytes are cycled with i % pass.Length, so passwords shorter than kLen
            // repeat.
            j = (j + mBox[i] + pass[i % pass.Length]) % kLen;
            byte temp = mBox[i];
            mBox[i] = mBox[j];
            mBox[j] = temp;
        }


        return mBox;
    }
    public static RC4Crypto RC4 = new RC4Crypto();

    public override byte[] DecryptEx(byte[] data, string pass) {
        return EncryptEx(data, pass);
    }

}
