/*
 * Bit flags for VPN session events; each uses its own bit, so they can be combined.
 */
using System;

namespace Torvarel.VpnShield.Common.Models
{
	[Flags]
	public enum StatisticsType
	{
		VpnStarted = 1,
		VpnFinished = 2,
		VpnFailed = 4
	}
}
