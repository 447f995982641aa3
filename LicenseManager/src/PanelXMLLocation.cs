/*
 * Lets the user choose where the activation request XML is written when the session uses the
 * portal method, then writes it there. Show stores the session, fills in a default path from user
 * settings and marks the path as not yet confirmed for overwrite. Edits and the save dialog update
 * the init and mustAsk flags. ValidateInput checks the path, offers to create a missing folder and
 * asks before overwriting. UpdateSession creates the XML and saves the folder to settings. Show
 * must run first, because the other two read the session it stores.
 */
using System;
using System.Windows.Forms;
using JaldeMex.LicenseManager.Utility.Properties;
using System.IO;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Panel asking user where to store request XML if ByPortal
    /// </summary>
    internal partial class PanelXMLLocation : BasePanel
    {
        /// <summary>
        /// Null until Show runs; ValidateInput and UpdateSession dereference it.
        /// </summary>
        private SessionData session;
        /// <summary>
        /// While true, textFile_TextChanged ignores edits, so filling in the default path does not
        /// change the enable state.
        /// </summary>
        private bool init = true;
        /// <summary>
        /// Controls whether ValidateInput asks before overwriting an existing file; only a file
        /// picked in the save dialog clears it.
        /// </summary>
        private bool mustAsk = true;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PanelXMLLocation()
        {
            InitializeComponent();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.RestoreDirectory = true;
                dlg.AddExtension = true;
                dlg.InitialDirectory = Settings.User.RequestXmlPath;
                dlg.FileName = "ActivationRequest.xml";
                dlg.Filter = Properties.Resources.FilterAnyRequestXml;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.textFile.Text = dlg.FileName;
                    // Must come after the Text assignment, because that assignment fires
                    // textFile_TextChanged, which sets mustAsk back to true.
                    mustAsk = false;
                }
            }
        }

        private void textFile_TextChanged(object sender, EventArgs e)
        {
            // Reacts only after Show has finished and only when the box is shown.
            if ((!init) && (this.textFile.Visible))
            {
                ErrorState result = ErrorState.Success;

                // result is still Success here, so only the trimmed length decides: "C:\a" (4
                // characters) enables Next, while "C:\" (3) disables it.
                if ((this.textFile.Text.Trim().Length > 3) && (result == JaldeMex.LicenseManager.Utility.ErrorState.Success))
                {
                    RaiseEnableEvent(true);
                }
                else
                {
                    RaiseEnableEvent(false);
                }

                // Any typed change means the path is no longer the one confirmed in the save
                // dialog.
                mustAsk = true;
            }
        }

        public override string DialogHeader
        {
            get
            {
                return Properties.Resources.DialogCaptionXmlLocation;
            }
        }

        /// <summary>
        /// Shows the panel filled for the session; for methods other than ByPortal no path is
        /// filled in.
        /// </summary>
        public override ErrorState Show(SessionData data)
        {
            session = data;

            // Keeps textFile_TextChanged from reacting while the default path is filled in below;
            // it is cleared only after the panel is set up. The refilled path is not confirmed
            // for overwrite yet.
            this.init = true;
            this.mustAsk = true;
            this.Dock = DockStyle.Fill;
            this.BringToFront();
            this.Visible = true;

            if (data.Method == ActivationMethod.ByPortal)
            {
                textFile.Visible = true;
                textFile.Text = Path.Combine(Settings.User.RequestXmlPath, "ActivationRequest.xml");
                buttonSave.Visible = true;
                labelInstruction.Visible = true;

                labelInstruction.Text = UtilityLiterals.Plaintext(Properties.Resources.FileLocationAnyTask);

                // Row 1 holds the instruction label; it is fixed at 40 pixels high while the label
                // is shown.
                tableLayoutPanel1.RowStyles[1].SizeType = System.Windows.Forms.SizeType.Absolute;
                tableLayoutPanel1.RowStyles[1].Height = 40.0f;

            }
            // Next is enabled on entry for every method, even before any edit is made.
            this.RaiseEnableEvent(true);

            this.init = false;

            return ErrorState.Success;
        }

        /// <summary>
        /// Checks are made only for ByPortal with a non-empty path, and the first check that fails
        /// decides the returned state.
        /// </summary>
        public override ErrorState ValidateInput()
        {
            ErrorState result = ErrorState.Success;

            if (textFile.Visible && textFile.Text.Length > 0 &&
                session.Method == ActivationMethod.ByPortal)
            {
                // A non-ASCII path, or one with characters no path may hold, fails here, and every
                // later check is skipped because result is no longer Success.
                if (!UtilityFunctions.IsAscii(textFile.Text) || textFile.Text.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    result = ErrorState.InvalidRequestFilePath;
                }
                // For "C:\dir\req.xml" this gives "C:\dir"; when the path was rejected, the empty
                // string is never used because the following checks require Success.
                string requestPath = result == ErrorState.Success ? Path.GetDirectoryName(textFile.Text) : string.Empty;
                if (!Directory.Exists(requestPath) && (result == ErrorState.Success))
                {
                    if (UtilityMessage.Show(this, ErrorMessage.DirectoryNotExists, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        result = ErrorState.Invalid;
                    }
                    else
                    {
                        try
                        {
                            // The folder is created only if its drive or root exists. For example,
                            // "Q:\new\req.xml" with no Q: root shows a message and returns
                            // Invalid.
                            result = CheckPathExist(result, requestPath, System.IO.Directory.Exists(Path.GetPathRoot(requestPath)));
                        }
                        catch (UnauthorizedAccessException)
                        {
                            UtilityMessage.Show(this, ErrorMessage.CreateDirectoryFailed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            result = ErrorState.InsufficientAccess;
                        }
                        catch (IOException)
                        {
                            UtilityMessage.Show(this, ErrorMessage.CreateDirectoryFailed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            result = ErrorState.Invalid;
                        }
                    }
                }
                // The overwrite question is skipped when the path came from the save dialog and
                // has not been edited since.
                if (File.Exists(textFile.Text) && mustAsk && (result == ErrorState.Success))
                {
                        if (UtilityMessage.Show(this, ErrorMessage.FileAlreadyExists, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                            result = ErrorState.Invalid;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns errorState unchanged once the folder exists. CreateDirectory exceptions are not
        /// caught here; they reach the catch blocks in ValidateInput.
        /// </summary>
        private ErrorState CheckPathExist(ErrorState errorState, string requestPath, bool rootExists)
        {
            if (rootExists)
            {
                System.IO.Directory.CreateDirectory(requestPath);
            }
            else
            {
                UtilityMessage.Show(this, ErrorMessage.PathDoesNotExist, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                errorState = ErrorState.Invalid;
            }

            return errorState;
        }

        public override ErrorState UpdateSession(SessionData data)
        {
            ErrorState result = ErrorState.Success;

            if (data.Method == ActivationMethod.ByPortal)
            {
                if (result == ErrorState.Success)
                {
                    // If the XML cannot be written, the session's status message is shown, the
                    // session state is cleared and BrickFailed stops the step.
                    if (session.CreateRequestXml(textFile.Text, false) != ErrorState.Success)
                    {
                        UtilityMessage.Show(this, session.StatusMessage, MessageBoxIcon.Error);
                        session.ClearSessionState();
                        return ErrorState.BrickFailed;
                    }
                    // Both properties get the same chosen path.
                    session.RequestFile = textFile.Text;
                    session.RequestTempFile = textFile.Text;

                    // The folder is stored so that the next Show and the save dialog start there.
                    Settings.User.RequestXmlPath = System.IO.Path.GetDirectoryName(session.RequestFile);
                }
                else
                {
                    UtilityMessage.Show(this, SessionData.GetErrorText(result), MessageBoxIcon.Error);
                    session.ClearSessionState();
                }
            }
            return result;
        }
    }
}
