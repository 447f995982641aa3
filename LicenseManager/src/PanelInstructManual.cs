using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page showing the request mail for manual sending. The request file can be saved under
    /// a chosen name or dragged out of the file icon.
    /// </summary>
    internal class PanelInstructManual : BasePanel
    {
        private SessionData session;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private PictureBox FileIcon;
        private Button buttonSaveXml;
        private Label labelHint;
        private Label labelRecipient;
        private Label labelSubject;
        private Label labelBody;
        private TextBox textRecipient;
        private TextBox textSubject;
        private TextBox textBody;
        private Button buttonSaveMail;
        private Label label2;

        public PanelInstructManual()
        {
            InitializeComponent();
        }

        private void FileIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var data = new DataObject();
                var dropList = new StringCollection();

                // The drag carries whatever path RequestTempFile holds. After SaveXml_Click this
                // is the saved file, so a later drag copies that file.
                dropList.Add(session.RequestTempFile);
                data.SetFileDropList(dropList);
                // Set before DoDragDrop because DoDragDrop does not return until the drag ends.
                Cursor.Current = DragCursor;
                FileIcon.DoDragDrop(data, DragDropEffects.Copy);
            }
        }

        private void FileIcon_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Without this, the system drag cursors replace the ones set below during the drag.
            e.UseDefaultCursors = false;

            // Copy is the only effect offered when the drag starts. Any other value means the
            // target under the pointer will not accept the file.
            if ((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                Cursor.Current = DropCursor;
            }
            else
            {
                Cursor.Current = DragCursor;
            }
        }

        private void SaveMail_Click(object sender, EventArgs e)
        {
            using var saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.InitialDirectory = Settings.User.MailDataPath;
            saveFileDialog1.FileName = "MailContent.txt";
            saveFileDialog1.Filter = Properties.Resources.FilterTextFiles;
            saveFileDialog1.AddExtension = true;

            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string mailFile;

                mailFile = saveFileDialog1.FileName;

                if (UtilityMail.CreateMailFile(session, mailFile) != ErrorState.Success)
                {
                    UtilityMessage.Show(this, Properties.ErrorMessage.CreateFileFailed, MessageBoxIcon.Error);
                }
                else
                {
                    // The folder is remembered only after the file was written. A failed save
                    // leaves the next dialog's start folder unchanged.
                    Settings.User.MailDataPath = System.IO.Path.GetDirectoryName(mailFile);
                }
            }
        }

        private void SaveXml_Click(object sender, EventArgs e)
        {
            using var saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.InitialDirectory = Settings.User.RequestXmlPath;

            // Each task gets its own default file name. Any other task value falls back to
            // Request.xml.
            if (session.Task == UtilityTask.Activate)
            {
                saveFileDialog1.FileName = "ActivationRequest.xml";
            }
            else if (session.Task == UtilityTask.Return)
            {
                saveFileDialog1.FileName = "ReturnRequest.xml";
            }
            else if (session.Task == UtilityTask.Update)
            {
                saveFileDialog1.FileName = "UpdateRequest.xml";
            }
            else if (session.Task == UtilityTask.Repair)
            {
                saveFileDialog1.FileName = "RepairRequest.xml";
            }
            else
            {
                saveFileDialog1.FileName = "Request.xml";
            }

            saveFileDialog1.Filter = Properties.Resources.FilterAnyRequestXml;
            saveFileDialog1.AddExtension = true;

            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string xmlName;
                xmlName = saveFileDialog1.FileName;
                // If the user picks the request file itself, nothing happens, so the file is not
                // copied onto itself and then deleted. The comparison ignores case, as Windows
                // paths do.
                if (string.Compare(xmlName, session.RequestTempFile, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    if (!string.IsNullOrEmpty(session.RequestTempFile))
                    {
                        // The copy comes before the delete, so the request survives if Copy
                        // fails. The existing target is overwritten.
                        if (!CopyRequestFile(session, xmlName))
                        {
                            return;
                        }
                        // The folder is removed only for a ".tmp" path that is now empty. The
                        // non-recursive Directory.Delete would throw on a folder that still holds
                        // files.
                        if (session.RequestTempFile.Contains(".tmp"))
                        {
                            string folder = System.IO.Path.GetDirectoryName(session.RequestTempFile);
                            string[] entries = System.IO.Directory.GetFiles(folder);
                            if (entries.GetLength(0) == 0)
                            {
                                System.IO.Directory.Delete(folder);
                            }
                        }
                    }

                    // From here on, drag and save use the saved file. A second save copies it to
                    // the new location and keeps it where it was.
                    session.RequestFile = xmlName;
                    session.RequestTempFile = xmlName;
                }
            }
        }

        public override string DialogHeader
        {
            get
            {
                return Properties.Resources.DialogInstructManual;
            }
        }

        public override ErrorState Show(SessionData data)
        {
            session = data;
            Dock = DockStyle.Fill;
            BringToFront();
            Visible = true;

            textRecipient.Text = data.MailServiceCenter;
            textSubject.Text = UtilityMail.MailSubject(data.Task);
            textBody.Text = UtilityMail.CreateMailBody(data, false);

            RaiseEnableEvent(true);
            // This page hides the Back button.
            RaiseShowEvent(ButtonTag.Back, false);

            return ErrorState.Success;
        }

        public override ErrorState UpdateSession(SessionData data)
        {
            // RequestFile is empty when the request was never saved; the remembered folder then
            // stays as it was. It must not be null here.
            if (data.RequestFile.Length > 0)
            {
                Settings.User.RequestXmlPath = System.IO.Path.GetDirectoryName(data.RequestFile);
            }

            return ErrorState.Success;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PanelInstructManual));
            tableLayoutPanel1 = new TableLayoutPanel();
            label1 = new Label();
            groupBox1 = new GroupBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            textBody = new TextBox();
            textSubject = new TextBox();
            textRecipient = new TextBox();
            labelRecipient = new Label();
            labelSubject = new Label();
            labelBody = new Label();
            buttonSaveMail = new Button();
            groupBox2 = new GroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            FileIcon = new PictureBox();
            buttonSaveXml = new Button();
            labelHint = new Label();
            label2 = new Label();
            tableLayoutPanel1.SuspendLayout();
            groupBox1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBox2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)FileIcon).BeginInit();
            SuspendLayout();
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(label1, 1, 1);
            tableLayoutPanel1.Controls.Add(groupBox1, 1, 2);
            tableLayoutPanel1.Controls.Add(groupBox2, 1, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // groupBox1
            //
            groupBox1.Controls.Add(tableLayoutPanel2);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            //
            // tableLayoutPanel2
            //
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(textBody, 1, 2);
            tableLayoutPanel2.Controls.Add(textSubject, 1, 1);
            tableLayoutPanel2.Controls.Add(textRecipient, 1, 0);
            tableLayoutPanel2.Controls.Add(labelRecipient, 0, 0);
            tableLayoutPanel2.Controls.Add(labelSubject, 0, 1);
            tableLayoutPanel2.Controls.Add(labelBody, 0, 2);
            tableLayoutPanel2.Controls.Add(buttonSaveMail, 2, 2);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            //
            // textBody
            //
            resources.ApplyResources(textBody, "textBody");
            textBody.Name = "textBody";
            textBody.ReadOnly = true;
            tableLayoutPanel2.SetRowSpan(textBody, 2);
            //
            // textSubject
            //
            tableLayoutPanel2.SetColumnSpan(textSubject, 2);
            resources.ApplyResources(textSubject, "textSubject");
            textSubject.Name = "textSubject";
            textSubject.ReadOnly = true;
            //
            // textRecipient
            //
            tableLayoutPanel2.SetColumnSpan(textRecipient, 2);
            resources.ApplyResources(textRecipient, "textRecipient");
            textRecipient.Name = "textRecipient";
            textRecipient.ReadOnly = true;
            //
            // labelRecipient
            //
            resources.ApplyResources(labelRecipient, "labelRecipient");
            labelRecipient.Name = "labelRecipient";
            //
            // labelSubject
            //
            resources.ApplyResources(labelSubject, "labelSubject");
            labelSubject.Name = "labelSubject";
            //
            // labelBody
            //
            resources.ApplyResources(labelBody, "labelBody");
            labelBody.Name = "labelBody";
            //
            // buttonSaveMail
            //
            resources.ApplyResources(buttonSaveMail, "buttonSaveMail");
            buttonSaveMail.Name = "buttonSaveMail";
            buttonSaveMail.UseVisualStyleBackColor = true;
            buttonSaveMail.Click += new EventHandler(SaveMail_Click);
            //
            // groupBox2
            //
            groupBox2.Controls.Add(tableLayoutPanel3);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            //
            // tableLayoutPanel3
            //
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(FileIcon, 2, 0);
            tableLayoutPanel3.Controls.Add(buttonSaveXml, 3, 0);
            tableLayoutPanel3.Controls.Add(labelHint, 1, 0);
            tableLayoutPanel3.Controls.Add(label2, 0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            //
            // FileIcon
            //
            resources.ApplyResources(FileIcon, "FileIcon");
            FileIcon.Image = Properties.Resources.FileIcon;
            FileIcon.Name = "FileIcon";
            FileIcon.TabStop = false;
            FileIcon.GiveFeedback += new GiveFeedbackEventHandler(FileIcon_GiveFeedback);
            FileIcon.MouseDown += new MouseEventHandler(FileIcon_MouseDown);
            //
            // buttonSaveXml
            //
            resources.ApplyResources(buttonSaveXml, "buttonSaveXml");
            buttonSaveXml.Name = "buttonSaveXml";
            buttonSaveXml.UseVisualStyleBackColor = true;
            buttonSaveXml.Click += new EventHandler(SaveXml_Click);
            //
            // labelHint
            //
            resources.ApplyResources(labelHint, "labelHint");
            labelHint.ForeColor = SystemColors.WindowText;
            labelHint.Name = "labelHint";
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // PanelInstructManual
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "PanelInstructManual";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            groupBox1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBox2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ((ISupportInitialize)FileIcon).EndInit();
            ResumeLayout(false);
        }
    }
}
