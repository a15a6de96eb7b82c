// Stand-in for the Rg.Plugins.Popup plug-in (not served): popup pages shown over the app's page.
// A popup is parented to the main page (so its styles resolve) and is not on the modal stack;
// animations are property bags, and the popup appears at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// Does nothing here, whereas the plug-in's Init sets the plug-in up on the platform before
        /// popups can be shown.
        /// </summary>
        public static void Init(object context) { }

        /// <summary>True when a popup is open: the back press is then the popup's.</summary>
        [Obsolete("Use PopupNavigation to pop the popup.")]
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = Services.PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    public class UintTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => uint.Parse(value, CultureInfo.InvariantCulture);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Converters.TypeConverters;
    using Rg.Plugins.Popup.Enums;

    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        [TypeConverter(typeof(UintTypeConverter))]
        public uint DurationIn { get; set; }
        [TypeConverter(typeof(UintTypeConverter))]
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public object Animation { get; set; }

        protected virtual void OnAppearingAnimationBegin() { }
        protected virtual void OnAppearingAnimationEnd() { }
        protected virtual void OnDisappearingAnimationBegin() { }
        protected virtual void OnDisappearingAnimationEnd() { }

        internal void SendAppearingAnimation()
        {
            OnAppearingAnimationBegin();
            SendAppearing();
            OnAppearingAnimationEnd();
        }

        internal void SendDisappearingAnimation()
        {
            OnDisappearingAnimationBegin();
            SendDisappearing();
            OnDisappearingAnimationEnd();
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        /// <summary>
        /// The animate argument is ignored here and in PopAsync and RemovePageAsync. The appearing
        /// callbacks run at once and the task is already complete, whereas the plug-in plays the
        /// page's Animation when animate is true.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already.");
            page.Parent = Application.Current?.MainPage;
            stack.Add(page);
            page.SendAppearingAnimation();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            return RemovePageAsync(stack[stack.Count - 1], animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!stack.Remove(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already.");
            page.SendDisappearingAnimation();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
