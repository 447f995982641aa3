namespace JaldeMex.LicenseManager.Utility
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// Button cell of the dongle grid: paints an add or remove button, pressed or normal, and
    /// greyed when disabled. Clicks still arrive when disabled; the panel filters them.
    /// </summary>
    public class GridButton : DataGridViewButtonCell
    {
        /// <summary>
        /// Gets or sets a value indicating whether the button is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets or sets which button (add or remove) is painted.
        /// </summary>
        public ImageButtonType ButtonType { get; set; } = ImageButtonType.Add;

        /// <summary>
        /// Gets or sets the state the button is painted in.
        /// </summary>
        public PushButtonState ButtonState { get; set; } = PushButtonState.Normal;

        /// <summary>
        /// Copies the button fields along with the cell.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            GridButton cell = (GridButton)base.Clone();
            cell.Enabled = this.Enabled;
            cell.ButtonType = this.ButtonType;
            cell.ButtonState = this.ButtonState;
            return cell;
        }

        /// <summary>
        /// Paints the background and border, then the button with a plus or minus sign.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);

            Rectangle button = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
            PushButtonState state = this.Enabled ? this.ButtonState : PushButtonState.Disabled;
            ButtonRenderer.DrawButton(graphics, button, state);

            int size = System.Math.Min(button.Width, button.Height) / 2;
            Point centre = new Point(button.X + (button.Width / 2), button.Y + (button.Height / 2));
            Color colour = this.Enabled ? (this.ButtonType == ImageButtonType.Add ? Color.Green : Color.Red) : SystemColors.GrayText;
            using (Pen pen = new Pen(colour, 3))
            {
                graphics.DrawLine(pen, centre.X - (size / 2), centre.Y, centre.X + (size / 2), centre.Y);
                if (this.ButtonType == ImageButtonType.Add)
                {
                    graphics.DrawLine(pen, centre.X, centre.Y - (size / 2), centre.X, centre.Y + (size / 2));
                }
            }
        }
    }
}
