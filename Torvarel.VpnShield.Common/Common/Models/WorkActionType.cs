namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// Begin and End pairs bracket one operation on an entry.
	/// </summary>
	public enum WorkActionType
	{
		BeginConnect,
		EndConnect,
		BeginDisconnect,
		EndDisconnect,
		BeginDelete,
		EndDelete
	}
}
