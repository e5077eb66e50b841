/*
 * Clipart is an image on the main form's canvas that the user moves, rotates and then confirms or
 * cancels. OnPaint draws Image turned by CurrentAngle. rotate_ValueChanged keeps a turned copy in
 * originalImage and sets the sourceWidth and sourceHeight that OnPaint needs. WndProc answers
 * hit-tests so the top band drags like a caption and the side bands resize. The mouse handlers and
 * pictureBox1 coordinate with main.MousePoint, main.MoveChildren and main.Controls_. btnok copies
 * the image into main.History and btncancel discards it; both remove the control. Exceptions are
 * logged to main.LogData.ErrorOutput instead of being thrown.
 */
using Free_Snipping_Tool.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using gTrackBar;

namespace Free_Snipping_Tool.Classes.Controls
{
    public class Clipart : UserControl
    {
        /// <summary>
        /// Backing field for Image: the image OnPaint draws and rotate_ValueChanged rotates from.
        /// </summary>
        private Image image;
        /// <summary>
        /// Backing field for CSize; rotate_ValueChanged sets it to the rotated size, or to 96 by 96
        /// when the image exceeds 600.
        /// </summary>
        private Size size;
        /// <summary>
        /// Rotated copy of image, made by rotate_ValueChanged and null until then; btnok_Click uses
        /// it instead of image when set.
        /// </summary>
        private Image originalImage;
        /// <summary>
        /// Width in pixels of the edge bands that WndProc reports as resize areas.
        /// </summary>
        private const int cGrip = 16;

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        public Size CSize
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// When turned, the image is drawn into a new sourceWidth by sourceHeight bitmap, which is
        /// kept in RotatedBitmap and drawn at the origin. rotate_ValueChanged sets those sizes in
        /// the same call that sets CurrentAngle.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            if (CurrentAngle != 0)
            {
                var source = new Bitmap(sourceWidth, sourceHeight);
                var graphic = Graphics.FromImage(source);

                // Moving the origin to the centre, rotating, then moving it back turns the image
                // about the bitmap centre, not its top-left corner: a 300 by 300 bitmap turns
                // about (150,150).
                graphic.TranslateTransform(source.Width / 2, source.Height / 2);
                graphic.RotateTransform(CurrentAngle);
                graphic.TranslateTransform(-source.Width / 2, -source.Height / 2);
                graphic.DrawImage(Image, 0, 0, sourceWidth, sourceHeight);
                RotatedBitmap = source;
                e.Graphics.DrawImage(RotatedBitmap, 0, 0, RotatedBitmap.Width, RotatedBitmap.Height);
            }
            else
                e.Graphics.DrawImage(Image, 0, 0, Image.Width, Image.Height);
        }

        /// <summary>
        /// In design mode every message goes straight to the base class. Otherwise print,
        /// print-client and erase-background messages get special handling, and WM_NCHITTEST gets
        /// its result replaced after the base has set one.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                #region Code for no-flicker redrawing

                if (DesignMode)
                {
                    base.WndProc(ref m);
                    return;
                }

                int x, y;

                switch (m.Msg)
                {
                    // The PRF_ flags belong to WM_PRINT; a WM_PAINT carries none and goes to the
                    // base through the default case.
                    case WM.PRINT:
                        if (((int)m.LParam & LayeredWindowDrawingExtension.PRF_CHILDREN) != LayeredWindowDrawingExtension.PRF_CHILDREN
                            && ((int)m.LParam & LayeredWindowDrawingExtension.PRF_CLIENT) != LayeredWindowDrawingExtension.PRF_CLIENT)
                            base.WndProc(ref m);
                        break;

                    // The window origin is shifted by minus Location, so the print is drawn in the
                    // parent's coordinates. Child controls go to the back while it prints, and
                    // those overlapping Bounds come forward again.
                    case WM.PRINTCLIENT:
                        base.WndProc(ref m);
                        x = -1 * Location.X;
                        y = -1 * Location.Y;

                        foreach (Control ctl in Controls)
                            ctl.SendToBack();

                        LayeredWindowDrawingExtension.SendMessage(Handle, WM.OFFSETWINDOWORG, x, y);
                        LayeredWindowDrawingExtension.SendMessage(Handle, WM.PRINT, m.WParam, m.LParam);

                        foreach (Control ctl in Controls)
                            if (ctl.Bounds.IntersectsWith(Bounds)) ctl.BringToFront();

                        // Reverses the origin shift from above with the negated values, so later
                        // drawing is not offset.
                        LayeredWindowDrawingExtension.SendMessage(Handle, WM.OFFSETWINDOWORG, -x, -y);
                        break;

                    // Dropping background erases leaves what lies behind the transparent control
                    // visible, in line with the empty OnPaintBackground.
                    case WM.ERASEBKGND:
                        break;

                    default:
                        base.WndProc(ref m);
                        break;
                }

