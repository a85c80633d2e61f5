namespace Torvarel.VpnShield.Common.Tools.Wel
{
	/// <summary>
	/// TOKEN_INFORMATION_CLASS values of the Windows SDK.
	/// </summary>
	internal enum TokenInformation
	{
		TokenUser = 1
	}
}
