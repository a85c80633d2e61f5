/*
 * Declares the Win32 calls the program uses to find its window and bring it to the front, to send
 * commands through WM_COPYDATA and to check internet connectivity. It also reads a system metric
 * to choose a tray icon size.
 */
using System;
using System.Runtime.InteropServices;

namespace Torvarel.VpnShield.Common.Utility
{
    /// <summary>
    /// user32 and wininet declarations of the program.
    /// </summary>
    public static class NativeMethods
    {
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// WParam of a WM_COPYDATA that carries a program command.
        /// </summary>
        public const int WM_VS_CMD = 0x0401;

        /// <summary>
        /// System metric index for the width of a small icon.
        /// </summary>
        private const int SM_CXSMICON = 49;

        /// <summary>
        /// The sizes are in ascending order, and GetOptimalIconSize relies on this order to return
        /// the first size that fits.
        /// </summary>
        private static readonly int[] IconSizes = { 16, 20, 24, 32, 64 };

        public enum ShowStyle
        {
            SW_SHOW = 5
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CopyData
        {
            public IntPtr dwData;
            /// <summary>
            /// Byte count of the data the receiver reads from lpData.
            /// </summary>
            public int cbData;
            /// <summary>
            /// Marshaled as a pointer to a null-terminated ANSI string.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref CopyData lParam);

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetGetConnectedState(out int lpdwFlags, int dwReserved);

        /// <summary>
        /// The smallest tray icon size that is not smaller than the system's small icon.
        /// </summary>
        public static int GetOptimalIconSize()
        {
            // For example, a small icon width of 20 returns 20 and 18 returns 20. Anything above
            // 64, such as 96, falls through to 64.
            var size = GetSystemMetrics(SM_CXSMICON);
            foreach (var iconSize in IconSizes)
            {
                if (iconSize >= size)
                {
                    return iconSize;
                }
            }

            return IconSizes[IconSizes.Length - 1];
        }
    }
}
