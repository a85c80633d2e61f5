using System.Runtime.InteropServices;

namespace System
{
    /// <summary>
    /// IntPtr extension methods for native buffers
    /// </summary>
    public static class IntPtrExt
    {
        /// <summary>
        /// Method copies the structure the pointer points to.
        /// </summary>
        public static T ToStructure<T>(this IntPtr extensible) where T : struct
        {
            return (T)Marshal.PtrToStructure(extensible, typeof(T));
        }

        /// <summary>
        /// Method copies count structures that follow each other in the buffer.
        /// </summary>
        public static T[] ToStructure<T>(this IntPtr extensible, long count) where T : struct
        {
            var size = Marshal.SizeOf(typeof(T));
            var result = new T[count];
            for (long i = 0; i < count; i++)
            {
                result[i] = new IntPtr(extensible.ToInt64() + i * size).ToStructure<T>();
            }

            return result;
        }

        /// <summary>
        /// Method frees a buffer allocated with Marshal.AllocHGlobal; a zero pointer is skipped.
        /// </summary>
        public static void Free(this IntPtr extensible)
        {
            if (extensible != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(extensible);
            }
        }
    }
}
