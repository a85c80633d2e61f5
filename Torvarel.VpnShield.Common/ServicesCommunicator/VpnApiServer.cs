/*
 * Each public method names one server method and packs its arguments into an anonymous object
 * whose property names give the request's fields, with sessionId sent as session. Post does all
 * the work for every method: it builds the URL, sends the body and parses the answer into the
 * expected response type. Exceptions are caught and turned into a response whose Error is set, so
 * a caller only needs IsValid to tell success from failure.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.ServicesCommunicator
{
	/// <summary>
	/// Client of the account server: each call posts a JSON object to the server's address (the
	/// AccountServerAddress setting of the program's configuration) and reads a JSON answer; a
	/// failure to reach the server is answered as an Unknown error.
	/// </summary>
	[VsService(typeof(IVpnApiServer), typeof(VpnApiServer))]
	public class VpnApiServer : IVpnApiServer
	{
		private readonly Uri _address;

		private VpnApiServer()
		{
			// A missing AccountServerAddress setting makes new Uri throw ArgumentNullException
			// here, when the service is created rather than on the first request.
			_address = new Uri(ConfigurationManager.AppSettings["AccountServerAddress"]);
		}

		public VpnApiResponse<TokenData> Register(string login, string password, string email)
		{
			return Post<VpnApiResponse<TokenData>>("register", new { login, password, email });
		}

		public VpnApiResponse<TokenData> Login(string login, string password)
		{
			return Post<VpnApiResponse<TokenData>>("login", new { login, password });
		}

		public VpnApiResponse Logout(string sessionId)
		{
			return Post<VpnApiResponse>("logout", new { session = sessionId });
		}

		public VpnApiResponse<TokenData> ChangePassword(string sessionId, string login, string oldPassword, string newPassword)
		{
			return Post<VpnApiResponse<TokenData>>("password", new { session = sessionId, login, oldPassword, newPassword });
		}

		public VpnApiResponse Recover(string email)
		{
			return Post<VpnApiResponse>("recover", new { email });
		}

		public VpnApiResponse<Subscription> Subscription(string sessionId, DateTime date)
		{
			return Post<VpnApiResponse<Subscription>>("subscription", new { session = sessionId, date });
		}

		public VpnApiResponse ReportTicket(string sessionId, string login, string email, DateTime expirationDate, string topic, string question, string screenshot, Statistics[] statistics)
		{
			return Post<VpnApiResponse>("ticket", new { session = sessionId, login, email, expirationDate, topic, question, screenshot, statistics });
		}

		/// <summary>
		/// T must be a VpnApiResponse with a parameterless constructor, so that both failure paths
		/// can build one and set its Error.
		/// </summary>
		private T Post<T>(string method, object request) where T : VpnApiResponse, new()
		{
			try
			{
				var webRequest = (HttpWebRequest)WebRequest.Create(new Uri(_address, method));
				webRequest.Method = "POST";
				webRequest.ContentType = "application/json; charset=utf-8";
				// The timeout is read from the settings on every call, so a changed
				// WaitToServerResponseTimeout applies from the next request on; it is applied in
				// whole milliseconds.
				webRequest.Timeout = (int)VsServicesLocator.GetService<ISettingsService>().WaitToServerResponseTimeout.TotalMilliseconds;

				var body = Encoding.UTF8.GetBytes(request.ToJson());
				using (var stream = webRequest.GetRequestStream())
				{
					stream.Write(body, 0, body.Length);
				}

				using (var response = webRequest.GetResponse())
				using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					// A body that parses to null, such as an empty answer, becomes a NoInputData
					// error, so IsValid is false rather than the call returning null.
					return reader.ReadToEnd().FromJson<T>() ?? new T { Error = new Error { Code = GenericError.NoInputData, Message = "Empty answer." } };
				}
			}
			catch (Exception ex)
			{
				VsLogger.Error("VpnApiServer.{0}: {1}", method, ex);
				// HTTP error statuses, which make GetResponse throw WebException, and timeouts
				// both end up here as an Unknown error carrying the exception's message.
				return new T { Error = new Error { Code = GenericError.Unknown, Message = ex.Message } };
			}
		}
	}
}
