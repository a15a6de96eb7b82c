/*
 * Adds Entry and Editor extensions that return their text trimmed through BFConvert.ToStringTrim.
 */
using Xamarin.Forms;

namespace ElvoRio
{
    public static class WelsaRoExtensions
    {
        public static string TextStringTrimmed(this Entry entry) => BFConvert.ToStringTrim(entry.Text);
        public static string TextStringTrimmed(this Editor editor) => BFConvert.ToStringTrim(editor.Text);
    }
}
