using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.ServicesCommunicator
{
	/// <summary>
	/// Answer of the account server; it carries an error only when the request failed.
	/// </summary>
	public class VpnApiResponse : IResponseData
	{
		public Error Error { get; set; }

		public virtual bool IsValid()
		{
			return Error == null;
		}
	}

	public class VpnApiResponse<T> : VpnApiResponse where T : class
	{
		public T Data { get; set; }

		public override bool IsValid()
		{
			return base.IsValid() && Data != null;
		}
	}

	public class TokenData
	{
		public string Token { get; set; }
	}
}
