/*
 * A decimal-precision 2D point that can be offset by integer or decimal sizes, compared by value,
 * converted to System.Drawing points and serialized with MessagePack. The coordinates live in the
 * two private keyed fields, and the X and Y properties are excluded from serialization so each
 * value is written once.
 */
using System;
using MessagePack;
using MessagePack.Formatters;
using Newtonsoft.Json;
namespace ElvoRio
{
	[Serializable]
	[MessagePackObject]
	public struct BFPointD
	{
        [Key(0)] decimal x;
        [Key(1)] decimal y;

		public BFPointD(decimal x, decimal y)
		{
			this.x = x;
			this.y = y;
		}

        [IgnoreMember]
		public bool IsEmpty => x == 0 && y == 0;

        [IgnoreMember]
        public decimal X { get { return x; } set { x = value; } }

        [IgnoreMember]
		public decimal Y { get { return y; } set { y = value; } }

		/// <summary>
		/// Never assigned, so it holds the default (0, 0) and IsEmpty is true for it.
		/// </summary>
		public static readonly BFPointD Empty;

		public static BFPointD operator +(BFPointD pt, System.Drawing.Size sz) { return Add(pt, sz); }
		public static BFPointD operator -(BFPointD pt, System.Drawing.Size sz) { return Subtract(pt, sz); }
		public static BFPointD operator +(BFPointD pt, BFSizeD sz) { return Add(pt, sz); }
		public static BFPointD operator -(BFPointD pt, BFSizeD sz) { return Subtract(pt, sz); }
		public static bool operator ==(BFPointD left, BFPointD right) { return left.X == right.X && left.Y == right.Y; }
		public static bool operator !=(BFPointD left, BFPointD right) { return !(left == right); }

		/// <summary>
		/// Integer size components widen to decimal exactly, so (1.5, 2) plus Size(3, 4) gives
		/// (4.5, 6).
		/// </summary>
		public static BFPointD Add(BFPointD pt, System.Drawing.Size sz) { return new BFPointD(pt.X + sz.Width, pt.Y + sz.Height); }
		public static BFPointD Subtract(BFPointD pt, System.Drawing.Size sz) { return new BFPointD(pt.X - sz.Width, pt.Y - sz.Height); }
		public static BFPointD Add(BFPointD pt, BFSizeD sz) { return new BFPointD(pt.X + sz.Width, pt.Y + sz.Height); }
		public static BFPointD Subtract(BFPointD pt, BFSizeD sz) { return new BFPointD(pt.X - sz.Width, pt.Y - sz.Height); }

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (!(obj is BFPointD)) return false;
			var other = (BFPointD)obj;
			return other.X == X && other.Y == Y && other.GetType().Equals(GetType());
		}

		public System.Drawing.Point ToPoint()
		{
			// Math.Round on decimal rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4; a
			// value outside the int range makes the cast throw OverflowException.
			return new System.Drawing.Point((int)Math.Round(X), (int)Math.Round(Y));
		}
		public System.Drawing.PointF ToPointF()
		{
			return new System.Drawing.PointF((float)X, (float)Y);
		}

		public override int GetHashCode() { unchecked { return (X.GetHashCode() * 397) ^ Y.GetHashCode(); } }

		public override string ToString()
		{
            // Uses the current culture, so the decimal separator can differ from the invariant
            // strings used by the other size types.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{{X={0}, Y={1}}}", x, y);
		}
	}
}
