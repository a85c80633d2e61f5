/*
 * Sources are separate bits combinable with OR; All sets the low sixteen bits.
 */
namespace Torvarel.VpnShield.Network.Api.Wlan
{
   internal enum WlanNotificationSource
   {
      None = 0,
      ACM = 8,
      MSM = 16,
      Security = 32,
      IHV = 64,
      All = 65535
   }
}
