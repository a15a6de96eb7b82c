/*
 * Draws a one-unit-high horizontal line in the shared blue colour that fills and expands across
 * its layout's width.
 */
using System.Reflection;
using Xamarin.Forms;

namespace ElvoRio
{
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class WelsaRoLineH : BoxView
    {
        public WelsaRoLineH()
        {
            HeightRequest = 1;
            Color = BFColour.ColourBFBlue;
            BackgroundColor = BFColour.ColourBFBlue;
            HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true);
        }
    }
}
