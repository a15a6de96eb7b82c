/*
 * Accumulates the smallest rectangle enclosing every rectangle passed to Process. Min and Max
 * start at opposite int extremes so the first call replaces both. Bounds turns them into a
 * Rectangle, or Rectangle.Empty if nothing was processed.
 */
using System.Drawing;

namespace ElvoRio
{
    public class BFBoundsCalc
    {
        private Point Min = new Point(int.MaxValue, int.MaxValue);
        private Point Max = new Point(int.MinValue, int.MinValue);

        /// <summary>
        /// Until Process has run, these properties return Point.Empty instead of the starting
        /// extremes.
        /// </summary>
        public Point PointMin { get { if (Min.X == int.MaxValue || Min.Y == int.MaxValue) { return Point.Empty; } return Min; } }
        public Point PointMax { get { if (Max.X == int.MinValue || Max.Y == int.MinValue) { return Point.Empty; } return Max; } }

        public BFBoundsCalc()
        {

        }

        public void Process(Rectangle value)
        {
            Process(value.X, value.Y, value.Width, value.Height);
        }
        public void Process(int x, int y, int width, int height)
        {
            if (x < Min.X) { Min.X = x; }
            if (y < Min.Y) { Min.Y = y; }

            // Max holds right and bottom edges, not sizes. Example: (10, 20, 30, 40) then (0, 50,
            // 5, 5) leave Min (0, 20) and Max (40, 60), so Bounds is (0, 20, 40, 40).
            if (x + width > Max.X) { Max.X = x + width; }
            if (y + height > Max.Y) { Max.Y = y + height; }
        }

        public bool HasValidBounds
        {
            get
            {
                // Not update anything? Bounds are empty.
                if (Min.X == int.MaxValue || Min.X == int.MaxValue || Max.X == int.MinValue || Max.X == int.MinValue)
                {
                    return false;
                }

                // Bounds invalid?
                if (Max.X < Min.X || Max.Y < Min.Y)
                {
                    return false;
                }

                return true;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                if (!HasValidBounds)
                {
                    return Rectangle.Empty;
                }

                return new Rectangle(Min.X, Min.Y, Max.X - Min.X, Max.Y - Min.Y);
            }
        }
    }
}
