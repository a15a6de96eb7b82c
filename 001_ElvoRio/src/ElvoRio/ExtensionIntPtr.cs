/*
 * Formats pointers with BFFormat and converts a signed pointer to an unsigned one at the process's
 * pointer width.
 */
using System;

namespace ElvoRio
{
    public static class ExtensionIntPtr
    {
        public static string ToStringBF(this IntPtr value)
        {
            return BFFormat.Format(value);
        }

        public static UIntPtr ToUIntPtr(this IntPtr value)
        {
            try
            {
                // IntPtr.Size is 4 in a 32-bit process. The value is then read as an int and its
                // bits are reinterpreted as uint, so -1 becomes the uint maximum in an unchecked
                // context.
                if (IntPtr.Size == 4)
                {
                    return new UIntPtr((uint)value.ToInt32());
                }
                else
                {
                    return new UIntPtr((ulong)value.ToInt64());
                }
            }
            catch (Exception ex)
            {
                BFLog.Write("ExtensionIntPtr", "ToUIntPtr", "Value: " + value.ToInt64().ToStringInvariant(), ex);
                // Any exception, such as an overflow in a checked build, is logged with the value
                // and gives UIntPtr.Zero.
                return UIntPtr.Zero;
            }
        }

    }
}
