using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>
    /// The window the host shows: it holds the plug-in form docked inside it.
    /// </summary>
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, FrmNeumBihCom frmPlugin)
        {
            this.Text = account.Code;
            this.ClientSize = frmPlugin.Size;
            frmPlugin.TopLevel = false;
            frmPlugin.FormBorderStyle = FormBorderStyle.None;
            frmPlugin.Dock = DockStyle.Fill;
            this.Controls.Add(frmPlugin);
            frmPlugin.Show();
        }
    }
}
