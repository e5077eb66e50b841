// Stand-in for the licence manager of the outside licensing library `Activatar` (not served by any
// registry). Licences are kept on disk for real, one file per product under the user's application
// data. There is no licence server here, so activation always refuses, and a licence read back from
// disk is checked with that same refusing server: nothing read or entered passes as licensed.
using System;
using System.Collections.Generic;
using System.IO;

namespace Activatar
{
	public class LicenseManager
	{
		public const string RefusedReason = "Activation refused: the licence server did not accept this product key.";
		public const string NoLicenseReason = "No product key is activated on this computer.";

		readonly string folder;

		public LicenseManager ()
			: this (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "Activatar"))
		{
		}

		public LicenseManager (string folder)
		{
			this.folder = folder;
		}

		string FileOf (string name)
		{
			foreach (char c in Path.GetInvalidFileNameChars ())
				name = (name ?? "").Replace (c, '_');
			return Path.Combine (folder, (name.Length == 0 ? "license" : name) + ".lic");
		}

		public void SaveLicense (string name, ProductLicense license)
		{
			Directory.CreateDirectory (folder);
			File.WriteAllLines (FileOf (name), new [] {
				"LicenseKey=" + license.LicenseKey,
				"License=" + license.License,
				"Status=" + license.Status,
				"StatusReason=" + license.StatusReason,
				"TrialDays=" + license.TrialDays,
				"TrialDaysLeft=" + license.TrialDaysLeft
			});
		}

		// Reads the saved licence of a product; a fresh machine has none and is unlicensed.
		public ProductLicense LoadLicense (string name)
		{
			string file = FileOf (name);
			if (!File.Exists (file))
				return new ProductLicense { Status = LicenseStatus.Invalid, StatusReason = NoLicenseReason };

			var saved = new Dictionary<string, string> ();
			foreach (string line in File.ReadAllLines (file)) {
				int eq = line.IndexOf ('=');
				if (eq > 0)
					saved [line.Substring (0, eq)] = line.Substring (eq + 1);
			}
			saved.TryGetValue ("LicenseKey", out string key);
			ProductLicense license = ActivateProductWA (key, "");
			saved.TryGetValue ("License", out string edition);
			license.License = edition;
			return license;
		}

		// The licence server's answer to a product key: always a refusal.
		public ProductLicense ActivateProductWA (string productKey, string activationKey)
		{
			return new ProductLicense {
				Status = LicenseStatus.Invalid,
				StatusReason = RefusedReason,
				LicenseKey = productKey
			};
		}
	}
}
