/*
 * Turns wireless-interface notifications from a shared WlanWatcher and system network-availability
 * changes into two events for subscribers. Both handlers take the same per-instance lock, sleep
 * one second, have the data service reset its interfaces and then raise their event, so
 * notifications to one instance are handled one at a time. RegisterService attaches both sources
 * and UnregisterService detaches them. The watcher is static and bound to the first instance's
 * callback, so wireless notifications always reach that instance.
 */
using System;
using System.Net.NetworkInformation;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Tools.Services
{
	[VsService(typeof (IWlanWatcherService), typeof (WlanWatcherService))]
	public class WlanWatcherService : IWlanWatcherService
	{
		#region Private Properties

		/// <summary>
		/// One watcher for every thread, made by the first constructor.
		/// </summary>
		static WlanWatcher _watcher = null;

		#endregion


		#region Constructors and Destructors

		/// <summary>
		/// Only the first instance creates the watcher; later instances reuse it without rebinding
		/// its callback.
		/// </summary>
		WlanWatcherService()
		{
			if (_watcher == null)
				_watcher = new WlanWatcher(FireWlanStateChanged);
		}

		#endregion


		#region Implementation of IWlanWatcherService

		readonly object _locker = new object();


		IDataService _svcData;

		IDataService SvcData
		{
			// Resolved from the service locator on first use and cached for this instance.
			get { return _svcData ?? (_svcData = VsServicesLocator.GetService<IDataService>()); }
		}


		public event EventHandler<NetworkAvailabilityEventArgs> OnLanStateChanged;

		void FireLanStateChanged(NetworkAvailabilityEventArgs args)
		{
			lock (_locker)
			{
				System.Threading.Thread.Sleep(1000);
				SvcData.ResetInterfaces();

				// The handler is invoked through DynamicInvoke with this service as sender.
				if (OnLanStateChanged != null)
					OnLanStateChanged.DynamicInvoke(this, args);
			}
		}


		public event EventHandler<WlanConnectionStateChangedArgs> OnWlanStateChanged;

		void FireWlanStateChanged(WlanInterface interfaceData, WlanNotification notificationData)
		{
			lock (_locker)
			{
				System.Threading.Thread.Sleep(1000);
				SvcData.ResetInterfaces();


				if (OnWlanStateChanged != null)
				{
					// For these four states the data service is polled before the event fires; any
					// other state raises the event straight away.
					if (notificationData.InterfaceState == WlanState.Connected ||
					    notificationData.InterfaceState == WlanState.Disconnected ||
					    notificationData.InterfaceState == WlanState.Disconnecting ||
					    notificationData.InterfaceState == WlanState.Unclassified)
					{
						var retryer = new RetryHelper(5, 1500);
						retryer.TryDoIt(attempt =>
						{
							VsLogger.Information("Waiting, until network changed state to \"{0}\". Attempt: {1}.",
							                     notificationData.InterfaceState, attempt);

							// The callback returns false once the network is reported available
							// and true while it is not, logging each attempt number.
							if (SvcData.IsNetworkAvailable)
							{
								return false;
							}

							return true;
						});
					}

					OnWlanStateChanged.DynamicInvoke(this, new WlanConnectionStateChangedArgs(interfaceData, notificationData));
				}
			}
		}

		#endregion


		#region Implementation of IService

		void IWlanWatcherService.RegisterService()
		{
			// Registers the shared static watcher, not one owned by this instance.
			_watcher.Register();

			NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailability_Changed;
		}

		void IWlanWatcherService.UnregisterService()
		{
			_watcher.Unregister();

			// Removes only the handler that RegisterService added for this instance.
			NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailability_Changed;
		}


		void OnNetworkAvailability_Changed(object sender, NetworkAvailabilityEventArgs args)
		{
			FireLanStateChanged(args);
		}

		#endregion
	}
}
