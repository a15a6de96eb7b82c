using System.Drawing;

namespace ElvoRio
{
    /// <summary>
    /// These Color extensions are safe.
    /// </summary>
    public static class ExtensionColor
    {
        /// <summary>
        /// Compares this color to the other color by ARGB value.
        /// </summary>
        /// <param name="color">Color.</param>
        /// <param name="other">Color.</param>
        public static int CompareTo(this Color color, Color other)
        {
            // Sorts by the packed 32-bit ARGB value, so alpha carries the most weight, then red,
            // green and blue.
            return color.ToArgb().CompareTo(other.ToArgb());
        }
    }
}
