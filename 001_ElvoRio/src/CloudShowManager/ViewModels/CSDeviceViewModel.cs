/*
 * Wraps one CSDevice for display. The constructor marks the view model busy. Initialize copies the
 * ID, organization and name, keeps the device for subclasses, and picks three 48-size images: one
 * for the device type, one for connection state and one for client version. It then raises change
 * notifications for them and clears the busy flag.
 */
#region INCLUDES

using System;
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;

using ElvoRio;
using GalriRix;

#endregion

namespace CloudShowManager.ViewModels
{
    [SuppressMessage("Style", "IDE0031:Use null propagation", Justification = "View Model cannot benefit")]
    [System.Reflection.Obfuscation(Feature = "trigger", Exclude = false)]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    public class CSDeviceViewModel : GalriRixViewModelBase
    {
        /*************************************************************************/
        #region Variables

        protected CSDevice _device;

        #endregion
        /*************************************************************************/
        #region Properties

        public ImageSource Icon { get; private set; }
        public ImageSource IconStatusConnected { get; private set; }
        public ImageSource IconStatusVersion { get; private set; }
        /// <summary>
        /// A public field, Guid.Empty until Initialize; the detail view model uses it for requests
        /// and when it builds a new CSDevice.
        /// </summary>
        public Guid OrgID = Guid.Empty;

        #endregion
        /*************************************************************************/
        #region Initialization

        public CSDeviceViewModel() : base()
        {
            // Stays busy from construction until Initialize finishes.
            IsBusy = true;
        }
        /// <summary>
        /// Virtual and returns this so it can be chained into a new-expression; a null device
        /// throws on the first line.
        /// </summary>
        public virtual CSDeviceViewModel Initialize(CSDevice device)
        {
            // Store device information.
            ID = device.ID;
            OrgID = device.OrgID;
            Name = device.Name;
            _device = device;

            Icon = GalriRixHelpers.GetImage("Device" + device.DeviceType, 48);
            if(device.IsConnected) IconStatusConnected = GalriRixHelpers.GetImage("DeviceConnected", 48);
            else IconStatusConnected = GalriRixHelpers.GetImage("DeviceDisconnected", 48);
            if(device.IsLatestClient) IconStatusVersion = GalriRixHelpers.GetImage("DeviceVersionNew", 48);
            else IconStatusVersion = GalriRixHelpers.GetImage("DeviceVersionOld", 48);

            // The icon properties have private setters that raise no notification, so change
            // events are raised here once all three are assigned.
            OnPropertyChanged("Icon");
            OnPropertyChanged("IconStatusConnected");
            OnPropertyChanged("IconStatusVersion");

            IsBusy = false;
            return this;
        }

        #endregion
        /*************************************************************************/

    }
}
