using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// Excludes a type or a method from WatchDox capturing variables.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class DoNotCaptureVariablesAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoNotCaptureVariablesAttribute"/> class.
        /// </summary>
        public DoNotCaptureVariablesAttribute() : base() { }
    }
}
