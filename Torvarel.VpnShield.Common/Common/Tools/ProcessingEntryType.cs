/*
 * Combinable entry operations; All is 15, the union 1|2|4|8 of the four actions.
 */
using System;

namespace Torvarel.VpnShield.Common.Tools
{
	[Flags]
	public enum ProcessingEntryType
	{
		Unknown = 0,
		Connect = 1,
		Disconnect = 2,
		Delete = 4,
		Update = 8,
		All = 15
	}
}
