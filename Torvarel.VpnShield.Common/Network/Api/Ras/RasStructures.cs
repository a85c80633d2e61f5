/*
 * Mirrors the Unicode RAS structures as sequential, 4-byte-packed layouts, so the RAS API can read
 * and fill them through P/Invoke. Each structure's Init stores its own marshaled size in dwSize,
 * which RAS reads to tell which layout the caller passes, so Init must run before a structure is
 * handed over. Fixed-length strings are inline character buffers whose lengths come from
 * RasLimits, plus one character for the terminator where the native field has one.
 */
using System;
using System.Runtime.InteropServices;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Network.Api.Ras
{
   /// <summary>
   /// RAS structures of the Windows SDK (ras.h, Unicode, packed to 4 bytes).
   /// </summary>
   internal static class RasLimits
   {
      /// <summary>
      /// Lengths exclude the terminator. An entry name field of MaxEntryName + 1 holds 257 UTF-16
      /// characters, which is 514 bytes inline.
      /// </summary>
      public const int MaxEntryName = 256;
      public const int MaxDeviceType = 16;
      public const int MaxDeviceName = 128;
      public const int MaxPhoneNumber = 128;
      public const int MaxCallbackNumber = 128;
      public const int MaxAreaCode = 10;
      public const int MaxPadType = 32;
      public const int MaxX25Address = 200;
      public const int MaxFacilities = 200;
      public const int MaxUserData = 200;
      public const int MaxDnsSuffix = 256;
      public const int MaxPath = 260;
      public const int UserNameLength = 256;
      public const int PasswordLength = 256;
      /// <summary>
      /// Gives a 16-character domain buffer, so a domain holds at most 15 characters plus the
      /// terminator.
      /// </summary>
      public const int DomainLength = 15;
   }

   /// <summary>
   /// RASENTRYNAMEW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasEntryName
   {
      /// <summary>
      /// Must equal the marshaled size; RAS rejects a structure whose dwSize is stale or zero.
      /// </summary>
      public int dwSize;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxEntryName + 1)]
      public string szEntryName;
      public int dwFlags;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath + 1)]
      public string szPhonebook;

      public void Init()
      {
         dwSize = GetSize();
      }

      /// <summary>
      /// Static so that a byte count for n entries, n * GetSize(), can be computed without an
      /// instance, since the enumeration calls take buffer sizes in bytes.
      /// </summary>
      public static int GetSize()
      {
         return Marshal.SizeOf(typeof(RasEntryName));
      }
   }

   /// <summary>
   /// RASCONNW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasConnection
   {
      public int dwSize;
      /// <summary>
      /// Pointer-sized, so the structure and GetSize differ between 32-bit and 64-bit processes.
      /// </summary>
      public IntPtr hRasConn;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxEntryName + 1)]
      public string szEntryName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceType + 1)]
      public string szDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceName + 1)]
      public string szDeviceName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath)]
      public string szPhonebook;
      public int dwSubEntry;
      /// <summary>
      /// Identifies the phonebook entry the connection belongs to.
      /// </summary>
      public Guid guidEntry;
      public int dwFlags;
      /// <summary>
      /// An 8-byte LUID. With Pack = 4 it is aligned to 4 bytes rather than 8, as ras.h packs it.
      /// </summary>
      public long luid;
      public Guid guidCorrelationId;

      public void Init()
      {
         dwSize = GetSize();
      }

      public static int GetSize()
      {
         return Marshal.SizeOf(typeof(RasConnection));
      }
   }

   /// <summary>
   /// RASDEVINFOW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasDevice
   {
      public int dwSize;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceType + 1)]
      public string szDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceName + 1)]
      public string szDeviceName;

      public void Init()
      {
         // Unlike RasEntryName and RasConnection, this structure has no static GetSize, so its
         // size is only available through Init on an instance.
         dwSize = Marshal.SizeOf(typeof(RasDevice));
      }
   }

   /// <summary>
   /// RASCONNSTATUSW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasConnectionStatus
   {
      public int dwSize;
      /// <summary>
      /// The connection state as a raw RASCONNSTATE number. dwError is nonzero when the attempt has
      /// failed.
      /// </summary>
      public int rasconnstate;
      public int dwError;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceType + 1)]
      public string szDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceName + 1)]
      public string szDeviceName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPhoneNumber + 1)]
      public string szPhoneNumber;

      public void Init()
      {
         dwSize = Marshal.SizeOf(typeof(RasConnectionStatus));
      }
   }

   /// <summary>
   /// RASCREDENTIALSW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasCredentials
   {
      public int dwSize;
      /// <summary>
      /// Selects which string fields RAS reads or fills. With UserName | Password (3), the domain
      /// is ignored.
      /// </summary>
      public RasCredentialsMask dwMask;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.UserNameLength + 1)]
      public string szUserName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.PasswordLength + 1)]
      public string szPassword;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.DomainLength + 1)]
      public string szDomain;

      public void Init()
      {
         dwSize = Marshal.SizeOf(typeof(RasCredentials));
      }
   }

   /// <summary>
   /// RASDIALPARAMSW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasDialParams
   {
      public int dwSize;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxEntryName + 1)]
      public string szEntryName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPhoneNumber + 1)]
      public string szPhoneNumber;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxCallbackNumber + 1)]
      public string szCallbackNumber;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.UserNameLength + 1)]
      public string szUserName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.PasswordLength + 1)]
      public string szPassword;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.DomainLength + 1)]
      public string szDomain;
      public int dwSubEntry;
      /// <summary>
      /// Pointer-sized in the native structure, hence IntPtr rather than int.
      /// </summary>
      public IntPtr dwCallbackId;
      public int dwIfIndex;

      public void Init()
      {
         dwSize = Marshal.SizeOf(typeof(RasDialParams));
      }
   }

   /// <summary>
   /// RASENTRYW
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
   internal struct RasEntry
   {
      /// <summary>
      /// Init must run before the entry goes to RasGetEntryProperties or RasSetEntryProperties.
      /// </summary>
      public int dwSize;
      /// <summary>
      /// Typed as RasEntryOptions, so flags such as RequireEap can be tested directly. Bits not
      /// named in that enum are still kept, because the field holds the full uint.
      /// </summary>
      public RasEntryOptions dwfOptions;
      public int dwCountryID;
      public int dwCountryCode;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxAreaCode + 1)]
      public string szAreaCode;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPhoneNumber + 1)]
      public string szLocalPhoneNumber;
      /// <summary>
      /// Byte offset of the alternate numbers stored after the fixed structure in the same buffer.
      /// The fixed size from GetSize does not count them.
      /// </summary>
      public int dwAlternateOffset;
      /// <summary>
      /// RASIPADDR is four bytes, read here as one int.
      /// </summary>
      public int ipaddr;
      public int ipaddrDns;
      public int ipaddrDnsAlt;
      public int ipaddrWins;
      public int ipaddrWinsAlt;
      public int dwFrameSize;
      public RasNetworkProtocol dwfNetProtocols;
      public RasFramingProtocol dwFramingProtocol;
      /// <summary>
      /// Declared with MaxPath and no extra character, matching how RASENTRYW declares its path
      /// fields.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath)]
      public string szScript;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath)]
      public string szAutodialDll;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath)]
      public string szAutodialFunc;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceType + 1)]
      public string szDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDeviceName + 1)]
      public string szDeviceName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPadType + 1)]
      public string szX25PadType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxX25Address + 1)]
      public string szX25Address;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxFacilities + 1)]
      public string szX25Facilities;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxUserData + 1)]
      public string szX25UserData;
      public int dwChannels;
      public int dwReserved1;
      public int dwReserved2;
      public int dwSubEntries;
      public int dwDialMode;
      public int dwDialExtraPercent;
      public int dwDialExtraSampleSeconds;
      public int dwHangUpExtraPercent;
      public int dwHangUpExtraSampleSeconds;
      public int dwIdleDisconnectSeconds;
      public RasEntryType dwType;
      public RasEncryptionType dwEncryptionType;
      public int dwCustomAuthKey;
      public Guid guidId;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath)]
      public string szCustomDialDll;
      /// <summary>
      /// Holds a VS_* value typed as the entries' VpnStrategy, which the RasVpnStrategy constants
      /// are compared against.
      /// </summary>
      public VpnStrategy dwVpnStrategy;
      public RasEntryOptions2 dwfOptions2;
      public int dwfOptions3;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxDnsSuffix)]
      public string szDnsSuffix;
      public int dwTcpWindowSize;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxPath)]
      public string szPrerequisitePbk;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasLimits.MaxEntryName + 1)]
      public string szPrerequisiteEntry;
      /// <summary>
      /// The layout ends at dwRedialPause, so dwSize reports a structure with only the fields up to
      /// here.
      /// </summary>
      public int dwRedialCount;
      public int dwRedialPause;

      public void Init()
      {
         dwSize = GetSize();
      }

      public static int GetSize()
      {
         return Marshal.SizeOf(typeof(RasEntry));
      }
   }
}
