/*
 * Drives the wizard's phone, mobile and mail pages by clicking footer and page buttons and filling
 * named controls, with DialogWatcher answering every message box and file dialog. WithWizard opens
 * the wizard at the Task page as the main window does and moves past Task and Method. Page reads
 * the private panel field by reflection so that Find searches only the page being shown.
 * Short-code tests need an ASR file per fulfillment id, written by SeedShortCode and deleted at
 * the end. The mail test runs a one-connection SMTP listener on a background thread and inspects
 * the text it recorded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The wizard's phone, mobile and mail pages, driven through the footer over a seeded engine
    /// storage (the back office stand-in refuses every response code).
    /// </summary>
    public class WizardPhoneMailTests
    {
        /// <summary>
        /// Typed as the activation id on the mail page, then expected in both the mail and its
        /// decoded attachment.
        /// </summary>
        private const string Id = "ACT-4444-5555-6666";

        private static Control Page(WizardDialog wizard)
        {
            // Reflection on the private field "panel"; a rename of that field breaks every lookup
            // in this class.
            return (Control)typeof(WizardDialog).GetField("panel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
        }

        private static Control Find(WizardDialog wizard, string name)
        {
            // Only the page currently shown is searched. First throws when no control has the
            // name.
            return DialogWatcher.Descendants(Page(wizard)).First(c => c.Name == name);
        }

        private static WizardFooter Footer(WizardDialog wizard)
        {
            return DialogWatcher.Descendants(wizard).OfType<WizardFooter>().Single();
        }

        /// <summary>
        /// Asserts before each click that the button is visible, and runs DoEvents after it so each
        /// page switch finishes before the next press.
        /// </summary>
        private static void Press(WizardDialog wizard, ButtonTag tag, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Assert.True(DialogWatcher.Descendants(Footer(wizard)).Single(b => Equals(b.Tag, tag)).Visible, tag + " is not offered");
                Footer(wizard).ClickButton(tag);
                Application.DoEvents();
            }
        }

        private static void Click(WizardDialog wizard, string button)
        {
            ((Button)Find(wizard, button)).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Seeds the short-code licence FID-id with its ASR file; returns the ASR path.</summary>
        private static string SeedShortCode(string id)
        {
            // The ASR file is named after the fulfillment id and holds that same id in its
            // FulfillmentId element.
            string fid = "FID-" + id;
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JaldeMex", "License Manager", "ASR");
            Directory.CreateDirectory(folder);
            string asr = Path.Combine(folder, fid + ".asr");
            File.WriteAllText(asr, "<ASR><FulfillmentDictionary><FulfillmentId>" + fid + "</FulfillmentId></FulfillmentDictionary></ASR>");
            // The storage holds only this short-code licence.
            MainScreenTests.Seed(MainScreenTests.Licence(id, "Short Code", "permanent"));
            return asr;
        }

        /// <summary>Opens the wizard at the Task page as the main window does, with the task and method preset.</summary>
        private static void WithWizard(UtilityTask task, ActivationMethod method, Action<SessionData, WizardDialog, DialogWatcher> test)
        {
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            using (var watcher = new DialogWatcher(DialogResult.OK))
            {
                // The static UtilityMessage.session is pointed at this session before the wizard
                // shows any message.
                UtilityMessage.session = session;
                // Every local licence becomes a product of the wizard run.
                session.Products.AddRange(session.LocalLicenses);
                session.Task = task;
                session.Method = method;
                // The first page of the sequence, which is Task.
                session.CurrentDialogId = session.Sequence[0];
                using (var wizard = new WizardDialog(session))
                {
                    wizard.Show();
                    Application.DoEvents();
                    // Two presses of Next pass the Task and Method pages, so the test starts on
                    // the page that follows the method.
                    Press(wizard, ButtonTag.Next, 2);
                    test(session, wizard, watcher);
                }
            }
        }

        [Fact]
        public void ReturnByPhonePrintsShowsCodeRefusesResponseAndShowsPendingCodeAgain()
        {
            string asr = SeedShortCode("SC-G-RET");
            // Printing writes InstructionPhone1.png to My Documents. It is deleted first so the
            // bitmap that is read comes from this run.
            string printed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "InstructionPhone1.png");
            File.Delete(printed);
            WithWizard(UtilityTask.Return, ActivationMethod.ByPhone, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Instruction, session.CurrentDialogId);
                Assert.NotEmpty(Find(wizard, "richTextInstruction").Text.Trim());
                Press(wizard, ButtonTag.Print);
                using (var page = new Bitmap(printed))
                {
                    // Samples 300 pixels along a shallow diagonal from (100, 110): x runs from 100
                    // to 399 while y rises one pixel every 20 steps, up to 124. At least one
                    // sample must be dark (red below 128), showing text was drawn.
                    Assert.Contains(Enumerable.Range(0, 300).Select(y => page.GetPixel(100 + y, 110 + (y / 20))), p => p.R < 128);
                }

                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Complete, session.CurrentDialogId);
                string code = Find(wizard, "textRequest").Text;
                // Four groups of five digits, for example "12345-67890-12345-67890".
                Assert.Matches(@"^\d{5}(-\d{5}){3}$", code);
                string pending = string.Empty;
                // The engine holds the same code as a pending return for the selected licence.
                Assert.Equal(ActBrickDotNetWrapper.EnumShortCodeActionType.ReturnShortCode, session.GetPendingRequest(session.SelectedProduct, ref pending));
                Assert.Equal(code, pending);

                // A two-group response that the engine refuses.
                Find(wizard, "textResponse").Text = "11111-22222";
                Click(wizard, "buttonComplete");
                // The first click yields exactly one message, carrying the engine's error text for
                // the refusal.
                Assert.Contains(session.BrickInterface.GetErrorText(unchecked((int)0x80000A12), true), Assert.Single(watcher.Texts));
                // A second click adds exactly one more message. The licence stays Enabled and
                // nothing is listed as finished.
                Click(wizard, "buttonComplete");
                Assert.Equal(2, watcher.Texts.Count);
                Assert.Equal(LicenseState.Enabled, session.SelectedProduct.Status);
                Assert.Equal(string.Empty, session.FinishedProducts);

                // Going Back and then Next rebuilds the Complete page from the pending request,
                // with the same code and the response box enabled.
                Press(wizard, ButtonTag.Back);
                Press(wizard, ButtonTag.Next);
                Assert.Equal(code, Find(wizard, "textRequest").Text);
                Assert.True(Find(wizard, "textResponse").Enabled);

                // Deleting the licence drops its pending request.
                Assert.Equal(ErrorState.Success, session.BrickInterface.DeleteFulfillments(new LicenseCollection { session.SelectedProduct }));
                // Reset first so that an empty result can only come from the engine.
                pending = string.Empty;
                session.GetPendingRequest(session.SelectedProduct, ref pending);
                Assert.Equal(string.Empty, pending);
            });
            File.Delete(asr);
        }

        [Fact]
        public void PendingReturnIsShownWhenNoRequestCanBeMade()
        {
            string asr = SeedShortCode("SC-G-PEND");
            WithWizard(UtilityTask.Return, ActivationMethod.ByPhone, (session, wizard, watcher) =>
            {
                // The licence left the storage meanwhile; only its pending return remains.
                MainScreenTests.Seed("P\t" + asr + "\t1\t12345-67890-12345-67890");
                Press(wizard, ButtonTag.Next, 2);
                Assert.Equal(DialogId.Complete, session.CurrentDialogId);
                // Exactly one message, the PendingReturn notice, and the page shows the stored
                // pending code.
                Assert.Contains(Properties.ErrorMessage.PendingReturn, Assert.Single(watcher.Texts));
                Assert.Equal("12345-67890-12345-67890", Find(wizard, "textRequest").Text);
                Assert.True(Find(wizard, "textResponse").Enabled);
            });
            File.Delete(asr);
        }

        [Fact]
        public void ActivateByMobileShowsQrCodeOfTheRequestCode()
        {
            string asr = SeedShortCode("SC-G-ACT");
            WithWizard(UtilityTask.Activate, ActivationMethod.ByMobile, (session, wizard, watcher) =>
            {
                // Activate by mobile lands on the IdPhone page after Task and Method.
                Assert.Equal(DialogId.IdPhone, session.CurrentDialogId);
                var grid = (DataGridView)Find(wizard, "gridLicenses");
                // Ticks the licence so a request code is made for it.
                grid.Rows[0].Cells[0].Value = true;
                Press(wizard, ButtonTag.Next, 2);
                Assert.Equal(DialogId.Complete, session.CurrentDialogId);

                string code = Find(wizard, "textRequest").Text;
                Assert.Matches(@"^\d{5}(-\d{5}){3}$", code);
                var image = (Bitmap)((PictureBox)Find(wizard, "pictureCode")).Image;
                // The QR image must decode, with the ZXing reader, to exactly the code shown in
                // the text box.
                Assert.Equal(code, new ZXing.BarcodeReader().Decode(image).Text);
                // The finish-phone button sits inside nested footer controls, so all descendants
                // are searched.
                Assert.True(Footer(wizard).Controls.Cast<Control>().SelectMany(DialogWatcher.Descendants).Any(b => b.Name == "buttonFinishPhone" && b.Visible));
                Assert.Empty(watcher.Texts);
            });
            File.Delete(asr);
        }

        /// <summary>A one-connection SMTP server on 127.0.0.1 that records the envelope and the data.</summary>
        private static Thread Smtp(TcpListener listener, StringBuilder received)
        {
            // The thread serves a single connection and then ends, so a successful Join tells the
            // test the mail was delivered.
            var thread = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    // Sends the 220 greeting. After that, every line the client sends is recorded.
                    writer.WriteLine("220 localhost");
                    bool data = false;
                    for (string line; (line = reader.ReadLine()) != null;)
                    {
                        received.AppendLine(line);
                        // In data mode, lines are recorded until a lone "." ends the message,
                        // which is answered with 250.
                        if (data)
                        {
                            data = line != ".";
                            if (!data)
                            {
                                writer.WriteLine("250 queued");
                            }
                        }
                        else if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                        {
                            // DATA switches to data mode and is answered with 354.
                            data = true;
                            writer.WriteLine("354 go on");
                        }
                        else
                        {
                            // QUIT gets 221 and every other command gets 250. The loop ends when
                            // the client closes the connection.
                            writer.WriteLine(line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase) ? "221 bye" : "250 ok");
                        }
                    }
                }
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }

        [Fact]
        public void ReturnThenActivateByMailSendOneMailEachToTheServiceCentre()
        {
            MainScreenTests.Seed(MainScreenTests.Licence("S-RET", "Any", "permanent"));
            // The stored mail address is cleared so the sender comes from what is typed on the
            // server page.
            Settings.User.MailAddress = string.Empty;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a port, which is only known after Start.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var received = new StringBuilder();
            Thread server = Smtp(listener, received);
            WithWizard(UtilityTask.Return, ActivationMethod.ByMail, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next);
                // Next is enabled even for the bare host "smtp", so typing the host is not
                // checked.
                Find(wizard, "textServer").Text = "smtp";
                Assert.True(DialogWatcher.Descendants(Footer(wizard)).Single(b => Equals(b.Tag, ButtonTag.Next)).Enabled);
                Find(wizard, "textServer").Text = "127.0.0.1";
                Find(wizard, "textPort").Text = port.ToString();
                Find(wizard, "textRecipient").Text = "typed@example.com";
                Press(wizard, ButtonTag.Next);
                ((ListBox)Find(wizard, "listAddress")).SelectedIndex = 1;
                Press(wizard, ButtonTag.Next);
                // Waits up to ten seconds for the server thread to see the connection close.
                Assert.True(server.Join(10000));
                Assert.Equal(DialogId.Finish, session.CurrentDialogId);
            });
            // Exactly one MAIL FROM line with the typed address, one recipient, and the
            // ReturnRequest.xml attachment.
            Assert.Single(received.ToString().Split('\n'), l => l.StartsWith("MAIL FROM:<typed@example.com>", StringComparison.Ordinal));
            Assert.Contains("RCPT TO:<activation-na@example.com>", received.ToString());
            Assert.Contains("filename=ReturnRequest.xml", received.ToString());

            // Second run: storage is empty, no SMTP server is stored, and the port of a listener
            // that was started and stopped now refuses connections.
            MainScreenTests.Seed();
            Settings.General.SmtpServer = string.Empty;
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            received.Clear();
            // A new server thread on the same listener accepts the second connection.
            server = Smtp(listener, received);
            WithWizard(UtilityTask.Activate, ActivationMethod.ByMail, (session, wizard, watcher) =>
            {
                // The activation id is typed in directly, because storage holds no licence.
                Find(wizard, "textIds").Text = Id;
                Press(wizard, ButtonTag.Next);
                // The address typed in the first run is remembered and filled in.
                Assert.Equal("typed@example.com", Find(wizard, "textMail").Text);
                Find(wizard, "textMail").Text = "user@example.com";
                Press(wizard, ButtonTag.Next);
                // With the stored SMTP server cleared, the Server page is part of the sequence.
                Assert.Equal(DialogId.Server, session.CurrentDialogId);
                Find(wizard, "textServer").Text = "127.0.0.1";
                Find(wizard, "textPort").Text = ((IPEndPoint)closed.LocalEndpoint).Port.ToString();
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Instruction, session.CurrentDialogId);
                Assert.Contains("127.0.0.1", Find(wizard, "labelMethod").Text);
                ((ListBox)Find(wizard, "listAddress")).SelectedIndex = 1;
                Press(wizard, ButtonTag.Next);
                // The closed port yields one SendByServerFailed message and returns the wizard to
                // the Server page without saving that server.
                Assert.Contains(Properties.ErrorMessage.SendByServerFailed, Assert.Single(watcher.Texts));
                Assert.Equal(DialogId.Server, session.CurrentDialogId);
                Assert.NotEqual("127.0.0.1", Settings.General.SmtpServer);

                // With the working port, two presses of Next go back through Instruction and send
                // the mail.
                Find(wizard, "textPort").Text = port.ToString();
                Press(wizard, ButtonTag.Next, 2);
                Assert.True(server.Join(10000));
                Assert.Equal(DialogId.Finish, session.CurrentDialogId);
                // The server and port are saved only after a successful send.
                Assert.Equal("127.0.0.1", Settings.General.SmtpServer);
                Assert.Equal(port, Settings.General.SmtpPort);
            });
            listener.Stop();

            string mail = received.ToString();
            Assert.Single(mail.Split('\n'), l => l.StartsWith("MAIL FROM:<user@example.com>", StringComparison.Ordinal));
            Assert.Contains("RCPT TO:<activation-na@example.com>", mail);
            Assert.Contains(Id, mail);
            // Finds the attachment's part by its file name header.
            string attachment = mail.Substring(mail.IndexOf("filename=ActivationRequest.xml", StringComparison.Ordinal));
            // Skips the part headers up to the blank line.
            attachment = attachment.Substring(attachment.IndexOf("\n\n", StringComparison.Ordinal) + 2);
            // Takes the body up to the next boundary line starting "--", removes line breaks, and
            // decodes the base64 text as UTF-8.
            attachment = Encoding.UTF8.GetString(Convert.FromBase64String(attachment.Substring(0, attachment.IndexOf("\n--", StringComparison.Ordinal)).Replace("\n", "")));
            // The decoded request holds an Activate action for the typed id.
            Assert.Contains("<Action Type=\"Activate\" ActivationId=\"" + Id + "\"", attachment);
        }

        [Fact]
        public void ReturnByHandShowsTheMailSavesItAndMovesTheRequestFile()
        {
            MainScreenTests.Seed(MainScreenTests.Licence("G-HAND", "Any", "permanent"));
            // Fixed temp folder; earlier outputs are deleted so the existence checks reflect this
            // run only.
            string folder = Path.Combine(Path.GetTempPath(), "wizard-g");
            Directory.CreateDirectory(folder);
            string mailFile = Path.Combine(folder, "MailContent.txt"), requestFile = Path.Combine(folder, "ReturnRequest.xml");
            File.Delete(mailFile);
            File.Delete(requestFile);
            WithWizard(UtilityTask.Return, ActivationMethod.ByMail, (session, wizard, watcher) =>
            {
                Press(wizard, ButtonTag.Next);
                ((RadioButton)Find(wizard, "radioManual")).Checked = true;
                Press(wizard, ButtonTag.Next);
                ((ListBox)Find(wizard, "listAddress")).SelectedIndex = 0;
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.InstructionMail, session.CurrentDialogId);
                Assert.Equal("activation-eu@example.com", Find(wizard, "textRecipient").Text);
                Assert.Equal(UtilityLiterals.MailSubjectReturnRequest, Find(wizard, "textSubject").Text);
                Assert.Contains("ACT-G-HAND", Find(wizard, "textBody").Text);
                // The request is first written to a temporary file, and saving the XML moves it
                // from there.
                string temp = session.RequestTempFile;
                Assert.True(File.Exists(temp));

                // The mail-client option shows the same mail on its own page; Mono finds no mail
                // client here to send it by, so the page is opened as the wizard opens it.
                using (var client = new PanelInstructClient())
                {
                    // Show fills the mail-client page from the same session data.
                    client.Show(session);
                    Assert.Equal("activation-eu@example.com", DialogWatcher.Descendants(client).First(c => c.Name == "textRecipient").Text);
                    Assert.Contains("ACT-G-HAND", DialogWatcher.Descendants(client).First(c => c.Name == "textBody").Text);
                }

                // The save dialogs get the chosen folder typed before their name and are saved; a
                // missing folder is refused with the program's message.
                string chosen = Path.Combine(folder, "missing");
                // For the save dialogs, finds the file name box by its default text, prefixes the
                // chosen folder and clicks Save. Any other form, such as a message box, gets OK.
                watcher.Handler = f =>
                {
                    Control name = DialogWatcher.Descendants(f).FirstOrDefault(c => c.Text == "MailContent.txt" || c.Text == "ReturnRequest.xml");
                    if (name == null)
                    {
                        return DialogResult.OK;
                    }

                    name.Text = Path.Combine(chosen, name.Text);
                    DialogWatcher.Descendants(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    return DialogResult.None;
                };
                Click(wizard, "buttonSaveMail");
                // The missing folder is refused with exactly one CreateFileFailed message.
                Assert.Contains(Properties.ErrorMessage.CreateFileFailed, Assert.Single(watcher.Texts));
                chosen = folder;
                Click(wizard, "buttonSaveMail");
                Click(wizard, "buttonSaveXml");
                Assert.Contains("ACT-G-HAND", File.ReadAllText(mailFile));
                // The temporary file is gone and RequestFile is the saved path, so the request was
                // moved, not copied.
                Assert.False(File.Exists(temp));
                Assert.Equal(requestFile, session.RequestFile);
                Assert.Contains("FID-G-HAND", File.ReadAllText(requestFile));
                Press(wizard, ButtonTag.Next);
                Assert.Equal(DialogId.Finish, session.CurrentDialogId);
                // The chosen folder is remembered as RequestXmlPath.
                Assert.Equal(folder, Settings.User.RequestXmlPath);
            });
        }
    }
}
