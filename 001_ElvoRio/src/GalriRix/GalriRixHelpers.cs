/*
 * UI helpers that load embedded images for light and dark themes and switch the app to the login
 * page when needed.
 */
using ElvoRio;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalriRix
{
	public static class GalriRixHelpers
	{
		/// <summary>
		/// Resolved once on first use; the assembly of the registered dialog service is the one
		/// searched for image resources.
		/// </summary>
		private static readonly Lazy<TypeInfo> CurrentTypeInfo = new Lazy<TypeInfo>(() => DependencyService.Get<IGalriRixDialogService>(DependencyFetchTarget.GlobalInstance).GetType().GetTypeInfo());

		public static void SetImageAppTheme(BindableObject element, BindableProperty property, string baseImageName)
		{
			// The light theme uses the base image and the dark theme the same name with a "White"
			// suffix.
			element.SetOnAppTheme(property, GetImage(baseImageName), GetImage(baseImageName + "White"));
		}
		public static ImageSource GetImage(string imageName, int imageSizeRequest = 48)
		{
			// For image "Add" at the default size the resource name ends in "Add48.png".
			return ImageSource.FromResource("CloudShowManager.Resources." + imageName + imageSizeRequest.ToStringInvariant() + ".png", CurrentTypeInfo.Value.Assembly);
		}

		public static async Task<bool> ShowLoginPageIfNeededAsync(bool showWithoutCheckingCredentials)
		{
			try
			{
				// Returns true when the login page is or becomes the main page, and false when
				// credentials exist or an error occurs.
				if (showWithoutCheckingCredentials || !await GalriRixSettings.HasCredentials())
				{
					if (Application.Current.MainPage is GalriRixLoginPage)
					{
						return true;
					}

					if (Shell.Current?.Navigation != null)
					{
						await Shell.Current.Navigation.PopToRootAsync();
					}
					Application.Current.MainPage = new GalriRixLoginPage();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				WelsaRo.WriteLogLineErrorTHREADSAFE("EnsureLoggedInAsync", ex);
				return false;
			}
		}
	}
}
