/*
 * Fills a WlanInterfaces collection with each wireless interface and the networks it can see. Load
 * reuses the shared WlanConnection and opens it when it is closed. It enumerates interfaces with
 * WlanEnumInterfaces, asks WlanGetAvailableNetworkList for each one's networks, and converts the
 * raw records through ToWlanInterface. Both lists live in native memory that is released with
 * WlanFreeMemory in finally blocks, and errors are logged rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Network.Api.Wlan;

namespace Torvarel.VpnShield.Common.Entries
{
    public static class WlanInterfacesExt
    {
        public static void Load(this WlanInterfaces extensible)
        {
            var wlanConnection = WlanConnection.Instance;
            if (wlanConnection.IsClosed)
            {
                wlanConnection.Open();
                // Open logs instead of throwing, so the state is checked again, and Load returns
                // with nothing added if the connection is still closed.
                if (wlanConnection.IsClosed)
                {
                    return;
                }
            }

            var retVal = 0;
            var ppInterfaceList = new IntPtr();
            try
            {
                retVal = WlanNativeMethods.WlanEnumInterfaces(wlanConnection.Handle, IntPtr.Zero, out ppInterfaceList);
                if (retVal != 0)
                {
                    VsLogger.Warning("WlanInterfacesExt (WlanNativeMethods.WlanEnumInterfaces): {0}",
                        new Win32Exception(retVal));
                    return;
                }

                var listInterfaces = ppInterfaceList.ToStructure<WlanInterfaceInfoList>();
                if (listInterfaces.dwNumberOfItems == 0)
                {
                    VsLogger.Information("Interfaces not found.");
                    return;
                }

                var infoRaw = new WlanInterfaceRaw();
                // The item array follows the list header in the same block, so item i starts at
                // base + header size + i × item size. For example, with an 8-byte header and
                // 532-byte items, item 2 would start 8 + 1064 = 1072 bytes after base.
                var pItemList = ppInterfaceList.ToInt64() + Marshal.SizeOf(listInterfaces);
                for (var i = 0; i < listInterfaces.dwNumberOfItems; ++i, pItemList += Marshal.SizeOf(infoRaw))
                {
                    infoRaw = new IntPtr(pItemList).ToStructure<WlanInterfaceRaw>();

                    var pNetworkList = IntPtr.Zero;
                    try
                    {
                        retVal = WlanNativeMethods.WlanGetAvailableNetworkList(wlanConnection.Handle,
                            infoRaw.InterfaceGuid, WlanGetAvailableNetworkFlags.AllAdhocProfiles, IntPtr.Zero,
                            out pNetworkList);

                        WlanNetworkRaw[] networkRaw = null;
                        // When the network list cannot be read, networkRaw stays null and the
                        // interface is still added, without networks.
                        if (retVal == 0) //First network
                        {
                            var networks = pNetworkList.ToStructure<WlanNetworkListRaw>();
                            var pNetworkItems = pNetworkList.ToInt64() + Marshal.SizeOf(typeof(WlanNetworkListRaw));
                            // Uses the same layout as the interface list: the network records
                            // start right after the list header.
                            networkRaw = new IntPtr(pNetworkItems).ToStructure<WlanNetworkRaw>(networks.dwNumberOfItems);
                        }

                        extensible.Add(infoRaw.ToWlanInterface(networkRaw));
                    }
                    finally
                    {
                        if (pNetworkList != IntPtr.Zero)
                        {
                            WlanNativeMethods.WlanFreeMemory(pNetworkList);
                        }

                        pNetworkList = IntPtr.Zero;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, and interfaces added before it stay in the
                // collection.
                VsLogger.Error("Failed durring load Wlan Interface {0}", ex);
            }
            finally
            {
                if (ppInterfaceList != IntPtr.Zero)
                {
                    WlanNativeMethods.WlanFreeMemory(ppInterfaceList);
                }

                ppInterfaceList = IntPtr.Zero;
            }
        }
    }
}
