/*
 * A modal text-entry popup. ShowDialogAsync builds the dialog through the base class's
 * CreateAndWaitForDialogAsync and awaits its result. Each edit is rewritten by TextChanged
 * according to the TextChangeMode flags. OK, or Completed from the keyboard, checks ValueCheckMode
 * before completing with the trimmed text, while Cancel completes with false and an empty string.
 */
using GalriRix;
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoRio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelsaRoDialogInput : WelsaRoDialogBASE
    {
        /// <summary>
        /// The default entryWidth of -1 is Xamarin's unset WidthRequest, so the entry keeps its
        /// layout width.
        /// </summary>
        public static async Task<WelsaRoDialogResult> ShowDialogAsync(ContentPage pageOwner, string title, string text, Keyboard keyboard, bool isPassword, int entryWidth = -1, int maxLength = int.MaxValue, string defaultValue = "", TextChangeModeEnum textChangeMode = TextChangeModeEnum.NoChanges, ValueCheckModeEnum valueCheckMode = ValueCheckModeEnum.EmptyValueAllowed)
        {
            return await CreateAndWaitForDialogAsync(pageOwner, delegate () { return new WelsaRoDialogInput(title, text, keyboard, isPassword, entryWidth, maxLength, defaultValue, textChangeMode, valueCheckMode); });
        }
        /// <summary>
        /// Modes combine bitwise; with ForceUpperCase|LettersOnly, the input " ab1c" becomes "
        /// AB1C", then "ABC".
        /// </summary>
        [Flags]
        public enum TextChangeModeEnum
        {
            NoChanges = 0,
            ForceUpperCase = 1,
            LettersOnly = 2,
            NumbersOnly = 4
        }
        public enum ValueCheckModeEnum
        {
            ValueRequired,
            EmptyValueAllowed
        }
        private readonly TextChangeModeEnum TextChangeMode;
        private readonly ValueCheckModeEnum ValueCheckMode;
        private WelsaRoDialogInput(string title, string text, Keyboard keyboard, bool isPassword, int entryWidth, int maxLength, string defaultValue, TextChangeModeEnum textChangeMode, ValueCheckModeEnum valueCheckMode)
        {
            // Both modes are stored before the text is set below, so a TextChanged raised by
            // assigning defaultValue already filters it.
            TextChangeMode = textChangeMode;
            ValueCheckMode = valueCheckMode;

            InitializeComponent();

            lblTitle.Text = title;
            lblText.Text = text;
            txtValue.MaxLength = maxLength;
            txtValue.Text = defaultValue;
            txtValue.WidthRequest = entryWidth;
            txtValue.Keyboard = keyboard;
            txtValue.IsPassword = isPassword;
        }
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
            txtValue.Focus();
            // Selecting the text lets the first keystroke replace the default value.
            txtValue.SelectionLength = txtValue.TextStringTrimmed().Length;
        }

        private void txtValue_Completed(object sender, EventArgs e)
        {
            try
            {
                // btnOK_Clicked ignores its arguments, so passing nulls is enough to reuse the OK
                // path.
                btnOK_Clicked(null, null);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call txtValue_Completed.", ex);
            }
        }
        private async void btnOK_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The value is trimmed first, so whitespace-only input counts as empty.
                if (ValueCheckMode == ValueCheckModeEnum.ValueRequired && txtValue.TextStringTrimmed().Length == 0)
                {
                    // The dialog is not completed here, so it stays open for the user to correct
                    // the value.
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a value and try again.");
                }
                else
                {
                    // The result carries true and the trimmed text, so leading and trailing spaces
                    // never reach the caller.
                    SetTaskComplete(new WelsaRoDialogResult(true, txtValue.TextStringTrimmed()));
                }
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnOK.", ex);
            }
        }
        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Cancel always yields false and an empty string, whatever was typed.
                SetTaskComplete(new WelsaRoDialogResult(false, ""));
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnCancel.", ex);
            }
        }
        private void txtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string text = e.NewTextValue;
                if(TextChangeMode.HasFlag(TextChangeModeEnum.ForceUpperCase))
                {
                    // Upper-casing runs first, so the later filters keep the converted letters.
                    text = text.ToUpperInvariant();
                }
                if (TextChangeMode.HasFlag(TextChangeModeEnum.LettersOnly))
                {
                    text = new string(Array.FindAll(text.Trim().ToCharArray(), (c) => (Char.IsLetter(c))));
                }
                if (TextChangeMode.HasFlag(TextChangeModeEnum.NumbersOnly))
                {
                    // If LettersOnly is also set, this pass sees only letters and removes every
                    // character.
                    text = new string(Array.FindAll(text.Trim().ToCharArray(), (c) => (Char.IsDigit(c))));
                }
                // Assigning the text raises TextChanged again; the ordinal check stops that second
                // pass, because the filtered text no longer changes.
                if (!text.Equals(txtValue.Text, StringComparison.Ordinal))
                {
                    txtValue.Text = text;
                }
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call txtValue_TextChanged.", ex);
            }
        }
    }
}
