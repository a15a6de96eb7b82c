using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// ObfuscateControlFlow can be applied to a type or a method,
    /// in order to tell SmartAssembly to obfuscate this method when the
    /// "Obfuscate InternalControlFlow" feature is selected.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ObfuscateControlFlowAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ObfuscateControlFlowAttribute"/> class.
        /// </summary>
        public ObfuscateControlFlowAttribute() : base() { }
    }

}
