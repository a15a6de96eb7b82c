// The server stand-in's state: the seed data in memory, and the API functions the app calls,
// each answered from that state.
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoRio;
using Newtonsoft.Json.Linq;
using Status = ElvoRio.BFPublicEnums.BFAPIResponseStatusEnum;

namespace CloudShowServer
{
    public class Store
    {
        private readonly JObject Data;
        private readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        private readonly Dictionary<Guid, string> TwoFactorRequests = new Dictionary<Guid, string>();

        public Store(string seedJson)
        {
            Data = JObject.Parse(seedJson);
        }

        private sealed class ApiError : Exception
        {
            public readonly Status Status;
            public ApiError(Status status, string message) : base(message) { Status = status; }
        }

        public BFJSONWriterOut Handle(string function, BFJsonNode request)
        {
            var writer = new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out var output);
            try
            {
                var user = CheckAuth(function, request);
                Console.WriteLine(function + " by " + user["email"]);
                switch (function)
                {
                    case "Authenticate": Authenticate(user, request, writer); break;
                    case "GetOrgs": GetOrgs(user, request, writer); break;
                    case "SetGroupCollapsed": SetGroupCollapsed(user, request); break;
                    case "GetDevices": GetDevices(user, request, writer); break;
                    case "GetTemplates": GetTemplates(writer); break;
                    case "SetDeviceName": ChangeDevice(user, request, "deviceID", writer, device => device["name"] = NonEmpty(request.ReadValueString("deviceName"), "The device name can't be empty.")); break;
                    case "SetDeviceTemplate": ChangeDevice(user, request, "deviceID", writer, device => SetTemplate(device, request.ReadValueString("templateName"))); break;
                    case "RunDeviceCommand": ChangeDevice(user, request, "deviceId", writer, device => RunCommand(device, request.ReadValueString("command"))); break;
                    case "PairDevice": PairDevice(user, request); break;
                    case "RegisterPushDevice": RegisterPushDevice(user, request); break;
                    default: throw new ApiError(Status.ErrorUnknownRequestType, "Unknown function: " + function);
                }
                writer.AddPropertyBool("success", true);
            }
            catch (ApiError error)
            {
                writer.Dispose();
                writer = new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out output);
                using (writer.StartPropertyNeedDispose(BFAPIV2Key.ErrorNode))
                {
                    writer.AddPropertyInt(BFAPIV2Key.ErrorID, (int)error.Status);
                    if (error.Message.Length > 0) writer.AddPropertyStringBase64(BFAPIV2Key.ErrorMessage, error.Message);
                }
                Console.WriteLine(function + ": " + error.Status + " " + error.Message);
            }
            writer.Dispose();
            return output;
        }

        private static string NonEmpty(string value, string error) => value.Trim().Length > 0 ? value.Trim() : throw new ApiError(Status.ErrorValuesIsEmpty, error);

        // ----------------------------------------------------------------- users

        private JObject CheckAuth(string function, BFJsonNode request)
        {
            var auth = request.GetChildNodeNullable(BFAPIV2Key.AuthenticateNode);
            var email = (auth?.ReadValueString(BFAPIV2Key.LoginEmail) ?? "").Trim().ToLowerInvariant();
            var password = auth?.ReadValueString(BFAPIV2Key.LoginPassword) ?? "";
            var token = auth?.ReadValueString(BFAPIV2Key.LoginToken) ?? "";
            var user = Data["users"].Children<JObject>().FirstOrDefault(u => ((string)u["email"]).Equals(email, StringComparison.OrdinalIgnoreCase));
            var tokenOk = token.Length > 0 && Tokens.TryGetValue(token, out var tokenEmail) && tokenEmail == email;
            if (user == null || (!tokenOk && (string)user["password"] != password))
            {
                throw new ApiError(Status.ErrorLoginFailedBadCredentials, "The email address or password is incorrect.");
            }
            return user;
        }

        private void Authenticate(JObject user, BFJsonNode request, BFJSONWriter writer)
        {
            var code = (string)user["twoFactorCode"];
            if (!string.IsNullOrEmpty(code))
            {
                var twoFactorID = request.ReadValueGuid(BFAPIV2Key.TwoFactorID);
                if (twoFactorID == Guid.Empty)
                {
                    twoFactorID = Guid.NewGuid();
                    TwoFactorRequests[twoFactorID] = (string)user["email"];
                    using (writer.StartPropertyNeedDispose(BFAPIV2Key.AuthenticateNode))
                    {
                        writer.AddPropertyBool(BFAPIV2Key.NeedsTwoFactor, true);
                        writer.AddPropertyGuid(BFAPIV2Key.TwoFactorID, twoFactorID);
                        writer.AddPropertyStringBase64(BFAPIV2Key.TwoFactorMessage, "Please enter the 6-digit code we just sent to your phone.");
                    }
                    return;
                }
                if (!TwoFactorRequests.TryGetValue(twoFactorID, out var email) || email != (string)user["email"])
                {
                    throw new ApiError(Status.ErrorLoginFailedBadCredentials, "This sign-in request has expired, please sign in again.");
                }
                if (request.ReadValueString(BFAPIV2Key.TwoFactorCode) != code)
                {
                    throw new ApiError(Status.ErrorIncorrectTwoFactorCode, "");
                }
                TwoFactorRequests.Remove(twoFactorID);
            }

            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = (string)user["email"];
            using (writer.StartPropertyNeedDispose(BFAPIV2Key.AuthenticateNode))
            {
                writer.AddPropertyStringBase64(BFAPIV2Key.LoginToken, token);
            }
            using (writer.StartPropertyNeedDispose(BFAPIV2Key.UserNode))
            {
                writer.AddPropertyStringBase64(BFAPIV2Key.Alias, (string)user["alias"]);
                writer.AddPropertyInt(BFAPIV2Key.IntID, (int)user["idInt"]);
                writer.AddPropertyGuid(BFAPIV2Key.GuidID, (Guid)user["idGuid"]);
            }
        }

        private void RegisterPushDevice(JObject user, BFJsonNode request)
        {
            if (request.ReadValueBool("deleteRegistration", false))
            {
                user.Remove("pushRegistration");
                Console.WriteLine("push registration deleted for " + user["email"]);
                return;
            }
            var id = request.ReadValueString("mobileDevicePushRegistrationID");
            if (id.Length == 0) throw new ApiError(Status.ErrorValuesIsEmpty, "The push registration ID is missing.");
            user["pushRegistration"] = new JObject
            {
                ["id"] = id,
                ["debugID"] = request.ReadValueString("mobileDevicePushRegistrationDebugID"),
                ["deviceName"] = request.ReadValueString("mobileDevicePushRegistrationDeviceName"),
                ["productID"] = request.ReadValueInt("mobileDevicePushRegistrationProductOverrideID"),
            };
            Console.WriteLine("push registration stored for " + user["email"] + ": " + id);
        }

        // ----------------------------------------------------------------- organisations and devices

        private IEnumerable<JObject> OrgsOf(JObject user) =>
            Data["orgs"].Children<JObject>().Where(o => o["members"].Values<string>().Contains((string)user["email"]));

        private JObject Org(JObject user, BFJsonNode request)
        {
            var id = request.ReadValueGuid("orgID");
            return OrgsOf(user).FirstOrDefault(o => (Guid)o["id"] == id)
                ?? throw new ApiError(Status.ErrorFailedToLoadData, "Unknown organization.");
        }

        private static IEnumerable<JObject> Groups(JObject org) => org["groups"].Children<JObject>();

        private static IEnumerable<JObject> Devices(JObject org) => Groups(org).SelectMany(g => g["devices"].Children<JObject>());

        private void GetOrgs(JObject user, BFJsonNode request, BFJSONWriter writer)
        {
            var withGroups = request.ReadValueBool("includeGroupsAndData", false);
            using (writer.StartPropertyArrayNeedDispose("orgs"))
            {
                foreach (var org in OrgsOf(user))
                {
                    using (writer.StartObjectNeedDispose())
                    {
                        writer.AddPropertyGuid("id", (Guid)org["id"]);
                        writer.AddPropertyString("name", (string)org["name"]);
                        writer.AddPropertyString("url", (string)org["url"]);
                        writer.AddPropertyInt("timezoneOffsetMins", (int)org["timezoneOffsetMins"]);
                        writer.AddPropertyString("dateFormat", (string)org["dateFormat"]);
                        writer.AddPropertyString("timeFormat", (string)org["timeFormat"]);
                        if (!withGroups) continue;
                        using (writer.StartPropertyArrayNeedDispose("groups"))
                        {
                            foreach (var group in Groups(org))
                            {
                                using (writer.StartObjectNeedDispose())
                                {
                                    writer.AddPropertyGuid("id", (Guid)group["id"]);
                                    writer.AddPropertyString("name", (string)group["name"]);
                                    writer.AddPropertyBool("collapsed", (bool)group["collapsed"]);
                                    WriteDevices(writer, "devices", group["devices"].Children<JObject>());
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SetGroupCollapsed(JObject user, BFJsonNode request)
        {
            var org = Org(user, request);
            var group = Groups(org).FirstOrDefault(g => (Guid)g["id"] == request.ReadValueGuid("groupID"))
                ?? throw new ApiError(Status.ErrorFailedToLoadItem, "Unknown group.");
            group["collapsed"] = request.ReadValueBool("setCollapsed", false);
        }

        private void GetDevices(JObject user, BFJsonNode request, BFJSONWriter writer)
        {
            WriteDevices(writer, "devices", Devices(Org(user, request)));
        }

        private void GetTemplates(BFJSONWriter writer)
        {
            using (writer.StartPropertyArrayNeedDispose("templates"))
            {
                foreach (var name in Data["templates"].Values<string>())
                {
                    using (writer.StartObjectNeedDispose()) writer.AddPropertyString("name", name);
                }
            }
        }

        private void ChangeDevice(JObject user, BFJsonNode request, string idKey, BFJSONWriter writer, Action<JObject> change)
        {
            var id = request.ReadValueGuid(idKey);
            var device = Devices(Org(user, request)).FirstOrDefault(d => (Guid)d["id"] == id)
                ?? throw new ApiError(Status.ErrorFailedToLoadItem, "Unknown device.");
            change(device);
            using (writer.StartPropertyNeedDispose("device")) WriteDevice(writer, device);
        }

        private void SetTemplate(JObject device, string templateName)
        {
            if (templateName.Length == 0)
            {
                device.Remove("templateName");
                return;
            }
            if (!Data["templates"].Values<string>().Contains(templateName)) throw new ApiError(Status.ErrorFailedToLoadItem, "Unknown template: " + templateName);
            device["templateName"] = templateName;
        }

        private static void RunCommand(JObject device, string command)
        {
            if (command.Length == 0) throw new ApiError(Status.ErrorValuesIsEmpty, "The command is missing.");
            if (!(device["commands"] is JArray commands)) device["commands"] = commands = new JArray();
            commands.Add(command);
            Console.WriteLine("device " + device["name"] + " ran " + command);
        }

        private void PairDevice(JObject user, BFJsonNode request)
        {
            var org = Org(user, request);
            var code = request.ReadValueString("pairingCode");
            var waiting = Data["pairing"].Children<JObject>().FirstOrDefault(p => (string)p["pairingCode"] == code)
                ?? throw new ApiError(Status.ErrorFailedToLoadItem, "No device is waiting to pair with the code " + code + ".");
            var group = Groups(org).FirstOrDefault(g => (string)g["name"] == request.ReadValueString("groupName"))
                ?? throw new ApiError(Status.ErrorFailedToLoadItem, "Unknown group.");
            ((JArray)group["devices"]).Add(waiting["device"]);
            waiting.Remove();
        }

        private void WriteDevices(BFJSONWriter writer, string name, IEnumerable<JObject> devices)
        {
            using (writer.StartPropertyArrayNeedDispose(name))
            {
                foreach (var device in devices)
                {
                    using (writer.StartObjectNeedDispose()) WriteDevice(writer, device);
                }
            }
        }

        private void WriteDevice(BFJSONWriter writer, JObject device)
        {
            var id = (Guid)device["id"];
            var template = (string)device["templateName"] ?? "";
            writer.AddPropertyGuid("id", id);
            writer.AddPropertyString("name", (string)device["name"]);
            writer.AddPropertyString("url", "https://signage.example/Devices/Details/" + id.ToString("D") + "/");
            writer.AddPropertyString("deviceType", (string)device["deviceType"]);
            writer.AddPropertyBool("isConnected", (bool)device["isConnected"]);
            writer.AddPropertyString("lastConnected", (string)device["lastConnected"]);
            writer.AddPropertyBool("isLatestClient", (bool)device["isLatestClient"]);
            writer.AddPropertyString("clientVersion", (string)device["clientVersion"]);
            writer.AddPropertyString("make", (string)device["make"]);
            writer.AddPropertyString("model", (string)device["model"]);
            writer.AddPropertyString("deviceOS", (string)device["deviceOS"]);
            writer.AddPropertyGuid("templateID", template.Length == 0 ? Guid.Empty : TemplateID(template));
            writer.AddPropertyString("templateName", template);
        }

        private Guid TemplateID(string name)
        {
            var index = Data["templates"].Values<string>().ToList().IndexOf(name) + 1;
            return new Guid("c1000000-0000-4000-8000-" + index.ToString("D12"));
        }
    }
}
