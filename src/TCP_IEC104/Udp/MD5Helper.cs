/*
 * Computes MD5 digests and returns them as uppercase hexadecimal text, 32 characters for the
 * 16-byte hash. Each overload creates and disposes its own MD5 instance, so calls share no state.
 */
using System.Security.Cryptography;
using System.Text;

namespace IxsaNor.TCP_IEC104.Udp
{
	public class MD5Helper
	{
		public static string GetMd5Hash(string input)
		{
			using (MD5 md5 = MD5.Create())
			{
				// Text is encoded as UTF-8 first, so it hashes the same as its UTF-8 bytes passed
				// to the byte overload.
				byte[] bytes = Encoding.UTF8.GetBytes(input);
				byte[] hash = md5.ComputeHash(bytes);
				StringBuilder stringBuilder = new StringBuilder();
				foreach (byte b in hash)
				{
					stringBuilder.Append(b.ToString("X2"));
				}
				return stringBuilder.ToString();
			}
		}

		public static string GetMd5Hash(byte[] input)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(input);
				StringBuilder stringBuilder = new StringBuilder();
				foreach (byte b in hash)
				{
					stringBuilder.Append(b.ToString("X2"));
				}
				return stringBuilder.ToString();
			}
		}

		public static string GetMd5Hash(byte[] input, int offset, int count)
		{
			using (MD5 md5 = MD5.Create())
			{
				// Only count bytes starting at offset are hashed; a range outside the array makes
				// ComputeHash throw.
				byte[] hash = md5.ComputeHash(input, offset, count);
				StringBuilder stringBuilder = new StringBuilder();
				foreach (byte b in hash)
				{
					stringBuilder.Append(b.ToString("X2"));
				}
				return stringBuilder.ToString();
			}
		}
	}
}
