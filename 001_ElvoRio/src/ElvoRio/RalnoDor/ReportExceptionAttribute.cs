using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// This attribute is used to indicate that there's special code in the body of the method for reporting exceptions via
    ///  "RalnoDorWrapper.ReportException(exception)".  It is typically used to give this method priority in the
    ///  exception rich report.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReportExceptionAttribute : Attribute
    {
        /// <summary>
        /// It is limited to methods, so unlike ReportUsage, constructors are not valid targets.
        /// </summary>
        public ReportExceptionAttribute() : base() { }
    }
}
