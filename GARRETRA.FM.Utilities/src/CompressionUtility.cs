namespace GARRETRA.FM.Utilities
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Text;

	using Xceed.Compression;

	/// <summary>
	/// Wrapper class for compression operations using the Xceed compression library.
	/// </summary>
	public sealed class CompressionUtility
	{
		/// <summary>
		/// The license key for Xceed compression library
		/// </summary>
		const string XceedKey = "XXXXX-XXXXX-XXXXX-XXXX";

		/// <summary>
		/// Private default constructor.  This class cannot be instaniated.
		/// </summary>
		private CompressionUtility()
		{
		}

		/// <summary>
		/// Compresses the text and returns it as prefixed Unicode base-64 text.
		/// </summary>
		/// <param name="text">The text to be compressed.</param>
		/// <returns>The compressed text.</returns>
		public static string Compress(string text)
		{
			// UTF-16 little-endian, two bytes per character. Decompress decodes this way only when
			// the SASUNICODE prefix is present.
			UnicodeEncoding unicode = new UnicodeEncoding();
			byte[] input = unicode.GetBytes(text);
			// The key is set before every library call, so either Compress or Decompress can be
			// called first.
			Licenser.LicenseKey = XceedKey;
			byte[] output = QuickCompression.Compress(input);

			string origString = text;
			// The trace compares the character count of the input with the length of the base-64
			// text. For example, 100 characters become 200 bytes, and n compressed bytes become
			// 4*ceil(n/3) characters.
			string result = System.Convert.ToBase64String(output, 0, output.Length);

			string message = "String Compression.  Original Size:{0}, Compressed Size:{1}";
			Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, message, origString.Length, result.Length));

			// The prefix tells Decompress to use UTF-16. Text without it is read one byte per
			// character.
			return string.Format(CultureInfo.InvariantCulture, "SASUNICODE{0}", result);
		}

		/// <summary>
		/// Expands text that was compressed with <see cref="Compress"/>.
		/// </summary>
		/// <param name="text">The text to expand.</param>
		/// <returns>The expanded text.</returns>
		public static string Decompress(string text)
		{
			// if text starts with the Unicode prefix then the text is Unicode base-64 encoded.  Otherwise treat it as ASCII base-64.
			bool unicode = text.StartsWith("SASUNICODE", StringComparison.OrdinalIgnoreCase);
			// The prefix match ignores case, and the prefix is removed before base-64 decoding.
			if (unicode)
				text = text.Substring("SASUNICODE".Length);

			Licenser.LicenseKey = XceedKey;
			byte[] output;
			try
			{
				output = System.Convert.FromBase64String(text);
			}
			catch(FormatException fe)
			{
				TraceFilter.WriteLine(Filter.General, fe.ToString());
				// Input that is not valid base-64 is returned as it is, minus the prefix if it had
				// one.
				return text;
			}
			byte[] input = QuickCompression.Decompress(output);

			if (unicode)
			{
				UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
				return unicodeEncoding.GetString(input);
			}

			// ASCII
			StringBuilder sb = new StringBuilder(input.Length);
			// Each byte becomes the character with the same code, 0 to 255. For example, byte 0xE9
			// becomes U+00E9.
			for (int i = 0; i < input.Length; i++)
				sb.Append(System.Convert.ToChar(input[i]));

			return sb.ToString();
		}
	}
}
