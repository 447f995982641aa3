namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Small helpers of the tool.
    /// </summary>
    internal static class UtilityFunctions
    {
        /// <summary>
        /// Encodes a text (UTF-8, Base64), e.g. the machine identity sent in place of a mail address.
        /// </summary>
        /// <param name="text">Text to encode.</param>
        /// <returns>The encoded text.</returns>
        public static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        /// <summary>
        /// Tells whether a text holds only 7-bit ASCII characters.
        /// </summary>
        /// <param name="text">Text to check.</param>
        /// <returns>True when every character is ASCII.</returns>
        public static bool IsAscii(string text)
        {
            return !Regex.IsMatch(text ?? string.Empty, UtilityLiterals.FilterUnicodePattern);
        }

        /// <summary>
        /// Returns the two-letter ISO code of a tool language, e.g. "de" for German.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>The two-letter code; "en" when no language is set.</returns>
        public static string GetTwoLetterEquivalentLanguageString(ToolLanguage language)
        {
            return language == ToolLanguage.Undefined ? "en" : new CultureInfo((int)language).TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Turns plain text into an RTF fragment to splice into an RTF document.
        /// </summary>
        /// <param name="text">Plain text.</param>
        /// <returns>The RTF fragment.</returns>
        public static string ConvertTextToRtf(string text)
        {
            var rtf = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    rtf.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    rtf.Append(@"\par ");
                }
                else if (c > 127)
                {
                    rtf.AppendFormat(CultureInfo.InvariantCulture, @"\u{0}?", (short)c);
                }
                else if (c != '\r')
                {
                    rtf.Append(c);
                }
            }

            return rtf.ToString();
        }

        /// <summary>
        /// Compares two licence lists by content (fulfillment id, activation id, status, expiry).
        /// </summary>
        /// <param name="first">First list.</param>
        /// <param name="second">Second list.</param>
        /// <returns>True when both hold the same licences.</returns>
        public static bool AreListsEqual(List<LicenseData> first, List<LicenseData> second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }

            return first.Count == second.Count && first.All(a => second.Any(b =>
                a.FulfillmentId == b.FulfillmentId &&
                a.ActivationId == b.ActivationId &&
                a.Status == b.Status &&
                Equals(a.ExpirationDate, b.ExpirationDate)));
        }

        /// <summary>
        /// Reminds the user to assign the new licences to the user account.
        /// </summary>
        /// <param name="session">The session holding the unregistered licences.</param>
        /// <param name="owner">Owner window, or null.</param>
        public static void ShowReminder(SessionData session, IWin32Window owner)
        {
            string ids = string.Join(Environment.NewLine, session.UnregisteredLicenses.Select(l => l.ActivationId));
            var uri = new Uri(UtilityLiterals.RegistrationLinkQrCode);
            using (var dialog = new AssignLicenseDialog(FormType.AssignLicenseReminder))
            {
                dialog.AssignLicenseReminder(
                    Properties.Resources.AssignLicenseReminder,
                    Properties.Resources.LabelActivationIds + Environment.NewLine + ids,
                    Properties.Resources.ButtonAssignNow,
                    Properties.Resources.ButtonClose,
                    uri,
                    uri);
                dialog.Text = Properties.Resources.ToolName;
                if (dialog.ShowDialog(owner) == DialogResult.Yes)
                {
                    UtilityMail.ShowWebsite(uri.OriginalString);
                }
            }
        }

        /// <summary>
        /// Tells the user that the connection to the activation server is not secure.
        /// </summary>
        /// <param name="closing">True when the tool ends after the message.</param>
        public static void ShowWarningMessage(bool closing)
        {
            string text = Properties.Resources.InsecureConnection;
            if (closing)
            {
                text += Environment.NewLine + Properties.Resources.ToolWillClose;
            }

            UtilityMessage.Show(null, text, MessageBoxIcon.Warning);
        }
    }
}
