/*
 * Backs the settings page. It exposes the user name, email and store-rating-prompt flag as
 * notifying properties, wires the logout and support-request commands, and fills a passed
 * StackLayout with version and device labels. LoadDataAsync starts its settings reads together but
 * awaits the email first, because the email decides whether admin labels are added.
 * SetNeverShowAppStoreReviewPrompt saves the choice before it updates the bound flag.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

using ElvoRio;

namespace GalriRix
{
	/// <summary>Data source for the settings page.</summary>
	[Obfuscation(Exclude=true,Feature="renaming")]
	public class GalriRixSettingsViewModel : GalriRixViewModelBase
	{
		public Command LogoutCommand {get; private set;}
		public Command SupportRequestCommand {get; private set;}

		public string UserName
		{
			get => _userName;
			set => SetProperty(ref _userName,value);
		}
		/// <summary>
		/// Starts as "-" so the page has something to show until LoadDataAsync replaces it with the
		/// stored alias.
		/// </summary>
		public string _userName = "-";

		public string Email
		{
			get => _email;
			set => SetProperty(ref _email,value);
		}
		private string _email = "-";

		public bool DisableStoreRatingPrompt
		{
			get => _disableStoreRatingPrompt;
			private set => SetProperty(ref _disableStoreRatingPrompt,value);
		}
		private bool _disableStoreRatingPrompt;

		public GalriRixSettingsViewModel()
		{
			LogoutCommand = CreateAsyncCommand(WelsaRoAppBASE.CurrentApp.LogoutAsync);
			SupportRequestCommand = CreateAsyncCommand(WelsaRoDialogSupportRequest.ShowDialogAsync);
		}

		/// <summary>
		/// Sets the never show app store review prompt setting.
		/// </summary>
		public async Task SetNeverShowAppStoreReviewPrompt(bool value)
		{
			// Skips the storage write when nothing changes; for example, passing true while the
			// flag is already true returns without saving.
			if (value==_disableStoreRatingPrompt)
            {
				return;
            }
			// The flag changes only after this await finishes, so if saving throws, the bound
			// value keeps its old state.
			await GalriRixSettings.SetNeverShowAppStoreReviewPrompt(value);
			DisableStoreRatingPrompt = value;
		}

		/// <summary>
		/// Reads any additional data for the settings page
		/// </summary>
		public async Task LoadDataAsync(StackLayout parent)
		{
			// These reads start without being awaited, so they run while the email is read and the
			// device labels are added.
			Task<bool> taskStoreRatingPrompt = GalriRixSettings.GetNeverShowAppStoreReviewPrompt();
			Task<string> taskUserAlias = GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserAlias,"");
			Email = await GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserEmailAddress,"");
			// The email has to be awaited before this line, because the result also decides
			// whether the admin labels at the end are added.
			bool isPelroRa = GalriRixAPI.IsUserPelroRaEmployee(Email);
			if(isPelroRa)
			{
				Task<int> idInt = GalriRixSettings.ReadSettingIntAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserIDInt);
				Task<Guid> idGuid = GalriRixSettings.ReadSettingGuidAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserIDGuid);
			}
			// Every label gets the GroupHeader style and is appended, so the settings page removes
			// them before it calls this method again.
			BFSettingsLabel addLabel(string title,string detail)
			{
				BFSettingsLabel bf = new BFSettingsLabel(){Title=title,Detail=detail};
				bf.SetDynamicResource(VisualElement.StyleProperty,"GroupHeader");
				parent.Children.Add(bf);
				return bf;
			}

			addLabel("App Version",VersionTracking.CurrentVersion);
			addLabel("Device Manufacturer",DeviceInfo.Manufacturer);
			addLabel("Device Model",DeviceInfo.Model);
			addLabel("Device Name",DeviceInfo.Name);
			addLabel("Device Platform",DeviceInfo.Platform.ToString());
			addLabel("Device OS Version",DeviceInfo.VersionString);

			DisableStoreRatingPrompt = await taskStoreRatingPrompt;
			UserName = await taskUserAlias;

			if(isPelroRa)
			{
				// All three admin reads start at once and are then awaited one by one, which keeps
				// the labels in a fixed order.
				Task<DateTime> taskFirstRun = GalriRixSettings.CheckAppFirstRunDateTimeUTCAsync();
				Task<DateTime> taskReview = GalriRixSettings.GetAppStoreReviewDateTimeUTCAsync();
				Task<string> taskRegistrationID = GalriRixSettings.GetDevicePushRegistrationIDAsync();
				DateTime dt = await taskFirstRun;
				addLabel("[ADMIN] AppFirstRunDateTimeUTC",ElvoRio.ExtensionDateTime.ToStringInvariant(dt));
				dt = await taskReview;
				addLabel("[ADMIN] AppStoreReviewDateTimeUTC",ElvoRio.ExtensionDateTime.ToStringInvariant(dt));
				addLabel("[ADMIN] PushRegistrationID",await taskRegistrationID);
			}
		}
	}
}
