namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// This model is used to determine the status of reading the optionFile from float license Server
    /// </summary>
    public class OptionFileReaderResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether OptionFileRead from float server is success or not
        /// </summary>
        public bool IsOptionFileReadSuccessful { get; set; }

        /// <summary>
        /// Gets or sets the OptionFileContent
        /// </summary>
        public string OptionFileContent { get; set; }
    }
}
