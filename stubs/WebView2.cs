// Stand-in for Microsoft.Web.WebView2 (the control needs the Windows-only Edge runtime): the browser
// is Debian's chromium, headless, driven through PuppeteerSharp. Only the members this project calls.
// WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS adds browser arguments, as it does for the real control.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using PuppeteerSharp;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public CoreWebView2 CoreWebView2 { get; private set; }

        /// <summary>Starts the browser, or a fresh one when the last one's process has ended.</summary>
        public async Task EnsureCoreWebView2Async()
        {
            if (this.CoreWebView2 != null && !this.CoreWebView2.Browser.Process.WaitForExit(200))
                return;
            this.CoreWebView2 = await CoreWebView2.CreateAsync(SynchronizationContext.Current ?? new SynchronizationContext());
        }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            return this.CoreWebView2.ExecuteScriptAsync(javaScript);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.CoreWebView2 != null)
                Task.Run(() => this.CoreWebView2.Browser.CloseAsync()).Wait(5000);
            base.Dispose(disposing);
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// This stub has only All, unlike the real enum, which also has one value per resource kind,
    /// such as Document, Image or Script.
    /// </summary>
    public enum CoreWebView2WebResourceContext { All }

    public class CoreWebView2
    {
        // Runs a script as the real control does: its result as JSON, "null" when it throws.
        private const string EvaluateAsJson =
            "s => { try { var r = (0, eval)(s); return r === undefined ? 'null' : JSON.stringify(r); } catch (e) { return 'null'; } }";

        internal IBrowser Browser;
        internal IPage Page;
        private SynchronizationContext _context;
        private readonly List<Regex> _filters = new List<Regex>();

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;
        public event EventHandler<CoreWebView2WebResourceResponseReceivedEventArgs> WebResourceResponseReceived;

        public uint BrowserProcessId => (uint)this.Browser.Process.Id;

        public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();

        internal static async Task<CoreWebView2> CreateAsync(SynchronizationContext context)
        {
            var args = new List<string> { "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
                "--disable-background-networking", "--disable-component-update", "--disable-sync" };
            var extra = System.Environment.GetEnvironmentVariable("WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS");
            if (!string.IsNullOrEmpty(extra))
                args.Add(extra);
            var core = new CoreWebView2 { _context = context };
            core.Browser = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                Headless = true,
                ExecutablePath = "/usr/bin/chromium",
                Args = args.ToArray()
            }).ConfigureAwait(false);
            core.Page = (await core.Browser.PagesAsync().ConfigureAwait(false)).First();
            core.Page.Request += core.OnRequest;
            core.Page.Response += (s, e) => core.Raise(core.WebResourceResponseReceived, new CoreWebView2WebResourceResponseReceivedEventArgs(e.Response));
            return core;
        }

        public async Task<string> ExecuteScriptAsync(string javaScript)
        {
            try
            {
                return await this.Page.EvaluateFunctionAsync<string>(EvaluateAsJson, javaScript).ConfigureAwait(false);
            }
            catch (PuppeteerException)
            {
                // The page navigated away while the script ran.
                return "null";
            }
        }

        public void Navigate(string uri)
        {
            Task.Run(async () =>
            {
                try
                {
                    await this.Page.GoToAsync(uri).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // The navigation failed; it has completed all the same, as for the real control.
                }
                this.Raise(this.NavigationCompleted, new CoreWebView2NavigationCompletedEventArgs());
            });
        }

        /// <summary>Requests whose URL matches the wildcard pattern raise WebResourceRequested.</summary>
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext)
        {
            // The resource context is ignored here, so requests of every kind match; the real
            // control filters by it as well as by the URI.
            this._filters.Add(new Regex("^" + Regex.Escape(uri).Replace("\\*", ".*") + "$"));
            Task.Run(() => this.Page.SetRequestInterceptionAsync(true)).Wait();
        }

        private async void OnRequest(object sender, RequestEventArgs e)
        {
            if (this._filters.Count == 0)
                return;
            var args = new CoreWebView2WebResourceRequestedEventArgs { Request = new CoreWebView2WebResourceRequest { Uri = e.Request.Url } };
            if (this._filters.Any(f => f.IsMatch(e.Request.Url)))
                this.WebResourceRequested?.Invoke(this, args);
            try
            {
                if (args.Response == null)
                    await e.Request.ContinueAsync().ConfigureAwait(false);
                else
                    await e.Request.RespondAsync(new ResponseData { Status = (HttpStatusCode)args.Response.StatusCode }).ConfigureAwait(false);
            }
            catch (PuppeteerException)
            {
                // The page went away before the request was answered.
            }
        }

        // Events reach their handlers on the thread that started the browser, as the real ones do.
        private void Raise<T>(EventHandler<T> handler, T args)
        {
            this._context.Post(_ => handler?.Invoke(this, args), null);
        }
    }

    public class CoreWebView2Environment
    {
        /// <summary>
        /// This stub keeps only the status code and drops the content, reason phrase and headers,
        /// which the real environment puts into the response.
        /// </summary>
        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            return new CoreWebView2WebResourceResponse { StatusCode = statusCode };
        }
    }

    public class CoreWebView2WebResourceResponse
    {
        public int StatusCode { get; set; }
    }

    public class CoreWebView2WebResourceRequest
    {
        public string Uri { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs { }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; set; }

        public CoreWebView2WebResourceResponse Response { get; set; }
    }

    public class CoreWebView2WebResourceResponseReceivedEventArgs : EventArgs
    {
        internal CoreWebView2WebResourceResponseReceivedEventArgs(IResponse response)
        {
            this.Request = new CoreWebView2WebResourceRequest { Uri = response.Url };
            this.Response = new CoreWebView2WebResourceResponseView(response);
        }

        public CoreWebView2WebResourceRequest Request { get; }

        public CoreWebView2WebResourceResponseView Response { get; }
    }

    public class CoreWebView2WebResourceResponseView
    {
        private readonly IResponse _response;

        internal CoreWebView2WebResourceResponseView(IResponse response)
        {
            this._response = response;
        }

        public async Task<Stream> GetContentAsync()
        {
            return new MemoryStream(await this._response.BufferAsync().ConfigureAwait(false));
        }
    }
}
