namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Security;

    /// <summary>
    /// Sends the request mail to the service centre.
    /// </summary>
    internal static class UtilityMail
    {
        /// <summary>
        /// Mail subject of a task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The subject.</returns>
        public static string MailSubject(UtilityTask task)
        {
            switch (task)
            {
                case UtilityTask.Activate:
                    return UtilityLiterals.MailSubjectActivationRequest;
                case UtilityTask.Return:
                    return UtilityLiterals.MailSubjectReturnRequest;
                case UtilityTask.Repair:
                    return UtilityLiterals.MailSubjectRepairRequest;
                case UtilityTask.Update:
                    return UtilityLiterals.MailSubjectUpdateRequest;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Mail body with the activation ids of the session's products.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="encode">True to encode the body for a mailto: address.</param>
        /// <returns>The body.</returns>
        public static string CreateMailBody(SessionData session, bool encode)
        {
            string newLine = Environment.NewLine;
            string ids = string.Join(newLine, session.Products.Select(p => p.ActivationId));
            string body = session.IsSelectedFreeTool
                ? string.Format(CultureInfo.InvariantCulture, UtilityLiterals.FreeToolMailBody, newLine + newLine, newLine, ids, newLine, newLine, newLine, session.MailAddressUser)
                : string.Format(CultureInfo.InvariantCulture, UtilityLiterals.MailBody, newLine + newLine, newLine, ids, newLine);
            return encode ? Uri.EscapeDataString(body) : body;
        }

        /// <summary>
        /// Writes recipient, subject and body of the request mail into a text file.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="path">The text file.</param>
        /// <returns>Success, or Invalid when the file cannot be written.</returns>
        public static ErrorState CreateMailFile(SessionData session, string path)
        {
            string text = "To: " + session.MailServiceCenter + Environment.NewLine +
                "Subject: " + MailSubject(session.Task) + Environment.NewLine + Environment.NewLine +
                CreateMailBody(session, false);
            try
            {
                File.WriteAllText(path, text);
                return ErrorState.Success;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException || ex is SecurityException)
            {
                return ErrorState.Invalid;
            }
        }

        /// <summary>
        /// Sends the request mail with the request file attached through the session's SMTP server.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>0 when the mail was sent.</returns>
        public static int SendBySmtp(SessionData session)
        {
            try
            {
                using (var client = new SmtpClient(session.ServerName, session.ServerPort))
                using (var message = new MailMessage(session.MailAddressUser, session.MailServiceCenter, MailSubject(session.Task), CreateMailBody(session, false)))
                {
                    message.Attachments.Add(new Attachment(session.RequestTempFile));
                    client.Send(message);
                }

                return 0;
            }
            catch (Exception ex) when (ex is SmtpException || ex is FormatException || ex is ArgumentException || ex is InvalidOperationException || ex is IOException)
            {
                throw new ManagerException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Hands the request mail to the default mail program.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>0 when the mail program was started.</returns>
        public static int SendByClient(SessionData session)
        {
            string command = string.Format(
                CultureInfo.InvariantCulture,
                UtilityLiterals.MailCommand,
                session.MailServiceCenter,
                Uri.EscapeDataString(MailSubject(session.Task)),
                CreateMailBody(session, true),
                session.RequestTempFile);
            try
            {
                Process.Start(command);
                return 0;
            }
            catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException || ex is FileNotFoundException)
            {
                throw new ManagerException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens a web page in the browser.
        /// </summary>
        /// <param name="uri">Address of the page.</param>
        /// <returns>Success, or an error with the message in the session's status message.</returns>
        public static ErrorState ShowWebsite(string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                return ErrorState.WebLinkEmpty;
            }

            try
            {
                Process.Start(uri);
                return ErrorState.Success;
            }
            catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException || ex is FileNotFoundException)
            {
                if (UtilityMessage.session != null)
                {
                    UtilityMessage.session.StatusMessage = ex.Message + Environment.NewLine + uri;
                }

                return ErrorState.WebLinkInvalid;
            }
        }
    }
}
