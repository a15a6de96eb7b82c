using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// Prevents the access modifier of the subject type from being changed
    /// to anything not public within SmartAssembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public sealed class StayPublicAttribute : Attribute
    {
        /// <summary>
        /// It applies to types only, delegates included; members are not valid targets.
        /// </summary>
        public StayPublicAttribute() : base() { }
    }
}
