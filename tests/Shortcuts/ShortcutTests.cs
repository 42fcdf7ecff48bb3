using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using telteZo;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Shortcuts;
using Tests.Start;
using Win32;
using Xunit;

namespace Tests.Shortcuts
{
    /// <summary>
    /// Keyboard shortcuts: assigned from a pane button's menu, pressed in the host window (the
    /// Windows stand-in feeds the key presses to the add-in's keyboard hook), removed again; and
    /// Shift+F4 repeating the last command.
    /// </summary>
    [Collection("AddIn")]
    public class ShortcutTests
    {
        /// <summary>
        /// Windows virtual-key codes for Shift, Ctrl, F4 and G.
        /// </summary>
        private const int VK_SHIFT = 0x10, VK_CONTROL = 0x11, VK_F4 = 0x73, VK_G = 0x47;

        private readonly AddInHost host;

        public ShortcutTests(AddInHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Presses the keys in order, then releases them in reverse, so the modifiers are still
        /// down when the last key arrives.
        /// </summary>
        private static void Press(params int[] keys)
        {
            foreach (var key in keys) Win32Stub.KeyEvent(key, true);
            foreach (var key in keys.Reverse()) Win32Stub.KeyEvent(key, false);
        }

        /// <summary>A slide with four rectangles after its placeholder, the first two selected.</summary>
        private Microsoft.Office.Interop.PowerPoint.Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            for (int i = 0; i < 4; i++)
            {
                slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10 + 60 * i, 10, 50, 50);
            }
            host.App.ActiveWindow.View.GotoSlide(1);
            // Shapes 2 and 3 are the first two rectangles after the placeholder. Grouping them
            // turns five shapes into four.
            slide.Shapes.Range(new object[] { 2, 3 }).Select();
            return slide;
        }

        private static TaskPaneButton PaneButton(string id)
        {
            // Walks the whole control tree, because a pane button can sit at any depth.
            Control[] all(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x))).ToArray();
            return all(TaskPaneManager.GetCurrentTaskPane()).OfType<TaskPaneButton>().Single(b => b.Id == id);
        }

        [Fact]
        public void AssignedShortcutRunsTheCommandUntilRemoved()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var slide = NewSlide();
            var button = PaneButton("ObjectsGroup");
            AddInHost.WhenFormOpens<AssignShortcutForm>(form =>
            {
                form.Controls.Find("CtrlEdit", true).OfType<CheckEdit>().Single().Checked = true;
                form.Controls.Find("KeyEdit", true).OfType<ComboBoxAutoWidth>().Single().EditValue = "G";
                form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
            });
            // The first menu item opens the assign form. The handler above checks Ctrl, picks G
            // and confirms.
            button.ContextMenu.Items[0].PerformClick();
            Assert.Equal("Native.ObjectsGroup", Globals.ShortcutManager.Shortcuts.Single(s => s.Ctrl && s.Key == Keys.G).Command);

            Press(VK_CONTROL, VK_G);
            Assert.Equal(4, slide.Shapes.Count);

            AddInHost.WhenFormOpens<telteZo.Forms.Message>(message => message.Close());
            // The second menu item removes the shortcut after showing a message, which is closed
            // here.
            button.ContextMenu.Items[1].PerformClick();
            slide.Shapes.Range(new object[] { 2, 3 }).Select();
            Press(VK_CONTROL, VK_G);
            // A working Ctrl+G would group again and leave three shapes. Four shows the keys now
            // do nothing.
            Assert.Equal(4, slide.Shapes.Count);
        }

        [Fact]
        public void ShiftF4RepeatsTheLastCommand()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var slide = NewSlide();
            // Runs the command once, so Shift+F4 has a last command to repeat.
            host.Click("telteZo.Native.ObjectsGroup-1");
            Assert.Equal(4, slide.Shapes.Count);

            slide.Shapes.Range(new object[] { 2, 3 }).Select();
            Press(VK_SHIFT, VK_F4);
            // The repeat groups the reselected pair as well, so five shapes become four and then
            // three.
            Assert.Equal(3, slide.Shapes.Count);
        }
    }
}
