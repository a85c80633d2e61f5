/*
 * Contract for persistent user settings. These cover start-up and connection behaviour, the
 * account login and session, default and custom VPN ids and strategy, and timeouts, with a change
 * event and an explicit Save.
 */
using System;
using System.ComponentModel;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Common
{
    public interface ISettingsService
    {
        void RegisterService();
        void UnregisterService();

        event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;

        VsLoggerLevel LoggerLevel { get; }
        bool StartAutomatically { get; set; }
        bool ConnectAutomatically { get; set; }
        bool ReconnectAutomatically { get; set; }
        bool UseCustomVpn { get; set; }
        bool HasSession { get; }
        string AccLogin { get; set; }
        string AccEmail { get; set; }
        string AccSessionId { get; set; }
        string DefaultProfile { get; set; }
        string DefaultProfileHash { get; set; }
        Guid CustomVpnId { get; }
        Guid DefaultVpnId { get; }
        /// <summary>
        /// VpnStrategyUi values equal VpnStrategy values, for example L2TP is 3, so the user's
        /// choice casts directly to a native strategy.
        /// </summary>
        VpnStrategyUi DefaultVpnStrategy { get; set; }
        VpnStrategy DefaultVpnStrategyNative { get; }
        Guid LastConnectedVpnProfileId { get; set; }
        TimeSpan WaitToServerResponseTimeout { get; }
        TimeSpan WaitToTaskTimeout { get; }

        void DefineDefaultVpn(Guid entryId);
        void DefineCustomVpn(Guid entryId);
        Guid[] GetDefinedVpnIds();
        bool IsDefinedVpn(Guid entryId);
        void AddDefinedVpn(Guid entryId);
        void AddDefinedOrphanedVpns();
        void Save();
    }
}
