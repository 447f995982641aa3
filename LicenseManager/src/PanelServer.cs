namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using JaldeMex.LicenseManager.Utility.Properties;

    /// <summary>
    /// Provides a custom control that lets a user configure the e-mail message settings.
    /// </summary>
    /// <remarks>
    /// This panel can configure how the e-mail message is delivered.
    /// This can be via a server (requires a server name), client (no server name) or manual method.
    /// </remarks>
    internal partial class PanelServer : BasePanel
    {
        /// <summary>Options collection</summary>
        private RadioButton[] options;

        /// <summary>
        /// Initializes a new instance of the JaldeMex.LicenseManager.Utility.PanelServer class.
        /// </summary>
        public PanelServer()
        {
            this.InitializeComponent();

            // The Show and UpdateSession loops walk this array, so each mail option's button must
            // be listed here to be restored or saved.
            this.options = new RadioButton[] { this.radioServer, this.radioClient, this.radioManual };

            this.radioServer.Tag = MailOption.Server;
            this.radioClient.Tag = MailOption.Client;
            this.radioManual.Tag = MailOption.Manual;
        }

        /// <summary>
        /// Occurs when the status of a radio button is changed.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            var current = (RadioButton)sender;

            // CheckedChanged fires for the button losing its check as well as the one gaining it,
            // so only the newly checked one acts. Tags are set only after InitializeComponent, so
            // earlier events are ignored.
            if (current.Checked && null != current.Tag)
            {
                if ((MailOption)current.Tag == MailOption.Server)
                {
                    this.labelRecipient.Text = Resources.LabelResponseRecipient;
                    // Choosing Server again reloads the recipient from user settings and discards
                    // any edit.
                    this.textRecipient.Text = Settings.User.MailAddress;

                    this.textServer.Enabled = true;
                    this.textPort.Enabled = true;
                    this.textRecipient.Enabled = true;
                }
                else
                {
                    this.labelRecipient.Text = string.Empty;
                    this.textRecipient.Text = string.Empty;

                    this.textServer.Enabled = false;
                    this.textPort.Enabled = false;
                    this.textRecipient.Enabled = false;
                }

                // Next is blocked only while Server is chosen with an empty server name.
                if (this.radioServer.Checked && 0 == this.textServer.Text.Length)
                {
                    this.RaiseEnableEvent(false);
                }
                else
                {
                    this.RaiseEnableEvent(true);
                }
            }
        }

        /// <summary>
        /// Occurs when the text in the server text box is changed.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void textServer_TextChanged(object sender, EventArgs e)
        {
            // A non-blank name enables Next under any option. A blank one disables it only while
            // Server is chosen.
            if (this.textServer.Text.Trim().Length > 0)
            {
                this.RaiseEnableEvent(true);
            }
            else if (this.radioServer.Checked)
            {
                this.RaiseEnableEvent(false);
            }
        }

        /// <summary>
        /// Gets the caption to display on the header of the dialog.
        /// </summary>
        public override string DialogHeader
        {
            get { return Resources.DialogCaptionServer; }
        }

        /// <summary>
        /// Activates the control and displays the contained controls.
        /// </summary>
        /// <param name="data">Session data container.</param>
        /// <returns>Success unless the data parameter is null.</returns>
        public override ErrorState Show(SessionData data)
        {
            this.BringToFront();
            this.Dock = DockStyle.Fill;
            this.Visible = true;

            // Base UI on the task and the currently configured user e-mail address.
            if (data.Task == UtilityTask.Return || data.Task == UtilityTask.Repair || data.Task == UtilityTask.Update)
            {
                this.labelRecipient.Text = Resources.LabelResponseRecipient;
                this.textRecipient.Text = Settings.User.MailAddress;

                this.labelRecipient.Visible = true;
                this.textRecipient.Visible = true;

                // Rows 4 and 5 hold the recipient label and text box. A height of zero collapses
                // them when they are hidden.
                this.layoutServer.RowStyles[4].Height = 23f;
                this.layoutServer.RowStyles[5].Height = 30f;
            }
            else
            {
                this.labelRecipient.Visible = false;
                this.textRecipient.Visible = false;

                this.layoutServer.RowStyles[4].Height = 0f;
                this.layoutServer.RowStyles[5].Height = 0f;
            }

            this.textServer.Text = data.ServerName;
            // The invariant culture lets the text parse back with Convert.ToInt32 in ValidateInput
            // and UpdateSession.
            this.textPort.Text = data.ServerPort.ToString(CultureInfo.InvariantCulture);

            // If no tag matches the stored method, the button checked before stays checked.
            foreach (RadioButton current in this.options)
            {
                if (current.Tag != null && (MailOption)current.Tag == data.MailMethod)
                {
                    current.Checked = true;
                }
            }

            // This is checked again here because setting Checked on a button that is already
            // checked raises no CheckedChanged.
            if (this.radioServer.Checked && 0 == this.textServer.Text.Length)
            {
                this.RaiseEnableEvent(false);
            }
            else
            {
                this.RaiseEnableEvent(true);
            }

            // After the request exists, the Back button is hidden so the user cannot return past
            // it.
            if (data.RequestCreated)
            {
                this.RaiseShowEvent(ButtonTag.Back, false);
            }

            return ErrorState.Success;
        }

        /// <summary>
        /// Checks the control's data for any invalid input.
        /// </summary>
        /// <returns>Success if no invalid data found.</returns>
        public override ErrorState ValidateInput()
        {
            // Impose required fields.
            if (this.radioServer.Checked && 0 == this.textServer.Text.Length)
            {
                return ErrorState.InvalidInput;
            }

            // Valid integer check for the port number.
            if (!string.IsNullOrEmpty(this.textPort.Text))
            {
                try
                {
                    Convert.ToInt32(this.textPort.Text, CultureInfo.InvariantCulture);
                }
                catch (FormatException ex)
                {
                    if (ex.Message.Length > 0)
                    {
                        return ErrorState.InvalidInput;
                    }
                }
                catch (OverflowException ex)
                {
                    if (ex.Message.Length > 0)
                    {
                        return ErrorState.InvalidInput;
                    }
                }
            }
            else
            {
                return ErrorState.InvalidInput;
            }

            return ErrorState.Success;
        }

        /// <summary>
        /// Updates the session with data represeting the changed controls.
        /// </summary>
        /// <param name="data">Session data container.</param>
        /// <returns>Success if the state was able to be changed.</returns>
        public override ErrorState UpdateSession(SessionData data)
        {
            foreach (RadioButton current in this.options)
            {
                // Only one button in the group is checked, so at most one assignment happens.
                if (current.Checked && null != current.Tag)
                {
                    data.MailMethod = (MailOption)current.Tag;
                }
            }

            if (data.MailMethod == MailOption.Server)
            {
                // Name and port are stored only for Server. Other options leave the previous
                // session values in place.
                data.ServerName = this.textServer.Text;
                if (this.textRecipient.Visible)
                {
                    Settings.User.MailAddress = this.textRecipient.Text.Trim();
                    data.MailAddressUser = Settings.User.MailAddress;
                }

                if (!string.IsNullOrEmpty(this.textPort.Text))
                {
                    // Convert.ToInt32 throws here on a non-numeric port, so this relies on the
                    // text having passed ValidateInput.
                    data.ServerPort = Convert.ToInt32(this.textPort.Text, CultureInfo.InvariantCulture);
                }

                // The Contains checks keep the mail instruction step from being removed twice or
                // inserted twice when the panel is revisited.
                if (data.Sequence.Contains(DialogId.InstructionMail))
                {
                    data.Sequence.Remove(DialogId.InstructionMail);
                }
            }
            else
            {
                if (!data.Sequence.Contains(DialogId.InstructionMail))
                {
                    // The manual-mail step goes directly after the general instruction step.
                    data.Sequence.Insert(data.Sequence.IndexOf(DialogId.Instruction) + 1, DialogId.InstructionMail);
                }
            }

            return ErrorState.Success;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the PanelServer and optionally releases
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources.
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != this.components)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
