/*
 * Exchanges two values through a temporary, with overloads for int, uint, decimal and string, and
 * exchanges a rectangle's Width and Height. Every parameter is passed by ref so the exchange
 * reaches the caller's variables; for the Rectangle struct, this is what makes the changed size
 * stick.
 */
namespace ElvoRio
{
    public static class BFSwap
    {
        public static void Swap(ref int value1, ref int value2)
        {
            var temp = value1;
            value1 = value2;
            value2 = temp;
        }

        public static void Swap(ref uint value1, ref uint value2)
        {
            var temp = value1;
            value1 = value2;
            value2 = temp;
        }

        public static void Swap(ref decimal value1, ref decimal value2)
        {
            var temp = value1;
            value1 = value2;
            value2 = temp;
        }

        public static void Swap(ref string value1, ref string value2)
        {
            var temp = value1;
            value1 = value2;
            value2 = temp;
        }

        public static void Swap_WidthHeight(ref System.Drawing.Rectangle value)
        {
            var temp = value.Width;
            value.Width = value.Height;
            value.Height = temp;
        }
    }
}
