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
}
