namespace JaldeMex.LicenseManager.Utility
{
   partial class PanelMailAddressWeb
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
      /// Required method for Designer support.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelMailAddressWeb));
         this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
         this.pictureBox1 = new System.Windows.Forms.PictureBox();
         this.lblScan = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.separator = new System.Windows.Forms.Label();
         this.linkCustomerPortal = new System.Windows.Forms.LinkLabel();
         this.label2 = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.labelInstruction = new System.Windows.Forms.Label();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
         this.label4 = new System.Windows.Forms.Label();
         this.tableLayoutPanel3.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
         this.tableLayoutPanel1.SuspendLayout();
         this.tableLayoutPanel2.SuspendLayout();
         this.SuspendLayout();
         // 
         // tableLayoutPanel3
         // 
         resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
         this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 3);
         this.tableLayoutPanel3.Controls.Add(this.pictureBox1, 2, 0);
         this.tableLayoutPanel3.Controls.Add(this.lblScan, 0, 0);
         this.tableLayoutPanel3.Name = "tableLayoutPanel3";
         this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel3, 3);
         // 
         // pictureBox1
         // 
         resources.ApplyResources(this.pictureBox1, "pictureBox1");
         this.pictureBox1.Name = "pictureBox1";
         this.tableLayoutPanel3.SetRowSpan(this.pictureBox1, 2);
         this.pictureBox1.TabStop = false;
         // 
         // lblScan
         // 
         resources.ApplyResources(this.lblScan, "lblScan");
         this.lblScan.Name = "lblScan";
         this.tableLayoutPanel3.SetRowSpan(this.lblScan, 2);
         // 
         // label3
         // 
         this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         // 
         // separator
         // 
         this.separator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         resources.ApplyResources(this.separator, "separator");
         this.separator.Name = "separator";
         // 
         // linkCustomerPortal
         // 
         resources.ApplyResources(this.linkCustomerPortal, "linkCustomerPortal");
         this.tableLayoutPanel1.SetColumnSpan(this.linkCustomerPortal, 3);
         this.linkCustomerPortal.Name = "linkCustomerPortal";
         this.linkCustomerPortal.TabStop = true;
         this.linkCustomerPortal.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCustomerPortal_LinkClicked);
         // 
         // label2
         // 
         resources.ApplyResources(this.label2, "label2");
         this.tableLayoutPanel1.SetColumnSpan(this.label2, 3);
         this.label2.Name = "label2";
         this.tableLayoutPanel1.SetRowSpan(this.label2, 3);
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.tableLayoutPanel1.SetColumnSpan(this.label1, 3);
         this.label1.Name = "label1";
         // 
         // labelInstruction
         // 
         resources.ApplyResources(this.labelInstruction, "labelInstruction");
         this.tableLayoutPanel1.SetColumnSpan(this.labelInstruction, 3);
         this.labelInstruction.Name = "labelInstruction";
         this.tableLayoutPanel1.SetRowSpan(this.labelInstruction, 2);
         // 
         // tableLayoutPanel1
         // 
         resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
         this.tableLayoutPanel1.Controls.Add(this.labelInstruction, 1, 7);
         this.tableLayoutPanel1.Controls.Add(this.label1, 1, 1);
         this.tableLayoutPanel1.Controls.Add(this.label2, 1, 2);
         this.tableLayoutPanel1.Controls.Add(this.linkCustomerPortal, 2, 8);
         this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 9);
         this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 5);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         // 
         // tableLayoutPanel2
         // 
         resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
         this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 3);
         this.tableLayoutPanel2.Controls.Add(this.label3, 2, 0);
         this.tableLayoutPanel2.Controls.Add(this.separator, 0, 0);
         this.tableLayoutPanel2.Controls.Add(this.label4, 1, 1);
         this.tableLayoutPanel2.Name = "tableLayoutPanel2";
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // PanelMailAddressWeb
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.tableLayoutPanel1);
         this.Name = "PanelMailAddressWeb";
         this.tableLayoutPanel3.ResumeLayout(false);
         this.tableLayoutPanel3.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.tableLayoutPanel2.ResumeLayout(false);
         this.tableLayoutPanel2.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private System.Windows.Forms.Label labelInstruction;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.LinkLabel linkCustomerPortal;
      private System.Windows.Forms.PictureBox pictureBox1;
      private System.Windows.Forms.Label lblScan;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.Label separator;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
      private System.Windows.Forms.Label label4;
   }
}
