/*
 * Shows the request code to read out by phone and completes the short-code transaction with the
 * response code the user types. Show resets the inherited work type to ActivateShortCode, selects
 * phone activation, clears the response and refreshes the display. StartProcess runs the base
 * process and then refreshes, so the request code appears once the work item exists. Typing stores
 * the trimmed response in TxtContent and enables Complete. A valid click calls UpdateActivation,
 * locks the input, then raises Next, or raises Continue and FinishPhone when this is the last page
 * of session.Sequence.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page that shows the request code to read out by phone and completes the short-code
    /// step with the response code the user types.
    /// </summary>
    internal class PanelCompletePhone : PanelCommon
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayout;
        internal Label labelRequest;
        private TextBox textRequest;
        private Label labelResponse;
        private TextBox textResponse;
        private Button buttonComplete;

        public PanelCompletePhone()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the licence's request code, if it already has one, and an empty response box.
        /// </summary>
        /// <param name="data">Session data container.</param>
        /// <returns>Always Success.</returns>
        public override ErrorState Show(SessionData data)
        {
            base.Show(data);
            UpdateStatusBackButton(data);
            // The page is reused, so a previous task's action type must not carry over.
            workType = ActBrickDotNetWrapper.EnumShortCodeActionType.ActivateShortCode;
            // The reset must come first so that UpdateWorkType works from ActivateShortCode and
            // not from the type a previous task left behind.
            UpdateWorkType(data);
            ActivationMode = ActivationMethod.ByPhone;

            // This is cleared before ShowCode because ShowCode enables Complete only when the
            // trimmed response is non-empty, so the button starts disabled.
            this.textResponse.Text = string.Empty;
            ShowCode();
            return ErrorState.Success;
        }

        /// <summary>
        /// Creates the request code, or takes the pending one, and shows it.
        /// </summary>
        public override void StartProcess()
        {
            base.StartProcess();
            ShowCode();
        }

        /// <summary>
        /// Shows the request code of the licence and enables the response input as TxtIsEnabled says.
        /// </summary>
        internal virtual void ShowCode()
        {
            // With no work item yet, for example before StartProcess, the request box stays empty.
            this.textRequest.Text = workItem == null ? string.Empty : workItem.ShortCode;
            this.textResponse.Enabled = TxtIsEnabled;
            // A response of only spaces trims to length 0 and leaves Complete disabled.
            this.buttonComplete.Enabled = TxtIsEnabled && this.textResponse.Text.Trim().Length > 0;
        }

        private void textResponse_TextChanged(object sender, EventArgs e)
        {
            // This handler checks only the trimmed length, not TxtIsEnabled.
            TxtContent = this.textResponse.Text.Trim();
            this.buttonComplete.Enabled = TxtContent.Length > 0;
        }

        /// <summary>
        /// Completes the short-code transaction with the typed response code. On success the licence
        /// and the summary are updated and the wizard offers the next step.
        /// </summary>
        private void buttonComplete_Click(object sender, EventArgs e)
        {
            if (ValidateActivationInput() != ErrorState.Success)
            {
                // On failed validation the page is left unchanged, with the input still enabled
                // for a retry.
                return;
            }
            UpdateActivation(session);
            // Turning the input off before ShowCode greys out both the response box and Complete,
            // so the same response cannot be submitted twice.
            TxtIsEnabled = false;
            ShowCode();

            // Example: Sequence has 3 entries and the current page is at index 1, so 1 < 2 and
            // Next is raised; at index 2 the else branch runs.
            if (session.Sequence.IndexOf(session.CurrentDialogId) < session.Sequence.Count - 1)
            {
                RaiseFinishedEvent(ButtonTag.Next, true);
            }
            else
            {
                // On the last page, the task decides between Continue and ContinueMaintenance.
                // FinishPhone is enabled alongside it.
                RaiseFinishedEvent(session.Task == UtilityTask.Activate ? ButtonTag.Continue : ButtonTag.ContinueMaintenance, true);
                RaiseFinishedEvent(ButtonTag.FinishPhone, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null unless other code
            // sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelRequest = new System.Windows.Forms.Label();
            this.textRequest = new System.Windows.Forms.TextBox();
            this.labelResponse = new System.Windows.Forms.Label();
            this.textResponse = new System.Windows.Forms.TextBox();
            this.buttonComplete = new System.Windows.Forms.Button();
            this.tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout
            // 
            this.tableLayout.ColumnCount = 1;
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout.Controls.Add(this.labelRequest, 0, 0);
            this.tableLayout.Controls.Add(this.textRequest, 0, 1);
            this.tableLayout.Controls.Add(this.labelResponse, 0, 2);
            this.tableLayout.Controls.Add(this.textResponse, 0, 3);
            this.tableLayout.Controls.Add(this.buttonComplete, 0, 4);
            this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout.Name = "tableLayout";
            this.tableLayout.RowCount = 6;
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout.TabIndex = 0;
            // 
            // labelRequest
            // 
            this.labelRequest.AutoSize = true;
            this.labelRequest.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.labelRequest.Name = "labelRequest";
            this.labelRequest.Text = Properties.Resources.LabelRequestCode;
            // 
            // textRequest
            // 
            this.textRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textRequest.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 14F, System.Drawing.FontStyle.Bold);
            this.textRequest.Name = "textRequest";
            this.textRequest.ReadOnly = true;
            this.textRequest.TabIndex = 1;
            // 
            // labelResponse
            // 
            this.labelResponse.AutoSize = true;
            this.labelResponse.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelResponse.Name = "labelResponse";
            this.labelResponse.Text = Properties.Resources.LabelResponseCode;
            // 
            // textResponse
            // 
            this.textResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textResponse.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 14F);
            this.textResponse.Name = "textResponse";
            this.textResponse.TabIndex = 2;
            this.textResponse.TextChanged += new System.EventHandler(this.textResponse_TextChanged);
            // 
            // buttonComplete
            // 
            this.buttonComplete.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonComplete.Enabled = false;
            this.buttonComplete.Name = "buttonComplete";
            this.buttonComplete.Size = new System.Drawing.Size(105, 28);
            this.buttonComplete.TabIndex = 3;
            this.buttonComplete.Text = Properties.Resources.ButtonComplete;
            this.buttonComplete.UseVisualStyleBackColor = true;
            this.buttonComplete.Click += new System.EventHandler(this.buttonComplete_Click);
            // 
            // PanelCompletePhone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayout);
            this.Name = "PanelCompletePhone";
            this.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
            this.Size = new System.Drawing.Size(604, 300);
            this.tableLayout.ResumeLayout(false);
            this.tableLayout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
