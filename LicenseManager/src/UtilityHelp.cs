namespace JaldeMex.LicenseManager.Utility
{
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Opens the help file.
    /// </summary>
    internal static class UtilityHelp
    {
        /// <summary>
        /// Shows a help topic.
        /// </summary>
        /// <param name="parent">Parent control.</param>
        /// <param name="id">Topic id.</param>
        public static void ShowTopic(Control parent, HelpId id)
        {
            string helpFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), UtilityLiterals.HelpFileName);
            Help.ShowHelp(parent, helpFile, HelpNavigator.TopicId, ((int)id).ToString(CultureInfo.InvariantCulture));
        }
    }
}
