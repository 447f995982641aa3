namespace JaldeMex.LicenseManager.Utility
{
  partial class PanelInstructClient
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelInstructClient));
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.labelInstruction = new System.Windows.Forms.Label();
      this.textBody = new System.Windows.Forms.TextBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.FileIcon = new System.Windows.Forms.PictureBox();
      this.buttonSaveXml = new System.Windows.Forms.Button();
      this.labelHint = new System.Windows.Forms.Label();
      this.textRecipient = new System.Windows.Forms.TextBox();
      this.textSubject = new System.Windows.Forms.TextBox();
      this.labelRecipient = new System.Windows.Forms.Label();
      this.labelSubject = new System.Windows.Forms.Label();
      this.labelBody = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.tableLayoutPanel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.labelInstruction, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.textBody, 2, 4);
      this.tableLayoutPanel1.Controls.Add(this.groupBox1, 2, 5);
      this.tableLayoutPanel1.Controls.Add(this.textRecipient, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.textSubject, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.labelRecipient, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.labelSubject, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.labelBody, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.label1, 1, 5);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // labelInstruction
      // 
      resources.ApplyResources(this.labelInstruction, "labelInstruction");
      this.tableLayoutPanel1.SetColumnSpan(this.labelInstruction, 3);
      this.labelInstruction.Name = "labelInstruction";
      // 
      // textBody
      // 
      resources.ApplyResources(this.textBody, "textBody");
      this.textBody.Name = "textBody";
      this.textBody.ReadOnly = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.tableLayoutPanel2);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // tableLayoutPanel2
      // 
      resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
      this.tableLayoutPanel2.Controls.Add(this.FileIcon, 1, 0);
      this.tableLayoutPanel2.Controls.Add(this.buttonSaveXml, 2, 0);
      this.tableLayoutPanel2.Controls.Add(this.labelHint, 0, 0);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      // 
      // FileIcon
      // 
      resources.ApplyResources(this.FileIcon, "FileIcon");
      this.FileIcon.Image = global::JaldeMex.LicenseManager.Utility.Properties.Resources.FileIcon;
      this.FileIcon.Name = "FileIcon";
      this.FileIcon.TabStop = false;
      this.FileIcon.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.FileIcon_GiveFeedback);
      this.FileIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileIcon_MouseDown);
      this.FileIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FileIcon_MouseDown);
      // 
      // buttonSaveXml
      // 
      resources.ApplyResources(this.buttonSaveXml, "buttonSaveXml");
      this.buttonSaveXml.Name = "buttonSaveXml";
      this.buttonSaveXml.UseVisualStyleBackColor = true;
      this.buttonSaveXml.Click += new System.EventHandler(this.buttonSaveXml_Click);
      // 
      // labelHint
      // 
      resources.ApplyResources(this.labelHint, "labelHint");
      this.labelHint.ForeColor = System.Drawing.SystemColors.WindowText;
      this.labelHint.Name = "labelHint";
      // 
      // textRecipient
      // 
      resources.ApplyResources(this.textRecipient, "textRecipient");
      this.textRecipient.Name = "textRecipient";
      this.textRecipient.ReadOnly = true;
      // 
      // textSubject
      // 
      resources.ApplyResources(this.textSubject, "textSubject");
      this.textSubject.Name = "textSubject";
      this.textSubject.ReadOnly = true;
      // 
      // labelRecipient
      // 
      resources.ApplyResources(this.labelRecipient, "labelRecipient");
      this.labelRecipient.Name = "labelRecipient";
      // 
      // labelSubject
      // 
      resources.ApplyResources(this.labelSubject, "labelSubject");
      this.labelSubject.Name = "labelSubject";
      // 
      // labelBody
      // 
      resources.ApplyResources(this.labelBody, "labelBody");
      this.labelBody.Name = "labelBody";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // PanelInstructClient
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "PanelInstructClient";
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileIcon)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label labelInstruction;
    private System.Windows.Forms.TextBox textBody;
    private System.Windows.Forms.PictureBox FileIcon;
    private System.Windows.Forms.Button buttonSaveXml;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox textRecipient;
    private System.Windows.Forms.TextBox textSubject;
    private System.Windows.Forms.Label labelRecipient;
    private System.Windows.Forms.Label labelSubject;
    private System.Windows.Forms.Label labelBody;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Label labelHint;
    private System.Windows.Forms.Label label1;
  }
}
