using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Free_Snipping_Tool;
using Free_Snipping_Tool.Library;
using Free_Snipping_Tool.Recorder;
using Xunit;

namespace FreeSnippingTool.Tests
{
	public partial class SnippingToolTests
	{
		// Record snip records the part selected on the snip until Stop; the recording, a Motion-JPEG
		// AVI of frames of that size, opens in its save window, whose Save keeps it.
		[Fact]
		public void RecordSnipRecordsTheSelectionIntoAnAviThatTheRecordingWindowSaves ()
		{
			string videos = Path.Combine (folder, "videos");
			File.WriteAllText (Path.Combine (folder, "settings.ini"), "[Recorder]\nAutoSave=true\nSaveLocation=" + videos + "\n");
			string recording = null;
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.Show ();
					main.SetSnip (MainForm.CaptureScreen ());
					main.Selection = new Rectangle (10, 20, 64, 48);
					var timer = new System.Windows.Forms.Timer { Interval = 1000 };
					timer.Tick += (s, e) => {
						timer.Dispose ();
						Application.OpenForms.Cast<Form> ().Single (f => f.Text == "Record snip").Controls.OfType<Button> ().Single ().PerformClick ();
					};
					timer.Start ();
					Command (main, "Record snip.").PerformClick ();

					var window = Application.OpenForms.OfType<SaveUpload_Recording> ().Single ();
					recording = (string) typeof (SaveUpload_Recording).GetField ("recordingFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (window);
					((ToolStripSplitButton) window.Controls.OfType<ToolStrip> ().Single ().Items [0]).PerformButtonClick ();
				}
			});

			Assert.False (File.Exists (recording));
			byte [] avi = File.ReadAllBytes (Directory.GetFiles (videos, "*.avi").Single ());
			Assert.Equal ("RIFF", Encoding.ASCII.GetString (avi, 0, 4));
			Assert.Equal (avi.Length - 8, BitConverter.ToInt32 (avi, 4));
			Assert.Equal ("AVI LIST", Encoding.ASCII.GetString (avi, 8, 8));
			Assert.Equal ("MJPG", Encoding.ASCII.GetString (avi, 112, 4));
			int frames = BitConverter.ToInt32 (avi, 48);
			Assert.InRange (frames, 2, 30);
			Assert.Equal (new [] { 64, 48 }, new [] { BitConverter.ToInt32 (avi, 64), BitConverter.ToInt32 (avi, 68) });
			Assert.Equal ("00dc", Encoding.ASCII.GetString (avi, 224, 4));
			using (var frame = Image.FromStream (new MemoryStream (avi, 232, BitConverter.ToInt32 (avi, 228))))
				Assert.Equal (new Size (64, 48), frame.Size);
			Assert.Equal ("idx1", Encoding.ASCII.GetString (avi, avi.Length - 8 - frames * 16, 4));
		}
	}
}
