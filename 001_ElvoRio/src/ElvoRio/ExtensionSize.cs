using System.Drawing;

namespace ElvoRio
{
	public static class ExtensionSize
	{
		/// <param name="size">The <see cref="Size"/>. original <see cref="Size"/>.</param>
		/// <returns>
		/// A <see cref="BFSize"/>.
		/// </returns>
		public static BFSize ToBFSize( this Size size )
		{
			return new BFSize( size );
		}

		/// <param name="size">The <see cref="Size"/>. original <see cref="Size"/>.</param>
		/// <returns>
		/// A <see cref="BFSizeD"/>.
		/// </returns>
		public static BFSizeD ToBFSizeD( this Size size )
		{
			return new BFSizeD( size );
		}

		/// <param name="size">The <see cref="Size"/> source <see cref="Size"/>.</param>
		public static string ToStringBF( this Size size )
		{
			// The output format comes from BFFormat, not from Size.ToString.
			return BFFormat.Format( size );
		}
	}
}
