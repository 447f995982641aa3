/*
 * First wizard page: five radio buttons share one flow panel, so checking one unchecks the others.
 * Show checks the button of the session's task and falls back to Activate. UpdateSession writes
 * the checked task back and, when no method is set yet, picks a default method from the connection
 * state and the offline setting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// First wizard page: the user picks the task (activate, return, repair, update or complete).
    /// </summary>
    internal class PanelTask : BasePanel
    {
        private FlowLayoutPanel layoutPanel;
        private Label labelInstruction;
        private RadioButton radioActivate;
        private RadioButton radioReturn;
        private RadioButton radioRepair;
        private RadioButton radioUpdate;
        private RadioButton radioComplete;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelTask()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionTask; }
        }

        /// <summary>
        /// Checks the radio button of the session's task (Activate when none is set).
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            base.Show(data);
            // Each line compares against data.Task directly, so at most one of these four is true.
            this.radioReturn.Checked = data.Task == UtilityTask.Return;
            this.radioRepair.Checked = data.Task == UtilityTask.Repair;
            this.radioUpdate.Checked = data.Task == UtilityTask.Update;
            this.radioComplete.Checked = data.Task == UtilityTask.Complete;
            // Computed from the four above, so any task value other than Return, Repair, Update or
            // Complete shows as Activate.
            this.radioActivate.Checked = !(this.radioReturn.Checked || this.radioRepair.Checked
                || this.radioUpdate.Checked || this.radioComplete.Checked);
            this.RaiseEnableEvent(true);
            return ErrorState.Success;
        }

        /// <summary>
        /// Stores the chosen task, which rebuilds the session's page sequence.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState UpdateSession(SessionData data)
        {
            // Starts at Activate, so that no checked button, or Activate itself, stores Activate.
            UtilityTask task = UtilityTask.Activate;
            if (this.radioReturn.Checked)
            {
                task = UtilityTask.Return;
            }
            else if (this.radioRepair.Checked)
            {
                task = UtilityTask.Repair;
            }
            else if (this.radioUpdate.Checked)
            {
                task = UtilityTask.Update;
            }
            else if (this.radioComplete.Checked)
            {
                task = UtilityTask.Complete;
            }

            data.Task = task;
            // A method already chosen, for example on the method page, is kept; only an unset
            // method gets the default.
            if (data.Method == ActivationMethod.Undefined)
            {
                // The method page then has pages after it; by web only when it is offered.
                data.Method = data.IsConnected && !Settings.User.ForceOfflineMethods ? ActivationMethod.ByWeb : ActivationMethod.ByPortal;
            }

            return ErrorState.Success;
        }

        /// <summary>
        /// Adds no event handler, because the choice is only read in UpdateSession.
        /// </summary>
        private static RadioButton CreateRadio(string name, string text)
        {
            RadioButton radio = new RadioButton();
            radio.AutoSize = true;
            // The left margin of 16 indents the choices under the instruction label.
            radio.Margin = new Padding(16, 6, 3, 3);
            radio.Name = name;
            radio.Text = text;
            radio.UseVisualStyleBackColor = true;
            return radio;
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new FlowLayoutPanel();
            this.labelInstruction = new Label();
            this.radioActivate = CreateRadio("radioActivate", Properties.Resources.TaskActivate);
            this.radioReturn = CreateRadio("radioReturn", Properties.Resources.TaskReturn);
            this.radioRepair = CreateRadio("radioRepair", Properties.Resources.TaskRepair);
            this.radioUpdate = CreateRadio("radioUpdate", Properties.Resources.TaskUpdate);
            this.radioComplete = CreateRadio("radioComplete", Properties.Resources.TaskComplete);
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Margin = new Padding(3, 3, 3, 9);
            this.labelInstruction.Name = "labelInstruction";
            this.labelInstruction.Text = Properties.Resources.LabelWhatToDo;
            // 
            // layoutPanel
            // 
            this.layoutPanel.Controls.Add(this.labelInstruction);
            this.layoutPanel.Controls.Add(this.radioActivate);
            this.layoutPanel.Controls.Add(this.radioReturn);
            this.layoutPanel.Controls.Add(this.radioRepair);
            this.layoutPanel.Controls.Add(this.radioUpdate);
            this.layoutPanel.Controls.Add(this.radioComplete);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.FlowDirection = FlowDirection.TopDown;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.WrapContents = false;
            // 
            // PanelTask
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelTask";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
