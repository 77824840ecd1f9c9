using System;
using System.Security.Cryptography;
using System.Text;

namespace Licensing.Services
{
	/// <summary>
	/// Static Cryptography class.
	/// </summary>
	public class Cryptography
	{
		private const int SALT_LEN = 9;

		///<summary>
		///Generate a cryptography compliant hash using SALT, the supplied text
		///and an SHA1 CSP.
		///</summary>
		///<param name="text">String to cryptografy.</param>
		///<returns>The hashed text.</returns>
		public static string GenerateHash(string text)
		{
			return GenerateHash(text, null);
		}

		public static string GenerateHash(string text, string salt)
		{
			if (String.IsNullOrEmpty(salt))
			{
				#region Generate Cryptography Salt
				// System.Guid is confirmed to return
				// conform GUID's with a very high entropy rate.
				MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
				Byte[]
					guidAsBytes = Encoding.ASCII.GetBytes(Guid.NewGuid().ToString()),
					compressedGuidAsBytes = MD5.ComputeHash(guidAsBytes);

				StringBuilder sb = new StringBuilder();

				foreach (Byte i in compressedGuidAsBytes)
					sb.Append(i.ToString("x2").ToUpper());

				salt = sb.ToString();
				#endregion
			}

			// A supplied salt needs at least 9 characters or Substring throws. Only the first 9
			// are kept, so the result is 9 + 40 hex = 49 characters.
			salt = salt.Substring(0, SALT_LEN);

			SHA1CryptoServiceProvider SHA1 = new SHA1CryptoServiceProvider();
			Byte[] textAsBytes = Encoding.ASCII.GetBytes(salt + text);
			return salt + BitConverter.ToString(SHA1.ComputeHash(textAsBytes)).Replace("-", "");
		}

		public static string GenerateSerial(string plain, string serial)
		{
			string key = "";
			// Decoding the old serial yields the earlier hash, whose first nine characters are its
			// salt. Reusing that salt makes the result reproducible for the same text.
			if (!String.IsNullOrEmpty(serial))
			{
				serial = serial.Replace("-", "");
				int len = serial.Length;
				if ((len - 1) % 4 == 0)
					len++;

				// The 49-byte hash encodes to 66 characters once '=' is trimmed; 66 % 4 = 2
				// restores the two pads.
				serial = serial + "".PadRight(len % 4, '=');

				byte[] bytes = Convert.FromBase64String(serial);
				key = Encoding.UTF8.GetString(bytes);
			}

			plain = Cryptography.GenerateHash(plain, key);
			string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(plain));
			base64 = base64.TrimEnd('=');
			StringBuilder sb = new StringBuilder();
			// Groups of six: 66 characters become 11 groups joined by 10 dashes.
			int i = 6;
			int start = 0;
			while (start < base64.Length)
			{
				sb.Append(base64.Substring(start, Math.Min(i, base64.Length - start)) + "-");
				start += i;
			}

			return sb.ToString().TrimEnd('-');
		}
	}
}
