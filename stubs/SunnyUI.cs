// Stand-in for the Sunny.UI control library (not served): each control is a thin subclass of the
// Windows Forms control it resembles, with only the members this project calls.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIForm : Form
    {
        public void ShowSuccessDialog(string message, bool showMask)
        {
            MessageBox.Show(message, this.Text);
        }
    }

    public class UIEditForm : UIForm { }

    public class UITabControl : TabControl { }

    public class UITextBox : TextBox { }

    public class UILabel : Label { }

    public class UISymbolButton : Button { }

    public class UICheckBox : CheckBox { }

    public class UIComboBox : ComboBox { }

    public class UIProcessBar : ProgressBar { }
}
