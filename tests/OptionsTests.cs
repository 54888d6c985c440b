using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class OptionsTests
    {
        private static T Box<T>(Form dialog, string name) => Ui.Get<T>(dialog, name);

        [Fact]
        public void OptionsShowStoreAndResetTheSettings()
        {
            Ui.Reset();
            // Saved values that the dialog must show when it opens.
            var plugin = Ui.Open("options", new Host(), s => { s.Cfg.Username = "ann"; s.Cfg.IntervalDetailMax = 9; });

            Ui.Post(() => Ui.Get<Button>(plugin.FrmPlugin, "BtnOtherOptions").PerformClick());
            // Waits for the loaded Username, not just for the dialog, so the fields are filled
            // before they are read.
            Ui.Until(() => Application.OpenForms.OfType<FrmNeumBihComSetting>().Any(f => Box<TextBox>(f, "Username").Text == "ann"), 10);
            var dialog = Ui.Call(() => Application.OpenForms.OfType<FrmNeumBihComSetting>().First());
            Assert.Equal("9", Ui.Call(() => Box<TextBox>(dialog, "IntervalDetailMax").Text));
            // PhoneFormat is not set by setup, so this is what the dialog shows for new
            // AppSettings.
            Assert.Equal("999-999-9999", Ui.Call(() => Box<ComboBox>(dialog, "PhoneFormat").Text));

            Ui.Call(() =>
            {
                Box<TextBox>(dialog, "Username").Text = "bob";
                Box<TextBox>(dialog, "Password").Text = "secret";
                Box<TextBox>(dialog, "IntervalListMin").Text = "3";
                Box<TextBox>(dialog, "FilterUrls").Text = "/ads/";
                Box<TextBox>(dialog, "FilterPhoneInitial").Text = "6";
            });
            // Edits reach the session's settings at once, without a save step.
            var cfg = plugin.FrmPlugin.Session.Cfg;
            Assert.Equal(new object[] { "bob", 3, "/ads/", "6" }, new object[] { cfg.Username, cfg.IntervalListMin, cfg.FilterUrls, cfg.FilterPhoneInitial });
            // The password is not kept as typed, yet the reopened dialog below shows it as typed.
            Assert.NotEqual("secret", cfg.Password);
            string info = Ui.Call(() => Box<Label>(dialog, "FilterPhoneInitialInfo").Text);
            Assert.Contains("6", info);
            Assert.EndsWith(CT.Current.PhoneInitial, info);
            Ui.Call(() => Box<TextBox>(dialog, "FilterPhoneInitial").Text = "");
            // With the filter cleared, the label keeps only the part from two characters before
            // the country's initial.
            Assert.Equal(info.Substring(info.IndexOf(CT.Current.PhoneInitial) - 2), Ui.Call(() => Box<Label>(dialog, "FilterPhoneInitialInfo").Text));
            Ui.Call(() => dialog.Close());
            // Closing writes the session file, possibly after Close returns, so the file is
            // polled.
            Ui.Until(() => File.ReadAllText("NeumBihCom/options_1.json").Contains("\"Username\":\"bob\""), 10);
            Assert.Empty(Ui.Errors);
            Ui.Call(() => plugin.PluginForm().Close());

            // Not shown and no setup, so the file written by the first form is loaded rather than
            // overwritten.
            var restarted = Ui.Open("options", new Host(), show: false);
            var again = Ui.Call(() => new FrmNeumBihComSetting(restarted.FrmPlugin.Session));
            Ui.Call(() => again.Show());
            Ui.Until(() => Box<TextBox>(again, "Username").Text == "bob", 10);
            Assert.Equal("secret", Ui.Call(() => Box<TextBox>(again, "Password").Text));
            Assert.Equal("3", Ui.Call(() => Box<TextBox>(again, "IntervalListMin").Text));

            // Reset puts AppSettings defaults into the session itself.
            Ui.Call(() => Box<Button>(again, "BtnReset").PerformClick());
            cfg = restarted.FrmPlugin.Session.Cfg;
            var defaults = new AppSettings();
            Assert.Equal(new object[] { defaults.Username, defaults.Password, defaults.IntervalListMin, defaults.FilterUrls, defaults.PhoneFormat },
                new object[] { cfg.Username, cfg.Password, cfg.IntervalListMin, cfg.FilterUrls, cfg.PhoneFormat });
            Ui.Call(() => again.Close());
        }
    }
}
