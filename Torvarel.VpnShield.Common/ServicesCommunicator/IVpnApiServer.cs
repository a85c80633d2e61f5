/*
 * Declares the account server operations, each returning a VpnApiResponse. The response is typed
 * with TokenData for Register, Login and ChangePassword, and with Subscription for the
 * subscription query. Apart from Register, Login and Recover, every call takes a session id
 * string.
 */
using System;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.ServicesCommunicator
{
	/// <summary>
	/// Client of the account server.
	/// </summary>
	public interface IVpnApiServer
	{
		VpnApiResponse<TokenData> Register(string login, string password, string email);
		VpnApiResponse<TokenData> Login(string login, string password);
		VpnApiResponse Logout(string sessionId);
		VpnApiResponse<TokenData> ChangePassword(string sessionId, string login, string oldPassword, string newPassword);
		VpnApiResponse Recover(string email);
		VpnApiResponse<Subscription> Subscription(string sessionId, DateTime date);
		VpnApiResponse ReportTicket(string sessionId, string login, string email, DateTime expirationDate, string topic, string question, string screenshot, Statistics[] statistics);
	}
}
