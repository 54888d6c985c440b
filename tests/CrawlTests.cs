using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class CrawlTests
    {
        [Fact]
        public void CrawlKeepsEachNewOfferOfEachListing()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                // The first listing loads no offers; the second page takes longer to walk than the gap before the next page.
                site.Add("/", Site.Results("[[], [1, 2, 3], [4]]"));
                site.Add("/api/offers", "none", Site.Offers(1, 2), Site.Offers(2, 3), Site.Offers(4));
                var plugin = Ui.Open("crawl", new Host());

                Ui.Call(() => Ui.Get<Button>(plugin.FrmPlugin, "BtnCrawl").PerformClick());
                // The stop button must be enabled as soon as the crawl starts, before any listing
                // loads.
                Assert.True(Ui.Call(() => Ui.Get<Button>(plugin.FrmPlugin, "stopCrawlBtn").Enabled));
                Ui.Until(() => Ui.Rows("DetailDto", "Ad").Length == 4, 90);

                // Offer 2 is served in two responses but kept once, so repeats across responses
                // must be dropped.
                Assert.Equal(new[] { "Offer 1", "Offer 2", "Offer 3", "Offer 4" }, Ui.Rows("DetailDto", "Ad"));
                Assert.Equal(new[] { "2026-12-01", "2026-12-02", "2026-12-03", "2026-12-04" }, Ui.Rows("DetailDto", "HandleDate"));
                // Each of the four queued responses is requested exactly once.
                Assert.Equal(4, site.Count("/api/offers"));
                Assert.Contains("\"3\":", File.ReadAllText("NeumBihCom/list.cache"));
                Assert.Empty(Ui.Errors);
                Ui.Call(() => plugin.PluginForm().Close());
            }
        }

        [Fact]
        public void ACrawlTextOfOneRestartsTheBrowserAtHomeAfterTheLastPage()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                site.Add("/", Site.Results("[[], []]"));
                var plugin = Ui.Open("restart", new Host());
                var form = plugin.FrmPlugin;
                // The browser's process id before the crawl, so a restart can be detected by a
                // changed id.
                int browser = Ui.Get<Process>(form, "process").Id;
                Ui.Call(() => Ui.Get<TextBox>(form, "crawlText").Text = "1");

                Ui.Call(() => Ui.Get<Button>(form, "BtnCrawl").PerformClick());
                // A new process id together with a second request for the home page shows that the
                // restart happened after the last page.
                Ui.Until(() => Ui.Get<Process>(form, "process").Id != browser && site.Count("/") == 2, 60);

                // The restarted browser must still be running, not merely replaced.
                Assert.False(Ui.Get<Process>(form, "process").HasExited);
                Assert.Empty(Ui.Errors);
                Ui.Call(() => plugin.PluginForm().Close());
            }
        }

        [Fact]
        public void StopCrawlEndsTheWalkBeforeTheNextListing()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                site.Add("/", Site.Results("[[], [1, 2]]"));
                site.Add("/api/offers", Site.Offers(1), Site.Offers(2));
                var plugin = Ui.Open("crawlstop", new Host());
                var form = plugin.FrmPlugin;

                Ui.Call(() => Ui.Get<Button>(form, "BtnCrawl").PerformClick());
                Ui.Until(() => site.Count("/api/offers") == 1, 60);
                Ui.Call(() => Ui.Get<Button>(form, "stopCrawlBtn").PerformClick());
                Ui.Until(() => Ui.Rows("DetailDto", "Ad").Length == 1, 20);
                // Gives the walk six seconds to reach the next listing, so an ignored stop would
                // show up as an extra offer request.
                System.Threading.Thread.Sleep(6000);

                Assert.False(Ui.Call(() => Ui.Get<Button>(form, "stopCrawlBtn").Enabled));
                // Only the first listing's offers were fetched, so stop took effect before the
                // second listing.
                Assert.Equal(1, site.Count("/api/offers"));
                Ui.Call(() => plugin.PluginForm().Close());
            }
        }
    }
}
