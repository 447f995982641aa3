using System.Collections.Generic;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// A list of configured floating licence servers.
    /// </summary>
    public class LicenseServerCollection : List<LicenseServer>
    {
    }
}
