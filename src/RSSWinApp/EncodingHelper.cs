using System;
using System.Security.Cryptography;
using System.Text;

namespace RSSWinApp
{
	public sealed class EncodingHelper
	{
		/// <summary>
		/// The folder of the program's own assembly, without a trailing separator.
		/// </summary>
		public static string GetExecutableDirectory()
		{
			return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		}

		/// <summary>
		/// Swaps the two nibbles of each UTF-8 byte and writes the result in Base64, so "" stays "".
		/// DecodeNibbleBase64 reverses it.
		/// </summary>
		public static string EncodeNibbleBase64(string text)
		{
			return Convert.ToBase64String(SwapNibbles(Encoding.UTF8.GetBytes(text)));
		}

		public static string DecodeNibbleBase64(string text)
		{
			return Encoding.UTF8.GetString(SwapNibbles(Convert.FromBase64String(text)));
		}

		private static byte[] SwapNibbles(byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
				data[i] = (byte)((data[i] << 4) | (data[i] >> 4));
			return data;
		}

		/// <summary>
		/// Percent-encodes one query value as RFC 3986 asks: letters, digits and "-_.~" stay, every
		/// other UTF-8 byte becomes %XX in upper case.
		/// </summary>
		public static string UrlEncode(string value)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value))
			{
				char c = (char)b;
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || "-_.~".IndexOf(c) >= 0)
					sb.Append(c);
				else
					sb.Append('%').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// The current UTC time in ISO 8601, as a request's Timestamp.
		/// </summary>
		public static string GetTimestamp()
		{
			return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The Base64 HMAC-SHA256 of data under key.
		/// </summary>
		public static string ComputeSignature(string key, string data)
		{
			HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
			return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
		}
	}
}
