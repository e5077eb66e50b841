// Stand-in for `Licencor.Init`, the licensing set-up of the outside licensing library `Activatar`
// (not served by any registry). The calling program sets the title, id and buy link; LoadLicense
// reads the product's saved licence through the licence manager.
using Activatar;

namespace Licencor
{
	public static class Init
	{
		public static string LicensingTitle { get; set; }
		public static string LicensingID { get; set; }
		public static string LicensingLink { get; set; }
		public static ProductLicense License { get; set; }
		public static LicenseManager LicenseManager { get; set; } = new LicenseManager ();

		public static void LoadLicense ()
		{
			License = LicenseManager.LoadLicense (LicensingID + LicensingTitle);
		}
	}
}
