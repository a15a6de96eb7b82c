using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// Marks an assembly, module, type, field or method to never be pruned by SmartAssembly if it marked as unused.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Event)]
    public sealed class DoNotPruneAttribute : Attribute
    {
        /// <summary>
        /// It has the widest target list of these markers, including properties, parameters and
        /// events.
        /// </summary>
        public DoNotPruneAttribute() : base() { }
    }
}
