// Stand-in for WebView2.DevTools.Dom (not served): DOM access over the same PuppeteerSharp page as
// the WebView2 stand-in. Only the members this project calls.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using PuppeteerSharp;

namespace WebView2.DevTools.Dom
{
    public class DevToolsContext
    {
        private readonly IPage _page;

        public DevToolsContext(CoreWebView2 coreWebView2)
        {
            this._page = coreWebView2.Page;
        }

        public Task<HtmlElement> QuerySelectorAsync(string selector)
        {
            return Task.Run(async () =>
            {
                var handle = await this._page.QuerySelectorAsync(selector).ConfigureAwait(false);
                return handle == null ? null : new HtmlElement(handle);
            });
        }

        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector)
        {
            return Task.Run(async () => (await this._page.QuerySelectorAllAsync(selector).ConfigureAwait(false))
                .Select(handle => new HtmlElement(handle)).ToArray());
        }
    }

    /// <summary>
    /// As with the library, a call ends on the caller's thread, so blocking on it there hangs.
    /// </summary>
    public class HtmlElement
    {
        private readonly IElementHandle _handle;

        internal HtmlElement(IElementHandle handle)
        {
            this._handle = handle;
        }

        public Task<string> GetAttributeAsync(string name) => this.EvaluateFunctionAsync<string>("(e, n) => e.getAttribute(n)", name);

        public Task SetAttributeAsync(string name, string value) => this.EvaluateFunctionAsync("(e, n, v) => e.setAttribute(n, v)", name, value);

        public Task<string> GetInnerTextAsync() => this.EvaluateFunctionAsync<string>("e => e.innerText");

        public Task ClickAsync() => this.EvaluateFunctionAsync("e => e.click()");

        public Task ScrollIntoViewIfNeededAsync(object options) => this.EvaluateFunctionAsync("e => e.scrollIntoView()");

        public Task EvaluateFunctionAsync(string script, params object[] args) => this.EvaluateFunctionAsync<object>(script, args);

        /// <summary>The element is the script's first argument, followed by args.</summary>
        public async Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            var values = args.Select(a => a is HtmlElement element ? element._handle : a).ToArray();
            return await Task.Run(() => this._handle.EvaluateFunctionAsync<T>(script, values));
        }
    }
}
