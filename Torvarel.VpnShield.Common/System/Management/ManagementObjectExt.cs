using System;
using System.Globalization;

namespace System.Management
{
    /// <summary>
    /// ManagementBaseObject extension methods
    /// </summary>
    public static class ManagementObjectExt
    {
        /// <summary>
        /// Method returns value of specified type and specified name
        /// </summary>
        /// <typeparam name="T"> Type of returned value </typeparam>
        /// <param name="obj"> ManagementBaseObject object </param>
        /// <param name="name"> Name of value </param>
        /// <returns> Value of type </returns>
        public static T GetValue<T>(this ManagementBaseObject obj, string name)
        {
            // Return value of
            object value = obj[name];

            // Return null - no value
            if (value == null)
            {
                // A missing WMI value gives default(T), so a non-nullable int becomes 0 rather
                // than failing.
                return default(T);
            }
            else
            {
                // Convert to DateTime type
                if ((Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T)) == typeof(DateTime))
                {
                    // WMI returns dates as DMTF strings, which Convert.ChangeType cannot parse, so
                    // they are converted first; works for DateTime and DateTime?.
                    value = ManagementDateTimeConverter.ToDateTime(value.ToString());
                }

                // Convert value using invariant culture because MS sends always in invariant culture
                return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }
}
