using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// Answers the modal forms and message boxes that code under test opens on this thread, and
    /// records their texts, so that no test waits for a person. Loading dialogs close by themselves.
    /// </summary>
    internal sealed class DialogWatcher : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 150 };

        public DialogWatcher(DialogResult answer)
        {
            this.Handler = f => f is LoadingEntertainer ? DialogResult.None : answer;
            this.timer.Tick += (s, e) => this.Poll();
            this.timer.Start();
        }

        /// <summary>Decides the answer for a modal form; None leaves it open for a later tick.</summary>
        public Func<Form, DialogResult> Handler { get; set; }

        public List<string> Texts { get; } = new List<string>();

        public string AllText => string.Join("\n", this.Texts);

        public static string TextOf(Form form)
        {
            var field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field != null ? form.Text + ": " + field.GetValue(form) : form.Text + ": " + string.Join(" ", Descendants(form).Select(c => c.Text));
        }

        public static IEnumerable<Control> Descendants(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (var d in Descendants(c))
                {
                    yield return d;
                }
            }
        }

        public void Dispose()
        {
            this.timer.Stop();
            this.timer.Dispose();
        }

        private void Poll()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                var answer = this.Handler(form);
                if (answer != DialogResult.None)
                {
                    this.Texts.Add(TextOf(form));
                    form.DialogResult = answer;
                }
            }
        }
    }
}
