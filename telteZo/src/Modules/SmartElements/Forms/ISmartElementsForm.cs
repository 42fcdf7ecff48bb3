using System.Collections.Generic;
using System.Windows.Forms;
using telteZo.Modules.SmartElements.Elements;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// The floating edit bar of the selected smart elements, as the module drives it.
    /// </summary>
    public interface ISmartElementsForm
    {
        List<SmartElement> SmartElements { get; set; }
        bool Visible { get; set; }
        void Show(IWin32Window owner);
        void Close();
        void Hide();
    }
}
