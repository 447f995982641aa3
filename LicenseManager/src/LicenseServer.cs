namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// A configured floating licence server.
    /// </summary>
    public class LicenseServer
    {
        /// <summary>
        /// Gets or sets the host name or IP address of the server
        /// </summary>
        public string AddressName { get; set; }

        /// <summary>
        /// Gets or sets the licence server port (ports are stored as strings)
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// Gets or sets the display form "name:port"
        /// </summary>
        public string DisplayName { get; set; }
    }
}
