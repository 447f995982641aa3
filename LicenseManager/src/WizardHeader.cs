/*
 * Builds a top-docked banner whose Caption, SubCaption and Picture properties read and write the
 * child controls directly, so it keeps no state of its own. The bold caption font is derived from
 * the control's font when InitializeComponent runs. The picture box starts hidden.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Banner at the top of the wizard: the page caption, a line under it and an optional picture.
    /// </summary>
    internal class WizardHeader : UserControl
    {
        private Label labelCaption;
        private Label labelSubCaption;
        private PictureBox pictureBox;
        private Label separator;

        /// <summary>
        /// Creates the header.
        /// </summary>
        public WizardHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the page caption.
        /// </summary>
        public string Caption
        {
            get { return this.labelCaption.Text; }
            set { this.labelCaption.Text = value; }
        }

        /// <summary>
        /// Gets or sets the line under the caption.
        /// </summary>
        public string SubCaption
        {
            get { return this.labelSubCaption.Text; }
            set { this.labelSubCaption.Text = value; }
        }

        /// <summary>
        /// Gets or sets the picture at the right of the banner; null shows none.
        /// </summary>
        public Image Picture
        {
            get { return this.pictureBox.Image; }
            set
            {
                this.pictureBox.Image = value;
                // Visibility follows each assignment, so setting null after an image hides the box
                // again. The labels keep their fixed widths either way and end left of the box.
                this.pictureBox.Visible = value != null;
            }
        }

        private void InitializeComponent()
        {
            this.labelCaption = new Label();
            this.labelSubCaption = new Label();
            this.pictureBox = new PictureBox();
            this.separator = new Label();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.AutoEllipsis = true;
            this.labelCaption.Font = new Font(this.Font, FontStyle.Bold);
            this.labelCaption.Location = new Point(12, 8);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelCaption.Size = new Size(530, 20);
            // 
            // labelSubCaption
            // 
            this.labelSubCaption.AutoEllipsis = true;
            this.labelSubCaption.Location = new Point(24, 30);
            this.labelSubCaption.Name = "labelSubCaption";
            this.labelSubCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelSubCaption.Size = new Size(518, 20);
            // 
            // pictureBox
            // 
            this.pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBox.Location = new Point(552, 4);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(48, 48);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox.Visible = false;
            // 
            // separator
            // 
            this.separator.BorderStyle = BorderStyle.Fixed3D;
            this.separator.Dock = DockStyle.Bottom;
            this.separator.Name = "separator";
            this.separator.Size = new Size(612, 2);
            // 
            // WizardHeader
            // 
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.labelSubCaption);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.separator);
            this.Dock = DockStyle.Top;
            this.Name = "WizardHeader";
            this.Size = new Size(612, 58);
            this.ResumeLayout(false);
        }
    }
}
