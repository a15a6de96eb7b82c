using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Allows an individual Type, Method or Field to be be renamed to a new targeted name.
    /// You could apply this attribute for every specific type, method or field where you don't wish to
    /// use the General Renaming Rules, which would benefit developers who don't use patterns to name.
    /// their methods.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Field)]
    public sealed class ObfuscateToAttribute : Attribute
    {
        public ObfuscateToAttribute(string newName) : base() { }
    }
}
