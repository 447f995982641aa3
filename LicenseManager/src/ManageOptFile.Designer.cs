namespace JaldeMex.LicenseManager.Utility
{
   partial class ManageOptFile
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

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support.
      /// </summary>
      private void InitializeComponent()
      {
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
         this.tableManageOptFile = new System.Windows.Forms.TableLayoutPanel();
         this.tblLayoutButton = new System.Windows.Forms.TableLayoutPanel();
         this.btnCancel = new System.Windows.Forms.Button();
         this.btnOk = new System.Windows.Forms.Button();
         this.GridServerForOptFile = new System.Windows.Forms.DataGridView();
         this.ProdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.ActivationId = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.MaxDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.AutoRenew = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         this.tableManageOptFile.SuspendLayout();
         this.tblLayoutButton.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.GridServerForOptFile)).BeginInit();
         this.SuspendLayout();
         // 
         // tableManageOptFile
         // 
         this.tableManageOptFile.AutoSize = true;
         this.tableManageOptFile.ColumnCount = 1;
         this.tableManageOptFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableManageOptFile.Controls.Add(this.tblLayoutButton, 0, 1);
         this.tableManageOptFile.Controls.Add(this.GridServerForOptFile, 0, 0);
         this.tableManageOptFile.Location = new System.Drawing.Point(12, 12);
         this.tableManageOptFile.Name = "tableManageOptFile";
         this.tableManageOptFile.RowCount = 2;
         this.tableManageOptFile.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableManageOptFile.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
         this.tableManageOptFile.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         this.tableManageOptFile.Size = new System.Drawing.Size(576, 370);
         this.tableManageOptFile.TabIndex = 0;
         // 
         // tblLayoutButton
         // 
         this.tblLayoutButton.ColumnCount = 3;
         this.tblLayoutButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 393F));
         this.tblLayoutButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 46.76259F));
         this.tblLayoutButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 53.23741F));
         this.tblLayoutButton.Controls.Add(this.btnCancel, 2, 0);
         this.tblLayoutButton.Controls.Add(this.btnOk, 1, 0);
         this.tblLayoutButton.Location = new System.Drawing.Point(3, 338);
         this.tblLayoutButton.Name = "tblLayoutButton";
         this.tblLayoutButton.RowCount = 1;
         this.tblLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tblLayoutButton.Size = new System.Drawing.Size(569, 29);
         this.tblLayoutButton.TabIndex = 0;
         // 
         // btnCancel
         // 
         this.btnCancel.Location = new System.Drawing.Point(478, 3);
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size(75, 23);
         this.btnCancel.TabIndex = 1;
         this.btnCancel.Text = "Cancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // btnOk
         // 
         this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.btnOk.Location = new System.Drawing.Point(396, 3);
         this.btnOk.Name = "btnOk";
         this.btnOk.Size = new System.Drawing.Size(75, 23);
         this.btnOk.TabIndex = 0;
         this.btnOk.Text = "OK";
         this.btnOk.UseVisualStyleBackColor = true;
         this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
         // 
         // GridServerForOptFile
         // 
         this.GridServerForOptFile.AllowUserToAddRows = false;
         this.GridServerForOptFile.AllowUserToDeleteRows = false;
         this.GridServerForOptFile.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
         this.GridServerForOptFile.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
         this.GridServerForOptFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.GridServerForOptFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ProdName,
            this.ActivationId,
            this.MaxDuration,
            this.AutoRenew});
         this.GridServerForOptFile.Location = new System.Drawing.Point(3, 3);
         this.GridServerForOptFile.Name = "GridServerForOptFile";
         this.GridServerForOptFile.RowHeadersVisible = false;
         this.GridServerForOptFile.Size = new System.Drawing.Size(570, 305);
         this.GridServerForOptFile.TabIndex = 1;
         this.GridServerForOptFile.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.GridServerForOptFile_EditingControlShowing);
         // 
         // ProdName
         // 
         this.ProdName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
         this.ProdName.HeaderText = Properties.Resources.ProductName;
         this.ProdName.Name = "ProdName";
         this.ProdName.ReadOnly = true;
         this.ProdName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
         this.ProdName.Width = 200;
         // 
         // ActivationId
         // 
         this.ActivationId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
         this.ActivationId.HeaderText = Properties.Resources.ActivationId;
         this.ActivationId.Name = "ActivationId";
         this.ActivationId.ReadOnly = true;
         this.ActivationId.Width = 120;
         // 
         // MaxDuration
         // 
         this.MaxDuration.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
         dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
         dataGridViewCellStyle1.NullValue = null;
         this.MaxDuration.DefaultCellStyle = dataGridViewCellStyle1;
         this.MaxDuration.FillWeight = 41.88369F;
         this.MaxDuration.HeaderText = Properties.Resources.MaxDurationHeaderText;
         this.MaxDuration.MaxInputLength = 5;
         this.MaxDuration.Name = "MaxDuration";
         // 
         // AutoRenew
         // 
         this.AutoRenew.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
         this.AutoRenew.HeaderText = Properties.Resources.AutoRenewHeader;
         this.AutoRenew.Name = "AutoRenew";
         this.AutoRenew.Width = 95;
         // 
         // dataGridViewCheckBoxColumn1
         // 
         this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
         this.dataGridViewCheckBoxColumn1.FillWeight = 50F;
         this.dataGridViewCheckBoxColumn1.HeaderText = "Limit License";
         this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
         this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
         // 
         // dataGridViewCheckBoxColumn2
         // 
         this.dataGridViewCheckBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
         this.dataGridViewCheckBoxColumn2.HeaderText = "Auto Renewal";
         this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
         // 
         // ManageOptFile
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.ClientSize = new System.Drawing.Size(596, 382);
         this.Controls.Add(this.tableManageOptFile);
         this.Name = "ManageOptFile";
         this.ShowIcon = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = Properties.Resources.MenuManageOptFileText;
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ManageOptFile_FormClosing);
         this.tableManageOptFile.ResumeLayout(false);
         this.tblLayoutButton.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.GridServerForOptFile)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private System.Windows.Forms.TableLayoutPanel tableManageOptFile;
      private System.Windows.Forms.TableLayoutPanel tblLayoutButton;
      private System.Windows.Forms.Button btnOk;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.DataGridView GridServerForOptFile;
      private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
      private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
      private System.Windows.Forms.DataGridViewTextBoxColumn ProdName;
      private System.Windows.Forms.DataGridViewTextBoxColumn ActivationId;
      private System.Windows.Forms.DataGridViewTextBoxColumn MaxDuration;
      private System.Windows.Forms.DataGridViewCheckBoxColumn AutoRenew;
   }
}
