using System;
using System.Reflection;

namespace Torvarel.VpnShield.Common
{
    /// <summary>
    /// Readable text of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VsFieldInfoAttribute : Attribute
    {
        public string Description { get; set; }

        /// <summary>
        /// Returns the member's description, or its name when it has none.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var info = field == null ? null : field.GetCustomAttribute<VsFieldInfoAttribute>();
            return info != null && info.Description.IsValid() ? info.Description : value.ToString();
        }
    }
}
