using System.Threading.Tasks;

namespace Obsalin
{
    /// <summary>
    /// Each instance is bound to one account and owns that account's plugin form and its template
    /// window.
    /// </summary>
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;

        public readonly FrmTemplate FrmTemplate;

        public readonly FrmNeumBihCom FrmPlugin;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            // FrmPlugin must exist before FrmTemplate, because the template is given it.
            FrmPlugin = new FrmNeumBihCom(account, frmMenu);
            FrmTemplate = new FrmTemplate(account, frmMenu, this.FrmPlugin);
        }

        public string Name()
        {
            // The name is the account Code and Id joined by a separator decoded at run time.
            return Account.Code + Module1.SERT("䙶", 2095072859) + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        /// <summary>
        /// Nothing is awaited, so the returned task is already complete once FrmPlugin.Start
        /// returns.
        /// </summary>
        public async Task Start()
        {
            FrmPlugin.Start();
        }

        /// <summary>
        /// Stopping closes the plugin form rather than pausing it.
        /// </summary>
        public void Stop()
        {
            FrmPlugin.Close();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        public static string Token01()
        {
            return "ybf8858b458c8d56dbc37a11y1yfb83c";
        }

        public static string Token02()
        {
            return "yy6c6ycfd0fafc726dbc33a65e42316b";
        }

        public static string Token03()
        {
            return "y18098cad42y52cbcd2b23cde2935059";
        }

        public static string Token04()
        {
            return "cb08c20a367cba1a2f902bf0f37f56d9";
        }

        public static string Token05()
        {
            return "y7yf6bbyyfd989cb81975d911b373by3";
        }

        public static string Token06()
        {
            return "ebf9335e8432646d836d182f787dd20d";
        }

        public static string Token07()
        {
            return "ydc8b5e582160a15cf4c1b4c332accda";
        }

        public static string Token08()
        {
            return "d0331df93d3f6a9fe9dddff868f16674";
        }

        public static string Token09()
        {
            return "b0f93f730d35dca206b3f847f2f793cc";
        }

        public static string Token10()
        {
            return "yee6a5f8d7d96d8da6fa4f267f1aeb77";
        }

        public static string Token11()
        {
            return "y4896c5f7fde6c465ccd862f0772fad6";
        }

        public static string Token12()
        {
            return "dd4f28c54f1d5578a9f3291979bc754b";
        }
    }
}
