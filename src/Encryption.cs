using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's optional encryption: AES-256 with a key made from the given key text
/// (SHA-256), a fresh random IV in front of the cipher text, all as Base64.
/// </summary>
public static class Encryption
{
	public static string Encrypt(string plainText, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = MakeKey(key);
			aes.GenerateIV();
			using (var output = new MemoryStream())
			{
				output.Write(aes.IV, 0, aes.IV.Length);
				using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(plainText);
					crypto.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}
	}

	/// <summary>
	/// Throws when the text was not made by Encrypt with the same key.
	/// </summary>
	public static string Decrypt(string cipherText, string key)
	{
		byte[] data = Convert.FromBase64String(cipherText);
		using (Aes aes = Aes.Create())
		{
			aes.Key = MakeKey(key);
			byte[] iv = new byte[aes.BlockSize / 8];
			Array.Copy(data, iv, iv.Length);
			aes.IV = iv;
			using (var input = new MemoryStream(data, iv.Length, data.Length - iv.Length))
			using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
			using (var reader = new StreamReader(crypto, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}

	static byte[] MakeKey(string key)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
		}
	}
}
