using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Web;
using System.Net;
using JaldeMex.LicenseManager.Utility.Properties;
using Microsoft.Web.WebView2.Core;
using System.Linq;
using System.IO;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// The form that hosts the user authentication page
    /// </summary>
    public partial class BrowserWindow : Form
    {
        #region Local Variables
        private string _idmsurl;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserWindow"/> class
        /// </summary>
        /// <param name="idmsurl">The url containing the authorization codes to call the IDMS authentication system</param>
        /// <param name="callbackurl">The Callback url for IDMS </param>
        public BrowserWindow(string idmsurl, string callbackurl)
        {
            this.InitializeComponent();

            this._idmsurl = idmsurl;
            this.CallbackUrl = callbackurl;
            this.Icon = Resources.LicenseManagerIcon;
            CheckUrlIsReachable();
        }
        #endregion Constructor

        #region Codes

        #region Event Handlers
        /// <summary>
        /// Event triggers when form is loaded
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        private void BrowserWindow_Load(object sender, EventArgs e)
        {
            // Async void: Load returns before WebView2 is ready, and failures are handled inside.
            InitializeWebView2Async();
        }

        /// <summary>
        /// Handler for the completion of the webview2 initialization.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event object</param>
        private void WebBrowser_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {

        }
        #endregion Event Handlers

        #region Getters/Setters
        /// <summary>
        /// Getter/Setter for the URL being displayed by the browser window
        /// </summary>
        public string BrowserUrl { get; set; }

        public string CallbackUrl { get; set; }

        /// <summary>
        /// Gets whether an authorization code was captured by the browser
        /// </summary>
        public bool IsAuthCodeReceived { get; private set; }

        /// <summary>
        /// this property provides captured info of whether the instance used for IDMS service is China or Non-China
        /// </summary>
        public bool IsChinaInstance { get; private set; }
        #endregion Getters/Setters

        #region Private Methods
        /// <summary>
        /// Initalizes the web browser control
        /// </summary>
        /// <returns>Nothing</returns>
        private async void InitializeWebView2Async()
        {
            // Set before navigation; FormClosed decides the final value.
            this.IsNotClosedAbruptly = true; // before webwidget navigation to the user login page.

            // initialize CoreWebView2Environment
            CoreWebView2Environment env = null;

            //Avoid default location of coreWebview2 resuider folder being placed under install folder of application.
            var tempPath = Path.GetTempPath();

            webBrowser.CoreWebView2InitializationCompleted += WebBrowser_CoreWebView2InitializationCompleted;
            CoreWebView2EnvironmentOptions options = null;

            try
            {
                // A null browser folder uses the installed WebView2 runtime, and user data goes
                // under the temp path.
                env = await CoreWebView2Environment.CreateAsync(null, tempPath, options);
                await webBrowser.EnsureCoreWebView2Async(env);

                webBrowser.Source = new Uri(_idmsurl, UriKind.Absolute);

                webBrowser.NavigationStarting += WebBrowser_NavigationStarting;
                webBrowser.NavigationCompleted += WebBrowser_NavigationCompleted;
                webBrowser.ContentLoading += WebBrowser_ContentLoading;
            }
            catch (Exception)
            {
                // Any failure in the block above, including a malformed sign-in URL, is reported
                // as the missing-prerequisite message and closes the window.
                UtilityMessage.Show(this, Resources.PrerequisiteNotFound, MessageBoxIcon.Error);
                IsAuthCodeReceived = false;
                //abort login attempt on failure to detect WebView2 package in the system
                this.Close();
            }
        }

        /// <summary>
        /// Event that detect invalidation of the IDMS URL for CWA
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void WebBrowser_ContentLoading(object sender, CoreWebView2ContentLoadingEventArgs e)
        {
            //http errors only recorded by Eventargs not by webview.navigatecompleted event
            //additionals criteria :  IsErrorPage is true
            if (e.IsErrorPage)
            {
                // Only reports the error; the window stays open.
                UtilityMessage.Show(this, Resources.IdmsNotReachable, MessageBoxIcon.Error);
                IsAuthCodeReceived = false;
            }
        }

        /// <summary>
        /// Nagigates the URL
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private void WebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Reset on every navigation, so it reflects only the latest one.
            IsChinaInstance = false;

            BrowserUrl = e.Uri.ToString();
            // The part before the first '?' must equal CallbackUrl exactly (ordinal, including any
            // trailing slash). Only the first query part is read.
            var outputUrlComponents = BrowserUrl.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
            
            if (outputUrlComponents.ElementAt(0).Equals(CallbackUrl) && outputUrlComponents.Count()>=2) 
                {
                    // Values are passed on as they appear, without percent-decoding.
                    var urlQueryParams = outputUrlComponents.ElementAt(1).Split(new char[] {'&'})
                                                            .Select(piece => piece.Split(new char[] { '=' }));

                    foreach (var p in urlQueryParams)
                    {
                        // trying to retrieve 'iss' from result.
                        if ("iss" == p[0])
                        {
                            this.IsChinaInstance = true;
                        }

                        if ("code" == p[0])
                        {
                            // Retrieve the authorization code from the URL
                            AuthCodeReceived(p[1]);//https://localhost/?code=…&iss=… --> get the code => p[1]
                            IsAuthCodeReceived = true;
                        }
                    }

                    if (IsAuthCodeReceived)
                    {
                        // Closing here does not cancel the navigation to the callback.
                        this.Close();
                    }
                }
         
        }

        /// <summary>
        /// Event triggers at the end of navigation
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        private void WebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess && this.IsAuthCodeReceived)
            {
                this.Close();
            }
        }
        #endregion Private Methods

        #region Event Implementations
        /// <summary>
        /// Delegate for call back function
        /// </summary>
        /// <param name="authCode">The captured authorization code</param>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event Action<string> AuthCodeReceived;
        #endregion Event Implementations
        #endregion Codes

        #region Check closed without entering username
        /// <summary>
        /// False only when the user or owner closed the window before a code arrived.
        /// </summary>
        public bool IsNotClosedAbruptly { get; set; }

        /// <summary>
        /// Discriminates abrupt closure of web browser from a valid closure while authenticating user.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">The event arguments</param>
        private void BrowserWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Form.Close() also reports UserClosing, so this window's own closes are judged by
            // IsAuthCodeReceived as well.
            if (e.CloseReason==CloseReason.UserClosing || e.CloseReason==CloseReason.FormOwnerClosing)
            {
                if (!this.IsAuthCodeReceived)
                {
                    IsNotClosedAbruptly = false;
                }
                else
                    IsNotClosedAbruptly = true;
            }
            else
            IsNotClosedAbruptly = true;
        }

        /// <summary>
        /// Any status other than 200, and any exception (a WebException for error statuses or a
        /// timeout), counts as unreachable. The only effect is setting IsNotClosedAbruptly.
        /// </summary>
        private void CheckUrlIsReachable()
        {
            bool isReachable = true;
            WebRequest webRequest = WebRequest.Create(new Uri(CallbackUrl));
            // 10000 ms, i.e. 10 seconds.
            webRequest.Timeout = 10000;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        isReachable = true;
                    }
                    else
                    {
                        isReachable = false;
                    }
                }
            }
            catch (Exception)
            {
                isReachable = false;
            }

            if (!isReachable)
                IsNotClosedAbruptly = true;
        }
        #endregion

    }
}
