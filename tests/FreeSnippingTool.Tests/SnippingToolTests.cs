using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Free_Snipipng_Tool.Classes;
using Free_Snipping_Tool;
using Free_Snipping_Tool.Classes.Controls;
using Free_Snipping_Tool.Library;
using ScrollCapture;
using ScrollCapture.Models;
using Xunit;
using ShapeTypes = Free_Snipipng_Tool.Classes.ShapesTypes.ShapeTypes;

namespace FreeSnippingTool.Tests
{
	// The program's windows run on a thread of their own, as on its own UI thread; its settings file,
	// window-place file and desktop are in a fresh temporary folder.
	public class SnippingToolTests : IDisposable
	{
		readonly string folder = Path.Combine (Path.GetTempPath (), "fst-tests-" + Guid.NewGuid ().ToString ("N"));

		public SnippingToolTests ()
		{
			Directory.CreateDirectory (folder);
			Program.MyIni = new IniFile (Path.Combine (folder, "settings.ini"));
			Program.DesktopLocation = folder;
			FormManager.ConfigFile = Path.Combine (folder, "form.xml");
			FSTGlobals.appIsShuttingDown = false;
		}

		public void Dispose ()
		{
			Directory.Delete (folder, true);
		}

		static void OnUiThread (Action action)
		{
			Exception error = null;
			var ui = new Thread (() => {
				try {
					action ();
				} catch (Exception e) {
					error = e;
				}
			}) { IsBackground = true };
			ui.SetApartmentState (ApartmentState.STA);
			ui.Start ();
			Assert.True (ui.Join (TimeSpan.FromSeconds (60)), "the window blocked (a message box?)");
			if (error != null)
				throw error;
		}

