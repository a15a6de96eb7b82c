using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace ElvoRio
{
	public static class ExtensionRectangle
	{
		/// <param name="rect">The rect.</param>
		public static Rectangle ToRectangle( this RectangleF rect )
		{
			// The casts truncate toward zero, for example X=2.7 gives 2 and X=-2.7 gives -2, so
			// the result can be up to one pixel off on each edge.
			return new Rectangle( (int) rect.X, (int) rect.Y, (int) rect.Width, (int) rect.Height  );
		}

		/// <param name="rect">The rect.</param>
		public static RectangleF ToRectangleF( this Rectangle rect )
		{
			return new System.Drawing.RectangleF( rect.Location, rect.Size );
		}

		/// <param name="rect">The rect.</param>
		public static string ToStringBF( this Rectangle rect )
		{
			return BFFormat.Format( rect );
		}
		
		/// <summary>
		///Gets the half width value of this System.Drawing.Rectangle but as an int (rounded).By design, rounding is done to the floor.
		///<para/>For example, rect.Width=20, then half width is 10.
		///<para/>For example, rect.Width=21, then half width is 10.
		/// </summary>
		/// <param name="rect">The rect.</param>
		public static int WidthHalf( this Rectangle rect )
		{
			return rect.Width / 2;
		}

		/// <summary>
		///Gets the half height value of this System.Drawing.Rectangle but as an int (rounded).By design, rounding is done to the floor.
		///<para/>For example, rect.Height=20, then half height is 10.
		///<para/>For example, rect.Height=21, then half height is 10.
		/// </summary>
		/// <param name="rect">The rect.</param>
		public static int HeightHalf( this Rectangle rect )
		{
			return rect.Height / 2;
		}

		/// <param name="rect">The rect.</param>
		/// <param name="other">The other.</param>
		public static int IntersectArea( this Rectangle rect, Rectangle other )
		{
			// Non-intersecting rectangles return 0 at once. Intersect would otherwise leave an
			// empty rectangle.
			if( !rect.IntersectsWith( other ) )
			{
				return 0;
			}
			Rectangle intersectRect = rect;
			intersectRect.Intersect( other );
			// The product is an int and can overflow for very large rectangles.
			return intersectRect.Width * intersectRect.Height;
		}
		
		/// <summary>
		///This method is meant to be given to a list and then sorted. Upon return from List.Sort( Comparison ), first item is "highest" on the screen, "lowest" on the screen, "leftmost," or "rightmost."
		///If this System.Drawing.Rectangle and other intersect, then this method will make a decision based on size.
		///<para/>If this System.Drawing.Rectangle and other are the same size, then 0 is returned. A return value == 0 means the values are the same.
		///<para/>If this System.Drawing.Rectangle follows other, then 1 is returned. A return value == 1 means this instance is different and follows other.
		///<para/>If this System.Drawing.Rectangle precedes other, then -1 is returned. A return value == -1 means this instance is different and precedes other.
		/// </summary>
		/// <param name="rect">The rect.</param>
		/// <param name="other">The other.</param>
		public static int CompareTo( this Rectangle rect, Rectangle other )
		{
			string reason;
			// The reason text is discarded here and is only filled in by the worker.
			return CompareToWorker( rect, other, out reason );
		}

		private static int CompareToWorker( Rectangle rect, Rectangle other, out string reason )
		{
			// Equal rectangles return 0, which is the only path that reports "same".
			if( rect == other )
			{
				reason = "Same";
				return 0;
			}
			// For overlapping rectangles the order is top, then left, then width, then height. A
			// pair that matches on all four falls through to the tolerance checks below.
			if( rect.IntersectsWith( other ) )
			{
				//Compare via Top->Bottom, Left->Right, Width, Height.
				if( rect.Top < other.Top )
				{
					reason = "Intersects:Above";
					return -1;
				}
				if( rect.Top > other.Top )
				{
					reason = "Intersects:Below";
					return 1;
				}
				if( rect.Left < other.Left )
				{
					reason = "Intersects:Left";
					return -1;
				}
				if( rect.Left > other.Left )
				{
					reason = "Intersects:Right";
					return 1;
				}
				if( rect.Width < other.Width )
				{
					reason = "Intersects:WidthSmaller";
					return -1;
				}
				if( rect.Width > other.Width )
				{
					reason = "Intersects:WidthLarger";
					return 1;
				}
				if( rect.Height < other.Height )
				{
					reason = "Intersects:HeightSmaller";
					return -1;
				}
				if( rect.Height > other.Height )
				{
					reason = "Intersects:HeightLarger";
					return 1;
				}
			}
			// Uses 5% of this rectangle's height as slack, for example Top=95 and Height=100
			// against other.Bottom=100 still counts as below.
			if( IsValue1GreaterThanOrEqualWithinTolerance( rect.Top, rect.Height, other.Bottom ) )
			{
				reason = "Below";
				return 1;
			}
			if( IsValue1LessThanOrEqualWithinTolerance( rect.Bottom, rect.Height, other.Top ) )
			{
				reason = "Above";
				return -1;
			}
			// This and the next check apply only when positions match exactly but sizes differ,
			// and the smaller rectangle sorts first.
			if( ( rect.X == other.X ) && ( rect.Y == other.Y ) && ( rect.Width != other.Width ) )
			{
				reason = "SamePos:DifferentWidth";
				return rect.Width.CompareTo( other.Width );
			}
			if( ( rect.X == other.X ) && ( rect.Y == other.Y ) && ( rect.Height != other.Height ) )
			{
				reason = "SamePos:DifferentHeight";
				return rect.Height.CompareTo( other.Height );
			}
			// A tie on Left returns -1 for both argument orders, so the comparison is not
			// symmetric in that case.
			if( rect.Left <= other.Left )
			{
				reason = "Left";
				return -1;
			}
			reason = "Other";
			return 1;
		}

		/// <summary>
		/// Each side gets its own slack of 5% of its own size, truncated toward zero, so sizes
		/// under 20 get no slack.
		/// </summary>
		private static bool AreValuesEqualWithinTolerance( int pos1, int size1, int pos2, int size2 )
		{
			decimal decSizeDelta1 = 0.05M * size1,
			decSizeDelta2 = 0.05M * size2;
			// The decimal product is truncated by the int cast, for example 0.05 * 39 = 1.95 gives
			// 1.
			int sizeDelta1 = Math.Abs( (int) decSizeDelta1 );//Must use tolerances - 5% of value.
			int sizeDelta2 = Math.Abs( (int) decSizeDelta2 );//Must use tolerances - 5% of value.
			return
				( pos1 >= ( pos2 - sizeDelta2 ) &&
				pos1 <= ( pos2 + sizeDelta2 ) &&
				pos2 >= ( pos1 - sizeDelta1 ) &&
				pos2 <= ( pos1 + sizeDelta1 ) );
		}

		private static bool IsValue1LessThanWithinTolerance( int pos1, int size1, int pos2 )
		{
			decimal decSizeDelta1 = 0.05M * size1;
			int sizeDelta1 = Math.Abs( (int) decSizeDelta1 );//Must use tolerances - 5% of value.
			return
				( pos1 - sizeDelta1 < pos2 );
		}

		private static bool IsValue1LessThanOrEqualWithinTolerance( int pos1, int size1, int pos2 )
		{
			decimal decSizeDelta1 = 0.05M * size1;
			int sizeDelta1 = Math.Abs( (int) decSizeDelta1 );//Must use tolerances - 5% of value.
			return
				( pos1 - sizeDelta1 <= pos2 );
		}

		private static bool IsValue1GreaterThanWithinTolerance( int pos1, int size1, int pos2 )
		{
			decimal decSizeDelta1 = 0.05M * size1;
			int sizeDelta1 = Math.Abs( (int) decSizeDelta1 );//Must use tolerances - 5% of value.
			return
				( pos1 + sizeDelta1 > pos2 );
		}

		private static bool IsValue1GreaterThanOrEqualWithinTolerance( int pos1, int size1, int pos2 )
		{
			decimal decSizeDelta1 = 0.05M * size1;
			int sizeDelta1 = Math.Abs( (int) decSizeDelta1 );//Must use tolerances - 5% of value.
			return
				( pos1 + sizeDelta1 >= pos2 );
		}

		/// <summary>
		/// Returns a hash of this <see cref="Rectangle"/> hex encoded in all lowercase.
		/// </summary>
		/// <param name="rect">The <see cref="Rectangle"/> to get hash of.</param>
		public static string GetHashSHA1( this Rectangle rect )
		{
			// The four values are joined with commas, so X=1 and Y=23 do not hash the same as X=12
			// and Y=3.
			return BFHash.GetHashSHA1( rect.X.ToStringInvariant() + "," + rect.Y.ToStringInvariant() + "," + rect.Width.ToStringInvariant() + "," + rect.Height.ToStringInvariant(), Encoding.UTF8 );
		}

		/// <param name="rect">The <see cref="Rectangle"/>.</param>
		/// <param name="other">The value to compare with.</param>
		/// <param name="delta">The value range to ignore.</param>
		public static bool IsEqualWithDelta( this Rectangle rect, Rectangle other, int delta )
		{
			// Compares all four edges on their own. Equal-sized rectangles shifted by no more than
			// delta therefore match.
			return ( Math.Abs( rect.Left - other.Left ) <= delta &&
				Math.Abs( rect.Right - other.Right ) <= delta &&
				Math.Abs( rect.Top - other.Top ) <= delta &&
				Math.Abs( rect.Bottom - other.Bottom ) <= delta );
		}
	}
}
