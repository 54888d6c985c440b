using System.Diagnostics;
using Xunit;

namespace Obsalin.Tests
{
    public class PluginTests
    {
        [Fact]
        public void HostShowsStartsAndStopsThePlugin()
        {
            Ui.Reset();
            var plugin = Ui.Open("host", new Host());

            Assert.StartsWith("host", plugin.Name());
            Assert.EndsWith("1", plugin.Name());
            // The inner form is hosted inside the form handed to the host.
            Assert.Same(plugin.PluginForm(), plugin.FrmPlugin.Parent);
            Assert.True(Ui.Call(() => plugin.FrmPlugin.Visible));
            // Showing the form starts a process, held in its private process field.
            Assert.False(Ui.Get<Process>(plugin.FrmPlugin, "process").HasExited);

            plugin.FrmPlugin.Session.JmlInsert = 4;
            plugin.FrmPlugin.Session.JmlUpdate = 3;
            plugin.FrmPlugin.Session.JmlIgnored = 2;
            // ResetCount sets all three counters back to zero.
            plugin.ResetCount();
            Assert.Equal(new[] { 0, 0, 0 }, new[] { plugin.FrmPlugin.Session.JmlInsert, plugin.FrmPlugin.Session.JmlUpdate, plugin.FrmPlugin.Session.JmlIgnored });

            Ui.Call(() => plugin.Stop());
            // Stop disposes only the inner form, so the host form is still closed afterwards.
            Assert.True(plugin.FrmPlugin.IsDisposed);
            Assert.Empty(Ui.Errors);
            Ui.Call(() => plugin.PluginForm().Close());
        }
    }
}
