using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Allows an individual class to be be renamed to a new namespace.  This feature is similar
    /// to the option in the Advanced section of the object renaming tab, where all occurrences
    /// of a namespace are renamed to a single or multiple new namespaces.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        /// <summary>
        /// newName must be a compile-time constant, as attribute arguments always are. Only types
        /// are valid targets.
        /// </summary>
        public ObfuscateNamespaceToAttribute(string newName) : base() { }
    }
}
