/*
 * Wizard page that lists the ways to send the request as radio buttons, each tagged with its
 * ActivationMethod. Show enables the web choice only when the session is connected and offline
 * methods are not forced, checks the session's method, and shows the RTF description of the
 * checked button. Every later change of the checked button redraws the description. UpdateSession
 * reads the method back from the checked button's Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page where the user picks how the request reaches the licence service: by web,
    /// portal, phone, mobile or mail. By web needs a connection and no forced offline methods.
    /// </summary>
    internal class PanelMethod : BasePanel
    {
        private TableLayoutPanel layoutPanel;
        private FlowLayoutPanel flowMethods;
        private RadioButton radioWeb;
        private RadioButton radioPortal;
        private RadioButton radioPhone;
        private RadioButton radioMobile;
        private RadioButton radioMail;
        private RichTextBox richTextDescription;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelMethod()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionMethod; }
        }

        /// <summary>
        /// Offers the methods and checks the session's one, or the first one offered.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            base.Show(data);
            // Recomputed on each Show, so a lost connection or a changed setting takes effect the
            // next time the page appears.
            this.radioWeb.Enabled = data.IsConnected && !Settings.User.ForceOfflineMethods;

            // This is the default when the session's method matches no case below. ByWeb also
            // lands here, so a session set to ByWeb while the web choice is disabled gets Portal
            // checked.
            RadioButton selected = this.radioWeb.Enabled ? this.radioWeb : this.radioPortal;
            if (data.Method == ActivationMethod.ByPortal)
            {
                selected = this.radioPortal;
            }
            else if (data.Method == ActivationMethod.ByPhone)
            {
                selected = this.radioPhone;
            }
            else if (data.Method == ActivationMethod.ByMobile)
            {
                selected = this.radioMobile;
            }
            else if (data.Method == ActivationMethod.ByMail)
            {
                selected = this.radioMail;
            }

            // Checking raises Radio_CheckedChanged, which already shows the description. The
            // explicit call covers a button that was already checked and so raises no event.
            selected.Checked = true;
            this.ShowDescription(selected);
            this.RaiseEnableEvent(true);
            return ErrorState.Success;
        }

        /// <summary>
        /// Stores the chosen method.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState UpdateSession(SessionData data)
        {
            // Tag holds the ActivationMethod set in CreateRadio for every button on this page, so
            // the cast holds.
            data.Method = (ActivationMethod)this.SelectedRadio().Tag;
            return ErrorState.Success;
        }

        private RadioButton SelectedRadio()
        {
            foreach (Control control in this.flowMethods.Controls)
            {
                RadioButton radio = control as RadioButton;
                if ((radio != null) && radio.Checked)
                {
                    return radio;
                }
            }
            // Reached only when no button is checked; Portal is never disabled on this page.
            return this.radioPortal;
        }

        private void ShowDescription(RadioButton radio)
        {
            this.richTextDescription.Rtf = Settings.Tool.GetRTFFile(FileOf(radio));
        }

        private static string FileOf(RadioButton radio)
        {
            // ByPortal has no case of its own and takes the default file.
            switch ((ActivationMethod)radio.Tag)
            {
                case ActivationMethod.ByWeb:
                    return RtfFiles.MethodByWeb;
                case ActivationMethod.ByPhone:
                    return RtfFiles.MethodPhone;
                case ActivationMethod.ByMobile:
                    return RtfFiles.MethodMobile;
                case ActivationMethod.ByMail:
                    return RtfFiles.MethodMail;
                default:
                    return RtfFiles.MethodWebToPC;
            }
        }

        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            // CheckedChanged also fires for the button that loses its check; only the newly
            // checked one loads its description.
            if (radio.Checked)
            {
                this.ShowDescription(radio);
            }
        }

        private RadioButton CreateRadio(string name, string text, ActivationMethod method)
        {
            RadioButton radio = new RadioButton();
            radio.AutoSize = true;
            radio.Margin = new Padding(3, 3, 3, 6);
            radio.Name = name;
            radio.Tag = method;
            radio.Text = text;
            radio.UseVisualStyleBackColor = true;
            radio.CheckedChanged += new EventHandler(this.Radio_CheckedChanged);
            // Adding here fixes both the display order and the scan order of SelectedRadio.
            // flowMethods must already exist before the first call.
            this.flowMethods.Controls.Add(radio);
            return radio;
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.flowMethods = new FlowLayoutPanel();
            this.richTextDescription = new RichTextBox();
            this.radioWeb = this.CreateRadio("radioWeb", UtilityLiterals.MethodTypeWeb, ActivationMethod.ByWeb);
            this.radioPortal = this.CreateRadio("radioPortal", UtilityLiterals.MethodTypeWebPortal, ActivationMethod.ByPortal);
            this.radioPhone = this.CreateRadio("radioPhone", UtilityLiterals.MethodTypePhone, ActivationMethod.ByPhone);
            this.radioMobile = this.CreateRadio("radioMobile", UtilityLiterals.MethodTypeMobile, ActivationMethod.ByMobile);
            this.radioMail = this.CreateRadio("radioMail", UtilityLiterals.MethodTypeMail, ActivationMethod.ByMail);
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowMethods
            // 
            this.flowMethods.Dock = DockStyle.Fill;
            this.flowMethods.FlowDirection = FlowDirection.TopDown;
            this.flowMethods.Name = "flowMethods";
            this.flowMethods.WrapContents = false;
            // 
            // richTextDescription
            // 
            this.richTextDescription.BackColor = SystemColors.Control;
            this.richTextDescription.BorderStyle = BorderStyle.None;
            this.richTextDescription.Dock = DockStyle.Fill;
            this.richTextDescription.Name = "richTextDescription";
            this.richTextDescription.ReadOnly = true;
            this.richTextDescription.TabStop = false;
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 2;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.flowMethods, 0, 0);
            this.layoutPanel.Controls.Add(this.richTextDescription, 1, 0);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 1;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // PanelMethod
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelMethod";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
