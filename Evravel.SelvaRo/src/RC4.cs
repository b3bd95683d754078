using System;
using Evravel.SelvaRo;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace RC4Crypto
{
	/// <summary>
	/// RC4 stream cipher keyed by a password (its PublicUnit.DefEncoding bytes). The string forms
	/// encrypt the text's DefEncoding bytes and carry them as Base64, so they can be kept in the
	/// registry; the byte forms are used for the data file's block.
	/// </summary>
	public class RC4
	{
		public static byte[] EncryptEx(byte[] data, string pass)
		{
			RC4Engine engine = new RC4Engine();
			engine.Init(true, new KeyParameter(PublicUnit.DefEncoding.GetBytes(pass)));
			byte[] result = new byte[data.Length];
			engine.ProcessBytes(data, 0, data.Length, result, 0);
			return result;
		}

		/// <summary>
		/// RC4 is symmetric, so decrypting runs the same key stream over the data.
		/// </summary>
		public static byte[] DecryptEx(byte[] data, string pass)
		{
			return EncryptEx(data, pass);
		}

		public static string Encrypt(string text, string pass)
		{
			return Convert.ToBase64String(EncryptEx(PublicUnit.DefEncoding.GetBytes(text), pass));
		}

		public static string Decrypt(string text, string pass)
		{
			byte[] data = DecryptEx(Convert.FromBase64String(text), pass);
			return PublicUnit.DefEncoding.GetString(data, 0, data.Length);
		}
	}
}
