/*
 * Encrypts and decrypts strings with the Rijndael cipher set to 128-bit blocks, ECB mode and PKCS7
 * padding. The text key's UTF-8 bytes are used as the key. EncryptString Base64-encodes the cipher
 * bytes and then Base64-encodes that text again. DecryptString undoes the two layers in reverse
 * order before decrypting. Both directions share one static IV array, so their settings match.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AES128
{
	static byte[] s_IV = new byte[16];

	public static string EncryptString(string p_plainText, string p_key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes (p_key);

		// With PKCS7, 5 UTF-8 bytes of plaintext pad to one 16-byte block, and exactly 16 bytes
		// gain a full extra block, giving 32.
		byte[] encryptedKey = EncryptStringToBytes (p_plainText, keyBytes, s_IV);

		string asd = Convert.ToBase64String (encryptedKey);

		// Traced with one block: 16 cipher bytes become 24 Base64 characters, and those become 32
		// characters after the second encoding.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(asd));
	}

	public static string DecryptString(string p_cipherText, string p_key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes (p_key);

		byte[] encryptedKey = Convert.FromBase64String(p_cipherText);
		// Base64 text is pure ASCII, so reading it as ASCII gives back exactly the characters that
		// EncryptString wrote as UTF-8.
		byte[] encryptedKeyBytes = Convert.FromBase64String(Encoding.ASCII.GetString(encryptedKey));

		return DecryptStringFromBytes(encryptedKeyBytes, keyBytes, s_IV);
	}

	static byte[] EncryptStringToBytes(string p_plainText, byte[] p_key, byte[] p_IV)
	{
		byte[] encrypted;

		using (RijndaelManaged rijndaelAlg = new RijndaelManaged())
		{
			rijndaelAlg.Mode = CipherMode.ECB;
			rijndaelAlg.Padding = PaddingMode.PKCS7;
			rijndaelAlg.BlockSize = 128;
			rijndaelAlg.KeySize = 128;
			// Assigning Key also sets KeySize to the key's length, and a key that is not 16, 24 or
			// 32 bytes long throws here.
			rijndaelAlg.Key = p_key;
			rijndaelAlg.IV = p_IV;

			ICryptoTransform encryptor = rijndaelAlg.CreateEncryptor (rijndaelAlg.Key, rijndaelAlg.IV);

			using (MemoryStream memStream = new MemoryStream())
			{
				using (CryptoStream crypStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
				{
					using(StreamWriter writer = new StreamWriter(crypStream))
					{
						writer.Write(p_plainText);
					}
					
					// This runs after the writer is disposed, which also closes the CryptoStream
					// and flushes the final padded block; reading the array earlier would drop
					// that block.
					encrypted = memStream.ToArray();
				}
			}
		}

		return encrypted;
	}

	static string DecryptStringFromBytes (byte[] p_cipherText, byte[] p_key, byte[] p_IV)
	{
		string decryptedText = null;
		
		using (RijndaelManaged rijndaelAlg = new RijndaelManaged())
		{
			rijndaelAlg.Mode = CipherMode.ECB;
			rijndaelAlg.Padding = PaddingMode.PKCS7;
			rijndaelAlg.BlockSize = 128;
			rijndaelAlg.KeySize = 128;
			rijndaelAlg.Key = p_key;
			rijndaelAlg.IV = p_IV;

			ICryptoTransform decryptor = rijndaelAlg.CreateDecryptor(rijndaelAlg.Key, rijndaelAlg.IV);
			using (MemoryStream memStream = new MemoryStream(p_cipherText))
			{
				using (CryptoStream crypStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
				{
					using (StreamReader reader = new StreamReader(crypStream))
					{
						// Decrypting fails during this read if the key or the padding does not
						// match.
						decryptedText = reader.ReadToEnd();
					}
				}
			}
		}

		return decryptedText;
	}
}
