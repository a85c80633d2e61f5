/*
 * Defines the error kinds the application reports and the exception that carries one, together
 * with the VPN entry it concerns. The exception's message is the kind's VsFieldInfo description.
 * When an inner exception is given, its message is appended after a colon.
 */
using System;

namespace Torvarel.VpnShield.Common
{
    public enum VsErrorType
    {
        /// <summary>
        /// Unknown is zero, the enum default. Later members are numbered in declaration order, so
        /// inserting a member shifts the values of those after it.
        /// </summary>
        [VsFieldInfo(Description = "Unknown error")]
        Unknown = 0,
        [VsFieldInfo(Description = "No network was found")]
        NetworkNotFound,
        [VsFieldInfo(Description = "The network is not available")]
        NetworkNotAvailable,
        [VsFieldInfo(Description = "The launch task was not created")]
        LaunchTaskNotCreated,
        [VsFieldInfo(Description = "Scheduled tasks cannot be controlled")]
        CannotControlScheduledTasks,
        [VsFieldInfo(Description = "The VPN connection cannot be created")]
        CreateVpn,
        [VsFieldInfo(Description = "The VPN connection cannot be deleted")]
        DeleteVpn,
        [VsFieldInfo(Description = "The VPN connection cannot be connected")]
        ConnectVpn,
        [VsFieldInfo(Description = "The VPN connection cannot be disconnected")]
        DisconnectVpn,
        [VsFieldInfo(Description = "The VPN entry cannot be created")]
        Entry_CreateFailed,
        [VsFieldInfo(Description = "The VPN entry cannot be deleted")]
        Entry_DeleteFailed,
        [VsFieldInfo(Description = "The VPN entry properties cannot be loaded")]
        Entry_LoadPropertyFailed,
        [VsFieldInfo(Description = "The VPN entry properties cannot be saved")]
        Entry_SavePropertyFailed
    }

    /// <summary>
    /// Application error of a known type, optionally about one VPN entry.
    /// </summary>
    [Serializable]
    public class VsException : Exception
    {
        /// <summary>
        /// Guid.Empty and a null name mark an error that concerns no entry.
        /// </summary>
        public VsException(VsErrorType errorType)
            : this(errorType, Guid.Empty, null)
        {
        }

        /// <summary>
        /// For example, DeleteVpn with an inner message of "RAS error 5" gives "The VPN connection
        /// cannot be deleted: RAS error 5". Without an inner exception, the message is the
        /// description alone.
        /// </summary>
        public VsException(VsErrorType errorType, Guid entryId, string entryName, Exception innerException = null)
            : base(innerException == null
                ? VsFieldInfoAttribute.GetDescription(errorType)
                : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}", VsFieldInfoAttribute.GetDescription(errorType), innerException.Message), innerException)
        {
            ErrorType = errorType;
            EntryId = entryId;
            EntryName = entryName;
        }

        public VsErrorType ErrorType { get; private set; }
        public Guid EntryId { get; private set; }
        public string EntryName { get; private set; }
    }
}
