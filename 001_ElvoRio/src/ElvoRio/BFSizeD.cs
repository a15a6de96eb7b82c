/*
 * Decimal width/height value with conversions from and to drawing sizes, a rounded CSS fragment,
 * orientation lookup and value equality. Integer views round through BFMath.RoundInt, and ToSize
 * and the CSS string use those rounded values.
 */
using System;
using System.Drawing;
namespace ElvoRio
{
	public struct BFSizeD
	{
		public decimal Width;
		public decimal Height;
		public static readonly BFSizeD Empty;

		public int WidthInt { get { return BFMath.RoundInt(Width); } }
		public string WidthIntString { get { return WidthInt.ToStringInvariant(); } }
		public int HeightInt { get { return BFMath.RoundInt(Height); } }
		public string HeightIntString { get { return HeightInt.ToStringInvariant(); } }

		public string ToWidthHeightCSS { get { return "width:" + WidthIntString + "px; height:" + HeightIntString + "px;"; } }

		public BFSizeD(decimal width, decimal height)
		{
			Width = width;
			Height = height;
		}

		public BFSizeD(Size size)
		{
			Width = size.Width;
			Height = size.Height;
		}
		/// <summary>
		/// Casting float to decimal throws OverflowException for NaN, infinity or magnitudes beyond
		/// the decimal range.
		/// </summary>
		public BFSizeD(SizeF size)
		{
			Width = (decimal)size.Width;
			Height = (decimal)size.Height;
		}

		public Size ToSize()
		{
			return new Size(WidthInt, HeightInt);
		}

		public BFPublicEnums.BFOrientationEnum Orientation { get { return BFFunctions.GetOrientation(this); } }

		public override String ToString()
		{
			return BFFormat.Format(this);
		}

		/// <summary>
		/// Swaps the fields of the variable it is called on and also returns the swapped value.
		/// </summary>
		public BFSizeD SwapWidthHeight()
		{
			var t = Width;
			Width = Height;
			Height = t;
			return this;
		}

		public static Boolean operator ==(BFSizeD a, BFSizeD b)
		{
			return a.Width == b.Width && a.Height == b.Height;
		}
		public static Boolean operator !=(BFSizeD a, BFSizeD b)
		{
			return a.Width != b.Width || a.Height != b.Height;
		}

		public override Boolean Equals(object other)
		{
			if (other == null) return false;
			return Width == ((BFSizeD)other).Width && Height == ((BFSizeD)other).Height;
		}

		public Boolean Equals(BFSizeD other)
		{
			return Width == other.Width && Height == other.Height;
		}

		/// <summary>
		/// Uses the same two fields as equality, so equal sizes hash alike.
		/// </summary>
		public override Int32 GetHashCode()
		{
			unchecked
			{
				int hashCode = Width.GetHashCode();
				hashCode = (hashCode * 397) ^ Height.GetHashCode();
				return hashCode;
			}
		}
	}
}
