namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Drawing;
    using System.Net.Sockets;
    using System.Runtime.ExceptionServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// Modal progress dialog: runs the work of its ProgressType in the background and closes when
    /// it is done.
    /// </summary>
    internal class LoadingEntertainer : Form
    {
        /// <summary>
        /// The session the work reads and writes.
        /// </summary>
        private readonly SessionData session;

        /// <summary>
        /// The kind of work.
        /// </summary>
        private readonly ProgressType progressType;

        /// <summary>
        /// Set once the work has ended; until then the dialog does not close.
        /// </summary>
        private bool done;

        /// <summary>
        /// An exception of the work, thrown again on the caller's thread.
        /// </summary>
        private ExceptionDispatchInfo error;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingEntertainer" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="progressType">The kind of work.</param>
        public LoadingEntertainer(SessionData session, ProgressType progressType)
        {
            this.session = session;
            this.progressType = progressType;
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog without an owner while the work runs.
        /// </summary>
        public void ShowSimple()
        {
            this.ShowLoad(null);
        }

        /// <summary>
        /// Shows the dialog over the owner while the work runs.
        /// </summary>
        /// <param name="owner">The owner window, or null.</param>
        /// <returns>The dialog result.</returns>
        public DialogResult ShowLoad(IWin32Window owner)
        {
            DialogResult result = this.ShowDialog(owner);
            if (this.error != null)
            {
                this.error.Throw();
            }

            return result;
        }

        /// <summary>
        /// Starts the work once the dialog is on screen.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Task.Run(() => this.DoWork()).ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    this.error = ExceptionDispatchInfo.Capture(t.Exception.InnerException);
                }

                this.done = true;
                this.BeginInvoke(new Action(this.Close));
            });
        }

        /// <summary>
        /// Keeps the dialog open until the work has ended.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = !this.done;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The work of the ProgressType.
        /// </summary>
        private void DoWork()
        {
            if (this.progressType == ProgressType.ConnectingOnLoad)
            {
                if (!this.session.AlreadyRead)
                {
                    this.CheckConnection();
                    this.session.AlreadyRead = true;
                }
            }
            else if (this.progressType == ProgressType.Loading)
            {
                this.session.BrickInterface.LoadLicenses();
            }
        }

        /// <summary>
        /// Secure when the back office address is https; connected when its host answers a TCP
        /// connect within the brick's connectivity timeout.
        /// </summary>
        private void CheckConnection()
        {
            Uri uri;
            bool valid = Uri.TryCreate(this.session.BrickInterface.FnoServerUri, UriKind.Absolute, out uri);
            this.session.IsSecureConnection = valid && uri.Scheme == Uri.UriSchemeHttps;
            this.session.IsConnected = false;
            if (valid)
            {
                using (TcpClient client = new TcpClient())
                {
                    try
                    {
                        this.session.IsConnected = client.ConnectAsync(uri.Host, uri.Port).Wait(this.session.BrickInterface.CheckConnectivityTimeout) && client.Connected;
                    }
                    catch (AggregateException)
                    {
                        this.session.IsConnected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Lays the dialog out: a text and a marquee bar.
        /// </summary>
        private void InitializeComponent()
        {
            Label label = new Label();
            ProgressBar bar = new ProgressBar();
            this.SuspendLayout();
            label.AutoSize = true;
            label.Location = new Point(12, 15);
            label.Text = this.progressType == ProgressType.ConnectingOnLoad ? Properties.Resources.LoadingCheckingConnection : Properties.Resources.LoadingLicenses;
            bar.Location = new Point(12, 40);
            bar.Size = new Size(296, 18);
            bar.Style = ProgressBarStyle.Marquee;
            this.ClientSize = new Size(320, 72);
            this.Controls.Add(label);
            this.Controls.Add(bar);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Properties.Resources.ToolName;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
