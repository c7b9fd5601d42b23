/*
 * Hashes a string's UTF-8 bytes with SHA-1 and returns 40 lowercase hex characters. Hash prefixes
 * the fixed sol1 value first, while HashPure hashes the input as is.
 */
using System.Text;

public class SHA1 {

	private static string sol1 = "YOUR_SALT_HERE";

	public static string HashPure(string data)
	{
		return Encode(data);
	}

	public static string Hash(string data)
	{
		return Encode(sol1 + data);
	}

	private static string Encode(string unhashed)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] input_bytes = encoding.GetBytes(unhashed);
		System.Security.Cryptography.SHA1Managed hasher = new System.Security.Cryptography.SHA1Managed();
		byte[] hash_bytes = hasher.ComputeHash(input_bytes);
		StringBuilder result = new StringBuilder();
		foreach(byte one_byte in hash_bytes)
		{
			result.Append(one_byte.ToString("x2"));
		}
		return result.ToString();
	}
}
