namespace JaldeMex.LicenseManager.Utility
{
  partial class MainPanelDongle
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPanelDongle));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.layoutDongle = new System.Windows.Forms.TableLayoutPanel();
      this.GridDongels = new System.Windows.Forms.DataGridView();
      this.label9 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.textDongleFile = new System.Windows.Forms.TextBox();
      this.buttonDiscard = new System.Windows.Forms.Button();
      this.buttonApply = new System.Windows.Forms.Button();
      this.layoutDongle.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.GridDongels)).BeginInit();
      this.SuspendLayout();
      // 
      // layoutDongle
      // 
      resources.ApplyResources(this.layoutDongle, "layoutDongle");
      this.layoutDongle.Controls.Add(this.GridDongels, 1, 1);
      this.layoutDongle.Controls.Add(this.label9, 1, 0);
      this.layoutDongle.Controls.Add(this.label8, 1, 3);
      this.layoutDongle.Controls.Add(this.textDongleFile, 1, 4);
      this.layoutDongle.Controls.Add(this.buttonDiscard, 2, 2);
      this.layoutDongle.Controls.Add(this.buttonApply, 1, 2);
      this.layoutDongle.Name = "layoutDongle";
      // 
      // GridDongels
      // 
      this.GridDongels.AllowUserToAddRows = false;
      this.GridDongels.AllowUserToDeleteRows = false;
      this.GridDongels.AllowUserToOrderColumns = true;
      this.GridDongels.AllowUserToResizeRows = false;
      this.GridDongels.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.GridDongels.BackgroundColor = System.Drawing.SystemColors.Window;
      this.GridDongels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.layoutDongle.SetColumnSpan(this.GridDongels, 2);
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.GridDongels.DefaultCellStyle = dataGridViewCellStyle1;
      resources.ApplyResources(this.GridDongels, "GridDongels");
      this.GridDongels.MultiSelect = false;
      this.GridDongels.Name = "GridDongels";
      this.GridDongels.ReadOnly = true;
      this.GridDongels.RowHeadersVisible = false;
      this.GridDongels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.GridDongels.StandardTab = true;
      this.GridDongels.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridDongels_CellContentClick);
      this.GridDongels.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.GridDongles_CellMouseDown);
      this.GridDongels.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridDongels_CellMouseLeave);
      this.GridDongels.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.GridDongles_CellMouseUp);
      this.GridDongels.SelectionChanged += new System.EventHandler(this.GridDongels_SelectionChanged);
      this.GridDongels.MouseLeave += new System.EventHandler(this.GridDongels_MouseLeave);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // textDongleFile
      // 
      this.layoutDongle.SetColumnSpan(this.textDongleFile, 2);
      resources.ApplyResources(this.textDongleFile, "textDongleFile");
      this.textDongleFile.Name = "textDongleFile";
      this.textDongleFile.ReadOnly = true;
      // 
      // buttonDiscard
      // 
      resources.ApplyResources(this.buttonDiscard, "buttonDiscard");
      this.buttonDiscard.Name = "buttonDiscard";
      this.buttonDiscard.UseVisualStyleBackColor = true;
      // 
      // buttonApply
      // 
      resources.ApplyResources(this.buttonApply, "buttonApply");
      this.buttonApply.Name = "buttonApply";
      this.buttonApply.UseVisualStyleBackColor = true;
      // 
      // MainPanelDongle
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.layoutDongle);
      this.Name = "MainPanelDongle";
      this.layoutDongle.ResumeLayout(false);
      this.layoutDongle.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.GridDongels)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel layoutDongle;
    private System.Windows.Forms.DataGridView GridDongels;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox textDongleFile;
    private System.Windows.Forms.Button buttonDiscard;
    private System.Windows.Forms.Button buttonApply;
  }
}
