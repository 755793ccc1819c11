using System;
using System.Text;

/// <summary>
/// The server's replies come as Base64 of UTF-8 text.
/// </summary>
public static class Cryptographer
{
	public static string Decrypt(string text)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}
}
