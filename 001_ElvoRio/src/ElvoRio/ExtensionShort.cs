/*
 * Formats a short using the invariant culture, so the text does not depend on the current culture.
 */
using System.Globalization;

namespace ElvoRio
{
	public static class ExtensionShort
	{
		/// <param name="value">short to ToString.</param>
		public static string ToStringInvariant( this short value )
		{
			return value.ToString( CultureInfo.InvariantCulture );
		}
	}
}
