/*
 * Adds to the app contract whether it can be installed and whether its assembly is loaded.
 */
namespace Torvarel.VpnShield.Common.Tools
{
	public interface IWinStoreApplicationWrapper : IWinStoreApplication
	{
		bool CanInstall { get; }
		bool IsAssemblyLoaded { get; }
	}
}
