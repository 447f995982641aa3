namespace JaldeMex.LicenseManager.Utility
{
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Message boxes and message texts of the tool.
    /// </summary>
    internal static class UtilityMessage
    {
        /// <summary>
        /// The session of the run; static helpers report their failures into it.
        /// </summary>
        public static SessionData session;

        /// <summary>
        /// Shows a message with an OK button, captioned with the tool name.
        /// </summary>
        /// <param name="owner">Owner window, or null.</param>
        /// <param name="text">Message text.</param>
        /// <param name="icon">Message icon.</param>
        /// <returns>The user's choice.</returns>
        public static DialogResult Show(IWin32Window owner, string text, MessageBoxIcon icon)
        {
            return Show(owner, text, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shows a message, captioned with the tool name.
        /// </summary>
        /// <param name="owner">Owner window, or null.</param>
        /// <param name="text">Message text.</param>
        /// <param name="buttons">Buttons to show.</param>
        /// <param name="icon">Message icon.</param>
        /// <param name="defaultButton">Default button.</param>
        /// <returns>The user's choice.</returns>
        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, Properties.Resources.ToolName, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Shows a message without owner, e.g. before the session exists.
        /// </summary>
        /// <param name="text">Message text.</param>
        /// <param name="icon">Message icon.</param>
        /// <returns>The user's choice.</returns>
        public static DialogResult ShowMessageBox(string text, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, Properties.Resources.ToolName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Tooltip of an untrusted licence.
        /// </summary>
        /// <param name="reason">Trust bits of the licence.</param>
        /// <returns>The tooltip text.</returns>
        public static string UntrustedTooltip(int reason)
        {
            return GetText(UtilityLiterals.ResourceNameUntrusted, reason);
        }

        /// <summary>
        /// Tooltip of an untrusted free-tool licence.
        /// </summary>
        /// <param name="reason">Trust bits of the licence.</param>
        /// <returns>The tooltip text.</returns>
        public static string UntrustedFreeTooltip(int reason)
        {
            return GetText(UtilityLiterals.ResourceNameUntrustedFree, reason);
        }

        /// <summary>
        /// Tooltip of an untrusted trial licence.
        /// </summary>
        /// <param name="reason">Trust bits of the licence.</param>
        /// <returns>The tooltip text.</returns>
        public static string UntrustedTrialTooltip(int reason)
        {
            return GetText(UtilityLiterals.ResourceNameUntrustedTrial, reason);
        }

        /// <summary>
        /// Reads the resource text whose name is the format filled with the reason.
        /// </summary>
        private static string GetText(string nameFormat, int reason)
        {
            return Properties.Resources.ResourceManager.GetString(string.Format(CultureInfo.InvariantCulture, nameFormat, reason), Properties.Resources.Culture);
        }
    }
}
