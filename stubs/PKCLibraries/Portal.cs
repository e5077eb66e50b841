// Stand-in for the outside `PKCLibraries` upload-portal client (no registry serves it). The portal
// server is not rebuilt: every upload is answered as a refusing server would, with the failure flag
// false and the reason. Only the members the snipping program (010) calls.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PKCLibraries
{
	public static class Portal
	{
		public const string Refused = "The upload portal refused the upload.";

		// The answer's one key tells whether the upload went through; its value is the link or the reason.
		public static Task<Dictionary<bool, string>> Upload (string filePath, List<string> shares, string licenseKey)
		{
			return Task.FromResult (new Dictionary<bool, string> { { false, Refused } });
		}
	}

	// The portal's answer to a share: the link it gives.
	public class FileShareResponse
	{
		public string ShareLink { get; }
		public long FileSize { get; }
		public int Code { get; }
		public string Message { get; }

		public FileShareResponse (string link)
		{
			ShareLink = link;
			Message = "";
		}
	}
}
