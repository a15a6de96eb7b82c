using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Prohibits the movement of all the methods of this class which targeted for the move (because of a possible refactoring).
    ///</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotMoveMethodsAttribute : Attribute
    {
        /// <summary>
        /// This is the class-level form of DoNotMove and covers every method of the class at once.
        /// </summary>
        public DoNotMoveMethodsAttribute() : base() { }
    }
}
