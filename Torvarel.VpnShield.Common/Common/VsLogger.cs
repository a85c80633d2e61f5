/*
 * Filters log entries by a flag mask of enabled levels and writes each kept entry to the Windows
 * event log. An event source is registered and released around every single entry. Debug and
 * Information both become information events, while Warning and Error keep their own event types.
 * Configure replaces the mask that Write tests.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Torvarel.VpnShield.Common.Tools.Wel;

namespace Torvarel.VpnShield.Common
{
    /// <summary>
    /// Logger levels; a configured level is a combination of these flags.
    /// </summary>
    [Flags]
    public enum VsLoggerLevel
    {
        Debug = 1,
        Information = 2,
        Warning = 4,
        Error = 8
    }

    /// <summary>
    /// Writes each enabled entry to the Windows event log under the product name.
    /// </summary>
    public static class VsLogger
    {
        private const uint EventLogErrorType = 0x1;
        private const uint EventLogWarningType = 0x2;
        private const uint EventLogInformationType = 0x4;

        /// <summary>
        /// All four levels start enabled, so every entry is written until Configure narrows the
        /// mask.
        /// </summary>
        private static VsLoggerLevel _level = VsLoggerLevel.Debug | VsLoggerLevel.Information | VsLoggerLevel.Warning | VsLoggerLevel.Error;

        public static bool IsDebugEnabled
        {
            get { return (_level & VsLoggerLevel.Debug) == VsLoggerLevel.Debug; }
        }

        public static void Configure(VsLoggerLevel level)
        {
            _level = level;
        }

        public static void Debug(string format, params object[] args)
        {
            Write(VsLoggerLevel.Debug, EventLogInformationType, format, args);
        }

        public static void Information(string format, params object[] args)
        {
            Write(VsLoggerLevel.Information, EventLogInformationType, format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            Write(VsLoggerLevel.Warning, EventLogWarningType, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write(VsLoggerLevel.Error, EventLogErrorType, format, args);
        }

        /// <summary>
        /// A failure to reach the event log never reaches the caller; the entry goes to the error
        /// stream instead.
        /// </summary>
        private static void Write(VsLoggerLevel level, uint eventType, string format, object[] args)
        {
            // An entry passes only when its flag is in the mask. With Configure(Warning | Error),
            // a Debug call tests 12 & 1 = 0 and returns.
            if ((_level & level) != level)
            {
                return;
            }

            // Without arguments the format is written verbatim, braces included. The formatting
            // runs outside the try, so a format that does not match its arguments throws to the
            // caller.
            var message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            try
            {
                var handle = WelMethods.RegisterEventSource(null, VsApplication.ProductShortName);
                if (handle == IntPtr.Zero)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                try
                {
                    if (WelMethods.ReportEvent(handle, eventType, 0, 0, IntPtr.Zero, 1, 0, new[] { message }, 0) == 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                finally
                {
                    // Released in finally, so a failed ReportEvent does not leave the source
                    // registered.
                    WelMethods.DeregisterEventSource(handle);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0}: {1} ({2})", level, message, ex.Message);
            }
        }
    }
}
