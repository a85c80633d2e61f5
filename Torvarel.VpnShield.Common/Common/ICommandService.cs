/*
 * Contract that executes a command from a file path and announces subscription changes as
 * VsCommand events.
 */
using System;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Common
{
    public interface ICommandService
    {
        event EventHandler<GenericEventArgs<VsCommand>> OnSubscriptionChanged;

        void Execute(string filePath);
    }
}
