using System;
using System.Web.Security;
using System.Text;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils.Web
{
	/// <summary>
	/// Encode and decode using a machine cryptography.
	/// The text is encoded by a machine and only works in this machine.
	/// </summary>
	public static class MachineKeyCryptography
	{
		#region Methods

		/// <summary>
		/// Decodes the text using All protection
		/// </summary>
		public static string Decode(string aText)
		{
			return Decode(aText, CookieProtection.All);
		}

		/// <summary>
		/// Decodes the text using a specified cookie protection
		/// </summary>
		public static string Decode(string aText, CookieProtection aCookieProtection)
		{
			// Null or empty input is returned unchanged rather than decoded.
			if (string.IsNullOrEmpty(aText))
				return aText;

			byte[] bytes;

			try
			{
				bytes = CookieProtectionHelperWrapper.Decode(aCookieProtection, aText);
			}
			catch(Exception ex)
			{
				// The inner exception is passed on as the cause, not the caught exception itself.
				throw new ExceptionFramework("Unable to decode the text", ex.InnerException);
			}

			// Getting no bytes back is treated as a decoding failure.
			if (bytes == null || bytes.Length == 0)
			{
                throw new ExceptionFramework("Unable to decode the text");
			}

			return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Encodes the text using All protection
		/// </summary>
		public static string Encode(string aText)
		{
			return Encode(aText, CookieProtection.All);
		}

		/// <summary>
		/// Encodes the text using a specified cookie protection
		/// </summary>
		public static string Encode(string aText, CookieProtection aCookieProtection)
		{
			// With CookieProtection.None the text is returned unencoded. Null or empty text also
			// passes through unchanged.
			if (string.IsNullOrEmpty(aText) || aCookieProtection == CookieProtection.None)
				return aText;

			// UTF-8 here must match the UTF-8 used when decoding.
			byte[] intermediateArray = Encoding.UTF8.GetBytes(aText);

			return CookieProtectionHelperWrapper.Encode(aCookieProtection, intermediateArray, intermediateArray.Length);
		}
		#endregion
	}
}
