using System;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// The program's one client handle of the WLAN service (WlanConnectionExt opens and closes it).
    /// </summary>
    public class WlanConnection
    {
        private static readonly WlanConnection _instance = new WlanConnection();

        private WlanConnection()
        {
        }

        public static WlanConnection Instance
        {
            get { return _instance; }
        }

        public IntPtr Handle { get; private set; }

        public bool IsOpened
        {
            get { return Handle != IntPtr.Zero; }
        }

        public bool IsClosed
        {
            get { return Handle == IntPtr.Zero; }
        }

        public void UpdateState(IntPtr handle)
        {
            Handle = handle;
        }
    }
}
