using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The screens of the first commit that lay themselves out from their .resx files.
    /// </summary>
    public class ResourceTests
    {
        /// <summary>
        /// Each screen builds from its embedded resources (a missing or unreadable resource set throws
        /// in InitializeComponent) and carries the table rows its Show method indexes.
        /// </summary>
        [Theory]
        [InlineData("WizardDialog", null, 0)]
        [InlineData("OptionSettings", null, 0)]
        [InlineData("MainPanelDongle", null, 0)]
        [InlineData("PanelInstructClient", null, 0)]
        [InlineData("PanelInstructManual", null, 0)]
        [InlineData("PanelMailAddressWeb", "tableLayoutPanel1", 11)]
        [InlineData("PanelServer", "layoutServer", 6)]
        [InlineData("PanelServiceCenterMail", null, 0)]
        [InlineData("PanelXMLLocation", "tableLayoutPanel1", 2)]
        public void ScreenBuildsFromItsResources(string screen, string table, int rows)
        {
            Type type = typeof(SessionData).Assembly.GetType("JaldeMex.LicenseManager.Utility." + screen, true);
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            using (var control = (Control)(type == typeof(WizardDialog) ? new WizardDialog(session) : Activator.CreateInstance(type, true)))
            {
                Assert.True(control.Controls.Count > 0);
                if (table != null)
                {
                    var layout = (TableLayoutPanel)type.GetField(table, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                    Assert.True(layout.RowStyles.Count >= rows);
                }
            }
        }
    }
}
