using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class RunTests
    {
        /// <summary>
        /// Zero detail intervals, so the run does not pause between listings.
        /// </summary>
        private static void NoWait(AppSession session)
        {
            session.Cfg.IntervalDetailMin = 0;
            session.Cfg.IntervalDetailMax = 0;
        }

        [Fact]
        public void StartScrapesEachResultLinkOnceIntoTheStoreAndTheSession()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                // Listing 1 appears twice on the page and must be scraped only once.
                site.Add("/", Site.Results("[[1, 2, 1]]"));
                var host = new Host();
                var plugin = Ui.Open("run", host, NoWait);
                var form = plugin.FrmPlugin;

                Ui.Call(() => plugin.Start());
                Assert.Equal("Stop", Ui.Call(() => Ui.Get<Button>(form, "BtnProses").Text));
                // The session, the leads and the store file change at different times, so all
                // three are awaited together.
                Ui.Until(() => !form.Session.IsProcessing && form.Result.Datas.All(x => x.Progres == 2) && Ui.Rows("Lead", "Url").Length == 2, 180);

                // Relative hrefs become absolute on the site's host, in page order, without the
                // repeat.
                Assert.Equal(new[] { "https://www.spainhouses.net/listing/1", "https://www.spainhouses.net/listing/2" }, form.Result.Datas.Select(x => x.Url));
                // The host is given the running count after each new lead.
                Assert.Equal(new[] { "1", "2" }, host.Counts);
                Assert.Equal(new[] { "2", "2" }, Ui.Rows("Lead", "Progres"));
                Assert.Equal(2, form.Session.JmlInsert);
                // A log line a target, one for the repeated link, one as the run ends.
                Assert.Equal(5, form.Session.Logs.Count);
                Assert.Equal("Start", Ui.Call(() => Ui.Get<Button>(form, "BtnProses").Text));
                Assert.Empty(Ui.Errors);
                Ui.Call(() => plugin.PluginForm().Close());

                // Not shown, so the session saved by the run is loaded rather than replaced.
                var reopened = Ui.Open("run", new Host(), show: false);
                Assert.Equal(2, reopened.FrmPlugin.Result.Datas.Count);
            }
        }

        [Fact]
        public void ProsesAgainStopsTheRunBeforeTheNextLead()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                site.Add("/", Site.Results("[[1, 2]]"));
                var plugin = Ui.Open("stop", new Host(), NoWait);
                var form = plugin.FrmPlugin;

                Ui.Call(() => plugin.Start());
                // Both targets are collected before the click, so the run is stopped before any
                // lead is scraped.
                Ui.Until(() => form.Session.Targets.Count == 2, 60);
                Ui.Call(() => Ui.Get<Button>(form, "BtnProses").PerformClick());
                // Gives a lead time to appear if the stop failed.
                Thread.Sleep(3000);

                Assert.False(form.Session.IsProcessing);
                Assert.Equal("Start", Ui.Call(() => Ui.Get<Button>(form, "BtnProses").Text));
                Assert.True(Ui.Call(() => Ui.Get<TextBox>(form, "Category").Enabled));
                Assert.Empty(form.Result.Datas);
                // The stopped state must also be saved.
                Assert.Contains("\"IsProcessing\":false", File.ReadAllText("NeumBihCom/stop_1.json"));
                Ui.Call(() => plugin.PluginForm().Close());
            }
        }

        [Fact]
        public void ExportWritesARowPerLeadThatExcelOpens()
        {
            Ui.Reset();
            var plugin = Ui.Open("export", new Host(), s =>
            {
                s.Results.Add(new Lead { Url = "https://www.spainhouses.net/listing/1", Name = "Casa \"Sol\", Madrid" });
                s.Results.Add(new Lead { Url = "https://www.spainhouses.net/listing/2", Phone = "612-345-678" });
            }, show: false);

            // ExportToExcel is private, so it is called through reflection with the target path.
            Ui.Call(() => typeof(FrmNeumBihCom).GetMethod("ExportToExcel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(plugin.FrmPlugin, new object[] { "NeumBihCom/export.csv" }));

            var lines = File.ReadAllLines("NeumBihCom/export.csv");
            // A header line, then one line per lead.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("\"Url\",\"Name\"", lines[0]);
            // Every field is quoted; quotes inside a value are doubled, and its comma stays inside
            // the quotes.
            Assert.StartsWith("\"https://www.spainhouses.net/listing/1\",\"Casa \"\"Sol\"\", Madrid\"", lines[1]);
            Assert.Contains("\"612-345-678\"", lines[2]);
        }
    }
}
