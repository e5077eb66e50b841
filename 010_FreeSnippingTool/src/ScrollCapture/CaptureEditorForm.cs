/*
 * Shows a list of captured bitmaps as picture boxes in a scrollable panel. The user can select a
 * strip, drag it up or down to set its vertical offset, remove it, and then export or save the
 * result. Captures and stitch adjustments come from the first constructor, or, for the
 * project-file constructor, from ProjectHelper when the form loads. The picture-box handlers and
 * the two offset boxes all write into the same _captures list and _adjustments object, which
 * ExportCapture and ProjectHelper read later. Export progress comes back through OnProgress into
 * the progress bar and label.
 */
namespace ScrollCapture
{
    using ScrollCapture.Models;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Properties = Free_Snipping_Tool.Properties;

    public class CaptureEditorForm : Form
    {
        /// <summary>
        /// Checked by every export path before the file dialog opens; only the first constructor
        /// assigns it.
        /// </summary>
        private Activatar.ProductLicense license;
        /// <summary>
        /// Ordered strips, and the drag code treats the last one specially. Removing a capture
        /// changes this list in place, so the list passed to the constructor or loaded from the
        /// project loses the item too.
        /// </summary>
        private IList<CapturedBitmap> _captures;

        #region Dragging
        private bool _isDraggingPicture;
        /// <summary>
        /// Pointer Y in screen coordinates at the moment the drag began.
        /// </summary>
        private int _draggingStartY;
        private PictureBox _draggingPictureBox;
        /// <summary>
        /// Offset the dragged capture had when the drag began. For every strip but the last this is
        /// its bottom edge; for the last it is its top.
        /// </summary>
        private int _draggingStartVerticalOffset;
        private bool _draggingFinalCapture;
        #endregion

        /// <summary>
        /// Stays DateTime.MinValue unless a project was loaded; btnSave_Click then uses the current
        /// time instead.
        /// </summary>
        private DateTime _date;
        private string _projectFileName;
        private string ProjectFileName
        {
            get
            {
                return _projectFileName;
            }
            // Setting the path also puts it in the window title, e.g. "Capture Editor -
            // (scan.proj)".
            set
            {
                _projectFileName = value;
                Text = string.Format("Capture Editor - ({0})", value);
            }
        }
        /// <summary>
        /// Shared with ExportCapture and ProjectHelper; the two NumericUpDown handlers write into
        /// it.
        /// </summary>
        private StitchAdjustments _adjustments;
        /// <summary>
        /// The box clicked last; a second left press on this same box starts a drag.
        /// </summary>
        private PictureBox _selectedPictureBox;

        private string fileName;
        private string filePath;

        private bool openFileLocation = true;
        private string filenameFormat = "";
        private string saveAs = "";
        private string outputFolder = "";
        private string saveAsFolder = "";

        /// <summary>
        /// Rejects a null or empty list, because the drag and offset code calls Last() on it.
        /// </summary>
        public CaptureEditorForm(IList<CapturedBitmap> captures, StitchAdjustments stitchAdjustments, Activatar.ProductLicense _license)
        {
            if (captures == null) throw new ArgumentNullException("captures");
            if (!captures.Any()) throw new ArgumentException("Must not be empty", "captures");

            InitializeComponent();
            license = _license;
            _captures = captures;
            _adjustments = stitchAdjustments;
        }

        /// <summary>
        /// Only records the path here; LoadData reads the project during Load. InitializeComponent
        /// has to run first because it sets Text, which would otherwise overwrite the title that
        /// the ProjectFileName setter writes.
        /// </summary>
        public CaptureEditorForm(string projectFile)
        {
            
            if (string.IsNullOrEmpty(projectFile)) throw new ArgumentException("Must not be empty", "projectFile");

            InitializeComponent();
            ProjectFileName = projectFile;
        }

