/*
 * Builds TextBlocks for the bulk-install pages. Each public positioned helper fixes one alignment
 * pair and passes text, font and margin to the private overload. That overload sets margin and
 * alignment on the block made by the two-argument Create_TextBlock. A null or empty font keeps the
 * default family, which the result rows and combo items rely on by passing null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarmeRo.Utils
{
    class TextBlockUtil
    {
        /// <summary>
        /// A TextBlock with the text, in the font family when one is given.
        /// </summary>
        public static TextBlock Create_TextBlock(string text, string font)
        {
            TextBlock tb = new TextBlock();
            tb.Text = text;
            if (!string.IsNullOrEmpty(font))
            {
                tb.FontFamily = new FontFamily(font);
            }
            return tb;
        }

        public static TextBlock Create_TextBlock_Center_Top(string text, string font, Thickness margin)
        {
            return Create_TextBlock(text, font, margin, HorizontalAlignment.Center, VerticalAlignment.Top);
        }

        public static TextBlock Create_TextBlock_Center_Bottom(string text, string font, Thickness margin)
        {
            return Create_TextBlock(text, font, margin, HorizontalAlignment.Center, VerticalAlignment.Bottom);
        }

        public static TextBlock Create_TextBlock_Left_Top(string text, string font, Thickness margin)
        {
            return Create_TextBlock(text, font, margin, HorizontalAlignment.Left, VerticalAlignment.Top);
        }

        public static TextBlock Create_TextBlock_Right_Top(string text, string font, Thickness margin)
        {
            return Create_TextBlock(text, font, margin, HorizontalAlignment.Right, VerticalAlignment.Top);
        }

        private static TextBlock Create_TextBlock(string text, string font, Thickness margin, HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            // Going through the two-argument overload keeps the font rule in one place.
            TextBlock tb = Create_TextBlock(text, font);
            tb.Margin = margin;
            tb.HorizontalAlignment = horizontal;
            tb.VerticalAlignment = vertical;
            return tb;
        }
    }
}
