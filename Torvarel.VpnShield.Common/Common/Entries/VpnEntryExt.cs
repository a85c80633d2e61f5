/*
 * Reads, creates, changes, deletes, dials and hangs up the single RAS VPN entry behind a VpnEntry.
 * Property changes go through LoadRawProperties and SaveRawProperties, which move a RasEntry
 * structure between unmanaged memory and the RAS phonebook by entry name. The update methods load
 * the current structure, change a few flag bits and write the whole structure back. Credentials
 * are handled separately through VpnCredential and are loaded, saved or deleted alongside the
 * entry. Connect stores the RAS connection handle on the entry, and Disconnect and
 * IsConnectionActive use it.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Utility;
using Torvarel.VpnShield.Network.Api.Ras;

namespace Torvarel.VpnShield.Common.Entries
{
    public static class VpnEntryExt
    {
        /// <summary>
        /// Throws from LoadRawProperties when RAS cannot read the entry, and by then Credential has
        /// already been replaced. Id, Address, Strategy and Device are overwritten from the stored
        /// RAS entry, so values set on the object before the call are lost.
        /// </summary>
        public static void Load(this VpnEntry extensible)
        {
            extensible.Credential = new VpnCredential();
            extensible.Credential.Load(extensible.Name);

            #region RasEntry

            var rasEntry = default(RasEntry);
            LoadRawProperties(extensible.Name, ref rasEntry);

            extensible.Id = rasEntry.guidId;
            extensible.Address = rasEntry.szLocalPhoneNumber;
            extensible.Strategy = rasEntry.dwVpnStrategy;
            extensible.Device = new VpnDevice(rasEntry.szDeviceType, rasEntry.szDeviceName);
            extensible.ReconnectIfDropped = (rasEntry.dwfOptions2 & RasEntryOptions2.ReconnectIfDropped) != 0;

            #endregion
        }

        public static void Create(this VpnEntry extensible)
        {
            // The checks run in the order name, address, device, and each ArgumentException
            // carries only the name of the field that failed.
            if (extensible.Name.IsNotValid())
            {
                throw new ArgumentException("name");
            }

            if (extensible.Address.IsNotValid())
            {
                throw new ArgumentException("address");
            }

            if (extensible.Device == null || extensible.Device.Type.IsNotValid() || extensible.Device.Name.IsNotValid())
            {
                throw new ArgumentException("device");
            }

            // siprawdzenie czy nie istnieje połączenie o danej nazwie
            var retVal = RasNativeMethods.RasValidateEntryName(null, extensible.Name);
            // A nonzero result covers both an invalid name and a name that is already in use, and
            // in either case nothing is written.
            if (retVal != 0)
            {
                throw RasHelper.TryCreateException(retVal, VsErrorType.Entry_CreateFailed, extensible.Id, extensible.Name);
            }

            #region RasEntry

            var rasEntry = default(RasEntry);
            // Any field not assigned below keeps whatever Init leaves in it.
            rasEntry.Init();

            // łączenie szybkiego wybierania - nie używane
            rasEntry.szAreaCode = null;
            rasEntry.dwChannels = 0;
            rasEntry.dwCountryCode = 0;
            rasEntry.dwCountryID = 0;
            rasEntry.dwCustomAuthKey = 0;
            rasEntry.szCustomDialDll = null;

            //połączenie VPN
            rasEntry.szLocalPhoneNumber = extensible.Address;
            rasEntry.dwVpnStrategy = extensible.Strategy;
            rasEntry.szDeviceType = extensible.Device.Type;
            rasEntry.szDeviceName = extensible.Device.Name;

            rasEntry.dwType = RasEntryType.Vpn;
            // RAS redials up to three times and counts the pause of 60 in seconds.
            rasEntry.dwRedialCount = 3; //dwRedialCount
            rasEntry.dwRedialPause = 60; //dwRedialPause
            rasEntry.dwFramingProtocol = RasFramingProtocol.Ppp;

            // wymuszane szyfrowanie wszystkich połączeń, niezależnie od serwera
            rasEntry.dwEncryptionType = RasEncryptionType.Require;

            // protokoły wybierane przez system, automatyczny wybór nie wszystkie serwery mogą przyjąć reguły automatyczne
            rasEntry.dwfNetProtocols |= RasNetworkProtocol.IpV4;

            // protokoły wybierane przez system, automatyczny wybór nie wszystkie serwery mogą przyjąć reguły automatyczne
            rasEntry.dwfNetProtocols |= RasNetworkProtocol.IpV6;

            // protokoły wybierane przez system, wymuszanie protokołów wybranych poniżej
            rasEntry.dwfOptions |= RasEntryOptions.SpecificIPAddress;

            // protokoły wybierane przez system, wymuszanie protokołów wybranych poniżej
            rasEntry.dwfOptions |= RasEntryOptions.SpecificNameServers;

            // wymagana autentykacja - zawsze
            rasEntry.dwfOptions |= RasEntryOptions.RequireEncryptedPassword;

            // jeśli szyfrowanie danych opcjonalne to IKEv2 (IPsec 2 i HTTPS) ma większy priorytet niż L2TP+IpSEC i EAP
            if (rasEntry.dwVpnStrategy == RasVpnStrategy.IkeV2First || rasEntry.dwVpnStrategy == RasVpnStrategy.IkeV2Only)
            {
                // IKEv2 strategies require data encryption and EAP and drop PAP. Other strategies
                // keep only the options set above.
                rasEntry.dwfOptions |= RasEntryOptions.RequireDataEncryption; // wymaga silnego szyfrowania danych
                rasEntry.dwfOptions |= RasEntryOptions.RequireEap; // wymaga by EAP powodował szyfrowanie danych
                rasEntry.dwfOptions &= ~RasEntryOptions.RequirePap; // wyłączenie autentykacji hasła w postaci czystego tekstu
            }

            // używanie domyślnej bramy sieci dla połączenia
            rasEntry.dwfOptions |= RasEntryOptions.RemoteDefaultGateway;

            // używanie domyślnej bramy IPv6 nawiązanego połączenia internetowego
            rasEntry.dwfOptions2 |= RasEntryOptions2.IPv6RemoteDefaultGateway;

            // używanie pojedyńczego połączenia multiplexing
            rasEntry.dwfOptions2 |= RasEntryOptions2.DoNotNegotiateMultilink;

            // używanie typowych ustawień - opceja ta rozwija się do: NegotiateSoftwareCompression,ModemLights,ShowDialingProgress, jeśli ustawione do obsługi Wins utwórz lmhosts
            rasEntry.dwfOptions2 |= RasEntryOptions2.UseTypicalSettings;

            // używanie klucza PSK przy L2TP
            if (rasEntry.dwVpnStrategy == RasVpnStrategy.L2tpFirst || rasEntry.dwVpnStrategy == RasVpnStrategy.L2tpOnly)
            {
                // L2TP strategies set the pre-shared-key flag, and UpdateStrategy sets or clears
                // this flag to match when the strategy changes later.
                rasEntry.dwfOptions2 |= RasEntryOptions2.UsePreSharedKey;
            }

            // zapamiętanie ustawień
            SaveRawProperties(extensible.Name, rasEntry);

            #endregion

            // The credential is saved only after the RAS entry has been written, and only when it
            // has a user name. A failing SaveRawProperties throws before this point, so no
            // credential is stored in that case.
            var credential = extensible.Credential;
            if (credential != null && credential.UserName.IsValid())
            {
                credential.Save(extensible.Name);
            }
        }

        /// <summary>
        /// When the object carries no credential, the stored one is looked up by name. The
        /// credential is removed before the RAS entry, so if RasDeleteEntry then fails, the
        /// exception is thrown with the credential already deleted.
        /// </summary>
        public static void Delete(this VpnEntry extensible)
        {
            // usuawnie danych logowania jeśli wcześniej nie były wprowadzone
            var credential = extensible.Credential;
            if (credential == null)
            {
                credential = new VpnCredential();
                credential.Load(extensible.Name, false);
            }

            if (credential.UserName.IsValid())
            {
                credential.Delete(extensible.Name);
            }

            // Uses the entry's own PhoneBook, while the property calls in this class pass a null
            // phonebook.
            var retVal = RasNativeMethods.RasDeleteEntry(extensible.PhoneBook, extensible.Name);
            if (retVal != 0)
            {
                throw RasHelper.TryCreateException(retVal, VsErrorType.Entry_DeleteFailed, extensible.Id, extensible.Name);
            }
        }

        /// <summary>
        /// Changes only the strategy and the pre-shared-key flag, and every other option stays as
        /// stored, including those that Create sets by strategy. A loaded entry with an empty guid
        /// counts as missing, and the method only logs it.
        /// </summary>
        public static void UpdateStrategy(this VpnEntry extensible, VpnStrategy newStrategy)
        {
            var rasEntry = default(RasEntry);
            LoadRawProperties(extensible.Name, ref rasEntry);

            if (rasEntry.guidId == Guid.Empty)
            {
                VsLogger.Error("Entry \"{0}\" not found.", extensible);
                return;
            }

            // The strategy is unchanged, so nothing is saved.
            if (rasEntry.dwVpnStrategy == newStrategy)
            {
                VsLogger.Information("Strategy {0} for \"{1}\" already installed.", newStrategy, extensible);
                return;
            }

            rasEntry.dwVpnStrategy = newStrategy;
            if (rasEntry.dwVpnStrategy == RasVpnStrategy.L2tpFirst || rasEntry.dwVpnStrategy == RasVpnStrategy.L2tpOnly)
            {
                rasEntry.dwfOptions2 |= RasEntryOptions2.UsePreSharedKey;
            }
            else
            {
                rasEntry.dwfOptions2 &= ~RasEntryOptions2.UsePreSharedKey;
            }

            SaveRawProperties(extensible.Name, rasEntry);
        }

        /// <summary>
        /// Logs and returns without saving when the entry is missing or when the flag already has
        /// the requested value.
        /// </summary>
        public static void UpdateReconnectIfDropped(this VpnEntry extensible, bool reconnectIfDropped)
        {
            var rasEntry = default(RasEntry);
            LoadRawProperties(extensible.Name, ref rasEntry);

            if (rasEntry.guidId == Guid.Empty)
            {
                VsLogger.Error("Entry \"{0}\" not found.", extensible);
                return;
            }

            if (reconnectIfDropped)
            {
                if ((rasEntry.dwfOptions2 & RasEntryOptions2.ReconnectIfDropped) != 0)
                {
                    VsLogger.Information("Option \"ReconnectIfDropped\" for \"{0}\" already installed.", extensible);
                    return;
                }

                rasEntry.dwfOptions2 |= RasEntryOptions2.ReconnectIfDropped;
            }
            else
            {
                if ((rasEntry.dwfOptions2 & RasEntryOptions2.ReconnectIfDropped) == 0)
                {

                    VsLogger.Information("Option \"ReconnectIfDropped\" for \"{0}\" already removed.", extensible);
                    return;
                }

                // XOR clears the bit here because this branch is reached only when the bit is set.
                rasEntry.dwfOptions2 ^= RasEntryOptions2.ReconnectIfDropped;
            }


            SaveRawProperties(extensible.Name, rasEntry);
        }

        /// <summary>
        /// An entry without an id or a name is not valid; neither is a missing one.
        /// </summary>
        public static bool IsNotValid(this VpnEntry extensible)
        {
            return extensible == null || extensible.Id == Guid.Empty || extensible.Name.IsNotValid();
        }

        /// <summary>
        /// An entry that VPN Shield created from the subscription's servers.
        /// </summary>
        public static bool IsDefinedVpn(this VpnEntry extensible)
        {
            // The answer depends only on Id, and the settings service is resolved on every call.
            return VsServicesLocator.GetService<ISettingsService>().IsDefinedVpn(extensible.Id);
        }

        /// <summary>
        /// The user's own entry: any entry VPN Shield did not create.
        /// </summary>
        public static bool IsCustomVpn(this VpnEntry extensible)
        {
            return !extensible.IsDefinedVpn();
        }

        /// <summary>
        /// Dials the entry with its stored credential and keeps the connection handle; an entry
        /// that is still connected is left as it is.
        /// </summary>
        public static void Connect(this VpnEntry extensible)
        {
            // A handle from an earlier connection that RAS no longer reports is ignored and
            // replaced by a new dial.
            if (extensible.ConnectionHandle != null && extensible.IsConnectionActive())
            {
                return;
            }

            var credential = extensible.Credential;
            if (credential == null)
            {
                credential = new VpnCredential();
                credential.Load(extensible.Name, false);
            }

            var dialParams = default(RasDialParams);
            dialParams.Init();
            dialParams.szEntryName = extensible.Name;
            dialParams.szUserName = credential.UserName;
            dialParams.szPassword = credential.Password;

            IntPtr handle;
            // No notifier is passed, so RasDial runs synchronously and returns only after the dial
            // has finished.
            var retVal = RasNativeMethods.RasDial(IntPtr.Zero, extensible.PhoneBook, ref dialParams, 0, IntPtr.Zero, out handle);
            if (retVal != 0)
            {
                // RAS can return a handle even when the dial fails. Hanging it up releases that
                // connection before the exception is thrown.
                if (handle != IntPtr.Zero)
                {
                    RasNativeMethods.RasHangUp(new VsSafeHandle(handle));
                }

                throw RasHelper.TryCreateException(retVal, VsErrorType.ConnectVpn, extensible.Id, extensible.Name);
            }

            extensible.ConnectionHandle = new VsSafeHandle(handle);
        }

        /// <summary>
        /// Hangs up the entry's connection and waits, up to three seconds, until RAS reports it
        /// gone.
        /// </summary>
        public static void Disconnect(this VpnEntry extensible)
        {
            if (extensible.ConnectionHandle == null)
            {
                return;
            }

            var retVal = RasNativeMethods.RasHangUp(extensible.ConnectionHandle);
            if (retVal != 0)
            {
                throw RasHelper.TryCreateException(retVal, VsErrorType.DisconnectVpn, extensible.Id, extensible.Name);
            }

            // Polls every 100 ms for at most 30 tries, 3 s in total. The handle is cleared
            // afterwards even if RAS still reports the connection.
            for (var attempt = 0; attempt < 30 && extensible.IsConnectionActive(); attempt++)
            {
                Thread.Sleep(100);
            }

            extensible.ConnectionHandle = null;
        }

        #region Raw Entry Objects

        /// <summary>
        /// Resets the caller's rasEntry at the start. If RAS fails with an error other than 603,
        /// the caller's structure is therefore left at its default value while the exception
        /// propagates.
        /// </summary>
        private static void LoadRawProperties(string entryName, ref RasEntry rasEntry)
        {
            rasEntry = default(RasEntry);

            //Collect from the tool provided by the OS 
            var bufferSize = new IntPtr(RasEntry.GetSize());

            var retryRas = true;

            while (retryRas)
            {
                retryRas = false;

                var raw = default(RasEntry);
                raw.Init();

                var ptr = IntPtr.Zero;
                try
                {
                    ptr = Marshal.AllocHGlobal(bufferSize);
                    Marshal.StructureToPtr(raw, ptr, true);

                    // On 603, RasGetEntryProperties writes the size it needs into bufferSize. The
                    // continue then starts a new pass with that size after the finally block frees
                    // the current buffer.
                    var ret = RasNativeMethods.RasGetEntryProperties(null, entryName, ptr, ref bufferSize, IntPtr.Zero, IntPtr.Zero);
                    if (ret == 0) // ERROR_SUCCESS
                    {
                        rasEntry = ptr.ToStructure<RasEntry>();
                        return;
                    }

                    if (ret == 603) //[ERROR_BUFFER_TOO_SMALL; 603; (0x25B)]
                    {
                        retryRas = true;
                        continue;
                    }

                    throw RasHelper.TryCreateException(ret, VsErrorType.Entry_LoadPropertyFailed, Guid.Empty, entryName);
                }
                finally
                {
                    ptr.Free();
                }
            }
        }

        /// <summary>
        /// Writes the whole structure back, so every field the caller did not change is saved
        /// exactly as it was loaded. The device information is rebuilt from the entry's own device
        /// type and name.
        /// </summary>
        private static void SaveRawProperties(string entryName, RasEntry entry)
        {
            var device = new RasDevice
            {
                szDeviceType = entry.szDeviceType,
                szDeviceName = entry.szDeviceName,
            };
            device.Init();

            var devicePtr = IntPtr.Zero;
            var entryPtr = IntPtr.Zero;
            try
            {
                devicePtr = Marshal.AllocHGlobal(device.dwSize);
                Marshal.StructureToPtr(device, devicePtr, true);

                entryPtr = Marshal.AllocHGlobal(entry.dwSize);
                Marshal.StructureToPtr(entry, entryPtr, true);

                // The same dwSize values that sized the two allocations are passed to RAS as the
                // structure sizes.
                var ret = RasNativeMethods.RasSetEntryProperties(null, entryName, entryPtr, entry.dwSize, devicePtr,
                    device.dwSize);
                if (ret != 0)
                {
                    throw RasHelper.TryCreateException(ret, VsErrorType.Entry_SavePropertyFailed, Guid.Empty,
                        entryName);
                }
            }
            finally
            {
                devicePtr.Free();
                entryPtr.Free();
            }
        }

        #endregion

        /// <summary>
        /// Any successful RasGetConnectStatus counts as active, and the returned status itself is
        /// never read. Every error, including an invalid or stale handle, gives false.
        /// </summary>
        private static bool IsConnectionActive(this VpnEntry extensible)
        {
            var connectStatusPtr = IntPtr.Zero;
            try
            {
                var connectStatus = default(RasConnectionStatus);
                connectStatus.Init();

                connectStatusPtr = Marshal.AllocHGlobal(connectStatus.dwSize);
                Marshal.StructureToPtr(connectStatus, connectStatusPtr, true);

                var retVal = RasNativeMethods.RasGetConnectStatus(extensible.ConnectionHandle, connectStatusPtr);
                if (retVal == 0)
                {
                    return true;
                }
            }
            finally
            {
                connectStatusPtr.Free();
            }

            return false;
        }
    }
}
