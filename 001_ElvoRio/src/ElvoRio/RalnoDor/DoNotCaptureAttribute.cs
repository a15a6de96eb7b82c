/*
 * Marker attribute with no members, allowed on classes, structs and fields. Any effect comes from
 * code that checks for it.
 */
using System;

namespace ElvoRio.RalnoDor
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field)]
    [DoNotObfuscate]
    [DoNotPrune]
    public sealed class DoNotCaptureAttribute : Attribute
    {
        public DoNotCaptureAttribute() : base() { }
    }
}
