using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES with a key derived from the passphrase and a random salt. The result is Base64 of the salt,
/// the IV and the cipher text.
/// </summary>
public class StringCipher
{
	private const int Iterations = 10000;

	public static string Encrypt(string plainText, string passPhrase)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(16);
		using (Aes aes = CreateAes(passPhrase, salt)) {
			byte[] cipherText = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
			return Convert.ToBase64String(salt.Concat(aes.IV).Concat(cipherText).ToArray());
		}
	}

	public static string Decrypt(string cipherText, string passPhrase)
	{
		byte[] all = Convert.FromBase64String(cipherText);
		using (Aes aes = CreateAes(passPhrase, all.Take(16).ToArray())) {
			return Encoding.UTF8.GetString(aes.DecryptCbc(all.Skip(32).ToArray(), all.Skip(16).Take(16).ToArray()));
		}
	}

	private static Aes CreateAes(string passPhrase, byte[] salt)
	{
		Aes aes = Aes.Create();
		aes.Key = Rfc2898DeriveBytes.Pbkdf2(passPhrase, salt, Iterations, HashAlgorithmName.SHA256, 32);
		return aes;
	}
}
