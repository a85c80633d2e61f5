using System.Globalization;

namespace System
{
    /// <summary>
    /// DateTime extension methods
    /// </summary>
    public static class DateTimeExt
    {
        /// <summary>
        /// Method returns DateTime as ISO8601 UTC string format.
        /// </summary>
        /// <param name="extensible">DateTime object</param>
        public static string ToIso8601(this DateTime extensible)
        {
            // "s" gives the sortable form without a zone, e.g. 2020-05-01T13:45:00, then "Z" is
            // appended; the value is not converted to UTC here, so callers must pass a UTC time.
            return extensible.ToString("s", CultureInfo.InvariantCulture) + "Z";
        }
    }
}
