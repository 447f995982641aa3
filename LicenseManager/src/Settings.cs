namespace JaldeMex.LicenseManager.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using JaldeMex.LicenseManager.Utility;
    using Microsoft.Win32;

    /// <summary>
    /// Settings of the current user, kept under HKCU in the tool's own settings key.
    /// </summary>
    internal static class User
    {
        /// <summary>
        /// Entry of the force-offline option (no literal exists for it).
        /// </summary>
        private const string EntryForceOfflineMethods = "ForceOfflineMethods";

        /// <summary>
        /// Gets or sets the preferred tool language (the LCID under the language key).
        /// </summary>
        public static ToolLanguage Language
        {
            get
            {
                int lcid;
                string value = RegistryStore.Read(LanguageKey, UtilityLiterals.EntryLanguageId);
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out lcid) && lcid != 0 && Enum.IsDefined(typeof(ToolLanguage), lcid))
                {
                    return (ToolLanguage)lcid;
                }

                return ToolLanguage.English;
            }

            set
            {
                RegistryStore.Write(LanguageKey, UtilityLiterals.EntryLanguageId, ((int)value).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether command-line runs use the offline (portal) method.
        /// </summary>
        public static bool ForceOfflineMethods
        {
            get { return RegistryStore.Read(UserKey, EntryForceOfflineMethods) == "1"; }
            set { RegistryStore.Write(UserKey, EntryForceOfflineMethods, value ? "1" : "0"); }
        }

        /// <summary>
        /// Gets or sets the last folder used for request XML files (default: the user's documents).
        /// </summary>
        public static string RequestXmlPath
        {
            get { return RegistryStore.Read(UserKey, UtilityLiterals.EntryRequestPath, DocumentsFolder); }
            set { RegistryStore.Write(UserKey, UtilityLiterals.EntryRequestPath, value); }
        }

        /// <summary>
        /// Gets or sets the last folder used for response XML files (default: the user's documents).
        /// </summary>
        public static string ResponseXmlPath
        {
            get { return RegistryStore.Read(UserKey, UtilityLiterals.EntryResponsePath, DocumentsFolder); }
            set { RegistryStore.Write(UserKey, UtilityLiterals.EntryResponsePath, value); }
        }

        /// <summary>
        /// Gets or sets the last folder used for saved mail texts (default: the user's documents).
        /// </summary>
        public static string MailDataPath
        {
            get { return RegistryStore.Read(UserKey, UtilityLiterals.EntryMailDataPath, DocumentsFolder); }
            set { RegistryStore.Write(UserKey, UtilityLiterals.EntryMailDataPath, value); }
        }

        /// <summary>
        /// Gets or sets the user's mail address.
        /// </summary>
        public static string MailAddress
        {
            get { return RegistryStore.Read(UserKey, UtilityLiterals.EntryMailAddress); }
            set { RegistryStore.Write(UserKey, UtilityLiterals.EntryMailAddress, value); }
        }

        /// <summary>
        /// Gets or sets the last chosen service-centre mail address.
        /// </summary>
        public static string MailServiceCenter
        {
            get { return RegistryStore.Read(UserKey, UtilityLiterals.EntryServiceCenterAddress); }
            set { RegistryStore.Write(UserKey, UtilityLiterals.EntryServiceCenterAddress, value); }
        }

        /// <summary>
        /// Gets the user settings key.
        /// </summary>
        private static string UserKey
        {
            get { return string.Format(CultureInfo.InvariantCulture, UtilityLiterals.KeyUserSettings, UtilityLiterals.ManagerName); }
        }

        /// <summary>
        /// Gets the language key of this tool version.
        /// </summary>
        private static string LanguageKey
        {
            get { return string.Format(CultureInfo.InvariantCulture, UtilityLiterals.KeyUserLanguage, UtilityLiterals.ManagerName, UtilityLiterals.ManagerDeterminant); }
        }

        /// <summary>
        /// Gets the user's documents folder.
        /// </summary>
        private static string DocumentsFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); }
        }
    }

    /// <summary>
    /// Settings shared by the JaldeMex licence tools, kept under HKCU in the common licence key.
    /// </summary>
    internal static class General
    {
        /// <summary>
        /// Entry of the sign-in address.
        /// </summary>
        private const string EntryIdmsUri = "IdmsURI";

        /// <summary>
        /// Entry of the sign-in callback address.
        /// </summary>
        private const string EntryIdmsCallbackUri = "IdmsCallbackURI";

        /// <summary>
        /// The session of the open wizard.
        /// </summary>
        public static SessionData session;

        /// <summary>
        /// Gets the host of the configured back-office address, or "" when none is configured.
        /// </summary>
        public static string FnoServerHost
        {
            get
            {
                Uri uri;
                string value = RegistryStore.Read(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntryServerUri);
                return Uri.TryCreate(value, UriKind.Absolute, out uri) ? uri.Host : string.Empty;
            }
        }

        /// <summary>
        /// Gets the sign-in (IDMS) address.
        /// </summary>
        public static string IdmsUri
        {
            get { return RegistryStore.Read(UtilityLiterals.KeyGeneralSettings, EntryIdmsUri, "http://localhost:8095/signin"); }
        }

        /// <summary>
        /// Gets the sign-in (IDMS) callback address.
        /// </summary>
        public static string IdmsCallbackUri
        {
            get { return RegistryStore.Read(UtilityLiterals.KeyGeneralSettings, EntryIdmsCallbackUri, "http://localhost:8095/callback"); }
        }

        /// <summary>
        /// Gets or sets the SMTP server name.
        /// </summary>
        public static string SmtpServer
        {
            get { return RegistryStore.Read(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntrySmtpServer); }
            set { RegistryStore.Write(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntrySmtpServer, value); }
        }

        /// <summary>
        /// Gets or sets the SMTP server port.
        /// </summary>
        public static int SmtpPort
        {
            get
            {
                int port;
                return int.TryParse(RegistryStore.Read(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntrySmtpPort), NumberStyles.Integer, CultureInfo.InvariantCulture, out port) ? port : 25;
            }

            set
            {
                RegistryStore.Write(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntrySmtpPort, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the optional test service-centre mail address.
        /// </summary>
        public static string TestRegistrationCenterMailAddress
        {
            get { return RegistryStore.Read(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntryTestRegistrationCenterMailAddress); }
        }

        /// <summary>
        /// Reads the configured floating licence servers ("host:port" entries).
        /// </summary>
        /// <returns>The configured servers.</returns>
        public static LicenseServerCollection GetServerSettings()
        {
            var servers = new LicenseServerCollection();
            foreach (string entry in RegistryStore.ReadList(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntryLicenseServers))
            {
                string[] parts = entry.Split(':');
                string host = parts[0].Trim();
                string port = parts.Length > 1 ? parts[1].Trim() : UtilityLiterals.DefaultServerPort;
                if (host.Length > 0)
                {
                    servers.Add(new LicenseServer { AddressName = host, Port = port, DisplayName = host + ":" + port });
                }
            }

            return servers;
        }

        /// <summary>
        /// Adds a floating licence server ("host:port") to the configured list.
        /// </summary>
        /// <param name="server">Server as "host:port".</param>
        public static void AddServer(string server)
        {
            AddToList(UtilityLiterals.EntryLicenseServers, server);
        }

        /// <summary>
        /// Builds a fresh list of the configured dongle licence files.
        /// </summary>
        /// <returns>One licence per configured file, its origin the file path.</returns>
        public static LicenseCollection GetLicenseDongles()
        {
            var dongles = new LicenseCollection();
            foreach (string path in RegistryStore.ReadList(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntryDonglePaths))
            {
                dongles.Add(new LicenseData { Origin = path, DongleStatus = DongleState.Configured });
            }

            return dongles;
        }

        /// <summary>
        /// Adds a dongle licence file to the configured list.
        /// </summary>
        /// <param name="path">Path of the dongle licence file.</param>
        public static void AddDongleLicense(string path)
        {
            AddToList(UtilityLiterals.EntryDonglePaths, path);
        }

        /// <summary>
        /// Removes a dongle licence file from the configured list.
        /// </summary>
        /// <param name="path">Path of the dongle licence file.</param>
        public static void RemoveDongleLicense(string path)
        {
            List<string> list = RegistryStore.ReadList(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntryDonglePaths);
            list.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
            RegistryStore.WriteList(UtilityLiterals.KeyGeneralSettings, UtilityLiterals.EntryDonglePaths, list);
        }

        /// <summary>
        /// Adds an entry to a list value unless it is already there.
        /// </summary>
        private static void AddToList(string entry, string value)
        {
            List<string> list = RegistryStore.ReadList(UtilityLiterals.KeyGeneralSettings, entry);
            if (!string.IsNullOrEmpty(value) && !list.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                list.Add(value);
                RegistryStore.WriteList(UtilityLiterals.KeyGeneralSettings, entry, list);
            }
        }
    }

    /// <summary>
    /// Tool files that ship inside the program.
    /// </summary>
    internal static class Tool
    {
        /// <summary>
        /// Returns the RTF text of an embedded RTF file.
        /// </summary>
        /// <param name="fileName">File name, e.g. "AssignLicense.rtf".</param>
        /// <returns>The RTF text.</returns>
        public static string GetRTFFile(string fileName)
        {
            string text = string.Empty;
            try
            {
                text = File.ReadAllText(ResourceFileHelper.GetResouceFileLocation(fileName));
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException || ex is NotImplementedException || ex is UnauthorizedAccessException || ex is IOException)
            {
            }

            if (text.Length == 0)
            {
                // Where the copy cannot be made (file access control is Windows-only), the
                // embedded resource is read directly.
                Assembly assembly = Assembly.GetExecutingAssembly();
                string name = assembly.GetManifestResourceNames().First(n => n.EndsWith(fileName, StringComparison.OrdinalIgnoreCase));
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                {
                    text = reader.ReadToEnd();
                }
            }

            return text;
        }
    }

    /// <summary>
    /// Reads and writes HKCU values of the settings classes.
    /// </summary>
    internal static class RegistryStore
    {
        /// <summary>
        /// Reads a string value, or the default when it is missing.
        /// </summary>
        public static string Read(string key, string entry, string defaultValue = "")
        {
            using (RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, false))
            {
                object value = regKey == null ? null : regKey.GetValue(entry);
                string text = value as string;
                return string.IsNullOrEmpty(text) ? defaultValue : text;
            }
        }

        /// <summary>
        /// Writes a string value.
        /// </summary>
        public static void Write(string key, string entry, string value)
        {
            using (RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
            {
                regKey.SetValue(entry, value ?? string.Empty, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Reads a list value, stored as a multi-string or as a ';'-joined string.
        /// </summary>
        public static List<string> ReadList(string key, string entry)
        {
            using (RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, false))
            {
                object value = regKey == null ? null : regKey.GetValue(entry);
                IEnumerable<string> items = value as string[] ?? (value as string ?? string.Empty).Split(';');
                return items.Select(i => i.Trim()).Where(i => i.Length > 0).ToList();
            }
        }

        /// <summary>
        /// Writes a list value as a multi-string.
        /// </summary>
        public static void WriteList(string key, string entry, List<string> list)
        {
            using (RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
            {
                regKey.SetValue(entry, list.ToArray(), RegistryValueKind.MultiString);
            }
        }
    }
}
