/*
 * Runs WMI queries and collects chosen property values of the returned objects into a caller's
 * list. Execute turns any failure into a logged warning, so callers continue. Values are added in
 * the order in which objects, and then properties, are visited.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Torvarel.VpnShield.Common.Utility
{
    public static class VsWmi
    {
        /// <summary>
        /// Adds the named properties of every object the query returns to ids; a failing query
        /// adds nothing and is only logged.
        /// </summary>
        public static void Execute(List<object> ids, string query, params string[] properties)
        {
            try
            {
                Query(ids, query, properties);
            }
            catch (Exception ex)
            {
                VsLogger.Warning("WMI query \"{0}\" failed: {1}", query, ex.Message);
            }
        }

        private static void Query(List<object> ids, string query, string[] properties)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            {
                // Values added before a failing object stay in ids, because the exception leaves
                // Query midway.
                foreach (var item in searcher.Get())
                {
                    using (item)
                    {
                        foreach (var property in properties)
                        {
                            var value = item.GetValue<string>(property);
                            // Any non-null string passes, so a whitespace-only value is added as
                            // an empty string after Trim.
                            if (value.IsValid())
                            {
                                ids.Add(value.Trim());
                            }
                        }
                    }
                }
            }
        }
    }
}
