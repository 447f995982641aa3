/*
 * Shows an options dialog where the user picks the tool's language and whether offline activation
 * methods are forced. The constructor builds the controls, fills a fixed table of eleven language
 * names and enum values, then loads the controls, and OnLoad loads them again. The combo's item
 * positions index that table, so on OK SaveChanges turns the chosen position back into a language
 * and writes it, with the check box state, to Settings.User. Cancel closes the dialog without
 * calling SaveChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using JaldeMex.LicenseManager.Utility.Properties;


namespace JaldeMex.LicenseManager.Utility
{
	public class OptionSettings : Form
	{
		#region Controls & Member Variables
		private IContainer components;
		private TableLayoutPanel layoutPanelMain;
		private Button buttonCancel;
		private Button buttonOk;
		private Button buttonHelp;
		private Label labelLanguage;
		private ComboBox comboLanguage;
		private GroupBox groupLanguage;
		private TableLayoutPanel layoutLanguage;
		private GroupBox group_ForceOfflineMethod;
		private CheckBox chk_ForceOfflineMethods;
		private TableLayoutPanel tableLayoutPanel1;
		private Label label_Instruction;
        /// <summary>
        /// Combo item positions map straight onto this array, and SaveChanges reads it by
        /// SelectedIndex, so items must be added in array order.
        /// </summary>
        private LanguageOptions[] languages = new LanguageOptions[11];
		
		
		#endregion

		#region Constructors
		/// <summary>
		/// InitializeComponent must come first, since InitControls writes to the combo and check
		/// box it creates, and the table must be filled before InitControls reads its names.
		/// </summary>
		public OptionSettings()
		{
			InitializeComponent();
			this.Icon = Properties.Resources.LicenseManagerIcon;
			languages[0].NameElement = "English";
			languages[0].ValueElement = ToolLanguage.English;
			
			languages[1].NameElement = "Français";
			languages[1].ValueElement = ToolLanguage.French;
			
			languages[2].NameElement = "Deutsch";
			languages[2].ValueElement = ToolLanguage.German;
			
			languages[3].NameElement = "Español";
			languages[3].ValueElement = ToolLanguage.Spanish;
			
			languages[4].NameElement = "Italiano";
			languages[4].ValueElement = ToolLanguage.Italian;

			languages[5].NameElement = "Português";
			languages[5].ValueElement = ToolLanguage.Portuguese;

			languages[6].NameElement = "中文";
			languages[6].ValueElement = ToolLanguage.Chinese;

			languages[7].NameElement = "日本語";
			languages[7].ValueElement = ToolLanguage.Japanese;

			languages[8].NameElement = "русский";
			languages[8].ValueElement = ToolLanguage. Russian;

			languages[9].NameElement = "Türkçe";
			languages[9].ValueElement = ToolLanguage.Turkish;

			languages[10].NameElement = "한국어";
			languages[10].ValueElement = ToolLanguage.Korean;
			InitControls();
		}
		#endregion

		#region Methods

		private void InitControls()
		{
			// Clears the combo first because this runs from both the constructor and OnLoad;
			// without it the second run would add eleven more items and the positions would no
			// longer match the table.
			this.comboLanguage.Items.Clear();

			int selectedIndex = 0;
			foreach(LanguageOptions language in this.languages)
			{
				int itemIndex = this.comboLanguage.Items.Add(language.NameElement);

				// Picks the last language whose enum name appears in the UI culture's English
				// name, so "French (France)" selects Français. With no match the first entry is
				// kept.
				if (CultureInfo.CurrentUICulture.EnglishName.Contains(language.ValueElement.ToString()))
				{
					// Names in the table are distinct, so IndexOf finds the item just added and
					// returns the same value as itemIndex.
					selectedIndex = this.comboLanguage.Items.IndexOf(language.NameElement);
				}
			}

			// The array always holds eleven entries, so index 0 exists even when no culture
			// matches.
			this.comboLanguage.SelectedIndex = selectedIndex;

			// The check box shows the stored setting, and the group, check box and instruction
			// texts come from resources.
			this.chk_ForceOfflineMethods.Checked = Settings.User.ForceOfflineMethods;
			this.group_ForceOfflineMethod.Text = Resources.ForceOfflineMethod;
			this.chk_ForceOfflineMethods.Text = Resources.LMForceOfflineMethod;
			// The second instruction line is a resource format string with the product name filled
			// in using the current culture.
			this.label_Instruction.Text = Resources.InstructionForceOfflineMethod01 + Environment.NewLine 
				+ string.Format(CultureInfo.CurrentCulture, Resources.InstructionForceOfflineMethod02, "License Manager");
		}

		/// <summary>
		/// Always returns true, so the OK handler never keeps the dialog open. The index is valid
		/// because InitControls always sets a selection.
		/// </summary>
		private bool SaveChanges()
		{
			Settings.User.Language = languages[this.comboLanguage.SelectedIndex].ValueElement;
			Settings.User.ForceOfflineMethods = chk_ForceOfflineMethods.Checked;
			return true;
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Rebuilds the combo and check box from the current UI culture and the stored setting
		/// when the dialog is shown, so switching windows keeps the user's unsaved choices.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
			this.InitControls();
		}

		/// <summary>
		/// buttonOk's DialogResult is OK, so the form closes after this handler returns unless the
		/// handler resets DialogResult.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if (!this.SaveChanges())
			{
				// Clearing DialogResult cancels the OK button's close, so the dialog stays open.
				this.DialogResult = DialogResult.None;
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			UtilityHelp.ShowTopic(this, HelpId.MainScreen);
		}

		/// <summary>
		/// Pressing F1 on the form shows the same topic as the Help button.
		/// </summary>
		private void OptionSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			UtilityHelp.ShowTopic(this, HelpId.MainScreen);
		}

		/// <summary>
		/// A value type, so array slots can have their fields assigned without creating instances
		/// first.
		/// </summary>
		struct LanguageOptions
		{
			internal string NameElement;
			internal ToolLanguage ValueElement;
		}

		private void buttonOpen_Click(object sender, EventArgs e)
		{
            // The folder is CorporateLicenses inside a shared folder under the common program
            // files directory.
            string corporateLicensePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles)
                                            , "JaldeMex Shared");
            corporateLicensePath = Path.Combine(corporateLicensePath, "CorporateLicenses");

            // Opens the shared corporate licence folder in Explorer, or shows the missing path in
            // an error message.
            if (Directory.Exists(corporateLicensePath))
			{
                Process.Start("Explorer", corporateLicensePath);
			}
			else
			{
				UtilityMessage.Show(this, ErrorMessage.PathDoesNotExist + Environment.NewLine + corporateLicensePath, MessageBoxIcon.Error);
				return;
			}
		}

		private void textPort_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Digits and control keys such as backspace go through. Any other key is marked
			// handled and never reaches the text.
			if (!Char.IsDigit(e.KeyChar))
			{
				if (e.KeyChar != (char)8 && !Char.IsControl(e.KeyChar))
				{
					e.Handled = true;
				}
				else
				{
					e.Handled = false;
				}
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// components is disposed only when called with disposing true and it was created;
		/// base.Dispose then releases the form and its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while each control is created and given its localized properties
		/// from the form's resources, then resumed at the end. The OK button is also the
		/// AcceptButton, so Enter closes the dialog with OK and runs the same save.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionSettings));
			this.layoutPanelMain = new TableLayoutPanel();
			this.groupLanguage = new GroupBox();
			this.layoutLanguage = new TableLayoutPanel();
			this.comboLanguage = new ComboBox();
			this.labelLanguage = new Label();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.buttonHelp = new Button();
			this.group_ForceOfflineMethod = new GroupBox();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.chk_ForceOfflineMethods = new CheckBox();
			this.label_Instruction = new Label();
			this.layoutPanelMain.SuspendLayout();
			this.groupLanguage.SuspendLayout();
			this.layoutLanguage.SuspendLayout();
			this.group_ForceOfflineMethod.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// layoutPanelMain
			// 
			resources.ApplyResources(this.layoutPanelMain, "layoutPanelMain");
			this.layoutPanelMain.Controls.Add(this.groupLanguage, 1, 1);
			this.layoutPanelMain.Controls.Add(this.buttonOk, 2, 3);
			this.layoutPanelMain.Controls.Add(this.buttonCancel, 3, 3);
			this.layoutPanelMain.Controls.Add(this.buttonHelp, 4, 3);
			this.layoutPanelMain.Controls.Add(this.group_ForceOfflineMethod, 1, 2);
			this.layoutPanelMain.Name = "layoutPanelMain";
			// 
			// groupLanguage
			// 
			this.layoutPanelMain.SetColumnSpan(this.groupLanguage, 4);
			this.groupLanguage.Controls.Add(this.layoutLanguage);
			resources.ApplyResources(this.groupLanguage, "groupLanguage");
			this.groupLanguage.Name = "groupLanguage";
			this.groupLanguage.TabStop = false;
			// 
			// layoutLanguage
			// 
			resources.ApplyResources(this.layoutLanguage, "layoutLanguage");
			this.layoutLanguage.Controls.Add(this.comboLanguage, 0, 1);
			this.layoutLanguage.Controls.Add(this.labelLanguage, 0, 0);
			this.layoutLanguage.Name = "layoutLanguage";
			// 
			// comboLanguage
			// 
			resources.ApplyResources(this.comboLanguage, "comboLanguage");
			this.comboLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboLanguage.FormattingEnabled = true;
			this.comboLanguage.Name = "comboLanguage";
			// 
			// labelLanguage
			// 
			resources.ApplyResources(this.labelLanguage, "labelLanguage");
			this.labelLanguage.Name = "labelLanguage";
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
			// 
			// group_ForceOfflineMethod
			// 
			resources.ApplyResources(this.group_ForceOfflineMethod, "group_ForceOfflineMethod");
			this.layoutPanelMain.SetColumnSpan(this.group_ForceOfflineMethod, 4);
			this.group_ForceOfflineMethod.Controls.Add(this.tableLayoutPanel1);
			this.group_ForceOfflineMethod.Name = "group_ForceOfflineMethod";
			this.group_ForceOfflineMethod.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.chk_ForceOfflineMethods, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.label_Instruction, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// chk_ForceOfflineMethods
			// 
			resources.ApplyResources(this.chk_ForceOfflineMethods, "chk_ForceOfflineMethods");
			this.chk_ForceOfflineMethods.Name = "chk_ForceOfflineMethods";
			this.chk_ForceOfflineMethods.UseVisualStyleBackColor = true;
			// 
			// label_Instruction
			// 
			resources.ApplyResources(this.label_Instruction, "label_Instruction");
			this.label_Instruction.Name = "label_Instruction";
			// 
			// OptionSettings
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.layoutPanelMain);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionSettings";
			this.ShowInTaskbar = false;
			this.HelpRequested += new HelpEventHandler(this.OptionSettings_HelpRequested);
			this.layoutPanelMain.ResumeLayout(false);
			this.layoutPanelMain.PerformLayout();
			this.groupLanguage.ResumeLayout(false);
			this.layoutLanguage.ResumeLayout(false);
			this.layoutLanguage.PerformLayout();
			this.group_ForceOfflineMethod.ResumeLayout(false);
			this.group_ForceOfflineMethod.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		
	}
}
