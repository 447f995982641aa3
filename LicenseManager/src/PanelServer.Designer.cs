namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal partial class PanelServer
    {
        private TableLayoutPanel layoutServer;
        private Label labelInstruct;
        private RadioButton radioServer;
        private RadioButton radioClient;
        private RadioButton radioManual;
        private TextBox textServer;
        private TextBox textRecipient;
        private Label labelRecipient;
        private TextBox textPort;
        private Label labelPort;
        private Label labelConfigure;

        private IContainer components = null;

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelServer));
            this.layoutServer = new System.Windows.Forms.TableLayoutPanel();
            this.labelInstruct = new System.Windows.Forms.Label();
            this.radioServer = new System.Windows.Forms.RadioButton();
            this.textServer = new System.Windows.Forms.TextBox();
            this.radioManual = new System.Windows.Forms.RadioButton();
            this.radioClient = new System.Windows.Forms.RadioButton();
            this.textRecipient = new System.Windows.Forms.TextBox();
            this.labelRecipient = new System.Windows.Forms.Label();
            this.textPort = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelConfigure = new System.Windows.Forms.Label();
            this.layoutServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutServer
            // 
            resources.ApplyResources(this.layoutServer, "layoutServer");
            this.layoutServer.Controls.Add(this.labelInstruct, 1, 0);
            this.layoutServer.Controls.Add(this.radioServer, 1, 1);
            this.layoutServer.Controls.Add(this.textServer, 1, 3);
            this.layoutServer.Controls.Add(this.radioManual, 1, 7);
            this.layoutServer.Controls.Add(this.radioClient, 1, 6);
            this.layoutServer.Controls.Add(this.textRecipient, 1, 5);
            this.layoutServer.Controls.Add(this.labelRecipient, 1, 4);
            this.layoutServer.Controls.Add(this.textPort, 2, 3);
            this.layoutServer.Controls.Add(this.labelPort, 2, 2);
            this.layoutServer.Controls.Add(this.labelConfigure, 1, 2);
            this.layoutServer.Name = "layoutServer";
            // 
            // labelInstruct
            // 
            resources.ApplyResources(this.labelInstruct, "labelInstruct");
            this.labelInstruct.Name = "labelInstruct";
            // 
            // radioServer
            // 
            resources.ApplyResources(this.radioServer, "radioServer");
            this.radioServer.Checked = true;
            this.radioServer.Name = "radioServer";
            this.radioServer.TabStop = true;
            this.radioServer.UseVisualStyleBackColor = true;
            this.radioServer.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // textServer
            // 
            resources.ApplyResources(this.textServer, "textServer");
            this.textServer.Name = "textServer";
            this.textServer.TextChanged += new System.EventHandler(this.textServer_TextChanged);
            // 
            // radioManual
            // 
            resources.ApplyResources(this.radioManual, "radioManual");
            this.radioManual.Name = "radioManual";
            this.radioManual.TabStop = true;
            this.radioManual.UseVisualStyleBackColor = true;
            this.radioManual.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioClient
            // 
            resources.ApplyResources(this.radioClient, "radioClient");
            this.radioClient.Name = "radioClient";
            this.radioClient.TabStop = true;
            this.radioClient.UseVisualStyleBackColor = true;
            this.radioClient.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // textRecipient
            // 
            resources.ApplyResources(this.textRecipient, "textRecipient");
            this.textRecipient.Name = "textRecipient";
            // 
            // labelRecipient
            // 
            resources.ApplyResources(this.labelRecipient, "labelRecipient");
            this.labelRecipient.Name = "labelRecipient";
            // 
            // textPort
            // 
            resources.ApplyResources(this.textPort, "textPort");
            this.textPort.Name = "textPort";
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.labelPort.Name = "labelPort";
            // 
            // labelConfigure
            // 
            resources.ApplyResources(this.labelConfigure, "labelConfigure");
            this.labelConfigure.Name = "labelConfigure";
            // 
            // PanelServer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutServer);
            this.Name = "PanelServer";
            this.layoutServer.ResumeLayout(false);
            this.layoutServer.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
