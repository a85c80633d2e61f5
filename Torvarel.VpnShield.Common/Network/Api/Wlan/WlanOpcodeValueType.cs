/*
 * Filled by WlanQueryInterface to say how a value was set; members number from zero.
 */
namespace Torvarel.VpnShield.Network.Api.Wlan
{
   internal enum WlanOpcodeValueType
   {
      QueryOnly,
      SetByGroupPolicy,
      SetByUser,
      Invalid
   }
}
