using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// Marks a type to stay with its original name when it is obfuscated by SmartAssembly.
    /// It doesn't prevent it from being pruned.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class DoNotObfuscateTypeAttribute : Attribute
    {
        public DoNotObfuscateTypeAttribute() : base() { }
    }
}
