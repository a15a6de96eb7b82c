/*
 * Shows one device in detail and runs the server actions on it. Initialize(layout, device) fills a
 * caller-supplied StackLayout with rows for the device's fields and sets the page title. The
 * refresh, reload, rename and set-template commands each send an authenticated API request. A
 * successful reply goes to ProcessResponseAPIAsync, which builds a new CSDevice, runs Initialize
 * again on the same layout and refreshes App.DataStore. Each command returns early while IsBusy is
 * set and clears the flag in its finally block. Initialize(layout, device) must run before any
 * command so that the layout is stored.
 */
#region INCLUDES

using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;

using ElvoRio;
using GalriRix;

#endregion

namespace CloudShowManager.ViewModels
{
    /// <summary>
    /// Builds on CSDeviceViewModel, reusing the _device, OrgID and icon images that its Initialize
    /// sets.
    /// </summary>
    public class CSDeviceDetailViewModel : CSDeviceViewModel
    {
        /*************************************************************************/
        #region Commands

        public Command RefreshCommand { get; }
        public Command ReloadCommand { get; }
        public Command RenameCommand { get; }
        public Command SetTemplateCommand { get; }
        public Command ViewOnWebsiteCommand { get; }


        #endregion  // COMMANDS
        /*************************************************************************/
        #region Initialization

        public CSDeviceDetailViewModel() : base()
        {
            RefreshCommand = CreateAsyncCommand(ExecuteRefresh);
            // Reload sends the fixed command string "reload" through SendCommandToDevice.
            ReloadCommand = CreateAsyncCommand(() => SendCommandToDevice("reload"));
            RenameCommand = CreateAsyncCommand(ExecuteRenameDevice);
            SetTemplateCommand = CreateAsyncCommand(ExecuteSetTemplate);
            ViewOnWebsiteCommand = CreateAsyncCommand(ExecuteViewOnWebsite);
        }
        /// <summary>
        /// Stored so that ProcessResponseAPIAsync can rebuild the same layout after a server reply;
        /// it is null until Initialize(layout, device) runs.
        /// </summary>
        private StackLayout _parentInfoLayout;

        /// <summary>
        /// Calls base.Initialize first, so _device, ID, Name and the icons already hold the new
        /// device when the rows are built; returns this as the base type.
        /// </summary>
        public CSDeviceViewModel Initialize(StackLayout parentInfoLayout, CSDevice device)
        {
            base.Initialize(device);
            _parentInfoLayout = parentInfoLayout;

			// Each row is a BFSettingsLabel styled by the "GroupHeader" dynamic resource and added
			// to the end of the layout, so the order of the calls below is the order on screen.
			void AddItemImage(string title, string label, string imageName)
            {
                var layout = new BFSettingsLabel { Title = title, Detail = label, IconName = imageName };
                layout.SetDynamicResource(VisualElement.StyleProperty, "GroupHeader");
                parentInfoLayout.Children.Add(layout);
            }
            void AddItemLabel(string title, string label)
			{
                AddItemImage(title, label, "");
			}

			// When reached through ProcessResponseAPIAsync inside a command, the false set at the
			// end clears the busy flag before that command's own finally block does.
			IsBusy = true;
            BFAppShellBase.CurrentShell.SetPageTitle(device.Name);

            // Build the parent layout.
            parentInfoLayout.Children.Clear();
            AddItemLabel("Name", device.Name);
            AddItemLabel("Make", device.Make);
            AddItemLabel("Model", device.Model);
            // The icon name is "Device" followed by the device type, so a type "X" uses the image
            // "DeviceX", the same name the base class uses for Icon.
            AddItemImage("Device Type", device.DeviceType, "Device" + device.DeviceType);
            AddItemLabel("Device OS", device.DeviceOS);
            AddItemLabel("Client Version", device.ClientVersion);
            // An empty template name is shown as "-".
            if(device.TemplateName.Length == 0) AddItemLabel("Template", "-");
            else AddItemLabel("Template", device.TemplateName);
            if(device.IsLatestClient) AddItemImage("Client is Latest Version", "Yes", "DeviceVersionNew");
            else AddItemImage("Client is Latest Version", "No", "DeviceVersionOld");
            if(device.IsConnected) AddItemImage("Connected", "Yes", "DeviceConnected");
            else AddItemImage("Connected", "No", "DeviceDisconnected");
            AddItemLabel("Last Connected", device.LastConnected);

            IsBusy = false;
            return this;
        }

