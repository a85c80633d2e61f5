/*
 * Integer identifiers for menu entries, grouped by tens per section, with exit at 100.
 */
namespace Torvarel.VpnShield.Tools.Ui
{
	internal struct MenuKeys
	{
		public const int Wlan = 11;

		public const int Subscribe = 12;
		public const int SubscribeMessage = 13;

		public const int DefinedSelectedEntry = 21;
		public const int DefinedEntriesItems = 22;

		public const int CustomSelectedEntry = 30;
		/// <summary>
		/// Begin and End bound a block of five keys, 31 to 35, for custom entries.
		/// </summary>
		public const int CustomEntriesItemsBegin = 31;
		public const int CustomEntriesItemsEnd = 35;

		public const int AppPreferences = 50;

		public const int SystemNetworkPreferences = 60;
		public const int SystemNetworkConnectionsPreferences = 70;

		public const int AppExit = 100;
	}
}
