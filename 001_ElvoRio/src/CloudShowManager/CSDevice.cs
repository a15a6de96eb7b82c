/*
 * Immutable device model filled either from a JSON node or from explicit values. Both paths go
 * through the full constructor, which rejects an empty organisation ID or device ID.
 */
using System;
using ElvoRio;
using GalriRix;

namespace CloudShowManager
{
    public class CSDevice : GalriRixModelBase
    {
        public readonly Guid OrgID = Guid.Empty;
        /// <summary>
        /// True only with a non-empty ID, Name and URL. For example, a device with an ID and a name
        /// but URL "" is not valid.
        /// </summary>
        public bool IsValid { get { return ( ID != Guid.Empty && Name.Length > 0 && URL.Length > 0); } }
        public readonly string URL = "";
        public readonly string DeviceType = "";
        public readonly bool IsConnected;
        public readonly string LastConnected = "";
        public readonly bool IsLatestClient;
        public readonly string ClientVersion = "";
        public readonly string Make = "";
        public readonly string Model = "";
        public readonly string DeviceOS = "";
        public readonly Guid TemplateID = Guid.Empty;
        public readonly string TemplateName = "";

        /// <summary>
        /// Reads each field from the node by key. "isConnected" and "isLatestClient" default to
        /// false when absent.
        /// </summary>
        public CSDevice(Guid orgID, BFJsonNode nodeDevice) : this(orgID, nodeDevice.ReadValueGuid("id"), nodeDevice.ReadValueString("name"), nodeDevice.ReadValueString("url"), nodeDevice.ReadValueString("deviceType"), nodeDevice.ReadValueBool("isConnected", false), nodeDevice.ReadValueString("lastConnected"), nodeDevice.ReadValueBool("isLatestClient", false), nodeDevice.ReadValueString("clientVersion"), nodeDevice.ReadValueString("make"), nodeDevice.ReadValueString("model"), nodeDevice.ReadValueString("deviceOS"), nodeDevice.ReadValueGuid("templateID"), nodeDevice.ReadValueString("templateName")) { }

        public CSDevice(Guid orgID, Guid deviceID, string name, string url, string deviceType, bool isConnected, string lastConnected, bool isLatestClient, string clientVersion, string make, string model, string deviceOS, Guid templateID, string templateName) : base(deviceID, name)
        {
            this.OrgID = orgID;
            // Both checks run after base(deviceID, name) has set ID, so an empty GUID fails here
            // before any other field is assigned.
            if (this.OrgID == Guid.Empty)
                throw new Exception("OrgID is NULL.");
            if (this.ID == Guid.Empty)
                throw new Exception("DeviceID is NULL.");
            this.URL = url;
            this.DeviceType = deviceType;
            this.IsConnected = isConnected;
            this.LastConnected = lastConnected;
            this.IsLatestClient = isLatestClient;
            this.ClientVersion = clientVersion;
            this.Make = make;
            this.Model = model;
            this.DeviceOS = deviceOS;
            this.TemplateID = templateID;
            this.TemplateName = templateName;
        }

        /// <summary>
        /// Produces the lower-case ID, a comma and a space, then the name.
        /// </summary>
        public override string ToString() { return ID.ToStringLowerInvariant() + ", " + this.Name;  }
    }

}
