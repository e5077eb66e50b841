/*
 * Shows a small always-on-top toolbar for one finished recording file and lets the user keep it as
 * AVI, pass it to MP4 conversion, upload it or discard it. The constructor stores the file path,
 * and every action reads that path. Successful actions end by calling Close. Closing the form for
 * any reason runs the FormClosing handler, which deletes the recording, so each save step copies
 * the file or hands it on before Close is reached. The Save button first tries a quiet save into
 * the configured folder when autosave is on, and falls back to the Save As dialog otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ImageUploader.Services;
using System.Diagnostics;
using Activatar;

namespace Free_Snipping_Tool.Recorder {
    public class SaveUpload_Recording : Form {

        /// <summary>
        /// Static, so it is shared by every instance of the form, and each constructor call
        /// replaces it.
        /// </summary>
        public static ProductLicense license;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripDropDownButton1;
        private ToolStripSplitButton toolStripButton3;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem uploadToolStripMenuItem;

        /// <summary>
        /// Path of the recording this form acts on; FormClosing deletes this file when the form
        /// closes.
        /// </summary>
        string recordingFile = "";

        public SaveUpload_Recording(string recording, ProductLicense lic)
        {
            recordingFile = recording;
            license = lic;
            InitializeComponent();
        }
        

        protected override void WndProc(ref Message m) {

            base.WndProc(ref m);
        }

        private void toolStripDropDownButton1_Click(object sender, EventArgs e)
        {
            toolStripDropDownButton1.Select();
        }

        /// <summary>
        /// Selecting Delete and then Save MP4 leaves Save MP4 as the selected toolbar item when the
        /// form opens.
        /// </summary>
        private void SaveUpload_Recording_Load(object sender, EventArgs e)
        {
            toolStripButton1.Select();
            toolStripDropDownButton1.Select();
        }

        /// <summary>
        /// Delete button: removes the recording and closes. FormClosing then finds no file, so the
        /// delete is not repeated.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (File.Exists(recordingFile))
            {
                File.Delete(recordingFile);
            }
            this.Close();
        }

        /// <summary>
        /// Save As: asks for a target and copies the recording there as AVI.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            // The default name is the recording's base name. If the part after the first
            // underscore parses as a number, it is read as milliseconds since the Unix epoch, so
            // "x_60000" gives "19700101000100.avi". The value stays in UTC and is not converted to
            // local time.
            saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(recordingFile) + ".avi";
            string[] fileParts = Path.GetFileNameWithoutExtension(recordingFile).Split('_');
            if (fileParts.Length > 1)
            {
                long date;
                if (Int64.TryParse(fileParts[1], out date))
                {
                    DateTime day = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    saveFileDialog1.FileName = day.Add(TimeSpan.FromMilliseconds(date)).ToString("yyyyMMddHHmmss") + ".avi";
                }

            }
            saveFileDialog1.Filter = "Avi files|*.avi";
            saveFileDialog1.Title = "Save an Image File";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // If the file name is not an empty string open it for saving.
            if (saveFileDialog1.FileName != "")
            {
                // Overwrite is allowed because the user picked this exact name in the dialog.
                // Closing afterwards deletes the source copy.
                File.Copy(recordingFile, saveFileDialog1.FileName, true);

                if (Settings.recorder_saveFolder)
                {
                    // Opens the target's folder through the shell when that setting is on.
                    Process.Start(Path.GetDirectoryName(saveFileDialog1.FileName));
                }

                this.Close();
            }
        }

        /// <summary>
        /// Save MP4: the AviToMp4 form receives the source and target paths, and then this form
        /// closes.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(recordingFile) + ".mp4";
            saveFileDialog1.Filter = "MP4 files|*.mp4";
            saveFileDialog1.Title = "Save an Image File";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // If the file name is not an empty string open it for saving.
            if (saveFileDialog1.FileName != "")
            {
                AviToMp4 converter = new AviToMp4();
                converter.Show(recordingFile, saveFileDialog1.FileName);

                if (Settings.recorder_saveFolder)
                {
                    Process.Start(Path.GetDirectoryName(saveFileDialog1.FileName));
                }

                this.Close();
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            toolStripButton2.Select();
        }

        /// <summary>
        /// Save button: with autosave on, it writes into the configured folder without a dialog. If
        /// autosave is off, or the folder is missing and cannot be created, it falls back to the
        /// Save As dialog.
        /// </summary>
        private void saveToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (Settings.recorder_autosave)
            {
                string folder = Settings.recorder_saveLocation;
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch
                    {
                        saveToolStripMenuItem_Click(sender, new EventArgs());
                        return;
                    }
                }

                // Same naming rule as the Save As dialog.
                string name = Path.GetFileNameWithoutExtension(recordingFile) + ".avi";
                string[] fileParts = Path.GetFileNameWithoutExtension(recordingFile).Split('_');
                if (fileParts.Length > 1)
                {
                    long date;
                    if (Int64.TryParse(fileParts[1], out date))
                    {
                        DateTime day = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        name = day.Add(TimeSpan.FromMilliseconds(date)).ToString("yyyyMMddHHmmss") + ".avi";
                    }
                }

                string path = Path.Combine(folder, name);

                // Finds a free name by adding a counter, starting at 1, to the part of the name
                // before its first dot. Each try rebuilds from name, so suffixes do not pile up:
                // if "19700101000100.avi" is taken, it tries "19700101000100-1.avi", then "-2".
                bool fileSaved = false;
                int checks = 1;
                while (!fileSaved)
                {
                    if (File.Exists(path))
                    {
                        path = Path.Combine(folder, name.Split('.')[0]) + "-" + checks + ".avi";
                        checks++;
                    }
                    else
                    {
                        fileSaved = true;
                    }

                }

                // A failed copy is swallowed before Close runs, so the form and the recording stay
                // open for another try.
                try
                {
                    File.Copy(recordingFile, path);
                    if (Settings.recorder_saveFolder)
                    {
                        Process.Start(Path.GetDirectoryName(path));
                    }
                    this.Close();
                }
                catch { }
                return;
            }

            saveToolStripMenuItem_Click(sender, new EventArgs());
        }

        /// <summary>
        /// The form closes only when the upload reports success; otherwise the recording is kept.
        /// </summary>
        private void uploadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ImageUpload.upload(recordingFile, this))
            {
                this.Close();
            }
        }

        /// <summary>
        /// recordingFile can be null only if the constructor received null.
        /// </summary>
        private void SaveUpload_Recording_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (recordingFile != null)
            {
                if (File.Exists(recordingFile))
                {
                    File.Delete(recordingFile);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Toolbar order is Save (a split button with Save As and Upload items), Save MP4, Upload,
        /// Delete. The Save button's own click and its menu items go to different handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripDropDownButton1 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripSplitButton();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.uploadToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();

            // toolStrip1
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton3,
                this.toolStripDropDownButton1,
                this.toolStripButton2,
                this.toolStripButton1});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(284, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";

            // toolStripButton3
            this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton3.DropDownItems.AddRange(new ToolStripItem[] {
                this.saveToolStripMenuItem,
                this.uploadToolStripMenuItem});
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new Size(48, 22);
            this.toolStripButton3.Text = "Save";
            this.toolStripButton3.ButtonClick += new EventHandler(this.saveToolStripMenuItem_Click_1);

            // saveToolStripMenuItem
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new Size(152, 22);
            this.saveToolStripMenuItem.Text = "Save As...";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);

            // uploadToolStripMenuItem
            this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
            this.uploadToolStripMenuItem.Size = new Size(152, 22);
            this.uploadToolStripMenuItem.Text = "Upload";
            this.uploadToolStripMenuItem.Click += new EventHandler(this.uploadToolStripMenuItem_Click);

            // toolStripDropDownButton1
            this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new Size(50, 22);
            this.toolStripDropDownButton1.Text = "Save MP4";
            this.toolStripDropDownButton1.Click += new EventHandler(this.saveAsToolStripMenuItem_Click);

            // toolStripButton2
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new Size(49, 22);
            this.toolStripButton2.Text = "Upload";
            this.toolStripButton2.Click += new EventHandler(this.uploadToolStripMenuItem_Click);

            // toolStripButton1
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(47, 22);
            this.toolStripButton1.Text = "Delete";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);

            // SaveUpload_Recording
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 25);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "SaveUpload_Recording";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Recording";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.SaveUpload_Recording_FormClosing);
            this.Load += new EventHandler(this.SaveUpload_Recording_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
