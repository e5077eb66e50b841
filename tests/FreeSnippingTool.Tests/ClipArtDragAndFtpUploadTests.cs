using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Free_Snipping_Tool;
using Free_Snipping_Tool.Classes.Controls;
using Free_Snipping_Tool.Library;
using Xunit;

namespace FreeSnippingTool.Tests
{
	// The clip art follows the cursor when dragged; an FTP upload sends the inbox file as written.
	public partial class SnippingToolTests
	{
		static void Mouse (Control control, string on, MouseButtons button, int x, int y)
		{
			typeof (Control).GetMethod (on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke (control, new object [] { new MouseEventArgs (button, 1, x, y, 0) });
		}

		// Clip art opened through the editor's file dialog with the given file.
		static Clipart OpenClipArt (MainForm main, string file)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				Form dialog = Application.OpenForms.Cast<Form> ().FirstOrDefault (f => f != main && f.Visible);
				if (dialog == null)
					return;
				timer.Dispose ();
				dialog.Controls.OfType<ComboBox> ().First (c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
				((Button) dialog.AcceptButton).PerformClick ();
			};
			timer.Start ();
			Command (main, "Clip art").PerformClick ();
			return main.Controls_.Single ();
		}

		// Clip art opened through the editor's file dialog (Mono's own window, which opens the folder it
		// last showed, else the desktop, which a user's machine has), pressed at (40,50) on it and
		// dragged by (15,20): it moves by (15,20).
		[Fact]
		public void DraggedClipArtMovesByTheCursorsTravel ()
		{
			Directory.CreateDirectory (Environment.GetFolderPath (Environment.SpecialFolder.Desktop));
			string file = Path.Combine (folder, "art.png");
			new Bitmap (60, 60).Save (file);
			Point before = Point.Empty, after = Point.Empty;
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (new Bitmap (400, 300));
					Clipart clipart = OpenClipArt (main, file);
					before = clipart.Location;
					Mouse (clipart, "OnMouseDown", MouseButtons.Left, 40, 50);
					Mouse (clipart, "OnMouseMove", MouseButtons.Left, 55, 70);
					after = clipart.Location;
				}
			});

			Assert.Equal (new Point (before.X + 15, before.Y + 20), after);
		}

		// Clip art opened through the editor's file dialog as above, released on it, its rotation slider
		// moved to 30 and then to 40 and confirmed, puts on the snip a picture of the size that a second
		// one moved to 40 alone puts there: the slider's value turns it, not the sum of the values before.
		[Fact]
		public void ClipArtTurnsByTheSlidersValueNotByTheSumOfEarlierValues ()
		{
			Directory.CreateDirectory (Environment.GetFolderPath (Environment.SpecialFolder.Desktop));
			string file = Path.Combine (folder, "art.png");
			new Bitmap (200, 100).Save (file);
			Size thirtyThenForty = Size.Empty, forty = Size.Empty;
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (new Bitmap (400, 300));
					Func<int [], Size> turned = values => {
						Clipart clipart = OpenClipArt (main, file);
						Mouse (clipart, "OnMouseDown", MouseButtons.Left, 40, 50);
						Mouse (clipart, "OnMouseUp", MouseButtons.Left, 40, 50);
						foreach (int value in values)
							Field<TrackBar> (clipart, "rotate").Value = value;
						typeof (Control).GetMethod ("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (Field<PictureBox> (clipart, "btnok"), new object [] { EventArgs.Empty });
						return main.Shapes.lstShape.Last ().Image.Size;
					};
					thirtyThenForty = turned (new [] { 30, 40 });
					forty = turned (new [] { 40 });
				}
			});

			Assert.Equal (forty, thirtyThenForty);
		}

		// A local FTP server takes the upload; what it receives is the inbox file as written.
		[Fact]
		public void FtpUploadSendsTheInboxFileAsWritten ()
		{
			var server = new TcpListener (IPAddress.Loopback, 0);
			server.Start ();
			byte[] received = null;
			new Thread (() => received = ReceiveOneFile (server)) { IsBackground = true }.Start ();
			File.WriteAllText (Path.Combine (folder, "settings.ini"), "[FTP]\nUpload=true\nAddress=ftp://127.0.0.1:" + ((IPEndPoint) server.LocalEndpoint).Port + "/\nUsername=u\nPassword=p\n");
			var snip = new Bitmap (1500, 1000);
			var random = new Random (1);
			for (int x = 0; x < snip.Width; x += 3)
				for (int y = 0; y < snip.Height; y += 3)
					snip.SetPixel (x, y, Color.FromArgb (random.Next (0x1000000) | unchecked ((int) 0xFF000000)));

			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (snip);
					Command (main, "Upload").PerformClick ();
					DateTime end = DateTime.Now.AddSeconds (20);
					while (DateTime.Now < end && received == null) {
						Application.DoEvents ();
						Thread.Sleep (20);
					}
					FSTGlobals.appIsShuttingDown = true;
					Application.OpenForms.OfType<frmUpload> ().Single ().Close ();
				}
			});
			server.Stop ();

			string saved = Directory.GetFiles (Path.Combine (folder, "inbox"), "*.png").Single ();
			Assert.Equal (File.ReadAllBytes (saved), received);
		}

		// Just enough of an FTP server for one upload in passive mode.
		static byte[] ReceiveOneFile (TcpListener server)
		{
			using (TcpClient client = server.AcceptTcpClient ())
			using (var reader = new StreamReader (client.GetStream ()))
			using (var writer = new StreamWriter (client.GetStream ()) { AutoFlush = true, NewLine = "\r\n" }) {
				writer.WriteLine ("220 ready");
				TcpListener data = null;
				string line;
				while ((line = reader.ReadLine ()) != null) {
					string command = line.Split (' ') [0].ToUpperInvariant ();
					if (command == "USER")
						writer.WriteLine ("331 password");
					else if (command == "PASS")
						writer.WriteLine ("230 in");
					else if (command == "PWD")
						writer.WriteLine ("257 \"/\"");
					else if (command == "PASV") {
						data = new TcpListener (IPAddress.Loopback, 0);
						data.Start ();
						int port = ((IPEndPoint) data.LocalEndpoint).Port;
						writer.WriteLine ("227 passive (127,0,0,1," + port / 256 + "," + port % 256 + ")");
					} else if (command == "STOR") {
						writer.WriteLine ("150 send");
						var file = new MemoryStream ();
						using (TcpClient upload = data.AcceptTcpClient ())
							upload.GetStream ().CopyTo (file);
						writer.WriteLine ("226 stored");
						return file.ToArray ();
					} else
						writer.WriteLine ("200 ok");
				}
				return null;
			}
		}
	}
}