                #endregion
                // lParam packs the screen x in its low 16 bits and y in its high 16 bits;
                // PointToClient turns them into control coordinates.
                if (m.Msg == WM.NCHITTEST)
                {
                    x = (int)m.LParam & 0xFFFF;
                    y = ((int)m.LParam >> 16) & 0xFFFF;
                    var pos = PointToClient(new Point(x, y));
                    // In the top cCaption band, the corners resize diagonally and the middle
                    // reports caption, so dragging it moves the window. With Width 200, pos
                    // (190,10) gives 190 > 184, so HTTOPRIGHT.
                    if (pos.Y < cCaption)
                    {
                        if (pos.X < cGrip) m.Result = (IntPtr)WM.HTTOPLEFT;
                        else if (pos.X > Width - cGrip) m.Result = (IntPtr)WM.HTTOPRIGHT;
                        else m.Result = (IntPtr)WM.HTCAPTION;
                    }
                    else
                    {
                        // Below the caption band, the left and right cGrip bands resize
                        // horizontally.
                        if (pos.X < cGrip) m.Result = (IntPtr)WM.HTLEFT;
                        else if (pos.X > Width - cGrip) m.Result = (IntPtr)WM.HTRIGHT;
                        else
                        {
                            if (pos.Y > Height - cGrip && pos.X < cGrip) m.Result = (IntPtr)WM.HTBOTTOMLEFT;
                            else if (pos.Y > Height - cGrip && pos.X > Width - cGrip) m.Result = (IntPtr)WM.HTBOTTOMRIGHT;
                            else m.Result = (IntPtr)WM.HTCLIENT;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged; the message result stays whatever had been set before the
                // exception.
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// The window style is rebuilt on each read and the layered flag is always added, so the
        /// control can be drawn as a layered window.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                try
                {
                    var cp = base.CreateParams;

                    // The base style is replaced outright, keeping only WS_CHILD | WS_VISIBLE of it,
                    // so the control stays a shown window on the canvas.
                    cp.Style = 0x40000000 | 0x10000000 | 0x00000008 | 0x20000 | 0x8000000 |
                    0x00020000 | 0x00010000 | 0x00080000 | 0x00040000 | 0x400000;
                    cp.ExStyle |= 0x00000200 | 0x00000008; // WS_EX_CLIENTEDGE | WS_EX_TOPMOST

                    
                    // -1 marks that nothing is cached yet. The first computed ExStyle is kept, and
                    // later reads reuse it before adding WS_EX_LAYERED.
                    if (originalExStyle == -1)
                        originalExStyle = cp.ExStyle;
                    cp.ExStyle = originalExStyle;
                    cp.ExStyle |= LayeredWindowDrawingExtension.WS_EX_LAYERED;

                    return cp;
                }
                catch (Exception ex)
                {
                    main.LogData.ErrorOutput = ex.ToString();
                    // If building the parameters fails, null is returned after logging.
                    return null;
                }
            }
        }

        public void TurnOffFormLevelDoubleBuffering()
        {
            // Preventing drawing lag which causes de-syncing between back buffer and screen while resizing
            enableFormLevelDoubleBuffering = false;
            // Clipart_Load sets DoubleBuffered to true, so a call made before the Load event fires
            // is overridden.
            this.DoubleBuffered = false;
        }

        /// <summary>
        /// Height in pixels of the top band that WndProc treats as a caption.
        /// </summary>
        int cCaption = 32;
        private Size rectangleSize;
        private int originalExStyle = -1;
        private bool enableFormLevelDoubleBuffering = true;
        private MainForm main;
        private ImageHelper imgHelper = new ImageHelper();
        /// <summary>
        /// Most recent rotated render, replaced on each paint with a non-zero CurrentAngle.
        /// </summary>
        private Bitmap RotatedBitmap;
        private System.Drawing.PointF ImageCenter;
        /// <summary>
        /// Trackbar value in degrees that OnPaint rotates by; 0 means the image is drawn unrotated.
        /// </summary>
        private float CurrentAngle;
        /// <summary>
        /// Angle actually applied to originalImage, which includes the constructor angle on the
        /// first change.
        /// </summary>
        private float TotalAngle;
        /// <summary>
        /// Initial angle from the constructor. The first trackbar change consumes it and it then
        /// resets to 0; MouseMove pins the trackbar to it until that happens.
        /// </summary>
        private int angle;
        /// <summary>
        /// Width of the rescaled Image, used to size the bitmap OnPaint rotates into.
        /// </summary>
        private int sourceWidth;
        private int sourceHeight;
        /// <summary>
        /// When non-zero, MouseUp and pictureBox1_MouseClick rotate both images by this angle,
        /// reset it and rescale them.
        /// </summary>
        private float StartAngle;
        /// <summary>
        /// Set on MouseDown and cleared on MouseUp; MouseMove moves the control only while it is
        /// set.
        /// </summary>
        private bool DragInProgress;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// SupportsTransparentBackColor has to be enabled before BackColor is set to Transparent,
        /// or WinForms rejects the colour. ResizeRedraw repaints the whole control on every size
        /// change.
        /// </summary>
        public Clipart(Size rectangleSize_, MainForm main_, int angle_  = 0)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            rectangleSize = rectangleSize_;
            main = main_;
            angle = angle_;
            InitializeComponent();
        }

