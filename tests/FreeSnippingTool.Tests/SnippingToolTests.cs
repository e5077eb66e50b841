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
	public partial class SnippingToolTests : IDisposable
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

		static ToolStripItem Command (MainForm main, string text)
		{
			ToolStrip bar = main.Controls.OfType<ToolStrip> ().Single ();
			return bar.Items.Cast<ToolStripItem> ()
				.Concat (bar.Items.OfType<ToolStripDropDownItem> ().SelectMany (d => d.DropDownItems.Cast<ToolStripItem> ()))
				.First (i => i.Text == text);
		}

		// Runs the action on the UI thread once a window of type T is open (inside its modal loop too).
		static void WhenOpen<T> (Action<T> action) where T : Form
		{
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				T form = Application.OpenForms.OfType<T> ().FirstOrDefault ();
				if (form == null || !form.Visible)
					return;
				timer.Dispose ();
				action (form);
			};
			timer.Start ();
		}

		static Bitmap Filled (int width, int height, Color color)
		{
			var bitmap = new Bitmap (width, height);
			using (Graphics g = Graphics.FromImage (bitmap))
				g.Clear (color);
			return bitmap;
		}

		// Started with one argument (a capture target), the program takes a snip of the screen at once.
		[Fact]
		public void GlobalMainWithACaptureTargetTakesASnipAndItsExitEndsTheProgram ()
		{
			Size snip = Size.Empty;
			string title = null;
			EventHandler onIdle = null;
			onIdle = (s, e) => {
				MainForm main = Application.OpenForms.OfType<MainForm> ().FirstOrDefault ();
				if (main == null || !main.Visible || main.Snip == null)
					return;
				Application.Idle -= onIdle;
				snip = main.Snip.Size;
				title = main.Text;
				Command (main, "Exit").PerformClick ();
			};

			OnUiThread (() => {
				Application.Idle += onIdle;
				typeof (MainForm).Assembly.GetType ("Free_Snipping_Tool.Global")
					.GetMethod ("Main", BindingFlags.NonPublic | BindingFlags.Static)
					.Invoke (null, new object [] { new [] { "slug" } });
			});

			Assert.Equal (SystemInformation.VirtualScreen.Size, snip);
			Assert.Equal ("Free Snipping Tool", title);
			Assert.True (FSTGlobals.appIsShuttingDown);
			// The window's place is kept for the next start.
			Assert.True (File.Exists (FormManager.ConfigFile));
		}

		// A second start while the program's window is open is handed to the running program: it
		// opens no window of its own and returns at once.
		[Fact]
		public void GlobalMainStartedAgainWhileTheWindowIsOpenIsHandedToTheRunningProgram ()
		{
			MethodInfo globalMain = typeof (MainForm).Assembly.GetType ("Free_Snipping_Tool.Global")
				.GetMethod ("Main", BindingFlags.NonPublic | BindingFlags.Static);
			bool secondReturned = false;
			int windows = 0;
			EventHandler onIdle = null;
			onIdle = (s, e) => {
				MainForm main = Application.OpenForms.OfType<MainForm> ().FirstOrDefault ();
				if (main == null || !main.Visible)
					return;
				Application.Idle -= onIdle;
				var second = new Thread (() => globalMain.Invoke (null, new object [] { new string [0] })) { IsBackground = true };
				second.SetApartmentState (ApartmentState.STA);
				second.Start ();
				secondReturned = second.Join (TimeSpan.FromSeconds (10));
				windows = Application.OpenForms.OfType<MainForm> ().Count ();
				foreach (MainForm other in Application.OpenForms.OfType<MainForm> ().Where (f => f != main).ToList ())
					other.BeginInvoke ((Action) other.Close);
				Command (main, "Exit").PerformClick ();
			};

			OnUiThread (() => {
				Application.Idle += onIdle;
				globalMain.Invoke (null, new object [] { new string [0] });
			});

			Assert.True (secondReturned, "the second start ran a program of its own");
			Assert.Equal (1, windows);
		}

		// The copy renderer draws the shapes on the snip and cuts it to the selection; a blur area stays
		// undrawn, since no licence passes here. Copy puts that on the clipboard, which can still be
		// asked afterwards (Mono's clipboard cannot hand the image back, so its pixels are read from
		// the same renderer).
		[Fact]
		public void CopyPutsTheDrawnSnipCutToTheSelectionOnTheClipboard ()
		{
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (Filled (100, 80, Color.White));
					main.AddShape (new Shape { shape = ShapeTypes.Rectangle, pen = new Pen (Color.Red, 3), X = 20, Y = 20, Width = 60, Height = 50 });
					main.AddShape (new Shape { shape = ShapeTypes.Rectangle, blur = true, Image = Filled (10, 10, Color.Black), X = 30, Y = 30, Width = 40, Height = 40 });
					main.Selection = new Rectangle (10, 10, 80, 60);

					var cut = (Bitmap) main.Render (main.Selection);
					Command (main, "Copy").PerformClick ();

					Assert.True (Clipboard.ContainsImage ());
					Assert.False (Clipboard.ContainsText ());
					Assert.Equal (new Size (80, 60), cut.Size);
					Assert.Equal (Color.Red.ToArgb (), cut.GetPixel (10, 25).ToArgb ());     // left edge at x 20
					Assert.Equal (Color.White.ToArgb (), cut.GetPixel (25, 25).ToArgb ());   // inside the blur area
					Assert.Equal (Color.White.ToArgb (), cut.GetPixel (2, 2).ToArgb ());
				}
			});
		}

		// Undo takes back the newest shape only, and redo puts it back.
		[Fact]
		public void UndoTakesBackTheNewestShapeAndRedoPutsItBack ()
		{
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (Filled (100, 80, Color.White));
					main.AddShape (new Shape { shape = ShapeTypes.Line, pen = new Pen (Color.Red, 3), X = 0, Y = 10, Width = 99, Height = 10 });
					main.AddShape (new Shape { shape = ShapeTypes.Line, pen = new Pen (Color.Blue, 3), X = 0, Y = 50, Width = 99, Height = 50 });
					var all = new Rectangle (0, 0, 100, 80);

					Command (main, "Undo [Ctrl+Z]").PerformClick ();
					var undone = (Bitmap) main.Render (all);
					Command (main, "Redo [Ctrl+Y]").PerformClick ();
					var redone = (Bitmap) main.Render (all);

					Assert.Equal (Color.Red.ToArgb (), undone.GetPixel (50, 10).ToArgb ());
					Assert.Equal (Color.White.ToArgb (), undone.GetPixel (50, 50).ToArgb ());
					Assert.Equal (Color.Red.ToArgb (), redone.GetPixel (50, 10).ToArgb ());
					Assert.Equal (Color.Blue.ToArgb (), redone.GetPixel (50, 50).ToArgb ());
				}
			});
		}

		// Each confirmed clip art goes into the snip at its place, also when two wait at once.
		[Fact]
		public void ConfirmedClipArtsGoIntoTheSnipAtTheirPlaces ()
		{
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.SetSnip (Filled (100, 80, Color.White));
					main.Mode = InteractionModes.Clipart;
					var blue = new Clipart (new Size (20, 20), main) { Image = Filled (20, 20, Color.Blue), Location = new Point (40, 30) };
					var green = new Clipart (new Size (20, 20), main) { Image = Filled (20, 20, Color.Lime), Location = new Point (5, 5) };
					main.Controls_.Add (blue);
					main.Controls_.Add (green);
					MethodInfo confirm = typeof (Clipart).GetMethod ("btnok_Click", BindingFlags.NonPublic | BindingFlags.Instance);

					confirm.Invoke (blue, new object [] { blue, EventArgs.Empty });
					confirm.Invoke (green, new object [] { green, EventArgs.Empty });

					Assert.Equal (new [] { new Point (40, 30), new Point (5, 5) },
						main.Shapes.lstShape.Where (s => s.shape == ShapeTypes.Clipart).Select (s => new Point (s.X, s.Y)));
					var rendered = (Bitmap) main.Render (new Rectangle (0, 0, 100, 80));
					Assert.Equal (Color.Blue.ToArgb (), rendered.GetPixel (50, 40).ToArgb ());
					Assert.Equal (Color.Lime.ToArgb (), rendered.GetPixel (10, 10).ToArgb ());
					Assert.Equal (Color.White.ToArgb (), rendered.GetPixel (30, 40).ToArgb ());
				}
			});
		}

		// The portal refuses: the window shows its failure panel, and the snip is still kept in the
		// inbox, as a PNG, with its index.
		[Fact]
		public void UploadIsRefusedAndTheSnipIsKeptInTheInbox ()
		{
			File.WriteAllText (Path.Combine (folder, "settings.ini"), "[FST]\nUpload=true\n");
			string completed = null;
			Action<string> onComplete = share => completed = share;
			EventManager.UploadComplete += onComplete;
			bool failedShown = false;
			try {
				OnUiThread (() => {
					using (var main = new MainForm (new string [0])) {
						main.SetSnip (Filled (30, 20, Color.Green));
						Command (main, "Upload").PerformClick ();
						frmUpload upload = Application.OpenForms.OfType<frmUpload> ().Single ();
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
			using (var image = Image.FromFile (saved)) {
				Assert.Equal (new Size (30, 20), image.Size);
				Assert.Equal (ImageFormat.Png, image.RawFormat);
			}
			Assert.Contains ("\"size\":", File.ReadAllText (saved + ".json"));
		}

		// With auto-save on, Save copies the recording into the save folder under the time its name
		// holds, and closing the window removes the temporary recording.
		[Fact]
		public void RecordingIsSavedUnderItsTimeAndItsTemporaryFileRemoved ()
		{
			string videos = Path.Combine (folder, "videos");
			File.WriteAllText (Path.Combine (folder, "settings.ini"), "[Recorder]\nAutoSave=true\nSaveLocation=" + videos + "\n");
			string recording = Path.Combine (folder, "rec_1700000000000.avi");
			File.WriteAllBytes (recording, new byte [] { 1, 2, 3 });
			bool closed = false;

			OnUiThread (() => {
				var window = new Free_Snipping_Tool.Recorder.SaveUpload_Recording (recording, new Activatar.LicenseManager (folder).LoadLicense ("test"));
				window.Show ();
				Field<ToolStripSplitButton> (window, "toolStripButton3").PerformButtonClick ();
				closed = window.IsDisposed;
			});

			Assert.True (closed);
			Assert.Equal (new byte [] { 1, 2, 3 }, File.ReadAllBytes (Path.Combine (videos, "20231114221320.avi")));
			Assert.False (File.Exists (recording));
		}

		// Strips are taken until the confirmation is answered; then they open in the capture editor.
		[Fact]
		public void ScrollingCaptureOpensItsStripsInTheCaptureEditor ()
		{
			int strips = 0, pictures = -1;
			Size strip = Size.Empty;
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					main.Show ();
					WhenOpen<ConfirmScrollEndForm> (confirm => Field<Button> (confirm, "btnYes").PerformClick ());
					Command (main, "Scrolling capture").PerformClick ();
					CaptureEditorForm editor = Application.OpenForms.OfType<CaptureEditorForm> ().Single ();
					var captures = Field<IList<CapturedBitmap>> (editor, "_captures");
					strips = captures.Count;
					strip = captures [0].Image.Size;
					pictures = Field<Panel> (editor, "pnlPictures").Controls.Count;
					editor.Close ();
				}
			});

			Assert.True (strips >= 1);
			Assert.Equal (strips, pictures);
			Assert.Equal (SystemInformation.VirtualScreen.Size, strip);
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
			// WebP too, which the editor's save dialogs offer.
			string webp = Path.Combine (folder, "capture.webp");
			export.Export ("webp", webp);
			Assert.Equal ("WEBP", System.Text.Encoding.ASCII.GetString (File.ReadAllBytes (webp), 8, 4));
			// A PDF that cannot be written is an error, not a file silently missing.
			Assert.ThrowsAny<IOException> (() => export.Export ("pdf", Path.Combine (folder, "gone", "capture.pdf")));

			// The last strip dragged to top 40 (it stores its top); the others keep their places.
			captures [2].VerticalOffset = 40;
			string moved = Path.Combine (folder, "moved.png");
			new ExportCapture (captures, adjustments, null).Export ("png", moved);
			using (var image = new Bitmap (moved)) {
				Assert.Equal (new Size (10, 60), image.Size);
				Assert.Equal (Color.Lime.ToArgb (), image.GetPixel (5, 30).ToArgb ());
				Assert.Equal (Color.Blue.ToArgb (), image.GetPixel (5, 45).ToArgb ());
			}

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
		public void AboutShowsTheOpenSourceLibraries ()
		{
			string list = null;
			OnUiThread (() => {
				using (var main = new MainForm (new string [0])) {
					WhenOpen<Free_Snipping_Tool.Classes.Settings.Opensource> (about => {
						list = Field<RichTextBox> (about, "richTextBox1").Text;
						about.Close ();
					});
					Command (main, "About").PerformClick ();
				}
			});

			Assert.Contains ("QrCodeGenerator", list);
			Assert.Contains ("NLog", list);
		}
	}
}
