/*
 * Builds a bottom-docked wizard button bar. InitializeComponent creates every navigation button
 * once and files it in a dictionary by ButtonTag. After that, the Order setter only toggles which
 * of those buttons are visible. Every navigation click runs through one handler, which raises
 * ButtonPressed with the Button itself as sender, so subscribers tell buttons apart by their Tag.
 * ClickButton drives that same path from code. Help is a separate, undocked button that raises
 * HelpRequest instead. ShowButton, EnableButton and ClickButton index the dictionary directly, so
 * a tag that was never added (Help included) throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Button bar at the bottom of the wizard. Each button carries its ButtonTag in Tag; Order
    /// picks the buttons shown for the page's place in the sequence.
    /// </summary>
    internal class WizardFooter : UserControl
    {
        /// <summary>
        /// Filled only by AddButton during InitializeComponent. Dictionary.Add throws on a repeated
        /// tag, so each ButtonTag maps to exactly one Button.
        /// </summary>
        private readonly Dictionary<ButtonTag, Button> buttons = new Dictionary<ButtonTag, Button>();
        private FlowLayoutPanel flowButtons;
        private Button buttonHelp;
        private Label separator;
        /// <summary>
        /// Written only by the Order setter. Reading Order returns the last value set, not the
        /// current visibility of the buttons.
        /// </summary>
        private DialogPosition order;

        /// <summary>
        /// Raised when a navigation button is pressed; the sender is that Button.
        /// </summary>
        public event EventHandler<EventArgs> ButtonPressed;

        /// <summary>
        /// Raised when Help is pressed.
        /// </summary>
        public event EventHandler<EventArgs> HelpRequest;

        /// <summary>
        /// Creates the footer.
        /// </summary>
        public WizardFooter()
        {
            InitializeComponent();
            // Must run after InitializeComponent: the setter walks the dictionary, and before that
            // call it is empty, so the setter would change nothing.
            this.Order = DialogPosition.First;
        }

        /// <summary>
        /// Gets or sets the page position; setting it shows and enables that position's buttons
        /// and hides the others.
        /// </summary>
        public DialogPosition Order
        {
            get
            {
                return this.order;
            }
            set
            {
                this.order = value;
                ButtonTag[] shown;
                // Example: LastPhone shows Back, Continue, FinishPhone and Cancel. Any value not
                // listed here, such as a middle page, falls to Back, Next, Cancel. Print appears
                // in none of the lists, so each assignment to Order hides it; ShowButton(Print,
                // true) must come after setting Order.
                switch (value)
                {
                    case DialogPosition.First:
                        shown = new ButtonTag[] { ButtonTag.Next, ButtonTag.Cancel };
                        break;
                    case DialogPosition.LastWeb:
                        shown = new ButtonTag[] { ButtonTag.Back, ButtonTag.Finish, ButtonTag.Cancel };
                        break;
                    case DialogPosition.Last:
                        shown = new ButtonTag[] { ButtonTag.Back, ButtonTag.Finish };
                        break;
                    case DialogPosition.LastPhone:
                        shown = new ButtonTag[] { ButtonTag.Back, ButtonTag.Continue, ButtonTag.FinishPhone, ButtonTag.Cancel };
                        break;
                    case DialogPosition.LastReturnPhone:
                        shown = new ButtonTag[] { ButtonTag.Back, ButtonTag.ContinueMaintenance, ButtonTag.FinishPhone, ButtonTag.Cancel };
                        break;
                    default:
                        shown = new ButtonTag[] { ButtonTag.Back, ButtonTag.Next, ButtonTag.Cancel };
                        break;
                }

                foreach (KeyValuePair<ButtonTag, Button> pair in this.buttons)
                {
                    // Also re-enables every button, so a button disabled with EnableButton on an
                    // earlier page comes back enabled whenever Order is set, even to the same
                    // value.
                    pair.Value.Visible = Array.IndexOf(shown, pair.Key) >= 0;
                    pair.Value.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows or hides the button with the given tag.
        /// </summary>
        public void ShowButton(ButtonTag tag, bool visible)
        {
            this.buttons[tag].Visible = visible;
        }

        /// <summary>
        /// Enables or disables the button with the given tag.
        /// </summary>
        public void EnableButton(ButtonTag tag, bool enable)
        {
            this.buttons[tag].Enabled = enable;
        }

        /// <summary>
        /// Presses the button with the given tag in code, if it is enabled.
        /// </summary>
        public void ClickButton(ButtonTag tag)
        {
            Button button = this.buttons[tag];
            if (button.Enabled)
            {
                // Calls the handler directly rather than Button.PerformClick, and checks only
                // Enabled. A hidden but enabled button therefore still raises ButtonPressed.
                this.Button_Click(button, EventArgs.Empty);
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // With no subscribers the press is dropped silently.
            if (this.ButtonPressed != null)
            {
                this.ButtonPressed(sender, e);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            if (this.HelpRequest != null)
            {
                // The sender here is the footer, unlike ButtonPressed, whose sender is the pressed
                // Button.
                this.HelpRequest(this, e);
            }
        }

        private Button AddButton(ButtonTag tag, string text)
        {
            Button button = new Button();
            // Gives names such as "buttonNext". The Tag set next is the value subscribers read
            // back from the sender.
            button.Name = "button" + tag.ToString();
            button.Text = text;
            button.Tag = tag;
            button.Size = new Size(88, 25);
            button.UseVisualStyleBackColor = true;
            button.Click += new EventHandler(this.Button_Click);
            this.buttons.Add(tag, button);
            return button;
        }

        /// <summary>
        /// The flow panel lays out right to left, so the visual order from the left is Print, Back,
        /// Next, Continue, ContinueMaintenance, FinishPhone, Finish, Cancel; hidden buttons take no
        /// space. The separator is added last, so it docks first across the top and the flow panel
        /// fills the rest. Help is added first, putting it in front of the panel at its fixed
        /// position.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowButtons = new FlowLayoutPanel();
            this.buttonHelp = new Button();
            this.separator = new Label();
            this.SuspendLayout();
            // 
            // flowButtons: right to left, so the first button added sits at the right edge
            // 
            this.flowButtons.Dock = DockStyle.Fill;
            this.flowButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowButtons.Name = "flowButtons";
            this.flowButtons.Padding = new Padding(0, 8, 8, 0);
            this.flowButtons.WrapContents = false;
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.Cancel, Properties.Resources.ButtonCancel));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.Finish, Properties.Resources.ButtonFinish));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.FinishPhone, Properties.Resources.ButtonFinish));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.ContinueMaintenance, Properties.Resources.ButtonContinue));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.Continue, Properties.Resources.ButtonContinue));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.Next, Properties.Resources.ButtonNext));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.Back, Properties.Resources.ButtonBack));
            this.flowButtons.Controls.Add(this.AddButton(ButtonTag.Print, Properties.Resources.ButtonPrint));
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new Point(12, 11);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(88, 25);
            this.buttonHelp.Text = Properties.Resources.ButtonHelp;
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.ButtonHelp_Click);
            // 
            // separator
            // 
            this.separator.BorderStyle = BorderStyle.Fixed3D;
            this.separator.Dock = DockStyle.Top;
            this.separator.Name = "separator";
            this.separator.Size = new Size(612, 2);
            // 
            // WizardFooter
            // 
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.flowButtons);
            this.Controls.Add(this.separator);
            this.Dock = DockStyle.Bottom;
            this.Name = "WizardFooter";
            this.Size = new Size(612, 46);
            this.ResumeLayout(false);
        }
    }
}
