namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Xml;

    /// <summary>
    /// Helpers around the licensing engine: free-tool ids, ASR files and dongle files.
    /// </summary>
    internal static class BrickUtilities
    {
        /// <summary>
        /// Free-tool activation ids start with this group (see SEFNOIdChecker.IDChecker).
        /// </summary>
        internal const string FreeToolIdPrefix = "FREE-";

        /// <summary>
        /// Tells whether the id is a free-tool activation id; an empty id counts as one.
        /// </summary>
        /// <param name="activationId">Activation id</param>
        /// <returns>True for an empty or free-tool id</returns>
        internal static bool IsFreeToolId(string activationId)
        {
            return string.IsNullOrEmpty(activationId) || activationId.StartsWith(FreeToolIdPrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Finds the ASR file whose FulfillmentId node holds the fulfillment id.
        /// </summary>
        /// <param name="fulfillmentId">Fulfillment id</param>
        /// <returns>Path of the ASR file, or an empty string when none</returns>
        internal static string FindProductAsr(string fulfillmentId)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JaldeMex", "License Manager", "ASR");
            if (string.IsNullOrEmpty(fulfillmentId) || !Directory.Exists(folder))
            {
                return string.Empty;
            }

            foreach (string file in Directory.GetFiles(folder, "*.asr"))
            {
                try
                {
                    XmlDocument asr = new XmlDocument();
                    asr.Load(file);
                    foreach (XmlNode node in asr.GetElementsByTagName(CommonLiterals.AsrNodeFulfillmentId))
                    {
                        if (node.InnerText.Trim().Equals(fulfillmentId, StringComparison.OrdinalIgnoreCase))
                        {
                            return file;
                        }
                    }
                }
                catch (XmlException)
                {
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Rescans the dongle licence files of the list: a file that is there is Enabled (a server
        /// licence when it holds a SERVER line, else node-locked; its dongle id from its first "SN="
        /// field); a configured file that is missing is Undefined.
        /// </summary>
        /// <param name="list">Dongle licences, Origin = file path</param>
        /// <param name="configured">True when the list holds the configured files</param>
        internal static void FindDongleFiles(LicenseCollection list, bool configured)
        {
            foreach (LicenseData license in list)
            {
                if (!string.IsNullOrEmpty(license.Origin) && File.Exists(license.Origin))
                {
                    string text = File.ReadAllText(license.Origin);
                    Match serial = Regex.Match(text, Regex.Escape(CommonLiterals.AsrFeatureLineSerialId) + @"(\S+)");
                    license.DongleId = serial.Success ? serial.Groups[1].Value : string.Empty;
                    license.DongleType = Regex.IsMatch(text, @"^SERVER\s", RegexOptions.Multiline) ? LicenseType.Server : LicenseType.NodeLocked;
                    license.Status = LicenseState.Enabled;
                }
                else if (configured)
                {
                    license.Status = LicenseState.Undefined;
                }
            }
        }
    }
}
