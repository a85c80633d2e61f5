using System.Linq;

namespace Torvarel.VpnShield.Common.Extensions.Custom
{
    public static class VsCopierExt
    {
        /// <summary>
        /// Copies every public property that can be read and written from source to target.
        /// </summary>
        public static void VsCopier<T>(this T target, T source) where T : class
        {
            foreach (var property in typeof(T).GetProperties().Where(item => item.CanRead && item.CanWrite && item.GetIndexParameters().Length == 0))
            {
                property.SetValue(target, property.GetValue(source));
            }
        }
    }
}
