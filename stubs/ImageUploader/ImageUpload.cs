// Stand-in for the outside `ImageUploader.Services` upload library (no registry serves it). The
// upload server is not rebuilt: every upload is refused, the user is told so over the calling
// window, and the answer is false. Only the members the snipping program (010) calls.
using System.Windows.Forms;

namespace ImageUploader.Services
{
	public static class ImageUpload
	{
		public const string Refused = "The upload server refused the file.";

		public static bool upload (string file, Form owner)
		{
			MessageBox.Show (owner, Refused, "Upload", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}
	}
}