		static T Field<T> (object owner, string name)
		{
			return (T) owner.GetType ().GetField (name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (owner);
		}

		static Bitmap Filled (int width, int height, Color color)
		{
			var bitmap = new Bitmap (width, height);
			using (Graphics g = Graphics.FromImage (bitmap))
				g.Clear (color);
			return bitmap;
		}

		[Fact]
		public void GlobalMainOpensTheMainWindowAndItsExitEndsTheProgram ()
		{
			string title = null;
			bool visible = false;
			EventHandler onIdle = null;
			onIdle = (s, e) => {
				MainForm main = Application.OpenForms.OfType<MainForm> ().FirstOrDefault ();
				if (main == null || !main.Visible)
					return;
				Application.Idle -= onIdle;
				title = main.Text;
				visible = main.Visible;
				main.Controls.OfType<ToolStrip> ().Single ().Items.Cast<ToolStripItem> ().Single (i => i.Text == "Exit").PerformClick ();
			};

			OnUiThread (() => {
				Application.Idle += onIdle;
				typeof (MainForm).Assembly.GetType ("Free_Snipping_Tool.Global")
					.GetMethod ("Main", BindingFlags.NonPublic | BindingFlags.Static)
					.Invoke (null, new object [] { new string [0] });
			});

			Assert.True (visible);
			Assert.Equal ("Free Snipping Tool", title);
			Assert.True (FSTGlobals.appIsShuttingDown);
			// The window's place is kept for the next start.
			Assert.NotNull (FormManager.readConfig ());
			Assert.True (File.Exists (FormManager.ConfigFile));
		}

		// A snip is drawn on and cut to the selection by the copy renderer; a blur area stays
		// undrawn, since no licence passes here.
		[Fact]
		public void EditorDrawsShapesCutsToTheSelectionAndLeavesBlurToLicensedUsers ()
		{
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (Filled (100, 80, Color.White));
					main.AddShape (new Shape { shape = ShapeTypes.Rectangle, pen = new Pen (Color.Red, 3), X = 20, Y = 20, Width = 60, Height = 50 });
					main.AddShape (new Shape { shape = ShapeTypes.Rectangle, blur = true, Image = Filled (10, 10, Color.Black), X = 30, Y = 30, Width = 40, Height = 40 });
					main.Selection = new Rectangle (10, 10, 80, 60);

					var cut = (Bitmap) main.Render (main.Selection);

					Assert.Equal (new Size (80, 60), cut.Size);
					Assert.Equal (Color.Red.ToArgb (), cut.GetPixel (10, 25).ToArgb ());     // left edge at x 20
					Assert.Equal (Color.White.ToArgb (), cut.GetPixel (25, 25).ToArgb ());   // inside the blur area
					Assert.Equal (Color.White.ToArgb (), cut.GetPixel (2, 2).ToArgb ());
				}
			});
		}

		[Fact]
		public void ConfirmedClipArtGoesIntoTheSnipAtItsPlace ()
		{
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (Filled (100, 80, Color.White));
					main.Mode = InteractionModes.Clipart;
					var clipart = new Clipart (new Size (20, 20), main) { Image = Filled (20, 20, Color.Blue), Location = new Point (40, 30) };
					main.Controls_.Add (clipart);

					typeof (Clipart).GetMethod ("btnok_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (clipart, new object [] { clipart, EventArgs.Empty });

					Shape added = main.Shapes.lstShape.Last ();
					Assert.Equal (ShapeTypes.Clipart, added.shape);
					Assert.Equal (new Point (40, 30), new Point (added.X, added.Y));
					var rendered = (Bitmap) main.Render (new Rectangle (0, 0, 100, 80));
					Assert.Equal (Color.Blue.ToArgb (), rendered.GetPixel (50, 40).ToArgb ());
					Assert.Equal (Color.White.ToArgb (), rendered.GetPixel (30, 40).ToArgb ());
				}
			});
		}

		// The portal refuses: the window shows its failure panel, and the snip is still kept in the
		// inbox with its index.
		[Fact]
		public void UploadIsRefusedAndTheSnipIsKeptInTheInbox ()
		{
			File.WriteAllText (Path.Combine (folder, "settings.ini"), "[FST]\nUpload=true\n");
			Directory.CreateDirectory (Path.Combine (folder, "inbox"));
			string completed = null;
			Action<string> onComplete = share => completed = share;
			EventManager.UploadComplete += onComplete;
			bool failedShown = false;
			try {
				OnUiThread (() => {
					using (var upload = new frmUpload (Filled (30, 20, Color.Green), "Any", new Activatar.LicenseManager (folder).LoadLicense ("test"))) {
						upload.Show ();
						var failed = Field<Panel> (upload, "panelFailed");
						DateTime end = DateTime.Now.AddSeconds (20);
						while (DateTime.Now < end && !(failed.Visible && completed != null)) {
							Application.DoEvents ();
							Thread.Sleep (20);
						}
						failedShown = failed.Visible;
						FSTGlobals.appIsShuttingDown = true;
						upload.Close ();
					}
				});
			} finally {
				EventManager.UploadComplete -= onComplete;
			}

			Assert.True (failedShown);
			Assert.Equal ("Any", completed);
			string saved = Directory.GetFiles (Path.Combine (folder, "inbox"), "*.png").Single ();
			using (var image = Image.FromFile (saved))
				Assert.Equal (new Size (30, 20), image.Size);
			Assert.Contains ("\"size\":", File.ReadAllText (saved + ".json"));
		}

		// Strips overlap by the vertical adjustment; a strip moved in the editor keeps its place.
		[Fact]
		public void ScrollCaptureStitchesStripsAndKeepsItsProject ()
		{
			var captures = new List<CapturedBitmap> {
				new CapturedBitmap (Filled (10, 20, Color.Red)),
				new CapturedBitmap (Filled (10, 20, Color.Lime)),
				new CapturedBitmap (Filled (10, 20, Color.Blue))
			};
			var adjustments = new StitchAdjustments { Vertical = 5 };
			var steps = new List<CaptureProgress> ();
			var export = new ExportCapture (captures, adjustments, null);
			export.Progress += steps.Add;
			string png = Path.Combine (folder, "capture.png");

			export.Export ("png", png);

			using (var image = new Bitmap (png)) {
				Assert.Equal (new Size (10, 50), image.Size);
				Assert.Equal (Color.Red.ToArgb (), image.GetPixel (5, 10).ToArgb ());
				Assert.Equal (Color.Lime.ToArgb (), image.GetPixel (5, 16).ToArgb ());
				Assert.Equal (Color.Blue.ToArgb (), image.GetPixel (5, 49).ToArgb ());
			}
			Assert.Equal (CaptureProgress.Starting, steps.First ());
			Assert.Equal (CaptureProgress.Finished, steps.Last ());

			// The last strip dragged to top 40 (it stores its top); the others keep their places.
			captures [2].VerticalOffset = 40;
			Assert.Equal (new [] { 0, 15, 40 }, new ExportCapture (captures, adjustments, null).Tops ());

			string project = Path.Combine (folder, "capture.fstp");
			ProjectHelper.UpdateProject (project, new CaptureProjectModel { Captures = captures, Adjustments = adjustments, Date = new DateTime (2024, 5, 6, 7, 8, 9, DateTimeKind.Utc) });
			CaptureProjectModel loaded = ProjectHelper.LoadProject (project);
			Assert.Equal (new DateTime (2024, 5, 6, 7, 8, 9, DateTimeKind.Utc), loaded.Date);
			Assert.Equal (5, loaded.Adjustments.Vertical);
			Assert.Equal (new [] { 0, 0, 40 }, loaded.Captures.Select (c => c.VerticalOffset));
			Assert.Equal (Color.Lime.ToArgb (), loaded.Captures [1].Image.GetPixel (3, 3).ToArgb ());
		}

		[Fact]
		public void ScrollEndConfirmationClosesItselfAfterItsCountdown ()
		{
			OnUiThread (() => {
				using (var confirm = new ConfirmScrollEndForm (1)) {
					DateTime start = DateTime.Now;
					confirm.ShowDialog ();
					Assert.InRange ((DateTime.Now - start).TotalSeconds, 1.5, 10);
				}
			});
		}

		[Fact]
		public void SettingsFileIsReadBySectionAndKeyWithDefaults ()
		{
			File.WriteAllText (Path.Combine (folder, "settings.ini"),
				"; comment\n[Main]\nShare = Imgur\nUploadAuto=yes\n[FTP]\nUpload=0\nAddress=ftp://127.0.0.1/\n[main]\nShowCopyLinks=maybe\n");
			IniFile ini = Program.MyIni;

			Assert.Equal ("Imgur", ini.ReadString ("main", "share", "Any"));
			Assert.Equal ("ftp://127.0.0.1/", ini.ReadString ("FTP", "Address", ""));
			Assert.Equal ("Any", ini.ReadString ("FTP", "Share", "Any"));
			Assert.True (ini.ReadBoolean ("Main", "UploadAuto"));
			Assert.False (ini.ReadBoolean ("FTP", "Upload", true));
			Assert.True (ini.ReadBoolean ("Main", "ShowCopyLinks", true));
			Assert.False (ini.ReadBoolean ("Dropbox", "Upload"));
		}
	}
}
