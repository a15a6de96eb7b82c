/*
 * A mutable rectangle with decimal position and size that offers integer-rounded views,
 * invariant-culture strings and CSS fragments for placing an element. Every Int property rounds
 * through BFMath.RoundInt, and the Point, Size, Rectangle and ToCssStyle forms are built from
 * those rounded values, while LocationD, SizeD and ToCssStyleD keep the exact decimals. Equality
 * and hashing compare the four decimal fields, not the rounded ones.
 */
using System.Drawing;
namespace ElvoRio
{
	public class BFRectangleD
	{
		/// <summary>
		/// Built by the parameterless constructor, so all four fields are zero.
		/// </summary>
		public static readonly BFRectangleD Empty = new BFRectangleD();
		public decimal X;
		public decimal Y;
		public decimal Width;
		public decimal Height;

		public int XInt { get { return BFMath.RoundInt(X); } }
		public string XString { get { return X.ToStringInvariant(); } }
		public string XIntString { get { return XInt.ToStringInvariant(); } }
		public int YInt { get { return BFMath.RoundInt(Y); } }
		public string YString { get { return Y.ToStringInvariant(); } }
		public string YIntString { get { return YInt.ToStringInvariant(); } }
		public int WidthInt { get { return BFMath.RoundInt(Width); } }
		public string WidthString { get { return Width.ToStringInvariant(); } }
		public string WidthIntString { get { return WidthInt.ToStringInvariant(); } }
		public int HeightInt { get { return BFMath.RoundInt(Height); } }
		public string HeightString { get { return Height.ToStringInvariant(); } }
		public string HeightIntString { get { return HeightInt.ToStringInvariant(); } }
		public Point Location { get { return new Point(XInt, YInt); } }
		public BFPointD LocationD { get { return new BFPointD(X, Y); } }
		public Size Size { get { return new Size(WidthInt, HeightInt); } }

		public BFSizeD SizeD { get { return new BFSizeD(Width, Height); } }
		public BFPublicEnums.BFOrientationEnum Orientation { get { return BFFunctions.GetOrientation(SizeD); } }

		/// <summary>
		/// Maps Y to top and X to left; values are rounded first, so fractional positions are lost
		/// here but kept by ToCssStyleD.
		/// </summary>
		public string ToCssStyle { get { return "top:" + YIntString + "px; left:" + XIntString + "px; width:" + WidthIntString + "px; height:" + HeightIntString + "px;"; } }
		public string ToCssStyleD { get { return "top:" + YString + "px; left:" + XString + "px; width:" + WidthString + "px; height:" + HeightString + "px;"; } }

		public BFRectangleD()
		{
		}

		/// <summary>
		/// Converting int to decimal is exact, so the rectangle holds the same values as the
		/// source.
		/// </summary>
		public BFRectangleD(Rectangle rect)
			: this((decimal)rect.X, (decimal)rect.Y, (decimal)rect.Width, (decimal)rect.Height)
		{
		}

		public BFRectangleD(decimal x, decimal y, decimal width, decimal height)
		{
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		public Rectangle ToRectangle()
		{
			return new Rectangle(XInt, YInt, WidthInt, HeightInt);
		}

		public override string ToString()
		{
			// Shows the rounded integer rectangle, so two unequal rectangles can print the same
			// text.
			return BFFormat.Format(ToRectangle());
		}

		public static bool operator ==(BFRectangleD a, BFRectangleD b)
		{
			return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
		}

		public static bool operator !=(BFRectangleD a, BFRectangleD b)
		{
			return a.X != b.X || a.Y != b.Y || a.Width != b.Width || a.Height != b.Height;
		}

		public override bool Equals(object other)
		{
			if (other == null) return false;
			return X == ((BFRectangleD)other)?.X && Y == ((BFRectangleD)other).Y && Width == ((BFRectangleD)other).Width && Height == ((BFRectangleD)other).Height;
		}

		public bool Equals(BFRectangleD other)
		{
			return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
		}

		/// <summary>
		/// Combines the same four fields that equality compares, so equal rectangles get equal hash
		/// codes.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = X.GetHashCode();
				hashCode = (hashCode * 397) ^ Y.GetHashCode();
				hashCode = (hashCode * 397) ^ Width.GetHashCode();
				hashCode = (hashCode * 397) ^ Height.GetHashCode();
				return hashCode;
			}
		}
	}
}
