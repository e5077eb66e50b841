/*
 * Shows the current license state when the form opens and lets the user submit a 35-character
 * product key for online activation. OnLoad reloads the license through Init, and
 * btnActivate_Click sends the key through Init.LicenseManager. Both run the result's status
 * through the same switch into the Is* helpers, which set lblMessage's colour and text. For
 * licensed or trial results those helpers also save the license. A licensed or 365-day trial
 * activation restarts the application rather than closing the form.
 */
using System;
using System.Net;
using System.Drawing;
using System.Windows.Forms;

namespace Licencor.Forms
{
	public partial class frmActivate : Form
	{
		public Activatar.LicenseStatus Status { get; set; }
		public frmActivate ()
		{
			// These are set before InitializeComponent, which then sets AutoScaleMode back to
			// Font, so the designer's font scaling is what finally applies.
			AutoScaleMode = AutoScaleMode.None;
			Font = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Pixel, 0); 

			InitializeComponent ();
			StartPosition = FormStartPosition.CenterParent;
		}

		protected override void OnLoad (EventArgs e)
		{
			Focus ();
			Text = "Activate " + Init.LicensingTitle;

			try {
				#region Check Trial
				Init.LoadLicense ();

				switch (Init.License.Status) {
				case Activatar.LicenseStatus.Licensed:
					IsValid (Init.License);
					break;
				case Activatar.LicenseStatus.TrialVersion:
					// TrialDays of exactly 365 with days left counts as a paid trial, and 14 or
					// fewer with days left as a free trial. Any other trial, such as TrialDays 30
					// or zero days left, leaves the message empty.
					if (Init.License.TrialDays == 365 && Init.License.TrialDaysLeft > 0) {
						IsTrial (Init.License);
					} else if (Init.License.TrialDays <= 14 && Init.License.TrialDaysLeft > 0) {
						IsFreeTrial (Init.License);
					}
					break;
				case Activatar.LicenseStatus.Expired:
					IsExpiredTrial (Init.License);
					break;
				case Activatar.LicenseStatus.InternalError:
					IsError (Init.License.StatusReason);
					break;
				case Activatar.LicenseStatus.Invalid:
					IsInValid (Init.License.StatusReason);
					break;
				default:
					IsError (Init.License.StatusReason);
					break;
				}

				// This runs after the switch, so a StatusReason containing this phrase replaces
				// whatever message the switch set.
				if (Init.License.StatusReason.Contains ("Your trial key expired")) {
					IsExpiredFreeTrial ();
				}
				#endregion
			} catch (Exception ex) {
				// Any failure while loading is only shown in a message box, and base.OnLoad still
				// runs.
				MessageBox.Show (ex.Message);
			}

			base.OnLoad (e);
		}

		#region Status
		void IsValid (Activatar.ProductLicense license)
		{
			lblMessage.ForeColor = Color.Green;
			lblMessage.Text = "You activated " + Init.LicensingTitle + " successfully.";
			// The save key is LicensingID concatenated with LicensingTitle, and IsFreeTrial and
			// IsTrial use the same key.
			Init.LicenseManager.SaveLicense (Init.LicensingID + Init.LicensingTitle, license);
		}

		void IsInValid (string error)
		{
			lblMessage.ForeColor = Color.Red;
			lblMessage.Text = error;
		}

		void IsExpiredTrial (Activatar.ProductLicense license)
		{
			lblMessage.ForeColor = Color.Red;
			lblMessage.Text = "Trial Expired, Activate " + Init.LicensingTitle + " Below.";
		}

		void IsExpiredFreeTrial ()
		{
			lblMessage.ForeColor = Color.Red;
			lblMessage.Text  = "Free Trial Expired, Activate " + Init.LicensingTitle + " Below.";
		}

