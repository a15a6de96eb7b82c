/*
 * Carries a dialog's outcome: IsOK tells which button closed it, Value holds the entered or chosen
 * text, and Values starts as an empty dictionary.
 */
using System.Collections.Generic;

namespace ElvoRio
{
    public class WelsaRoDialogResult
    {
        public readonly bool IsOK;
        public readonly string Value = "";
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        //#######################################################################################################

        public WelsaRoDialogResult(bool isOK, string value)
        {
            IsOK = isOK;
            Value = value;
        }
    }
}
