// Stand-in for the licensing engine's trusted storage: one UTF-8 text file, one tab-separated
// record a line (README.md). The path comes from LM_TRUSTED_STORAGE.
namespace ActBrickDotNetWrapper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Reads and writes the records of the trusted storage file.
    /// </summary>
    internal static class Storage
    {
        /// <summary>
        /// Record kinds: licence, stored composite request, pending short-code request.
        /// </summary>
        internal const string License = "L", Request = "R", Pending = "P";

        /// <summary>
        /// Field count of a licence record, kind included.
        /// </summary>
        internal const int LicenseFields = 13;

        /// <summary>
        /// Gets the path of the storage file, read anew on every use.
        /// </summary>
        internal static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("LM_TRUSTED_STORAGE");
                return string.IsNullOrEmpty(path)
                    ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ActBrickStandIn", "storage.txt")
                    : path;
            }
        }

        /// <summary>
        /// Reads every record; a missing file holds none.
        /// </summary>
        internal static List<string[]> Read()
        {
            string path = Path;
            if (!File.Exists(path))
            {
                return new List<string[]>();
            }

            return File.ReadAllLines(path, Encoding.UTF8)
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split('\t'))
                .ToList();
        }

        /// <summary>
        /// Writes every record back.
        /// </summary>
        internal static void Write(List<string[]> records)
        {
            string path = Path;
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(path, records.Select(r => string.Join("\t", r)), new UTF8Encoding(false));
        }

        /// <summary>
        /// Tells whether a record is well formed (known kind, enough fields).
        /// </summary>
        internal static bool IsValid(string[] record)
        {
            int bits;
            switch (record[0])
            {
                case License:
                    return record.Length == LicenseFields && (record[7] == "0" || record[7] == "1") && int.TryParse(record[8], out bits);
                case Request:
                    return record.Length >= 2 && record.Skip(2).All(action => action.Split('|').Length == 3);
                case Pending:
                    return record.Length == 4 && int.TryParse(record[2], out bits);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the licence info of a licence record.
        /// </summary>
        internal static TSLicenseInfo ToLicenseInfo(string[] r)
        {
            return new TSLicenseInfo
            {
                FulfillmentId = r[1],
                ActivationId = r[2],
                ProductName = r[3],
                ProductVersion = r[4],
                FulfillmentType = r[5],
                ExpirationDate = r[6],
                IsDisabledStatus = r[7] == "1",
                TrustedBits = int.Parse(r[8]),
                ActivationServerChain = r[9],
                ActivationDispreadId = r[10],
                PartNumber = r[11],
                CorporateLicenseCompany = r[12]
            };
        }
    }
}
