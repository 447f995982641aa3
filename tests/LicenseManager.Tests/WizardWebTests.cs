/*
 * Drives the activation wizard end to end on a real form, pressing its footer buttons and reading
 * its page controls through private fields reached by reflection. WithWizard seeds licences,
 * points the server address at a local listener long enough for the session to load and connect,
 * then opens the wizard on its first page and hands the session, dialog and message watcher to
 * each test. Press checks that a button is offered before clicking it and pumps the message queue
 * so page changes land before the next assertion. Tests cover web and portal paths for every task,
 * including input refusals and request files written to disk.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The wizard's frame and its web and portal pages, driven through the footer the way a user
    /// presses its buttons, over a seeded engine storage (the back office stand-in refuses).
    /// </summary>
    public class WizardWebTests
    {
        /// <summary>
        /// A well-formed activation id that the ActivationId page accepts, unlike the shorter or
        /// free-text values tried later.
        /// </summary>
        private const string Id = "ACT-1111-2222-3333";

        private static T Get<T>(object owner, string field)
        {
            // Reads a private instance field by name; a misspelt name makes GetField return null,
            // so the call fails with NullReferenceException rather than returning a default.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static Control Page(WizardDialog wizard)
        {
            // The wizard's current page, which changes after every step, so it is fetched again
            // for each lookup instead of being cached.
            return (Control)Get<IPanel>(wizard, "panel");
        }

        private static Control Find(WizardDialog wizard, string name)
        {
            // Searches only the page now shown, so asking for a control of another page throws
            // from First.
            return DialogWatcher.Descendants(Page(wizard)).First(c => c.Name == name);
        }

        private static Button Footer(WizardDialog wizard, ButtonTag tag)
        {
            // Single demands exactly one footer button carrying the tag; a missing or duplicated
            // tag throws.
            return DialogWatcher.Descendants(Get<WizardFooter>(wizard, "footer")).OfType<Button>().Single(b => Equals(b.Tag, tag));
        }

        private static void Press(WizardDialog wizard, ButtonTag tag, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                // Refusing to click a hidden button keeps the tests honest: ClickButton alone
                // would act even where a user could not.
                Assert.True(Footer(wizard, tag).Visible, tag + " is not offered");
                Get<WizardFooter>(wizard, "footer").ClickButton(tag);
                // Lets posted messages, page switches and shown dialogs run before the caller
                // asserts on the result.
                Application.DoEvents();
            }
        }

        private static bool Connects(int port)
        {
            try
            {
                // The TcpClient constructor connects at once, so a refused connection surfaces
                // here as SocketException.
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>Opens the wizard at the Task page as the main window does, with the task and method preset.</summary>
        private static void WithWizard(UtilityTask task, ActivationMethod method, Action<SessionData, WizardDialog, DialogWatcher> test, params string[] seed)
        {
            MainScreenTests.Seed(seed);
            // A user setting that outlives one test, so it is reset here in case an earlier test
            // left offline methods forced.
            Settings.User.ForceOfflineMethods = false;
            // Port 0 lets the system pick a free port, read back from LocalEndpoint for the server
            // address.
            var backOffice = new TcpListener(IPAddress.Loopback, 0);
            backOffice.Start();
            Registry.CurrentUser.CreateSubKey(UtilityLiterals.KeyGeneralSettings).SetValue(UtilityLiterals.EntryServerUri, "https://localhost:" + ((IPEndPoint)backOffice.LocalEndpoint).Port + "/");
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                // Runs the connecting step and then the loading step in turn, each with its own
                // loader disposed before the next starts.
                foreach (ProgressType work in new[] { ProgressType.ConnectingOnLoad, ProgressType.Loading })
                {
                    using (var loader = new LoadingEntertainer(session, work))
                    {
                        loader.ShowSimple();
                    }
                }
                // The listener and the registry value are only needed while the session loads, so
                // both are removed before the wizard opens.
                backOffice.Stop();
                Registry.CurrentUser.CreateSubKey(UtilityLiterals.KeyGeneralSettings).DeleteValue(UtilityLiterals.EntryServerUri);
                Assert.True(session.IsConnected);
                // Only version 1.0 licences become products, so a seeded 2.0 licence stays out of
                // the product list and can serve as an update target.
                session.Products.AddRange(session.LocalLicenses.Where(l => l.ProductVersion == "1.0"));
                session.Task = task;
                session.Method = method;
                // Starts at the first page of the task's sequence, which the assertion below pins
                // to the Task page.
                session.CurrentDialogId = session.Sequence[0];
                using (var watcher = new DialogWatcher(DialogResult.OK))
                using (var wizard = new WizardDialog(session))
                {
                    wizard.Show();
                    Application.DoEvents();
                    Assert.Equal(DialogId.Task, session.CurrentDialogId);
                    test(session, wizard, watcher);
                }
            }
        }

        [Fact]
        public void ActivateByWebShowsRefusalAndFinishEndsWizard()
        {
            WithWizard(UtilityTask.Activate, ActivationMethod.ByWeb, (session, wizard, watcher) =>
            {
                // Two presses pass the Task and Method pages with their preset choices.
                Press(wizard, ButtonTag.Next, 2);
                Assert.Equal(DialogId.ActivationId, session.CurrentDialogId);
                Find(wizard, "textIds").Text = Id;
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Email, session.CurrentDialogId);
                // Going back must keep the typed id, checked against the text box on return.
                Press(wizard, ButtonTag.Back);
                Assert.Equal(Id, Find(wizard, "textIds").Text);
                // Passes the Email page as it stands and starts the transaction on the Process
                // page.
                Press(wizard, ButtonTag.Next, 2);

                Assert.Equal(DialogId.Process, session.CurrentDialogId);
                Assert.Contains("denied the activation", Find(wizard, "labelResult").Text);
                Assert.Contains("Activation of", (string)((ListBox)Find(wizard, "listStatus")).Items[0]);
                Assert.Equal(ErrorState.BrickFailed, session.ActBrickSessionStatus);
                Assert.True(Footer(wizard, ButtonTag.Finish).Visible && !Footer(wizard, ButtonTag.Next).Visible);
                Press(wizard, ButtonTag.Finish);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                // The refusal shows on the page itself, so no message box may have appeared.
                Assert.Empty(watcher.Texts);
            });
        }

        [Fact]
        public void EmptyAndMalformedIdsAreRefusedOnTheirPage()
        {
            WithWizard(UtilityTask.Activate, ActivationMethod.ByWeb, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next, 2);
                // Blank, truncated and free-text ids; each must keep the wizard on the
                // ActivationId page.
                foreach (string id in new[] { "  ", "ACT-1111", "not an id at all!" })
                {
                    Find(wizard, "textIds").Text = id;
                    Press(wizard, ButtonTag.Next);
                    Assert.Equal(DialogId.ActivationId, session.CurrentDialogId);
                }
                // One WrongActivationId message per refused id, three in all.
                Assert.Equal(3, watcher.Texts.Count(t => t.Contains(Properties.Resources.WrongActivationId)));
                Press(wizard, ButtonTag.Cancel);
                Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
            });
        }

        [Fact]
        public void ForcedOfflineMethodsLeaveWebOut()
        {
            WithWizard(UtilityTask.Activate, ActivationMethod.ByWeb, (session, wizard, watcher) =>
            {
                // Set only after the wizard is open, so the Method page sees it when it is
                // entered, not the Task page.
                Settings.User.ForceOfflineMethods = true;
                Press(wizard, ButtonTag.Next);
                Assert.False(Find(wizard, "radioWeb").Enabled);
                Assert.True(((RadioButton)Find(wizard, "radioPortal")).Checked);
                Press(wizard, ButtonTag.Next);
                // Reset before the assertions so a failing one does not leave the setting forced
                // for later tests.
                Settings.User.ForceOfflineMethods = false;
                Assert.Equal(ActivationMethod.ByPortal, session.Method);
                Assert.Equal(DialogId.ActivationId, session.CurrentDialogId);
            });
        }

        [Fact]
        public void ReturnByWebOfTickedLicenceIsRefused()
        {
            WithWizard(UtilityTask.Return, ActivationMethod.ByWeb, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next, 2);
                Assert.Equal(DialogId.ProductList, session.CurrentDialogId);
                // The single seeded licence gives a single row in the grid.
                Assert.Equal(1, ((DataGridView)Find(wizard, "gridLicenses")).Rows.Count);
                Press(wizard, ButtonTag.Next);
                Assert.Contains("denied the return", Find(wizard, "labelResult").Text);
                Assert.Contains("denied the return", session.LastDenyReason);
                Assert.Empty(watcher.Texts);
                Press(wizard, ButtonTag.Finish);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }, MainScreenTests.Licence("R", "Trial", "permanent"));
        }

        [Fact]
        public void UpdateByWebListsTheUpdateTarget()
        {
            // Derives a second licence from the first by raising its version from 1.0 to 2.0 and
            // suffixing its FID and ACT ids with 2, so it is an update for Product U.
            string newer = MainScreenTests.Licence("U", "Any", "permanent").Replace("\tProduct U\t1.0\t", "\tProduct U\t2.0\t").Replace("FID-U", "FID-U2").Replace("ACT-U", "ACT-U2");
            WithWizard(UtilityTask.Update, ActivationMethod.ByWeb, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next, 2);
                var combo = (ComboBox)Find(wizard, "comboUpdate");
                // Assert.Single also fails if the update list offers more than the one newer
                // licence.
                Assert.Equal("Product U 2.0", combo.GetItemText(Assert.Single(combo.Items.Cast<object>())));
                Press(wizard, ButtonTag.Next);
                Assert.Equal("ACT-U2", session.SelectedUpdate.ActivationId);
                Assert.Equal("ACT-U2", session.Products[0].UpdateId);
                Assert.Equal(DialogId.Process, session.CurrentDialogId);
                Press(wizard, ButtonTag.Cancel);
                Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
            }, MainScreenTests.Licence("U", "Any", "permanent"), newer);
        }

        [Fact]
        public void ReturnRepairAndUpdateByPortalWriteTheirRequestFilesWhereChosen()
        {
            string newer = MainScreenTests.Licence("U", "Any", "permanent").Replace("\tProduct U\t1.0\t", "\tProduct U\t2.0\t").Replace("FID-U", "FID-U2").Replace("ACT-U", "ACT-U2");
            // A fresh directory per run, so the per-task subdirectories below never exist
            // beforehand.
            string dir = Path.Combine(Path.GetTempPath(), "wizard-portal-" + Guid.NewGuid().ToString("N"));
            foreach (var task in new[] { UtilityTask.Return, UtilityTask.Repair, UtilityTask.Update })
            {
                WithWizard(task, ActivationMethod.ByPortal, (session, wizard, watcher) =>
                {
                    // Three presses pass Task, Method and the product selection to reach the
                    // request file location.
                    Press(wizard, ButtonTag.Next, 3);
                    Assert.Equal(DialogId.XmlLocation, session.CurrentDialogId);
                    // A path containing a non-ASCII character is refused and the page stays put.
                    Find(wizard, "textFile").Text = Path.Combine(dir, "Anfrage-\u00fc", "Request.xml");
                    Press(wizard, ButtonTag.Next);
                    Assert.Equal(DialogId.XmlLocation, session.CurrentDialogId);
                    Assert.Contains(Properties.ErrorMessage.InvalidCharactersInFilePath, watcher.AllText);

                    string file = Path.Combine(dir, task.ToString(), "Request.xml");
                    Find(wizard, "textFile").Text = file;
                    Press(wizard, ButtonTag.Next);
                    // The missing directory is reported, yet the watcher's OK lets the wizard go
                    // on and the file is written there, so the directory ends up created.
                    Assert.Contains(Properties.ErrorMessage.DirectoryNotExists, watcher.AllText);
                    Assert.Equal(DialogId.Instruction, session.CurrentDialogId);
                    // The closing quote makes the check match FID-U exactly and not the FID-U2 of
                    // the newer licence.
                    Assert.Contains(task == UtilityTask.Update ? "ACT-U2" : "FID-U\"", File.ReadAllText(file));

                    Press(wizard, ButtonTag.Back);
                    // Going back offers the previous file's folder again.
                    Assert.StartsWith(Path.GetDirectoryName(file), Find(wizard, "textFile").Text);
                    Press(wizard, ButtonTag.Cancel);
                }, MainScreenTests.Licence("U", "Any", "permanent"), newer);
            }
        }

        [Fact]
        public void ActivateByPortalWritesRequestFileWithTheId()
        {
            string file = Path.Combine(Path.GetTempPath(), "wizard-f", "ActivationRequest.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Removes a file from an earlier run so reading it below proves this run wrote it;
            // File.Delete does nothing when the file is absent.
            File.Delete(file);
            WithWizard(UtilityTask.Activate, ActivationMethod.ByPortal, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next, 2);
                Find(wizard, "textIds").Text = Id;
                Press(wizard, ButtonTag.Next);
                Find(wizard, "textMail").Text = "not a mail";
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Email, session.CurrentDialogId);
                Find(wizard, "textMail").Text = "user@example.com";
                Press(wizard, ButtonTag.Next);
                // An accepted address is stored in the user settings.
                Assert.Equal("user@example.com", Settings.User.MailAddress);
                Find(wizard, "textFile").Text = file;
                Press(wizard, ButtonTag.Next);

                Assert.Equal(DialogId.Instruction, session.CurrentDialogId);
                Assert.Contains(Id, File.ReadAllText(file));
                Assert.Equal(file, Find(wizard, "textRequestFile").Text);
                Press(wizard, ButtonTag.Next);
                Assert.Contains(file, Find(wizard, "textResult").Text);
                Press(wizard, ButtonTag.Finish);
                // The one message is the refusal of the malformed address; nothing else raised a
                // dialog.
                Assert.Single(watcher.Texts);
            });
        }

        [Fact]
        public void CompleteRefusesOversizeFileAndEndsInRefusal()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wizard-f");
            Directory.CreateDirectory(dir);
            string big = Path.Combine(dir, "big.xml"), response = Path.Combine(dir, "response.xml");
            // One byte over the limit, the smallest size that must be refused.
            File.WriteAllBytes(big, new byte[UtilityConstants.FileSizeLimit + 1]);
            File.WriteAllText(response, "<Response />");
            WithWizard(UtilityTask.Complete, ActivationMethod.ByPortal, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Complete, session.CurrentDialogId);
                foreach (string path in new[] { string.Empty, "   " })
                {
                    Find(wizard, "textFile").Text = path;
                    Press(wizard, ButtonTag.Next);
                    Assert.Equal(DialogId.Complete, session.CurrentDialogId);
                    // Empty and blank paths both end in the path-does-not-exist message.
                    Assert.EndsWith(Properties.ErrorMessage.PathDoesNotExist, watcher.Texts.Last());
                }
                // Cleared so the size check below finds exactly one message.
                watcher.Texts.Clear();
                Find(wizard, "textFile").Text = big;
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Complete, session.CurrentDialogId);
                // The message shows the limit in whole mebibytes, the integer division rounding
                // any remainder down.
                Assert.Contains(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ResponseFileTooLarge, UtilityConstants.FileSizeLimit / (1024 * 1024)), Assert.Single(watcher.Texts));

                Find(wizard, "textFile").Text = response;
                Press(wizard, ButtonTag.Next);
                // A small well-formed response passes the file checks and reaches Finish, where
                // its content is refused.
                Assert.Equal(DialogId.Finish, session.CurrentDialogId);
                Assert.Contains("not issued by the activation server", Find(wizard, "textResult").Text);
                Press(wizard, ButtonTag.Finish);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            });
        }

        [Fact]
        public void FreeToolByWebSignsInThenShowsRefusal()
        {
            // The script is found relative to the test assembly's folder, five levels up.
            string script = Path.Combine(Path.GetDirectoryName(typeof(WizardWebTests).Assembly.Location), "../../../../../stubs/Idms/idms_stand_in.py");
            // Needs python3 on the PATH; the script is given the port 8095 to listen on.
            using (var idms = Process.Start(new ProcessStartInfo("python3", "\"" + Path.GetFullPath(script) + "\" 8095") { UseShellExecute = false }))
            {
                try
                {
                    // Polls up to 100 times with 100 ms pauses, about 10 s, for the port to accept
                    // connections; if it never does the test goes on and fails later.
                    for (int i = 0; i < 100 && !Connects(8095); i++)
                    {
                        Thread.Sleep(100);
                    }

                    WithWizard(UtilityTask.Activate, ActivationMethod.ByWeb, (session, wizard, watcher) =>
                    {
                        // The sign-in window closes itself once a code arrives; one still open after
                        // about 15 s is closed as a user would, so a sign-in without a code fails here.
                        int browserTicks = 0;
                        // Browser windows are kept open until the hundredth tick, while every
                        // other dialog is answered OK at once.
                        watcher.Handler = f => f is BrowserWindow && ++browserTicks < 100 ? DialogResult.None : DialogResult.OK;
                        Press(wizard, ButtonTag.Next, 2);
                        Find(wizard, "textIds").Text = "FREE-1111-2222-3333";
                        Press(wizard, ButtonTag.Next, 2);

                        // Only a returned code takes the Process page on to Finish (without one it goes
                        // back a page), and only the transaction writes the refusal.
                        Assert.Equal(DialogId.Finish, session.CurrentDialogId);
                        Assert.Contains("denied the activation", Find(wizard, "textResult").Text);
                    });

                    // A second sign-in in the same run gets its code too.
                    string code = null;
                    int ticks = 0;
                    // The watcher closes the browser on its hundredth tick unless the window has
                    // already closed itself on receiving a code.
                    using (var watcher = new DialogWatcher(DialogResult.None) { Handler = f => ++ticks < 100 ? DialogResult.None : DialogResult.OK })
                    using (var browser = new BrowserWindow(Settings.General.IdmsUri, Settings.General.IdmsCallbackUri))
                    {
                        // Captures the code passed to the event so it can be checked once the
                        // dialog returns.
                        browser.AuthCodeReceived += c => code = c;
                        browser.ShowDialog();
                    }

                    Assert.False(string.IsNullOrEmpty(code));
                }
                finally
                {
                    // In finally, so the script process never outlives a failing test.
                    idms.Kill();
                }
            }
        }
    }
}
