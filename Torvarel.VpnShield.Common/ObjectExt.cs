using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield
{
    /// <summary>
    /// Object extension methods
    /// </summary>
    public static class ObjectExt
    {
        /// <summary>
        /// Method returns true for an object that is set; a response also has to hold usable data.
        /// </summary>
        public static bool IsValid(this object extensible)
        {
            var responseData = extensible as IResponseData;
            return responseData != null ? responseData.IsValid() : extensible != null;
        }

        public static bool IsNotValid(this object extensible)
        {
            return !extensible.IsValid();
        }
    }
}
