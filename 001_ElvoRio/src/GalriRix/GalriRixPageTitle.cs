/*
 * Holds one app-wide page title behind a lazily created Instance, starting as the product's
 * display name.
 */
using static ElvoRio.BFPublicEnums;
using System;
using System.Diagnostics.CodeAnalysis;

namespace GalriRix
{
    public class GalriRixPageTitle : GalriRixPropertyChanged
    {
        private string _pageTitle = ElvoRio.BFProducts.GetProductNameDisplay(BFProductID.CloudShow);
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                var newTitle = value;
                // A blank value keeps the current title; if that is blank too, the product display
                // name is used instead.
                if (string.IsNullOrWhiteSpace(newTitle)) newTitle = _pageTitle;
                if (string.IsNullOrWhiteSpace(newTitle)) newTitle = ElvoRio.BFProducts.GetProductNameDisplay(BFProductID.CloudShow);

                SetProperty(ref _pageTitle, newTitle);
            }
        }


        private static Lazy<GalriRixPageTitle> _instance = new Lazy<GalriRixPageTitle>();
        public static GalriRixPageTitle Instance { get { return _instance.Value; } }
    }
}
