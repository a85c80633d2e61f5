/*
 * P/Invoke declarations from advapi32 for the Windows event log: register an event source, write
 * entries, release the handle, and query token information.
 */
using System;
using System.Runtime.InteropServices;

namespace Torvarel.VpnShield.Common.Tools.Wel
{
	/// <summary>
	/// SetLastError on each import lets callers read the Win32 error through
	/// Marshal.GetLastWin32Error after a failed call.
	/// </summary>
	internal static class WelMethods
	{
		// Import EventLog API
		[DllImport("advapi32.dll", SetLastError = true, EntryPoint = "RegisterEventSource")]
		public static extern IntPtr RegisterEventSource(string machine, string source);

		/// <summary>
		/// Releases the handle returned by RegisterEventSource, so any ReportEvent call has to come
		/// before it.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true, EntryPoint = "DeregisterEventSource")]
		public static extern bool DeregisterEventSource(IntPtr handle);

		[DllImport("advapi32.dll", SetLastError = true, EntryPoint = "GetTokenInformation")]
		public static extern bool GetTokenInformation(IntPtr handle, TokenInformation token, IntPtr uSid, UInt32 size, out UInt32 tokenSize);

		/// <summary>
		/// CharSet.Unicode binds to ReportEventW and marshals lpStrings as UTF-16, while
		/// RegisterEventSource keeps the default ANSI marshaling.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true, EntryPoint = "ReportEvent", CharSet = CharSet.Unicode)]
		public static extern int ReportEvent(IntPtr hHandle, UInt32 wType, UInt16 wCategory, UInt32 dwEventID, IntPtr uSid, UInt16 wStrings, UInt32 dwDataSize, string[] lpStrings, byte bData);
	}
}
