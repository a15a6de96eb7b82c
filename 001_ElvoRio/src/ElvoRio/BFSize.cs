/*
 * Integer width/height value with conversions from drawing and decimal sizes, orientation lookup,
 * a CSS fragment and value equality, plus two one-axis pairs holding a position and an extent.
 * Conversions from float or decimal cast directly, so they truncate toward zero rather than round.
 */
using System;
using System.Drawing;
namespace ElvoRio
{
	public struct BFSize
	{
		public int Width;
		public int Height;
		public static readonly BFSize Empty;

		public string WidthString { get { return Width.ToStringInvariant(); } }
		public string HeightString { get { return Height.ToStringInvariant(); } }

		public BFPublicEnums.BFOrientationEnum Orientation { get { return BFFunctions.GetOrientation(ToSize()); } }

		public string ToWidthHeightCSS { get { return "width:" + WidthString + "px;height:" + HeightString + "px;"; } }

		public BFSize(Int32 width, Int32 height)
		{
			Width = width;
			Height = height;
		}

		public BFSize(Size size)
		{
			Width = size.Width;
			Height = size.Height;
		}

		public BFSize(SizeF size)
		{
			// Casting truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
			Width = (Int32)size.Width;
			Height = (Int32)size.Height;
		}

		public BFSize(BFSizeD size)
		{
			// Truncates instead of rounding through BFMath.RoundInt as BFSizeD.ToSize does, so the
			// two conversions can differ for the same BFSizeD; a decimal outside the int range
			// throws OverflowException.
			Width = (Int32)size.Width;
			Height = (Int32)size.Height;
		}

		public Size ToSize()
		{
			return new Size(Width, Height);
		}

		public BFSizeD ToBFSizeD()
		{
			return new BFSizeD(Width, Height);
		}

		public override String ToString()
		{
			return BFFormat.Format(this);
		}

		/// <summary>
		/// Swaps the fields of the variable it is called on and also returns the swapped value.
		/// </summary>
		public BFSize SwapWidthHeight()
		{
			var t = Width;
			Width = Height;
			Height = t;
			return this;
		}

		public static Boolean operator ==(BFSize a, BFSize b)
		{
			return a.Width == b.Width && a.Height == b.Height;
		}
		public static Boolean operator !=(BFSize a, BFSize b)
		{
			return a.Width != b.Width || a.Height != b.Height;
		}

		public override Boolean Equals(object other)
		{
			if (other == null) return false;
			return Width == ((BFSize)other).Width && Height == ((BFSize)other).Height;
		}

		public Boolean Equals(BFSize other)
		{
			return Width == other.Width && Height == other.Height;
		}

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

	/// <summary>
	/// X and Width describe a span along one axis; ToString prints them as "x, width".
	/// </summary>
	public struct BFSize1DX
	{
		public Int32 X;
		public Int32 Width;

		public BFSize1DX(Int32 x, Int32 width)
		{
			X = x;
			Width = width;
		}

		public override String ToString()
		{
			return X.ToStringInvariant() + ", " + Width.ToStringInvariant();
		}
	}

	public struct BFSize1DY
	{
		public Int32 Y;
		public Int32 Height;

		public BFSize1DY(Int32 y, Int32 height)
		{
			Y = y;
			Height = height;
		}

		public override String ToString()
		{
			return Y.ToStringInvariant() + ", " + Height.ToStringInvariant();
		}
	}
}
