/*
 * Error codes shared across the program, each tied to a serialized code string and a readable
 * description through attributes. The codes fall into three ranges: 1–4, then 100–114 for input,
 * account, mail and receipt errors, then 200–201 for failures when talking to the Apple server.
 */
using System.Runtime.Serialization;
using Torvarel.VpnShield.Common.Tools;

// ReSharper disable once CheckNamespace
namespace Torvarel.VpnShield.Common.Models
{
	[DataContract(Name = "GenericError")]
	public enum GenericError
	{
		/// <summary>
		/// Success and Unknown both have the value 0, so at runtime they are the same value and a
		/// check for Success also matches Unknown.
		/// </summary>
		[EnumMember(Value = "Success")]
		Success = 0,
		[EnumMember(Value = "Unknown")]
		Unknown = 0,

		/// <summary>
		/// From here on, the EnumMember values are the numeric codes as text, so the serialized
		/// form is, for example, "103" rather than the member name.
		/// </summary>
		[EnumMember(Value = "1")]
		[VsFieldInfo(Description = "Login is already used")]
		AlreadyUsed = 1,

		[EnumMember(Value = "2")]
		[VsFieldInfo(Description = "login must contain only A-Za-z0-9-")]
		InvalidLogin = 2,

		[EnumMember(Value = "3")]
		[VsFieldInfo(Description = "Password should have at least 5 symbols")]
		InvalidPassword = 3,

		[EnumMember(Value = "4")]
		[VsFieldInfo(Description = "Invalid email format")]
		InvalidEmail = 4,

		[EnumMember(Value = "100")]
		[VsFieldInfo(Description = "No input data")]
		NoInputData = 100,

		[EnumMember(Value = "101")]
		[VsFieldInfo(Description = "Invalid input data")]
		InvalidInputData = 101,

		[EnumMember(Value = "102")]
		[VsFieldInfo(Description = "Server SQL execute error")]
		SqlServerExecuteError = 102,

		/// <summary>
		/// Some descriptions are repeated, as with codes 1 and 103, so the text alone does not show
		/// which code was raised.
		/// </summary>
		[EnumMember(Value = "103")]
		[VsFieldInfo(Description = "Login is already used")]
		LoginAlreadyUsed = 103,

		[EnumMember(Value = "104")]
		[VsFieldInfo(Description = "Password should have at least 5 symbols")]
		InvalidPasswordGeneric = 104,

		[EnumMember(Value = "105")]
		[VsFieldInfo(Description = "Invalid email format")]
		InvalidEmailGeneric = 105,

		[EnumMember(Value = "106")]
		[VsFieldInfo(Description = "Login must contain only A-Za-z0-9-")]
		InvalidLoginGeneric = 106,

		[EnumMember(Value = "107")]
		[VsFieldInfo(Description = "Email is already used")]
		EmailAlreadyUsed = 107,

		[EnumMember(Value = "108")]
		[VsFieldInfo(Description = "Please, login first")]
		LoginFirst = 108,

		[EnumMember(Value = "109")]
		[VsFieldInfo(Description = "Wrong login or password")]
		WrongLoginOrPassword = 109,

		[EnumMember(Value = "110")]
		[VsFieldInfo(Description = "User not found")]
		UserNotFound = 110,

		[EnumMember(Value = "111")]
		[VsFieldInfo(Description = "Unknown product id")]
		UnknownProductId = 111,

		[EnumMember(Value = "112")]
		[VsFieldInfo(Description = "Unable to verify receipt, or receipt is not valid")]
		InvalidReceipt = 112,

		[EnumMember(Value = "113")]
		[VsFieldInfo(Description = "Email was not found")]
		EmailNotFound = 113,

		[EnumMember(Value = "114")]
		[VsFieldInfo(Description = "Server error - mail not sending")]
		MailNotSending = 114,

		/// <summary>
		/// The 200 range covers contacting the Apple server and reading its response when checking
		/// a receipt.
		/// </summary>
		[EnumMember(Value = "200")]
		[VsFieldInfo(Description = "Can't connect to the Apple server")]
		AppleServerCanNotConnect = 200,

		[EnumMember(Value = "201")]
		[VsFieldInfo(Description = "Can't check receipt on the Apple server. Invalid response data")]
		AppleServerInvalidResponse = 201
	}
}
