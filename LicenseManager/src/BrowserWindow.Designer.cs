namespace JaldeMex.LicenseManager.Utility
{
    using JaldeMex.LicenseManager.Utility.Properties;

    /// <summary>
    /// Partial class setiing designer properties for the Browser window
    /// </summary>
    public partial class BrowserWindow
    {
        #region Variables
        #region w/o backing store
        private System.ComponentModel.IContainer components = null;
        private Microsoft.Web.WebView2.WinForms.WebView2 webBrowser;
        #endregion
        #endregion

        #region Others
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for the Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.SuspendLayout();

            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BrowserWindow_FormClosed);
            this.Load += new System.EventHandler(this.BrowserWindow_Load);

            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Margin = new System.Windows.Forms.Padding(2);
            this.webBrowser.MinimumSize = new System.Drawing.Size(15, 16);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1194, 806);
            this.webBrowser.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1194, 806);
            this.Controls.Add(this.webBrowser);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.Name = "BrowserWindow";
            this.Text = "User Authentication";
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