        #endregion  // INITIALIZATION
        /*************************************************************************/

        private async Task ExecuteViewOnWebsite()
        {
            try
            {
                // Does nothing when no device is loaded; otherwise opens the device URL with the
                // Xamarin.Essentials Launcher.
                if(_device != null) await Launcher.OpenAsync(_device.URL);
            }
            catch(Exception e)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call ExecuteViewOnWebsite.", e);
            }
        }


        /// <summary>
        /// Returns with no request for a blank command, a missing device or a busy view model. This
        /// path takes OrgID from the view model, while the other commands use _device.OrgID; base
        /// Initialize sets both from the same device.
        /// </summary>
        private async Task SendCommandToDevice(string command)
        {
            try
            {
                if(String.IsNullOrWhiteSpace(command)) return;
                if(_device == null) return;
                if(IsBusy) return;

                IsBusy = true;

                // Set up the request.
                var request = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFPublicEnums.BFProductID.CloudShow, OrgID);
                // This return, like every early return after IsBusy is set, still passes through
                // the finally block, so the flag is cleared.
                if(request == null) return;
                request.JSONWriter.AddPropertyGuid("deviceId", _device.ID);
                request.JSONWriter.AddPropertyString("command", command);

                // Send the request.
                var response = await request.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_RunDeviceCommand, null, VersionTracking.CurrentVersion);
                if(response == null) throw new Exception("Response is NULL.");
                if(response.Status != BFPublicEnums.BFAPIResponseStatusEnum.OK)
                {
                    // Server errors for this command appear as a toast, not a dialog.
                    WelsaRo.ShowToastWithoutAppCenterErrorLogTHREADSAFE("An error has occurred while sending the command." + Environment.NewLine + response.Message);
                    return;
                }

