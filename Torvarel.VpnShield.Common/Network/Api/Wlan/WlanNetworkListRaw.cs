/*
 * Header of a native list buffer: an item count, then an index, with the items after it.
 */
namespace Torvarel.VpnShield.Network.Api.Wlan
{
   internal struct WlanNetworkListRaw
   {
      public uint dwNumberOfItems;
      public uint dwIndex;
   }
}
