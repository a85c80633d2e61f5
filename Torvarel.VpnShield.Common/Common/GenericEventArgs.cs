/*
 * Event data carrying one value of any type. The parameterless constructor leaves Value at
 * default(T).
 */
using System;

namespace Torvarel.VpnShield.Common
{
    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs()
        {
        }

        public GenericEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
