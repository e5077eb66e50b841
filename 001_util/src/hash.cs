/*
 * Parses checksum-list lines and computes hex digests of strings and files, plus a short alias
 * derived from two SHA-256 hashes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using System.Linq;
using System.IO;
#nullable enable

namespace util {

internal static class Hash
{
	public class sum_t {
		public string? hash;
		public string? type;
		public string? file;
	}

	/// <summary>
	/// Matches a hex hash, whitespace, an optional ' ' or '*' mode marker and the file name; '*'
	/// marks binary mode.
	/// </summary>
	static Regex re = new Regex(@"^([0-9a-f]+)\s+([ *]?)(.*)$",
		RegexOptions.IgnoreCase);

	public static sum_t? sum_parse(string s)
	{
		var matches = str.Match(s, re);
		if (matches == null)
			return null;
		return new sum_t
		{
			hash = matches[1],
			type = matches[2] == "*" ? "binary" : "text",
			file = matches[3],
		};
	}

	public static string calc_str(string str, string hash="sha256")
	{
		var solver = HashAlgorithm.Create(hash);
		return string.Concat(solver.ComputeHash(Encoding.UTF8.GetBytes(str))
			.Select(b => b.ToString("x2")));
	}

	/// <summary>
	/// Any failure, such as a missing file or an unknown algorithm name, gives null instead of an
	/// exception.
	/// </summary>
	static string? calc(string file, string hash)
	{
		try {
			using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, 81920))
			{
				using (var solver = HashAlgorithm.Create(hash)) {
					return string.Concat(solver.ComputeHash(stream)
						.Select(b => b.ToString("x2")));
				}
			}
		} catch {}
		return null;
	}

	public static Task<string?> calc(CancellationToken ct, string file, string hash) =>
		Task.Run(() => calc(file, hash), ct);

	// Calculate the alias by using the app_id and os.
	public static string CalculateAlias(string appId, string os)
	{
		string ConvertToHex(byte[] hash, int startIndex, int length)
		{
			return BitConverter.ToString(hash, startIndex, length).Replace("-", "").ToLower();
		}

		using (SHA256 sha256 = SHA256.Create())
		{
			// Builds a hyphen-separated lowercase hex string of 2, 4, 4 and 4 characters: byte 0
			// of SHA-256(os + os reversed), for example "win" + "niw", then bytes 0–1, 2–3 and 4–5
			// of SHA-256(appId + os).
			string reversedOs = new string(os.Reverse().ToArray());
			byte[] part1Hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(os + reversedOs));
			byte[] part2Hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(appId + os));

			string part1 = ConvertToHex(part1Hash, 0, 1);
			string part2 = ConvertToHex(part2Hash, 0, 2);
			string part3 = ConvertToHex(part2Hash, 2, 2);
			string part4 = ConvertToHex(part2Hash, 4, 2);

			return $"{part1}-{part2}-{part3}-{part4}";
		}
	}
}

}
