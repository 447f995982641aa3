/*
 * Replays Main's command-line start: CommandLineClass parses the arguments, SessionData is built
 * from the parser, and ChooseMethod runs the connecting loader, the offline reminder and the
 * method choice. FirstPageText then opens the wizard just long enough to capture its text. Modal
 * dialogs are answered through DialogWatcher handlers that click a button or return a
 * DialogResult. The back-office address is written to the current user's registry before each
 * connection, and Dispose removes it after every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// Command-line runs, from the parser through the session to the wizard's first page, the way
    /// Main joins them behind the integrity check.
    /// </summary>
    public class CommandLineTests : IDisposable
    {
        /// <summary>
        /// Used both as the activation id on the command line and as the text looked for on the
        /// wizard's first page.
        /// </summary>
        private const string Id = "A1B2-C3D4-E5F6-0718";

        public void Dispose()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(UtilityLiterals.KeyGeneralSettings))
            {
                // Passing false means an absent value raises no error, so Dispose is harmless for
                // tests that never set one.
                key.DeleteValue(UtilityLiterals.EntryServerUri, false);
            }
        }

        private static void BackOffice(int port)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(UtilityLiterals.KeyGeneralSettings))
            {
                key.SetValue(UtilityLiterals.EntryServerUri, "https://localhost:" + port + "/");
            }
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port. It is closed again at once, so the
        /// address normally refuses connections and stands in for an unreachable back office.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Main's connection loop: check, remind when offline, pick the method.</summary>
        private static DialogResult ChooseMethod(SessionData session, DialogResult reminderButton)
        {
            // Stays None when the session connects, because the reminder is never shown.
            var reminderResult = DialogResult.None;
            using (var watcher = new DialogWatcher(DialogResult.None))
            {
                watcher.Handler = f =>
                {
                    if (f is ConnectionReminder)
                    {
                        // First() throws if the reminder has no button with the requested
                        // DialogResult.
                        DialogWatcher.Descendants(f).OfType<Button>().First(b => b.DialogResult == reminderButton).PerformClick();
                    }

                    return DialogResult.None;
                };
                // Both are reset on every call, because the first test calls this twice on one
                // session and the second call must not reuse the first one's outcome.
                Settings.User.ForceOfflineMethods = false;
                session.AlreadyRead = false;
                using (var loader = new LoadingEntertainer(session, ProgressType.ConnectingOnLoad))
                {
                    loader.ShowSimple();
                }

                if (!session.IsConnected)
                {
                    using (var reminder = new ConnectionReminder(session.Task))
                    {
                        reminderResult = reminder.ShowDialog(null);
                    }
                }
            }

            // ByWeb only when connected and offline methods were not forced; otherwise ByPortal.
            session.Method = session.IsConnected && !Settings.User.ForceOfflineMethods ? ActivationMethod.ByWeb : ActivationMethod.ByPortal;
            // The session's Sequence depends on the chosen Method: the first test sees XmlLocation
            // for ByPortal and Process for ByWeb.
            session.CurrentDialogId = session.Sequence[0];
            return reminderResult;
        }

        private static string FirstPageText(SessionData session)
        {
            string text = null;
            using (var watcher = new DialogWatcher(DialogResult.None))
            using (var wizard = new WizardDialog(session))
            {
                watcher.Handler = f =>
                {
                    // Once the wizard itself is shown, its descendant texts are joined and the
                    // wizard is cancelled; any other dialog gets OK.
                    if (f == wizard)
                    {
                        text = string.Join(" ", DialogWatcher.Descendants(f).Select(c => c.Text));
                        return DialogResult.Cancel;
                    }

                    return DialogResult.OK;
                };
                wizard.ShowDialog(session);
            }

            return text;
        }

        [Fact]
        public void ActivateOpensTheWizardForTheIdByPortalWhenOfflineAndByWebWhenTheBackOfficeAnswers()
        {
            MainScreenTests.Seed();
            var cmd = new CommandLineClass(new[] { "ACTIVATE", "Id=" + Id, "email=user@example.com" });
            Assert.Equal(CommandLineError.None, cmd.Error);
            using (var session = new SessionData(cmd))
            {
                Assert.Equal(ErrorState.None, session.SessionStatus);
                Assert.Equal("user@example.com", session.MailAddressUser);

                // A closed port leaves the session offline, so the reminder appears and its Ignore
                // button is clicked. That gives Ignore and ByPortal.
                BackOffice(FreePort());
                Assert.Equal(DialogResult.Ignore, ChooseMethod(session, DialogResult.Ignore));
                Assert.Equal(ActivationMethod.ByPortal, session.Method);
                Assert.Contains(DialogId.XmlLocation, session.Sequence);
                Assert.Contains(Id, FirstPageText(session));

                // This listener stays open through the second ChooseMethod, so the back office is
                // reachable, no reminder appears and the result is None.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                try
                {
                    BackOffice(((IPEndPoint)listener.LocalEndpoint).Port);
                    Assert.Equal(DialogResult.None, ChooseMethod(session, DialogResult.Ignore));
                    Assert.True(session.IsConnected && session.IsSecureConnection);
                    Assert.Equal(ActivationMethod.ByWeb, session.Method);
                    Assert.Contains(DialogId.Process, session.Sequence);
                }
                finally
                {
                    listener.Stop();
                }
            }
        }

        [Fact]
        public void BadCommandLinesAreRefusedWithTheirMessages()
        {
            MainScreenTests.Seed();
            // The second case joins eleven ids, A1B2-C3D4-E5F6-0710 through -0720, with "|". The
            // unknown option expects no message at all.
            var cases = new[]
            {
                Tuple.Create(new[] { "ACTIVATE", "email=not-an-address" }, CommandLineError.InvalidEmail, Properties.ErrorMessage.CommandInvalidEmail),
                Tuple.Create(new[] { "ACTIVATE", "Id=" + string.Join("|", Enumerable.Range(10, 11).Select(i => "A1B2-C3D4-E5F6-07" + i)) }, CommandLineError.TooManyLicensesToActivate, Properties.ErrorMessage.CommandTooManyLicense),
                Tuple.Create(new[] { "FOO" }, CommandLineError.UnknownOption, (string)null),
                Tuple.Create(new[] { "Id=" + Id, "product=Tool" }, CommandLineError.VersionMissing, Properties.ErrorMessage.CommandlineMissingVersion),
                Tuple.Create(new[] { "ACTIVATE", "Id=FREE-0001-0002-0003|" + Id }, CommandLineError.ImpossibleActivation, Properties.ErrorMessage.CommandFreeandCommercial),
            };
            foreach (var c in cases)
            {
                var cmd = new CommandLineClass(c.Item1);
                Assert.Equal(c.Item2, cmd.Error);
                // Mapping null to empty lets an expected null match a parser that sets no message.
                Assert.Equal(c.Item3 ?? string.Empty, cmd.ErrorMessage ?? string.Empty);
                using (var session = new SessionData(cmd))
                {
                    // Whichever error the parser reports, the session built from it ends up
                    // InvalidCommandLine.
                    Assert.Equal(ErrorState.InvalidCommandLine, session.SessionStatus);
                }
            }

            // A valid address alone parses and is kept as Email.
            Assert.Equal("user@example.com", new CommandLineClass(new[] { "ACTIVATE", "email=user@example.com" }).Email);
        }

        [Fact]
        public void ExpertAddsTheFulfillmentIdColumn()
        {
            // One tab-separated licence row carrying Id, so the grid has a row to show.
            MainScreenTests.Seed("L\tF-1\t" + Id + "\tTool\t1.0\tAny\tpermanent\t0\t7\t\t\t\t");
            // Builds a session and a local panel for the given arguments, refreshes the grid, and
            // looks for the fulfillment id column by its header text.
            Func<string[], bool> hasColumn = args =>
            {
                using (var session = new SessionData(new CommandLineClass(args)))
                using (var panel = new MainPanelLocal(session))
                {
                    panel.RefreshGrid();
                    var grid = DialogWatcher.Descendants(panel).OfType<DataGridView>().First();
                    return grid.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == Properties.Resources.ColumnHeaderFulFillmentId);
                }
            };
            Assert.True(hasColumn(new[] { "EXPERT" }));
            Assert.False(hasColumn(new string[0]));
        }
    }
}
