// Stands in for DevExpress.XtraBars.Forms.SubMenuControlForm: a borderless form that holds a menu control.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Forms
{
    public class SubMenuControlForm : Form
    {
        public SubMenuControlForm(BarManager manager, Control control, FormBehavior behavior)
        {
            Manager = manager;
            Behavior = behavior;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            if (control != null) { control.Dock = DockStyle.Fill; Controls.Add(control); }
        }

        public BarManager Manager { get; }
        public FormBehavior Behavior { get; }
    }
}
