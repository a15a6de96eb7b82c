using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    ///  Excludes an assembly, type, method from being processed by the
    ///  member reference proxy method tool.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
        /// <summary>
        /// It is valid from assembly level down to method, but fields and properties are not valid
        /// targets.
        /// </summary>
        public ExcludeFromMemberRefsProxyAttribute() : base() { }
    }
}
