/*
 * Builds one notice dialog in three layouts: a license-assignment prompt, an assignment reminder
 * and a return reminder. The constructor only stores the form type, and the controls exist only
 * after one of the three setup methods runs InitializeComponent, so exactly one of them must be
 * called before the form is shown. Each setup method loads an RTF template, replaces its
 * placeholders with the short URI and any body text, and stores the long URI for the link handler.
 * ContentsResized and panel2's Resize together let the auto-sized form grow when the text needs
 * more height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using ActBrickDotNetWrapper;
namespace JaldeMex.LicenseManager.Utility
{
   public partial class AssignLicenseDialog : Form
   {
       public System.Uri LongUrl { get; set; }
        public FormType MyFormType { get; set; }

        public AssignLicenseDialog(FormType formType)
        {
            this.MyFormType = formType;
        }

        public void RegisterLicenseDialog(string header, string title, Icon dialogIcon, String buttonProceed, String buttonCancel, System.Uri shortUri, System.Uri longUri)
      
        {
            this.InitializeComponent();
            this.Text = title;
            label1.Text = header;
            this.PictureBoxIcon.Image = SystemIcons.Information.ToBitmap();
            this.Icon = dialogIcon; 
            button1.Text = buttonCancel;
            button2.Text = buttonProceed;
            button1.DialogResult = DialogResult.Cancel;
            button2.DialogResult = DialogResult.Yes;
            this.richTextBox1.ReadOnly = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            // The reader sees the short URI in the text, but a click opens LongUrl.
            this.richTextBox1.Rtf = Settings.Tool.GetRTFFile("AssignLicense.rtf");
            this.richTextBox1.Rtf = this.richTextBox1.Rtf.Replace("<AssignLicURL>", shortUri.OriginalString);
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.DetectUrls = false;
            this.LongUrl = longUri;
            this.AcceptButton = this.button2;
            this.panel2.Parent = this.panel1;
        }

        public void AssignLicenseReminder(string header, string body, String buttonProceed, String buttonClose, System.Uri shortUri, System.Uri longUri)
        {
            this.InitializeComponent();
            label1.Text = header;
            this.PictureBoxIcon.Image = SystemIcons.Information.ToBitmap();
            button1.Text = buttonClose;
            button2.Text = buttonProceed;
            // Moving panel2 down by 20 and shrinking it by 20 keeps its bottom edge at the
            // designed place and leaves room under the header.
            this.panel2.Top = panel2.Top + 20;
            this.panel2.Height = this.panel2.Height -20;
            this.richTextBox1.ReadOnly = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.richTextBox1.Rtf = Settings.Tool.GetRTFFile("AssignReminder.rtf");
            this.richTextBox1.Rtf = this.richTextBox1.Rtf.Replace("<ActIDLink>", UtilityFunctions.ConvertTextToRtf(body));
            this.richTextBox1.Rtf = this.richTextBox1.Rtf.Replace("<AssignLicURL>", shortUri.OriginalString);
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.DetectUrls = false;
            this.LongUrl = longUri;
            // button1 is the designer's CancelButton, so Esc closes this layout with No rather
            // than Cancel.
            button1.DialogResult = DialogResult.No;
            button2.DialogResult = DialogResult.Yes;
            this.AcceptButton = this.button2;
            this.panel2.Parent = this.panel1;
            // Mono raises no ContentsResized and lays an auto-sized form out without its panels,
            // so there the form keeps its designed width and panel2 its place (moved down above),
            // 48 pixels above the form's bottom, and takes the lines of the text.
            if (Type.GetType("Mono.Runtime") != null)
            {
                // With 3 lines at font height 16 this gives (3+1)*16 = 64, so the client area
                // becomes 666 by 59+64+48 = 171; 59 is panel2's designed top of 39 plus the 20
                // added above.
                int height = (this.richTextBox1.Lines.Length + 1) * this.richTextBox1.Font.Height;
                this.AutoSize = false;
                this.panel2.AutoSize = false;
                this.ClientSize = new Size(666, 59 + height + 48);
                this.panel2.Bounds = new Rectangle(60, 59, 586, height);
            }
        }

         public void ReturnReminder(string header, string body, String buttonOk, System.Uri shortUri, System.Uri longUri)
         {
            this.InitializeComponent();
            label1.Text = header;
            this.richTextBox1.ReadOnly = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.richTextBox1.Rtf = Settings.Tool.GetRTFFile("ReturnReminder.rtf");
            // The temporary RichTextBox turns the plain body into a complete RTF document, which
            // is spliced in at the placeholder before the box is disposed.
            using (System.Windows.Forms.RichTextBox rtb = new RichTextBox())
            {
                rtb.Text = body;
                this.richTextBox1.Rtf = this.richTextBox1.Rtf.Replace("<DenyContent>", rtb.Rtf);
            }

            this.richTextBox1.Rtf = this.richTextBox1.Rtf.Replace("<AssignLicenseLink>", shortUri.OriginalString);
            // Assigning the full selection's RTF back replaces the spliced string with the
            // control's own RTF for the whole content.
            this.richTextBox1.SelectAll();
            this.richTextBox1.Rtf = this.richTextBox1.SelectedRtf;
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.DetectUrls = true;
            button1.Text = buttonOk;
            this.PictureBoxIcon.Image = SystemIcons.Error.ToBitmap();
            this.LongUrl = longUri;
            // button1 is both AcceptButton and CancelButton here, so Enter and Esc both close with
            // OK while button2 stays hidden.
            button1.DialogResult = DialogResult.OK;
            button2.Visible = false;
            this.AcceptButton = this.button1;
            this.panel2.Parent = this.panel1;
         }

        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(this.LongUrl.OriginalString);
        }

        private void richTextBox1_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // Only growth is handled: when content of height 120 outgrows a 77-pixel box, panel2
            // becomes 122, adding 2 for its 1-pixel padding on each side; content that shrinks
            // never reduces it.
            if (richTextBox1.Height < e.NewRectangle.Height)
            {
                panel2.Height = e.NewRectangle.Height + 2;
            }
        }

        private void panel2_Resize(object sender, EventArgs e)
        {
            // Laying the form out again lets its GrowAndShrink auto-size fit the client area to
            // panel2's new height.
            this.PerformLayout();

           
        }

   }
}
