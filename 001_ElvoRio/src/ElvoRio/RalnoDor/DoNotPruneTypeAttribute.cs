using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Marks a type so that all of its methods and all of its non-public members
    /// will be considered as used and will not be marked as unused even if they are.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class DoNotPruneTypeAttribute : Attribute
    {
        /// <summary>
        /// This is the type-wide form of DoNotPrune: all methods and non-public members of the type
        /// count as used.
        /// </summary>
        public DoNotPruneTypeAttribute() : base() { }
    }
}
