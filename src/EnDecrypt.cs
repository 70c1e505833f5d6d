/*
 * Encrypts and decrypts text with Rijndael, using a key derived from the passphrase, so only the
 * same passphrase opens what it sealed. Each Encrypt call draws a fresh IV and puts it before the
 * cipher text. Decrypt splits those IV bytes off before decrypting the rest.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Instant_Photo_Publisher
{
	/// <summary>
	/// Encrypts the FTP password kept in settings.ipp with AES. The output is Base64 text: the
	/// random IV followed by the cipher text.
	/// </summary>
	public class EnDecrypt
	{
		private static readonly byte[] salt = Encoding.ASCII.GetBytes("settings.ipp");

		public string Encrypt(string text, string key)
		{
			Rijndael aes = CreateCipher(key);
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);

			MemoryStream output = new MemoryStream();
			output.Write(aes.IV, 0, aes.IV.Length);
			output.Write(cipher, 0, cipher.Length);
			return Convert.ToBase64String(output.ToArray());
		}

		public string Decrypt(string text, string key)
		{
			Rijndael aes = CreateCipher(key);
			byte[] input = Convert.FromBase64String(text);
			// With Rijndael's default 128-bit block, the IV is 16 bytes, so the cipher text starts
			// at offset 16.
			byte[] iv = new byte[aes.BlockSize / 8];
			Array.Copy(input, iv, iv.Length);
			aes.IV = iv;
			byte[] plain = aes.CreateDecryptor().TransformFinalBlock(input, iv.Length, input.Length - iv.Length);
			return Encoding.UTF8.GetString(plain);
		}

		private Rijndael CreateCipher(string key)
		{
			Rijndael aes = Rijndael.Create();
			// Changing the salt, the 1000 iterations or the 32-byte length stops already stored
			// text from decrypting.
			aes.Key = new Rfc2898DeriveBytes(key, salt, 1000).GetBytes(32);
			return aes;
		}
	}
}
