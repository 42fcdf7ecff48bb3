using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Styles;
using telteZo.Modules.WaterfallWizard;
using Tests.Start;
using Xunit;

namespace Tests.WaterfallWizard
{
    /// <summary>
    /// WaterfallWizard on the stand-in PowerPoint: a waterfall built from Waterfall.xml, then edited
    /// through its overlay's commands.
    /// </summary>
    [Collection("AddIn")]
    public class WaterfallWizardTests : System.IDisposable
    {
        private const string Config = "<rendavo>" +
            "<waterfall layoutId=\"l1\" colorschemeId=\"c1\" magnitude=\"0\">" +
            "<columns><column label=\"Start\"/><column label=\"Up\"/><column label=\"Down\"/><column label=\"End\"/></columns>" +
            "<data><series label=\"S1\"><point value=\"100\"/><point value=\"20\" labelPosition=\"1\"/><point value=\"-30\"/><point value=\"e\"/></series></data><diffArrows/>" +
            "</waterfall>" +
            "<layouts><layout id=\"l1\" name=\"One\">" +
            "<standard><font name=\"Arial\" size=\"10\" color=\"#000000\"/></standard>" +
            "<axes><axis type=\"1\"><gridlinesMajor visible=\"0\"/><gridlinesMinor visible=\"0\"/></axis>" +
            "<axis type=\"2\"><gridlinesMajor visible=\"0\"/><gridlinesMinor visible=\"0\"/><title text=\"EUR\"/></axis></axes>" +
            "<legend visible=\"0\" position=\"3\"/><chartlabels><line/></chartlabels><totallabels/><labelsformat/><totaldiff><label><line/></label></totaldiff><leveldiff><label><line/></label></leveldiff><cagr><label><line/></label></cagr><valueline><line/><arrow><line/></arrow><label><line/></label></valueline>" +
            "<colorschemes><colorscheme id=\"c1\"><color value=\"#4472C4\"/><color value=\"#ED7D31\"/><color auto=\"total\" value=\"#808080\"/></colorscheme>" +
            "<colorscheme id=\"c2\" name=\"Red\"><color value=\"#FF0000\"/></colorscheme></colorschemes>" +
            "</layout>" +
            "<layout id=\"l2\" name=\"Two\"><standard><font name=\"Arial\" size=\"12\"/></standard><axes/><chartlabels><line/></chartlabels>" +
            "<colorschemes><colorscheme id=\"c3\"><color value=\"#00FF00\"/></colorscheme></colorschemes></layout></layouts></rendavo>";

        private readonly AddInHost host;