                // The success dialog appears only when the returned device node is valid and the
                // data store refresh reports true.
                if(await ProcessResponseAPIAsync(response?.ReadNode("device"))) await WelsaRoDialogAlert.ShowDialogAsync("Send Command", "Command sent successfully.");
            }
            catch(Exception e)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call WelsaRoMasterDetailPage_Device:SendCommandToDevice.", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteRenameDevice()
        {
            try
            {
                if(_device == null) return;
                // The busy check comes before the prompt, while IsBusy is set only after the user
                // confirms, so the dialog time does not count as busy.
                if(IsBusy) return;

                // Prompt the user for a new name.
                var result = await WelsaRoDialogInput.ShowDialogAsync(null, "Device Name", "Enter a new name for this device.", Keyboard.Text, false, 300, 100, _device.Name);
                // Cancel or an empty name ends the command with nothing sent.
                if(!result.IsOK || result.Value.Length == 0) return;

                IsBusy = true;

                // Build the request.
                var request = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFPublicEnums.BFProductID.CloudShow, _device.OrgID);
                if(request == null) return;
                request.JSONWriter.AddPropertyGuid("deviceID", _device.ID);
                request.JSONWriter.AddPropertyString("deviceName", result.Value);

                // Send the request.
                var response = await request.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_SetDeviceName, null, VersionTracking.CurrentVersion);
                if(response == null) throw new Exception("Response is NULL.");
                if(response.Status != BFPublicEnums.BFAPIResponseStatusEnum.OK)
                {
                    // Show an error to the user.
                    WelsaRo.ShowToastWithoutAppCenterErrorLogTHREADSAFE("An error has occurred while trying to rename your device." + Environment.NewLine + response.Message);
                    return;
                }

                // Refresh data from the server.
                await ProcessResponseAPIAsync(response.ReadNode("device"));
            }
            catch(Exception e)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnRenameDevice.", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Makes two separate requests: it first fetches the template list, then sends the chosen
        /// template, with the user's choice in between.
        /// </summary>
        private async Task ExecuteSetTemplate()
        {
            try
            {
                if(_device == null) return;
                if(IsBusy) return;

                IsBusy = true;

                // Build the environment.
                var request = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFPublicEnums.BFProductID.CloudShow, _device.OrgID);
                if(request == null) return;

                // Get the list of templates.
                var responseGetTemplates = await request.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_GetTemplates, null, VersionTracking.CurrentVersion);
                if(responseGetTemplates == null) throw new Exception("ResponseGetTemplates is NULL.");
                if(responseGetTemplates.Status != BFPublicEnums.BFAPIResponseStatusEnum.OK)
                {
                    // Show an error to the user.
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("An error has occurred while getting the templates." + Environment.NewLine + responseGetTemplates.Message);
                    return;
                }

                // Build list of templates.
                var templates = new System.Collections.Generic.List<string> { "-- No Template --" };
                var nodeTemplates = responseGetTemplates.ReadNode("templates");
                if(nodeTemplates != null)
                {
                    foreach(var node in nodeTemplates.Children)
                    {
                        var templateName = node.ReadValueString("name");
                        if(templateName.Length > 0) templates.Add(templateName);
                    }
                }

                // Present the template options to the user.
                var result = await WelsaRoDialogSelect.ShowDialogAsync("Select Template", "Select a template to use with this device.", 500, templates, _device.TemplateName);
                if(!result.IsOK || result.Value.Length == 0) return;

                // Build the request.
                var request2 = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFPublicEnums.BFProductID.CloudShow, _device.OrgID);
                if(request2 == null) return;
                request2.JSONWriter.AddPropertyGuid("deviceID", _device.ID);
                // The first entry, "-- No Template --", clears the template.
                request2.JSONWriter.AddPropertyString("templateName", result.Value == templates[0] ? "" : result.Value);

                // Send the request.
                var responseSetTemplate = await request2.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_SetDeviceTemplate, null, VersionTracking.CurrentVersion);
                if(responseSetTemplate == null) throw new Exception("ResponseSetTemplate is NULL.");
                if(responseSetTemplate.Status != BFPublicEnums.BFAPIResponseStatusEnum.OK)
                {
                    // Show an error to the user.
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("An error has occurred while trying to set this device's template." + Environment.NewLine + responseSetTemplate.Message);
                    return;
                }

                // Refresh data from the server.
                await ProcessResponseAPIAsync(responseSetTemplate.ReadNode("device"));
            }
            catch(Exception e)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnSetTemplate.", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Refreshes by requesting the device list with useGroups false and picking the entry whose
        /// id matches this device.
        /// </summary>
        private async Task ExecuteRefresh()
        {
            try
            {
                if(_device == null) return;
                if(IsBusy) return;

                IsBusy = true;

                // Build the environment.
                var request = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFPublicEnums.BFProductID.CloudShow, _device.OrgID);
                // Unlike the other commands, a null request here throws, so the failure is
                // reported through HandleErrorTHREADSAFE rather than ignored.
                if(request == null) throw new Exception("Request is NULL.");
                request.JSONWriter.AddPropertyGuid("deviceID", _device.ID);
                request.JSONWriter.AddPropertyBool("useGroups", false);

                // Send the request.
                var response = await request.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_GetDevices, null, VersionTracking.CurrentVersion);
                if(response == null) throw new Exception("Response is NULL.");
                if(response.Status != BFPublicEnums.BFAPIResponseStatusEnum.OK)
                {
                    // Show an error to the user.
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("An error has occurred while trying to refresh your device." + Environment.NewLine + response.Message);
                    return;
                }

                // Loop through devices to find the correct node.
                var nodeDevices = response.ReadNode("devices");
                if(nodeDevices == null) throw new Exception("Failed to find devices.");
                foreach(var node in nodeDevices.Children)
                {
                    // Only the first matching node is processed; if none matches, the loop ends
                    // and the error dialog below is shown.
                    if(node.ReadValueGuid("id") == _device.ID)
                    {
                        // Display new information to the user.
                        await ProcessResponseAPIAsync(node);
                        return;
                    }
                }

                // Show an error to the user.
                await WelsaRoDialogAlert.ShowDialogErrorAsync("Failed to find the correct device in the response.");
            }
            catch(Exception e)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnRefresh.", e);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// A null node throws, and the calling command's catch reports it. An invalid device
        /// returns false and leaves the layout as it was. Otherwise the view is rebuilt and the
        /// data store refresh result is returned.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ProcessResponseAPIAsync(BFJsonNode nodeDevice)
        {
            if(nodeDevice == null) throw new Exception("Failed to read device from API response.");

            // The device is built with this view model's OrgID, not with an organization read from
            // the node.
            var device = new CSDevice(OrgID, nodeDevice);

            if(!device.IsValid) return false;

            // Relies on _parentInfoLayout from an earlier Initialize(layout, device) call, and
            // rebuilds that layout with the new data.
            Initialize(_parentInfoLayout, device);

            return await App.DataStore.RefreshAsync();
        }
    }
}
