namespace GalriRix
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlFilePath("ElvoRioLINKED\\XamarinShell\\Styles\\DefaultTheme.xaml")]
	public partial class DefaultTheme : ResourceDictionary
	{
		/// <summary>
		/// Theme styles exist only after InitializeComponent loads the paired markup.
		/// </summary>
		public DefaultTheme()
		{
			// Must run first; before it the dictionary holds no styles.
			InitializeComponent();
		}
	}
}
