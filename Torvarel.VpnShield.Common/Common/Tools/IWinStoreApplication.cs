/*
 * Abstraction for a Windows Store app that can be checked for installation and launched.
 */
namespace Torvarel.VpnShield.Common.Tools
{
    public interface IWinStoreApplication
    {
        bool IsInstalled { get; }
        void Launch();
    }
}