		void IsFreeTrial (Activatar.ProductLicense license)
		{
			lblMessage.ForeColor = Color.Red;
			lblMessage.Text  = "You have " + license.TrialDaysLeft + " days left of your " + Init.LicensingTitle + " free trial.";
			Init.LicenseManager.SaveLicense (Init.LicensingID + Init.LicensingTitle, license);
		}

		void IsTrial (Activatar.ProductLicense license)
		{
			lblMessage.ForeColor = Color.Green;
			lblMessage.Text = "You have " + license.TrialDaysLeft + " days left of your " + Init.LicensingTitle + " paid trial.";
			Init.LicenseManager.SaveLicense (Init.LicensingID + Init.LicensingTitle, license);
		}

		void IsError (string error)
		{
			lblMessage.ForeColor = Color.Red;
			lblMessage.Text = error;
		}
		#endregion

		void btnActivate_Click (object sender, EventArgs e)
		{
			try {
				if (InternetConnection ()) { 
					string activationkey = ""; 
					// Text of any length other than exactly 35, which matches the text box's
					// MaxLength, is ignored with no message.
					if (!string.IsNullOrEmpty (txtProductKey.Text) && txtProductKey.Text.Length == 35) {
						lblMessage.Text = "";
						lblMessage.Text = "Activating, please wait.";
						// The second argument is always the empty activationkey declared above.
						Activatar.ProductLicense license = Init.LicenseManager.ActivateProductWA (txtProductKey.Text, activationkey);
						Cursor = Cursors.Default;

						switch (license.Status) {
						case Activatar.LicenseStatus.Licensed:
							IsValid (license);
							Application.Restart ();
							// Exit(0) ends this process right after the restart is requested, so
							// nothing after the switch runs in this case.
							Environment.Exit (0);
							break;
						case Activatar.LicenseStatus.TrialVersion:
							if (license.TrialDays == 365 && license.TrialDaysLeft > 0) {
								IsTrial (license);
								Application.Restart ();
								Environment.Exit (0);
							} else if (license.TrialDays <= 14 && license.TrialDaysLeft > 0) {
								// A free-trial result does not restart, so the form stays open
								// showing the days left.
								IsFreeTrial (license);
							}
							break;
						case Activatar.LicenseStatus.Expired:
							IsExpiredTrial (license);
							break;
						case Activatar.LicenseStatus.InternalError:
							IsError (license.StatusReason);
							break;
						case Activatar.LicenseStatus.Invalid:
							IsInValid (license.StatusReason);
							break;
						default:
							IsError (license.StatusReason);
							break;
						}

						if (license.StatusReason.Contains ("Your trial key expired")) {
							IsExpiredFreeTrial ();
						}
					}
				} else {
					IsError ("Please connect to internet.");
				}
			} catch (Exception ex) {
				Cursor = Cursors.Default;
				MessageBox.Show (ex.Message);
			}
		}

		// The address the internet check opens; a calling program or a test may point it elsewhere
		// (the tests and the example point it at this machine).
		public static string InternetCheckUrl { get; set; } = "https://google.com";

		public static bool InternetConnection ()
		{
			try {
				using (var client = new WebClient ()) {
					// The check succeeds if the address can be opened for reading, and the stream
					// is disposed unread. Any exception, including an error response raised by
					// WebClient, makes the method return false.
					using (var stream = client.OpenRead (InternetCheckUrl)) {
						return true;
					}
				}
			} catch {
			}

			return false;
		}

		void frmActivate_FormClosing (object sender, FormClosingEventArgs e)
		{
			// Every close reports Cancel, because a successful activation ends the process through
			// a restart instead of closing the form.
			DialogResult = DialogResult.Cancel;
		}

		void linkBuy_LinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
		{
			// With no custom link configured, the default shop page is opened with LicensingID as
			// its id parameter.
			if (Init.LicensingLink == null) {
				System.Diagnostics.Process.Start (string.Format("http://shop.example/Buy.aspx?id={0}", Init.LicensingID));
			} else { 
				System.Diagnostics.Process.Start (Init.LicensingLink);
			} 
		}
	}
}
