/*
 * Makes the native view of an element carrying BFLongPressEffect long-clickable and, on each long
 * click, reads the element's attached Command and CommandParameter and runs the command only if
 * CanExecute accepts the parameter; detaching removes the handler.
 */
using ElvoRio;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("WelsaRo")]
[assembly: ExportEffect(typeof(WelsaRoAndroid.BFLongPressEffectAndroid), nameof(BFLongPressEffect))]

namespace WelsaRoAndroid
{
    /// <summary>
    /// Android side of BFLongPressEffect: a long click runs the attached Command with its
    /// CommandParameter.
    /// </summary>
    public class BFLongPressEffectAndroid : PlatformEffect
    {
        /// <summary>
        /// Falls back to the container when the effect's element has no native control.
        /// </summary>
        private Android.Views.View View => Control ?? Container;

        protected override void OnAttached()
        {
            View.LongClickable = true;
            View.LongClick += View_LongClick;
        }

        protected override void OnDetached()
        {
            View.LongClick -= View_LongClick;
        }

        private void View_LongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            var command = BFLongPressEffect.GetCommand(Element);
            var parameter = BFLongPressEffect.GetCommandParameter(Element);
            if (command?.CanExecute(parameter) == true)
            {
                command.Execute(parameter);
            }
            // The long click counts as consumed even when no command ran.
            e.Handled = true;
        }
    }
}
