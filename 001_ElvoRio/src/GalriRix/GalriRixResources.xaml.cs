using Xamarin.Forms;

namespace GalriRix
{
    /// <summary>
    /// The shell's shared page template and title view, read by GalriRixContentPage.
    /// </summary>
    public partial class GalriRixResources : ResourceDictionary
    {
        public GalriRixResources()
        {
            InitializeComponent();
        }
    }
}
