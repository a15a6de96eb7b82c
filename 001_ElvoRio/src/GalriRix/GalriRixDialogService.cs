using ElvoRio;
using System.Security;
using Xamarin.Forms;

namespace GalriRix
{
    /// <summary>
    /// A dialog service implementation with no members beyond an empty constructor.
    /// </summary>
    public class GalriRixDialogService : IGalriRixDialogService
    {
        public GalriRixDialogService()
        {
        }
    }
}
