using System;
using System.Globalization;

namespace Torvarel.VpnShield
{
    /// <summary>
    /// String extension methods
    /// </summary>
    public static class StringExt
    {
        /// <summary>
        /// Method returns true when the string holds more than white space.
        /// </summary>
        public static bool IsValid(this string extensible)
        {
            return !string.IsNullOrWhiteSpace(extensible);
        }

        /// <summary>
        /// Method returns true for a null, empty or white-space string.
        /// </summary>
        public static bool IsNotValid(this string extensible)
        {
            return string.IsNullOrWhiteSpace(extensible);
        }

        /// <summary>
        /// Method formats the string with the invariant culture.
        /// </summary>
        public static string FormatFor(this string extensible, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, extensible, args);
        }
    }
}
