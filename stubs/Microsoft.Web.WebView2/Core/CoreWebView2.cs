// Stand-in for the browser runtime's core types (Microsoft.Web.WebView2.Core), whose runtime is
// Windows-only: the environment and the event arguments the sign-in window reads.
namespace Microsoft.Web.WebView2.Core
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// The browser environment a WebView2 control runs in.
    /// </summary>
    public class CoreWebView2Environment
    {
        private CoreWebView2Environment()
        {
        }

        /// <summary>
        /// Creates the browser environment.
        /// </summary>
        /// <param name="browserExecutableFolder">The browser folder; null for the installed one.</param>
        /// <param name="userDataFolder">The folder for the browser's user data.</param>
        /// <param name="options">The environment options, or null.</param>
        /// <returns>The environment.</returns>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder, string userDataFolder, CoreWebView2EnvironmentOptions options)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    /// <summary>
    /// Options of the browser environment.
    /// </summary>
    public class CoreWebView2EnvironmentOptions
    {
    }

    /// <summary>
    /// Arguments of the control's CoreWebView2InitializationCompleted event.
    /// </summary>
    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Arguments of the NavigationStarting event: raised for every address, redirects included.
    /// </summary>
    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        internal CoreWebView2NavigationStartingEventArgs(string uri)
        {
            this.Uri = uri;
        }

        /// <summary>
        /// Gets the address being navigated to.
        /// </summary>
        public string Uri { get; }
    }

    /// <summary>
    /// Arguments of the ContentLoading event.
    /// </summary>
    public class CoreWebView2ContentLoadingEventArgs : EventArgs
    {
        internal CoreWebView2ContentLoadingEventArgs(bool isErrorPage)
        {
            this.IsErrorPage = isErrorPage;
        }

        /// <summary>
        /// Gets a value indicating whether the loaded content is an error page.
        /// </summary>
        public bool IsErrorPage { get; }
    }

    /// <summary>
    /// Arguments of the NavigationCompleted event.
    /// </summary>
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            this.IsSuccess = isSuccess;
        }

        /// <summary>
        /// Gets a value indicating whether the navigation succeeded.
        /// </summary>
        public bool IsSuccess { get; }
    }
}