        private void CaptureEditorForm_Load(object sender, EventArgs e)
        {
            // Uses the resource icon when Activatar's check accepts it, otherwise the system
            // application icon.
            this.Icon = Activatar.Validate.IsValid<Icon>(Properties.Resources.favicon) ? Properties.Resources.favicon : SystemIcons.Application;

            openFileLocation = Properties.Settings.Default.OpenFileLocation;
            filenameFormat = Properties.Settings.Default.FilenameFormat;
            saveAs = Properties.Settings.Default.SaveAs;
            outputFolder = Properties.Settings.Default.OutputFolder;
            saveAsFolder = Properties.Settings.Default.SaveAsFolder;

            LoadData();
        }

        private void LoadData()
        {
            // A project file, when one was given, replaces whatever the constructor supplied;
            // otherwise the constructor's captures and adjustments are used as they are.
            if (!string.IsNullOrEmpty(ProjectFileName))
            {
                var model = ProjectHelper.LoadProject(ProjectFileName);
                _captures = model.Captures;
                _adjustments = model.Adjustments;
                _date = model.Date;
            }

            LoadBitmaps();
        }

        private void CaptureEditorForm_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }
        /// <summary>
        /// Recomputed from the form width on every resize, so the panel and progress bar stretch
        /// with the window.
        /// </summary>
        private void ResizeControls()
        {
            pnlPictures.Width = Width - 92;
            prgProgress.Width = Width - 24;
        }

        /// <summary>
        /// Both offset boxes write straight into the shared adjustments, so the next export or save
        /// picks up the value.
        /// </summary>
        private void numVerticalOffset_ValueChanged(object sender, EventArgs e)
        {
            _adjustments.Vertical = (int)numVerticalOffset.Value;
        }
        /// <summary>
        /// Besides user edits, this also fires when UpdateVerticalOffsets assigns Value during a
        /// drag.
        /// </summary>
        private void numFinalVerticalOffset_ValueChanged(object sender, EventArgs e)
        {
            _adjustments.LastVertical = (int)numFinalVerticalOffset.Value;
        }

        #region Pictures
        /// <summary>
        /// Rebuilds the panel from scratch with one auto-sized picture box per capture, in list
        /// order. Each box keeps its CapturedBitmap in Tag so the handlers can map a box back to
        /// its capture.
        /// </summary>
        private void LoadBitmaps()
        {
            pnlPictures.Controls.Clear();
            IList<PictureBox> picBoxList = new List<PictureBox>();
            foreach (var bitmap in _captures)
            {
                var picBox = new PictureBox
                {
                    BackColor = Color.FromArgb(128, 128, 255),
                    Image = bitmap.Image,
                    SizeMode = PictureBoxSizeMode.AutoSize,
                    Tag = bitmap
                };
                // Keeps the drag cursor on boxes that are rebuilt while a drag is under way.
                if (_isDraggingPicture) picBox.Cursor = Cursors.SizeAll;
                picBox.MouseDown += OnPictureBoxMouseDown;
                picBox.MouseMove += OnPictureBoxMouseMove;
                picBox.MouseUp += OnPictureBoxMouseUp;
                picBox.Paint += OnPictureBoxPaint;
                picBox.MouseEnter += (s, e) => { ((PictureBox)s).Focus(); }; //mouse hover should focus picturebox to allow easier use of scrollwheel to move between screenshots
                // Each box gets its own context menu, so SourceControl tells which box was
                // right-clicked.
                var rightClickContextMenu = new ContextMenu();
                var removeCaptureMenuItem = new MenuItem("Remove Capture");
                removeCaptureMenuItem.Popup += OnRemoveCaptureMenuPopup;
                rightClickContextMenu.Collapse += OnRemoveCaptureMenuCollapse;
                removeCaptureMenuItem.Click += OnRemoveCaptureClick;
                rightClickContextMenu.MenuItems.Add(removeCaptureMenuItem);
                picBox.ContextMenu = rightClickContextMenu;
                picBoxList.Add(picBox);
            }
            // The boxes are added in one batch, after all of them are built.
            pnlPictures.Controls.AddRange(picBoxList.ToArray());
        }

