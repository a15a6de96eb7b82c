using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    ///DoNotObfuscateControlFlow can be applied on a type or a method, in order
    ///to prevent the methods from being obfuscated by the "Obfuscate
    ///InternalControlFlow" feature in SmartAssembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        public DoNotObfuscateControlFlowAttribute() : base() { }
    }
}
