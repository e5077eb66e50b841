// Stand-in for the outside cloud, web and FTP uploaders (no registry serves them). FTP uploads for
// real to the server the user sets. The cloud services (Dropbox, Google Drive, Amazon S3) and the
// web-request service are servers that are not rebuilt: they refuse, as a refusing server would.
// Only the members the snipping program (010) calls.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Free_Snipping_Tool.Library.Uploaders
{
	public class FTP
	{
		readonly Uri server;
		readonly string user, password;

		public FTP (Uri server, string user, string password)
		{
			this.server = server;
			this.user = user;
			this.password = password;
		}

		// Sends the file to the server under the name given; "completed!" once the server took it.
		public string UploadFileAsync (string filePath, string name)
		{
			var request = (FtpWebRequest) WebRequest.Create (new Uri (server, name));
			request.Method = WebRequestMethods.Ftp.UploadFile;
			request.Credentials = new NetworkCredential (user, password);
			using (var source = File.OpenRead (filePath))
			using (var target = request.GetRequestStream ())
				source.CopyTo (target);
			using (var response = (FtpWebResponse) request.GetResponse ())
				return response.StatusCode == FtpStatusCode.ClosingData || response.StatusCode == FtpStatusCode.FileActionOK
					? "completed!" : response.StatusDescription;
		}
	}

	public class CloudUploader
	{
		readonly string service;

		public CloudUploader (string service, string filePath)
		{
			this.service = service;
		}

		public Task<string> Uploader ()
		{
			return Task.FromException<string> (new WebException (service + " refused the upload.", WebExceptionStatus.ProtocolError));
		}
	}

	public class WebUploader
	{
		readonly string service;

		public WebUploader (string service, string filePath)
		{
			this.service = service;
		}

		public string Upload ()
		{
			throw new WebException (service + " refused the upload.", WebExceptionStatus.ProtocolError);
		}
	}
}
