using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Activatar;
using Licencor;
using Licencor.Forms;
using Xunit;

namespace LicencorForms.Tests
{
	// Drives the dialog as a user does: it is shown (its OnLoad reads the licence), a key is typed
	// and Activate is clicked. The licence folder is a fresh temporary one, and the dialog's internet
	// check goes to an endpoint on this machine.
	public class FrmActivateTests : IDisposable
	{
		const string FullKey = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY-12345"; // 35 characters, the box's MaxLength
		readonly string folder = Path.Combine (Path.GetTempPath (), "licencor-tests-" + Guid.NewGuid ().ToString ("N"));
		readonly HttpListener check = new HttpListener ();

		public FrmActivateTests ()
		{
			Init.LicensingTitle = "Test Product";
			Init.LicensingID = "42";
			Init.LicenseManager = new LicenseManager (folder);
			int port = FreePort ();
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
		}

		public void Dispose ()
		{
			check.Close ();
			if (Directory.Exists (folder))
				Directory.Delete (folder, true);
		}

		static int FreePort ()
		{
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			return port;
		}

		static T Field<T> (frmActivate form, string name)
		{
			return (T)typeof (frmActivate).GetField (name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (form);
		}

		// Shows the dialog, enters the key and clicks Activate; returns the message label's text and
		// colour before and after. It runs on its own thread, so a message box the dialog opens on an
		// error fails the test instead of blocking it.
		static (string, string, Color) EnterKey (string key)
		{
			(string, string, Color) result = default;
			Exception error = null;
			var ui = new Thread (() => {
				try {
					using (var form = new frmActivate ()) {
						form.Show ();
						var message = Field<Label> (form, "lblMessage");
						string before = message.Text;
						Field<TextBox> (form, "txtProductKey").Text = key;
						Field<Button> (form, "btnActivate").PerformClick ();
						result = (before, message.Text, message.ForeColor);
						form.Close ();
					}
				} catch (Exception e) {
					error = e;
				}
			}) { IsBackground = true };
			ui.SetApartmentState (ApartmentState.STA);
			ui.Start ();
			Assert.True (ui.Join (TimeSpan.FromSeconds (60)), "the dialog blocked (a message box?)");
			if (error != null)
				throw error;
			return result;
		}

		[Fact]
		public void EnteredKeyIsRefusedAndNothingIsSaved ()
		{
			var (before, after, colour) = EnterKey (FullKey);

			Assert.Equal (LicenseManager.NoLicenseReason, before);
			Assert.Equal (LicenseManager.RefusedReason, after);
			Assert.Equal (Color.Red, colour);
			Assert.False (Directory.Exists (folder) && Directory.GetFiles (folder).Length > 0);
		}

		[Fact]
		public void ShortKeyIsNotSent ()
		{
			var (before, after, _) = EnterKey ("ABCDE-FGHIJ-KLMNO-PQRST-UVWXY-1234");

			Assert.Equal (LicenseManager.NoLicenseReason, before);
			Assert.Equal (before, after);
		}

		[Fact]
		public void WithoutInternetTheKeyIsNotSent ()
		{
			frmActivate.InternetCheckUrl = "http://127.0.0.1:" + FreePort () + "/";

			var (_, after, _) = EnterKey (FullKey);

			Assert.Equal ("Please connect to internet.", after);
		}
	}
}
