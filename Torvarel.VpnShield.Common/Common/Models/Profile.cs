/*
 * Holds the VPN servers of a subscription's profile.
 */
namespace Torvarel.VpnShield.Common.Models
{
	public class Profile
	{
		public VpnServer[] Servers { get; set; }
	}
}
