using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")] //Fixes iOS issue where C# code is obfuscated, causing errors in XAML wiring
	public partial class BFHorizontalLine : BoxView
	{
		/// <summary>
		/// Its whole look comes from the Underline style, which must be resolvable as a static
		/// resource when this is created.
		/// </summary>
		public BFHorizontalLine()
		{
			InitializeComponent();
		}
	}
}
