using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Prohibits the movement (because of a possible refactor) of this method by SmartAssembly when applying
    /// the moved method tool.
    /// Does not prevent the method from being moved if this method is an invocation target of another.
    ///</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DoNotMoveAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoNotMoveAttribute"/> class.
        /// </summary>
        public DoNotMoveAttribute() : base() { }
    }
}
