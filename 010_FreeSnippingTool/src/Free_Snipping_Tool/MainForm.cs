/*
 * Turns the tray program into a snip editor: a snip is taken of the whole virtual screen, SetSnip
 * resets the shapes, clip arts, numbering and selection, and Redraw renders the snip with every
 * committed shape through frmCopy into pbCanvas. While the mouse is dragged a Shape is built in
 * drawing and painted live over the canvas, then committed through AddShape on release; with no
 * drawing tool chosen the drag sets Selection instead. Copy, save and upload render only
 * Selection, and undo and redo work on the Shapes lists and redraw. Recording and scrolling
 * capture hide the window, grab the screen on a timer while a modal window stays open, then pass
 * what they took to their own windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Activatar;
using Free_Snipipng_Tool.Classes;
using Free_Snipping_Tool.Classes;
using Free_Snipping_Tool.Classes.Controls;
using Free_Snipping_Tool.Classes.Settings;
using Free_Snipping_Tool.Localization;
using ScrollCapture;
using ScrollCapture.Models;
using ShapeTypes = Free_Snipipng_Tool.Classes.ShapesTypes.ShapeTypes;

namespace Free_Snipping_Tool
{
    /// <summary>
    /// The main window, which is also the snip editor: a tray icon with its menu, a tool bar of the
    /// editor's commands and the canvas holding the last snip with what is drawn on it. A drag with
    /// no drawing tool chosen selects the part of the snip that copy, save and upload take.
    /// </summary>
    public class MainForm : Form
    {
        public const string LicenseName = "Free Snipping Tool";

        /// <summary>
        /// Loaded in the constructor and replaced after activation in GoPro; it is passed to the
        /// copy renderer and to the upload, recording and capture editor windows.
        /// </summary>
        public ProductLicense License;
        /// <summary>
        /// The clip arts now lying on the canvas; SetSnip disposes and clears them, so they live
        /// only as long as one snip.
        /// </summary>
        public List<Clipart> Controls_ = new List<Clipart>();
        public PictureBox pbCanvas;
        public LogData LogData = new LogData();
        /// <summary>
        /// AddClipart switches this to Clipart when a clip art is placed.
        /// </summary>
        public InteractionModes Mode = InteractionModes.Draw;
        /// <summary>
        /// Turns placed clip art into Clipart shapes through AddShape, so it is undone and redone
        /// like a drawn shape.
        /// </summary>
        public SnipHistory History;
        // Clip arts are not grouped in this editor, so none has children to move with it.
        public int GroupAdjustmentCount;
        /// <summary>
        /// MoveChildren only ever resets this to false.
        /// </summary>
        public bool draggingChildren;
        /// <summary>
        /// Set to the press point, in the clip art's own coordinates, whenever a clip art is
        /// pressed.
        /// </summary>
        public Point MousePoint { get; set; }

        /// <summary>
        /// Null until the first snip; most commands return at once while it is null.
        /// </summary>
        public Bitmap Snip;
        /// <summary>
        /// lstShape holds the committed shapes in drawing order and redoShape the undone ones; both
        /// are emptied for each new snip.
        /// </summary>
        public readonly UndoRedo Shapes = new UndoRedo();
        /// <summary>
        /// In snip pixels; it equals the whole snip when nothing is selected, and the dashed
        /// outline is painted only when its size differs from the snip's.
        /// </summary>
        public Rectangle Selection;
        /// <summary>
        /// CropRect stands for no drawing tool: a drag then selects instead of drawing.
        /// </summary>
        public ShapeTypes Tool = ShapeTypes.CropRect;
        /// <summary>
        /// Gives text boxes their font and is handed to the renderer with the shapes.
        /// </summary>
        private readonly TextEntry textEntry = new TextEntry();
        private Color color = Color.Red;
        /// <summary>
        /// The shape being dragged out, between mouse down and mouse up; null at all other times.
        /// </summary>
        private Shape drawing;
        /// <summary>
        /// The press point; the selection is the rectangle between it and the mouse.
        /// </summary>
        private Point dragStart;
        /// <summary>
        /// The last number put on the snip; it is raised before use, so the first marker reads 1,
        /// and SetSnip sets it back to 0.
        /// </summary>
        private int number;
        private readonly string[] args;
        private readonly ToolStrip toolBar = new ToolStrip();
        private readonly Label lblSize = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly NotifyIcon trayIcon = new NotifyIcon();

        public MainForm(string[] args)
        {
            this.args = args;
            Licencor.Init.LicensingTitle = LicenseName;
            // The licence is loaded before anything below is built, so License is set for every
            // window the editor opens.
            Licencor.Init.LoadLicense();
            License = Licencor.Init.License;
            History = new SnipHistory(this);
            Text = strings.title;
            Icon = Properties.Resources.favicon ?? SystemIcons.Application;
            KeyPreview = true;
            // Without saved window data a new SerializableFormData supplies the size and place.
            SerializableFormData place = MyGlobals.SerializableFormData ?? new SerializableFormData();
            Size = new Size(place.Width, place.Height);
            // A negative saved Left or Top leaves Windows to choose where the window starts.
            if (place.Left >= 0 && place.Top >= 0)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(place.Left, place.Top);
            }

            // AutoSize keeps the picture box the size of the image, so mouse coordinates on it are
            // snip pixels; the scrolling panel around it shows the parts that do not fit.
            pbCanvas = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Cursor = Cursors.Cross };
            pbCanvas.MouseDown += pbCanvas_MouseDown;
            pbCanvas.MouseMove += pbCanvas_MouseMove;
            pbCanvas.MouseUp += pbCanvas_MouseUp;
            pbCanvas.Paint += pbCanvas_Paint;
            var canvasPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DimGray };
            canvasPanel.Controls.Add(pbCanvas);

            Button(strings.tray_takeSnip, (s, e) => TakeSnip());
            Button(strings.sniptool_record, (s, e) => Record());
            toolBar.Items.Add(new ToolStripSeparator());
            ToolButton(strings.sniptool_pen, ShapeTypes.Pen);
            ToolButton(strings.sniptool_highlighter, ShapeTypes.Highlight);
            ToolButton(strings.sniptool_line, ShapeTypes.Line);
            ToolButton(strings.sniptool_arrow, ShapeTypes.Arrow);
            ToolButton(strings.sniptool_rectangle, ShapeTypes.Rectangle);
            ToolButton(strings.sniptool_circle, ShapeTypes.Circle);
            ToolButton(strings.sniptool_text, ShapeTypes.Text);
            ToolButton(strings.sniptool_blur, ShapeTypes.Marker);
            ToolButton(strings.sniptool_more_series, ShapeTypes.Number);
            Button(strings.sniptool_color, (s, e) => PickColor());
            Button(strings.sniptool_clipart, (s, e) => AddClipart());
            toolBar.Items.Add(new ToolStripSeparator());
            Button(strings.sniptool_undo, (s, e) => Undo());
            Button(strings.sniptool_redo, (s, e) => Redo());
            Button(strings.sniptool_copy, (s, e) => Copy());
            // Save and upload open the same upload window.
            Button(strings.sniptool_save, (s, e) => Upload());
            Button(strings.sniptool_upload, (s, e) => Upload());
            var more = new ToolStripDropDownButton(strings.sniptool_more);
            // Flow layout wraps the buttons onto more rows instead of hiding those that do not
            // fit.
            toolBar.LayoutStyle = ToolStripLayoutStyle.Flow;
            more.DropDownItems.Add(strings.sniptool_more_qr, null, (s, e) => ShowQr());
            more.DropDownItems.Add(strings.sniptool_more_scrolling, null, (s, e) => ScrollingCapture());
            more.DropDownItems.Add(strings.tray_about, null, (s, e) => new Opensource().ShowDialog(this));
            toolBar.Items.Add(more);
            Button(strings.sniptool_goPro, (s, e) => GoPro());
            Button(strings.sniptool_exit, (s, e) => Close());

            var trayMenu = new ContextMenuStrip();
            trayMenu.Items.Add(strings.tray_takeSnip, null, (s, e) => TakeSnip());
            trayMenu.Items.Add(strings.tray_record, null, (s, e) => Record());
            var customSnip = new ToolStripMenuItem(strings.tray_customSnip);
            customSnip.DropDownItems.Add(strings.tray_customSnip_fullscreen, null, (s, e) => TakeSnip());
            customSnip.DropDownItems.Add(strings.tray_customSnip_captureScrolling, null, (s, e) => ScrollingCapture());
            trayMenu.Items.Add(customSnip);
            trayMenu.Items.Add(strings.tray_upload, null, (s, e) => Upload());
            trayMenu.Items.Add(strings.tray_goPro, null, (s, e) => GoPro());
            trayMenu.Items.Add(strings.tray_about, null, (s, e) => new Opensource().ShowDialog(this));
            trayMenu.Items.Add(strings.tray_exit, null, (s, e) => Close());
            trayIcon.ContextMenuStrip = trayMenu;
            trayIcon.Icon = Icon;
            trayIcon.Text = strings.title;
            trayIcon.Visible = true;
            trayIcon.DoubleClick += (s, e) => { Show(); Activate(); };
            // The tray icon is disposed with the window, so the icon goes when the window does.
            Disposed += (s, e) => trayIcon.Dispose();

            // Docking is laid out in reverse of the order added, so the tool bar takes the top and
            // the label the bottom before the panel fills what is left.
            Controls.Add(canvasPanel);
            Controls.Add(lblSize);
            Controls.Add(toolBar);
            Shown += MainForm_Shown;
            FormClosing += MainForm_FormClosing;
            KeyDown += MainForm_KeyDown;
        }

        private void Button(string text, EventHandler click)
        {
            toolBar.Items.Add(new ToolStripButton(text, null, click));
        }

        private void ToolButton(string text, ShapeTypes tool)
        {
            // Only the drawing tool buttons use CheckOnClick, which is how the handler below tells
            // them from command buttons.
            var button = new ToolStripButton(text) { CheckOnClick = true };
            button.Click += (s, e) =>
            {
                // Keeps at most one tool checked at a time.
                foreach (ToolStripButton other in toolBar.Items.OfType<ToolStripButton>().Where(b => b.CheckOnClick && b != button))
                    other.Checked = false;
                // Clicking the checked tool again unchecks it and returns to selecting.
                Tool = button.Checked ? tool : ShapeTypes.CropRect;
            };
            toolBar.Items.Add(button);
        }

        /// <summary>
        /// Started with one argument (a capture target), the window takes a snip at once (on its
        /// first showing only: the snip hides and shows it again).
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            Shown -= MainForm_Shown;
            if (args.Length == 1)
            {
                // The single argument goes to MyGlobals.Slug before the snip is taken.
                MyGlobals.Slug = args[0];
                TakeSnip();
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            FSTGlobals.appIsShuttingDown = true;
            // The tray icon is hidden at once rather than waiting for the window to be disposed.
            trayIcon.Visible = false;
            try
            {
                // A failure to save the window's place is logged and does not stop the window
                // closing.
                FormManager.writeConfig(new SerializableFormData { Left = Left, Top = Top, Width = Width, Height = Height });
            }
            catch (Exception ex)
            {
                LogData.ErrorOutput = ex.ToString();
            }
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview, set in the constructor, lets the window see these keys even while a
            // child control has focus.
            if (e.Control && e.KeyCode == Keys.Z) Undo();
            else if (e.Control && e.KeyCode == Keys.Y) Redo();
            else if (e.Control && e.KeyCode == Keys.C) Copy();
        }

        /// <summary>
        /// Captures the whole screen, with this window out of the way, as the new snip.
        /// </summary>
        public void TakeSnip()
        {
            // The window is hidden, the hide is processed and 200 ms pass, so it has left the
            // screen before the capture.
            Hide();
            Application.DoEvents();
            System.Threading.Thread.Sleep(200);
            SetSnip(CaptureScreen());
            Show();
            Activate();
        }

        public static Bitmap CaptureScreen()
        {
            // The virtual screen spans every monitor and can start at negative coordinates, such
            // as -1920 with a monitor left of the main one; its top left corner lands at the
            // bitmap's origin.
            Rectangle screen = SystemInformation.VirtualScreen;
            var bitmap = new Bitmap(screen.Width, screen.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.CopyFromScreen(screen.Location, Point.Empty, screen.Size);
            return bitmap;
        }

        /// <summary>
        /// Starts editing a new snip: nothing drawn, all of it selected.
        /// </summary>
        public void SetSnip(Bitmap snip)
        {
            // A copy of the list is walked, so disposing a clip art cannot upset the loop.
            foreach (Clipart clipart in Controls_.ToList())
                clipart.Dispose();
            Controls_.Clear();
            Snip = snip;
            Shapes.lstShape.Clear();
            Shapes.redoShape.Clear();
            number = 0;
            // The whole snip is selected until the user drags out a part.
            Selection = new Rectangle(Point.Empty, snip.Size);
            Redraw();
        }

        /// <summary>
        /// The snip with its shapes drawn on, cut to rc, through the copy renderer.
        /// </summary>
        public Image Render(Rectangle rc, bool copying = false)
        {
            // The renderer gets a copy of Snip, so drawing the shapes never changes the snip
            // itself; when copying, nothing is returned.
            using (var render = new frmCopy(Shapes.lstShape, new Bitmap(Snip), textEntry, rc, copying, License))
                return copying ? null : render.snip;
        }

        private void Redraw()
        {
            if (Snip == null)
                return;
            // The canvas always shows the whole snip; only the size label follows the selection.
            pbCanvas.Image = Render(new Rectangle(Point.Empty, Snip.Size));
            lblSize.Text = strings.sniptool_wxh + ": " + Selection.Width + " x " + Selection.Height;
        }

        public void AddShape(Shape shape)
        {
            Shapes.AddShape(shape);
            Redraw();
        }

        private void Undo()
        {
            Shapes.Undo();
            Redraw();
        }

        private void Redo()
        {
            Shapes.Redo();
            Redraw();
        }

        private void Copy()
        {
            if (Snip != null)
                Render(Selection, true);
        }

        private void Upload()
        {
            if (Snip == null)
                return;
            // The upload window keeps each snip in the inbox folder on the desktop.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Program.DesktopLocation, "inbox"));
            // The selection with its shapes drawn on is what the upload window receives.
            new frmUpload(Render(Selection), "Any", License).Show();
        }

        /// <summary>
        /// Records the part of the screen selected on the snip (all of it before the first snip),
        /// grabbed as the snip grabs it, about ten frames a second until Stop is pressed; the
        /// recording, a Motion-JPEG AVI file at the rate that came in, then opens in its save and
        /// upload window.
        /// </summary>
        private void Record()
        {
            Rectangle screen = SystemInformation.VirtualScreen;
            // The snip's origin is the virtual screen's top left corner, so the selection in snip
            // pixels also picks the same area of each new screen grab.
            Rectangle region = Snip == null ? new Rectangle(Point.Empty, screen.Size) : Selection;
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "recording_" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ".avi");
            Hide();
            Application.DoEvents();
            System.Threading.Thread.Sleep(200);
            using (var avi = new Recorder.AviWriter(file))
            using (var timer = new Timer { Interval = 100 })
            using (var stop = new Form { Text = strings.tray_record, FormBorderStyle = FormBorderStyle.FixedToolWindow, TopMost = true, ShowInTaskbar = false, ClientSize = new Size(160, 30), StartPosition = FormStartPosition.Manual })
            {
                // Beside the region where the screen has room, so that the frames leave it out.
                stop.Location = new Point(screen.X + region.X, screen.Y + (region.Bottom + 70 < screen.Height ? region.Bottom + 5 : Math.Max(0, region.Y - 65)));
                // The button's dialog result closes the modal Stop window, which ends the
                // recording.
                stop.Controls.Add(new Button { Text = "Stop", Dock = DockStyle.Fill, DialogResult = DialogResult.OK });
                // Each frame grabs the whole virtual screen and crops the region out of it, as the
                // snip does.
                EventHandler grab = (s, e) =>
                {
                    using (Bitmap shot = CaptureScreen())
                    using (Bitmap frame = frmCopy.CropImage(shot, region.X, region.Y, region.Width, region.Height))
                        avi.AddFrame(frame);
                };
                timer.Tick += grab;
                // One frame is taken at once, so the file holds at least one frame even if Stop is
                // pressed straight away.
                grab(null, EventArgs.Empty);
                timer.Start();
                // The dialog runs its own message loop, so the timer's ticks keep firing on this
                // thread while it is open.
                stop.ShowDialog();
                // The timer is stopped before the writer is disposed, so no tick adds a frame to a
                // closed file.
                timer.Stop();
            }
            Show();
            new Recorder.SaveUpload_Recording(file, License).Show(this);
        }

        /// <summary>
        /// A QR code of the link on the clipboard (the upload window copies its links there).
        /// </summary>
        private void ShowQr()
        {
            // Without text on the clipboard the QR window gets an empty string.
            string link = Clipboard.ContainsText() ? Clipboard.GetText() : "";
            try
            {
                new frmQR(link).ShowDialog(this);
            }
            catch (HiddenLookupException ex)
            {
                // frmQR can throw HiddenLookupException; its message is shown in place of the QR
                // window.
                MessageBox.Show(this, ex.Message, strings.title);
            }
        }

        /// <summary>
        /// The activation dialog; the licence it leaves is the one the editor goes by.
        /// </summary>
        private void GoPro()
        {
            using (var activate = new Licencor.Forms.frmActivate())
                activate.ShowDialog(this);
            // If activation leaves no licence, the one held before is kept.
            License = Licencor.Init.License ?? License;
        }

        private void PickColor()
        {
            using (var dialog = new ColorDialog { Color = color })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    color = dialog.Color;
        }

        private void AddClipart()
        {
            if (Snip == null)
                return;
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // The chosen picture is scaled through ImageHelper.ResizeImage with 300 by 300
                // before it is placed.
                Image image = new ImageHelper().ResizeImage(Image.FromFile(dialog.FileName), 300, 300);
                Mode = InteractionModes.Clipart;
                // The control is 8 pixels wider and taller than its image and starts near the
                // canvas's top left corner.
                var clipart = new Clipart(image.Size, this) { Image = image, Size = new Size(image.Width + 8, image.Height + 8), Location = new Point(20, 20) };
                clipart.MouseDown += (s, e) => MousePoint = e.Location;
                Controls_.Add(clipart);
                // Put on the picture box rather than the form, so it lies over the snip and
                // scrolls with it.
                pbCanvas.Controls.Add(clipart);
            }
        }

        public void MoveChildren(Clipart clipart, int x, int y)
        {
            // With no groups there is nothing to move; only the flag is cleared.
            draggingChildren = false;
        }

        /// <summary>
        /// Strips of the screen are taken each second while the user scrolls, until the
        /// confirmation closes; then they open in the capture editor.
        /// </summary>
        private void ScrollingCapture()
        {
            var captures = new List<CapturedBitmap>();
            Hide();
            using (var timer = new Timer { Interval = 1000 })
            using (var confirm = new ConfirmScrollEndForm())
            {
                // The confirmation steps off the screen while a strip is taken, so the strip
                // holds only what is behind it.
                timer.Tick += (s, e) =>
                {
                    Point place = confirm.Location;
                    confirm.Location = new Point(SystemInformation.VirtualScreen.Right, place.Y);
                    captures.Add(new CapturedBitmap(CaptureScreen()));
                    confirm.Location = place;
                };
                // The first strip is taken before the timer starts, so at least one strip is
                // always passed on.
                captures.Add(new CapturedBitmap(CaptureScreen()));
                timer.Start();
                confirm.ShowDialog();
                timer.Stop();
            }
            Show();
            new CaptureEditorForm(captures, new StitchAdjustments(), License).Show(this);
        }

        private Pen NewPen(ShapeTypes tool)
        {
            // The highlighter is red or the chosen colour at alpha 100 of 255, 14 pixels wide with
            // round ends; other tools draw 3 pixels wide.
            if (tool == ShapeTypes.Highlight)
                return new Pen(Color.FromArgb(100, color), 14) { StartCap = LineCap.Round, EndCap = LineCap.Round };
            var pen = new Pen(color, 3);
            // The arrow is a plain line with a 4 by 4 arrow cap at its end point.
            if (tool == ShapeTypes.Arrow)
                pen.CustomEndCap = new AdjustableArrowCap(4, 4);
            return pen;
        }

        private void pbCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (Snip == null || e.Button != MouseButtons.Left)
                return;
            dragStart = e.Location;
            switch (Tool)
            {
                case ShapeTypes.Text:
                    EnterText(e.Location);
                    return;
                case ShapeTypes.Number:
                    // Each click adds a 24 by 24 number marker centred on the click, for example
                    // 12 pixels up and left of (100, 50) at (88, 38).
                    AddShape(new Shape { shape = ShapeTypes.Number, Number = (++number).ToString(), brush = new SolidBrush(color), X = e.X - 12, Y = e.Y - 12, Width = 24, Height = 24 });
                    return;
                case ShapeTypes.CropRect:
                    // The old selection is cleared so the drag starts a new one.
                    Selection = Rectangle.Empty;
                    return;
            }
            // While drawing, Width and Height hold the second corner, not a size; the blur tool is
            // drawn as a rectangle with blur set.
            drawing = new Shape { shape = Tool == ShapeTypes.Marker ? ShapeTypes.Rectangle : Tool, pen = NewPen(Tool), X = e.X, Y = e.Y, Width = e.X, Height = e.Y, blur = Tool == ShapeTypes.Marker };
            // Pen and highlighter strokes are drawn through these points.
            drawing.Points.Add(e.Location);
        }

        private void pbCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || Snip == null)
                return;
            if (drawing != null)
            {
                // The second corner follows the mouse, and each position is added to the stroke's
                // points.
                drawing.Width = e.X;
                drawing.Height = e.Y;
                drawing.Points.Add(e.Location);
            }
            else if (Tool == ShapeTypes.CropRect)
                Selection = Corners(dragStart, e.Location);
            // Only the live overlay is repainted while dragging; the committed shapes are rendered
            // again on release.
            pbCanvas.Invalidate();
        }

        private void pbCanvas_MouseUp(object sender, MouseEventArgs e)
        {
            if (Tool == ShapeTypes.CropRect && Snip != null && e.Button == MouseButtons.Left)
            {
                // The dragged rectangle is cut to the snip's bounds, so a drag that leaves the
                // image still gives a selection inside it.
                Selection = Rectangle.Intersect(Corners(dragStart, e.Location), new Rectangle(Point.Empty, Snip.Size));
                // A click or a drag under 2 pixels in either direction selects the whole snip
                // again: from (10, 10) to (11, 40) gives a width of 1.
                if (Selection.Width < 2 || Selection.Height < 2)
                    Selection = new Rectangle(Point.Empty, Snip.Size);
                Redraw();
            }
            // Selecting, text and numbers build no shape while dragging, so nothing more is done
            // for them here.
            if (drawing == null)
                return;
            Shape shape = drawing;
            drawing = null;
            if (shape.blur)
            {
                // The blurred area is the dragged rectangle cut to the snip; one with no width or
                // height adds no shape.
                Rectangle r = Rectangle.Intersect(Corners(new Point(shape.X, shape.Y), new Point(shape.Width, shape.Height)), new Rectangle(Point.Empty, Snip.Size));
                if (r.Width < 1 || r.Height < 1)
                    return;
                // Blur.Img is run with r and 7 on a copy of the whole snip, and only r is cut out
                // and kept as the shape's image.
                shape.Image = frmCopy.CropImage(Blur.Img(new Bitmap(Snip), r, 7), r.X, r.Y, r.Width, r.Height);
            }
            AddShape(shape);
        }

        /// <summary>
        /// Any two opposite corners give the same rectangle: (50, 20) and (10, 80) give X 10, Y 20,
        /// width 40, height 60.
        /// </summary>
        private static Rectangle Corners(Point a, Point b)
        {
            return new Rectangle(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }

        /// <summary>
        /// Only the shape being dragged and the selection outline are painted here, over the
        /// rendered image; the blur tool shows as a plain outline until release.
        /// </summary>
        private void pbCanvas_Paint(object sender, PaintEventArgs e)
        {
            if (drawing != null)
            {
                if (drawing.shape == ShapeTypes.Pen || drawing.shape == ShapeTypes.Highlight)
                {
                    if (drawing.Points.Count > 1)
                        e.Graphics.DrawLines(drawing.pen, drawing.Points.ToArray());
                }
                else if (drawing.shape == ShapeTypes.Line || drawing.shape == ShapeTypes.Arrow)
                    e.Graphics.DrawLine(drawing.pen, drawing.X, drawing.Y, drawing.Width, drawing.Height);
                else
                    e.Graphics.DrawRectangle(drawing.pen, Corners(new Point(drawing.X, drawing.Y), new Point(drawing.Width, drawing.Height)));
            }
            if (Snip != null && Selection.Size != Snip.Size)
                using (var pen = new Pen(Color.White) { DashStyle = DashStyle.Dash })
                    e.Graphics.DrawRectangle(pen, Selection);
        }

        /// <summary>
        /// A box at the point takes the text; Enter puts it on the snip, Escape drops it.
        /// </summary>
        private void EnterText(Point at)
        {
            // The box sits at the click point in canvas coordinates, in the text font and the
            // current colour.
            var box = new TextBox { Location = at, Width = 200, Font = textEntry.Font, ForeColor = color };
            pbCanvas.Controls.Add(box);
            box.Focus();
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape)
                    return;
                // The key is suppressed so Enter or Escape does not reach the box itself.
                e.SuppressKeyPress = true;
                // Enter on an empty box adds nothing; either key removes and disposes the box.
                if (e.KeyCode == Keys.Enter && box.Text != "")
                    AddShape(new Shape { shape = ShapeTypes.Text, Text = box.Text, pen = new Pen(color), X = at.X, Y = at.Y });
                pbCanvas.Controls.Remove(box);
                box.Dispose();
            };
        }
    }

    /// <summary>
    /// Errors of the editor's controls, written to the program's log file.
    /// </summary>
    public class LogData
    {
        private string errorOutput;

        /// <summary>
        /// Each value set is also passed to a new LogWriter, which is not kept.
        /// </summary>
        public string ErrorOutput
        {
            get { return errorOutput; }
            set
            {
                errorOutput = value;
                new LogWriter(value);
            }
        }
    }

    /// <summary>
    /// What was put on the snip from outside the drawing tools (clip art), kept as shapes so undo
    /// and redo take it back.
    /// </summary>
    public class SnipHistory
    {
        private readonly MainForm main;

        public SnipHistory(MainForm main)
        {
            this.main = main;
        }

        public void AddHistoryItem(Image image, InteractionModes mode, Point location)
        {
            // The shape takes the image's own size at the given place, and AddShape records it and
            // redraws.
            main.AddShape(new Shape { shape = ShapesTypes.ShapeTypes.Clipart, Image = image, X = location.X, Y = location.Y, Width = image.Width, Height = image.Height });
        }
    }
}
