using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Forces SmartAssembly to obfuscate a member which was previously excluded from obfuscation.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class ForceObfuscateAttribute : Attribute
    {
        /// <summary>
        /// useHashAsName is optional and defaults to false, so the bare attribute form is valid.
        /// </summary>
        public ForceObfuscateAttribute(bool useHashAsName = false): base() { }
    }
}