        public WaterfallWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "Waterfall.xml"), Config);
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "ColorPalette.xml"), "<rendavo><palette columns=\"10\"><group rows=\"1\" columns=\"1\" name=\"g\"><color rgb=\"#00FF00\" name=\"Green\"/></group></palette></rendavo>");
            var xStyle = new XmlDocument();
            xStyle.LoadXml("<style id=\"wf\" name=\"Waterfall\" layoutIndex=\"0\"/>");
            StyleManager.Styles["wf"] = new Style(xStyle.DocumentElement, false);
            xStyle.DocumentElement.SetAttribute("id", "wf2");
            StyleManager.Styles["wf2"] = new Style(xStyle.DocumentElement, false);
        }

        public void Dispose()
        {
            // the chart's workbook closes once no redraw of an edit is pending
            var watch = System.Diagnostics.Stopwatch.StartNew();
            Overlay?.CloseContextMenu();
            while (Overlay != null && !Overlay.Waterfall.CloseExcelFromPP(false) && watch.Elapsed < System.TimeSpan.FromSeconds(5))
                System.Windows.Forms.Application.DoEvents();
            telteZo.Modules.WaterfallWizard.WaterfallWizard.CloseOverlay();
            // set when a selection opens the overlay, cleared by the click it replays (which the stand-in does not deliver)
            telteZo.Modules.WaterfallWizard.WaterfallWizard.ppMouseClick = false;
            File.Delete(Path.Combine(ProgramFolder.Customization, "Waterfall.xml"));
            File.Delete(Path.Combine(ProgramFolder.Customization, "ColorPalette.xml"));
            StyleManager.Styles.Remove("wf");
            StyleManager.Styles.Remove("wf2");
        }

        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            pres.Tags.Add(StyleManager.STYLE_TAG, "wf");
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            slide.Select();
            // the whole slide on the (virtual) screen, for clicks on the chart
            host.App.ActiveWindow.View.Zoom = 40;
            return slide;
        }

        private static Shape Waterfall(Slide slide) => slide.Shapes.Cast<Shape>().Single(s => s.Name == "rendavo_waterfall");

        private static object[] Values(Series series)
        {
            var values = (System.Array)series.Values;
            return Enumerable.Range(1, values.Length).Select(i => values.GetValue(i)).ToArray();
        }

        [Fact]
        public void BuildUpDrawsTheWaterfallFromTheStyleData()
        {
            var slide = NewSlide();
            host.Click("telteZo.WaterfallWizard.BuildUp-1", "");

            var shape = Waterfall(slide);
            Assert.Equal(new[] { 30f, 100f, 400f, 350f }, new[] { shape.Left, shape.Top, shape.Width, shape.Height });
            var chart = shape.Chart;
            Assert.Equal(XlChartType.xlColumnStacked, chart.ChartType);
            var xml = new XmlDocument();
            xml.LoadXml(shape.Tags["rendavo_waterfall"]);
            Assert.Equal("1", ((XmlElement)xml.SelectSingleNode("/rendavo/waterfall")).GetAttribute("chartBuild"));
            Assert.Equal(new[] { 1, 0 }, new[] { chart.ChartStyle, chart.HasLegend ? 1 : 0 });
            // only the chosen layout is kept; the value axis' automatic scale (0 to 150 by 50) is recorded
            Assert.Equal(1, xml.SelectNodes("/rendavo/layouts/layout").Count);
            Assert.Equal(new[] { "0", "50" }, new[] { xml.SelectSingleNode("//axes/axis[@type='2']/@minimumScaleAuto").Value, xml.SelectSingleNode("//axes/axis[@type='2']/@majorUnitAuto").Value });
            // stacked: the base under the fall and the end total, the rises and falls above it
            SeriesCollection series = chart.SeriesCollection();
            Assert.Equal(2, series.Count);
            Assert.Equal(new object[] { 100d, 100d, 90d, 90d }, Values(series.Item(1)));
            Assert.Equal(new object[] { 0d, 20d, 30d, 0d }, Values(series.Item(2)));
        }

        private static WaterfallOverlay Overlay => telteZo.Modules.WaterfallWizard.WaterfallWizard.Overlay;

        /// <summary>Clicks an item of one of the overlay's context menus, as the user does.</summary>
        private static void ClickMenu(string menu, string item)
        {
            var strip = (ContextMenuStrip)typeof(WaterfallOverlay).GetField(menu, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Overlay);
            strip.Items[item].PerformClick();
        }

        /// <summary>Opens a submenu of the overlay's context menu and clicks its item with this tag.</summary>
        private static void ClickSubmenu(string item, string tag, string menuField = "contextMenu")
        {
            var strip = (ContextMenuStrip)typeof(WaterfallOverlay).GetField(menuField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Overlay);
            var menu = (ToolStripMenuItem)strip.Items[item];
            typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(menu, new object[] { System.EventArgs.Empty });
            menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => Equals(i.Tag, tag)).PerformClick();
        }

        /// <summary>
        /// A click of the mouse on the overlay at a place of the chart (in points from its top-left
        /// corner): the pointer moves there, then the button goes down and up.
        /// </summary>
        private void ClickChart(Shape shape, double x, double y, MouseButtons button = MouseButtons.Left)
        {
            var wnd = host.App.ActiveWindow;
            var at = new System.Drawing.Point(wnd.PointsToScreenPixelsX(shape.Left + (float)x), wnd.PointsToScreenPixelsY(shape.Top + (float)y));
            Mouse("OnMouseDown", at, button);
            Mouse("OnMouseUp", at, button);
        }

        /// <summary>The pointer moves to a screen position and the overlay gets the mouse event there.</summary>
        private static void Mouse(string method, System.Drawing.Point at, MouseButtons button)
        {
            // WinForms reports the format bars of closed menus as hidden; Mono only once a menu was shown
            foreach (var field in typeof(WaterfallOverlay).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Where(f => f.FieldType == typeof(ToolStripControlHost)))
                if (field.GetValue(Overlay) is ToolStripControlHost bar && bar.Owner?.Visible != true)
                    bar.Control.Visible = false;
            Cursor.Position = at;
            var client = Overlay.PointToClient(at);
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Overlay, new object[] { new MouseEventArgs(button, 1, client.X, client.Y, 0) });
        }

        /// <summary>Opens the axis menu by a right click just right of the value axis, halfway down.</summary>
        private void RightClickValueAxis(Shape shape, Axis axis)
        {
            ClickChart(shape, axis.Left + axis.Width + 3, shape.Chart.ChartArea.Top + axis.Top + axis.Height / 2, MouseButtons.Right);
        }

        /// <summary>A click on the middle of point index of a chart series.</summary>
        private void ClickPoint(Shape shape, int series, int index, MouseButtons button = MouseButtons.Left)
        {
            var point = shape.Chart.SeriesCollection(series).Points(index);
            ClickChart(shape, point.Left + point.Width / 2, point.Top + point.Height / 2, button);
        }

        /// <summary>Opens the dropdown of an item of one of the overlay's context menus and clicks its entry that matches.</summary>
        private static void ClickDropDown(string menu, string item, System.Func<ToolStripItem, bool> entry)
        {
            var strip = (ContextMenuStrip)typeof(WaterfallOverlay).GetField(menu, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Overlay);
            var dropDown = ((ToolStripMenuItem)strip.Items[item]).DropDown;
            typeof(ToolStripDropDown).GetMethod("OnOpening", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dropDown, new object[] { new System.ComponentModel.CancelEventArgs() });
            dropDown.Items.Cast<ToolStripItem>().First(entry).PerformClick();
        }

        /// <summary>Opens a submenu of the overlay's context menu and presses the mouse on its entry with this tag.</summary>
        private static void PressSubmenu(string item, string tag)
        {
            var strip = (ContextMenuStrip)typeof(WaterfallOverlay).GetField("contextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Overlay);
            var menu = (ToolStripMenuItem)strip.Items[item];
            typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(menu, new object[] { System.EventArgs.Empty });
            var entry = menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => Equals(i.Tag, tag));
            typeof(ToolStripItem).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(entry, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        }

        private static string[] Labels(Shape shape, string prefix) => shape.Chart.Shapes.Cast<Shape>().Where(s => s.Name.StartsWith(prefix)).Select(s => s.TextFrame2.TextRange.Text).ToArray();

        private static int Fill(Shape shape, int series, int point) => shape.Chart.SeriesCollection(series).Points(point).Format.Fill.ForeColor.RGB;

        private static XmlElement WaterfallXml(Shape shape)
        {
            var xml = new XmlDocument();
            xml.LoadXml(shape.Tags["rendavo_waterfall"]);
            return (XmlElement)xml.SelectSingleNode("/rendavo/waterfall");
        }

        private Shape Build(string id = "BuildUp")
        {
            var slide = NewSlide();
            host.Click("telteZo.WaterfallWizard." + id + "-1", "");
            return Waterfall(slide);
        }

        [Fact]
        public void BuildDownIsRecordedOnTheChart()
        {
            var shape = Build("BuildDown");
            Assert.Equal("2", WaterfallXml(shape).GetAttribute("chartBuild"));
        }

        [Fact]
        public void WithoutWaterfallXmlTheUserIsTold()
        {
            File.Delete(Path.Combine(ProgramFolder.Customization, "Waterfall.xml"));
            var slide = NewSlide();
            var shown = false;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { shown = true; form.DialogResult = DialogResult.OK; });
            host.Click("telteZo.WaterfallWizard.BuildUp-1", "");
            Assert.True(shown);
            Assert.Empty(slide.Shapes.Cast<Shape>().Where(s => s.Name == "rendavo_waterfall"));
        }

        [Fact]
        public void AColourSchemeRecoloursTheColumns()
        {
            var shape = Build();
            ClickSubmenu("ColorSchemesMenu", "c2");
            Assert.Equal("c2", WaterfallXml(shape).GetAttribute("colorschemeId"));
            Assert.Equal(0x0000FF, Fill(shape, 1, 1));
        }

        [Fact]
        public void ALayoutReplacesTheChartsLayout()
        {
            var shape = Build();
            ClickSubmenu("Layouts", "l2");
            var xml = WaterfallXml(shape);
            Assert.Equal("l2", xml.GetAttribute("layoutId"));
            Assert.Equal("Two", ((XmlElement)xml.OwnerDocument.SelectSingleNode("/rendavo/layouts/layout")).GetAttribute("name"));
        }

        [Fact]
        public void AChartOfAnotherStyleTakesThePresentationsStyleWhenChosen()
        {
            var shape = Build();
            telteZo.Modules.WaterfallWizard.WaterfallWizard.CloseOverlay();
            host.App.ActivePresentation.Tags.Add(StyleManager.STYLE_TAG, "wf2");
            AddInHost.WhenFormOpens<StyleSelector>(form =>
            {
                ((DevExpress.XtraEditors.CheckEdit)form.Controls.Find("NewStyleCheck", true)[0]).Checked = true;
                ((DevExpress.XtraEditors.SimpleButton)form.Controls.Find("ApplyButton", true)[0]).PerformClick();
            });
            shape.Select();
            Assert.Equal("wf2", shape.Tags["rendavo_waterfall_style_id"]);
        }

        [Fact]
        public void APaletteColourRecoloursTheClickedSeries()
        {
            var shape = Build();
            ClickPoint(shape, 1, 1, MouseButtons.Right);
            ClickDropDown("seriesContextMenu", "Color", i => (i.Tag as WaterfallColor)?.Value == "#00FF00");

            // the first click takes the whole data series: its rise and fall too, not the total
            Assert.Equal(new[] { 0x00FF00, 0x00FF00, 0x00FF00 }, new[] { Fill(shape, 1, 1), Fill(shape, 2, 2), Fill(shape, 2, 3) });
            Assert.NotEqual(0x00FF00, Fill(shape, 1, 4));
        }

        [Fact]
        public void PointLabelsAreDeletedAndAddedAll()
        {
            var shape = Build();
            Assert.Equal(3, Labels(shape, "rendavo_wf_lbl_S").Length);

            PressSubmenu("LabelsGeneral", "DeleteAll");
            Assert.Empty(Labels(shape, "rendavo_wf_lbl_S"));
            Assert.Equal("0", WaterfallXml(shape).SelectSingleNode("data/@chartLabelsVisible").Value);

            PressSubmenu("LabelsGeneral", "AddAll");
            Assert.Equal(new[] { "100", "20", "30" }, Labels(shape, "rendavo_wf_lbl_S").OrderByDescending(t => t.Length).ThenBy(t => t).ToArray());
        }

        [Fact]
        public void TheFormatBarOfAllLabelsMakesThemBold()
        {
            var shape = Build();
            var strip = (ContextMenuStrip)typeof(WaterfallOverlay).GetField("contextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Overlay);
            var menu = (ToolStripMenuItem)strip.Items["LabelsGeneral"];
            typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(menu, new object[] { System.EventArgs.Empty });
            var bar = (FormatBar)menu.DropDownItems.OfType<ToolStripControlHost>().Single().Control;
            ((DevExpress.XtraEditors.CheckButton)bar.Controls.Find("Bold", true)[0]).PerformClick();

            var labels = shape.Chart.Shapes.Cast<Shape>().Where(x => x.Name.StartsWith("rendavo_wf_lbl_S")).ToList();
            Assert.Equal(3, labels.Count);
            Assert.All(labels, l => Assert.Equal(MsoTriState.msoTrue, l.TextFrame2.TextRange.Font.Bold));
            Assert.All(WaterfallXml(shape).SelectNodes("data/series/point[@label]").Cast<XmlElement>(), p => Assert.Contains("<b>", p.GetAttribute("label")));
        }

        [Fact]
        public void KeysReleasedInTheLabelsTextPopUpReachIt()
        {
            var shape = Build();
            bool eaten = true;
            ClickPoint(shape, 1, 1, MouseButtons.Right);
            AddInHost.WhenFormOpens<WaterfallSetTextForm>(form =>
            {
                Win32.Win32Stub.KeyEvent(0x41, true);
                eaten = Win32.Win32Stub.KeyEvent(0x41, false);
                Win32.Win32Stub.KeyEvent(0x1B, true);
                Win32.Win32Stub.KeyEvent(0x1B, false);
            });
            // the pop-up is owned by PowerPoint's main window, a real window here
            int hwnd = host.App.HWND;
            using (var window = new Form())
            {
                host.App.HWND = (int)window.Handle;
                try
                {
                    ClickMenu("seriesContextMenu", "Labels_Set");
                }
                finally
                {
                    host.App.HWND = hwnd;
                }
            }
            Assert.False(eaten);
        }

        [Fact]
        public void TotalLabelsShowEachColumnsSumAndAreDeletedAll()
        {
            var shape = Build();
            Assert.Equal(new[] { "100.0", "20.0", "-30.0", "90.0" }, Labels(shape, "rendavo_wf_lbl_total_"));

            PressSubmenu("TotalLabelsGeneral", "DeleteAll");
            Assert.Empty(Labels(shape, "rendavo_wf_lbl_total_"));
            Assert.Equal("0", WaterfallXml(shape).SelectSingleNode("columns/@totalLabelsVisible").Value);
        }

        [Fact]
        public void DifferenceArrowsJoinTheTotalsAndTheValueLineSnapsToTheScale()
        {
            var shape = Build();
            ClickPoint(shape, 1, 1, MouseButtons.Right);
            ClickMenu("seriesContextMenu", "TotalDifferenceArrowMenu");
            ClickPoint(shape, 1, 1, MouseButtons.Right);
            ClickMenu("seriesContextMenu", "CagrDifferenceArrowMenu");
            ClickPoint(shape, 2, 2, MouseButtons.Right);
            ClickMenu("seriesContextMenu", "LevelDifferenceArrowMenu");
            ClickChart(shape, 300, 25, MouseButtons.Right);
            ClickMenu("contextMenu", "LineValueArrowMenu");

            // Start 100 to End 90: -10 and -10 %; over the two steps between them -5.13 % a year;
            // the rise of 20 on its own; the value line where the click was (near 137), on a step of 5
            string Diff(string name, string attribute) => WaterfallXml(shape).SelectSingleNode("diffArrows/diff[@name='" + name + "']/@" + attribute)?.Value;
            Assert.Equal(new[] { "-10.0000", "-10.0000" }, new[] { Diff("1_4", "value"), Diff("1_4", "procent") });
            Assert.Equal("-5.1317", Diff("cagr_1_4", "procent"));
            Assert.Equal("20.0000", Diff("S2P2_Bottom_S2P2_Top_N4_RM", "value"));
            Assert.Contains(Labels(shape, "rendavo_wf_range_value_lbl_").Single(), new[] { "135", "140" });
            Assert.NotEmpty(Labels(shape, "rendavo_wf_total_diff_lbl_"));
        }

        [Fact]
        public void ACagrArrowOverOneStepShowsAFiniteRate()
        {
            // the fall before the rise, so the rise stands beside the End total
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "Waterfall.xml"), Config.Replace("<point value=\"20\" labelPosition=\"1\"/><point value=\"-30\"/>", "<point value=\"-30\"/><point value=\"20\"/>"));
            var shape = Build();
            ClickPoint(shape, 2, 3, MouseButtons.Right);
            ClickMenu("seriesContextMenu", "CagrDifferenceArrowMenu");

            // from the rise of 20 to the End total of 90 right beside it: one step (not zero), 350 %
            Assert.Equal("350.0000", WaterfallXml(shape).SelectSingleNode("diffArrows/diff[@name='cagr_3_4']/@procent")?.Value);
        }

        [Fact]
        public void ALegendIsAddedBelowAndDeleted()
        {
            var shape = Build();
            ClickSubmenu("AddLegend", "Bottom");
            Assert.Equal(new[] { "S1" }, Labels(shape, "rendavo_waterfall_legend_Text_"));
            Assert.Single(shape.Chart.Shapes.Cast<Shape>().Where(x => x.Name == "rendavo_waterfall_legend_pos_Bottom"));

            ClickMenu("legendContextMenu", "LegendDeleteMenu");
            Assert.Empty(Labels(shape, "rendavo_waterfall_legend_Text_"));
        }

        [Fact]
        public void TheLegendDraggedToTheTopMovesThere()
        {
            var shape = Build();
            ClickSubmenu("AddLegend", "Bottom");
            var text = shape.Chart.Shapes.Cast<Shape>().Single(x => x.Name == "rendavo_waterfall_legend_Text_1");
            var wnd = host.App.ActiveWindow;
            var from = new System.Drawing.Point(wnd.PointsToScreenPixelsX(shape.Left + text.Left + text.Width / 2), wnd.PointsToScreenPixelsY(shape.Top + text.Top + text.Height / 2));

            Mouse("OnMouseDown", from, MouseButtons.Left);
            var target = WaterfallOverlay.GetScreenRect(wnd, Overlay.RectLegendTopCenter);
            var to = new System.Drawing.Point(target.Left + target.Width / 2, target.Top + target.Height / 2);
            Mouse("OnMouseMove", to, MouseButtons.Left);
            Mouse("OnMouseUp", to, MouseButtons.Left);

            Assert.Single(shape.Chart.Shapes.Cast<Shape>().Where(x => x.Name == "rendavo_waterfall_legend_pos_Top"));
            Assert.Empty(shape.Chart.Shapes.Cast<Shape>().Where(x => x.Name == "rendavo_waterfall_legend_pos_Bottom"));
        }

        [Fact]
        public void AxisTitleAndCategoryAxisAreHidden()
        {
            var shape = Build();
            Axis Axis(XlAxisType type) => shape.Chart.Axes(type);
            // the layout's title is shown from the start; the menu toggles it
            Assert.True(Axis(XlAxisType.xlValue).HasTitle);
            Assert.Equal("EUR", Axis(XlAxisType.xlValue).AxisTitle.Text);
            ClickSubmenu("AxisTitle", "Values");
            Assert.False(Axis(XlAxisType.xlValue).HasTitle);

            Assert.Equal(4, Labels(shape, "rendavo_wf_lbl_header_").Length);
            ClickSubmenu("Axis", "Category");
            Assert.Equal(MsoTriState.msoFalse, Axis(XlAxisType.xlCategory).Format.Line.Visible);
            Assert.Empty(Labels(shape, "rendavo_wf_lbl_header_"));
            Assert.Equal("0", WaterfallXml(shape).SelectSingleNode("axes/axis[@type='1']/@tickLabels").Value);
        }

        [Fact]
        public void DraggingTheOverlaysLeftHandleNarrowsTheChartAndTheOverlayFollows()
        {
            var shape = Build();
            float left = shape.Left, width = shape.Width;
            int overlayLeft = Overlay.Left;
            var handle = Overlay.PointToScreen(new System.Drawing.Point(WaterfallHelpers.Zoom(10), Overlay.overlay.Mitte));
            var to = new System.Drawing.Point(handle.X + 40, handle.Y);

            Mouse("OnMouseMove", handle, MouseButtons.None);
            Mouse("OnMouseDown", handle, MouseButtons.Left);
            Mouse("OnMouseMove", to, MouseButtons.Left);
            Mouse("OnMouseUp", to, MouseButtons.Left);

            // 40 pixels at a zoom of 40 % are 75 points
            Assert.InRange(shape.Left - left, 73f, 77f);
            Assert.InRange(width - shape.Width, 73f, 77f);
            Assert.True(Overlay.Left > overlayLeft);
        }

        [Fact]
        public void TheCategoryAxisMenuSetsItsTickMarks()
        {
            var shape = Build();
            Axis axis = shape.Chart.Axes(XlAxisType.xlCategory);
            ClickChart(shape, shape.Chart.ChartArea.Left + axis.Left + axis.Width / 2, Overlay.Waterfall.GetAxisTop(), MouseButtons.Right);
            ClickSubmenu("AxisMenuMajorTickMark", "Cross", "axisContextMenu");
            Assert.Equal(XlTickMark.xlTickMarkCross, axis.MajorTickMark);
        }

        [Fact]
        public void TheValueAxisMenuOpensWhenTheAxisLacksMinorGridlines()
        {
            var shape = Build();
            // the user deleted the value axis' minor gridlines in PowerPoint; the chart is selected again
            telteZo.Modules.WaterfallWizard.WaterfallWizard.CloseOverlay();
            Axis axis = shape.Chart.Axes(XlAxisType.xlValue);
            axis.HasMinorGridlines = false;
            shape.Select();
            RightClickValueAxis(shape, axis);
            ClickSubmenu("AxisMenuMajorTickMark", "Cross", "axisContextMenu");
            Assert.Equal(XlTickMark.xlTickMarkCross, axis.MajorTickMark);
        }

        [Fact]
        public void TheValueAxisMenuShowsItsHiddenMajorGridlines()
        {
            var shape = Build();
            Axis axis = shape.Chart.Axes(XlAxisType.xlValue);
            RightClickValueAxis(shape, axis);
            ClickMenu("axisContextMenu", "GridlinesMajor");
            Assert.Equal("1", WaterfallXml(shape).GetAttribute("gridlinesVerticalMayor"));
            Assert.Equal(MsoTriState.msoTrue, axis.MajorGridlines.Format.Line.Visible);
        }

        [Fact]
        public void SelectingAWaterfallOpensItsOverlay()
        {
            var shape = Build();
            telteZo.Modules.WaterfallWizard.WaterfallWizard.CloseOverlay();

            shape.Select();

            Assert.NotNull(Overlay);
            Assert.Equal("rendavo_waterfall", Overlay.Waterfall.Shape.Name);
        }

        [Fact]
        public void EditingTheDataSheetRedrawsTheChart()
        {
            var shape = Build();
            ClickMenu("contextMenu", "EditDataMenu");
            Microsoft.Office.Interop.Excel.Workbook book = shape.Chart.ChartData.Workbook;
            Assert.True(book.Application.Visible);
            var input = book.Worksheets.Cast<Microsoft.Office.Interop.Excel.Worksheet>().Single(w => w.Name == "rendavo_waterfall_input");
            Assert.Equal("Up", input.Cells[1, 3].Value2);

            input.Cells[2, 2].Value2 = 200d;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // the redraw runs on a timer; saving the chart's XML is its last step
            while (WaterfallXml(shape).SelectSingleNode("data/series/point/@value").Value != "200" && watch.Elapsed < System.TimeSpan.FromSeconds(20))
                System.Windows.Forms.Application.DoEvents();

            Assert.Equal(new object[] { 200d, 200d, 190d, 190d }, Values(shape.Chart.SeriesCollection(1)));
            Assert.Equal("200", WaterfallXml(shape).SelectSingleNode("data/series/point/@value").Value);
        }

        [Fact]
        public void NoNewWaterfallWhileTheDataSheetIsOpen()
        {
            var shape = Build();
            ClickMenu("contextMenu", "EditDataMenu");
            host.Click("telteZo.WaterfallWizard.BuildDown-1", "");
            Assert.Single(((Slide)shape.Parent).Shapes.Cast<Shape>().Where(s => s.Name == "rendavo_waterfall"));
        }

        [Fact]
        public void ChangeTypeTurnsColumnsIntoBarsAndDropsLabelPositions()
        {
            var shape = Build();
            ClickMenu("contextMenu", "ChangeTypeToBar");

            Assert.Equal(XlChartType.xlBarStacked, shape.Chart.ChartType);
            Assert.Null(WaterfallXml(shape).SelectSingleNode("data/series/point/@labelPosition"));
        }
    }
}
