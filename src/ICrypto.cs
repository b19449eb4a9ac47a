/// <summary>
/// Encrypts or decrypts a byte array with a password string.
/// </summary>
interface ICrypto
{
	byte[] EncryptEx( byte[] data,  string pass );
	byte[] DecryptEx( byte[] data, string pass );
}
