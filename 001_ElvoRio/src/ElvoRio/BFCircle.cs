/*
 * Holds a circle's centre and radius as decimals and tests overlap with another circle.
 */
using System.Net.Http;


namespace ElvoRio
{
    public class BFCircle
    {
        public decimal X;
        public decimal Y;
        public decimal Radius;

        public BFCircle()
        {

        }

        public BFCircle(decimal x, decimal y, decimal radius)
        {
            X = x; Y = y; Radius = radius;
        }

        public bool Intersects(BFCircle circle)
        {
            decimal distance = (decimal)BFMath.GetDistance(X, Y, circle.X, circle.Y);
            // Circles that only touch count as intersecting because the comparison is <=.
            return distance <= Radius + circle.Radius;
        }
    }
}
