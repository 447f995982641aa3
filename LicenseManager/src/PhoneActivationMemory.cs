namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Record of one phone (short-code) activation.
    /// </summary>
    public class PhoneActivationInfo
    {
        /// <summary>Gets or sets the product name.</summary>
        public string ProductName { get; set; }

        /// <summary>Gets or sets the product version.</summary>
        public string ProductVersion { get; set; }

        /// <summary>Gets or sets the fulfillment id.</summary>
        public string FulfillmentId { get; set; }

        /// <summary>Gets or sets the activation id.</summary>
        public string ActivationId { get; set; }

        /// <summary>Gets or sets the local time of the activation.</summary>
        public DateTime ActivationDate { get; set; }

        /// <summary>Gets or sets the user who activated.</summary>
        public string UserName { get; set; }

        /// <summary>Gets or sets the user's mail address.</summary>
        public string EmailAddress { get; set; }
    }

    /// <summary>
    /// Remembers the activation ids of phone activations, kept compressed under the user's
    /// application data.
    /// </summary>
    internal static class PhoneActivationMemory
    {
        /// <summary>
        /// Guards the list.
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// The remembered activations, read on first use.
        /// </summary>
        private static List<PhoneActivationInfo> list;

        /// <summary>
        /// Gets the file the list is kept in.
        /// </summary>
        private static string MemoryFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), UtilityLiterals.Vendor, UtilityLiterals.ManagerName, "PhoneActivation.dat"); }
        }

        /// <summary>
        /// Adds an activation, replacing the one of the same fulfillment id.
        /// </summary>
        /// <param name="info">The activation.</param>
        public static void Add(PhoneActivationInfo info)
        {
            lock (Sync)
            {
                List<PhoneActivationInfo> items = Load();
                items.RemoveAll(i => i.FulfillmentId == info.FulfillmentId);
                items.Add(info);
            }
        }

        /// <summary>
        /// Returns the activation of a fulfillment id.
        /// </summary>
        /// <param name="fulfillmentId">The fulfillment id.</param>
        /// <returns>The activation, or null.</returns>
        public static PhoneActivationInfo GetInfo(string fulfillmentId)
        {
            lock (Sync)
            {
                return Load().FirstOrDefault(i => i.FulfillmentId == fulfillmentId);
            }
        }

        /// <summary>
        /// Forgets the activation of a fulfillment id.
        /// </summary>
        /// <param name="fulfillmentId">The fulfillment id.</param>
        public static void DeleteInfo(string fulfillmentId)
        {
            lock (Sync)
            {
                Load().RemoveAll(i => i.FulfillmentId == fulfillmentId);
            }
        }

        /// <summary>
        /// Writes the list to its file.
        /// </summary>
        public static void SaveList()
        {
            lock (Sync)
            {
                List<PhoneActivationInfo> items = Load();
                Directory.CreateDirectory(Path.GetDirectoryName(MemoryFile));
                using (var file = File.Create(MemoryFile))
                using (var zip = new GZipStream(file, CompressionMode.Compress))
                {
                    new XmlSerializer(typeof(List<PhoneActivationInfo>)).Serialize(zip, items);
                }
            }
        }

        /// <summary>
        /// Writes the destination as the compressed form of the source.
        /// </summary>
        /// <param name="source">Plain file.</param>
        /// <param name="destination">Compressed file.</param>
        public static void CompressFileFunction(string source, string destination)
        {
            using (var input = File.OpenRead(source))
            using (var output = File.Create(destination))
            using (var zip = new GZipStream(output, CompressionMode.Compress))
            {
                input.CopyTo(zip);
            }
        }

        /// <summary>
        /// Writes the destination as the plain form of the compressed source.
        /// </summary>
        /// <param name="source">Compressed file.</param>
        /// <param name="destination">Plain file.</param>
        public static void DecompressFileFunction(string source, string destination)
        {
            using (var input = File.OpenRead(source))
            using (var zip = new GZipStream(input, CompressionMode.Decompress))
            using (var output = File.Create(destination))
            {
                zip.CopyTo(output);
            }
        }

        /// <summary>
        /// Returns the list, reading its file on first use.
        /// </summary>
        private static List<PhoneActivationInfo> Load()
        {
            if (list == null)
            {
                list = new List<PhoneActivationInfo>();
                if (File.Exists(MemoryFile))
                {
                    try
                    {
                        using (var file = File.OpenRead(MemoryFile))
                        using (var zip = new GZipStream(file, CompressionMode.Decompress))
                        {
                            list = (List<PhoneActivationInfo>)new XmlSerializer(typeof(List<PhoneActivationInfo>)).Deserialize(zip);
                        }
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is InvalidDataException || ex is IOException)
                    {
                        // An unreadable file starts an empty list.
                    }
                }
            }

            return list;
        }
    }
}
