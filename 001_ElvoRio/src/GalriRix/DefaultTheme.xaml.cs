/*
 * A Xamarin.Forms resource dictionary whose entries come from the XAML markup tied to this type.
 */
namespace GalriRix
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class DefaultTheme : ResourceDictionary
	{
		public DefaultTheme()
		{
			InitializeComponent();
		}

		private void __InitComponentRuntime()
		{
			// Fills this instance from the markup associated with the DefaultTheme type.
			Extensions.LoadFromXaml(this, typeof(DefaultTheme));
		}
	}
}
