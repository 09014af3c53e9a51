/*
 * Builds the two query parameters handed to the local autofill page: a key parameter, and the web
 * address, field name and field value encrypted under that key. Each builder makes its own random
 * AES-256 key once; every EncryptFields call uses a fresh IV. Both values are Base64 with the
 * URL-safe alphabet and no padding, so they pass through a query string unchanged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CalterioDotNetLibrary
{
	public class UrlParameterBuilder
	{
		#region Fields

		private readonly byte[] key;

		#endregion

		#region Constructors

		public UrlParameterBuilder()
		{
			key = new byte[32];

			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(key);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The key the page needs to decrypt what EncryptFields returns.
		/// </summary>
		public string CreateKeyParameter()
		{
			return ToUrlBase64(key);
		}

		/// <summary>
		/// Encrypts the three values with AES-256-CBC under this builder's key. The plain text is
		/// the three values, each URL-encoded, joined with newlines; the result is the IV followed
		/// by the cipher text.
		/// </summary>
		public string EncryptFields(string url, string fieldName, string fieldValue)
		{
			string plain = Uri.EscapeDataString(url ?? string.Empty) + "\n" +
				Uri.EscapeDataString(fieldName ?? string.Empty) + "\n" +
				Uri.EscapeDataString(fieldValue ?? string.Empty);

			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.GenerateIV();

				using (MemoryStream output = new MemoryStream())
				{
					output.Write(aes.IV, 0, aes.IV.Length);

					using (ICryptoTransform encryptor = aes.CreateEncryptor())
					using (CryptoStream crypto = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
					{
						byte[] data = Encoding.UTF8.GetBytes(plain);
						crypto.Write(data, 0, data.Length);
						crypto.FlushFinalBlock();
						return ToUrlBase64(output.ToArray());
					}
				}
			}
		}

		#endregion

		#region Private Methods

		private static string ToUrlBase64(byte[] data)
		{
			return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}

		#endregion
	}
}
