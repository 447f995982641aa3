/*
 * Filters a key press so that only digits and control characters, backspace included, reach the
 * control.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System.Windows.Forms;

    /// <summary>
    /// This is a static class and is used for Key Press Helper  methods
    /// </summary>
    public static class KeyPressHelperClass
    {
        /// <summary>
        /// This method is used to check if keypress is key or not.
        /// </summary>
        /// <param name="e"> KeyEvent Arguments</param>
        /// <returns> returns true if characher pressed is not a digit </returns>
        public static bool ActionKeyPress(KeyPressEventArgs e)
        {
            // For a digit, e.Handled is not touched, so the return value is whatever it arrived
            // with. For a control character it is set to false, and for anything else to true,
            // which suppresses the character.
            if (!char.IsDigit(e.KeyChar))
            {
                if (e.KeyChar == (char)8 || char.IsControl(e.KeyChar))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }

            return e.Handled;
        }
    }
}
