/*
 * Holds an opaque RGB colour, or a separate empty state, and converts it to and from lowercase
 * "#rrggbb" text and System.Drawing.Color. FromHTML cleans up the text, hands it to
 * ColorTranslator_FromHtml and wraps the result through FromColor, so every parse ends in one of
 * the private constructors. A failed parse returns a default chosen by the caller instead of
 * throwing. Equality and ordering both compare the AsHTML strings, so two instances match exactly
 * when their hex text matches, and all empty instances are equal to each other. Instances cannot
 * change once built.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;


namespace ElvoRio
{
    public class BFColourHTML : IComparable, IComparable<BFColourHTML>, IEquatable<BFColourHTML>
    {
        public string AsHTML
        {
            get
            {
                if (IsEmpty)
                {
                    return "";
                }

                // X2 gives two uppercase hex digits per channel, which are then lowercased: R=255,
                // G=136, B=0 gives "#ff8800". An empty instance gives "" instead.
                return ("#" + R.ToString("X2") + G.ToString("X2") + B.ToString("X2")).ToLowerInvariant();
            }
        }

        public System.Drawing.Color AsColor
        {
            get
            {
                if (IsEmpty)
                {
                    // Empty maps to Transparent, and FromColor maps Transparent back to Empty, so
                    // an empty colour survives the round trip.
                    return System.Drawing.Color.Transparent;
                }

                // Alpha is always 255 because the type stores no transparency.
                return System.Drawing.Color.FromArgb(255, R, G, B);
            }
        }

        public bool IsEmpty
        {
            get;
            private set;
        }

        /// <summary>
        /// Each access builds a new instance, so compare these with Equals and not by reference.
        /// </summary>
        public static BFColourHTML Empty => new BFColourHTML(true);
        public static BFColourHTML Black => new BFColourHTML(0, 0, 0);
        public static BFColourHTML White => new BFColourHTML(255, 255, 255);
        public static BFColourHTML BFBlue => new BFColourHTML(BFColour.ColourBFBlue.R, BFColour.ColourBFBlue.G, BFColour.ColourBFBlue.B);
        public static BFColourHTML BFGreen => new BFColourHTML(BFColour.ColourBFGreen.R, BFColour.ColourBFGreen.G, BFColour.ColourBFGreen.B);
        public static BFColourHTML BFYellow => new BFColourHTML(BFColour.ColourBFYellow.R, BFColour.ColourBFYellow.G, BFColour.ColourBFYellow.B);
        public static BFColourHTML BFRed => new BFColourHTML(BFColour.ColourBFRed.R, BFColour.ColourBFRed.G, BFColour.ColourBFRed.B);
        public static BFColourHTML BFGreyBorder => new BFColourHTML(BFColour.ColourBFGreyBorder.R, BFColour.ColourBFGreyBorder.G, BFColour.ColourBFGreyBorder.B);

        public static BFColourHTML FromHTML(string value)
        {
            return FromHTML(value, BFColourHTML.Black);
        }

        //Will return defaultValueIfInvalid if a invalid color is required, but wont throw an exception.
        public static BFColourHTML FromHTML(string value, BFColourHTML defaultValueIfInvalid)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValueIfInvalid;
            }

            value = value.ToStringTrim();

            // Bare hex such as "ff8800" gets a "#" so that it reaches the hex branch. Text with
            // any non-hex character, such as a colour name, is passed on unchanged.
            if (!value.StartsWithOrdinalIgnoreCase("#") && value.All(Uri.IsHexDigit))
            {
                value = $"#{value}";
            }

            // Bad hex digits (a FormatException from Convert.ToInt32) and names the converter
            // rejects both end in the catch and return the default.
            try
            {
                return BFColourHTML.FromColor(ColorTranslator_FromHtml(value));
            }
            catch
            {
                return defaultValueIfInvalid;
            }
        }

        public static BFColourHTML FromColor(System.Drawing.Color value)
        {
            // Only a Color equal to Transparent under Color's == operator becomes Empty. Any other
            // colour keeps its RGB and loses its alpha.
            if (value == System.Drawing.Color.Transparent)
            {
                return Empty;
            }

            return new BFColourHTML(value.R, value.G, value.B);
        }

        public static BFColourHTML FromRGB(byte r, byte g, byte b)
        {
            return new BFColourHTML(r, g, b);
        }

        //private
        private readonly byte R;
        private readonly byte G;
        private readonly byte B;

        private BFColourHTML(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            IsEmpty = false;
        }

        /// <summary>
        /// Used by Empty. R, G and B stay zero, which is harmless because AsHTML and AsColor check
        /// IsEmpty before reading them.
        /// </summary>
        private BFColourHTML(bool isEmpty)
        {
            IsEmpty = isEmpty;
        }

        #region "Equal"

        public bool Equals(BFColourHTML other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares the hex text without regard to case. Two empty instances both give "" and
            // so are equal.
            return this.AsHTML.EqualsOrdinalIgnoreCase(other.AsHTML);
        }

        #endregion

        private static System.Drawing.Color ColorTranslator_FromHtml(string htmlColor)
        {
            // Color.Empty serves as the "not parsed yet" marker for the fallbacks below. A colour
            // built by FromArgb is not IsEmpty, even for "#000000".
            System.Drawing.Color empty = System.Drawing.Color.Empty;
            if (htmlColor == null || htmlColor.Length == 0)
            {
                return empty;
            }

            if (htmlColor[0] == '#')
            {
                // Only the "#rrggbb" and "#rgb" lengths are parsed here. A '#' string of any other
                // length drops through to the converter.
                if (htmlColor.Length == 7 || htmlColor.Length == 4)
                {
                    if (htmlColor.Length == 7) 
                    {
                        empty = System.Drawing.Color.FromArgb(Convert.ToInt32(htmlColor.Substring(1, 2), 16), Convert.ToInt32(htmlColor.Substring(3, 2), 16), Convert.ToInt32(htmlColor.Substring(5, 2), 16));
                    }
                    else
                    {
                        // The short form repeats each digit: "#f80" becomes "ff", "88" and "00",
                        // which is 255, 136 and 0.
                        string s = htmlColor[1].ToString();
                        string s2 = htmlColor[2].ToString();
                        string s3 = htmlColor[3].ToString();
                        empty = System.Drawing.Color.FromArgb(Convert.ToInt32(s + s, 16), Convert.ToInt32(s2 + s2, 16), Convert.ToInt32(s3 + s3, 16));
                    }
                }
            }

            // The spelling "LightGrey" is mapped by hand to Color.LightGray before the general
            // converter runs.
            if (empty.IsEmpty && string.Equals(htmlColor, "LightGrey", StringComparison.OrdinalIgnoreCase))
            {
                empty = System.Drawing.Color.LightGray;
            }

            if (empty.IsEmpty)
            {
                // Handles names and any other format the Color converter accepts. The converter
                // can throw, and FromHTML catches that.
                empty = (System.Drawing.Color)TypeDescriptor.GetConverter(typeof(System.Drawing.Color)).ConvertFromString(htmlColor);
            }

            return empty;
        }

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // Null, and objects of any other type, sort before this instance.
                return 1;
            }

            var otherInstance = obj as BFColourHTML;
            if (otherInstance == null)
            {
                return 1;
            }

            return this.AsHTML.CompareToOrdinalIgnoreCase(otherInstance.AsHTML);
        }

        public int CompareTo(BFColourHTML other)
        {
            if (other == null)
            {
                return 1;
            }

            // The comparison is ordinal and ignores case on the hex text, so "#000000" sorts
            // before "#ffffff" and an empty instance sorts before both.
            return this.AsHTML.CompareToOrdinalIgnoreCase(other.AsHTML);
        }

        public override string ToString()
        {
            return AsHTML;
        }

    }
}
