using System;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page that shows the request code also as a QR code for a mobile phone, and completes
    /// the short-code step like the phone page.
    /// </summary>
    internal class PanelCompleteMobile : PanelCompletePhone
    {
        private PictureBox pictureCode;

        public PanelCompleteMobile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the page as the phone page does, for the mobile method.
        /// </summary>
        /// <param name="data">Session data container.</param>
        /// <returns>Always Success.</returns>
        public override ErrorState Show(SessionData data)
        {
            ErrorState result = base.Show(data);
            ActivationMode = ActivationMethod.ByMobile;
            return result;
        }

        /// <summary>
        /// Shows the request code as text and as a QR code.
        /// </summary>
        internal override void ShowCode()
        {
            base.ShowCode();
            if (this.pictureCode.Image != null)
            {
                this.pictureCode.Image.Dispose();
                this.pictureCode.Image = null;
            }
            if (workItem != null && !string.IsNullOrEmpty(workItem.ShortCode))
            {
                this.pictureCode.Image = new Aspose.BarCode.Generation.BarcodeGenerator(workItem.ShortCode).GenerateBarCodeImage();
            }
        }

        private void InitializeComponent()
        {
            this.pictureCode = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureCode)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureCode
            // 
            this.pictureCode.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureCode.Name = "pictureCode";
            this.pictureCode.Size = new System.Drawing.Size(220, 220);
            this.pictureCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureCode.TabStop = false;
            // 
            // PanelCompleteMobile
            // 
            this.labelRequest.Text = Properties.Resources.LabelScanQrCode;
            this.Controls.Add(this.pictureCode);
            this.Name = "PanelCompleteMobile";
            ((System.ComponentModel.ISupportInitialize)(this.pictureCode)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
