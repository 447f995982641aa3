using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page with the phone instructions. The wizard shows Print for it, which prints them.
    /// </summary>
    internal class PanelInstructPhone : BasePanel, IPrintPanel
    {
        private System.ComponentModel.IContainer components = null;
        private RichTextBox richTextInstruction;

        /// <summary>
        /// Offset in the instruction text where the next printed page starts.
        /// </summary>
        private int printStart;

        public PanelInstructPhone()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the caption to display on the header of the dialog.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionInstructPhone; }
        }

        /// <summary>
        /// Shows the phone instructions.
        /// </summary>
        /// <param name="data">Session data container.</param>
        /// <returns>Always Success.</returns>
        public override ErrorState Show(SessionData data)
        {
            this.BringToFront();
            this.Dock = DockStyle.Fill;
            this.Visible = true;

            this.richTextInstruction.Rtf = Settings.Tool.GetRTFFile(RtfFiles.InstructionPhone);
            this.RaiseEnableEvent(true);

            return ErrorState.Success;
        }

        /// <summary>
        /// Prints the instructions on the default printer. Without a printer the pages are printed
        /// as images into InstructionPhone1.png, InstructionPhone2.png ... in the documents folder.
        /// </summary>
        public void DoPrint()
        {
            using (PrintDocument document = new PrintDocument())
            {
                this.printStart = 0;
                document.DocumentName = RtfFiles.InstructionPhone;
                document.PrintPage += new PrintPageEventHandler(this.document_PrintPage);
                if (document.PrinterSettings.IsValid)
                {
                    document.Print();
                    return;
                }

                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    Path.GetFileNameWithoutExtension(RtfFiles.InstructionPhone));
                PrintPageEventArgs page;
                int number = 0;
                do
                {
                    // A letter page at 100 dots per inch, the printer's unit, with one inch margins.
                    using (Bitmap bitmap = new Bitmap(850, 1100))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                        page = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                        this.document_PrintPage(document, page);
                        number++;
                        bitmap.Save(file + number + ".png", ImageFormat.Png);
                    }
                }
                while (page.HasMorePages);
            }
        }

        /// <summary>
        /// Prints as much of the instruction text as fits on the page, from printStart on.
        /// </summary>
        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            string text = this.richTextInstruction.Text.Substring(this.printStart);
            int chars;
            int lines;
            e.Graphics.MeasureString(text, this.richTextInstruction.Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
            e.Graphics.DrawString(text, this.richTextInstruction.Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
            this.printStart += chars;
            e.HasMorePages = this.printStart < this.richTextInstruction.Text.Length;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.richTextInstruction = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextInstruction
            // 
            this.richTextInstruction.BackColor = System.Drawing.SystemColors.Control;
            this.richTextInstruction.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextInstruction.Name = "richTextInstruction";
            this.richTextInstruction.ReadOnly = true;
            this.richTextInstruction.TabIndex = 0;
            this.richTextInstruction.Text = "";
            // 
            // PanelInstructPhone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextInstruction);
            this.Name = "PanelInstructPhone";
            this.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
            this.Size = new System.Drawing.Size(604, 300);
            this.ResumeLayout(false);
        }
    }
}
