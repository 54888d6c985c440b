using System;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public static class WebView2Helper
    {
        /// <summary>
        /// The first element that matches, or null when none does or the selector is not valid;
        /// never throws. Unless silent, a failure is written to the debug log.
        /// </summary>
        public static async Task<HtmlElement> FindElementSafe(DevToolsContext driver, string selector, bool silent)
        {
            try
            {
                return await driver.QuerySelectorAsync(selector);
            }
            catch (Exception e)
            {
                if (!silent)
                    App.Debug(e.Message, nameof(FindElementSafe));
                return null;
            }
        }
    }
}
