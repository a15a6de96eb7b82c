using System.Drawing;

namespace ElvoRio
{
    /// <summary>
    /// These Point extensions are safe.
    /// </summary>
    public static class ExtensionPoint
    {
        /// <summary>
        /// Converts the given point into a string.
        /// </summary>
        public static string ToStringBF(this Point point)
        {
            return BFFormat.Format(point);
        }
    }
}
