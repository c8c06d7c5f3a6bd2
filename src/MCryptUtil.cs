/*
 * Hashes the ASCII bytes of a string with MD5 and returns 32 uppercase hex characters, two per
 * byte. Non-ASCII characters become '?' before hashing.
 */
using System.Security.Cryptography;
using System.Text;

public sealed class MCryptUtil
{
	private MCryptUtil() {
	}

	public static string Md5(string input) {
		MD5 md5 = MD5.Create();
		byte[] buffer = ASCIIEncoding.ASCII.GetBytes(input);
		byte[] hashBuffer = md5.ComputeHash(buffer);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hashBuffer.Length; i++)
		{
			sb.Append(hashBuffer[i].ToString("X2"));
		}

		return sb.ToString();
	}
}
