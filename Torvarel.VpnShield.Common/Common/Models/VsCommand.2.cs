using System.Runtime.Serialization;

using Torvarel.VpnShield.Common.Tools;

namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// Begin and End pairs bracket one operation on an entry; EndDelate is the name callers use, so
	/// keep it as it stands.
	/// </summary>
	public enum WorkActionType
	{
		BeginConnect,
		EndConnect,
		BeginDisconnect,
		EndDisconnect,
		BeginDelete,
		EndDelate
	}

	/// <summary>
	/// EnumMember values are the serialized strings; renaming a member keeps the wire format only
	/// if its Value stays the same.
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
