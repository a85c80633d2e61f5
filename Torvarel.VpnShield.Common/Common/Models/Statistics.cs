namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// One connection record; dates are ISO 8601 UTC text.
	/// </summary>
	public class Statistics
	{
		public string AppVersion { get; set; }
		public string Event { get; set; }
		public string User { get; set; }
		public string BeginDate { get; set; }
		public string EndDate { get; set; }
		public StatisticsInfo Info { get; set; }
	}

	public class StatisticsInfo
	{
		public string Reason { get; set; }
		public string VpnCountry { get; set; }
		public string VpnName { get; set; }
		public string VpnServer { get; set; }
		public string VpnStrategy { get; set; }
		/// <summary>
		/// 0 for a user's own entry, 1 for a VPN Shield entry.
		/// </summary>
		public int VpnType { get; set; }
		public string ErrorMessage { get; set; }
		public string ErrorStackTrace { get; set; }
	}
}
