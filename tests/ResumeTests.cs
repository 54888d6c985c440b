using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class ResumeTests
    {
        [Fact]
        public void ASavedLinksRunResumesWhenThePluginOpens()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                site.Add("/", Site.Results("[[1]]"));
                site.Add("/api/offers", Site.Offers(1, 2));
                // With "Links" as the last process, opening resumes the run without Start.
                var plugin = Ui.Open("resume", new Host(), s => s.LastProcess = "Links");
                var form = plugin.FrmPlugin;

                // "Stop" on the button means a run is in progress.
                Ui.Until(() => Ui.Get<Button>(form, "BtnProses").Text == "Stop", 30);
                Assert.False(Ui.Call(() => Ui.Get<TextBox>(form, "Category").Enabled));
                Assert.True(form.Session.IsProcessing);
                // The two offers from the API become two DetailDto rows.
                Ui.Until(() => Ui.Rows("DetailDto", "Ad").Length == 2, 60);
                Assert.Empty(Ui.Errors);
                Ui.Call(() => plugin.PluginForm().Close());
            }
        }

        [Fact]
        public void TheBrowserNeverRequestsAFilteredUrl()
        {
            Ui.Reset();
            using (var site = new Site())
            {
                site.Add("/", "<html><body><img src='/ads/banner.png'><img src='/logo.png'></body></html>");
                var plugin = Ui.Open("filter", new Host(), s => s.Cfg.FilterUrls = "/ads/");

                // Waiting for the allowed image first shows the page has loaded.
                Ui.Until(() => site.Count("/logo.png") == 1, 30);
                // Leaves time for any late request for the filtered image.
                Thread.Sleep(1000);
                Assert.Equal(0, site.Count("/ads/banner.png"));
                Ui.Call(() => plugin.PluginForm().Close());
            }
        }
    }
}
