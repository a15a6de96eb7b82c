using System;

namespace ElvoRio
{
    public static class ExtensionUIntPtr
    {
        public static string ToStringBF(this UIntPtr value)
        {
            return BFFormat.Format(value);
        }

        /// <summary>
        /// Converts an UInt64 UIntPtr to IntPtr.
        /// On 32bit, this will remove the digits represented by overflow.
        /// </summary>
        public static IntPtr ToIntPtr(this UIntPtr value)
        {
            try
            {
                // Convert to .NET IntPtr
                if (UIntPtr.Size == 4)
                {
                    return new IntPtr((int)value.ToUInt32());
                }
                else
                {
                    return new IntPtr((long)value.ToUInt64());
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and IntPtr.Zero is returned, so callers cannot tell a
                // failure from an actual zero.
                BFLog.Write("ExtensionIntPtr", "ToIntPtr", "Value: " + value.ToUInt64().ToStringInvariant(), ex, "ToIntPtr");
                return IntPtr.Zero;
            }
        }
    }
}
