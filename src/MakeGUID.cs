/*
 * Wraps a new random GUID string, and gives the lowercase hex SHA-256 of a string's UTF-8 bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class MakeGUID {
	public string guid;

	public static MakeGUID Make() {
		return new MakeGUID { guid = Guid.NewGuid().ToString() };
	}

	public static string MakeSha256(string s) {
		return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(s)));
	}
}
