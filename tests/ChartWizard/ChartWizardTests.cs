using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.ChartWizard
{
    /// <summary>
    /// ChartWizard on the stand-in PowerPoint: presets and colour schemes from ChartWizard.xml,
    /// their repeat, and the chart commands, each on a selected chart.
    /// </summary>
    [Collection("AddIn")]
    public class ChartWizardTests
    {
        /// <summary>
        /// Base sizes a chart to 300 × 100. Preset one uses base and then sets left 10, top 20 and
        /// height 200, so the result is 10, 20, 300, 200. The Hidden group must stay out of the
        /// menu.
        /// </summary>
        private const string Config = "<rendavo>" +
            "<presets>" +
            "<group name=\"Sizes\"><preset id=\"base\" name=\"Base\"><shape width=\"300\" height=\"100\"/></preset>" +
            "<preset id=\"p1\" name=\"Preset one\" uses=\"base\"><shape left=\"10\" top=\"20\" height=\"200\"/></preset></group>" +
            "<group name=\"Hidden\" hidden=\"1\"><preset id=\"h\" name=\"H\"/></group>" +
            "</presets>" +
            "<colorschemes><colorscheme name=\"Blue\"><color fill=\"#102030\"/><color fill=\"#405060\"/></colorscheme></colorschemes>" +
            "<labels doughnutSpacing=\"20\"/>" +
            "</rendavo>";

        private readonly AddInHost host;

        public ChartWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            // Written before every test, so each test reads this configuration.
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "ChartWizard.xml"), Config);
        }

        private Chart SelectedChart(XlChartType type)
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            var shape = slide.Shapes.AddChart2(-1, type, 50, 50, 400, 300);
            shape.Select();
            return shape.Chart;
        }

        private static string Tag(Chart chart, string name)
        {
            // Chart tags are shapes named "rendavo_" plus the tag name, with the value in their
            // alternative text. A tag must never appear twice.
            var lines = chart.Shapes.Cast<Shape>().Where(s => s.Name == "rendavo_" + name).ToList();
            Assert.True(lines.Count <= 1);
            return lines.Count == 0 ? null : lines[0].AlternativeText;
        }

        private static string MessageOf(System.Action action)
        {
            string text = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                text = form.Controls.Find("TextLabel", true)[0].Text;
                form.DialogResult = DialogResult.OK;
            });
            action();
            return text;
        }

        [Fact]
        public void PresetAppliesItsBaseFirstAndIsRecordedOnTheChart()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            host.Click("telteZo.ChartWizard.Preset-1002", "p1");
            // A second run must leave the same geometry and still only one preset tag.
            host.Click("telteZo.ChartWizard.Preset-1002", "p1");

            Shape shape = chart.Parent;
            Assert.Equal(new[] { 10f, 20f, 300f, 200f }, new[] { shape.Left, shape.Top, shape.Width, shape.Height });
            Assert.Equal("p1", Tag(chart, "preset"));
        }

        [Fact]
        public void HostsRibbonShowsTheChartToolsOnlyForAChartAndAppliesAPresetChosenThere()
        {
            var messages = new List<string>();
            void Answer(telteZo.Forms.Message form)
            {
                messages.Add(form.Controls.Find("TextLabel", true)[0].Text);
                form.DialogResult = DialogResult.OK;
                // Registers itself again, so every later message is recorded and answered too.
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(Answer);
            }
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(Answer);
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            // Loads the add-in into the application the way the host would, so the ribbon comes
            // from its own custom UI.
            var loader = new PowerPoint.AddInLoader(host.App);
            loader.Load(typeof(telteZo.AddIn).Assembly.Location, "telteZo.AddIn");
            // Saved here and put back in finally, together with the ribbon reference, so later
            // tests start clean.
            var repurposed = host.App.CommandBars.Repurposed;
            try
            {
                using (var form = new Form())
                {
                    var ribbon = new PowerPoint.RibbonView(loader, () => host.App.ActiveWindow, (what, action, quiet) => action?.Invoke());
                    form.Controls.Add(ribbon);
                    form.Show();
                    ribbon.Load(loader.GetCustomUI());
                    slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50).Select();
                    System.Windows.Forms.Application.DoEvents();
                    // With only a rectangle selected, just the first tab is shown. The chart tab
                    // appears once a chart is selected.
                    Assert.Equal(new[] { "ee_0001" }, ribbon.TabPages.Cast<TabPage>().Select(p => (string)p.Tag));

                    var shape = slide.Shapes.AddChart2(-1, XlChartType.xlColumnClustered, 50, 50, 400, 300);
                    shape.Select();
                    System.Windows.Forms.Application.DoEvents();
                    ribbon.SelectedTab = ribbon.TabPages.Cast<TabPage>().Single(p => (string)p.Tag == "ee_0002");
                    // Enumerates all descendants, because the menu button sits deep inside the
                    // tab.
                    IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
                    ((Button)All(ribbon.SelectedTab).Single(c => c.Text == "Presets_Label ▾")).PerformClick();
                    // ToolStripManager keeps its strips in a private static list of weak
                    // references. The only visible context menu is the one just opened.
                    var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                    var menu = strips.Select(w => w.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
                    ((ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Sizes")).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Preset one").PerformClick();
                    menu.Close();

                    Assert.Equal(new[] { 10f, 20f, 300f, 200f }, new[] { shape.Left, shape.Top, shape.Width, shape.Height });
                    // No message means the preset was applied without any complaint.
                    Assert.Empty(messages);
                }
            }
            finally
            {
                host.App.CommandBars.Repurposed = repurposed;
                telteZo.Ribbon.RibbonManager.RibbonUI = null;
            }
        }

        [Fact]
        public void ColorSchemeColoursEachSeriesAndRedoAppliesItAgain()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            host.Click("telteZo.ChartWizard.Color-1", "Blue");

            // #102030 is stored with red in the low byte, as 0x302010. The two colours repeat over
            // three series: 1, 2, 1.
            Assert.Equal(new[] { 0x302010, 0x605040, 0x302010 }, Enumerable.Range(1, 3).Select(i => (int)chart.SeriesCollection(i).Format.Fill.ForeColor.RGB).ToArray());
            Assert.Equal("Blue", Tag(chart, "colorscheme"));

            chart.SeriesCollection(2).Format.Fill.ForeColor.RGB = 0;
            // Redo reads the scheme name recorded on the chart, so series 2 gets its colour back.
            host.Click("telteZo.ChartWizard.RedoColor");
            Assert.Equal(0x605040, chart.SeriesCollection(2).Format.Fill.ForeColor.RGB);
        }

        [Fact]
        public void SingleSeriesIsColouredPerPointWhenTheUserSaysYes()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            // A1:B5 gives a single series of four points.
            chart.SetSourceData("Sheet1!A1:B5");
            string question = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                question = form.Controls.Find("TextLabel", true)[0].Text;
                form.DialogResult = DialogResult.Yes;
            });
            host.Click("telteZo.ChartWizard.Color-1", "Blue");

            Assert.Equal("ApplyColorScheme_SingleSeries", question);
            Series series = chart.SeriesCollection(1);
            // Answering Yes colours each point instead of the series, again alternating over the
            // two colours.
            Assert.Equal(new[] { 0x302010, 0x605040, 0x302010, 0x605040 }, Enumerable.Range(1, 4).Select(i => (int)series.Points(i).Format.Fill.ForeColor.RGB).ToArray());
        }

        [Fact]
        public void RedoPresetIsOfferedOnlyOnceAPresetIsApplied()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            var redo = new AddInHost.RibbonControl("telteZo.ChartWizard.RedoPreset", "", null);
            // Redo stays hidden until a preset has been recorded on the chart.
            Assert.False(host.AddIn.GetVisible(redo));

            host.Click("telteZo.ChartWizard.Preset-1002", "p1");
            Shape shape = chart.Parent;
            // The width is changed so that the redo has something to restore, namely 300.
            shape.Width = 50;
            host.Click("telteZo.ChartWizard.RedoPreset");

            Assert.True(host.AddIn.GetVisible(redo));
            Assert.Equal(300f, shape.Width);
        }

        [Fact]
        public void PresetsMenuListsTheVisibleGroupsWithTheirPresets()
        {
            SelectedChart(XlChartType.xlColumnClustered);
            var menu = host.AddIn.GetContent(new AddInHost.RibbonControl("telteZo.ChartWizard.Presets-1", "", null));

            Assert.True(host.AddIn.GetVisible(new AddInHost.RibbonControl("telteZo.ChartWizard.Presets-1", "", null)));
            Assert.Contains("id=\"telteZo.ChartWizard.Preset-1002\" label=\"Preset one\" tag=\"p1\"", menu);
            // Presets of a group marked hidden never reach the menu.
            Assert.DoesNotContain("tag=\"h\"", menu);
            Assert.Equal("Presets_Label", host.AddIn.GetLabel(new AddInHost.RibbonControl("telteZo.ChartWizard.Presets-1", "", null)));
        }

        [Fact]
        public void InWordTheSelectedInlineChartGetsTheSchemeAndPreset()
        {
            host.App.Presentations.Add();
            var word = new Microsoft.Office.Interop.Word.Application();
            word.Windows.Add();
            var inline = new Microsoft.Office.Interop.Word.InlineShape(XlChartType.xlColumnClustered);
            word.Selection.InlineShapes.Add(inline);
            var officeApp = typeof(telteZo.AddIn).GetProperty("OfficeApp");
            var powerPoint = officeApp.GetValue(null);
            // The add-in's Office application is swapped for Word. It is put back in finally, so
            // the other tests run against PowerPoint.
            officeApp.SetValue(null, word);
            try
            {
                host.Click("telteZo.ChartWizard.Color-1", "Blue");
                host.Click("telteZo.ChartWizard.Preset-1002", "p1");
            }
            finally
            {
                officeApp.SetValue(null, powerPoint);
            }

            var chart = inline.Chart;
            Assert.Equal(0x605040, (int)chart.SeriesCollection(2).Format.Fill.ForeColor.RGB);
            // Only the size applies to an inline shape, so only width and height are checked.
            Assert.Equal(new[] { 300f, 200f }, new[] { inline.Width, inline.Height });
        }

        [Fact]
        public void InExcelTheActiveChartGetsTheSchemeAndPreset()
        {
            host.App.Presentations.Add();
            var excel = new Microsoft.Office.Interop.Excel.Application();
            excel.Workbooks.Add();
            var chartObject = new Microsoft.Office.Interop.Excel.ChartObject();
            excel.ActiveChart = chartObject.Chart;
            var officeApp = typeof(telteZo.AddIn).GetProperty("OfficeApp");
            var powerPoint = officeApp.GetValue(null);
            officeApp.SetValue(null, excel);
            try
            {
                host.Click("telteZo.ChartWizard.Color-1", "Blue");
                host.Click("telteZo.ChartWizard.Preset-1002", "p1");
            }
            finally
            {
                officeApp.SetValue(null, powerPoint);
            }

            Assert.Equal(0x605040, (int)chartObject.Chart.SeriesCollection(2).Format.Fill.ForeColor.RGB);
            // In Excel a preset sizes the chart object but leaves it where it is.
            Assert.Equal(new[] { 0.0, 0.0, 300.0, 200.0 }, new[] { chartObject.Left, chartObject.Top, chartObject.Width, chartObject.Height });
        }

        [Fact]
        public void PieChartGetsAPlainLegend()
        {
            var chart = SelectedChart(XlChartType.xlPie);
            chart.HasLegend = false;
            host.Click("telteZo.ChartWizard.AddLegendToPieChart-1");

            Assert.True(chart.HasLegend);
            Assert.Equal(-4142, (int)chart.Legend.Interior.ColorIndex);
            Assert.Equal(-4142, (int)chart.Legend.Border.LineStyle);
        }

        [Fact]
        public void LegendCommandRefusesAColumnChart()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            chart.HasLegend = false;

            // A chart that is not a pie is refused with a message and keeps no legend.
            Assert.Equal("AddLegendToPieChart_InvalidSelection", MessageOf(() => host.Click("telteZo.ChartWizard.AddLegendToPieChart-1")));
            Assert.False(chart.HasLegend);
        }

        [Fact]
        public void DateFormatGoesOnThePrimaryValueAxis()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            host.Click("telteZo.ChartWizard.FormatDateOnCategoryAxis-1");

            Assert.Equal("mmm yy", chart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary).TickLabels.NumberFormat);
        }

        [Fact]
        public void ColumnLabelsMoveToTheTopOfThePlotArea()
        {
            var chart = SelectedChart(XlChartType.xlColumnClustered);
            // Labels move to the top of the plot area, here 33, centred and with leader lines off.
            chart.PlotArea.Top = 33;
            Series series = chart.SeriesCollection(1);
            series.ApplyDataLabels();
            series.Points(2).DataLabel.Position = XlDataLabelPosition.xlLabelPositionOutsideEnd;
            host.Click("telteZo.ChartWizard.TopAlignColumnLabels-1");

            DataLabel label = series.Points(2).DataLabel;
            Assert.Equal(XlDataLabelPosition.xlLabelPositionCenter, label.Position);
            Assert.Equal(33, label.Top);
            Assert.False(series.HasLeaderLines);
        }

        [Fact]
        public void DoughnutLabelsSitOnARingAroundThePlotArea()
        {
            var chart = SelectedChart(XlChartType.xlDoughnut);
            chart.SetSourceData("Sheet1!A1:B3");
            Series series = chart.SeriesCollection(1);
            series.Values = new[] { 1.0, 3.0 };
            series.ApplyDataLabels();
            // The plot area's centre is (200, 150) and its radius is 100. The config's
            // doughnutSpacing of 20 puts the label centres on a ring of radius 120.
            chart.PlotArea.Left = 100;
            chart.PlotArea.Top = 50;
            chart.PlotArea.Width = 200;
            chart.PlotArea.Height = 200;
            foreach (Point p in series.Points())
            {
                p.DataLabel.Width = 20;
                p.DataLabel.Height = 10;
            }
            host.Click("telteZo.ChartWizard.AlignDoughnutLabels-1");

            // Values 1 and 3 split the circle at 90°, so point 1's middle lies at 45° clockwise
            // from the top. Its centre is (200 + 84.85, 150 - 84.85); minus half of 20 × 10 that
            // gives 274.85, 60.15.
            Assert.Equal(274.85, series.Points(1).DataLabel.Left, 2);
            Assert.Equal(60.15, series.Points(1).DataLabel.Top, 2);
            // Point 2 covers 90°–360°, with its middle at 225°. Its centre is (115.15, 234.85),
            // which gives a label at 105.15, 229.85.
            Assert.Equal(105.15, series.Points(2).DataLabel.Left, 2);
            Assert.Equal(229.85, series.Points(2).DataLabel.Top, 2);
        }
    }
}
