/*
 * Turns a VsException into the text shown to the user. A launch-task error maps to one fixed
 * string. The four VPN error types fill a template with the entry name, which is looked up in the
 * data service cache by EntryId when the exception carries no valid name. Any other error type
 * falls back to the exception's own Message.
 */
using System.Globalization;

namespace Torvarel.VpnShield.Common
{
    /// <summary>
    /// Provides extension methods for VsException
    /// </summary>
    public static class VsExceptionExt
    {
        /// <summary>
        /// Gets the formated message
        /// </summary>
        /// <param name="extensible">object that is implicitly passed into this method</param>
        /// <returns>The formated message</returns>
        public static string GetFormatedMessage(this VsException extensible)
        {
            switch (extensible.ErrorType)
            {
                case VsErrorType.LaunchTaskNotCreated:
                    return Strings.ErrorCreateDeleteLaunchTask;

                default:
                    {
                        // This lookup runs for every error type except LaunchTaskNotCreated, even
                        // for those that end up returning Message.
                        var entryName = extensible.EntryName;

                        if (entryName.IsNotValid())
                        {
                            entryName = VsServicesLocator.GetService<IDataService>().GetCachedEntry(extensible.EntryId).Name;
                        }

                        if (VsErrorType.CreateVpn == extensible.ErrorType)
                        {
                            // For CreateVpn with EntryName "Office", the template's placeholder is
                            // filled with "Office" using invariant culture.
                            return string.Format(CultureInfo.InvariantCulture, Strings.ErrorCannotCreateVpnTpl, entryName);
                        }

                        if (VsErrorType.DeleteVpn == extensible.ErrorType)
                        {
                            return string.Format(CultureInfo.InvariantCulture, Strings.ErrorCannotDeleteVpnTpl, entryName);
                        }

                        if (VsErrorType.ConnectVpn == extensible.ErrorType)
                        {
                            return string.Format(CultureInfo.InvariantCulture, Strings.ErrorCannotConnectVpnTpl, entryName);
                        }

                        if (VsErrorType.DisconnectVpn == extensible.ErrorType)
                        {
                            return string.Format(CultureInfo.InvariantCulture, Strings.ErrorCannotDisconnectVpnTpl, entryName);
                        }
                    }

                    // Reached only by error types that none of the checks above match.
                    break;
            }

            return extensible.Message;
        }
    }
}
