/*
 * Keeps the state of one waterfall chart bound to a PowerPoint chart shape and moves its data
 * between the shape's tags, an XML description and an Excel worksheet used for editing. The shape
 * constructor takes a style from the presentation, reads the style tags and the waterfall XML from
 * the shape, and parses the XML with ReadXml. The Style and KeepStyle setters write later style
 * choices back to the same tags. UpdateData fills the sheet with labels, and edits made in Excel
 * start a 300 ms timer whose handler rebuilds the chart through UpdateChart, one run at a time
 * under a lock. The XML document, chart, timer and links are static, so every instance shares them
 * and the shape constructor replaces the XML document and chart for all.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraWizard;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources;
using telteZo.Resources.Modules.WaterfallWizard;
using telteZo.Styles;
using NamedPipeWrapper;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using System.Drawing.Text;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        private Microsoft.Office.Interop.Excel.Worksheet xlInputSheet;
        private Microsoft.Office.Interop.Excel.Worksheet xlOutputSheet;

        private Microsoft.Office.Interop.Excel.DocEvents_Event sheetEvents; 

        private Microsoft.Office.Core.CommandBars cmdBars;

        public Microsoft.Office.Interop.PowerPoint.Shape Shape { get; set; }
        public static Microsoft.Office.Interop.PowerPoint.Chart pptCht { get; set; }        
        public string StyleId { get; set; }
        public string StyleName { get; set; }
        public Style PresentationStyle { get; set; }
        public SafeXmlDocument XmlDocumentInPresentationStyle { get; private set; }
        public static SafeXmlDocument XmlDocument { get; set; }
        public static WaterfallLayout Layout { get; set; }
        public string Tag { get; set; }

        public Dictionary<string, List<Color>> seriesColors { get; private set; }

        private Dictionary<string, int> dicLblPos = new Dictionary<string, int>();
        public Dictionary<int, Dictionary<int, PtProperty>> ptPropertys = new Dictionary<int, Dictionary<int, PtProperty>>();

        private Style style;
        /// <summary>
        /// If selecting another style, KeepStyle must be false
        /// </summary>
        public Style Style
        {
            get { return style; }
            set
            {
                // A null value is ignored. With a shape attached, the new id and name go into the
                // shape's tags, the keep-flag tag is removed and the flag is cleared. Without a
                // shape, only the properties change.
                if (value == null)
                    return;

                style = value;
                StyleId = style.Id;
                StyleName = style.Name;

                if (Shape != null)
                {
                    var tags = Shape.Tags;
                    tags.Add("rendavo_waterfall_style_id", StyleId);
                    tags.Add("rendavo_wterfall_style_name", StyleName);
                    tags.Delete("rendavo_waterfall_style_keep");
                    // This assigns the field rather than the property, so no "0" tag is written
                    // back and the keep tag stays deleted.
                    keepStyle = false;
                    Marshal.ReleaseComObject(tags);
                }
            }
        }

        private bool keepStyle;
        public bool KeepStyle
        {
            get { return keepStyle; }
            set
            {
                // The tag is written only when the value actually changes, as "1" or "0". Shape is
                // dereferenced here, so this setter needs an instance built from a shape.
                if (value != keepStyle)
                {
                    keepStyle = value;
                    var tags = Shape.Tags;
                    tags.Add("rendavo_waterfall_style_keep", value ? "1" : "0");
                    Marshal.ReleaseComObject(tags);
                }

            }
        }
        public ChartBuild chartBuild = ChartBuild.Up;
        public ChartType chartType = ChartType.Column;

        private readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.WaterfallWizard.WaterfallWizard));
        private List<int> splits;
        private List<int> numPos;

        /// <summary>
        /// While updating or updatingWF is set, Timer_Elapsed skips its chart update and
        /// Workbook_BeforeClose cancels closing.
        /// </summary>
        public bool updating = false;
        public bool updatingWF = false;
        private bool updatingWFCreateChart = false;
        public int[] direction;
        public double[] sumtotal;
        public double[] invisible;
        private double[] currents;
        public int[] total;
        public int[] countPosV;
        public int numCols;
        /// <summary>
        /// Set as a side effect of ReadDataFromXml, together with numCols.
        /// </summary>
        private int numRows = 0;
        public static Dictionary<int, List<int>> links = new Dictionary<int, List<int>>();
        private int[,] newSeries;

        private string srcString;
        Dictionary<int, int> columnsReform = new Dictionary<int, int>();
        bool columnsReformed;
        Dictionary<int, int> rowsReform = new Dictionary<int, int>();
        bool rowsReformed;
        private double[] values;
        private float valuesAxisTickLabelsSize;

        public bool axisvalueVisibleChanged = false;
        public bool changedLayout = false;
        public bool resetLayout = false;
        public bool changedColorscheme = false;

        // Watchdog timer, which will act upon a timer alert
        public static System.Timers.Timer timer;

        // Importing Win32 API functions into .Net applications
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);


        public Waterfall(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            Shape = shp;
            pptCht = shp.Chart;

            // The presentation's style must contain a Waterfall.xml; otherwise construction fails
            // before any tag is read.
            PresentationStyle = StyleManager.GetOrSelectStyle();
            XmlDocumentInPresentationStyle = FileHelpers.LoadXmlDocumentInStyle(PresentationStyle, "Waterfall.xml");
            if (XmlDocumentInPresentationStyle == null)
            {
                // The style in question does not contain a Waterfall.xml file and isn't configured for Waterfalls
                throw new Exception("Waterfall not configured");
            }

            Microsoft.Office.Interop.PowerPoint.Tags tags = null;
            try
            {
                tags = Shape.Tags;
                StyleId = tags["rendavo_waterfall_style_id"];
                StyleName = tags["rendavo_wterfall_style_name"];
                // The presentation style is applied only when the shape has no style id. Through
                // the Style setter, this also writes its id and name into the tags.
                if (string.IsNullOrWhiteSpace(StyleId))
                {
                    Style = PresentationStyle;
                }
                // This assigns the field, not the property, so reading the flag does not write a
                // tag back.
                keepStyle = tags["rendavo_waterfall_style_keep"] == "1";

                string wfXml = tags["rendavo_waterfall"];

                // The waterfall description stored in the shape's tag replaces the static document
                // shared by all instances.
                XmlDocument = new SafeXmlDocument();
                XmlDocument.LoadXml(wfXml);

                ReadXml();
            }
            catch (Exception ex)
            {
                // Any failure while reading tags or parsing is logged and swallowed. The instance
                // is still created, holding whatever was set before the error.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }
            }
        }

        public Waterfall(ChartBuild chartBuild = ChartBuild.Up)
        {
            CreateWaterfall(chartBuild);
        }

        private void PositionExcel(Microsoft.Office.Interop.Excel.Application xlApp)
        {
            // Places the Excel window at the top-left corner of the screen PowerPoint is on, sized
            // 600 by 400 scaled by UiHelpers.Zoom for the PowerPoint window.
            var screenBounds = PowerPointHelpers.GetCurrentScreen().Bounds;
            var hwnd = PowerPointHelpers.PptApp.HWND;
            WaterfallHelpers.TryInvokeExcel(() =>
            {
                xlApp.Left = screenBounds.Left;
                xlApp.Top = screenBounds.Top;
                xlApp.Width = UiHelpers.Zoom(600, hwnd);
                xlApp.Height = UiHelpers.Zoom(400, hwnd);

            }, true);
        }

        private void UpdateData(Microsoft.Office.Interop.Excel.Worksheet sht)
        {
            // While this flag is set, Timer_Elapsed returns at once, so the change events caused
            // by these writes do not trigger a chart rebuild in the middle of writing.
            WaterfallWizard.writeInExcel = true;

            var chartNode = (System.Xml.XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            var seriesXmlNodes = chartNode.SelectNodes("data/series");
            var columns = chartNode.SelectNodes("columns/column");

            // Series labels go down the first column starting at row 2, so the first series lands
            // in A2 and row 1 is left for column headers.
            for (int row = 1; row <= seriesXmlNodes.Count; row++)
            {
                var xmlElement = seriesXmlNodes[row - 1] as System.Xml.XmlElement;
                if (xmlElement.HasAttribute("label"))
                {
                    var text = xmlElement.GetAttribute("label");
                    WriteInExcel(sht, text, row + 1, 1);
                }
            }

            // Column labels go across row 1 starting at column 2, so the first column lands in B1.
            for (int col = 1; col <= columns.Count; col++)
            {
                var xmlElement = columns[col - 1] as System.Xml.XmlElement;
                if (xmlElement.HasAttribute("label"))
                {
                    var text = xmlElement.GetAttribute("label");
                    WriteInExcel(sht, text, 1, col + 1);
                }
            }

            // Pending messages are processed and a short pause allowed before the flag is cleared.
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(100);
            WaterfallWizard.writeInExcel = false;
        }

        public void WriteInExcel(Microsoft.Office.Interop.Excel.Worksheet sht, string text, int i, int j)
        {
            WaterfallHelpers.TryInvokeExcel(() =>
            {
                var r = sht.Cells[i, j];
                // The label is converted from HTML to plain text, and the cell's COM wrapper is
                // released after each write.
                r.Value2 = text.HtmlToPlainText();
                Marshal.ReleaseComObject(r);

            }, true);
        }

        public void Workbook_BeforeClose(ref bool Cancel)
        {
            // Closing is refused while an edit is pending or a chart update is running.
            if (WaterfallWizard.worksheetChange || updating || updatingWF || WaterfallWizard.worksheetEdit)
            {
                Cancel = true;
            }
            else
            {
                // When PowerPoint is the one closing Excel, the timer and the close are left to
                // that path.
                if (!closingExcelFromPowerPoint)
                {
                    // clear the timer
                    if (timer != null)
                    {
                        timer.Stop();
                        // The timer is stopped and unhooked before CloseExcel runs, so it cannot
                        // call UpdateChart again once the workbook is closed.
                        timer.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
                        timer = null;
                    }

                    CloseExcel(true);
                }
            }
        }

        private void Worksheet_Change(Microsoft.Office.Interop.Excel.Range target)
        {
            WaterfallWizard.worksheetEdit = true;

            // Only the first change creates the timer. As created here, it repeats every 300 ms
            // until Workbook_BeforeClose stops it, so a burst of edits is handled by the next
            // tick, not once per cell.
            if (timer == null)
            {
                // Measured in milliseconds
                timer = new System.Timers.Timer(300);
                timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                timer.Start();
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Writes made by UpdateData are not treated as user edits until they finish.
            if (WaterfallWizard.writeInExcel)
            {
                return;
            }

            if (WaterfallWizard.worksheetEdit)
            {
                // only want to execute one at a time as changes are reflected constantly
                lock (locker)
                {
                    if (xlBook != null)
                    {
                        // If another update is running, this tick is skipped and worksheetEdit
                        // stays set, so a later tick retries.
                        if (WaterfallWizard.worksheetChange || updatingWF || updating)
                        {
                            return;
                        }

                        // The flag is cleared before UpdateChart runs, so an edit made during the
                        // update sets it again and causes another pass. A failed update restores
                        // it for a retry on the next tick.
                        WaterfallWizard.worksheetEdit = false;

                        var result = UpdateChart();
                        if (!result)
                        {
                            WaterfallWizard.worksheetEdit = true;
                        }
                    }
                }
            }
            // The overlay's progress panel is shown while any edit or update is still outstanding.
            bool progress = WaterfallWizard.worksheetEdit || WaterfallWizard.worksheetChange || updatingWFCreateChart || updating;
            if (WaterfallWizard.Overlay != null)
                WaterfallWizard.Overlay.ProgressPanelVisible(progress);
        }

        public string[,] ReadDataFromXml()
        {
            var data = (System.Xml.XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var columns = data.SelectNodes("columns/column");
            var series = data.SelectNodes("data/series");
            // If the document has no columns or series, this returns null, and callers must handle
            // that.
            if (columns == null || series == null)
            {
                return null;
            }
            numRows = series.Count;
            numCols = columns.Count;
            if (numRows < 1 || numCols < 1)
            {
                return null;
            }
            // Indexed as [series, column]. For example, 2 series and 3 columns give a 2-by-3 array
            // of the point "value" attributes.
            var seriesValues = new string[numRows, numCols];
            for (int i = 0; i < numCols; i++)
            {
                for (int seriesIndex = 0; seriesIndex < numRows; seriesIndex++)
                {
                    // Point i is taken by position within each series. If a series has fewer
                    // points, the indexer yields null and that cell stays null.
                    var value = ((series[seriesIndex] as System.Xml.XmlElement).SelectNodes("point")[i] as System.Xml.XmlElement);
                    if (value != null)
                    {
                        seriesValues[seriesIndex, i] = value.GetAttribute("value");
                    }
                }
            }
            return seriesValues;
        }

        // get the colors for the total bars
        public string[] ReadTotalColorsFromXml()
        {
            var data = (System.Xml.XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var columns = data.SelectNodes("columns/column");
            // This local count shadows the numCols field. The total array must have at least this
            // many entries, and -1 marks a column that is not a total.
            int numCols = columns.Count;
            string[] colors = new string[numCols];
            for (int i = 0; i < numCols; i++)
            {
                // Non-total columns keep an empty string as their color.
                colors[i] = "";
                if (total[i] != -1)
                {
                    bool colorFound = false;
                    // search column colors
                    var element = (columns[i] as System.Xml.XmlElement);
                    if (element != null)
                    {
                        // GetAttribute returns an empty string when the attribute is missing,
                        // which sends the lookup on to the shared color.
                        colors[i] = element.GetAttribute("color");
                        if (!string.IsNullOrEmpty(colors[i]))
                        {
                            colorFound = true;
                        }
                    }
                    // search global columns color
                    if (!colorFound)
                    {
                        // The color attribute on the columns element serves as the fallback for
                        // every total column that has no color of its own, and stays empty if that
                        // is missing too.
                        var element2 = (System.Xml.XmlElement)data.SelectSingleNode("columns");
                        colors[i] = element2.GetAttribute("color");
                    }
                }
            }
            return colors;
        }
    }
}
