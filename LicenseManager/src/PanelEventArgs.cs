/*
 * Carries a button tag and an enabled state for a panel event, so that a handler knows which
 * button to enable or disable.
 */
using System;

namespace JaldeMex.LicenseManager.Utility
{
    public class PanelEventArgs : EventArgs
    {
        #region Private Members

        private bool enable;
        private ButtonTag buttonTag;

        #endregion

        #region Constructors

        /// <summary>
        /// The tag and the state are stored as given and can be changed later through the
        /// properties.
        /// </summary>
        public PanelEventArgs(ButtonTag tag, bool enable)
        {
            this.buttonTag = tag;
            this.enable = enable;
        }

        #endregion

        #region Properties
        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        public ButtonTag Tag
        {
            get { return this.buttonTag; }
            set { this.buttonTag = value; }
        }
        #endregion
    }
}
