// Example host: does the host program's part and no more. It makes an account and a plug-in for
// it, shows the plug-in's window and shows the data count the plug-in reports in its title.
using System;
using System.Windows.Forms;
using Obsalin;

namespace Example
{
    public class FrmMenu
    {
        public Form Window { get; set; }

        public void UpdateDataCount(Account account, string count)
        {
            this.Window.Text = $"{account.Code}: {count}";
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var menu = new FrmMenu();
            var plugin = new AppPlugin(new Account { Code = "demo", Id = 1 }, menu);
            menu.Window = plugin.PluginForm();
            Application.Run(plugin.PluginForm());
        }
    }
}
