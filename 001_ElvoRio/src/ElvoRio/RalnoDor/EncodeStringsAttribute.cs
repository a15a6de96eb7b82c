using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// EncodeStrings can be applied to a type or a method, in order
    /// to strings within that method, or within all methods contained within that type.
    /// It overrides any existing DoNotEncodeStrings at the method-level.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class EncodeStringsAttribute : Attribute
    {
        /// <summary>
        /// It is the opt-in counterpart of DoNotEncodeStrings, and on a type it reaches every
        /// method inside.
        /// </summary>
        public EncodeStringsAttribute() : base() { }
    }
}
