namespace Torvarel.VpnShield.Common.Tools.Wel
{
	/// <summary>
	/// TOKEN_INFORMATION_CLASS values of the Windows SDK.
	/// </summary>
	internal enum TokenInformation
	{
		TokenUser = 1,
		TokenGroups = 2,
		TokenPrivileges = 3,
		TokenOwner = 4
	}
}
