using System;
using System.ComponentModel;
using System.Globalization;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Network.Api.Ras
{
   internal static class RasHelper
   {
      /// <summary>
      /// Wraps a RAS error code into the application's exception for the entry.
      /// </summary>
      public static VsException TryCreateException(int errorCode, VsErrorType errorType = VsErrorType.Unknown, Guid entryId = default(Guid), string entryName = null)
      {
         var inner = new Win32Exception(errorCode, string.Format(CultureInfo.InvariantCulture, "RAS error {0}", errorCode));
         return new VsException(errorType, entryId, entryName, inner);
      }
   }
}
