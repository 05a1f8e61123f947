/*
 * Turns Base64 text into a UTF-8 string by RSA-decrypting its bytes, and remembers results in a
 * static cache keyed by the encrypted text.
 */
using System.Collections.Generic;
using System.Text;
using Obfuscator.Attribute;
using OPS.Rsa;

public class StringDecryptor
{
	public static string DoNotDecryptMarker = "##__DoNot__##";

	private static Dictionary<string, string> cache = new Dictionary<string, string>();

	private static string DecryptBytes(string privateKey, byte[] data)
	{
		byte[] bytes = Process.Decrypt(privateKey, default(ERsaStrength), data);
		return Encoding.UTF8.GetString(bytes);
	}

	[DoNotObfuscateMethodBody]
	public static string Decrypt(string encrypted, bool useCache)
	{
		string empty = string.Empty;
		// The cache is always checked, so passing false for useCache only skips storing a new
		// result.
		if (!cache.TryGetValue(encrypted, out var value))
		{
			byte[] data = System.Convert.FromBase64String(encrypted);
			string text = DecryptBytes(empty, data);
			if (useCache)
			{
				cache.Add(encrypted, text);
			}
			value = text;
		}
		return value;
	}
}
