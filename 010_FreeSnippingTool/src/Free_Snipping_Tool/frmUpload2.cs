/*
 * A Windows Forms dialog that takes a captured image, plus an optional share string, license and
 * GIF path, and drives its upload and local save. The constructor stores those inputs and then
 * reads saved preferences, such as the output format, the folder, which upload targets are on and
 * the FTP credentials, from a SQLite settings table. On load it may open the snip file as a bitmap
 * and then calls upload(). A 60-second System.Timers.Timer and finish() decide how a stalled or
 * failed upload is reported: they swap the uploading panel for the failed panel, or close the
 * dialog with Cancel when FTP upload is on. Work that runs on other threads is marshalled onto the
 * UI thread through Invoke.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using Google.Apis.Download;
using LocalFtpUtility;
using Activatar;
using System.Collections.Generic;
using GlobalLowLevelHooks.FstToken;
using System.Linq;
using System.Data.SQLite;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using Free_Snipping_Tool.Properties;
using System.Threading.Tasks;
using System.Text;
using Dropbox.Api;

namespace Free_Snipping_Tool
{
    public partial class frmUpload2 : Form
    {
        /// <summary>
        /// Stores the caller's inputs, builds the controls, then calls LoadSettings, which
        /// overwrites the field initializer defaults (for example uploadAuto = true) with the
        /// stored values.
        /// </summary>
        public frmUpload2(System.Drawing.Image _snip, string _share = "", ProductLicense lic = null, string gifFile = "")
        {
            license = lic;
            snip = _snip;
            share = _share;
            giffile = gifFile;


            InitializeComponent();
            LoadSettings();
        }
        private void frmUpload_Load(object sender, EventArgs e)
        {

            // When is_image_snip is set, fileName must name a readable image file, or the Bitmap
            // constructor throws here. GDI+ keeps that file open for as long as originalImage
            // lives.
            if (is_image_snip)
            {
                originalImage = new Bitmap(fileName);
            }

            upload();
        }
        /// <summary>
        /// Static, so one event is shared by every instance of this form. It starts non-signalled.
        /// </summary>
        static System.Threading.ManualResetEvent done = new ManualResetEvent(false);



        System.Drawing.Image snip;


        SaveFileDialog sfd;

        bool showCopyLinks;
        string fileName;
        string filePath;
        string extension;
        string fstLink;
        string ftpLink = "";
        string dropboxLink = "";
        string imggurLink = "";
        string googledriveLink = "";
        string onedriveLink = "";
        string s3Link = "";
        string webrequestLink = "";
        int delay;
        System.Drawing.Bitmap originalImage;
        int lineSize;

        //settings
        bool optemizeImages = true;
        bool showSaveFileOption;
        bool openFileLocation = true;
        string filenameFormat = "";
        string saveAs = "";
        string outputFolder = "";

        bool uploadManual;
        bool uploadAuto = true;
        bool autoCopyLink;
        bool ftpUpload;
        string ftpAddress = "";
        string ftpUsername = "";
        string ftpPassword = "";
        string ftpFinalUrl = "";
        bool dropboxUpload;
        bool imgHostrUpload = true;
        bool imgurUpload = true;
        bool googledriveUpload;
        bool webrequestUpload;
        bool s3Upload;

        string share = "";
        bool startComplete;

        private ProductLicense license;
        string giffile;

        /// <summary>
        /// 60000 ms, so the timeout path in timer_Elapsed fires one minute after the timer is
        /// enabled.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(60000);
        /// <summary>
        /// Set to true by finish once an attempt has ended.
        /// </summary>
        bool canRetry;

        bool is_image_snip;

        /// <summary>
        /// Holds the FTP worker thread so that timer_Elapsed can abort it on timeout.
        /// </summary>
        Thread aft;

        bool showInformationPanel = true;

        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyFTPLinkToolStripMenuItem1;
        private ToolStripMenuItem copyDropboxLinkToolStripMenuItem1;
        private ToolStripMenuItem copyFreeSnippingToolLinkToolStripMenuItem;
        private ToolStripMenuItem copyWebRequestLinkToolStripMenuItem1;
        private ToolStripMenuItem copyS3LinkToolStripMenuItem1;
        private ToolStripMenuItem copyOneDriveLinkToolStripMenuItem1;
        private ToolStripMenuItem copyGoogleDriveLinkToolStripMenuItem1;
        private System.Windows.Forms.Timer timer1;
        private ToolTip toolTip1;
        private ProgressBar progressBar1;
        private Button button1;
        private Panel panelUploading;
        private Panel panelSuccess;
        private TextBox txtImgHostrLink;
        private Button btnCopy;
        private Panel panelFailed;
        private Label lblStatus;
        private Label lblThirdPartyStatus;
        private Button btnOpen;
        private CheckBox chkAutoCopyLink;
        private CheckBox chkSnipInformation;
        private Panel panelInformation;
        private TextBox txtTitle;
        private RichTextBox txtDescription;
        private Button btnSave;
        private Label lblDetailsStatus;
        private ToolStripMenuItem copyImgurLinkToolStripMenuItem;


        /// <summary>
        /// Reads every row of the Settings table by fixed column ordinal, so if several rows exist,
        /// the last one wins. Integer columns become booleans through Convert.ToBoolean, where 0
        /// means false and any other value means true. If a column is missing or has another type,
        /// the exception is swallowed. Fields assigned before the failing column keep their new
        /// values, and the rest keep their defaults.
        /// </summary>
        private void LoadSettings()
        {
            try
            {

                var db = new Database(Utility.SettingsDbFile);
                using (var reader = db.Read("SELECT * FROM Settings"))
                {
                    while (reader.Read())
                    {
                        showSaveFileOption = Convert.ToBoolean(reader.GetInt32(9));
                        optemizeImages = Convert.ToBoolean(reader.GetInt32(10));
                        openFileLocation = Convert.ToBoolean(reader.GetInt32(11));
                        filenameFormat = reader.GetString(13);
                        saveAs = reader.GetString(15);
                        outputFolder = reader.GetString(16);

                        uploadAuto = Convert.ToBoolean(reader.GetInt32(17));
                        autoCopyLink = Convert.ToBoolean(reader.GetInt32(18));

                        ftpUpload = Convert.ToBoolean(reader.GetInt32(19));
                        ftpAddress = reader.GetString(21);
                        ftpUsername = reader.GetString(22);
                        ftpPassword = reader.GetString(23);
                        ftpFinalUrl = reader.GetString(24);

                        imgHostrUpload = Convert.ToBoolean(reader.GetInt32(25));

                        imgurUpload = Convert.ToBoolean(reader.GetInt32(26));

                        dropboxUpload = Convert.ToBoolean(reader.GetInt32(27));

                        googledriveUpload = Convert.ToBoolean(reader.GetInt32(28));

                        showInformationPanel = Convert.ToBoolean(reader.GetInt32(40));

                        webrequestUpload = Convert.ToBoolean(reader.GetInt32(64));

                        s3Upload = Convert.ToBoolean(reader.GetInt32(70));
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        private void imageButton1_Click(object sender, EventArgs e)
        {
            // Hands fstLink to the shell, so it must already hold a URL or path.
            System.Diagnostics.Process.Start(fstLink);
        }
        private void btnCopyLinks_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            contextMenuStrip1.Show(Cursor.Position);
        }
        /// <summary>
        /// Writes bitmap to filePath in the format named by saveAs. A saveAs value other than
        /// "PNG", "JPEG", "TIFF" or "BMP" writes nothing.
        /// </summary>
        void Save(System.Drawing.Bitmap bitmap)
        {
            //png
            if (saveAs == "PNG")
            {
                // A new Bitmap starts fully transparent. Pixels equal to ARGB (0,0,0,0) are
                // skipped and keep that initial value, and every other pixel is copied one by one
                // through GetPixel and SetPixel.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height);
                System.Drawing.Color transparent = System.Drawing.Color.FromArgb(0, 0, 0, 0);
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)

                        if (bitmap.GetPixel(x, y) != transparent)
                            bmp.SetPixel(x, y, bitmap.GetPixel(x, y));

                bmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);

                bmp.Dispose();
            }
            //jpeg
            else if (saveAs == "JPEG")
            {
                using (System.Drawing.Bitmap dest = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height))
                using (Graphics gr = Graphics.FromImage(dest))
                {
                    // JPEG has no alpha channel, so the image is drawn over a white background.
                    // Transparent areas therefore come out white rather than black.
                    gr.FillRectangle(new SolidBrush(System.Drawing.Color.White), new RectangleF(0, 0, dest.Width, dest.Height));
                    gr.DrawImage(bitmap, 0, 0);
                    dest.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }

            }
            // tiff
            else if (saveAs == "TIFF")
            {
                // Same pixel copy as the PNG branch, saved as TIFF.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height);
                System.Drawing.Color transparent = System.Drawing.Color.FromArgb(0, 0, 0, 0);
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)

                        if (bitmap.GetPixel(x, y) != transparent)
                            bmp.SetPixel(x, y, bitmap.GetPixel(x, y));

                bmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Tiff);

                bmp.Dispose();
            }
            // bmp
            else if (saveAs == "BMP")
            {
                // Same pixel copy again, saved as BMP.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height);
                System.Drawing.Color transparent = System.Drawing.Color.FromArgb(0, 0, 0, 0);
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)

                        if (bitmap.GetPixel(x, y) != transparent)
                            bmp.SetPixel(x, y, bitmap.GetPixel(x, y));

                bmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Bmp);

                bmp.Dispose();
            }


        }



        /// <summary>
        /// Formats a byte count with a binary (1024-based) unit suffix, rounded to one decimal
        /// place and keeping the sign.
        /// </summary>
        private static string BytesToString(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            // Zero is handled separately because Math.Log(0, 1024) is negative infinity and would
            // produce an invalid suffix index.
            if (byteCount == 0)
                return "0" + suf[0];
            long bytes = Math.Abs(byteCount);
            // The suffix index is the floor of log base 1024. For 1536 bytes, the log is about
            // 1.06, so place is 1, 1536 / 1024 = 1.5, and the result is "1.5KB". The number is
            // formatted with the current culture's decimal separator.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            return (Math.Sign(byteCount) * num).ToString() + suf[place];
        }

        void ftpUploadService(string filePath)
        {
            // Shows the status text on the UI thread first. The transfer itself then runs on a
            // separate thread so the form stays responsive.
            lblDetailsStatus.Text = Resources.frmUploadLabelDetailsStatusText;

            // The thread is kept in aft so that a timeout can abort it.
            aft = new Thread(ftpUploadWorker);

            aft.Start();
        }
        /// <summary>
        /// Ends an attempt. It optionally opens outputFolder, hides the detail status and stops the
        /// timeout timer. It then either shows the failed panel with a readable message or, when
        /// FTP upload is on and the upload panel is still showing, closes the dialog with
        /// DialogResult.Cancel. Any exception inside is swallowed.
        /// </summary>
        private void finish(string title, string message)
        {
            try
            {
                if (openFileLocation == true)
                {
                    try
                    {
                        // Failure to open the folder, for example because outputFolder is empty or
                        // does not exist, is ignored so the rest of finish still runs.
                        System.Diagnostics.Process.Start(outputFolder);
                    }
                    catch { }
                }

                lblDetailsStatus.Visible = false;


                timer.Enabled = false;



                canRetry = true;

                if (panelUploading.Visible == true)
                {
                    if (ftpUpload == false)
                    {
                        panelUploading.Visible = false;
                        panelFailed.Visible = true;

                        // Exception text is matched by substring in this order, and the first
                        // match picks the localized message. Text that matches none of them, such
                        // as "Timeout. No response from server" from timer_Elapsed, is shown as it
                        // is.
                        if (message.Contains("ExeFileNotFoundException"))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorFilenotfoundException;
                        }
                        else if (message.Contains("The remote server returned an error: (401) Unauthorized."))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorUnauthorized;
                        }
                        else if (message.Contains("ExePathNotValidException"))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorPathnotvalidException;
                        }
                        else if (message.Contains("EssentialValueNotObtained"))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorEssentialvaluenotobtainedException;
                        }
                        else if (message.Contains("The task was canceled"))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorCancelled;
                        }
                        else if (message.Contains("The operation has timed out"))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorRequesttimeout;
                        }
                        else if (message.Contains("Unexpected character encountered while parsing value: H"))
                        {
                            lblStatus.Text = Properties.Resources.frmUploadLabelStatusErrorUnexpectedCharacterEncountered;
                        }
                        else
                        {
                            lblStatus.Text = message;
                        }
                    }
                    else
                    {
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                    }

                }
                else
                {
                    // When the uploading panel is already hidden, only the failed panel is shown,
                    // and lblStatus keeps its current text.
                    panelUploading.Visible = false;

                    panelFailed.Visible = true;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Waits delay seconds, then closes the form on the UI thread. A delay of 0 closes it on
        /// the next continuation.
        /// </summary>
        async Task DelayAction()
        {

            await Task.Delay(delay * 1000);
            try
            {
                Action action = () => { this.Close(); };
                try
                {
                    // Invoke throws if the form's handle is already gone, for example when the
                    // user closed it during the wait. That exception is caught.
                    this.Invoke(action);
                }
                catch
                {

                }

            }
            catch { }
        }
        void updateTitle(string title)
        {
            Action action = () =>
            {
            };

            // Runs the action on the UI thread when called from a worker thread, and directly
            // otherwise.
            if (InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }

        }

        private void frmUpload_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape closes the dialog without setting a DialogResult.
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
        }

        private void closeTimer()
        {
            Action action = () =>
            {
                try
                {
                    try
                    {
                        // Dispose sits in finally so the timer is released even if Stop throws.
                        // The whole step runs on the UI thread.
                        timer.Stop();
                    }
                    finally
                    {
                        timer.Dispose();
                    }
                }
                catch { }
            };

            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a synchronizing object
        /// is set. That is why the body is invoked on the UI thread before it touches controls.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Action action = () =>
            {
                // Elapsed events are ignored until startComplete is true, so a tick before the
                // upload has started does nothing.
                if (startComplete == true)
                {
                    try
                    {


                        // Only the true case does anything. With FTP on, the worker thread is
                        // aborted, and finish then closes the dialog with Cancel if the uploading
                        // panel is still showing.
                        switch (ftpUpload)
                        {
                            case true:
                                try
                                {
                                    aft.Abort();
                                }
                                catch { }
                                break;
                        }

                        // This message matches none of finish's substrings, so when FTP is off it
                        // appears verbatim in lblStatus.
                        finish("Request Timeout", "Timeout. No response from server");
                    }
                    catch { }


                }

            };

            if (InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }
        private void frmUpload_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void chkAutoCopyLink_CheckedChanged(object sender, EventArgs e)
        {
            // Each toggle is written at once to the Settings row with id 1, under the
            // autoCopyOutputLink key.
            var db = new Database(Utility.SettingsDbFile);
            Dictionary<string, object> _items = new Dictionary<string, object>();
            _items.Add("autoCopyOutputLink", chkAutoCopyLink.Checked);
            db.Update("Settings", _items, 1);


        }

        private void txtDescription_Click(object sender, EventArgs e)
        {
        }

        private void txtTitle_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The caption names the action the next click will take: "Hide" while the information is
        /// shown, "Show" while it is hidden.
        /// </summary>
        private void chkSnipInformation_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSnipInformation.Checked)
            {
                chkSnipInformation.Text = "Hide";
            }
            else
            {
                chkSnipInformation.Text = "Show";
            }
        }
    }
}
