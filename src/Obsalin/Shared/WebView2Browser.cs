using System;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;

namespace Obsalin.Shared.WebView2
{
    /// <summary>
    /// Navigation and request blocking over the plug-in's browser control.
    /// </summary>
    public class WebView2Browser
    {
        private CoreWebView2 _blocking;

        public Microsoft.Web.WebView2.WinForms.WebView2 WebView { get; }

        public WebView2Browser(Microsoft.Web.WebView2.WinForms.WebView2 webView)
        {
            WebView = webView;
        }

        /// <summary>Every request whose URL contains one of the filters is answered 403 in the browser.</summary>
        public void InitFilterUrl(string[] filters, CoreWebView2WebResourceContext context)
        {
            var core = WebView.CoreWebView2;
            if (_blocking != core)
            {
                core.WebResourceRequested += (s, e) => e.Response = core.Environment.CreateWebResourceResponse(null, 403, "Blocked", "");
                _blocking = core;
            }
            foreach (string filter in filters)
                core.AddWebResourceRequestedFilter($"*{filter}*", context);
        }

        /// <summary>Returns when the page has loaded, or after timeout milliseconds.</summary>
        public async Task NavigateAndWaitAsync(string url, int timeout)
        {
            var loaded = new TaskCompletionSource<bool>();
            EventHandler<CoreWebView2NavigationCompletedEventArgs> onCompleted = (s, e) => loaded.TrySetResult(true);
            WebView.CoreWebView2.NavigationCompleted += onCompleted;
            WebView.CoreWebView2.Navigate(url);
            await Task.WhenAny(loaded.Task, Task.Delay(timeout));
            WebView.CoreWebView2.NavigationCompleted -= onCompleted;
        }
    }
}
