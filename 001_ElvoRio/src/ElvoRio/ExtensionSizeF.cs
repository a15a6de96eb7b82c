using System.Drawing;

namespace ElvoRio
{
	public static class ExtensionSizeF
	{
		/// <param name="size">The <see cref="SizeF"/> source <see cref="SizeF"/>.</param>
		public static string ToStringBF( this SizeF size )
		{
			// Formats through the same BFFormat routine used for Size and Rectangle.
			return BFFormat.Format( size );
		}
	}
}