        /// <summary>
        /// Draws a selection marker over the image. While dragging it draws thin light-blue lines
        /// at the top and bottom, with the bottom one at Height - 1 so it stays inside the box;
        /// when the box is only selected it draws thick blue lines.
        /// </summary>
        private void OnPictureBoxPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;

            var picBox = (PictureBox)sender;

            if (ReferenceEquals(_selectedPictureBox, picBox) && _isDraggingPicture)
            {
                using (var pen = new Pen(Color.LightBlue, 1))
                {
                    g.DrawLine(pen, new Point(0, 0), new Point(picBox.Width, 0));
                    g.DrawLine(pen, new Point(0, picBox.Height - 1), new Point(picBox.Width, picBox.Height - 1));
                }
            }
            else if (ReferenceEquals(_selectedPictureBox, picBox))
            {
                var pen = new Pen(Color.Blue, 3);
                g.DrawLine(pen, new Point(0, 0), new Point(picBox.Width, 0));
                g.DrawLine(pen, new Point(0, picBox.Height), new Point(picBox.Width, picBox.Height));
            }
        }

        /// <summary>
        /// Both menu events hand focus back to the form, one when the menu opens and one when it
        /// closes.
        /// </summary>
        private void OnRemoveCaptureMenuPopup(object sender, EventArgs e)
        {
            Select();
        }
        private void OnRemoveCaptureMenuCollapse(object sender, EventArgs e)
        {
            Select();
        }

        /// <summary>
        /// The clicked MenuItem leads to its ContextMenu, whose SourceControl is the right-clicked
        /// box. That box's Tag gives the capture to remove, and the panel is then rebuilt to match
        /// the shorter list.
        /// </summary>
        private void OnRemoveCaptureClick(object sender, EventArgs e)
        {
            var contextMenu = ((MenuItem)sender).Parent.GetContextMenu();
            var picBox = (PictureBox)contextMenu.SourceControl;
            var capture = (CapturedBitmap)picBox.Tag;
            _captures.Remove(capture);
            LoadBitmaps();
        }

        /// <summary>
        /// A first click on a box, with any button, only selects it. A left press on the box that
        /// is already selected starts a drag and records the starting pointer Y and the starting
        /// offset.
        /// </summary>
        private void OnPictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            var picBox = (PictureBox)sender;
            if (_selectedPictureBox != picBox)
            {
                // Switching to another box while the drag flag is still set draws the thin drag
                // lines straight onto the previously selected box through CreateGraphics.
                if (_isDraggingPicture)
                {
                    var pen = Pens.LightBlue;
                    var g = _selectedPictureBox.CreateGraphics();
                    g.DrawLine(pen, new Point(0, 0), new Point(_selectedPictureBox.Width, 0));
                    g.DrawLine(pen, new Point(0, _selectedPictureBox.Height - 1), new Point(_selectedPictureBox.Width, _selectedPictureBox.Height - 1));
                }
                _selectedPictureBox = picBox;
            }
            else if (e.Button == MouseButtons.Left)
            {
                _isDraggingPicture = true;
                // Screen coordinates keep the difference from being skewed by the box moving under
                // the pointer, which would happen with the box-relative e.Y.
                _draggingStartY = Cursor.Position.Y;
                _draggingPictureBox = _selectedPictureBox;
                _draggingStartVerticalOffset = ((CapturedBitmap)_draggingPictureBox.Tag).VerticalOffset;
                // A strip not moved yet stores 0, so its box's bottom edge stands in for the
                // bottom edge every strip but the last stores.
                if (_draggingStartVerticalOffset == 0 && !_captures.Last().Equals(_draggingPictureBox.Tag))
                    _draggingStartVerticalOffset = _draggingPictureBox.Bottom;
                _draggingPictureBox.Cursor = Cursors.SizeAll;
            }
            Invalidate();
        }
        /// <summary>
        /// Moves the box by the pointer's vertical travel since the drag began and stores the new
        /// offset. Example: a non-last box 200 px tall starts with offset 500 (its bottom edge) and
        /// the pointer moves 30 px down. Its top becomes 500 - 200 + 30 = 330 and the stored offset
        /// 330 + 200 = 530. For the last capture the offset is the top itself, so a start of 400
        /// moved by -20 gives 380.
        /// </summary>
        private void OnPictureBoxMouseMove(object sender, MouseEventArgs e)
        {
            if (ReferenceEquals(_selectedPictureBox, (PictureBox)sender) && _isDraggingPicture)
            {
                var picBox = (PictureBox)sender;
                picBox.Cursor = Cursors.SizeAll;
                var capturedBitmap = (CapturedBitmap)picBox.Tag;
                var yDiff = Cursor.Position.Y - _draggingStartY;
                int finalYOffset;
                if (_captures.Last().Equals(capturedBitmap))
                {
                    finalYOffset = _draggingStartVerticalOffset + yDiff;
                    picBox.Location = new Point(picBox.Left, finalYOffset);
                }
                else
                {
                    var yOffset = _draggingStartVerticalOffset - picBox.Height + yDiff;
                    picBox.Location = new Point(picBox.Left, yOffset);
                    finalYOffset = yOffset + picBox.Height;
                }
                capturedBitmap.VerticalOffset = finalYOffset;
                picBox.Cursor = Cursors.SizeNS;
                // Copies the last capture's offset into the Final box even when a different strip
                // was the one moved.
                UpdateVerticalOffsets();
            }
        }
        /// <summary>
        /// Ends the drag but keeps the selection, so the next left press on the same box starts
        /// another drag.
        /// </summary>
        private void OnPictureBoxMouseUp(object sender, MouseEventArgs e)
        {
            var picBox = (PictureBox)sender;
            _isDraggingPicture = false;
            _draggingPictureBox = null;
            picBox.Cursor = Cursors.SizeNS;
        }
        #endregion

        private void UpdateVerticalOffsets()
        {
            // Assigning outside the NumericUpDown's Minimum/Maximum throws; the designer sets only
            // the Minimum, so Maximum is raised first to an offset past its default.
            var finalOffset = _captures.Last().VerticalOffset;
            if (finalOffset > numFinalVerticalOffset.Maximum) numFinalVerticalOffset.Maximum = finalOffset;
            // Assigning Value raises ValueChanged, which copies the number into
            // _adjustments.LastVertical.
            numFinalVerticalOffset.Value = finalOffset;
        }

        #region Buttons
        /// <summary>
        /// Needs a trial or valid license; otherwise it offers to open the pricing page. The
        /// extension chosen in the dialog picks the export format. Any exception from the dialog,
        /// the format check or the export ends up in a message box.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (license.IsInTrialPeriod ||  license.IsValid)
            {
                try
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = GlobalHelper.FormatFileName();
                    dialog.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tiff)|*.tiff|PDF (*.pdf)|*.pdf|WEBP (*.webp)|*.webp";
                    dialog.FilterIndex = GlobalHelper.GetFilterIndex();
                    DialogResult result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        string ext = Path.GetExtension(dialog.FileName);
                        string extt;
                        // The comparison here is case-sensitive, so an upper-case extension
                        // reaches the NotSupportedException and is reported through the catch
                        // below.
                        if (ext == ".jpg") { extt = "jpg"; }
                        else if (ext == ".png") { extt = "png"; }
                        else if (ext == ".gif") { extt = "gif"; }
                        else if (ext == ".tiff") { extt = "tiff"; }
                        else if (ext == ".pdf") { extt = "pdf"; }
                        else if (ext == ".webp") { extt = "webp"; }
                        else { throw new NotSupportedException("Unknown extension picked. Wrong extension list provided?"); }
                        fileName = Path.GetFileName(dialog.FileName);
                        filePath = Path.GetDirectoryName(dialog.FileName);
                        // A new exporter is created for each click, and OnProgress is subscribed
                        // only around the Export call.
                        var expCapture = new ExportCapture(_captures, _adjustments, license);
                        expCapture.Progress += OnProgress;
                        expCapture.Export(extt, Path.Combine(filePath, fileName));
                        expCapture.Progress -= OnProgress;

                        // The setting is read at this point rather than from the field copied at
                        // Load.
                        if (Properties.Settings.Default.OpenFileLocation)
                        {
                            Process.Start(filePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Free Snipping Tool");
                }
            }
            else
            {
                DialogResult licenseResult = MessageBox.Show(Constants.ProTrialExpiredNotification, "Free Snipping Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (licenseResult == DialogResult.Yes)
                {
                    Process.Start("https://www.vendor.example/pricing");
                }
            }
        }

        /// <summary>
        /// Without a project file, the user picks an image file and the captures are exported to it
        /// as in btnExport_Click. With a project file, that project is rewritten from the current
        /// captures and adjustments.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (ProjectFileName == null)
            {
                var fileDialog = new SaveFileDialog
                {
                    FileName = GlobalHelper.FormatFileName(),
                    Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tiff)|*.tiff|PDF (*.pdf)|*.pdf|WEBP (*.webp)|*.webp"
                };
                var result = fileDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // Lower-cased first, so ".PNG" maps to png; an extension not in the list shows
                    // a message and returns without exporting.
                    string ext = Path.GetExtension(fileDialog.FileName).ToLowerInvariant();
                    string extt;
                    if (ext == ".jpg") { extt = "jpg"; }
                    else if (ext == ".png") { extt = "png"; }
                    else if (ext == ".gif") { extt = "gif"; }
                    else if (ext == ".tiff") { extt = "tiff"; }
                    else if (ext == ".pdf") { extt = "pdf"; }
                    else if (ext == ".webp") { extt = "webp"; }
                    else { MessageBox.Show("Unknown extension picked. Wrong extension list provided?", "Free Snipping Tool"); return; }
                    fileName = Path.GetFileName(fileDialog.FileName);
                    filePath = Path.GetDirectoryName(fileDialog.FileName);
                    var expCapture = new ExportCapture(_captures, _adjustments, license);
                    expCapture.Progress += OnProgress;
                    expCapture.Export(extt, Path.Combine(filePath, fileName));
                    expCapture.Progress -= OnProgress;
                    if (Properties.Settings.Default.OpenFileLocation)
                    {
                        Process.Start(filePath);
                    }
                }
            }
            else
            {
                var model = new CaptureProjectModel()
                {
                    Captures = _captures,
                    Adjustments = _adjustments,
                    Date = _date == DateTime.MinValue ? DateTime.Now : _date
                };

                ProjectHelper.UpdateProject(ProjectFileName, model);
            }
        }

        // Updates the progress bar with the status from ExportCapture
        private void OnProgress(CaptureProgress progress)
        {
            // Starting resets the bar's range to run from Starting to Finished, so Value can take
            // each stage's enum value directly.
            if (progress == CaptureProgress.Starting)
            {
                prgProgress.Minimum = (int)CaptureProgress.Starting;
                prgProgress.Maximum = (int)CaptureProgress.Finished;
                foreach (var label in Controls.OfType<Label>())
                {
                    label.AutoEllipsis = false;
                }
            }

            prgProgress.Value = (int)progress;
            // Fraction of the way from Starting to Finished. A stage exactly midway gives 0.5,
            // shown as "50%", and Finished gives "Finished - 100%".
            var percent = ((int)progress - (int)CaptureProgress.Starting) / ((double)(int)CaptureProgress.Finished - (int)CaptureProgress.Starting);
            lblProgress.Text = progress.ToString() + " - " + (percent * 100).ToString("F0") + "%";
            // Pumps pending window messages so the bar and label repaint before the calling click
            // handler returns.
            Application.DoEvents();
        }

        //Show export options when button is right clicked
        private void btnExport_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show((Control)sender, new System.Drawing.Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Same flow as btnExport_Click, reached from the Export button's right-click menu.
        /// </summary>
        private void asImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (license.IsInTrialPeriod || license.IsValid)
            {
                try
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = GlobalHelper.FormatFileName();
                    dialog.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tiff)|*.tiff|PDF (*.pdf)|*.pdf|WEBP (*.webp)|*.webp";
                    dialog.FilterIndex = GlobalHelper.GetFilterIndex();
                    DialogResult result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        string ext = Path.GetExtension(dialog.FileName);
                        string extt;
                        if (ext == ".jpg") { extt = "jpg"; }
                        else if (ext == ".png") { extt = "png"; }
                        else if (ext == ".gif") { extt = "gif"; }
                        else if (ext == ".tiff") { extt = "tiff"; }
                        else if (ext == ".pdf") { extt = "pdf"; }
                        else if (ext == ".webp") { extt = "webp"; }
                        else { throw new NotSupportedException("Unknown extension picked. Wrong extension list provided?"); }
                        fileName = Path.GetFileName(dialog.FileName);
                        filePath = Path.GetDirectoryName(dialog.FileName);
                        var expCapture = new ExportCapture(_captures, _adjustments, license);
                        expCapture.Progress += OnProgress;
                        expCapture.Export(extt, Path.Combine(filePath, fileName));
                        expCapture.Progress -= OnProgress;

                        if (Properties.Settings.Default.OpenFileLocation)
                        {
                            Process.Start(filePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Free Snipping Tool");
                }
            }
            else
            {
                DialogResult licenseResult = MessageBox.Show(Constants.ProTrialExpiredNotification, "Free Snipping Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (licenseResult == DialogResult.Yes)
                {
                    Process.Start("https://www.vendor.example/pricing");
                }
            }
        }

        /// <summary>
        /// Offers only the PDF filter and always exports as Constants.Pdf, whatever extension the
        /// typed name carries.
        /// </summary>
        private void asPDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (license.IsInTrialPeriod || license.IsValid)
            {
                try
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = GlobalHelper.FormatFileName();
                    dialog.Filter = "PDF (*.pdf)|*.pdf";
                    dialog.FilterIndex = GlobalHelper.GetFilterIndex();
                    DialogResult result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        fileName = Path.GetFileName(dialog.FileName);
                        filePath = Path.GetDirectoryName(dialog.FileName);
                        var expCapture = new ExportCapture(_captures, _adjustments, license);
                        expCapture.Progress += OnProgress;
                        expCapture.Export(Constants.Pdf, Path.Combine(filePath, fileName));
                        expCapture.Progress -= OnProgress;

                        if (Properties.Settings.Default.OpenFileLocation)
                        {
                            Process.Start(filePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Free Snipping Tool");
                }
            }
            else
            {
                DialogResult licenseResult = MessageBox.Show(Constants.ProTrialExpiredNotification, "Free Snipping Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (licenseResult == DialogResult.Yes)
                {
                    Process.Start("https://www.vendor.example/pricing");
                }
            }
        }
        #endregion

        /// <summary>
        /// Also disposes the export context menu, which the designer created inside components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer
        private Label label1;
        private Label label2;
        private Button btnExport;
        private Panel pnlPictures;
        private NumericUpDown numVerticalOffset;
        private ProgressBar prgProgress;
        private NumericUpDown numFinalVerticalOffset;
        private Button btnSave;
        private IContainer components;
        private Label lblProgress;
        private Label label4;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem asImageToolStripMenuItem;
        private ToolStripMenuItem asPDFToolStripMenuItem;

        /// <summary>
        /// Designer layout. It wires Load, Resize, both ValueChanged handlers and the button and
        /// menu clicks. numFinalVerticalOffset is read-only, so its value normally comes from
        /// dragging through UpdateVerticalOffsets.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.numVerticalOffset = new System.Windows.Forms.NumericUpDown();
            this.numFinalVerticalOffset = new System.Windows.Forms.NumericUpDown();
            this.pnlPictures = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.prgProgress = new System.Windows.Forms.ProgressBar();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblProgress = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.asImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asPDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFinalVerticalOffset)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // numVerticalOffset
            // 
            this.numVerticalOffset.Location = new System.Drawing.Point(61, 30);
            this.numVerticalOffset.Minimum = new decimal(new int[] {
            99000,
            0,
            0,
            -2147483648});
            this.numVerticalOffset.Name = "numVerticalOffset";
            this.numVerticalOffset.Size = new System.Drawing.Size(120, 20);
            this.numVerticalOffset.TabIndex = 1;
            this.numVerticalOffset.ValueChanged += new System.EventHandler(this.numVerticalOffset_ValueChanged);
            // 
            // numFinalVerticalOffset
            // 
            this.numFinalVerticalOffset.Location = new System.Drawing.Point(336, 30);
            this.numFinalVerticalOffset.Minimum = new decimal(new int[] {
            99000,
            0,
            0,
            -2147483648});
            this.numFinalVerticalOffset.Name = "numFinalVerticalOffset";
            this.numFinalVerticalOffset.ReadOnly = true;
            this.numFinalVerticalOffset.Size = new System.Drawing.Size(120, 20);
            this.numFinalVerticalOffset.TabIndex = 2;
            this.numFinalVerticalOffset.ValueChanged += new System.EventHandler(this.numFinalVerticalOffset_ValueChanged);
            // 
            // pnlPictures
            // 
            this.pnlPictures.AutoScroll = true;
            this.pnlPictures.BackColor = System.Drawing.Color.Black;
            this.pnlPictures.Location = new System.Drawing.Point(92, 65);
            this.pnlPictures.Name = "pnlPictures";
            this.pnlPictures.Size = new System.Drawing.Size(550, 207);
            this.pnlPictures.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Vertical↑:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(270, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Final:";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(462, 24);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(167, 23);
            this.btnExport.TabIndex = 10;
            this.btnExport.Text = "Export As...";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.btnExport.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnExport_MouseClick);
            // 
            // prgProgress
            // 
            this.prgProgress.Location = new System.Drawing.Point(12, 277);
            this.prgProgress.Maximum = 7;
            this.prgProgress.Name = "prgProgress";
            this.prgProgress.Size = new System.Drawing.Size(647, 23);
            this.prgProgress.TabIndex = 8;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(462, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(167, 23);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(9, 261);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(39, 13);
            this.lblProgress.TabIndex = 10;
            this.lblProgress.Text = "Ready";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asImageToolStripMenuItem,
            this.asPDFToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(124, 48);
            // 
            // asImageToolStripMenuItem
            // 
            this.asImageToolStripMenuItem.Name = "asImageToolStripMenuItem";
            this.asImageToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.asImageToolStripMenuItem.Text = "As Image...";
            this.asImageToolStripMenuItem.Click += new System.EventHandler(this.asImageToolStripMenuItem_Click);
            // 
            // asPDFToolStripMenuItem
            // 
            this.asPDFToolStripMenuItem.Name = "asPDFToolStripMenuItem";
            this.asPDFToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.asPDFToolStripMenuItem.Text = "As PDF...";
            this.asPDFToolStripMenuItem.Click += new System.EventHandler(this.asPDFToolStripMenuItem_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(298, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(158, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Right click Export button for PDF";
            // 
            // CaptureEditorForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(665, 309);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.prgProgress);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlPictures);
            this.Controls.Add(this.numFinalVerticalOffset);
            this.Controls.Add(this.numVerticalOffset);
            this.Name = "CaptureEditorForm";
            this.Text = "Capture Editor";
            this.Load += new System.EventHandler(this.CaptureEditorForm_Load);
            this.Resize += new System.EventHandler(this.CaptureEditorForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFinalVerticalOffset)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
