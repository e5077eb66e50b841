using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Licencor;
using Licencor.Forms;

namespace LicencorFormsExample
{
	// Opens the product-key activation dialog as a calling program would: it names the product,
	// then shows the dialog. The dialog's internet check is pointed at a small endpoint on this
	// machine, so the run reaches nothing outside it; the licensing stand-in refuses every key.
	static class Program
	{
		[STAThread]
		static void Main ()
		{
			Init.LicensingTitle = "Example Product";
			Init.LicensingID = "1001";

			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			var check = new HttpListener ();
			check.Prefixes.Add ("http://127.0.0.1:" + port + "/");
			check.Start ();
			new Thread (() => {
				while (check.IsListening) {
					try {
						check.GetContext ().Response.Close ();
					} catch (Exception) {
					}
				}
			}) { IsBackground = true }.Start ();
			frmActivate.InternetCheckUrl = "http://127.0.0.1:" + port + "/";

			Application.EnableVisualStyles ();
			using (var dialog = new frmActivate ()) {
				Console.WriteLine ("Dialog closed: " + dialog.ShowDialog ());
			}
			check.Stop ();
		}
	}
}
