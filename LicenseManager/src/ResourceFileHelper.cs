/*
 * Makes sure an embedded resource exists as a real file in a per-version folder under the common
 * application data path, and returns that path. An existing file is returned unchanged. Otherwise
 * the first manifest resource whose name ends with the given file name is copied out, and read
 * access is then granted to everyone.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Windows.Forms;

    /// <summary>
    /// This class's static method is used to get resource file location
    /// </summary>
    public static class ResourceFileHelper
    {
        /// <summary>
        /// get resource file location
        /// </summary>
        /// <param name="resourceFileName">Name of the resource file</param>
        /// <returns>File Location</returns>
        public static string GetResouceFileLocation(string resourceFileName)
        {
            // The folder is the parent of Application.CommonAppDataPath joined with
            // Application.ProductVersion, so each product version keeps its own extracted copies.
            string filepath = Path.Combine(Path.GetDirectoryName(Application.CommonAppDataPath), Application.ProductVersion, resourceFileName);
            if (!File.Exists(filepath))
            {
                Assembly currentAssemblyInfo = Assembly.GetExecutingAssembly();
                // Matching is by name suffix, so a resource named, for example, "Data.Sample.xml"
                // satisfies "Sample.xml". If nothing matches, resourceName is null and
                // GetManifestResourceStream throws before any file is created.
                string resourceName = currentAssemblyInfo.GetManifestResourceNames().FirstOrDefault(t => t.EndsWith(resourceFileName, StringComparison.InvariantCulture));
                using (var dependencyFileStream = currentAssemblyInfo.GetManifestResourceStream(resourceName))
                {
                    using (var fileStream = new FileStream(filepath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        fileStream.SetAccessControl(new FileSecurity(filepath, AccessControlSections.Access));
                        dependencyFileStream.CopyTo(fileStream);
                    }
                }

                FileSecurity fSecurity = File.GetAccessControl(filepath);

                // Set the new access settings.
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // Read access for the WorldSid (Everyone) group is added on top of the file's
                // existing rules, so every account can read the extracted file.
                fSecurity.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Read, AccessControlType.Allow));

                // Set the access control
                File.SetAccessControl(filepath, fSecurity);
            }

            return filepath;
        }
    }
}
