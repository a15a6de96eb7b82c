using System;

namespace ElvoRio.RalnoDor
{
    ///<summary>
    /// Prohibits the seal of the subject class by the class sealing feature of SmartAssembly.
    ///</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotSealTypeAttribute : Attribute
    {
        /// <summary>
        /// Use it on classes meant to be subclassed, so they are not made sealed.
        /// </summary>
        public DoNotSealTypeAttribute() : base() { }
    }
}
