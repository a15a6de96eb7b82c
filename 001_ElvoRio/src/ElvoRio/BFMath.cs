/*
 * Stateless geometry and rounding helpers on decimals, ints and System.Drawing points and
 * rectangles, with angles reported in degrees.
 */
using System;
using System.Drawing;


namespace ElvoRio
{
    public static class BFMath
    {
        /// <summary>
        /// A five-digit approximation, 3.14159, used by every degree conversion here.
        /// </summary>
        public const decimal PI = (decimal)314159 / (decimal)100000;

        public static int GetDistance(decimal x1, decimal y1, decimal x2, decimal y2)
        {
            var xDist = (double)(x1 - x2);
            var yDist = (double)(y1 - y2);

            // The int cast truncates, so points (0,0) and (1,1), about 1.414 apart, give 1.
            return ((int)Math.Sqrt(xDist*xDist+yDist*yDist));
        }

        public static int GetDistance(Point p1, Point p2)
        {
            var xDist = (double)(p2.X - p1.X);
            var yDist = (double)(p2.Y - p1.Y);

            return ((int)Math.Sqrt(xDist * xDist + yDist * yDist));
        }

        public static decimal RadiansToDegrees(decimal radians)
        {
            return (radians * (decimal)180 / PI);
        }

        public static int GetRectangleOverlap(Rectangle rect1, Rectangle rect2)
        {
            if (rect1.IntersectsWith(rect2))
            {
                // Example: (0,0,10,10) and (5,5,10,10) overlap in a 5 by 5 area, giving 25.
                // Rectangles that only share an edge give 0.
                Rectangle overlap = Rectangle.Intersect(rect1, rect2);

                if (!overlap.IsEmpty)
                {
                    return (overlap.Width * overlap.Height);
                }
            }
            return (0);
        }


        public static decimal GetAngleBetweenPoints(Point p1, Point p2)
        {
            return GetAngleBetweenPoints(p1.X, p1.Y, p2.X, p2.Y);
        }


        // calculate the angle between the x-axis and the (p1, p2) line
        public static decimal GetAngleBetweenPoints(decimal px1, decimal py1, decimal px2, decimal py2)
        {
            // Result lies in [0, 360). Atan alone covers -90 to 90 degrees, so 180 is added when
            // distX is negative and 360 when only distY is negative. Example: (0,0) to (-1,1)
            // gives atan(-1) + pi, about 135. Identical points give 0.
            var distX = px2 - px1;
            var distY = py2 - py1;

            if (distX == 0)
            {
                if (distY == 0)
                {
                    return (0);
                }

                if (distY > 0)
                {
                    return(RadiansToDegrees(PI / (decimal)2));
                }

                return (RadiansToDegrees(PI / (decimal)2 * (decimal)3));
            }

            if (distY == 0)
            {
                if (distX > 0)
                {
                    return (0);
                }

                return (RadiansToDegrees(PI));
            }

            if (distX < 0)
            {
                return (RadiansToDegrees((decimal)Math.Atan((double)(distY / distX)) + PI));
            }
            
            if (distY < 0 )
            {
                return (RadiansToDegrees((decimal)Math.Atan((double)(distY / distX)) + PI * (decimal)2));
            }

            return (RadiansToDegrees((decimal)Math.Atan((double)(distY / distX))));
        }


        public static int RoundInt(float value)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            return ((int)Math.Round(value, 0));
        }

        public static int RoundInt(double value)
        {
            return ((int)Math.Round(value, 0));
        }

        public static int RoundInt(decimal value)
        {
            return ((int)Math.Round(value, 0));
        }


        public static decimal DivideSafe(decimal a, decimal b)
        {
            // A zero divisor yields 0 instead of throwing DivideByZeroException, so DivideSafe(5,
            // 0) is 0.
            if (b == 0)
            {
                return (0);
            }

            return (a / b);
        }

    }
}
