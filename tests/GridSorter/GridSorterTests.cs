using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.GridSorter;
using telteZo.Modules.GridSorter.Controls;
using Tests.Start;
using Xunit;

namespace Tests.GridSorter
{
    /// <summary>
    /// The grid sorter: its cap on the number of slides, reordering slides by dragging, the
    /// picture export and the slide show started from it.
    /// </summary>
    [Collection("AddIn")]
    public class GridSorterTests
    {
        private readonly AddInHost host;

        public GridSorterTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Presentation NewPresentation(int slides)
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= slides; i++)
            {
                // Names make the order after a drag checkable.
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[4]).Name = "S" + i;
            }
            return pres;
        }

        [Fact]
        public void ADeckOverTheCapGetsAMessageInsteadOfTheSorter()
        {
            NewPresentation(12);
            // Twelve slides over a cap of 10; the cap is written back to 0 in finally.
            Settings.Write("capGridSorter", 10);
            try
            {
                bool told = false;
                // OK closes the message so the click returns.
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { told = true; form.DialogResult = DialogResult.OK; });
                host.Click("telteZo.GridSorter.ShowGridSorter-1");
                Assert.True(told);
                Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<GridSorterForm>());
            }
            finally
            {
                Settings.Write("capGridSorter", 0);
            }
        }

        private static void Mouse(Control control, string method, MouseButtons button, int x, int y)
        {
            // Calls the protected OnMouse… handler through reflection: one click, no wheel delta,
            // no real mouse input.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        /// <summary>Opens the sorter on the active deck and waits for its grid of thumbnails.</summary>
        private GridSorterControl OpenSorter(out GridSorterForm sorterForm)
        {
            // Cancels the style choice if that dialog comes up.
            AddInHost.WhenFormOpens<telteZo.Styles.SelectStyleForm>(form => form.DialogResult = DialogResult.Cancel);
            host.Click("telteZo.GridSorter.ShowGridSorter-1");
            sorterForm = System.Windows.Forms.Application.OpenForms.OfType<GridSorterForm>().Single();
            var grid = (GridSorterControl)sorterForm.Controls.Find("GridSorter", true).Single();
            var watch = Stopwatch.StartNew();
            // The grid becomes visible only later; DoEvents pumps messages meanwhile, and after 20
            // seconds the assertion below fails instead of hanging.
            while (!grid.Visible && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                System.Windows.Forms.Application.DoEvents();
            }
            Assert.True(grid.Visible);
            return grid;
        }

        [Fact]
        public void DraggingTheFirstSlideBehindTheLastReordersTheDeck()
        {
            var pres = NewPresentation(3);
            var grid = OpenSorter(out var sorterForm);

            // Thumbnails of 240 x 135 in cells 260 wide: the first slide's centre, then the right
            // half of the third.
            Mouse(grid, "OnMouseDown", MouseButtons.Left, 140, 87);
            // The third cell spans 520–780 with its centre at 650, so 740 is its right half.
            Mouse(grid, "OnMouseMove", MouseButtons.Left, 740, 87);
            Mouse(grid, "OnMouseUp", MouseButtons.Left, 740, 87);
            // OK applies the new order and closes the sorter.
            sorterForm.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();

            Assert.Equal(new[] { "S2", "S3", "S1" }, pres.Slides.Cast<Slide>().Select(s => s.Name));
            Assert.True(sorterForm.IsDisposed);
        }

        [Fact]
        public void ClientFriendlyPushesTheDetailSlidesInHiddenAndTurnsBack()
        {
            TestStyle.Install(host.App);
            try
            {
                var pres = host.App.Presentations.Add();
                // One slide of layout 1, then two of layout 2: the expected results below set the
                // first apart from the two detail slides.
                foreach (var layout in new[] { 1, 2, 2 })
                {
                    pres.Slides.AddSlide(pres.Slides.Count + 1, pres.SlideMaster.CustomLayouts[layout]);
                }
                telteZo.Styles.StyleManager.GetOrSelectStyle();
                // A ribbon control made by hand, passed straight to the toggle callbacks.
                var toggle = new AddInHost.RibbonControl("telteZo.GridSorter.ClientFriendly-1", "", host.App.ActiveWindow);
                host.AddIn.OnActionToggle(toggle, true);
                Assert.True(host.AddIn.GetPressed(toggle));
                var transitions = pres.Slides.Cast<Slide>().Select(s => s.SlideShowTransition).ToArray();
                Assert.Equal(new[] { PpEntryEffect.ppEffectPushLeft, PpEntryEffect.ppEffectPushUp, PpEntryEffect.ppEffectPushUp }.Select(e => (int)e), transitions.Select(t => (int)t.EntryEffect));
                Assert.Equal(new[] { 0.5f, 0.75f, 0.75f }, transitions.Select(t => t.Duration));
                Assert.Equal(new[] { MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoTrue }, transitions.Select(t => t.Hidden).ToArray());
                host.AddIn.OnActionToggle(toggle, false);
                Assert.False(host.AddIn.GetPressed(toggle));
                // The transitions read above are checked again; the test relies on them showing
                // the slides' state after the toggle is off.
                Assert.All(transitions, t => Assert.Equal(MsoTriState.msoFalse, t.Hidden));
                Assert.DoesNotContain((int)PpEntryEffect.ppEffectPushUp, transitions.Select(t => (int)t.EntryEffect));
            }
            finally
            {
                TestStyle.Remove();
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void TheSorterExportsItsGridAsAPictureAndStartsTheShow()
        {
            var pres = NewPresentation(3);
            var grid = OpenSorter(out var sorterForm);
            // A unique temp name, deleted in finally whatever the asserts do.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // The save dialog: the file name typed in and Save.
            AddInHost.WhenFormOpens<Form>(form =>
            {
                // The file name box is the combo whose text ends in .png.
                All(form).OfType<ComboBox>().First(c => c.Text.EndsWith(".png")).Text = file;
                ((Button)form.AcceptButton).PerformClick();
            }, form => form.GetType().Name == "DialogForm");
            sorterForm.Controls.Find("ExportButton", true).OfType<SimpleButton>().Single().PerformClick();
            try
            {
                using (var picture = new System.Drawing.Bitmap(file))
                {
                    // AutoScrollMinSize is the whole scrollable grid, so the picture must cover
                    // all of it, not just the visible part.
                    Assert.Equal(grid.AutoScrollMinSize, picture.Size);
                }
            }
            finally
            {
                System.IO.File.Delete(file);
            }

            // The host's show starts at the first slide; ended, its window closes.
            int position = 0;
            AddInHost.WhenFormOpens<Form>(show =>
            {
                // Read before Exit, while the show window still exists.
                position = pres.SlideShowWindow.View.CurrentShowPosition;
                pres.SlideShowWindow.View.Exit();
            }, show => show.Text == "Slide Show");
            sorterForm.Controls.Find("GridSlideShowButton", true).OfType<SimpleButton>().Single().PerformClick();
            // Starting the show disposes the sorter.
            Assert.True(sorterForm.IsDisposed);
            Assert.Equal(1, position);
        }
    }
}
