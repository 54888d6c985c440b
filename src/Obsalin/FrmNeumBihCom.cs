/*
 * A WinForms form drives an embedded WebView2 browser through the paged results of a property
 * listing site. It collects each listing's offer data from API responses captured by
 * RequestInterceptCommunicator and passes new offers to a DataService. BtnCrawl_Click starts
 * ScrollAndNextPage, which pages through the results and calls GetDetail on each page; GetDetail
 * calls GetList, then opens every listing and goes back. SpainhousesProcess must run first,
 * because it sets Driver and process and attaches the interceptor. The shared state is the
 * _commands queue, flushed by ExecuteCommand, the interceptor's captured-event list, which is
 * cleared after each listing, and stopCrawlBtn.Enabled, which serves as the run flag.
 */
using Obsalin.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin.Component;
using Obsalin.Shared.WebView2;
using WebView2.DevTools.Dom;
using Z.ExtensionMethods.Object.Common;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class FrmNeumBihCom : FrmWithCallBack
    {
        /// <summary>
        /// Because this is async void, callers cannot await it, and only exceptions raised inside
        /// the try reach the log below.
        /// </summary>
        public async void ScrollAndNextPage()
        {
            // Polls with no delay between reads until the cookie string contains "listings".
            while (true)
            {
                // ExecuteScriptAsync returns the result JSON-encoded, so the cookie arrives as a
                // quoted string; a substring test still works on it.
                var response = await webView21.ExecuteScriptAsync("document.cookie");

                if (response.Contains("listings"))
                    break;
            }

            // Setting the hash scrolls the page to the element whose id is plpResults.
            await webView21.ExecuteScriptAsync("location.hash='plpResults'");

            // temp.json always exists here, because the constructor writes "{}" when it is
            // missing. Convert.ToInt32 on the next line throws on non-numeric text, and this
            // happens before the try, so the catch and finally do not cover it.
            var limitedList = JsonConvert.DeserializeObject<Dictionary<int, List<DetailDto>>>(File.ReadAllText($"{_startPath}\\{_tempPath}"));
            var limitedNumber = Convert.ToInt32(limitedText.Text);

            try
            {

                while (true)
                {

                    // The trailing " i" makes the aria-label match case-insensitive. The loop ends
                    // when no such link exists or when its class contains "disabled".
                    var nextButton =
                        await FindSingleElement("#my-classio-results [aria-label='Next page' i][rel='next']");

                    if (nextButton == null)
                        break;

                    // 如果是disabled状态
                    if ((await nextButton.GetAttributeAsync("class")).IndexOf("disabled") > -1)
                         break;

                    // These three identical scroll scripts are queued here and run together as one
                    // script by ExecuteCommand.
                    AppendCommand($"window.scroll(0,document.body.scrollHeight);");
                    AppendCommand($"window.scroll(0,document.body.scrollHeight);");
                    AppendCommand($"window.scroll(0,document.body.scrollHeight);");
                    await ExecuteCommand();
                    await Task.Delay(2000);
                    // Each pass clicks the next-page link first and then walks the listings of the
                    // page that loads.
                    await nextButton.ClickAsync();
                    await Task.Delay(2000);

                    // The page's listings are walked before the 8-second delay and the next
                    // page click.
                    await GetDetail();
                    // The queue is usually empty at this point, because GetDetail flushes it after
                    // every listing; an empty queue runs nothing.
                    await ExecuteCommand();
                    await Task.Delay(8000);
                }
            }
            catch (Exception ex)
            {
                // The log folder lives under the application base directory, not the current
                // directory used for data files.
                var path = AppDomain.CurrentDomain.BaseDirectory + @"/logs";

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                File.AppendAllText(path + @"/log.txt", "\n" + "----------" + DateTime.Now.ToString() + "----------" + "\n" + "手机号码 " + "\n" + ex.Message + "\n" + ex.StackTrace);
                // Returning from the catch still runs the finally block.
                return;
            }
            finally
            {
                // When the text is 1, the browser process is killed and started again.
                // SpainhousesProcess is called without await, so the finally block ends before the
                // new browser is ready.
                if (crawlText.Text.ToInt() == 1)
                {
                    // 进入关网
                    process.Kill();

                    SpainhousesProcess();
                }
                else
                {
                    // 点击回到首页
                    await webView21.CoreWebView2.ExecuteScriptAsync("$('.logo-wrapper span:contains(Logo)').click()");
                }
            }
        }



        /// <summary>
        /// The returned elements are matched by the selector fragment in city.Text under the result
        /// list.
        /// </summary>
        public async Task<List<HtmlElement>> GetList()
        {
            bool hit = false;
            Random random = new Random();
            // Random.Next excludes its upper bound, so speed is 10 to 14. For example, speed 12
            // scrolls 4200 px up and down, then 50 px up and down, then 9 × 350 = 3150 px up and
            // down.
            int speed = random.Next(10, 15);

            // Scrolls to the bottom every 600 ms until GetHit finds the result list.
            while (hit == false)
            {
                await webView21.ExecuteScriptAsync(@"window.scroll(0, document.body.scrollHeight)");
            
                await Task.Delay(600);
                hit = await GetHit();
            }

            // 一下子滚动底部获取不到数据，于是模拟鼠标往上滚动触发数据
            // --------模拟滚动--------------------------------------------------------------
            for (int i = 0; i < speed; i++)
            {
                await webView21.CoreWebView2.ExecuteScriptAsync("window.scrollBy(0,-350)");
            }

            // --------移动到最底部--------------------------------------------------------
            for (int i = 0; i < speed; i++)
            {
                await webView21.CoreWebView2.ExecuteScriptAsync("window.scrollBy(0,350)");
            }
            // --------鼠标上滚几十像素--------------------------------------------------------
            for (int i = 0; i < 5; i++)
            {
                await webView21.CoreWebView2.ExecuteScriptAsync("window.scrollBy(0,-10)");
            }

            // --------鼠标下滚几十像素--------------------------------------------------------
            for (int i = 0; i < 5; i++)
            {
                await webView21.CoreWebView2.ExecuteScriptAsync("window.scrollBy(0,10)");
            }

            // --------恢复正常滚动--------------------------------------------------------
            for (int i = 0; i < speed - 3; i++)
            {
                await webView21.CoreWebView2.ExecuteScriptAsync("window.scrollBy(0,-350)");
            }

            // --------移动到最底部--------------------------------------------------------
            for (int i = 0; i < speed - 3; i++)
            {
                await webView21.CoreWebView2.ExecuteScriptAsync("window.scrollBy(0,350)");
            }

            // These images keep their real address in data-src; copying it to src makes them load.
            var antiCrawlerList = await FindMultipleElement("#my-classio-results div.row.list div[title=''].media-container > a > img");

            foreach (var element in antiCrawlerList)
            {

                var url = await element.GetAttributeAsync("data-src");
                await element.SetAttributeAsync("src", url);
            }



            // Interception starts before any listing is clicked, so the offers API responses of
            // the detail pages are captured.
            RequestInterceptCommunicator.Instance.StartIntercept();
            // city.Text is spliced verbatim into the CSS selector, so the text box must hold a
            // valid selector fragment.
            var resultList = await FindMultipleElement($"#my-classio-results div.row.list {city.Text}");

            return resultList;
        }

        /// <summary>
        /// Each listing is opened by clicking its link, its captured offers are read, and the
        /// browser goes back, which restores the results before the next element is used.
        /// </summary>
        public async Task GetDetail()
        {
            var resultList = await GetList();

            var limitedList = JsonConvert.DeserializeObject<Dictionary<int, List<DetailDto>>>(File.ReadAllText($"{_startPath}\\{_tempPath}"));
            var limitedNumber = Convert.ToInt32(limitedText.Text);

            foreach (var href in resultList)
            {
                // Clearing the stop button's Enabled state ends the walk before the next listing.
                if (!stopCrawlBtn.Enabled)
                    break;

                // X按钮关掉弹框，留下来有时候无法进入属性详情
                await webView21.ExecuteScriptAsync(@"
	                                                $(document).ready(function () {
		                                                $('a.closead').each(function (index) {
			                                                $(this).click();
		                                                });
	                                                });
                                                ");

                // 先点击href，获取href的地址
                var url = await href.GetAttributeAsync("href");

                // The page's csrf-token value is read before the click, and the loop below repeats
                // until the cookie contains it.
                var ping = await (await FindSingleElement("meta[name=csrf-token]")).GetAttributeAsync("content");

                while (true)
                {
                    // When no link with that href is found, ClickHrefByUrl does nothing and the
                    // loop retries after 2.5 s.
                    await ClickHrefByUrl(url);
                    await Task.Delay(2500);

                    var response = await webView21.ExecuteScriptAsync("document.cookie");

                    if (response.Contains(ping))
                        break;
                }
                
                await Task.Delay(500);


                try
                {
                    // With no captured offers response there is nothing to keep, and the walk
                    // still goes back to the results below.
                    if (!RequestInterceptCommunicator.Instance.inteceptEventList.TryGetValue("https://www.spainhouses.net/api/offers", out var list))
                        list = new List<OfferDto>();

                    foreach (var item in list)
                    {
                        // An OfferId already present in the map is skipped; otherwise it is
                        // recorded in the map before its row is built.
                        var map = _service.HandleRefPath($"{Environment.CurrentDirectory}/{_startPath}/list.cache");

                        var proId = item.OfferId;
                        if (map.ContainsKey(proId))
                        {
                            continue;
                        }

                        map[proId] = item;
						
                        // HandleDate keeps the text before the first 'T', so "YYYY-MM-DDThh:mm:ss"
                        // becomes "YYYY-MM-DD"; a value without a 'T' is kept whole.
                        var detailDto = new DetailDto
                        {
                            Ad = item.Title,
                            Quantity = "1",
                            CreateDate = DateTime.Now.ToString(),
                            HandleDate = item.CreateAt.Split('T').First()
                        };

                        // 调用方法把数据添加到buffer里面，缓冲层
                        _service.HandleInserAndUpdate<DetailDto>(detailDto);
                    }

                    // Clearing the list means the next listing's lookup sees only responses
                    // captured after this point.
                    RequestInterceptCommunicator.Instance.inteceptEventList.Clear();
                }
                catch (Exception e)
                {
                    var path = AppDomain.CurrentDomain.BaseDirectory + @"/logs";

                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);

                    File.AppendAllText(path + @"/intercept_log.txt", "\n" + "----------" + DateTime.Now.ToString() + "----------" + "\n" + "URL " + url + "\n" + e.Message + "\n" + e.StackTrace);
                    // Any failure here is logged with the listing URL, and the rest of this page
                    // is skipped once its offers are dropped and the results are shown again.
                    RequestInterceptCommunicator.Instance.inteceptEventList.Clear();
                    await webView21.CoreWebView2.ExecuteScriptAsync("history.back()");
                    break;
                }

                // Replaces history.go, pushState and replaceState with pass-through functions that
                // call the originals with the same arguments. Because this runs on every listing,
                // each run wraps the previous wrapper.
                await webView21.ExecuteScriptAsync(@"
            (function(history) {
				let originalPushState = history.pushState;
				let originalReplaceState = history.replaceState;
				let originalGoBack = history.go;
				let originalGo = history.go;

				history.go = function() {
					let result = originalGo.apply(history, arguments);
					return result;
				};

				history.pushState = function() {
					let result = originalPushState.apply(history, arguments);
					return result;
				};

				history.replaceState = function() {
					let result = originalReplaceState.apply(history, arguments);
					return result;
				};
			})(window.history || window.webkitHistory || window.mozHistory || window.msHistory);
        ");

                // Goes back to the results, scrolls to them again, flushes queued scripts and
                // waits 2 s before the next listing.
                await webView21.CoreWebView2.ExecuteScriptAsync("history.back()");

                await webView21.ExecuteScriptAsync("location.hash='plpResults'");
                await ExecuteCommand();
                await Task.Delay(2000);
            }
        }

        private const string HomeUrl = "https://www.spainhouses.net/";
        /// <summary>
        /// This relative folder holds temp.json, the session files and the DataService data.
        /// </summary>
        private const string _startPath = "NeumBihCom";
        private const string _tempPath = "temp.json";
        private readonly string ToolName = "NeumBihCom";

        public readonly Account Account;
        private readonly dynamic FrmMenu;
        private readonly DataService _service = new DataService(_startPath);
        /// <summary>
        /// Scripts queued by AppendCommand wait here until ExecuteCommand runs them.
        /// </summary>
        private readonly List<string> _commands = new List<string>();
        private WebView2Browser Browser;
        private DevToolsContext Driver;
        /// <summary>
        /// This is the WebView2 browser process; ScrollAndNextPage kills it when crawlText is 1.
        /// </summary>
        private Process process;

        public AppSession Session { get; }

        public AppResult Result { get; }

        /// <summary>
        /// For example, Code "A" and Id 7 give NeumBihCom/A_7.json.
        /// </summary>
        private string SessionPath => Path.Combine(_startPath, $"{this.Account.Code}_{this.Account.Id}.json");

        public FrmNeumBihCom(Account account, dynamic frmMenu)
        {
            this.InitializeComponent();
            this.Account = account;
            this.FrmMenu = frmMenu;
            // The folder and an empty JSON object are created up front, so later reads of
            // temp.json can deserialize it.
            Directory.CreateDirectory(_startPath);
            if (!File.Exists(Path.Combine(_startPath, _tempPath)))
                File.WriteAllText(Path.Combine(_startPath, _tempPath), "{}");
            // A saved session for this account is reused when present; otherwise a new one is
            // built with default settings.
            this.Session = File.Exists(this.SessionPath)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(this.SessionPath))
                : new AppSession(account.Code, this.ToolName, new AppSettings());
            this.Result = new AppResult(this.Session.Results);
            this.Browser = new WebView2Browser(this.webView21);
        }

        private async void FrmNeumBihCom_Load(object sender, EventArgs e)
        {
            // The browser must be ready before InitComponents runs.
            await this.SpainhousesProcess();
            this.InitComponents();
        }

        /// <summary>
        /// Starts the browser (a fresh one when the last one was killed) and opens the home page.
        /// </summary>
        private async Task SpainhousesProcess()
        {
            await this.webView21.EnsureCoreWebView2Async();
            // BrowserProcessId is unsigned and is cast to int for Process.GetProcessById.
            this.process = Process.GetProcessById((int)this.webView21.CoreWebView2.BrowserProcessId);
            this.Driver = new DevToolsContext(this.webView21.CoreWebView2);
            // The interceptor is attached to this WebView before the home page loads, and 30000 is
            // passed as the wait limit.
            RequestInterceptCommunicator.Instance.Attach(this.webView21);
            this.InitFilterUrls();
            await this.Browser.NavigateAndWaitAsync(HomeUrl, 30000);
        }

        private void BtnCrawl_Click(object sender, EventArgs e)
        {
            // Enabling the stop button doubles as the run flag that GetDetail checks. The crawl
            // runs as async void, so this handler returns at once.
            this.stopCrawlBtn.Enabled = true;
            this.timerSaveToDb.Enabled = true;
            this.ScrollAndNextPage();
        }

        private void stopCrawlBtn_Click(object sender, EventArgs e)
        {
            // Only GetDetail reads this flag; the page loop in ScrollAndNextPage does not, so
            // later pages still load and GetDetail stops at its first check.
            this.stopCrawlBtn.Enabled = false;
        }

        private Task<HtmlElement> FindSingleElement(string selector)
        {
            return WebView2Helper.FindElementSafe(this.Driver, selector, true);
        }

        private async Task<List<HtmlElement>> FindMultipleElement(string selector)
        {
            return (await this.Driver.QuerySelectorAllAsync(selector)).ToList();
        }

        private async Task ClickHrefByUrl(string url)
        {
            // The URL is placed inside single quotes in the selector. When no link matches,
            // nothing is clicked.
            var link = await this.FindSingleElement($"a[href='{url}']");
            if (link != null)
                await link.ClickAsync();
        }

        /// <summary>True once the result list is on the page.</summary>
        private async Task<bool> GetHit()
        {
            return await this.FindSingleElement("#my-classio-results div.row.list") != null;
        }

        private void AppendCommand(string command)
        {
            this._commands.Add(command);
        }

        /// <summary>Runs the queued scripts as one and empties the queue.</summary>
        private async Task ExecuteCommand()
        {
            // The queue is cleared before the await, so scripts appended while this one runs go
            // into the next batch.
            string script = string.Join(Environment.NewLine, this._commands);
            this._commands.Clear();
            if (script.Length > 0)
                await this.webView21.ExecuteScriptAsync(script);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }


}
