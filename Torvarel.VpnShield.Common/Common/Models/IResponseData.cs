/*
 * Contract for response payloads that can report whether their content is valid.
 */
namespace Torvarel.VpnShield.Common.Models
{
	public interface IResponseData
	{
		bool IsValid();
	}
}
