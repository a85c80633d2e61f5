using System;
using System.Globalization;

namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// One VPN server of the subscription: its region (two-letter ISO code), address and the
	/// credential to dial it with.
	/// </summary>
	public class VpnServer
	{
		public string RegionName { get; set; }
		public string Address { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }

		/// <summary>
		/// The country's English name, or the region code itself when it names no country.
		/// </summary>
		public string GetDisplayRegionName()
		{
			try
			{
				return new RegionInfo(RegionName).EnglishName;
			}
			catch (ArgumentException)
			{
				return RegionName;
			}
		}
	}
}
