using System;

namespace ElvoRio.RalnoDor
{
    /// <summary>
    /// This attribute is used to indicate that there's special code in the body of the method for reporting feature usage via
    /// "RalnoDorWrapper.ReportUsage(...)". This is typically used to give such methods priority in the feature usage report.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ReportUsageAttribute : Attribute
    {
        /// <summary>
        /// Both forms are valid, with or without a feature name string.
        /// </summary>
        public ReportUsageAttribute() : base() { }
        public ReportUsageAttribute(string featureName) : base() { }
    }
}
