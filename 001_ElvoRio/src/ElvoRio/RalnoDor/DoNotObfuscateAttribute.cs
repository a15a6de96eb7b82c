using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// Marks an assembly, module, type, field or method to stay with its original name when it is obfuscated by SmartAssembly.
    /// Note: it doesn't prevent it from being pruned.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Field)]
    public sealed class DoNotObfuscateAttribute : Attribute
    {
        /// <summary>
        /// This keeps the name only. Add DoNotPrune as well when the member must also be kept if
        /// unused.
        /// </summary>
        public DoNotObfuscateAttribute() : base() { }
    }
}
