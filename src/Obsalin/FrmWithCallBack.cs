using Sunny.UI;

namespace Obsalin
{
    /// <summary>
    /// Adds nothing to UIForm, so derived forms behave exactly like a UIForm.
    /// </summary>
    public class FrmWithCallBack : UIForm
    {
    }
}
