/*
 * Contract for an application-wide service with register and unregister calls. It raises events
 * for critical issues and expired subscriptions, reports machine suspension and accepts
 * exceptions.
 */
using System;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Common
{
    public interface IAppStateService
    {
        void RegisterService();
        void UnregisterService();

        event EventHandler<GenericEventArgs<VsException>> OnAppCriticalIssue;
        event EventHandler<GenericEventArgs<Subscription>> OnSubscribeExpired;

        bool IsMachineSuspend { get; }

        void HandleException(Exception exception);
    }
}
