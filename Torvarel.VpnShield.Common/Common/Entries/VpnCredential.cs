/*
 * Reads, writes and clears the user name and password that RAS stores for a phonebook entry,
 * looked up by entry name. Each method fills a RasCredentials struct whose mask marks both fields
 * and passes null as the phonebook path, so RAS uses the default phonebook. A nonzero RAS return
 * code becomes an exception through RasHelper.
 */
using Torvarel.VpnShield.Network.Api.Ras;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// The user name and password RAS keeps for an entry.
    /// </summary>
    public class VpnCredential
    {
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Reads the stored credential; with throwOnError false a failure leaves it empty.
        /// </summary>
        public void Load(string entryName, bool throwOnError = true)
        {
            var credentials = default(RasCredentials);
            credentials.Init();
            // Both flags are set so that one call covers the user name and the password together.
            credentials.dwMask = RasCredentialsMask.UserName | RasCredentialsMask.Password;

            var retVal = RasNativeMethods.RasGetCredentials(null, entryName, ref credentials);
            if (retVal != 0)
            {
                if (throwOnError)
                {
                    throw RasHelper.TryCreateException(retVal, VsErrorType.Entry_LoadPropertyFailed, System.Guid.Empty, entryName);
                }

                // On a quiet failure, UserName and Password keep whatever values they held before;
                // they are not cleared.
                return;
            }

            UserName = credentials.szUserName;
            Password = credentials.szPassword;
        }

        public void Save(string entryName)
        {
            var credentials = default(RasCredentials);
            credentials.Init();
            credentials.dwMask = RasCredentialsMask.UserName | RasCredentialsMask.Password;
            credentials.szUserName = UserName;
            credentials.szPassword = Password;

            // The last argument false stores the values rather than clearing them.
            var retVal = RasNativeMethods.RasSetCredentials(null, entryName, ref credentials, false);
            if (retVal != 0)
            {
                throw RasHelper.TryCreateException(retVal, VsErrorType.Entry_SavePropertyFailed, System.Guid.Empty, entryName);
            }
        }

        public void Delete(string entryName)
        {
            var credentials = default(RasCredentials);
            credentials.Init();
            credentials.dwMask = RasCredentialsMask.UserName | RasCredentialsMask.Password;

            // Passing true clears the stored credentials instead of setting them.
            var retVal = RasNativeMethods.RasSetCredentials(null, entryName, ref credentials, true);
            if (retVal != 0)
            {
                throw RasHelper.TryCreateException(retVal, VsErrorType.Entry_DeleteFailed, System.Guid.Empty, entryName);
            }

            // The properties are cleared only after RAS succeeds, so a thrown error leaves them
            // intact.
            UserName = null;
            Password = null;
        }
    }
}
