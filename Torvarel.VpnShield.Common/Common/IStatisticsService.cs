/*
 * Contract that records connection statistics for each entry. BeginConnect and EndConnect bracket
 * a connection, AddFail records a failure with its exception, and GetStatistics returns the
 * records.
 */
using System;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Common
{
    public interface IStatisticsService
    {
        void RegisterService();
        void UnregisterService();

        void AddFail(Exception exception, VpnEntry entry);
        void BeginConnect(VpnEntry entry);
        void EndConnect(VpnEntry entry);
        Statistics[] GetStatistics();
    }
}
