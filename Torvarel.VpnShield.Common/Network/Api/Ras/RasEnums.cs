using System;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Network.Api.Ras
{
   /// <summary>
   /// RASEO_* options of RASENTRY.dwfOptions.
   /// </summary>
   [Flags]
   internal enum RasEntryOptions : uint
   {
      SpecificIPAddress = 0x2,
      SpecificNameServers = 0x4,
      RemoteDefaultGateway = 0x10,
      RequireEncryptedPassword = 0x400,
      RequireDataEncryption = 0x1000,
      RequireEap = 0x20000,
      /// <summary>
      /// RASEO_RequirePAP: the password may travel as plain text.
      /// </summary>
      RequirePap = 0x40000
   }

   /// <summary>
   /// RASEO2_* options of RASENTRY.dwfOptions2.
   /// </summary>
   [Flags]
   internal enum RasEntryOptions2 : uint
   {
      DoNotNegotiateMultilink = 0x4,
      UsePreSharedKey = 0x10,
      ReconnectIfDropped = 0x100,
      UseTypicalSettings = 0x800,
      IPv6RemoteDefaultGateway = 0x2000
   }

   internal enum RasEntryType
   {
      Vpn = 2
   }

   internal enum RasFramingProtocol
   {
      Ppp = 1
   }

   internal enum RasEncryptionType
   {
      Require = 1
   }

   [Flags]
   internal enum RasNetworkProtocol
   {
      IpV4 = 0x4,
      IpV6 = 0x8
   }

   [Flags]
   internal enum RasCredentialsMask
   {
      UserName = 0x1,
      Password = 0x2
   }

   /// <summary>
   /// RASCN_* events of RasConnectionNotification.
   /// </summary>
   internal enum ConnectionNotificationType
   {
      Connection = 1,
      Disconnection = 2
   }

   /// <summary>
   /// VS_* values of RASENTRY.dwVpnStrategy that the entry rules test.
   /// </summary>
   internal static class RasVpnStrategy
   {
      public const VpnStrategy L2tpOnly = VpnStrategy.L2tp;
      public const VpnStrategy L2tpFirst = VpnStrategy.L2tpFirst;
      public const VpnStrategy IkeV2Only = VpnStrategy.Ikev2;
      public const VpnStrategy IkeV2First = VpnStrategy.Ikev2First;
   }
}
