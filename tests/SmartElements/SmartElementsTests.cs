using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Styles;
using telteZo.Modules.SmartElements.Forms;
using Tests.Start;
using Xunit;

namespace Tests.SmartElements
{
    /// <summary>
    /// Smart elements: inserting one from SmartElements.xml and its edit bar on selection.
    /// </summary>
    [Collection("AddIn")]
    public class SmartElementsTests : System.IDisposable
    {
        private readonly AddInHost host;
        /// <summary>
        /// The constructor overwrites these files. Their old contents are kept in before, and
        /// Dispose puts them back.
        /// </summary>
        private readonly string[] files = { Path.Combine(ProgramFolder.Customization, "Styles.xml"), Path.Combine(ProgramFolder.Root, "User", "Templates.xml") };
        private readonly string[] before;

        public SmartElementsTests(AddInHost host)
        {
            this.host = host;
            // One selectable style (with a template), so the element files are read without asking.
            var style = Path.Combine(ProgramFolder.Customization, "SE");
            Directory.CreateDirectory(style);
            Directory.CreateDirectory(Path.Combine(ProgramFolder.Root, "User"));
            // Read before the writes below, so Dispose restores what was there before this test
            // class ran.
            before = files.Select(f => File.Exists(f) ? File.ReadAllText(f) : null).ToArray();
            File.WriteAllText(Path.Combine(style, "t.pptx"), "");
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "Styles.xml"), "<rendavo><styles><style id=\"SE\" name=\"SE\" layoutIndex=\"1\"/></styles></rendavo>");
            File.WriteAllText(Path.Combine(ProgramFolder.Root, "User", "Templates.xml"), "<rendavo><templates><template styleId=\"SE\" name=\"T\" file=\"t.pptx\"/></templates></rendavo>");
            File.WriteAllText(Path.Combine(style, "SmartElements.xml"),
                "<rendavo><smartelements>" +
                "<smartelement id=\"HarveyBall\"><position left=\"100\" top=\"100\" width=\"24\" height=\"24\" alignment=\"1\"/></smartelement>" +
                "<smartelement id=\"PercentBar\"><position left=\"100\" top=\"200\" width=\"200\" height=\"20\" alignment=\"1\"/>" +
                "<elements><element name=\"background\"><fill foreColor=\"#FFFFFF\"/></element><element name=\"bar\"/></elements></smartelement>" +
                "<smartelement id=\"NumberBall\"><position left=\"200\" top=\"100\" width=\"30\" height=\"30\" alignment=\"5\"/></smartelement>" +
                "</smartelements></rendavo>");
            // Reloads the styles so the files just written take effect. Dispose reloads again
            // after restoring them.
            StyleManager.Initialize();
        }

        public void Dispose()
        {
            for (int i = 0; i < files.Length; i++)
            {
                // A file that did not exist before is deleted rather than left behind.
                if (before[i] == null) File.Delete(files[i]); else File.WriteAllText(files[i], before[i]);
            }
            StyleManager.Initialize();
        }

        private Slide NewSlide()
        {
            // Every test starts here, so each one runs with a valid license.
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            return slide;
        }

        [Fact]
        public void InsertHarveyBallBuildsTheGroupAtTheConfiguredPlace()
        {
            var slide = NewSlide();
            var before = slide.Shapes.Count;

            host.Click("telteZo.SmartElements.HarveyBall-1");

            Assert.Equal(before + 1, slide.Shapes.Count);
            var group = slide.Shapes[slide.Shapes.Count];
            Assert.Equal(MsoShapeType.msoGroup, group.Type);
            Assert.Equal("HarveyBall", group.Tags["rendavo_smart_element"]);
            // Alignment 1 places the group's left and top exactly at the configured position.
            Assert.Equal(new[] { 100f, 100f, 24f, 24f }, new[] { group.Left, group.Top, group.Width, group.Height });
            Assert.Equal(MsoTriState.msoTrue, group.LockAspectRatio);
            var arc = group.GroupItems.Cast<Shape>().Single(s => s.Name == "arc");
            Assert.Equal(0f, arc.Adjustments[2]);
        }

        [Fact]
        public void InsertNumberBallCentresItOnThePosition()
        {
            var slide = NewSlide();
            var before = slide.Shapes.Count;

            host.Click("telteZo.SmartElements.NumberBall-1");

            Assert.Equal(before + 1, slide.Shapes.Count);
            var ball = slide.Shapes[slide.Shapes.Count];
            Assert.Equal("NumberBall", ball.Tags["rendavo_smart_element"]);
            // Alignment 5 centres the ball on the position: 200 - 30/2 = 185 and 100 - 30/2 = 85.
            Assert.Equal(new[] { 185f, 85f }, new[] { ball.Left, ball.Top });
            Assert.Equal("1", ball.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void AKindWithoutAnInsertPathAddsNothing()
        {
            var slide = NewSlide();
            var before = slide.Shapes.Count;
            // The not-configured message closes; a kind without a parameterless constructor adds nothing.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);

            host.Click("telteZo.SmartElements.Map-1");

            Assert.Equal(before, slide.Shapes.Count);
        }

        [Fact]
        public void SelectingAPercentBarOpensItsBarWhichSetsThePercent()
        {
            var slide = NewSlide();
            host.Click("telteZo.SmartElements.PercentBar-1");
            var group = slide.Shapes[slide.Shapes.Count];
            int hwnd = host.App.HWND;
            // PowerPoint's main window, a real window in front here: the bar opens only over it.
            using (var window = new Form())
            {
                // Setting HWND and registering the PPTFrameClass class make this form count as
                // PowerPoint's main window.
                host.App.HWND = (int)window.Handle;
                Win32.Win32Stub.RegisterWindow(window.Handle, "PPTFrameClass", "PowerPoint");
                telteZo.Helpers.WindowHelpers.SetForegroundWindow(window.Handle);
                try
                {
                    group.Select();
                    // Selecting the group alone must open exactly one visible percent bar.
                    var bar = System.Windows.Forms.Application.OpenForms.OfType<PercentBarSmartElementsBar>().Single(f => f.Visible);
                    ((DevExpress.XtraEditors.SpinEdit)bar.Controls.Find("ValueEdit", true).Single()).Value = 30;

                    var items = group.GroupItems.Cast<Shape>().ToDictionary(s => s.Name);
                    // A value of 30 makes the bar 0.3 of the foreground's width, to 3 decimal
                    // places.
                    Assert.Equal(items["foreground"].Width * 0.3f, items["bar"].Width, 3);
                }
                finally
                {
                    // An empty selection closes the bar.
                    host.App.ActiveWindow.Selection.Unselect();
                    // Restoring HWND and unregistering the window keep later tests from treating
                    // this form as PowerPoint.
                    host.App.HWND = hwnd;
                    Win32.Win32Stub.UnregisterWindow(window.Handle);
                }
            }
        }

        /// <summary>
        /// What the selection change does, short of showing the bar over PowerPoint's window
        /// (Mono's Form.Show cannot take a host window as owner).
        /// </summary>
        private static SmartElementsBar Bar(Shape shape)
        {
            var element = telteZo.Modules.SmartElements.SmartElements.GetSmartElement(shape);
            // The element's FormType decides which bar class is built, for example
            // TableSmartElementsBar for a table.
            var bar = (SmartElementsBar)System.Activator.CreateInstance(element.FormType);
            ((ISmartElementsForm)bar).SmartElements = new System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.SmartElement> { element };
            // SmartElements is set first, so Initialize has the element to work on.
            bar.Initialize();
            return bar;
        }

        /// <summary>
        /// Each cell holds its row and column digits, for example "23" for row 2, column 3, so
        /// moved cells can be traced.
        /// </summary>
        private Shape Table(Slide slide, int rows, int columns)
        {
            var shape = slide.Shapes.AddTable(rows, columns, 10, 10, 300, 60);
            for (int r = 1; r <= rows; r++)
                for (int c = 1; c <= columns; c++)
                    shape.Table.Cell(r, c).Shape.TextFrame.TextRange.Text = $"{r}{c}";
            return shape;
        }

        private static void Click(Control bar, string name) =>
            // A click (PerformClick needs a shown bar).
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(bar.Controls.Find(name, true).Single(), new object[] { System.EventArgs.Empty });

        [Fact]
        public void TheTableBarSumsTheSelectedCellsIntoTheNextRowAndColumn()
        {
            // A 3 by 3 table with the top-left 2 by 2 block selected leaves row 3 and column 3
            // free for the sums.
            var shape = NewSlide().Shapes.AddTable(3, 3, 10, 10, 300, 90);
            var table = shape.Table;
            var numbers = new[,] { { "1", "2" }, { "3", "4.5" } };
            for (int r = 1; r <= 2; r++)
                for (int c = 1; c <= 2; c++)
                {
                    table.Cell(r, c).Shape.TextFrame.TextRange.Text = numbers[r - 1, c - 1];
                    table.Cell(r, c).Selected = true;
                }
            var bar = Bar(shape);
            // The sum form is confirmed with horizontal, vertical and grand totals all checked.
            AddInHost.WhenFormOpens<TableSmartElementsSum>(form =>
            {
                foreach (var box in new[] { "HorizontalCheckEdit", "VerticalCheckEdit", "GrandTotalCheckEdit" })
                    ((DevExpress.XtraEditors.CheckEdit)form.Controls.Find(box, true).Single()).Checked = true;
                ((Button)form.Controls.Find("OkButton", true).Single()).PerformClick();
            });

            Click(bar, "Table_Sum_ToolTip");

            // Row sums 1+2=3 and 3+4.5=7.5, column sums 1+3=4 and 2+4.5=6.5, grand total 10.5.
            Assert.Equal(new[] { "3", "7.5", "4", "6.5", "10.5" },
                new[] { (1, 3), (2, 3), (3, 1), (3, 2), (3, 3) }.Select(rc => table.Cell(rc.Item1, rc.Item2).Shape.TextFrame.TextRange.Text));
            bar.Dispose();
        }

        [Fact]
        public void TheTableBarSumsNumbersWrittenWithADecimalComma()
        {
            var shape = NewSlide().Shapes.AddTable(1, 3, 10, 10, 300, 30);
            var table = shape.Table;
            var numbers = new[] { "1.000,5", "2" };
            for (int c = 1; c <= 2; c++)
            {
                table.Cell(1, c).Shape.TextFrame.TextRange.Text = numbers[c - 1];
                table.Cell(1, c).Selected = true;
            }
            var bar = Bar(shape);
            AddInHost.WhenFormOpens<TableSmartElementsSum>(form =>
            {
                ((DevExpress.XtraEditors.CheckEdit)form.Controls.Find("HorizontalCheckEdit", true).Single()).Checked = true;
                ((Button)form.Controls.Find("OkButton", true).Single()).PerformClick();
            });

            Click(bar, "Table_Sum_ToolTip");

            // "1.000,5" reads as 1000.5, with the dot grouping thousands. Adding 2 gives 1002.5,
            // written back with a comma.
            Assert.Equal("1002,5", table.Cell(1, 3).Shape.TextFrame.TextRange.Text);
            bar.Dispose();
        }

        [Fact]
        public void TheTableBarTransposesAnUntaggedTable()
        {
            var slide = NewSlide();
            var bar = Bar(Table(slide, 2, 3));

            Assert.IsType<TableSmartElementsBar>(bar);
            Click(bar, "Table_Transpose_ToolTip");

            // The transposed table replaces the old one.
            var table = slide.Shapes.Cast<Shape>().Single(s => s.HasTable == MsoTriState.msoTrue).Table;
            // Two rows by three columns become three rows by two columns, and cell (r, c) now
            // holds the old (c, r).
            Assert.Equal((3, 2), (table.Rows.Count, table.Columns.Count));
            Assert.Equal(new[] { "11", "21", "12", "22", "13", "23" },
                new[] { (1, 1), (1, 2), (2, 1), (2, 2), (3, 1), (3, 2) }.Select(rc => table.Cell(rc.Item1, rc.Item2).Shape.TextFrame.TextRange.Text));
            bar.Dispose();
        }

        private Shape[] MoveRowDown(int row)
        {
            var slide = NewSlide();
            var shape = Table(slide, 3, 2);
            for (int c = 1; c <= 2; c++) shape.Table.Cell(row, c).Selected = true;
            var bar = Bar(shape);
            Click(bar, "Table_MoveRowsDown_ToolTip");
            bar.Dispose();
            // The table is looked up again from the slide rather than reused, because the bar may
            // have replaced the shape.
            var table = slide.Shapes.Cast<Shape>().Single(s => s.HasTable == MsoTriState.msoTrue).Table;
            return Enumerable.Range(1, 3).SelectMany(r => Enumerable.Range(1, 2).Select(c => table.Cell(r, c).Shape)).ToArray();
        }

        [Fact]
        public void TheTableBarMovesTheSelectedRowDown()
        {
            var cells = MoveRowDown(2);
            // Row 2 changes places with row 3, and row 1 stays put.
            Assert.Equal(new[] { "11", "12", "31", "32", "21", "22" }, cells.Select(c => c.TextFrame.TextRange.Text));
        }

        [Fact]
        public void TheHeaderRowStaysWithAWarning()
        {
            // Row 1 is the header. Trying to move it shows a warning, answered with OK, and the
            // table stays as it was.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
            var cells = MoveRowDown(1);
            Assert.Equal(new[] { "11", "12", "21", "22", "31", "32" }, cells.Select(c => c.TextFrame.TextRange.Text));
        }
    }
}
