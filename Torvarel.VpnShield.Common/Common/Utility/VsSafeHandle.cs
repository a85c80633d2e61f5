using System;
using System.Runtime.InteropServices;

namespace Torvarel.VpnShield.Common.Utility
{
    /// <summary>
    /// Wraps a RAS handle for P/Invoke; RAS handles are ended by hanging up, not by closing, so
    /// releasing the wrapper leaves the connection alone.
    /// </summary>
    public class VsSafeHandle : SafeHandle
    {
        public VsSafeHandle(IntPtr handle)
            : base(IntPtr.Zero, false)
        {
            SetHandle(handle);
        }

        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            return true;
        }
    }
}
