/*
 * Covers the static helpers: command-line language parsing, the phone-activation memory that
 * replaces an activation id when licences load, and the registration reminder.
 * PhoneActivationMemory is saved across sessions, so the phone test removes its entry in a finally
 * block to keep it from reaching other tests.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The program's static helpers as the command line and the session use them.
    /// </summary>
    public class UtilityTests
    {
        /// <summary>
        /// Version "3.0", permanent, enabled, trust 7 and no server chain; only ids and type vary.
        /// </summary>
        private static string Licence(string fid, string aid, string type)
        {
            return string.Join("\t", "L", fid, aid, "Product " + fid, "3.0", type, "permanent", "0", "7", "", "", "PN-" + fid, "");
        }

        [Fact]
        public void CommandLineLanguageIsReadByNameInAnyCaseAndAnUnknownNameThrows()
        {
            // The key and the value are both matched in any case: "LANGUAGE=japanese" gives
            // Japanese.
            Assert.Equal(ToolLanguage.German, new CommandLineClass(new[] { "language=German" }).Language);
            Assert.Equal(ToolLanguage.Japanese, new CommandLineClass(new[] { "LANGUAGE=japanese" }).Language);
            Assert.Throws<FormatException>(() => new CommandLineClass(new[] { "language=Klingon" }));
            // A number is refused just like an unknown name, so only language names are accepted.
            Assert.Throws<FormatException>(() => new CommandLineClass(new[] { "language=1031" }));
        }

        [Fact]
        public void RememberedPhoneActivationReplacesAnInvalidShortCodeId()
        {
            // The entry is saved to the persistent list before the session that reads it is
            // created.
            PhoneActivationMemory.Add(new PhoneActivationInfo { FulfillmentId = "PH-9", ActivationId = "PHONE-ACT-9", ActivationDate = DateTime.Now });
            PhoneActivationMemory.SaveList();
            // The storage holds the short-code licence with activation id "pending".
            MainScreenTests.Seed(Licence("PH-9", "pending", "Short Code"));
            try
            {
                using (var session = new SessionData(new CommandLineClass(new string[0])))
                {
                    // On loading, the session substitutes the remembered activation id for the
                    // stored one.
                    Assert.Equal("PHONE-ACT-9", session.LocalLicenses.Single().ActivationId);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the entry never outlives this test.
                PhoneActivationMemory.DeleteInfo("PH-9");
                PhoneActivationMemory.SaveList();
            }

            Assert.Null(PhoneActivationMemory.GetInfo("PH-9"));
        }

        [Fact]
        public void RegistrationReminderNamesTheNewActivationIds()
        {
            // Storage starts empty so the new licence shows up only after the reload.
            MainScreenTests.Seed();
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                // Storage is rewritten while the session is open, and LoadLicenses reads it again.
                MainScreenTests.Seed(Licence("NEW-1", "ACT-NEW-1", "Any"));
                session.BrickInterface.LoadLicenses();
                // The reloaded licence counts as unregistered.
                Assert.Single(session.UnregisteredLicenses);
                // The reminder is answered No, and its text is captured.
                using (var w = new DialogWatcher(DialogResult.No))
                {
                    UtilityFunctions.ShowReminder(session, null);
                    Assert.Contains("ACT-NEW-1", w.AllText);
                }
            }
        }
    }
}
