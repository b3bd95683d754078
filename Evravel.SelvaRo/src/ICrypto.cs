/*
 * Declares encryption and decryption of byte arrays keyed by a pass string.
 */
namespace Evravel.SelvaRo
{
	interface ICrypto
	{		
		byte[] EncryptEx(byte[] data, string pass);
		byte[] DecryptEx(byte[] data, string pass);
	}
}
