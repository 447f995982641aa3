// Stand-in for the licensing engine's wrapper (ActBrickDotNetWrapper.ActBrickWrapper) and, behind it,
// the activation back office and licence servers, which always refuse.
namespace ActBrickDotNetWrapper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using Microsoft.Win32;

    /// <summary>
    /// One session with the licensing engine.
    /// </summary>
    public class ActBrickWrapper : IDisposable
    {
        /// <summary>
        /// Registry key and value of the back office address, and its default.
        /// </summary>
        private const string ServerKey = @"Software\JaldeMex\Common\License", ServerEntry = "FNOServerURI", DefaultServerUri = "https://localhost:8443/";

        /// <summary>
        /// Action kinds of a composite request.
        /// </summary>
        private const string Activate = "Activate", Return = "Return", Repair = "Repair";

        /// <summary>
        /// Product and version of the program using the engine.
        /// </summary>
        private readonly string product, version;

        /// <summary>
        /// Language (LCID) of the texts.
        /// </summary>
        private uint language;

        /// <summary>
        /// Reference of the open composite request, or null when none.
        /// </summary>
        private string requestReference;

        /// <summary>
        /// Actions of the open request: kind, id, user.
        /// </summary>
        private List<string[]> requestActions = new List<string[]>();

        /// <summary>
        /// Creates a session for a program.
        /// </summary>
        public ActBrickWrapper(string product, string version, uint language)
        {
            this.product = product;
            this.version = version;
            this.language = language;
        }

        /// <summary>
        /// Checks that the trusted storage can be read and holds only well-formed records.
        /// </summary>
        public uint ActInitialize()
        {
            List<string[]> records;
            return Load(out records);
        }

        /// <summary>
        /// Tells whether the computer is a virtual machine (the CPU reports a hypervisor).
        /// </summary>
        public uint ActIsRecognizedVM(ref bool isRecognizedVM, ref EnumHypervisorType hypervisor)
        {
            isRecognizedVM = File.Exists("/proc/cpuinfo") && Regex.IsMatch(File.ReadAllText("/proc/cpuinfo"), @"^flags\s*:.*\bhypervisor\b", RegexOptions.Multiline);
            hypervisor = isRecognizedVM ? EnumHypervisorType.Other : EnumHypervisorType.None;
            return Result.Success;
        }

        /// <summary>
        /// Gets an address of the licence portal, below the back office address.
        /// </summary>
        public uint ActGetSwLicPortalUri(ref string uri, EnumSwLicUriType type)
        {
            uri = ServerUri + "portal/myproducts";
            return Result.Success;
        }

        /// <summary>
        /// Checks the syntax of an e-mail address.
        /// </summary>
        public bool ActIsValidEmailAddress(string address)
        {
            return address != null && address.Length <= 254 && Regex.IsMatch(
                address,
                @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+[A-Za-z]{2,63}$");
        }

        /// <summary>
        /// Gets the address of the back office services.
        /// </summary>
        public uint ActGetJonasServicesUri(ref string uri)
        {
            uri = ServerUri + "services/";
            return Result.Success;
        }

        /// <summary>
        /// Gets the back office address.
        /// </summary>
        public uint ActGetFNOServerUri(ref string uri)
        {
            uri = ServerUri;
            return Result.Success;
        }

        /// <summary>
        /// Gets the time in milliseconds a connectivity check may take.
        /// </summary>
        public uint ActGetCheckConnectivityTimeout(ref uint timeout)
        {
            timeout = 5000;
            return Result.Success;
        }

        /// <summary>
        /// Licence server: always refuses.
        /// </summary>
        public uint ActCheckLicenseServerConnection(string serverAddress)
        {
            return string.IsNullOrEmpty(serverAddress) ? Result.InvalidArgument : Result.ServerRefused;
        }

        /// <summary>
        /// Licence server: always refuses, listing nothing.
        /// </summary>
        public uint ActGetServerTSLicenseInfo(ref TSLicenseInfo[] infos, ref uint size, string server, string port)
        {
            size = 0;
            return string.IsNullOrEmpty(server) ? Result.InvalidArgument : Result.ServerRefused;
        }

        /// <summary>
        /// Gets the engine's version.
        /// </summary>
        public uint ActGetBrickVersion(ref string version)
        {
            version = typeof(ActBrickWrapper).Assembly.GetName().Version.ToString();
            return Result.Success;
        }

        /// <summary>
        /// Lists the stored requests; when the buffer is too small, the count needed is written back.
        /// </summary>
        public uint ActCTGetStoredRequests(ref CTStoredRequestInfo[] infos, ref uint size)
        {
            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                size = 0;
                return result;
            }

            CTStoredRequestInfo[] found = records.Where(r => r[0] == Storage.Request)
                .Select(r => new CTStoredRequestInfo { RequestReference = r[1] }).ToArray();
            return Fill(found, ref infos, ref size, Result.RequestBufferTooSmall);
        }

        /// <summary>
        /// Lists the licences in trusted storage; when the buffer is too small, the count needed is written back.
        /// </summary>
        public uint ActGetTSLicenseInfo(ref TSLicenseInfo[] infos, ref uint size)
        {
            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                size = 0;
                return result;
            }

            TSLicenseInfo[] found = records.Where(r => r[0] == Storage.License).Select(Storage.ToLicenseInfo).ToArray();
            return Fill(found, ref infos, ref size, Result.LicenseBufferTooSmall);
        }

        /// <summary>
        /// Licence server: always refuses to detach.
        /// </summary>
        public uint ActSTActivateDetachableLicense(string server, string port, string product, string version, string activationId, string expiration)
        {
            return string.IsNullOrEmpty(server) ? Result.InvalidArgument : Result.ServerRefused;
        }

        /// <summary>
        /// Licence server: always refuses to take a licence back.
        /// </summary>
        public uint ActSTReturnDetachableLicense(string server, string port, string fulfillmentId)
        {
            return string.IsNullOrEmpty(server) ? Result.InvalidArgument : Result.ServerRefused;
        }

        /// <summary>
        /// Licence server: always refuses to repair.
        /// </summary>
        public uint ActSTRepairDetachableLicense(string server, string port, string fulfillmentId)
        {
            return string.IsNullOrEmpty(server) ? Result.InvalidArgument : Result.ServerRefused;
        }

        /// <summary>
        /// Opens a new composite request, or loads the stored one of that reference.
        /// </summary>
        public uint ActCTCreateOrLoadRequest(bool createNew, string reference)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return Result.InvalidArgument;
            }

            List<string[]> actions = new List<string[]>();
            if (!createNew)
            {
                List<string[]> records;
                uint result = Load(out records);
                if (result != Result.Success)
                {
                    return result;
                }

                string[] stored = records.FirstOrDefault(r => r[0] == Storage.Request && r[1].Equals(reference, StringComparison.OrdinalIgnoreCase));
                if (stored == null)
                {
                    return Result.RequestNotFound;
                }

                actions = stored.Skip(2).Select(a => a.Split('|')).ToList();
            }

            this.requestReference = reference;
            this.requestActions = actions;
            return Result.Success;
        }

        /// <summary>
        /// Adds the activation of an activation id to the open request.
        /// </summary>
        public uint ActCTAddActivateAction(string activationId, string user, bool optIn, EnumActivationReasonType reason, uint jobNumber)
        {
            return this.AddAction(Activate, activationId, user ?? string.Empty, false);
        }

        /// <summary>
        /// Adds the return of a fulfillment in storage to the open request.
        /// </summary>
        public uint ActCTAddReturnAction(string fulfillmentId, EnumReturnReasonType reason, uint jobNumber)
        {
            return this.AddAction(Return, fulfillmentId, string.Empty, true);
        }

        /// <summary>
        /// Adds the repair of a fulfillment in storage to the open request.
        /// </summary>
        public uint ActCTAddRepairAction(string fulfillmentId)
        {
            return this.AddAction(Repair, fulfillmentId, string.Empty, true);
        }

        /// <summary>
        /// Stores the open request under its reference, replacing one stored before.
        /// </summary>
        public uint ActCTStoreRequest()
        {
            if (this.requestReference == null)
            {
                return Result.NoRequest;
            }

            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            records.RemoveAll(r => r[0] == Storage.Request && r[1].Equals(this.requestReference, StringComparison.OrdinalIgnoreCase));
            records.Add(new[] { Storage.Request, this.requestReference }.Concat(this.requestActions.Select(a => string.Join("|", a))).ToArray());
            return Save(records);
        }

        /// <summary>
        /// Back office: sends the open request; every action is denied.
        /// </summary>
        public uint ActCTSendAndProcessRequest(ActTransactionStatusHandler callback)
        {
            if (this.requestReference == null || this.requestActions.Count == 0)
            {
                return Result.NoRequest;
            }

            foreach (string[] action in this.requestActions)
            {
                EnumActionType type = action[0] == Activate ? EnumActionType.ActActivate : action[0] == Return ? EnumActionType.ActReturn : EnumActionType.ActRepair;
                uint deny = action[0] == Activate ? DenyReason.Activation : action[0] == Return ? DenyReason.Return : DenyReason.Repair;
                string names = NameOf(action[0] == Activate ? 2 : 1, action[1]);
                callback?.Invoke(type, (int)Status.Sent, 0, names);
                callback?.Invoke(type, (int)Status.Denied, (int)deny, names);
            }

            return Result.Denied;
        }

        /// <summary>
        /// Writes the open request to an XML request file.
        /// </summary>
        public uint ActCTSaveRequestToXml(string fileName)
        {
            if (this.requestReference == null)
            {
                return Result.NoRequest;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                return Result.InvalidArgument;
            }

            try
            {
                using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartElement("CompositeRequest");
                    writer.WriteAttributeString("Reference", this.requestReference);
                    writer.WriteAttributeString("Machine", Environment.MachineName);
                    writer.WriteAttributeString("Client", this.product + " " + this.version);
                    writer.WriteAttributeString("Created", DateTime.UtcNow.ToString("s") + "Z");
                    foreach (string[] action in this.requestActions)
                    {
                        writer.WriteStartElement("Action");
                        writer.WriteAttributeString("Type", action[0]);
                        writer.WriteAttributeString(action[0] == Activate ? "ActivationId" : "FulfillmentId", action[1]);
                        if (action[2].Length > 0)
                        {
                            writer.WriteAttributeString("User", action[2]);
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return Result.FileFailed;
            }

            return Result.Success;
        }

        /// <summary>
        /// Removes a fulfillment from trusted storage.
        /// </summary>
        public uint ActDeleteFulfillment(string fulfillmentId)
        {
            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            return records.RemoveAll(r => r[0] == Storage.License && r[1] == fulfillmentId) == 0 ? Result.FulfillmentNotFound : Save(records);
        }

        /// <summary>
        /// Drops the pending short-code request of an ASR file (none pending is no error).
        /// </summary>
        public uint ActSCDeletePendingRequest(string asrFile)
        {
            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            return records.RemoveAll(r => IsPendingOf(r, asrFile)) == 0 ? Result.Success : Save(records);
        }

        /// <summary>
        /// Removes a stored request.
        /// </summary>
        public uint ActCTCancelStoredRequest(CTStoredRequestInfo info)
        {
            if (info == null)
            {
                return Result.InvalidArgument;
            }

            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            return records.RemoveAll(r => r[0] == Storage.Request && r[1].Equals(info.RequestReference, StringComparison.OrdinalIgnoreCase)) == 0
                ? Result.RequestNotFound
                : Save(records);
        }

        /// <summary>
        /// Makes the short request code of a fulfillment on this computer and keeps it pending for the ASR file.
        /// </summary>
        public uint ActSCCreateRequest(EnumShortCodeActionType type, string asrFile, string fulfillmentId, ref string shortCode)
        {
            if (string.IsNullOrEmpty(fulfillmentId) || !AsrNames(asrFile, fulfillmentId))
            {
                return Result.AsrInvalid;
            }

            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            if (type != EnumShortCodeActionType.ActivateShortCode && !records.Any(r => r[0] == Storage.License && r[1] == fulfillmentId))
            {
                return Result.FulfillmentNotFound;
            }

            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes((int)type + "|" + fulfillmentId + "|" + Environment.MachineName));
            }

            string digits = new string(hash.Take(20).Select(b => (char)('0' + (b % 10))).ToArray());
            string code = string.Join("-", Enumerable.Range(0, 4).Select(i => digits.Substring(i * 5, 5)));
            records.RemoveAll(r => IsPendingOf(r, asrFile));
            records.Add(new[] { Storage.Pending, Path.GetFullPath(asrFile), ((int)type).ToString(), code });
            result = Save(records);
            if (result == Result.Success)
            {
                shortCode = code;
            }

            return result;
        }

        /// <summary>
        /// Back office: a response code is never accepted.
        /// </summary>
        public uint ActSCProcessResponse(string responseCode)
        {
            if (string.IsNullOrEmpty(responseCode) || !Regex.IsMatch(responseCode.Trim(), @"^[0-9]+(-[0-9]+)*$"))
            {
                return Result.InvalidArgument;
            }

            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            return records.Any(r => r[0] == Storage.Pending) ? Result.ResponseRejected : Result.PendingNotFound;
        }

        /// <summary>
        /// Back office: a response file is never accepted; the callback is told the deny reason.
        /// </summary>
        public uint ActCTProcessResponseXml(string fileName, ActTransactionStatusHandler callback)
        {
            uint deny = DenyReason.Response;
            try
            {
                new XmlDocument().Load(fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                deny = DenyReason.ResponseUnreadable;
            }

            callback?.Invoke(EnumActionType.ActProcessResponse, (int)Status.Refused, (int)deny, Path.GetFileName(fileName ?? string.Empty));
            return Result.Denied;
        }

        /// <summary>
        /// Gets the pending short-code request of an ASR file.
        /// </summary>
        public uint ActSCGetPendingRequest(string asrFile, ref EnumShortCodeActionType type, ref string shortCode)
        {
            List<string[]> records;
            uint result = Load(out records);
            if (result != Result.Success)
            {
                return result;
            }

            string[] pending = records.FirstOrDefault(r => IsPendingOf(r, asrFile));
            if (pending == null)
            {
                return Result.PendingNotFound;
            }

            type = (EnumShortCodeActionType)int.Parse(pending[2]);
            shortCode = pending[3];
            return Result.Success;
        }

        /// <summary>
        /// Sets the language (LCID) of the texts; the stand-in has English texts only.
        /// </summary>
        public uint ActSetLanguage(uint language)
        {
            this.language = language;
            return Result.Success;
        }

        /// <summary>
        /// Gets the class and order text of a result code; false for an unknown code.
        /// </summary>
        public bool ActGetErrorMessage(uint code, out string classText, out string orderText)
        {
            string[] texts;
            bool known = Texts.Errors.TryGetValue(code, out texts);
            classText = known ? texts[0] : string.Empty;
            orderText = known ? texts[1] : string.Empty;
            return known;
        }

        /// <summary>
        /// Gets a resource text; false for an unknown id.
        /// </summary>
        public bool ActGetResourceText(uint id, out string text)
        {
            bool known = Texts.Resources.TryGetValue(id, out text);
            text = text ?? string.Empty;
            return known;
        }

        /// <summary>
        /// Ends the session; an open request is dropped.
        /// </summary>
        public void Dispose()
        {
            this.requestReference = null;
            this.requestActions.Clear();
        }

        /// <summary>
        /// Gets the back office address (registry value, else the default), ending with '/'.
        /// </summary>
        private static string ServerUri
        {
            get
            {
                string uri = null;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ServerKey))
                {
                    uri = key?.GetValue(ServerEntry) as string;
                }

                uri = string.IsNullOrEmpty(uri) ? DefaultServerUri : uri;
                return uri.EndsWith("/", StringComparison.Ordinal) ? uri : uri + "/";
            }
        }

        /// <summary>
        /// Reads the storage; fails when it cannot be read or holds a damaged record.
        /// </summary>
        private static uint Load(out List<string[]> records)
        {
            try
            {
                records = Storage.Read();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                records = null;
                return Result.StorageFailed;
            }

            return records.All(Storage.IsValid) ? Result.Success : Result.StorageFailed;
        }

        /// <summary>
        /// Writes the storage.
        /// </summary>
        private static uint Save(List<string[]> records)
        {
            try
            {
                Storage.Write(records);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return Result.StorageFailed;
            }

            return Result.Success;
        }

        /// <summary>
        /// Copies the found entries into the caller's buffer, or writes back the count needed.
        /// </summary>
        private static uint Fill<T>(T[] found, ref T[] buffer, ref uint size, uint tooSmall)
        {
            if (buffer == null || buffer.Length < found.Length || size < found.Length)
            {
                size = (uint)found.Length;
                return tooSmall;
            }

            Array.Copy(found, buffer, found.Length);
            size = (uint)found.Length;
            return Result.Success;
        }

        /// <summary>
        /// Tells whether a record is the pending request of the ASR file.
        /// </summary>
        private static bool IsPendingOf(string[] record, string asrFile)
        {
            return record[0] == Storage.Pending && !string.IsNullOrEmpty(asrFile)
                && record[1].Equals(Path.GetFullPath(asrFile), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tells whether the ASR file exists and one of its FulfillmentId nodes holds the id.
        /// </summary>
        private static bool AsrNames(string asrFile, string fulfillmentId)
        {
            XmlDocument asr = new XmlDocument();
            try
            {
                asr.Load(asrFile);
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return false;
            }

            return asr.GetElementsByTagName("FulfillmentId").Cast<XmlNode>().Any(n => n.InnerText.Trim().Equals(fulfillmentId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets "product version" of the licence whose field (1 = fulfillment id, 2 = activation id)
        /// holds the id, else the id itself.
        /// </summary>
        private static string NameOf(int field, string id)
        {
            List<string[]> records;
            string[] license = Load(out records) == Result.Success
                ? records.FirstOrDefault(r => r[0] == Storage.License && r[field] == id)
                : null;
            return license == null ? id : license[3] + " " + license[4];
        }

        /// <summary>
        /// Adds an action to the open request; a return or repair needs the fulfillment in storage.
        /// </summary>
        private uint AddAction(string kind, string id, string user, bool needsFulfillment)
        {
            if (this.requestReference == null)
            {
                return Result.NoRequest;
            }

            if (string.IsNullOrEmpty(id) || id.Contains("|") || id.Contains("\t") || user.Contains("|") || user.Contains("\t"))
            {
                return Result.InvalidArgument;
            }

            if (needsFulfillment)
            {
                List<string[]> records;
                uint result = Load(out records);
                if (result != Result.Success)
                {
                    return result;
                }

                if (!records.Any(r => r[0] == Storage.License && r[1] == id))
                {
                    return Result.FulfillmentNotFound;
                }
            }

            this.requestActions.Add(new[] { kind, id, user });
            return Result.Success;
        }
    }
}
