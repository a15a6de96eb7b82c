using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    ///DoNotEncodeStrings can be applied to an assembly, module, type or method.
    ///This attribute stops SmartAssembly encoding strings in a method.
    ///This is generally added automatically by SmartAssembly when adding
    ///a 'try' cach block that may cause a field to be write-encoded and also
    ///read-encoded in a 'finally' block.
    ///</summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotEncodeStringsAttribute : Attribute
    {
        /// <summary>
        /// It holds no state, so only its presence matters. It is valid from assembly level down to
        /// a single method.
        /// </summary>
        public DoNotEncodeStringsAttribute() : base() { }
    }
}
