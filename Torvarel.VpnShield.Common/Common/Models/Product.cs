using System;

namespace Torvarel.VpnShield.Common.Models
{
	public class Product
	{
		/// <summary>
		/// UTC time.
		/// </summary>
		public DateTime ExpirationDate { get; set; }
	}
}
