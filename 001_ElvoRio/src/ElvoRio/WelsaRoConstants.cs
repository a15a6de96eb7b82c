/*
 * Holds the app's shared layout values: font, icon and spacing sizes, margins and paddings as
 * static readonly fields. Most spacing values come from three private bases multiplied by
 * DebugMultiplier; the list, header, sidebar and page paddings use fixed numbers.
 */
using System.Reflection;
using Xamarin.Forms;

namespace ElvoRio
{
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class WelsaRoConstants
    {
        /// <summary>
        /// Every value built from the bases is scaled by this; at 1 they keep their base sizes.
        /// </summary>
        private const int DebugMultiplier = 1;

        private const int MarginBASE   = 10;
        private const int SpacingBASE  = 10;
        private const int PaddingBASE  = 5;

        //////////////////////////////////////////////////////////////////////////////////////////

        public static readonly double FontSizeSmall = 12;
        public static readonly double FontSizeNormal = 16;
        public static readonly double FontSizeLarge = 20;

        public static readonly int MarginSize = MarginBASE * DebugMultiplier;

        /// <summary>
        /// 10 × 1 × 2 = 20.
        /// </summary>
        public static readonly int MarginSizeDouble = MarginBASE * DebugMultiplier * 2;

        /// <summary>
        /// Thickness(left, top, right, bottom): a 20 top margin only; the next line gives the same
        /// amount at the bottom.
        /// </summary>
        public static readonly Thickness MarginTopForSections = new Thickness(0, (MarginBASE * 2) * DebugMultiplier, 0, 0);
        public static readonly Thickness MarginBottomForSections = new Thickness(0, 0, 0, (MarginBASE * 2) * DebugMultiplier);

        //////////////////////////////////////////////////////////////////////////////////////////

        public static readonly double SpacingSize = SpacingBASE * DebugMultiplier;
        /// <summary>
        /// The cast truncates, so 10.0 becomes 10.
        /// </summary>
        public static readonly int SpacingSizeINT = (int)SpacingSize;

        //////////////////////////////////////////////////////////////////////////////////////////

        public static readonly double IconSizeNormal = 16;
        public static readonly int IconSizeNormalINT = (int)IconSizeNormal;
        public static readonly double IconSizeLarge = 20;
        public static readonly int IconSizeLargeINT = (int)IconSizeLarge;

        //////////////////////////////////////////////////////////////////////////////////////////

        public static readonly Thickness PaddingDefault = new Thickness(PaddingBASE * DebugMultiplier);
        /// <summary>
        /// Thickness(horizontal, vertical): 5 × 2 × 1 = 10 on left and right and 0 on top and
        /// bottom; the next line swaps the two.
        /// </summary>
        public static readonly Thickness PaddingDefaultHorizontalOnly = new Thickness((PaddingBASE * 2) * DebugMultiplier, 0);
        public static readonly Thickness PaddingDefaultVerticalOnly = new Thickness(0, (PaddingBASE * 2) * DebugMultiplier);

        /// <summary>
        /// These fixed values ignore DebugMultiplier.
        /// </summary>
        public static readonly Thickness PaddingListItem = new Thickness(15, 15);
        public static readonly Thickness PaddingListItemImageTextGap = new Thickness(0, 0, 10, 0);
        public static readonly Thickness PaddingListItemImageTextGapSmall = new Thickness(0, 0, 5, 0);
        public static readonly Thickness PaddingListItemLeftGap = new Thickness(25, 0, 0, 0);
        public static readonly Thickness PaddingListHeader = new Thickness(5, 15, 5, 0);

        public static readonly Thickness PaddingSidebarMenuItem = new Thickness(15, 15, 5, 15);

        public static readonly Thickness PaddingPageDefault = new Thickness(20);
    }
}
