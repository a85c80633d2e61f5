namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// A message of the account server for the user.
	/// </summary>
	public class MessageData
	{
		public string Text { get; set; }
	}
}
