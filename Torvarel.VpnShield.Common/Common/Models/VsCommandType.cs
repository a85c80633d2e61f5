/*
 * Commands for login state, settings, subscription, and connecting or disconnecting an entry,
 * serialized by their names.
 */
using System.Runtime.Serialization;

namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// The underlying values are implicit, running from 0 for LogIn to 5 for DisconnectEntry.
	/// </summary>
	[DataContract]
	public enum VsCommandType
	{
		[EnumMember(Value = "LogIn")]
		LogIn,
		[EnumMember(Value = "LogOut")]
		LogOut,
		[EnumMember(Value = "SettingsChanged")]
		SettingsChanged,
		[EnumMember(Value = "SubscriptionChanged")]
		SubscriptionChanged,
		[EnumMember(Value = "ConnectEntry")]
		ConnectEntry,
		[EnumMember(Value = "DisconnectEntry")]
		DisconnectEntry,
	}
}
