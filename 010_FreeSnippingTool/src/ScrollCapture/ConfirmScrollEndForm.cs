/*
 * Asks whether scrolling is finished and counts down on the Yes button, closing itself when the
 * count runs out. The designer starts a one-second Timer. Each tick lowers _secondsLeft and
 * relabels Yes, and the first tick after the count reaches zero closes the form. Yes, No, a click
 * on the question label and the timeout all stop and dispose the timer and then close the form.
 */
namespace ScrollCapture
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Properties = Free_Snipping_Tool.Properties;

    public class ConfirmScrollEndForm : Form
    {
        private int _secondsLeft;

        /// <summary>
        /// Rejects zero or negative counts. _secondsLeft is set before InitializeComponent, but the
        /// button text is written after it, because btnYes only exists once the designer code has
        /// run.
        /// </summary>
        public ConfirmScrollEndForm(int autoCloseAfterSeconds = 5)
        {
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            if (autoCloseAfterSeconds <= 0) throw new ArgumentOutOfRangeException("autoCloseAfterSeconds", "Must be greater than 0");

            _secondsLeft = autoCloseAfterSeconds;
            InitializeComponent();
            UpdateYesButton();
        }

        #region Timer
        /// <summary>
        /// With the default of 5 the button starts at "Yes (5s)" and the next ticks show 4, 3, 2, 1
        /// and 0. The sixth tick closes the form, about six seconds after the timer started.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (_secondsLeft <= 0) YesSelected();
            else
            {
                _secondsLeft--;
                UpdateYesButton();
            }
        }
        #endregion

        #region Select button
        /// <summary>
        /// Stops and disposes the timer before closing, so no further Tick reaches a closed form.
        /// </summary>
        void YesSelected()
        {
            timer.Stop();
            timer.Dispose();
            Close();
        }
        void NoSelected()
        {
            timer.Stop();
            timer.Dispose();
            Close();
        }
        #endregion

        #region Button/Keyboard
        private void UpdateYesButton()
        {
            btnYes.Text = string.Format("Yes ({0}s)", _secondsLeft);
        }
        private void btnYes_Click(object sender, EventArgs e)
        {
            YesSelected();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            NoSelected();
        }

        private void ConfirmScrollEndForm_Load(object sender, EventArgs e)
        {
            // Uses the resource icon when Activatar's check accepts it, otherwise the system
            // application icon.
            this.Icon = Activatar.Validate.IsValid<System.Drawing.Icon>(Properties.Resources.favicon) ? Properties.Resources.favicon : System.Drawing.SystemIcons.Application;
        }

        #endregion

        #region Form Designer
        private Label label1;
        private Button btnYes;
        private Button btnNo;
        private IContainer components;
        private Timer timer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 20);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(10);
            this.label1.Size = new System.Drawing.Size(159, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = "Are you done scrolling?";
            this.label1.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnYes
            // 
            this.btnYes.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnYes.Location = new System.Drawing.Point(12, 60);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(100, 36);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "Yes (5s)";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnNo.Location = new System.Drawing.Point(162, 60);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(100, 36);
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ConfirmScrollEndForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(274, 108);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmScrollEndForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Continue Scrolling";
            this.Load += new System.EventHandler(this.ConfirmScrollEndForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