        /// <summary>
        /// Because the background is left unpainted, OnPaint's image is the only thing drawn by
        /// this control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Preventing background drawing for better performance.
        }

        #region Code for no-flicker redrawing

        /// <summary>
        /// Double buffering is switched on once the control loads.
        /// </summary>
        private void Clipart_Load(object sender, EventArgs e)
        {
            try
            {
                this.DoubleBuffered = true;
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        private void Clipart_Resize(object sender, EventArgs e)
        {
            // Computing new point of panel center to resize it accordingly
            System.Drawing.Point panelCurrentCenter = new System.Drawing.Point(Width / 2, Height / 2);
            System.Drawing.Point newLocation = new System.Drawing.Point(Location.X + Width / 2 - panelCurrentCenter.X, Location.Y + Height / 2 - panelCurrentCenter.Y);
            Location = newLocation;
        }

        #endregion

        /// <summary>
        /// The control is discarded without adding anything to history. The canvas is invalidated
        /// so the area it covered is repainted.
        /// </summary>
        private void btncancel_Click(object sender, EventArgs e)
        {
            try
            {
                ((MainForm)main).Controls_.Remove(this);
                ((MainForm)main).pbCanvas.Invalidate();
                this.Dispose();
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// In Clipart or Add mode, a tagged copy of the image is added to history at the current
        /// Location, with the snip type set by the mode. In every mode the control is then removed
        /// from main.Controls_ and disposed.
        /// </summary>
        private void btnok_Click(object sender, EventArgs e)
        {
            try
            {
                if (main.Mode == InteractionModes.Clipart)
                {
                    Image image = null;
                    // Receives a new Bitmap copy rather than the control's own image object.
                    if (originalImage != null)
                        image = ImageGenerator.QuickWrite(new Bitmap(originalImage), "",
                            "SnipType: Paint-Object", "");
                    else
                        image = ImageGenerator.QuickWrite(new Bitmap(this.image), "",
                            "SnipType: Paint-Object", "");
                    // Location is in the parent's coordinates and records where the item sits.
                    main.History.AddHistoryItem(image, InteractionModes.Clipart, new Point(Location.X, Location.Y));
                }
                else if (main.Mode == InteractionModes.Add)
                {
                    Image image = null;
                    if (originalImage != null)
                        image = ImageGenerator.QuickWrite(new Bitmap(originalImage), "",
                            "SnipType: Put-Object", "");
                    else
                        image = ImageGenerator.QuickWrite(new Bitmap(this.image), "",
                            "SnipType: Put-Object", "");
                    main.History.AddHistoryItem(image, InteractionModes.Add, new Point(Location.X, Location.Y));
                }

                // Runs in every mode, so in modes other than Clipart and Add the control is
                // removed with nothing saved.
                main.Controls_.Remove(this);
                Dispose();
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }
        private void Clipart_MouseHover(object sender, EventArgs e)
        {
            // The move cursor hints that the control can be dragged.
            Cursor = Cursors.SizeAll;
        }

        private void Clipart_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void Clipart_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the right Shift key does anything; it hands this control to
                // LayeredWindowDrawingExtension.ShiftClipartDown.
                if (e.KeyCode == Keys.RShiftKey) LayeredWindowDrawingExtension.ShiftClipartDown(this);
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        private void rotate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The pending constructor angle is applied once: it is forced onto the trackbar
                // and then cleared, so later changes follow the trackbar alone.
                CurrentAngle = rotate.Value;
				
				if (angle != 0)
				{
					rotate.Value = angle;
					CurrentAngle = rotate.Value;
					TotalAngle = rotate.Value + angle;
					angle = 0;
				}  
                else
                    TotalAngle = rotate.Value;

                // TotalAngle is brought into range before rotating: 450 becomes 90, -90 becomes
                // 270, and 0 becomes 360. Image stays unrotated, for OnPaint to turn by CurrentAngle,
                // and each value turns it into originalImage, which confirming prefers.
                if (TotalAngle < 360 && TotalAngle > 0) originalImage = this.imgHelper.RotateImageByAngle(this.image, TotalAngle);
                if (TotalAngle >= 360) originalImage = this.imgHelper.RotateImageByAngle(this.image, TotalAngle % 360f);
                if (TotalAngle <= 0) originalImage = this.imgHelper.RotateImageByAngle(this.image, (TotalAngle % 360f + 360));

                // size records the rotated size before originalImage is rescaled toward 300 by 300.
                // sourceWidth and sourceHeight come from the rescaled Image and size the bitmap
                // OnPaint draws into.
                size = originalImage.Size;
                // Both images go through imgHelper.ResizeImage with 300 by 300 on every change,
                // before their sizes are read below.
                Image = this.imgHelper.ResizeImage(Image, 300, 300);
                originalImage = this.imgHelper.ResizeImage(originalImage, 300, 300);
                sourceWidth = Convert.ToInt32(image.Width);
                sourceHeight = Convert.ToInt32(image.Height);
                // Refresh repaints immediately, so the rotation shows while the trackbar is still
                // being dragged.
                Invalidate();
                Refresh();
				
				// 600 and 96 match the MaximumSize and MinimumSize set in InitializeComponent.
				if (image.Width > 600 || image.Height > 600)
				{
					CSize = new Size(96, 96);
				}
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// DragInProgress is set for any button, but only left or middle presses change the rotate
        /// icon. With no group adjustment it is hidden; otherwise it moves below the buttons and
        /// MoveChildren is called with (0,0).
        /// </summary>
        private void Clipart_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                DragInProgress = true;
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
                {
                    if (main.GroupAdjustmentCount == 0)
                    {
                        pictureBox1.Visible = false;
                    }
                    else
                    {
                        pictureBox1.Location = new System.Drawing.Point(Width + pictureBox1.Width, Height + btnok.Height + btncancel.Height);
                        main.MoveChildren(this, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        private void Clipart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (DragInProgress)
                {
                    // MousePoint is the press point on the clip art, so it moves by the cursor's
                    // travel: with MousePoint (10,20) and e at (15,30), it moves by (5,10).
                    int x_offset = main.MousePoint.X - e.X;
                    int y_offset = main.MousePoint.Y - e.Y; 
                    main.MousePoint = new Point(e.X + x_offset, e.Y + y_offset); 
                    Location = new Point(Location.X - x_offset, Location.Y - y_offset);

                    // While the constructor angle is still pending, each drag step snaps the
                    // trackbar back to it.
                    if (angle != 0)
                        rotate.Value = angle;
                }
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// On the first release the trackbar is moved below the buttons and reset to 0..360. The
        /// handler is removed before it is added again, so it stays subscribed exactly once even
        /// though InitializeComponent wired it already.
        /// </summary>
        private void Clipart_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (rotate.Width != 325)
                {
                    pictureBox1.Visible = false;
                    rotate.Location = new System.Drawing.Point(0, Height + btnok.Height + btncancel.Height);
                    pictureBox1.Location = new System.Drawing.Point(rotate.Width, rotate.Location.Y);
                    rotate.BringToFront();

                    this.rotate.Maximum = 360;
                    this.rotate.Minimum = 0;
                    this.rotate.ShowValue = false;
                    this.rotate.Merge = false;
                    this.rotate.Name = "rotate";
                    this.rotate.Text = null;
                    this.rotate.Value = 0;
                    this.rotate.Width = 325;
                    this.rotate.ValueChanged -= new System.EventHandler(this.rotate_ValueChanged);
                    this.rotate.ValueChanged += new System.EventHandler(this.rotate_ValueChanged);
                }
                // The release point becomes main.MousePoint, the reference point MouseMove uses
                // for the next drag.
                DragInProgress = false;
                main.MousePoint = e.Location;
                bool move = false;
                // draggingChildren is read before MoveChildren runs, so the decision uses its
                // value from before that call.
                if (main.draggingChildren) move = true;
                main.MoveChildren(this, e.Location.X, e.Location.Y);
                if (!move)
                {
                    // The Bring To Front and Send To Back menu becomes available only after a
                    // release that is not a group drag. Focus returns to the main form.
                    ContextMenuStrip = contextMenuStrip2;
                    main.Focus();
                    if (StartAngle != 0)
                    {
                        Image = imgHelper.RotateImageByAngle(Image, StartAngle);
                        originalImage = imgHelper.RotateImageByAngle(originalImage, StartAngle);
                        StartAngle = 0;
                        Image = imgHelper.ResizeImage(Image, 300, 300);
                        originalImage = imgHelper.ResizeImage(originalImage, 300, 300);
                    }
                }
                // During group adjustment every control whose type is exactly Clipart is raised in
                // list order, so the last one in main.Controls_ ends on top.
                if (main.GroupAdjustmentCount > 0)
                {
                    List<Free_Snipping_Tool.Classes.Controls.Clipart> children = new List<Free_Snipping_Tool.Classes.Controls.Clipart>();
                    foreach (Control ctrl in main.Controls_)
                    {
                        if (ctrl.GetType() == typeof(Free_Snipping_Tool.Classes.Controls.Clipart)) children.Add((Free_Snipping_Tool.Classes.Controls.Clipart)ctrl);
                    }

                    foreach (Free_Snipping_Tool.Classes.Controls.Clipart original in children)
                    {
                        original.BringToFront();
                    }
                }
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// The clicked control comes from the menu's SourceControl. moveChildren is the first entry
        /// in main.Controls_ with the same menu but a different Image. Other Cliparts whose Name
        /// differs from this one's and that match moveChildren's Image and menu are raised after
        /// it.
        /// </summary>
        private void bringToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Free_Snipping_Tool.Classes.Controls.Clipart parentObj = (Free_Snipping_Tool.Classes.Controls.Clipart)((ContextMenuStrip)((ToolStripMenuItem)sender).GetCurrentParent()).SourceControl;
                List<Free_Snipping_Tool.Classes.Controls.Clipart> children = new List<Free_Snipping_Tool.Classes.Controls.Clipart>();
                foreach (Control ctrl in main.Controls_)
                {
                    if (ctrl.GetType() == typeof(Free_Snipping_Tool.Classes.Controls.Clipart)) children.Add((Free_Snipping_Tool.Classes.Controls.Clipart)ctrl);
                }

                Free_Snipping_Tool.Classes.Controls.Clipart moveChildren = (Free_Snipping_Tool.Classes.Controls.Clipart)main.Controls_.Find(x => x.ContextMenuStrip == parentObj.ContextMenuStrip && x.Image != parentObj.Image);
                parentObj.BringToFront();
                if (moveChildren != null)
                {
                    foreach (Free_Snipping_Tool.Classes.Controls.Clipart original in children)
                    {
                        if (original.Name != Name)
                        {
                            if (original.Image == moveChildren.Image && original.ContextMenuStrip == moveChildren.ContextMenuStrip) original.BringToFront();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// Mirrors bringToFrontToolStripMenuItem_Click but sends the controls to the back.
        /// </summary>
        private void sendToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Free_Snipping_Tool.Classes.Controls.Clipart parentObj = (Free_Snipping_Tool.Classes.Controls.Clipart)((ContextMenuStrip)((ToolStripMenuItem)sender).GetCurrentParent()).SourceControl;
                List<Free_Snipping_Tool.Classes.Controls.Clipart> children = new List<Free_Snipping_Tool.Classes.Controls.Clipart>();
                foreach (Control ctrl in main.Controls_)
                {
                    if (ctrl.GetType() == typeof(Free_Snipping_Tool.Classes.Controls.Clipart)) children.Add((Free_Snipping_Tool.Classes.Controls.Clipart)ctrl);
                }

                Free_Snipping_Tool.Classes.Controls.Clipart moveChildren = (Free_Snipping_Tool.Classes.Controls.Clipart)main.Controls_.Find(x => x.ContextMenuStrip == parentObj.ContextMenuStrip && x.Image != parentObj.Image);
                parentObj.SendToBack();
                if (moveChildren != null)
                {
                    foreach (Free_Snipping_Tool.Classes.Controls.Clipart original in children)
                    {
                        if (original.Name != Name)
                        {
                            if (original.Image == moveChildren.Image && original.ContextMenuStrip == moveChildren.ContextMenuStrip) original.SendToBack();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        /// <summary>
        /// A left click on the rotate icon restores the trackbar width and passes the click to
        /// MoveChildren. Unless children are being dragged, it also attaches the context menu and
        /// applies StartAngle.
        /// </summary>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    rotate.Width = 325;
                    main.MousePoint = e.Location;
                    bool move = false;
                    if (main.draggingChildren) move = true;
                    main.MoveChildren(this, e.Location.X, e.Location.Y);

                    if (!move)
                    {
                        pictureBox1.Visible = false;
                        Free_Snipping_Tool.Classes.Controls.Clipart parentObj = this;
                        // The parent's screen coordinates of Location are the key into
                        // imgHelper.AngleMap.
                        System.Drawing.Point parentPoint = parentObj.Parent.PointToScreen(parentObj.Location);
                        parentObj.ContextMenuStrip = contextMenuStrip2;
                        main.Focus();
                        // The entry for this screen point is removed before the Add below, so it
                        // is replaced rather than added twice.
                        parentObj.imgHelper.AngleMap.Remove(parentPoint);

                        if (StartAngle != 0)
                        {
                            parentObj.Image = parentObj.imgHelper.RotateImageByAngle(parentObj.Image, StartAngle);
                            parentObj.originalImage = parentObj.imgHelper.RotateImageByAngle(parentObj.originalImage, StartAngle);
                            StartAngle = 0;
                            parentObj.Image = parentObj.imgHelper.ResizeImage(parentObj.Image, 300, 300);
                            parentObj.originalImage = parentObj.imgHelper.ResizeImage(parentObj.originalImage, 300, 300);
                        }
                        parentObj.imgHelper.AngleMap.Add(parentPoint, parentObj.Location);
                    }
                }
            }
            catch (Exception ex)
            {
                main.LogData.ErrorOutput = ex.ToString();
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Alpha 0 makes the icon background fully transparent while keeping the RGB of the
            // trackbar thumb colour.
            pictureBox1.BackColor = Color.FromArgb(0, this.rotate.TrackColorScheme.ThumbBottomColorFirst.R, this.rotate.TrackColorScheme.ThumbBottomColorFirst.G, this.rotate.TrackColorScheme.ThumbBottomColorFirst.B);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns contextMenuStrip2, which was created with it, so the menu is
            // disposed along with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the buttons, trackbar and rotate icon are added, the trackbar is wired
        /// to rotate_ValueChanged, and the size is bounded to 96..600.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme defaultTrackBarThumbTextSizeScheme1 = new gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme();
            gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme defaultTrackBarThumbTextSizeScheme2 = new gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme();
            gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme defaultTrackBarThumbTextSizeScheme3 = new gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme();
            gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme defaultTrackBarThumbTextSizeScheme4 = new gTrackBar.Layout.DefaultTrackBarThumbTextSizeScheme();
            gTrackBar.Behaviors.TrackBarMouseWheelBehavior trackBarMouseWheelBehavior1 = new gTrackBar.Behaviors.TrackBarMouseWheelBehavior();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Clipart));
            this.btnok = new System.Windows.Forms.PictureBox();
            this.btncancel = new System.Windows.Forms.PictureBox();
            this.rotate = new gTrackBar.gTrackBar();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bringToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnok)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btncancel)).BeginInit();
            this.rotate.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnok
            // 
            this.btnok.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnok.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnok.Image = Resources.Check;
            this.btnok.InitialImage = null;
            this.btnok.Location = new System.Drawing.Point(22, 2);
            this.btnok.Name = "btnok";
            this.btnok.Size = new System.Drawing.Size(15, 15);
            this.btnok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnok.TabIndex = 0;
            this.btnok.TabStop = false;
            this.btnok.Click += new System.EventHandler(this.btnok_Click);
            // 
            // btncancel
            // 
            this.btncancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btncancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btncancel.Image = Resources.X1;
            this.btncancel.InitialImage = null;
            this.btncancel.Location = new System.Drawing.Point(1, 2);
            this.btncancel.Name = "btncancel";
            this.btncancel.Size = new System.Drawing.Size(15, 15);
            this.btncancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btncancel.TabIndex = 1;
            this.btncancel.TabStop = false;
            this.btncancel.Click += new System.EventHandler(this.btncancel_Click);
            // 
            // rotate
            // 
            this.rotate.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            defaultTrackBarThumbTextSizeScheme1.ThumbTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            defaultTrackBarThumbTextSizeScheme1.ThumbTextHeight = 16;
            defaultTrackBarThumbTextSizeScheme1.ThumbTextWidth = 44;
            this.rotate.BaseThumbTextSizeScheme = defaultTrackBarThumbTextSizeScheme1;
            defaultTrackBarThumbTextSizeScheme2.ThumbTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            defaultTrackBarThumbTextSizeScheme2.ThumbTextHeight = 12;
            defaultTrackBarThumbTextSizeScheme2.ThumbTextWidth = 32;
            this.rotate.LitThumbTextSizeScheme = defaultTrackBarThumbTextSizeScheme2;
            this.rotate.Location = new System.Drawing.Point(1, 21);
            this.rotate.Maximum = 360;
            this.rotate.Minimum = 0;
            this.rotate.Name = "rotate";
            defaultTrackBarThumbTextSizeScheme3.ThumbTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            defaultTrackBarThumbTextSizeScheme3.ThumbTextHeight = 16;
            defaultTrackBarThumbTextSizeScheme3.ThumbTextWidth = 44;
            this.rotate.PressedThumbTextSizeScheme = defaultTrackBarThumbTextSizeScheme3;
            trackBarMouseWheelBehavior1.AlteredValueBehavior = gTrackBar.Behaviors.MouseWheelBehavior.Normal;
            trackBarMouseWheelBehavior1.AlteringMouseWheelKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Alt)));
            trackBarMouseWheelBehavior1.BaseValueBehavior = gTrackBar.Behaviors.MouseWheelBehavior.Accelerated;
            this.rotate.RotateParts.TrackMouseWheelBehavior = trackBarMouseWheelBehavior1;
            this.rotate.ShowTicks = false;
            this.rotate.ShowValue = false;
            this.rotate.Size = new System.Drawing.Size(325, 20);
            this.rotate.TabIndex = 1;
            this.rotate.Text = null;
            this.rotate.ThumbDownBorderColor = System.Drawing.Color.Black;
            this.rotate.ThumbLitBorderColor = System.Drawing.Color.DimGray;
            this.rotate.ThumbSelectedBorderColor = System.Drawing.Color.Black;
            this.rotate.ThumbTextBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            defaultTrackBarThumbTextSizeScheme4.ThumbTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            defaultTrackBarThumbTextSizeScheme4.ThumbTextHeight = 16;
            defaultTrackBarThumbTextSizeScheme4.ThumbTextWidth = 44;
            this.rotate.ThumbTextSizeScheme = defaultTrackBarThumbTextSizeScheme4;
            this.rotate.ValueChanged += new System.EventHandler(this.rotate_ValueChanged);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bringToFrontToolStripMenuItem,
            this.sendToBackToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip2.Size = new System.Drawing.Size(155, 52);
            // 
            // bringToFrontToolStripMenuItem
            // 
            this.bringToFrontToolStripMenuItem.Name = "bringToFrontToolStripMenuItem";
            this.bringToFrontToolStripMenuItem.Size = new System.Drawing.Size(154, 24);
            this.bringToFrontToolStripMenuItem.Text = "Bring To Front";
            this.bringToFrontToolStripMenuItem.Click += new System.EventHandler(this.bringToFrontToolStripMenuItem_Click);
            // 
            // sendToBackToolStripMenuItem
            // 
            this.sendToBackToolStripMenuItem.Name = "sendToBackToolStripMenuItem";
            this.sendToBackToolStripMenuItem.Size = new System.Drawing.Size(154, 24);
            this.sendToBackToolStripMenuItem.Text = "Send To Back";
            this.sendToBackToolStripMenuItem.Click += new System.EventHandler(this.sendToBackToolStripMenuItem_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = Resources.half_rotate;
            this.pictureBox1.Location = new System.Drawing.Point(41, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 59);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            // 
            // Clipart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnok);
            this.Controls.Add(this.btncancel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.rotate);
            this.MaximumSize = new System.Drawing.Size(600, 600);
            this.MinimumSize = new System.Drawing.Size(96, 96);
            this.Name = "Clipart";
            this.Text = "Location";
            this.Load += new System.EventHandler(this.Clipart_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Clipart_MouseDown);
            this.MouseHover += new System.EventHandler(this.Clipart_MouseHover);
            this.MouseLeave += new System.EventHandler(this.Clipart_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Clipart_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Clipart_MouseUp);
            this.Resize += new System.EventHandler(this.Clipart_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.btnok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btncancel)).EndInit();
            this.rotate.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.PictureBox btnok;
        private System.Windows.Forms.PictureBox btncancel;
        /// <summary>
        /// Trackbar with a 0..360 range whose value, in degrees, drives rotate_ValueChanged.
        /// </summary>
        private gTrackBar.gTrackBar rotate;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem bringToFrontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToBackToolStripMenuItem;
        /// <summary>
        /// Rotate icon; hidden or moved by mouse presses and shown below the trackbar after the
        /// first release.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox1;
    } 
}
