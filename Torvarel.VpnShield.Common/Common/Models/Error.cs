/*
 * An error code and a message, which ToString formats as "Code: Message".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torvarel.VpnShield.Common.Models
{
	public class Error
	{
		/// <summary>
		/// The code is serialized as the enum member's name instead of its number.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public GenericError Code { get; set; }
		public string Message { get; set; }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}", Code, Message);
		}
	}
}
