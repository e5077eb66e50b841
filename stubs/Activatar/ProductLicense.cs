// Stand-in for the licence record and status list of the outside licensing library `Activatar`
// (not served by any registry). Only the members that 010 and 011 use.
namespace Activatar
{
	// Invalid comes first, so a record that nobody filled in is never taken for a licence.
	public enum LicenseStatus
	{
		Invalid,
		Licensed,
		TrialVersion,
		Expired,
		InternalError,
		Trial,
		Valid
	}

	public class ProductLicense
	{
		public LicenseStatus Status { get; set; }
		public string StatusReason { get; set; }
		public int TrialDays { get; set; }
		public int TrialDaysLeft { get; set; }
		public string LicenseKey { get; set; }
		// The edition the key is for (compared with the program's licence names).
		public string License { get; set; }

		public bool IsValid
		{
			get { return Status == LicenseStatus.Licensed || Status == LicenseStatus.Valid; }
		}

		public bool IsInTrialPeriod
		{
			get { return (Status == LicenseStatus.TrialVersion || Status == LicenseStatus.Trial) && TrialDaysLeft > 0; }
		}
	}
}
