/*
 * Drives the main window and its dialogs as a user would, over a storage file, registry settings
 * and dongle files seeded before each test. Seed writes the file named by the LM_TRUSTED_STORAGE
 * environment variable, which every SessionData reads when it is constructed, so seeding must come
 * before the session. WithMainScreen repeats the startup order (session, loading step, panels,
 * main window) and hands the test the grids found under the window. Modal dialogs are answered
 * through DialogWatcher handlers, and settings a test changes are reset at its end so later tests
 * see the defaults.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The main window as Main builds it after the integrity check, over a seeded engine storage,
    /// registry and dongle files.
    /// </summary>
    public class MainScreenTests
    {
        /// <summary>
        /// Same thirteen-field layout as the other suites' helpers, but both ids come from one id:
        /// "FID-" plus id and "ACT-" plus id. The trust value is formatted with the invariant
        /// culture so the field reads the same under any current culture.
        /// </summary>
        internal static string Licence(string id, string type, string expiry, bool disabled = false, int trust = 7, string chain = "")
        {
            return string.Join("\t", "L", "FID-" + id, "ACT-" + id, "Product " + id, "1.0", type, expiry, disabled ? "1" : "0",
                trust.ToString(CultureInfo.InvariantCulture), chain, "", "PN-" + id, "");
        }

        /// <summary>
        /// File.WriteAllLines replaces the whole file, so each call defines the complete storage,
        /// and a call without lines leaves it empty. The environment variable must be set, because
        /// Path.GetFullPath throws on null. The directory is created so the first seed also works
        /// on a clean machine.
        /// </summary>
        internal static void Seed(params string[] lines)
        {
            string path = Environment.GetEnvironmentVariable("LM_TRUSTED_STORAGE");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Returns the date offset days from today in the yyyy-MM-dd form used by the expiry field;
        /// Day(-3) is three days ago.
        /// </summary>
        internal static string Day(int offset)
        {
            return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seeds one licence for each local state (enabled, expired, disabled, untrusted with trust
        /// 3) and a floating licence DET on localhost:27010. It also registers that server and two
        /// dongle entries: one existing file with serial D-4711 and one path that is never created.
        /// </summary>
        private static void SeedAll()
        {
            Seed(
                Licence("ON", "Any", "permanent"),
                Licence("OLD", "Any", Day(-3)),
                Licence("OFF", "Any", "permanent", disabled: true),
                Licence("BAD", "Any", "permanent", trust: 3),
                Licence("DET", "Floating", Day(20), chain: "localhost:27010"));
            // Registering the server is what puts localhost into the floating panel's server combo
            // box.
            Settings.General.AddServer("localhost:27010");
            string dongle = Path.Combine(Path.GetTempPath(), "dongle-h.lic");
            File.WriteAllText(dongle, "FEATURE x galvaza 1.0 permanent uncounted SN=D-4711\n");
            Settings.General.AddDongleLicense(dongle);
            // This file is never written, so the dongle grid shows a configured-but-not-found row
            // for it.
            Settings.General.AddDongleLicense(Path.Combine(Path.GetTempPath(), "missing-h.lic"));
        }

        /// <summary>Builds what Main builds for an interactive start and shows the main window.</summary>
        private static void WithMainScreen(Action<SessionData, MainScreen, DataGridView[]> test)
        {
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                // The loading step runs and is disposed before the panels are built, the same
                // order as at startup.
                using (var loader = new LoadingEntertainer(session, ProgressType.Loading))
                {
                    loader.ShowSimple();
                }

                using (var local = new MainPanelLocal(session))
                using (var floating = new MainPanelFloating(session))
                using (var main = new MainScreen(session, local, floating))
                {
                    // The window is constructed hidden. Show followed by DoEvents processes the
                    // pending load and layout messages so the grids are filled before the test
                    // looks.
                    Assert.False(main.Visible);
                    main.Show();
                    Application.DoEvents();
                    // The tests rely on the traversal order placing the local, floating and dongle
                    // grids at indexes 0, 1 and 2.
                    var grids = DialogWatcher.Descendants(main).OfType<DataGridView>().ToArray();
                    test(session, main, grids);
                }
            }
        }

        private static DataGridViewRow Row(DataGridView grid, string product)
        {
            // Column 3 holds the product name. Single throws if the product is missing or appears
            // twice.
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[3].Value == product);
        }

        [Fact]
        public void MainWindowShowsLocalFloatingAndDongleLicences()
        {
            SeedAll();
            WithMainScreen((session, main, grids) =>
            {
                Assert.Equal(3, grids.Length);
                DataGridView local = grids[0], floating = grids[1], dongle = grids[2];
                // Four local rows (ON, OLD, OFF, BAD); DET is floating and is not shown here.
                Assert.Equal(4, local.Rows.Count);
                Assert.IsType<Icon>(Row(local, "Product ON").Cells[1].Value);
                // The expired tooltip formats the expiry date as a short date in the current
                // culture.
                Assert.Equal(string.Format(CultureInfo.CurrentCulture, Properties.Resources.TooltipExpiredOn, DateTime.Today.AddDays(-3).ToString("d", CultureInfo.CurrentCulture)), Row(local, "Product OLD").Cells[1].ToolTipText);
                Assert.Equal(Properties.Resources.TooltipDisabled, Row(local, "Product OFF").Cells[1].ToolTipText);
                // The untrusted tooltip is built from the trust value 3 that was seeded for BAD.
                Assert.Equal(UtilityMessage.UntrustedTooltip(3), Row(local, "Product BAD").Cells[1].ToolTipText);

                Assert.Equal("Product DET", Assert.Single(floating.Rows.Cast<DataGridViewRow>()).Cells[2].Value);
                // Column 4 of the floating grid holds the server text.
                Assert.Contains("localhost", (string)floating.Rows[0].Cells[4].Value);
                Assert.Contains("localhost", DialogWatcher.Descendants(main).OfType<ComboBox>().First().Items.Cast<string>());

                // Both dongle entries are listed, including the missing file, which is row 1.
                Assert.Equal(2, dongle.Rows.Count);
                Assert.Equal("D-4711", dongle.Rows[0].Cells[2].Value);
                Assert.Equal(Properties.Resources.TooltipConfiguredNotFound, dongle.Rows[1].Cells[0].ToolTipText);
                // The size check makes sure layout actually ran, not only that rows exist.
                Assert.True(dongle.Width > 300 && local.Height > 100);
            });
        }

        [Fact]
        public void DeleteFromContextMenuRemovesLicenceFromStorageAndGrid()
        {
            SeedAll();
            WithMainScreen((session, main, grids) =>
            {
                DataGridView local = grids[0];
                DataGridViewRow row = Row(local, "Product OLD");
                // Only the expired row has a context menu; the enabled ON row has none.
                Assert.NotNull(row.ContextMenuStrip);
                Assert.Null(Row(local, "Product ON").ContextMenuStrip);
                // The current cell is moved to the expired row so the menu acts on that licence.
                local.CurrentCell = row.Cells[3];
                row.ContextMenuStrip.Items[0].PerformClick();

                Assert.Equal(3, local.Rows.Count);
                // The storage file is rewritten without the deleted fulfillment id, not just
                // hidden in the grid.
                Assert.DoesNotContain("FID-OLD", File.ReadAllText(Environment.GetEnvironmentVariable("LM_TRUSTED_STORAGE")));
            });
        }

        [Fact]
        public void OptionsSaveLanguageAndForceOfflineForTheNextSession()
        {
            SeedAll();
            WithMainScreen((session, main, grids) =>
            {
                // The default of None leaves every answer to the handler.
                using (var w = new DialogWatcher(DialogResult.None))
                {
                    w.Handler = f =>
                    {
                        // Index 2 is the entry that the next session reads back as German.
                        DialogWatcher.Descendants(f).OfType<ComboBox>().Single().SelectedIndex = 2;
                        DialogWatcher.Descendants(f).OfType<CheckBox>().Single().Checked = true;
                        // The user switches to another window and back before OK (no window
                        // manager activates windows under Xvfb, so the activation is raised here).
                        typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { EventArgs.Empty });
                        DialogWatcher.Descendants(f).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                        return DialogResult.OK;
                    };
                    // Menu item 1 opens the options dialog that the handler answers.
                    main.MainMenuStrip.Items[1].PerformClick();
                }
            });

            // A new session has to read the saved settings back, which proves they were persisted.
            using (var next = new SessionData(new CommandLineClass(new string[0])))
            {
                Assert.Equal(ToolLanguage.German, next.Language);
                Assert.True(Settings.User.ForceOfflineMethods);
            }

            // User settings persist across tests, so language and offline mode are put back for
            // the suites that follow.
            Settings.User.Language = ToolLanguage.English;
            Settings.User.ForceOfflineMethods = false;
        }

        [Fact]
        public void DetachAndReturnOnTheFloatingTabShowTheServersRefusal()
        {
            SeedAll();
            WithMainScreen((session, main, grids) =>
            {
                DataGridView floating = grids[1];
                // Tab index 1 is the floating tab. DoEvents lets its buttons be laid out before
                // they are collected.
                main.Controls.OfType<TabControl>().Single().SelectedIndex = 1;
                Application.DoEvents();
                // The buttons are collected once and reused, so their Enabled state can be watched
                // after the grid changes.
                var buttons = DialogWatcher.Descendants(floating.Parent).OfType<Button>().ToList();
                using (var w = new DialogWatcher(DialogResult.OK))
                {
                    // Nothing listens on localhost:27010, so Detach reports ServerNotAvailable
                    // with the server formatted into the text.
                    buttons.Single(b => b.Text == Properties.Resources.ButtonDetach).PerformClick();
                    Assert.Contains(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ServerNotAvailable, "localhost:27010"), w.AllText);
                }

                // Ticking the checkbox in column 0 is what enables Return.
                floating.Rows[0].Cells[0].Value = true;
                Assert.True(buttons.Single(b => b.Text == Properties.Resources.ButtonReturn).Enabled);
                using (var w = new DialogWatcher(DialogResult.OK))
                {
                    buttons.Single(b => b.Text == Properties.Resources.ButtonReturn).PerformClick();
                    // The message carries the engine's error text for the code that the refused
                    // return fails with.
                    Assert.Contains(session.BrickInterface.GetErrorText(unchecked((int)0x80000A11), true), w.AllText);
                }

                // The refused return leaves the floating licence in the grid.
                Assert.Single(floating.Rows.Cast<DataGridViewRow>());
            });
        }

        [Fact]
        public void ConnectingOnLoadChecksTheBackOfficeOncePerRead()
        {
            // Storage is emptied; only the connection check matters here.
            Seed();
            // Port 0 lets the system pick a free port. The listener never accepts, but while
            // started the port is open.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(UtilityLiterals.KeyGeneralSettings))
            {
                // The server URI in the registry points at the listener with the https scheme,
                // which the check reports as a secure connection.
                key.SetValue(UtilityLiterals.EntryServerUri, "https://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            }

            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                Action check = () =>
                {
                    using (var loader = new LoadingEntertainer(session, ProgressType.ConnectingOnLoad))
                    {
                        loader.ShowSimple();
                    }
                };
                // The first check connects and sets AlreadyRead.
                check();
                Assert.True(session.IsConnected && session.IsSecureConnection && session.AlreadyRead);
                listener.Stop();
                // The listener is stopped, but AlreadyRead keeps the earlier result, so this check
                // does not connect again.
                check();
                Assert.True(session.IsConnected);
                // Clearing AlreadyRead forces a real check, which now fails because nothing
                // listens.
                session.AlreadyRead = false;
                check();
                Assert.False(session.IsConnected);
            }
        }

        [Fact]
        public void TasksOpensTheWizardAtTheTaskPageWithTheTickedLicences()
        {
            SeedAll();
            WithMainScreen((session, main, grids) =>
            {
                // Column 0 is the tick box; only ON is ticked.
                Row(grids[0], "Product ON").Cells[0].Value = true;
                string seen = null;
                bool methodOffersNext = false;
                using (var w = new DialogWatcher(DialogResult.Cancel))
                {
                    w.Handler = f =>
                    {
                        if (f is WizardDialog)
                        {
                            // Records the page the wizard opened at, followed by the activation
                            // ids of the products handed to it.
                            seen = session.CurrentDialogId + " " + string.Join(",", session.Products.Select(p => p.ActivationId));
                            var footer = DialogWatcher.Descendants(f).OfType<WizardFooter>().Single();
                            // Next from the Task page must land on Method and offer Next there as
                            // well.
                            footer.ClickButton(ButtonTag.Next);
                            methodOffersNext = session.CurrentDialogId == DialogId.Method && DialogWatcher.Descendants(footer).Single(b => Equals(b.Tag, ButtonTag.Next)).Visible;
                        }

                        return DialogResult.Cancel;
                    };
                    // Menu item 0 opens the wizard; the handler's Cancel closes it.
                    main.MainMenuStrip.Items[0].PerformClick();
                }

                // "Task ACT-ON" shows the wizard opened on the Task page with only the ticked
                // licence.
                Assert.Equal("Task ACT-ON", seen);
                Assert.True(methodOffersNext);
                // Cancelling the wizard leaves all four local rows in place.
                Assert.Equal(4, grids[0].Rows.Count);
            });
        }

        [Fact]
        public void ManageOptFileOkSavesEditedRowsAndReopeningShowsThem()
        {
            // Four licences: A and C of type Any, B short code, and T trial.
            Seed(Licence("A", "Any", "permanent"), Licence("B", "Short Code", "permanent"), Licence("C", "Any", "permanent"), Licence("T", "Trial", "permanent"));
            // Lines the grid does not manage. They must survive a save as the first three lines,
            // in order.
            string[] kept = { "# comment", "INCLUDE f USER u", "ACTIVATION_EXPIRY_DAYS ACT-CD 9" };
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                // The probe dialog is only used to learn PathToOptFile. The file is written before
                // the real dialog is built, so that dialog loads it.
                using (var probe = new ManageOptFile(session))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(probe.PathToOptFile));
                    File.WriteAllLines(probe.PathToOptFile, kept);
                }

                using (var dialog = new ManageOptFile(session))
                {
                    var grid = DialogWatcher.Descendants(dialog).OfType<DataGridView>().Single();
                    // Row 3 is the trial licence T, whose column 1 holds an empty string rather
                    // than null.
                    Assert.Equal(string.Empty, grid.Rows[3].Cells[1].Value);
                    using (var w = new DialogWatcher(DialogResult.None))
                    {
                        w.Handler = f =>
                        {
                            // Row 0 (A) gets 30 days with automatic renewal ticked; row 1 (B) gets
                            // 14 days without renewal.
                            grid.Rows[0].Cells[2].Value = "30";
                            grid.Rows[0].Cells[3].Value = true;
                            grid.Rows[1].Cells[2].Value = "14";
                            DialogWatcher.Descendants(f).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                            return DialogResult.None;
                        };
                        // The handler clicks OK, so ShowDialog must return OK.
                        Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    }
                }

                // A reopened dialog reads the values back from the saved file.
                using (var reopened = new ManageOptFile(session))
                {
                    var rows = DialogWatcher.Descendants(reopened).OfType<DataGridView>().Single().Rows;
                    Assert.Equal(new object[] { "30", true, "14", false }, new[] { rows[0].Cells[2].Value, rows[0].Cells[3].Value, rows[1].Cells[2].Value, rows[1].Cells[3].Value });
                    // A saved line is the activation id, the day count and, when renewal is
                    // ticked, the "#AllowAutomaticRenewal" marker.
                    Assert.Contains("ACT-A 30 #AllowAutomaticRenewal", File.ReadAllText(reopened.PathToOptFile));
                    // The kept lines remain the first three lines of the file, unchanged.
                    Assert.Equal(kept, File.ReadAllLines(reopened.PathToOptFile).Take(3));
                }
            }
        }

        [Fact]
        public void ManageOptFileRefusesAutomaticRenewalWithoutDuration()
        {
            Seed(Licence("R", "Any", "permanent"));
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            using (var dialog = new ManageOptFile(session))
            {
                var grid = DialogWatcher.Descendants(dialog).OfType<DataGridView>().Single();
                using (var w = new DialogWatcher(DialogResult.OK))
                {
                    w.Handler = f =>
                    {
                        // This acts only on the first call for the dialog itself, while the
                        // renewal box is still empty.
                        if (f == dialog && grid.Rows[0].Cells[3].Value == null)
                        {
                            // Clicked from the message loop: a timer does not tick while its tick runs.
                            grid.Rows[0].Cells[3].Value = true;
                            // BeginInvoke posts the OK click so it runs after this handler
                            // returns.
                            f.BeginInvoke(new Action(DialogWatcher.Descendants(f).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick));
                            return DialogResult.None;
                        }

                        // Any later form (the refusal message, then the dialog again) gets Cancel,
                        // which ends the test's dialog.
                        return DialogResult.Cancel;
                    };
                    dialog.ShowDialog();
                    // Renewal without a day count is refused with the MaxDurationMissing message.
                    Assert.Contains(Properties.Resources.MaxDurationMissing, w.AllText);
                }

                // Either no file exists or it has no ACT-R line, so nothing was saved.
                Assert.False(File.Exists(dialog.PathToOptFile) && File.ReadAllText(dialog.PathToOptFile).Contains("ACT-R"));
            }
        }
    }
}
