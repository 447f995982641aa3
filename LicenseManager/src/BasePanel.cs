using System;
using System.IO;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Base of every wizard page: a user control that asks its wizard to show, enable or press
    /// footer buttons. Every event is raised with the panel itself as sender.
    /// </summary>
    internal class BasePanel : UserControl, IPanel
    {
        /// <summary>Drag and drop cursors of the request file icon, loaded once and used by every drag.</summary>
        protected static readonly Cursor DragCursor = new Cursor(typeof(BasePanel), "Resources.DragFile.ico");
        protected static readonly Cursor DropCursor = new Cursor(typeof(BasePanel), "Resources.DropFile.ico");

        /// <summary>
        /// Asks the wizard to enable or disable a footer button.
        /// </summary>
        public event EventHandler<PanelEventArgs> EnableButton;

        /// <summary>
        /// Asks the wizard to show or hide a footer button.
        /// </summary>
        public event EventHandler<PanelEventArgs> ShowButton;

        /// <summary>
        /// Asks the wizard to press a footer button.
        /// </summary>
        public event EventHandler<PanelEventArgs> ClickButton;

        /// <summary>
        /// Gets the caption shown in the wizard header.
        /// </summary>
        public virtual string DialogHeader
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the line shown under the caption.
        /// </summary>
        public virtual string DialogSubCaption
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// True when this panel implements the given interface.
        /// </summary>
        /// <param name="type">Interface type</param>
        public bool HasInterface(Type type)
        {
            return type.IsInstanceOfType(this);
        }

        /// <summary>
        /// Brings the panel to the front, filling the wizard.
        /// </summary>
        /// <param name="data">Session data</param>
        public virtual ErrorState Show(SessionData data)
        {
            this.Dock = DockStyle.Fill;
            this.BringToFront();
            this.Visible = true;
            return ErrorState.Success;
        }

        /// <summary>
        /// Checks the input of the panel.
        /// </summary>
        public virtual ErrorState ValidateInput()
        {
            return ErrorState.Success;
        }

        /// <summary>
        /// Writes the input of the panel to the session.
        /// </summary>
        /// <param name="data">Session data</param>
        public virtual ErrorState UpdateSession(SessionData data)
        {
            return ErrorState.Success;
        }

        /// <summary>
        /// Enables or disables the Next button.
        /// </summary>
        /// <param name="enable">True to enable</param>
        protected void RaiseEnableEvent(bool enable)
        {
            this.RaiseEnableEvent(ButtonTag.Next, enable);
        }

        /// <summary>
        /// Enables or disables a footer button.
        /// </summary>
        protected void RaiseEnableEvent(ButtonTag tag, bool enable)
        {
            if (this.EnableButton != null)
            {
                this.EnableButton(this, new PanelEventArgs(tag, enable));
            }
        }

        /// <summary>
        /// Shows or hides a footer button.
        /// </summary>
        protected void RaiseShowEvent(ButtonTag tag, bool show)
        {
            if (this.ShowButton != null)
            {
                this.ShowButton(this, new PanelEventArgs(tag, show));
            }
        }

        /// <summary>
        /// Copies the session's request file to the target, overwriting it, then deletes the source
        /// when it is the temporary file; a file the user saved before stays. A target that cannot
        /// be written is reported, and false is returned with nothing deleted.
        /// </summary>
        protected bool CopyRequestFile(SessionData session, string target)
        {
            try
            {
                File.Copy(session.RequestTempFile, target, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                UtilityMessage.Show(this, Properties.ErrorMessage.CreateFileFailed, MessageBoxIcon.Error);
                return false;
            }
            if (session.RequestTempFile != session.RequestFile)
            {
                File.Delete(session.RequestTempFile);
            }
            return true;
        }

        /// <summary>
        /// Presses a footer button.
        /// </summary>
        protected void RaiseClickEvent(ButtonTag tag)
        {
            if (this.ClickButton != null)
            {
                this.ClickButton(this, new PanelEventArgs(tag, true));
            }
        }
    }
}
