// Stand-in for the browser control (Microsoft.Web.WebView2.WinForms.WebView2), whose runtime is
// Windows-only: navigating fetches the address over HTTP one redirect at a time and shows the
// final page's text; the navigation events are raised on the control's UI thread.
namespace Microsoft.Web.WebView2.WinForms
{
    using System;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;
    using Microsoft.Web.WebView2.Core;

    /// <summary>
    /// Browser control.
    /// </summary>
    public class WebView2 : Control
    {
        private readonly TextBox page = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        private Uri source;

        private int navigation;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebView2"/> class.
        /// </summary>
        public WebView2()
        {
            this.Controls.Add(this.page);
        }

        /// <summary>
        /// Raised when the browser core is ready.
        /// </summary>
        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        /// <summary>
        /// Raised before each address (every redirect included) is requested.
        /// </summary>
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

        /// <summary>
        /// Raised when the final page's content starts loading.
        /// </summary>
        public event EventHandler<CoreWebView2ContentLoadingEventArgs> ContentLoading;

        /// <summary>
        /// Raised when a navigation ends.
        /// </summary>
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// Gets or sets the address shown; setting it starts a navigation there.
        /// </summary>
        public Uri Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;
                int current = ++this.navigation;
                if (!this.IsHandleCreated)
                {
                    this.CreateHandle();
                }

                this.BeginInvoke(new MethodInvoker(() => this.Request(value, current)));
            }
        }

        /// <summary>
        /// Makes the browser core ready in the given environment.
        /// </summary>
        /// <param name="environment">The browser environment.</param>
        /// <returns>The finished initialization.</returns>
        public System.Threading.Tasks.Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            this.CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
            return System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Fetches one address without following redirects.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>The response.</returns>
        private static Response Fetch(Uri address)
        {
            var response = new Response();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(address);
                request.AllowAutoRedirect = false;
                HttpWebResponse answer;
                try
                {
                    answer = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    answer = (HttpWebResponse)ex.Response;
                }

                using (answer)
                using (var reader = new StreamReader(answer.GetResponseStream()))
                {
                    response.Status = (int)answer.StatusCode;
                    string location = answer.Headers[HttpResponseHeader.Location];
                    if (response.Status >= 300 && response.Status < 400 && !string.IsNullOrEmpty(location))
                    {
                        response.Location = new Uri(address, location);
                    }

                    response.Text = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                response.Status = 0;
                response.Text = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Raises NavigationStarting for an address and fetches it in the background.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="current">The navigation this step belongs to.</param>
        private void Request(Uri address, int current)
        {
            if (this.IsDisposed || current != this.navigation)
            {
                return;
            }

            this.NavigationStarting?.Invoke(this, new CoreWebView2NavigationStartingEventArgs(address.AbsoluteUri));
            System.Threading.Tasks.Task.Run(() => Fetch(address)).ContinueWith(fetched =>
            {
                if (!this.IsDisposed && this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => this.Loaded(fetched.Result, current)));
                }
            });
        }

        /// <summary>
        /// Follows a redirect, or shows the final page and ends the navigation.
        /// </summary>
        /// <param name="response">The fetched response.</param>
        /// <param name="current">The navigation this step belongs to.</param>
        private void Loaded(Response response, int current)
        {
            if (this.IsDisposed || current != this.navigation)
            {
                return;
            }

            if (response.Location != null)
            {
                this.Request(response.Location, current);
                return;
            }

            bool success = response.Status >= 200 && response.Status < 400;
            this.page.Text = response.Text;
            this.ContentLoading?.Invoke(this, new CoreWebView2ContentLoadingEventArgs(!success));
            this.NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(success));
        }

        /// <summary>
        /// One fetched address: status (0 when no answer), redirect target and body text.
        /// </summary>
        private class Response
        {
            public int Status { get; set; }

            public Uri Location { get; set; }

            public string Text { get; set; }
        }
    }
}
