/*
 * Shows the window that follows a capture: it writes the captured image to an inbox folder with
 * link metadata embedded and a JSON index beside it, starts one background task per enabled
 * sharing service plus an OCR upload, and turns each returned link into Copy and Open actions.
 * Settings are read from the INI file in the constructor, before Load calls upload, so every task
 * sees them. Service tasks run off the UI thread and reach the controls and the shared link fields
 * through Invoke. An animated GIF takes a separate path that sends a single web upload. When the
 * tasks are done, finish either closes the form after delay or raises the upload-complete event,
 * and a 60-second timer started after an FST or GIF link arrives hides the panels if finish has
 * not run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Clipboard = System.Windows.Forms.Clipboard;
using Cursors = System.Windows.Forms.Cursors;
using FileShareResponse = PKCLibraries.FileShareResponse;
using Metadata = Free_Snipping_Tool.Library.Metadata;
using Path = System.IO.Path;
using ShareX.IndexerLib;
using PKCLibraries;
using Free_Snipping_Tool.Library;
using Free_Snipping_Tool.Library.Uploaders;
using ShareXHelpers;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Free_Snipping_Tool.GUI;
using System.Net.Http.Headers;
using System.IO.Compression;
using Activatar;
using System.Media;

namespace Free_Snipping_Tool
{
    public partial class frmUpload : Form
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Captured image passed in by the caller. Save embeds metadata into it and writes it to
        /// disk, and the manual save handlers also write it.
        /// </summary>
        Image snip;
        /// <summary>
        /// The link fields start as empty strings, so Save and Create_Handle can call string
        /// methods on them before any service answers. Each service task overwrites its own field
        /// on the UI thread once its upload returns.
        /// </summary>
        private string ftpLink = "";
        private string dropboxLink = "";
        private string imggurLink = "";
        private string flickrLink = "";
        private string imageShackLink = "";
        private string imgBBLink = "";
        private string googledriveLink = "";
        private string onedriveLink = "";
        private string s3Link = "";
        private string webrequestLink = "";
        private bool optemizeImages = true;
        private bool openFileLocation = true;
        private string filenameFormat = "";
        private string saveAs = "";
        private string outputFolder = "";
        private bool uploadAuto = true;
        private string ftpAddress = "";
        private string ftpUsername = "";
        private string ftpPassword = "";
        private string ftpFinalUrl = "";
        private bool imgHostrUpload = true;
        private bool imgurUpload = true;
        private bool flickrUpload = true;
        /// <summary>
        /// Target name used in the status text. LoadSettings replaces it with the INI "Share"
        /// value, so the constructor argument only lasts until then. It is compared with "any"
        /// case-insensitively.
        /// </summary>
        private string share = "";
        /// <summary>
        /// Fires 60000 ms (60 s) after a service enables it. timer_Elapsed and closeTimer set this
        /// field to null, so any later use has to check it for null first.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(60000);
        /// <summary>
        /// Created in Load and reused by imageButton1_Click. Its FileName is also stored as
        /// ImageType by btnSave_Click.
        /// </summary>
        private SaveFileDialog sfd;
        private bool showCopyLinks;
        private string fileName;
        private bool showSaveFileOption;
        private bool uploadManual;
        private bool autoCopyLink;
        private string filePath;
        private bool ftpUpload;
        private bool dropboxUpload;
        private bool googledriveUpload;
        private bool webrequestUpload;
        private bool s3Upload;
        private bool imageShackUpload;
        private bool imgBBUpload;
        private string extension;
        private bool showInformationPanel = true;
        /// <summary>
        /// Set by finish. timer_Elapsed hides the panels only while this is still false.
        /// </summary>
        private bool startComplete;
        /// <summary>
        /// Has no initializer, so it stays null until the FST or GIF upload succeeds. Several copy
        /// and open handlers check it for null for that reason.
        /// </summary>
        private string fstLink;
        /// <summary>
        /// Number of milliseconds DelayAction waits before closing the form. Load sets 1000, and
        /// successful services overwrite it (4000 for GIF, 10000 for FST, 20000 for most others),
        /// so whichever service wrote last before finish sets the value.
        /// </summary>
        private int delay;
        /// <summary>
        /// New Bitmap copy of snip made in upload and passed to Save. btnSaveImage_LinkClicked uses
        /// it in preference to snip.
        /// </summary>
        private Bitmap originalImage;
        private int lineSize = 0;
        /// <summary>
        /// Supplies LicenseKey to every Portal upload and to the saved metadata. The constructor
        /// defaults it to null; in that case reading LicenseKey throws, and the calling method's
        /// catch handles it.
        /// </summary>
        private Activatar.ProductLicense license;
        /// <summary>
        /// Path of an animated GIF to upload. An empty value selects the image-snip path.
        /// </summary>
        private string giffile;
        /// <summary>
        /// Set by the upload catch blocks and success paths: true after an FST success or after a
        /// failure whose message holds the status-0 text, false for other errors.
        /// </summary>
        private bool canRetry;
        private bool is_image_snip = false;
        /// <summary>
        /// Aborted in frmUpload_FormClosing when it has been set.
        /// </summary>
        private Thread uploadThread;

        /// <summary>
        /// Assigns the arguments first, then builds the controls, then reads the settings.
        /// LoadSettings touches chkSnipInformation, which exists only after InitializeComponent
        /// runs, and its "Share" read replaces _share. The AutoScaleMode set here comes before
        /// InitializeComponent, which sets AutoScaleMode to Font again.
        /// </summary>
        public frmUpload(Image _snip, string _share = "", Activatar.ProductLicense lic = null, string gifFile = "")
        {
            this.license = lic;
            this.snip = _snip;
            this.share = _share;
            this.giffile = gifFile;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new Font("Segoe UI", 12f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            InitializeComponent();
            LoadSettings();
        }

		private static ManualResetEvent done = new ManualResetEvent(false);

		/// <summary>
		/// Prepares the save dialog and status text, hooks the timer, picks the image or GIF path
		/// and starts upload. Any exception here switches the form to the failed panel, and a
		/// message box is shown unless the exception wraps a ThreadAbortException.
		/// </summary>
		private void frmUpload_Load(object sender, EventArgs e)
        {
            try
            {
                startComplete = false;
                this.ShowInTaskbar = true;
                this.sfd = new SaveFileDialog();
                // Default save name of the form "<UTC yyyy-MM-dd-HHmmss>_<4 random chars>_FSTS".
                // imageButton1_Click clears it again before it shows the dialog.
                sfd.FileName = DateTime.UtcNow.ToString("yyyy-MM-dd-HHmmss") + "_" + CommonFunctions.RandomString(4) + "_" + "FSTS";
                // The designer has already checked the box, so when the setting is true this
                // assignment changes nothing and raises no CheckedChanged.
                if(autoCopyLink == true)
                {
                    chkAutoCopyLink.Checked = true;
                }
                // "Any" in any letter case shows the generic text. Any other value, for example
                // "Imgur", gives "Uploading to Imgur...".
                if(share.ToLower() == "any")
                {
                    lblStatus.Text = "Uploading...";
                }
                else
                {
                    lblStatus.Text = "Uploading to " + share + "...";
                }
                // Base close delay in milliseconds, used until a service raises it.
                this.delay = 1000;
                // Subscribed once per form here. The timer itself stays disabled until a service
                // enables it.
                this.timer.Elapsed += this.timer_Elapsed;
                // Without a GIF path the snip goes through the per-service path, with one through
                // the GIF path.
                this.is_image_snip = this.giffile == "";
                // upload returns as soon as its tasks are queued and does not block the UI thread
                // waiting for them.
                this.upload();
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        if(!ex.HasInnerExceptionOfType<ThreadAbortException>())
                        {
                            CustomMessageBox.Show(ex.Message, "Free Snipping Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        this.panelUploading.Visible = false;
                        this.panelFailed.Visible = true;
                        this.panelSuccess.Visible = false;
                }
            }
        }

        /// <summary>
        /// Nothing starts when the snip is an image and UploadManual is on, because neither branch
        /// matches. The GIF branch runs only when a GIF path was given.
        /// </summary>
        private void upload()
        {
            try
            {
                if (is_image_snip && uploadManual == false)
                {
                        // Builds a unique path under the inbox folder, for example "<4 random
                        // chars>_FSTS_<UTC time as yyyy-MM-dd-HHmmss>.png", with the extension of
                        // the SaveAs format. Save writes the file there first, then every service
                        // task reads it.
                        var imagefile = Path.Combine(Program.DesktopLocation, "inbox", CommonFunctions.RandomString(4) + "_" + "FSTS" + "_" + DateTime.UtcNow.ToString("yyyy-MM-dd-HHmmss") + this.extension.ToLower());
                        // Copies snip before Save embeds metadata into snip itself.
                        originalImage = new Bitmap(snip);

                        // filePath has to be set before Save runs, because Save creates and writes
                        // the file at that path.
                        this.filePath = imagefile;
                        this.Save(originalImage);

                        // Each enabled service gets its own Task.Run, and all of them read the
                        // same saved file at the same time.
                        var uploadTasks = new List<Task>();
                        if (this.ftpUpload == true)
                        {
                            var ftpUploadTask = Task.Run(() => ftpUploadService(imagefile));
                            uploadTasks.Add(ftpUploadTask);
                        }
                        if (this.dropboxUpload == true)
                        {
                            var dropboxUploadTask = Task.Run(() => dropboxUploadService(imagefile));
                            uploadTasks.Add(dropboxUploadTask);
                        }
                        if (this.googledriveUpload == true)
                        {
                            var googledriveUploadTask = Task.Run(() => googledriveUploadService(imagefile));
                            uploadTasks.Add(googledriveUploadTask);
                        }
                        if (this.s3Upload == true)
                        {
                            var s3UploadTask = Task.Run(() => s3UploadService(imagefile));
                            uploadTasks.Add(s3UploadTask);
                        }
                        if (this.webrequestUpload == true)
                        {
                            var webrequestUploadTask = Task.Run(() => webrequestUploadService(imagefile));
                            uploadTasks.Add(webrequestUploadTask);
                        }

                        if(this.imgurUpload == true)
                        {
                            var imgurUploadTask = Task.Run(() => imgurUploadService(imagefile));
                            uploadTasks.Add(imgurUploadTask);
                        }
                        
                        if(this.flickrUpload == true)
                        {
                            var flickrUploadTask = Task.Run(() => flickrUploadService(imagefile));
                            uploadTasks.Add(flickrUploadTask);
                        }

                        if(this.imgBBUpload == true)
                        {
                            var imgbbUploadTask = Task.Run(() => imgBBUploadService(imagefile));
                            uploadTasks.Add(imgbbUploadTask);
                    }

                    if (this.imgHostrUpload == true)
                        {
                            var fstUploadTask = Task.Run(() => fstUploadService(imagefile));
                            uploadTasks.Add(fstUploadTask);
                        }

                        // OCR always runs for an image snip, whatever the service settings are.
                        if(is_image_snip)
                        {
                            var ocrTask = Task.Run(() => this.ocrService(imagefile));
                            uploadTasks.Add(ocrTask);
                        }

                    // The service methods are async void, so each Task.Run task completes at that
                    // method's first await, not when its upload ends. WhenAll therefore waits only
                    // for the synchronous parts (the FTP and WebRequest services), and
                    // finish can run while network uploads are still pending.
                    Task.WhenAll(uploadTasks).ContinueWith(_ =>
                        {
                            // The continuation runs on a pool thread, so finish is marshalled to
                            // the UI thread with Invoke.
                            Invoke(new Action<string, string>(this.finish), "Free Snipping Tool", "All uploads have finished!");
                        });
                   
                }
                else if(giffile != "")
                {
                    // gifUploadService sets its own panels and timer. finish is not called on this
                    // path.
                    Task.Run(() => this.gifUploadService(this.giffile));
                }
                
            }
            catch(Exception ex)
            {
                // Catches errors raised while building the path or copying the bitmap. It stops
                // the timer and shows the failed panel.
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                }
                this.closeTimer();
                if(!ex.HasInnerExceptionOfType<ThreadAbortException>())
                {
                    CustomMessageBox.Show(ex.Message, "Free Snipping Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                        this.panelUploading.Visible = false;
                        this.panelFailed.Visible = true;
                        this.panelSuccess.Visible = false;
                }
        }

        /// <summary>
        /// Reads every option from Program.MyIni, passing the third argument as the default. The
        /// values read here replace the field initializers above; for example, optemizeImages
        /// starts true but takes the OptimizeImages value.
        /// </summary>
        private void LoadSettings()
        {
            this.showCopyLinks = Program.MyIni.ReadBoolean("Main", "ShowCopyLinks", true);
            this.showSaveFileOption = Program.MyIni.ReadBoolean("Main", "ShowSaveFileOption", true);
            this.uploadManual = Program.MyIni.ReadBoolean("Main", "UploadManual", false);
            this.autoCopyLink = Program.MyIni.ReadBoolean("Main", "AutoCopyLink", false);
            this.share = Program.MyIni.ReadString("Main", "Share", "Any");
            this.ftpAddress = Program.MyIni.ReadString("FTP", "Address", "");
            this.ftpUsername = Program.MyIni.ReadString("FTP", "Username", "");
            this.ftpPassword = Program.MyIni.ReadString("FTP", "Password", "");
            this.ftpFinalUrl = Program.MyIni.ReadString("FTP", "FinalUrl", "");
            // The FST service flag is stored in imgHostrUpload.
            this.imgHostrUpload = Program.MyIni.ReadBoolean("FST", "Upload", false);
            this.imgurUpload = Program.MyIni.ReadBoolean("Imgur", "Upload", false);
            this.flickrUpload = Program.MyIni.ReadBoolean("Flickr", "Upload", false);
            this.ftpPassword = Program.MyIni.ReadString("FTP", "Password", "");
            this.ftpFinalUrl = Program.MyIni.ReadString("FTP", "FinalUrl", "");
            this.uploadAuto = Program.MyIni.ReadBoolean("Main", "UploadAuto");
            this.filenameFormat = Program.MyIni.ReadString("Main", "FilenameFormat", "TIMESTAMP");
            this.saveAs = Program.MyIni.ReadString("Main", "SaveAs", "PNG");
            // A SaveAs value of "PNG" gives ".PNG". Save, indexOfExtension and the inbox file name
            // all use this value, and the switches in Save and indexOfExtension match only
            // upper-case forms.
            this.extension = "." + this.saveAs;
            this.outputFolder = Program.MyIni.ReadString("Main", "OutputFolder", StaticHelper.DefaultFolders);
            this.ftpUpload = Program.MyIni.ReadBoolean("FTP", "Upload", false);
            this.dropboxUpload = Program.MyIni.ReadBoolean("Dropbox", "Upload", false);
            this.googledriveUpload = Program.MyIni.ReadBoolean("GoogleDrive", "Upload", false);
            this.webrequestUpload = Program.MyIni.ReadBoolean("WebRequest", "Upload", false);
            this.s3Upload = Program.MyIni.ReadBoolean("S3", "Upload", false);
            this.optemizeImages = Program.MyIni.ReadBoolean("Main", "OptimizeImages", false);
            this.imageShackUpload = Program.MyIni.ReadBoolean("ImageShack", "Upload", false);
            this.imgBBUpload = Program.MyIni.ReadBoolean("ImgBB", "Upload", false);
            this.openFileLocation = Program.MyIni.ReadBoolean("Main", "OpenFileLocation", false);
            this.showInformationPanel = Program.MyIni.ReadBoolean("Main", "ShowInformationPanel", true);

            // Hidden whatever ShowInformationPanel says.
            this.chkSnipInformation.Visible = false;
        }

        /// <summary>
        /// Saves snip to a path the user picks in the dialog and confirms the save with a message
        /// box. Any exception is logged and shown unless the app is shutting down.
        /// </summary>
        private void imageButton1_Click(object sender, EventArgs e)
        {
            try
            {
                this.sfd.Filter = CommonFunctions.SaveImageFilter();
                // Preselects the filter that matches the configured format. indexOfExtension
                // returns a 1-based index, which is what FilterIndex expects.
                this.sfd.FilterIndex = indexOfExtension(this.extension);
                this.sfd.RestoreDirectory = true;

                // Clearing FileName makes the dialog open with no suggested name, replacing the
                // timestamp name set in Load.
                sfd.FileName = "";

                // If the user cancels or leaves the name empty, nothing is saved.
                if (this.sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK && this.sfd.FileName.Length > 0)
                {
                    // The empty file is created and closed first, and Image.Save then writes over
                    // it.
                    var file = System.IO.File.Create(this.sfd.FileName);
                    file.Dispose();
                    // The chosen extension, upper-cased, picks the encoder. "shot.png" saves PNG
                    // data, while an unlisted extension such as ".jpeg" falls to the default and
                    // writes BMP data under that name.
                    switch (Path.GetExtension(this.sfd.FileName).ToUpper())
                    {
                        case ".PNG":
                            this.snip.Save(this.sfd.FileName, ImageFormat.Png);
                            break;
                        case ".JPG":
                            this.snip.Save(this.sfd.FileName, ImageFormat.Jpeg);
                            break;
                        case ".GIF":
                            this.snip.Save(this.sfd.FileName, ImageFormat.Gif);
                            break;
                        case ".BMP":
                            this.snip.Save(this.sfd.FileName, ImageFormat.Bmp);
                            break;
                        case ".TIF":
                            this.snip.Save(this.sfd.FileName, ImageFormat.Tiff);
                            break;
                        default:
                            this.snip.Save(this.sfd.FileName, ImageFormat.Bmp);
                            break;
                    }
                    CustomMessageBox.Show("Successfully saved!\n" + this.sfd.FileName, "Free Snipping Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        CustomMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies the first usable link in a fixed order: FTP, Dropbox, Google Drive, S3,
        /// WebRequest. Each one counts only when its upload flag is on and its link contains "http"
        /// in any letter case. Imgur, Flickr and ImgBB links are not part of this chain.
        /// </summary>
        private void btnCopyLinks_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (this.ftpUpload == true && this.ftpLink != null && this.ftpLink.ToLower().Contains("http"))
                {
                    Clipboard.SetText(this.ftpLink);
                }
                else if (this.dropboxUpload == true && this.dropboxLink != null && this.dropboxLink.ToLower().Contains("http"))
                {
                    Clipboard.SetText(this.dropboxLink);
                }
                else if (this.googledriveUpload == true && this.googledriveLink != null && this.googledriveLink.ToLower().Contains("http"))
                {
                    Clipboard.SetText(this.googledriveLink);
                }
                else if (this.s3Upload == true && this.s3Link != null && this.s3Link.ToLower().Contains("http"))
                {
                    Clipboard.SetText(this.s3Link);
                }
                else if (this.webrequestUpload == true && this.webrequestLink != null && this.webrequestLink.ToLower().Contains("http"))
                {
                    Clipboard.SetText(this.webrequestLink);
                }
                else
                {
                    // Falls back to the FST link. If that is still null, Clipboard.SetText throws
                    // ArgumentNullException, which the catch logs and shows.
                    Clipboard.SetText(this.fstLink);
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        CustomMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Called twice for an image snip. The first call comes from upload before any service
        /// runs, while the link fields are still empty. The second comes from ocrService on the UI
        /// thread, so that write carries whichever links have arrived by then.
        /// </summary>
        private void Save(Bitmap bitmap)
        {
            try
            {
                // When snip is null, nothing is written.
                if(snip != null)
                {
                    Metadata md = new Metadata();
                    // fstLink may still be null at this point. Each of the other link fields is
                    // mapped so that a null becomes an empty string.
                    md.URL = this.fstLink;
                    if (this.imggurLink != null)
                    {
                        md.Imgur = this.imggurLink;
                    }
                    else
                    {
                        md.Imgur = "";
                    }
                    if (this.ftpLink != null)
                    {
                        md.FTP = this.ftpLink;
                    }
                    else
                    {
                        md.FTP = "";
                    }
                    if (this.flickrLink != null)
                    {
                        md.Flickr = this.flickrLink;
                    }
                    else
                    {
                        md.Flickr = "";
                    }
                    if (this.imageShackLink != null)
                    {
                        md.ImageShack = this.imageShackLink;
                    }
                    else
                    {
                        md.ImageShack = "";
                    }
                    if (this.imgBBLink != null)
                    {
                        md.ImgBB = this.imgBBLink;
                    }
                    else
                    {
                        md.ImgBB = "";
                    }
                    if (this.dropboxLink != null)
                    {
                        md.Dropbox = this.dropboxLink;
                    }
                    else
                    {
                        md.Dropbox = "";
                    }
                    if (this.s3Link != null)
                    {
                        md.S3 = this.s3Link;
                    }
                    else
                    {
                        md.S3 = "";
                    }
                    if (this.webrequestLink != null)
                    {
                        md.WebRequest = this.webrequestLink;
                    }
                    else
                    {
                        md.WebRequest = "";
                    }
                    if (this.googledriveLink != null)
                    {
                        md.GoogleDrive = this.googledriveLink;
                    }
                    else
                    {
                        md.GoogleDrive = "";
                    }
                    if (this.onedriveLink != null)
                    {
                        md.OneDrive = this.onedriveLink;
                    }
                    else
                    {
                        md.OneDrive = "";
                    }
                    // With a null license this line throws, and the catch below logs the error and
                    // shows it.
                    md.LicenseKey = license.LicenseKey;

                    // Metadata is embedded only when the format is PNG. Other formats are written
                    // without it.
                    if (saveAs == "PNG")
                    {
                        this.snip.SetMetadata(md);
                    }

                    // File.Create creates or truncates the file, and the handle is released before
                    // indexing and saving.
                    var file = System.IO.File.Create(filePath);
                    file.Dispose();
                    // The Indexer is rooted at the inbox folder and indexes filePath at this
                    // point, before the image bytes below are written.
                    var indexer = new Indexer(Program.DesktopLocation + "\\inbox");
                    var index = indexer.Index(filePath);
                    // this.extension is the setting with a leading dot added, so the match is
                    // case-sensitive: ".png" would fall to the BMP default.
                    switch (this.extension)
                    {
                        
                        case ".PNG":
                            this.snip.Save(this.filePath, ImageFormat.Png);
                            break;
                        case ".JPG":
                            this.snip.Save(this.filePath, ImageFormat.Jpeg);
                            break;
                        case ".GIF":
                            this.snip.Save(this.filePath, ImageFormat.Gif);
                            break;
                        case ".BMP":
                            this.snip.Save(this.filePath, ImageFormat.Bmp);
                            break;
                        case ".TIF":
                            this.snip.Save(this.filePath, ImageFormat.Tiff);
                            break;
                        default:
                            this.snip.Save(this.filePath, ImageFormat.Bmp);
                            break;
                    }
                    // The index is written beside the image; for example, "x.png" gets
                    // "x.png.json".
                    File.WriteAllText(filePath + ".json", index.ToJson());
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        CustomMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Uploads the GIF through Portal and, on success, shows the returned link as the main
        /// link. On failure or exception it shows the failed panel and stops the timer.
        /// </summary>
        private async void gifUploadService(string filePath)
        {
            try
            {
                // "webupload" is the only share requested for a GIF.
                List<string> shares = new List<string>();
                shares.Add("webupload");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                // The first key of the response is the success flag. An empty response yields
                // false through FirstOrDefault and counts as a failure.
                if (response.Keys.FirstOrDefault() == false)
                {
                    // After the await, the method continues off the UI thread, so it reaches the
                    // controls through Invoke.
                    Invoke(new Action(() =>
                    {
                        this.panelUploading.Visible = false;
                        this.panelSuccess.Visible = false;
                        this.panelFailed.Visible = true;
                    }));
                    this.closeTimer();
                    return;
                }
                Invoke(new Action(() =>
                {
                    // The single value is used directly as the link, unlike the image services,
                    // which parse it with FileShareResponse.
                    this.btnOpen.Tag = response.Values.First();
                    this.btnCopy.Tag = response.Values.First();
                    this.fstLink = response.Values.First();
                    this.updateTitle("Uploaded!");
                    this.btnOpen.Enabled = true;
                    this.btnCopy.Enabled = true;
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.lblThirdPartyStatus.Text = "";
                    this.lblStatus.Text = "Uploaded!";
                    this.delay = 4000;
                    // Uses the checkbox state at the moment the upload completes, as kept in sync
                    // by chkAutoCopyLink_CheckedChanged.
                    if (this.autoCopyLink == true)
                    {
                        Clipboard.SetText(this.fstLink);
                    }
                }));
                // Starts the 60-second countdown that ends in timer_Elapsed.
                this.timer.Enabled = true;
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        this.canRetry = false;
                        logger.Error(ex);
                }
                this.closeTimer();
                Invoke(new Action(() =>
                {
                    this.panelUploading.Visible = false;
                    this.panelSuccess.Visible = false;
                    this.panelFailed.Visible = true;
                }));
            }
        }

        /// <summary>
        /// Sends the saved file with both the "ocr" and "webupload" shares. Unlike the link
        /// services, a failure here switches the whole form to the failed panel and stops the
        /// timer.
        /// </summary>
        private async void ocrService(string filePath)
        {
            try
            {
                List<string> shares = new List<string>();
                shares.Add("ocr");
                shares.Add("webupload");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.panelUploading.Visible = false;
                        this.panelSuccess.Visible = false;
                        this.panelFailed.Visible = true;
                    }));
                    this.closeTimer();
                    return;
                }
                // On success, the file is rewritten on the UI thread so that it picks up links
                // stored since the first Save.
                if (snip != null)
                {
                    Invoke(new Action(() =>
                    {
                        this.Save(originalImage);
                    }));
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        this.canRetry = false;
                        logger.Error(ex);
                }
                this.closeTimer();
                Invoke(new Action(() =>
                {
                    this.panelUploading.Visible = false;
                    this.panelSuccess.Visible = false;
                    this.panelFailed.Visible = true;
                }));
            }
        }

        /// <summary>
        /// Requests a share built from service, for example "x" gives "search-x", together with
        /// "webupload". It only reports failure and does nothing with a successful response.
        /// </summary>
        private async void searchbyimageService(string filePath, string service)
        {
            try
            {
                List<string> shares = new List<string>();
                shares.Add("search-" + service);
				shares.Add("webupload");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.panelUploading.Visible = false;
                        this.panelSuccess.Visible = false;
                        this.panelFailed.Visible = true;
                    }));
                    this.closeTimer();
                    return;
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        this.canRetry = false;
                        logger.Error(ex);
                }
                this.closeTimer();
                Invoke(new Action(() =>
                {
                    this.panelUploading.Visible = false;
                    this.panelSuccess.Visible = false;
                    this.panelFailed.Visible = true;
                }));
            }
        }

        /// <summary>
        /// Formats a byte count with a binary unit suffix, from B up to EB.
        /// </summary>
        private static string BytesToString(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
            // Zero returns "0B" early, with no space, because Log(0) is negative infinity and
            // would not give a usable index.
            if (byteCount == 0)
                return "0" + suf[0];
            long bytes = Math.Abs(byteCount);
            // place is the largest power of 1024 not above the value: 1536 gives log1024 ≈ 1.06,
            // which floors to 1 (KB).
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            // Rounds to one decimal: 1536 / 1024 = 1.5, so the result becomes "1.5 KB".
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            // The sign is put back after working on the absolute value: -2048 gives "-2 KB".
            return (Math.Sign(byteCount) * num).ToString() + " " + suf[place];
        }

        /// <summary>
        /// Uploads to the "fst" share and, on success, makes its link the main link behind the Copy
        /// and Open buttons. A failure only updates lblDetailsStatus and leaves the panels as they
        /// are.
        /// </summary>
        private async void fstUploadService(string filePath)
        {
            try
            {
                List<string> shares = new List<string>();
                shares.Add("fst");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.lblDetailsStatus.Text = "FST Link upload failed.";
                    }));
                    return;
                }
                // FileShareResponse parses the returned string into ShareLink, FileSize, Code and
                // Message.
                FileShareResponse link = new FileShareResponse(response.Values.First());
                Invoke(new Action(() =>
                {
                    // The Tag of each button holds the link that its click handler uses.
                    this.btnOpen.Tag = link.ShareLink;
                    this.btnCopy.Tag = link.ShareLink;
                    this.fstLink = link.ShareLink;
                    this.updateTitle("Uploaded!");
                    this.btnOpen.Enabled = true;
                    this.btnCopy.Enabled = true;
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    // For example, a FileSize of 1536 shows "1.5 KB | [<Code>] <Message>".
                    this.lblThirdPartyStatus.Text = string.Format("{0} | [{1}] {2}", BytesToString(link.FileSize), link.Code, link.Message);
                    this.lblStatus.Text = "Uploaded!";
                    this.delay = 10000;
                }));
                // finish or the elapsed handler may have closed the timer already.
                if (this.timer != null)
                {
                    this.timer.Enabled = true;
                }
                // Marks the upload as retryable after a success.
                this.canRetry = true;
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);

                        // Only a failure whose message contains this status-0 text keeps the
                        // upload retryable; any other error clears canRetry.
                        if(ex.Message.Contains("Response status code does not indicate success: 0 ()"))
                    {
                            this.canRetry = true;
                    }
                    else
                    {
                            this.canRetry = false;
                    }
                    Invoke(new Action(() =>
                    {
                        this.lblDetailsStatus.Text = "FST Link upload failed.";
                    }));
                }
            }
        }

        /// <summary>
        /// Uploads to the "imgur" share and stores the link for the Imgur copy and open items. It
        /// updates the title and panels and raises delay to 20000.
        /// </summary>
        private async void imgurUploadService(string filePath)
        {

            try
            {
                List<string> shares = new List<string>();
                shares.Add("imgur");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.lblDetailsStatus.Text = "Imgur link upload failed!";
                    }));
                    return;
                }
                FileShareResponse link = new FileShareResponse(response.Values.First());
                Invoke(new Action(() =>
                {
                    // The Imgur copy item is added to btnCopy's dropdown only after a link has
                    // come back.
                    if(imgurUpload == true)
                    {
                        this.btnCopy.DropDownItems.Add(this.copyImgurLinkToolStripMenuItem);
                    }
                    this.imggurLink = link.ShareLink;
                    this.updateTitle("Uploaded!");
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "Imgur link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Uploads to the "flickr" share and adds its copy and open items. Unlike the other link
        /// services, it leaves delay and the status title unchanged.
        /// </summary>
        private async void flickrUploadService(string filePath)
        {
            try
            {
                List<string> shares = new List<string>();
                shares.Add("flickr");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.lblDetailsStatus.Text = "Flickr link upload failed!";
                    }));
                    return;
                }
                FileShareResponse link = new FileShareResponse(response.Values.First());
                Invoke(new Action(() =>
                {
                    if(flickrUpload == true)
                    {
                        this.btnCopy.DropDownItems.Add(this.copyFlickrLinkToolStripMenuItem);
                        this.btnOpen.DropDownItems.Add(this.openFlickrLinkToolStripMenuItem);
                    }
                    this.flickrLink = link.ShareLink;
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "Flickr link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Uploads to the "imageshack" share and adds its copy and open items once a link returns.
        /// It also raises delay to 20000.
        /// </summary>
        private async void imageShackUploadService(string filePath)
        {
            try
            {
                List<string> shares = new List<string>();
                shares.Add("imageshack");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.lblDetailsStatus.Text = "ImageShack link upload failed!";
                    }));
                    return;
                }
                FileShareResponse link = new FileShareResponse(response.Values.First());
                Invoke(new Action(() =>
                {
                    if(imageShackUpload == true)
                    {
                        this.btnCopy.DropDownItems.Add(this.copyImageShackLinkToolStripMenuItem);
                        this.btnOpen.DropDownItems.Add(this.openImageShackLinkToolStripMenuItem);
                    }
                    this.imageShackLink = link.ShareLink;
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "ImageShack link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Uploads to the "imgbb" share and adds its copy and open items once a link returns. It
        /// also raises delay to 20000.
        /// </summary>
        private async void imgBBUploadService(string filePath)
        {
            try
            {
                List<string> shares = new List<string>();
                shares.Add("imgbb");
                Dictionary<bool, string> response = await Portal.Upload(filePath, shares, license.LicenseKey);
                if (response.Keys.FirstOrDefault() == false)
                {
                    Invoke(new Action(() =>
                    {
                        this.lblDetailsStatus.Text = "ImgBB link upload failed!";
                    }));
                    return;
                }
                FileShareResponse link = new FileShareResponse(response.Values.First());
                Invoke(new Action(() =>
                {
                    if(imgBBUpload == true)
                    {
                        this.btnCopy.DropDownItems.Add(this.copyImgBBLinkToolStripMenuItem);
                        this.btnOpen.DropDownItems.Add(this.openImgBBLinkToolStripMenuItem);
                    }
                    this.imgBBLink = link.ShareLink;
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "ImgBB link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Runs synchronously inside its Task.Run, so the WhenAll in upload does wait for it.
        /// </summary>
        private void ftpUploadService(string filePath)
        {
            try
            {
                // An empty or malformed address makes the Uri constructor throw, which ends in the
                // catch with "FTP upload failed!".
                FTP ftp = new FTP(new Uri(ftpAddress), ftpUsername, ftpPassword);

                var response = ftp.UploadFileAsync(filePath, Path.GetFileName(filePath));
                // Only the exact result "completed!" counts as success. Any other string shows
                // nothing.
                if (response == "completed!")
                {
                    // Without a FinalUrl nothing is shown even on success, because no public link
                    // can be built.
                    if (ftpFinalUrl != "")
                    {
                        Invoke(new Action(() =>
                        {
                            this.btnOpen.DropDownItems.Add(this.copyFTPLinkToolStripMenuItem2);
                            this.btnCopy.DropDownItems.Add(this.copyFTPLinkToolStripMenuItem1);
                            // For example, a FinalUrl of "base" and a file named "abcd_FSTS_x.png"
                            // give "base/abcd_FSTS_x.png". A trailing slash that is already there
                            // is not doubled.
                            string finalURL = ftpFinalUrl;
                            if (!ftpFinalUrl.EndsWith("/"))
                            {
                                finalURL += "/";
                            }
                            finalURL += Path.GetFileName(filePath);
                            this.ftpLink = finalURL;
                            this.updateTitle("Uploaded!");
                            this.panelUploading.Visible = false;
                            this.panelFailed.Visible = false;
                            this.panelSuccess.Visible = true;
                            this.delay = 20000;
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "FTP upload failed!";
                        }));
                        // Unlike the other link services, an FTP failure also stops the timer.
                        this.closeTimer();
                }
            }
        }

        /// <summary>
        /// Uploads through CloudUploader with the "DropBox" provider name and stores the returned
        /// string as the Dropbox link.
        /// </summary>
        private async void dropboxUploadService(string filePath)
        {
            try
            {
                CloudUploader dropbox = new CloudUploader("DropBox", filePath);
                string Result = await dropbox.Uploader();
                Invoke(new Action(() =>
                {
                    // Its Copy and Open items are added only after the upload succeeds.
                    this.btnCopy.DropDownItems.Add(this.copyDropboxLinkToolStripMenuItem1);
                    this.btnOpen.DropDownItems.Add(this.copyDropboxLinkToolStripMenuItem2);
                    this.dropboxLink = Result;
                    this.updateTitle("Uploaded!");
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "Dropbox link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Same flow as the Dropbox service, using the "GoogleDrive" provider name.
        /// </summary>
        private async void googledriveUploadService(string filePath)
        {
            try
            {
                CloudUploader googledrive = new CloudUploader("GoogleDrive", filePath);
                string Result = await googledrive.Uploader();
                Invoke(new Action(() =>
                {
                    this.btnCopy.DropDownItems.Add(this.copyGoogleDriveLinkToolStripMenuItem1);
                    this.btnOpen.DropDownItems.Add(this.copyGoogleDriveLinkToolStripMenuItem2);
                    this.googledriveLink = Result;
                    this.updateTitle("Uploaded!");
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "GoogleDrive link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Same flow as the Dropbox service, using the "AmazonS3" provider name.
        /// </summary>
        private async void s3UploadService(string filePath)
        {
            try
            {
                CloudUploader s3 = new CloudUploader("AmazonS3", filePath);
                string Result = await s3.Uploader();
                Invoke(new Action(() =>
                {
                    this.btnCopy.DropDownItems.Add(this.copyS3LinkToolStripMenuItem1);
                    this.btnOpen.DropDownItems.Add(this.copyS3LinkToolStripMenuItem2);
                    this.s3Link = Result;
                    this.updateTitle("Uploaded!");
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "S3 link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Synchronous upload through WebUploader, so the WhenAll in upload waits for it. The
        /// returned string is stored as the WebRequest link.
        /// </summary>
        private void webrequestUploadService(string filePath)
        {
            try
            {
                WebUploader web = new WebUploader("WebRequest", filePath);
                string Result = web.Upload();
                Invoke(new Action(() =>
                {
                    this.btnOpen.DropDownItems.Add(this.copyWebRequestLinkToolStripMenuItem2);
                    this.btnCopy.DropDownItems.Add(this.copyWebRequestLinkToolStripMenuItem1);
                    this.webrequestLink = Result;
                    this.updateTitle("Uploaded!");
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = true;
                    this.delay = 20000;
                }));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        Invoke(new Action(() =>
                        {
                            this.lblDetailsStatus.Text = "WebRequest link upload failed!";
                        }));
                }
            }
        }

        /// <summary>
        /// Called on the UI thread once the upload tasks have completed. It marks the form as
        /// complete, then either schedules the close or keeps the form open, and enables btnSave.
        /// </summary>
        private void finish(string title, string message)
        {
            this.startComplete = true;
            if (uploadAuto == true)
            {
                // Not awaited: finish returns at once, and the form closes after delay.
                DelayAction();
            }
            else
            {
                // In manual mode the form stays open, the timer is stopped, and the completion
                // event is raised with the share name.
                closeTimer();
                EventManager.OnUploadComplete(share);
            }
            // finish already runs on the UI thread because upload Invokes it, so this Invoke runs
            // synchronously.
            Invoke(new Action(() =>
            {
                btnSave.Enabled = true;
            }));
            // Flushes NLog's buffered entries to their targets.
            NLog.LogManager.Flush();
        }

        /// <summary>
        /// delay is read when Task.Delay is called, so the value at finish time is what counts:
        /// 1000 ms if no service has raised it yet, otherwise 10000 or 20000 depending on which
        /// service wrote last.
        /// </summary>
        private async Task DelayAction()
        {
            await Task.Delay(delay);

            Invoke(new Action(() =>
            {
                this.Close();
            }));
        }

       

        /// <summary>
        /// Writes lblStatus only when a specific share was chosen. With "Any", the label keeps
        /// "Uploading..." unless a service sets lblStatus directly, as the FST and GIF paths do.
        /// </summary>
        private void updateTitle(string title)
        {
            if(share.ToLower() != "any")
            {

                this.lblStatus.Text = title;

            }
        }

        /// <summary>
        /// Each per-service copy item copies its own link field when it is not null, and leaves the
        /// form open.
        /// </summary>
        private void copyFTPLinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (ftpLink != null)
            {
                Clipboard.SetText(ftpLink);
            }
        }

        private void copyDropboxLinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (dropboxLink != null)
            {
                Clipboard.SetText(dropboxLink);
            }
        }

        private void copyGoogleDriveLinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (googledriveLink != null)
            {
                Clipboard.SetText(googledriveLink);
            }
        }

        private void copyOneDriveLinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (onedriveLink != null)
            {
                Clipboard.SetText(onedriveLink);
            }
        }

        private void copyS3LinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (s3Link != null)
            {
                Clipboard.SetText(s3Link);
            }
        }

        private void copyWebRequestLinkToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (webrequestLink != null)
            {
                Clipboard.SetText(webrequestLink);
            }
        }

        /// <summary>
        /// Unlike the other per-service copy items, this one closes the form after copying.
        /// </summary>
        private void copyFreeSnippingToolLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (fstLink != null)
            {
                Clipboard.SetText(fstLink);
                this.Close();
            }
        }

        /// <summary>
        /// Character 27 is Escape, which closes the form.
        /// </summary>
        private void frmUpload_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar == 27)
            {
                this.Close();
            }
        }
       
        

        /// <summary>
        /// Opens frmConvertImage modally on a new Bitmap copy, preferring originalImage over snip,
        /// so neither field is handed to the dialog. The Imgur link is passed along as well.
        /// </summary>
        private void btnSaveImage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Bitmap snip = null;
            if(originalImage != null)
            {
                snip = new Bitmap(originalImage);
            }
            else if(this.snip != null)
            {
                snip = new Bitmap(this.snip);
            }
            if(snip != null)
            {
                frmConvertImage convertImage = new frmConvertImage(snip, imggurLink);
                convertImage.ShowDialog();
            }
        }

        /// <summary>
        /// Stops the timer and drops it. The null check makes repeated calls harmless.
        /// </summary>
        private void closeTimer()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer = null;
            }
        }

        /// <summary>
        /// Runs on a pool thread once the timer's 60 s have passed, so panel changes go through
        /// Invoke. Closing the timer first means it does not fire again.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.closeTimer();
            // When finish has not run yet, all three panels are hidden, leaving only the controls
            // outside them.
            if(!startComplete)
            {
                Invoke(new Action(() =>
                {
                    this.panelUploading.Visible = false;
                    this.panelFailed.Visible = false;
                    this.panelSuccess.Visible = false;
                }));
            }
        }

        private void frmUpload_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.uploadThread != null)
            {
                this.uploadThread.Abort ();
            }
        }

        /// <summary>
        /// Copies the link in btnCopy's Tag and closes the form. The Tag is set only by the FST and
        /// GIF success paths, and anything without "http" is ignored.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if (btnCopy.Tag != null && btnCopy.Tag.ToString().ToLower().Contains("http"))
                {
                    Clipboard.SetText(this.btnCopy.Tag.ToString());
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        CustomMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the link in btnOpen's Tag through the shell and closes the form. As with Copy, the
        /// Tag has to contain "http".
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (btnOpen.Tag != null && btnOpen.Tag.ToString().ToLower().Contains("http"))
                {
                    System.Diagnostics.Process.Start(btnOpen.Tag.ToString());
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                        CustomMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Keeps autoCopyLink in step with the checkbox. gifUploadService reads it when the upload
        /// succeeds.
        /// </summary>
        private void chkAutoCopyLink_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                CheckBox chk = (CheckBox)sender;
                this.autoCopyLink = chk.Checked;
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {

        }

        private void txtDescription_Click(object sender, EventArgs e)
        {

        }

        private void txtTitle_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds an ImageRecord from filePath, the title and description boxes, the current UTC
        /// time and the dialog's FileName, creates an SQLDatabase, and then reports the details as
        /// saved.
        /// </summary>
        private async void btnSave_Click(object sender, EventArgs e)
        {
            _ = new ImageRecord
            {
                ID = 0,
                FileLocation = this.filePath,
                Title = this.txtTitle.Text,
                Description = this.txtDescription.Text,
                AdditionDate = DateTime.UtcNow,
                ImageType = this.sfd.FileName
            };
            // The DatabasePath value is joined directly to "ss.db" with no separator added, so the
            // stored path needs its own trailing separator.
            SQLDatabase sQLDatabase = new SQLDatabase(Program.MyIni.ReadString("Main", "DatabasePath", Environment.CurrentDirectory) + "ss.db", false);
           
            this.lblDetailsStatus.Text = "Details saved!";
        }

        private void copyImgurLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imggurLink != null)
            {
                Clipboard.SetText(imggurLink);
                this.Close();
            }
        }

        private void splitButton1_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem6_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem7_Click(object sender, EventArgs e)
        {

        }

        private void splitButton2_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem8_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Picks the first link containing "http" in the order FTP, Dropbox, Google Drive, S3,
        /// WebRequest, and falls back to the FST link. Unlike btnCopyLinks_LinkClicked, it ignores
        /// the upload flags. It turns the link into a pointer and sends it as a text message
        /// through CommInterServer.
        /// </summary>
        private void Create_Handle()
        {
            try
            {
                var link = IntPtr.Zero;
                if (this.ftpLink.ToLower().Contains("http"))
                {
                    link = CommonFunctions.ValueToPointer(this.ftpLink);
                }
                else if (this.dropboxLink.ToLower().Contains("http"))
                {
                    link = CommonFunctions.ValueToPointer(this.dropboxLink);
                }
                else if (this.googledriveLink.ToLower().Contains("http"))
                {
                    link = CommonFunctions.ValueToPointer(this.googledriveLink);
                }
                else if (this.s3Link.ToLower().Contains("http"))
                {
                    link = CommonFunctions.ValueToPointer(this.s3Link);
                }
                else if (this.webrequestLink.ToLower().Contains("http"))
                {
                    link = CommonFunctions.ValueToPointer(this.webrequestLink);
                }
                else
                {
                    link = CommonFunctions.ValueToPointer(this.fstLink);
                }
                Activatar.Msg.MessageArguments msgArgs = new Activatar.Msg.MessageArguments()
                {
                    Type = Activatar.Msg.MessageType.TextMessage,
                    PointerToValue = link,
                    Status = Activatar.Msg.MessageStatus.Normal,
                    SecType = Activatar.Msg.MessageSecType.NONSECURE
                };
                // The message is sent, then sent a second time with the same pointer.
                new Activatar.CommInterServer().Send(new Activatar.CommInterMessage(200200, 2010, msgArgs));
                msgArgs.PointerToValue = link;
                new Activatar.CommInterServer().Send(new Activatar.CommInterMessage(200200, 2010, msgArgs));
            }
            catch (Exception ex)
            {
                if(FSTGlobals.appIsShuttingDown == false)
                {
                        logger.Error(ex);
                }
            }
        }

        /// <summary>
        /// StartsWith requires the link to begin with "http", which is stricter than the Contains
        /// checks used by the Copy buttons.
        /// </summary>
        private void OpenFlickrLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (flickrLink != null && flickrLink.ToLower().StartsWith("http"))
            {
                System.Diagnostics.Process.Start(flickrLink);
            }
        }

        private void CopyFlickrLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (flickrLink != null)
            {
                Clipboard.SetText(flickrLink);
            }
        }

        private void CopyImageShackLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imageShackLink != null)
            {
                Clipboard.SetText(imageShackLink);
            }
        }

        private void OpenImageShackLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imageShackLink != null && imageShackLink.ToLower().StartsWith("http"))
            {
                System.Diagnostics.Process.Start(imageShackLink);
            }
        }

        private void CopyImgBBLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imgBBLink != null)
            {
                Clipboard.SetText(imgBBLink);
            }
        }

        private void OpenImgBBLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imgBBLink != null && imgBBLink.ToLower().StartsWith("http"))
            {
                System.Diagnostics.Process.Start(imgBBLink);
            }
        }

        /// <summary>
        /// The Open items of btnOpen's menu open the link of their own service.
        /// </summary>
        private void OpenLinkToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Matches the sender by reference. Any item not listed, including the FST item, falls
            // back to fstLink.
            string link = sender == copyFTPLinkToolStripMenuItem2 ? ftpLink
                : sender == copyDropboxLinkToolStripMenuItem2 ? dropboxLink
                : sender == copyGoogleDriveLinkToolStripMenuItem2 ? googledriveLink
                : sender == copyOneDriveLinkToolStripMenuItem2 ? onedriveLink
                : sender == copyS3LinkToolStripMenuItem2 ? s3Link
                : sender == copyWebRequestLinkToolStripMenuItem2 ? webrequestLink
                : sender == copyImgurLinkToolStripMenuItem2 ? imggurLink
                : fstLink;
            // Links that are null or do not start with "http" are ignored, so nothing opens before
            // the service has answered.
            if (link != null && link.ToLower().StartsWith("http"))
            {
                System.Diagnostics.Process.Start(link);
            }
        }


        /// <summary>
        /// Disposes the designer components container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        /// <summary>
        /// Split menu for btnCopy.
        /// </summary>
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
        /// <summary>
        /// The uploading, success and failed panels all sit at the form's origin, and the code
        /// switches between them by toggling Visible.
        /// </summary>
        private Panel panelUploading;
        private Panel panelSuccess;
        private TextBox txtImgHostrLink;
        private Panel panelFailed;
        private Label lblStatus;
        private Label lblThirdPartyStatus;
        private CheckBox chkAutoCopyLink;
        private CheckBox chkSnipInformation;
        private Panel panelInformation;
        private TextBox txtTitle;
        private RichTextBox txtDescription;
        private Button btnSave;
        private Label lblDetailsStatus;
        /// <summary>
        /// Not placed in any menu by the designer; imgurUploadService adds it to btnCopy once a
        /// link exists.
        /// </summary>
        private ToolStripMenuItem copyImgurLinkToolStripMenuItem;
        private wyDay.Controls.SplitButton btnOpen;
        private wyDay.Controls.SplitButton btnCopy;
        /// <summary>
        /// Split menu for btnOpen. Despite their names, the items ending in 2 open links, and all
        /// of them route to OpenLinkToolStripMenuItem2_Click.
        /// </summary>
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem copyFTPLinkToolStripMenuItem2;
        private ToolStripMenuItem copyDropboxLinkToolStripMenuItem2;
        private ToolStripMenuItem copyGoogleDriveLinkToolStripMenuItem2;
        private ToolStripMenuItem copyOneDriveLinkToolStripMenuItem2;
        private ToolStripMenuItem copyS3LinkToolStripMenuItem2;
        private ToolStripMenuItem copyWebRequestLinkToolStripMenuItem2;
        private ToolStripMenuItem copyFreeSnippingToolLinkToolStripMenuItem2;
        private ToolStripMenuItem copyImgurLinkToolStripMenuItem2;
        private ToolStripMenuItem copyFlickrLinkToolStripMenuItem;
        /// <summary>
        /// Like the open items for ImageShack and ImgBB, it starts outside any menu, and its
        /// service adds it to btnOpen.
        /// </summary>
        private ToolStripMenuItem openFlickrLinkToolStripMenuItem;
        private ToolStripMenuItem copyImageShackLinkToolStripMenuItem;
        private ToolStripMenuItem openImageShackLinkToolStripMenuItem;
        private ToolStripMenuItem copyImgBBLinkToolStripMenuItem;
        private ToolStripMenuItem openImgBBLinkToolStripMenuItem;

        /// <summary>
        /// Builds the controls and wires their events. Several labels and link labels are locals,
        /// reachable only through their panels. The AutoScaleMode.Font set at the end overrides the
        /// None set in the constructor, because this method runs after it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblFreeSnippingSaysImageHasBeenSaved;
            System.Windows.Forms.Label btnRetry;
            System.Windows.Forms.LinkLabel linkLabel2;
            System.Windows.Forms.LinkLabel btnSaveImage;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpload));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyFTPLinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyDropboxLinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyFreeSnippingToolLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyWebRequestLinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyS3LinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyOneDriveLinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyGoogleDriveLinkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button1 = new System.Windows.Forms.Button();
            this.panelUploading = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.panelSuccess = new System.Windows.Forms.Panel();
            this.btnOpen = new wyDay.Controls.SplitButton();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyFTPLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyDropboxLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyGoogleDriveLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyOneDriveLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyS3LinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyWebRequestLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyFreeSnippingToolLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImgurLinkToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyFlickrLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFlickrLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImageShackLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openImageShackLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImgBBLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openImgBBLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImgurLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCopy = new wyDay.Controls.SplitButton();
            this.lblThirdPartyStatus = new System.Windows.Forms.Label();
            this.chkAutoCopyLink = new System.Windows.Forms.CheckBox();
            this.panelFailed = new System.Windows.Forms.Panel();
            this.chkSnipInformation = new System.Windows.Forms.CheckBox();
            this.panelInformation = new System.Windows.Forms.Panel();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.txtDescription = new System.Windows.Forms.RichTextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblDetailsStatus = new System.Windows.Forms.Label();
            lblFreeSnippingSaysImageHasBeenSaved = new System.Windows.Forms.Label();
            btnRetry = new System.Windows.Forms.Label();
            linkLabel2 = new System.Windows.Forms.LinkLabel();
            btnSaveImage = new System.Windows.Forms.LinkLabel();
            this.contextMenuStrip1.SuspendLayout();
            this.panelUploading.SuspendLayout();
            this.panelSuccess.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.panelInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFreeSnippingSaysImageHasBeenSaved
            // 
            lblFreeSnippingSaysImageHasBeenSaved.AllowDrop = true;
            lblFreeSnippingSaysImageHasBeenSaved.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            lblFreeSnippingSaysImageHasBeenSaved.ForeColor = System.Drawing.Color.WhiteSmoke;
            lblFreeSnippingSaysImageHasBeenSaved.Location = new System.Drawing.Point(62, 107);
            lblFreeSnippingSaysImageHasBeenSaved.Name = "lblFreeSnippingSaysImageHasBeenSaved";
            lblFreeSnippingSaysImageHasBeenSaved.Size = new System.Drawing.Size(198, 89);
            lblFreeSnippingSaysImageHasBeenSaved.TabIndex = 0;
            lblFreeSnippingSaysImageHasBeenSaved.Text = "Free Snipping Tool prompt: Image upload failed!";
            lblFreeSnippingSaysImageHasBeenSaved.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnRetry
            // 
            btnRetry.AllowDrop = true;
            btnRetry.Cursor = System.Windows.Forms.Cursors.Hand;
            btnRetry.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            btnRetry.ForeColor = System.Drawing.Color.SpringGreen;
            btnRetry.Location = new System.Drawing.Point(25, 39);
            btnRetry.Name = "btnRetry";
            btnRetry.Size = new System.Drawing.Size(434, 24);
            btnRetry.TabIndex = 1;
            btnRetry.Text = "Click here to retry upload";
            btnRetry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // linkLabel2
            // 
            linkLabel2.ActiveLinkColor = System.Drawing.Color.SpringGreen;
            linkLabel2.AllowDrop = true;
            linkLabel2.AutoSize = true;
            linkLabel2.BackColor = System.Drawing.Color.Transparent;
            linkLabel2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkLabel2.LinkColor = System.Drawing.Color.SpringGreen;
            linkLabel2.Location = new System.Drawing.Point(372, 45);
            linkLabel2.Name = "linkLabel2";
            linkLabel2.Size = new System.Drawing.Size(38, 23);
            linkLabel2.TabIndex = 3;
            linkLabel2.TabStop = true;
            linkLabel2.Text = "Copy";
            linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnCopyLinks_LinkClicked);
            // 
            // btnSaveImage
            // 
            btnSaveImage.ActiveLinkColor = System.Drawing.Color.SpringGreen;
            btnSaveImage.AllowDrop = true;
            btnSaveImage.AutoSize = true;
            btnSaveImage.BackColor = System.Drawing.Color.Transparent;
            btnSaveImage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            btnSaveImage.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            btnSaveImage.LinkColor = System.Drawing.Color.SpringGreen;
            btnSaveImage.Location = new System.Drawing.Point(136, 45);
            btnSaveImage.Name = "btnSaveImage";
            btnSaveImage.Size = new System.Drawing.Size(39, 23);
            btnSaveImage.TabIndex = 2;
            btnSaveImage.TabStop = true;
            btnSaveImage.Text = "Save";
            btnSaveImage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnSaveImage_LinkClicked);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyFTPLinkToolStripMenuItem1,
            this.copyDropboxLinkToolStripMenuItem1,
            this.copyFreeSnippingToolLinkToolStripMenuItem,
            this.copyWebRequestLinkToolStripMenuItem1,
            this.copyS3LinkToolStripMenuItem1,
            this.copyOneDriveLinkToolStripMenuItem1,
            this.copyGoogleDriveLinkToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(256, 158);
            // 
            // copyFTPLinkToolStripMenuItem1
            // 
            this.copyFTPLinkToolStripMenuItem1.Name = "copyFTPLinkToolStripMenuItem1";
            this.copyFTPLinkToolStripMenuItem1.Size = new System.Drawing.Size(255, 22);
            this.copyFTPLinkToolStripMenuItem1.Text = "Copy FTP Link";
            this.copyFTPLinkToolStripMenuItem1.Click += new System.EventHandler(this.copyFTPLinkToolStripMenuItem1_Click);
            // 
            // copyDropboxLinkToolStripMenuItem1
            // 
            this.copyDropboxLinkToolStripMenuItem1.Name = "copyDropboxLinkToolStripMenuItem1";
            this.copyDropboxLinkToolStripMenuItem1.Size = new System.Drawing.Size(255, 22);
            this.copyDropboxLinkToolStripMenuItem1.Text = "Copy Dropbox Link";
            this.copyDropboxLinkToolStripMenuItem1.Click += new System.EventHandler(this.copyDropboxLinkToolStripMenuItem1_Click);
            // 
            // copyFreeSnippingToolLinkToolStripMenuItem
            // 
            this.copyFreeSnippingToolLinkToolStripMenuItem.Name = "copyFreeSnippingToolLinkToolStripMenuItem";
            this.copyFreeSnippingToolLinkToolStripMenuItem.Size = new System.Drawing.Size(255, 22);
            this.copyFreeSnippingToolLinkToolStripMenuItem.Text = "Copy Free Snipping Tool Link";
            this.copyFreeSnippingToolLinkToolStripMenuItem.Click += new System.EventHandler(this.copyFreeSnippingToolLinkToolStripMenuItem_Click);
            // 
            // copyWebRequestLinkToolStripMenuItem1
            // 
            this.copyWebRequestLinkToolStripMenuItem1.Name = "copyWebRequestLinkToolStripMenuItem1";
            this.copyWebRequestLinkToolStripMenuItem1.Size = new System.Drawing.Size(255, 22);
            this.copyWebRequestLinkToolStripMenuItem1.Text = "Copy Web Request Link";
            this.copyWebRequestLinkToolStripMenuItem1.Click += new System.EventHandler(this.copyWebRequestLinkToolStripMenuItem1_Click);
            // 
            // copyS3LinkToolStripMenuItem1
            // 
            this.copyS3LinkToolStripMenuItem1.Name = "copyS3LinkToolStripMenuItem1";
            this.copyS3LinkToolStripMenuItem1.Size = new System.Drawing.Size(255, 22);
            this.copyS3LinkToolStripMenuItem1.Text = "Copy Amazon S3 Link";
            this.copyS3LinkToolStripMenuItem1.Click += new System.EventHandler(this.copyS3LinkToolStripMenuItem1_Click);
            // 
            // copyOneDriveLinkToolStripMenuItem1
            // 
            this.copyOneDriveLinkToolStripMenuItem1.Name = "copyOneDriveLinkToolStripMenuItem1";
            this.copyOneDriveLinkToolStripMenuItem1.Size = new System.Drawing.Size(255, 22);
            this.copyOneDriveLinkToolStripMenuItem1.Text = "Copy OneDrive Link";
            this.copyOneDriveLinkToolStripMenuItem1.Click += new System.EventHandler(this.copyOneDriveLinkToolStripMenuItem1_Click);
            // 
            // copyGoogleDriveLinkToolStripMenuItem1
            // 
            this.copyGoogleDriveLinkToolStripMenuItem1.Name = "copyGoogleDriveLinkToolStripMenuItem1";
            this.copyGoogleDriveLinkToolStripMenuItem1.Size = new System.Drawing.Size(255, 22);
            this.copyGoogleDriveLinkToolStripMenuItem1.Text = "Copy Google Drive Link";
            this.copyGoogleDriveLinkToolStripMenuItem1.Click += new System.EventHandler(this.copyGoogleDriveLinkToolStripMenuItem1_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.MarqueeAnimationSpeed = 50;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(516, 39);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            this.toolTip1.SetToolTip(this.progressBar1, "Uploading to FST Server...");
            // 
            // button1
            // 
            this.button1.AllowDrop = true;
            this.button1.BackColor = System.Drawing.Color.Gray;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button1.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.button1.Location = new System.Drawing.Point(5, 125);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(227, 40);
            this.button1.TabIndex = 6;
            this.button1.Text = "CLOSE";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panelUploading
            // 
            this.panelUploading.AllowDrop = true;
            this.panelUploading.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.panelUploading.Controls.Add(this.lblStatus);
            this.panelUploading.Controls.Add(this.progressBar1);
            this.panelUploading.Location = new System.Drawing.Point(0, 0);
            this.panelUploading.Name = "panelUploading";
            this.panelUploading.Size = new System.Drawing.Size(516, 39);
            this.panelUploading.TabIndex = 7;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblStatus.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblStatus.Location = new System.Drawing.Point(5, 5);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(500, 28);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStatus.Click += new System.EventHandler(this.lblStatus_Click);
            // 
            // panelSuccess
            // 
            this.panelSuccess.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.panelSuccess.Controls.Add(this.btnOpen);
            this.panelSuccess.Controls.Add(this.btnCopy);
            this.panelSuccess.Controls.Add(btnSaveImage);
            this.panelSuccess.Controls.Add(linkLabel2);
            this.panelSuccess.Location = new System.Drawing.Point(0, 0);
            this.panelSuccess.Name = "panelSuccess";
            this.panelSuccess.Size = new System.Drawing.Size(516, 70);
            this.panelSuccess.TabIndex = 8;
            this.panelSuccess.Visible = false;
            // 
            // btnOpen
            // 
            this.btnOpen.ContextMenuStrip = this.contextMenuStrip2;
            this.btnOpen.Enabled = false;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnOpen.ForeColor = System.Drawing.Color.SpringGreen;
            this.btnOpen.Location = new System.Drawing.Point(216, 12);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(150, 31);
            this.btnOpen.SplitMenuStrip = this.contextMenuStrip2;
            this.btnOpen.TabIndex = 5;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyFTPLinkToolStripMenuItem2,
            this.copyDropboxLinkToolStripMenuItem2,
            this.copyGoogleDriveLinkToolStripMenuItem2,
            this.copyOneDriveLinkToolStripMenuItem2,
            this.copyS3LinkToolStripMenuItem2,
            this.copyWebRequestLinkToolStripMenuItem2,
            this.copyFreeSnippingToolLinkToolStripMenuItem2,
            this.copyImgurLinkToolStripMenuItem2,
            this.copyFlickrLinkToolStripMenuItem,
            this.copyImageShackLinkToolStripMenuItem,
            this.copyImgBBLinkToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(249, 246);
            // 
            // copyFTPLinkToolStripMenuItem2
            // 
            this.copyFTPLinkToolStripMenuItem2.Name = "copyFTPLinkToolStripMenuItem2";
            this.copyFTPLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyFTPLinkToolStripMenuItem2.Text = "Open FTP Link";
            this.copyFTPLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyDropboxLinkToolStripMenuItem2
            // 
            this.copyDropboxLinkToolStripMenuItem2.Name = "copyDropboxLinkToolStripMenuItem2";
            this.copyDropboxLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyDropboxLinkToolStripMenuItem2.Text = "Open Dropbox Link";
            this.copyDropboxLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyGoogleDriveLinkToolStripMenuItem2
            // 
            this.copyGoogleDriveLinkToolStripMenuItem2.Name = "copyGoogleDriveLinkToolStripMenuItem2";
            this.copyGoogleDriveLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyGoogleDriveLinkToolStripMenuItem2.Text = "Open Google Drive Link";
            this.copyGoogleDriveLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyOneDriveLinkToolStripMenuItem2
            // 
            this.copyOneDriveLinkToolStripMenuItem2.Name = "copyOneDriveLinkToolStripMenuItem2";
            this.copyOneDriveLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyOneDriveLinkToolStripMenuItem2.Text = "Open OneDrive Link";
            this.copyOneDriveLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyS3LinkToolStripMenuItem2
            // 
            this.copyS3LinkToolStripMenuItem2.Name = "copyS3LinkToolStripMenuItem2";
            this.copyS3LinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyS3LinkToolStripMenuItem2.Text = "Open Amazon S3 Link";
            this.copyS3LinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyWebRequestLinkToolStripMenuItem2
            // 
            this.copyWebRequestLinkToolStripMenuItem2.Name = "copyWebRequestLinkToolStripMenuItem2";
            this.copyWebRequestLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyWebRequestLinkToolStripMenuItem2.Text = "Open Web Request Link";
            this.copyWebRequestLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyFreeSnippingToolLinkToolStripMenuItem2
            // 
            this.copyFreeSnippingToolLinkToolStripMenuItem2.Name = "copyFreeSnippingToolLinkToolStripMenuItem2";
            this.copyFreeSnippingToolLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyFreeSnippingToolLinkToolStripMenuItem2.Text = "Open FST Share Link";
            this.copyFreeSnippingToolLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyImgurLinkToolStripMenuItem2
            // 
            this.copyImgurLinkToolStripMenuItem2.Name = "copyImgurLinkToolStripMenuItem2";
            this.copyImgurLinkToolStripMenuItem2.Size = new System.Drawing.Size(248, 22);
            this.copyImgurLinkToolStripMenuItem2.Text = "Open Imgur Link";
            this.copyImgurLinkToolStripMenuItem2.Click += new System.EventHandler(this.OpenLinkToolStripMenuItem2_Click);
            // 
            // copyFlickrLinkToolStripMenuItem
            // 
            this.copyFlickrLinkToolStripMenuItem.Name = "copyFlickrLinkToolStripMenuItem";
            this.copyFlickrLinkToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.copyFlickrLinkToolStripMenuItem.Text = "Copy Flickr Link";
            this.copyFlickrLinkToolStripMenuItem.Click += new System.EventHandler(this.CopyFlickrLinkToolStripMenuItem_Click);
            // 
            // openFlickrLinkToolStripMenuItem
            // 
            this.openFlickrLinkToolStripMenuItem.Name = "openFlickrLinkToolStripMenuItem";
            this.openFlickrLinkToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.openFlickrLinkToolStripMenuItem.Text = "Open Flickr Link";
            this.openFlickrLinkToolStripMenuItem.Click += new System.EventHandler(this.OpenFlickrLinkToolStripMenuItem_Click);
            // 
            // copyImageShackLinkToolStripMenuItem
            // 
            this.copyImageShackLinkToolStripMenuItem.Name = "copyImageShackLinkToolStripMenuItem";
            this.copyImageShackLinkToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.copyImageShackLinkToolStripMenuItem.Text = "Copy ImageShack Link";
            this.copyImageShackLinkToolStripMenuItem.Click += new System.EventHandler(this.CopyImageShackLinkToolStripMenuItem_Click);
            // 
            // openImageShackLinkToolStripMenuItem
            // 
            this.openImageShackLinkToolStripMenuItem.Name = "openImageShackLinkToolStripMenuItem";
            this.openImageShackLinkToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.openImageShackLinkToolStripMenuItem.Text = "Open ImageShack Link";
            this.openImageShackLinkToolStripMenuItem.Click += new System.EventHandler(this.OpenImageShackLinkToolStripMenuItem_Click);
            // 
            // copyImgBBLinkToolStripMenuItem
            // 
            this.copyImgBBLinkToolStripMenuItem.Name = "copyImgBBLinkToolStripMenuItem";
            this.copyImgBBLinkToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.copyImgBBLinkToolStripMenuItem.Text = "Copy ImgBB Link";
            this.copyImgBBLinkToolStripMenuItem.Click += new System.EventHandler(this.CopyImgBBLinkToolStripMenuItem_Click);
            // 
            // openImgBBLinkToolStripMenuItem
            // 
            this.openImgBBLinkToolStripMenuItem.Name = "openImgBBLinkToolStripMenuItem";
            this.openImgBBLinkToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.openImgBBLinkToolStripMenuItem.Text = "Open ImgBB Link";
            this.openImgBBLinkToolStripMenuItem.Click += new System.EventHandler(this.OpenImgBBLinkToolStripMenuItem_Click);
            // 
            // copyImgurLinkToolStripMenuItem
            // 
            this.copyImgurLinkToolStripMenuItem.Name = "copyImgurLinkToolStripMenuItem";
            this.copyImgurLinkToolStripMenuItem.Text = "Copy Imgur Link";
            this.copyImgurLinkToolStripMenuItem.Click += new System.EventHandler(this.copyImgurLinkToolStripMenuItem_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.AllowDrop = true;
            this.btnCopy.ContextMenuStrip = this.contextMenuStrip1;
            this.btnCopy.Enabled = false;
            this.btnCopy.FlatAppearance.BorderSize = 0;
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnCopy.ForeColor = System.Drawing.Color.SpringGreen;
            this.btnCopy.Location = new System.Drawing.Point(25, 12);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCopy.Size = new System.Drawing.Size(150, 31);
            this.btnCopy.SplitMenuStrip = this.contextMenuStrip1;
            this.btnCopy.SplitterWidth = 5;
            this.btnCopy.TabIndex = 4;
            this.btnCopy.Text = "Copy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // lblThirdPartyStatus
            // 
            this.lblThirdPartyStatus.AllowDrop = true;
            this.lblThirdPartyStatus.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblThirdPartyStatus.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblThirdPartyStatus.Location = new System.Drawing.Point(0, 76);
            this.lblThirdPartyStatus.Name = "lblThirdPartyStatus";
            this.lblThirdPartyStatus.Size = new System.Drawing.Size(514, 23);
            this.lblThirdPartyStatus.TabIndex = 9;
            this.lblThirdPartyStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkAutoCopyLink
            // 
            this.chkAutoCopyLink.AutoSize = true;
            this.chkAutoCopyLink.Checked = true;
            this.chkAutoCopyLink.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoCopyLink.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.chkAutoCopyLink.ForeColor = System.Drawing.Color.SpringGreen;
            this.chkAutoCopyLink.Location = new System.Drawing.Point(5, 101);
            this.chkAutoCopyLink.Name = "chkAutoCopyLink";
            this.chkAutoCopyLink.Size = new System.Drawing.Size(257, 21);
            this.chkAutoCopyLink.TabIndex = 13;
            this.chkAutoCopyLink.Text = "Automatically copy link to clipboard";
            this.chkAutoCopyLink.UseVisualStyleBackColor = true;
            this.chkAutoCopyLink.CheckedChanged += new System.EventHandler(this.chkAutoCopyLink_CheckedChanged);
            // 
            // panelFailed
            // 
            this.panelFailed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelFailed.BackgroundImage")));
            this.panelFailed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelFailed.Controls.Add(btnRetry);
            this.panelFailed.Controls.Add(lblFreeSnippingSaysImageHasBeenSaved);
            this.panelFailed.Location = new System.Drawing.Point(0, 0);
            this.panelFailed.Name = "panelFailed";
            this.panelFailed.Size = new System.Drawing.Size(516, 200);
            this.panelFailed.TabIndex = 23;
            this.panelFailed.Visible = false;
            // 
            // chkSnipInformation
            // 
            this.chkSnipInformation.Name = "chkSnipInformation";
            this.chkSnipInformation.Visible = false;
            // 
            // panelInformation
            // 
            this.panelInformation.Controls.Add(this.txtTitle);
            this.panelInformation.Controls.Add(this.txtDescription);
            this.panelInformation.Controls.Add(this.btnSave);
            this.panelInformation.Controls.Add(this.lblDetailsStatus);
            this.panelInformation.Name = "panelInformation";
            this.panelInformation.Visible = false;
            // 
            // txtTitle
            // 
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Click += new System.EventHandler(this.txtTitle_Click);
            // 
            // txtDescription
            // 
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Click += new System.EventHandler(this.txtDescription_Click);
            // 
            // btnSave
            // 
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblDetailsStatus
            // 
            this.lblDetailsStatus.Name = "lblDetailsStatus";
            // 
            // frmUpload
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(31, 30, 30);
            this.ClientSize = new System.Drawing.Size(516, 200);
            this.ControlBox = false;
            this.Controls.Add(this.chkAutoCopyLink);
            this.Controls.Add(this.lblThirdPartyStatus);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.panelUploading);
            this.Controls.Add(this.panelFailed);
            this.Controls.Add(this.panelSuccess);
            this.Controls.Add(this.chkSnipInformation);
            this.Controls.Add(this.panelInformation);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmUpload";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Free Snipping Tool";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUpload_FormClosing);
            this.Load += new System.EventHandler(this.frmUpload_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmUpload_KeyPress);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelUploading.ResumeLayout(false);
            this.panelSuccess.ResumeLayout(false);
            this.panelSuccess.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.panelInformation.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Maps an upper-case extension to the 1-based filter position: ".PNG" gives 1 and ".TIF"
        /// gives 5. Any other value, including lower-case ".png", returns 1.
        /// </summary>
        private int indexOfExtension(string extension)
        {
            switch(extension)
            {
                case ".PNG":
                    return 1;
                case ".JPG":
                    return 2;
                case ".GIF":
                    return 3;
                case ".BMP":
                    return 4;
                case ".TIF":
                    return 5;
                default:
                    return 1;
            }
        }

    }
}
