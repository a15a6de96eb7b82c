/*
 * A settings row view whose Title, Detail and IconName bindable properties send each new value
 * straight to the XAML-defined lblTitle, lblDetail and imgIcon elements. Static property-changed
 * callbacks do this work. Each callback first checks that the bindable object is a
 * BFSettingsLabel, then converts the new value with BFConvert.ToString. The icon is hidden when
 * that string is empty; otherwise it is shown with the image GalriRixHelpers.GetImage returns for
 * the name at size 48.
 */
using ElvoRio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
    [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BFSettingsLabel : ContentView
    {
        #region Bindable Properties
        /// <summary>
        /// The default is an empty string, so an instance that never sets Title gets no callback,
        /// and lblTitle keeps the text the XAML gives it.
        /// </summary>
        public static BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BFSettingsLabel), "", BindingMode.OneWay, propertyChanged: OnTitleChanged);
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BFSettingsLabel control)
                control.lblTitle.Text = BFConvert.ToString(newValue);
        }

        public static BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(BFSettingsLabel), "", BindingMode.OneWay, propertyChanged: OnDetailChanged);
        public string Detail { get { return (string)GetValue(DetailProperty); } set { SetValue(DetailProperty, value); } }
        public static void OnDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BFSettingsLabel control)
                control.lblDetail.Text = BFConvert.ToString(newValue);
        }

        public static BindableProperty IconNameProperty = BindableProperty.Create(nameof(IconName), typeof(string), typeof(BFSettingsLabel), "", BindingMode.OneWay, propertyChanged: OnIconNameChanged);
        public string IconName { get { return (string)GetValue(IconNameProperty); } set { SetValue(IconNameProperty, value); } }
        public static void OnIconNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BFSettingsLabel control)
            {
                string iconName = BFConvert.ToString(newValue);
                // An empty converted name hides the image rather than asking for one, and it
                // leaves the previous Source in place.
                if (string.IsNullOrEmpty(iconName) == true)
                {
                    control.imgIcon.IsVisible = false;
                }
                else
                {
                    control.imgIcon.IsVisible = true;
                    control.imgIcon.Source = GalriRixHelpers.GetImage(iconName, 48);
                }
            }
        }
        #endregion

        public BFSettingsLabel()
        {
            InitializeComponent();
        }
    }
}
