using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using telteZo.Helpers;
using Excel = Microsoft.Office.Interop.Excel;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        private const string InputSheetName = "rendavo_waterfall_input";

        /// <summary>
        /// Writes the XML data into the chart's workbook: the input sheet holds the values as the user
        /// edits them, the first sheet the stacked series the chart plots. Then draws the waterfall.
        /// </summary>
        private void CreateData(ChartBuild chartBuild)
        {
            Excel.Workbook wb = OpenChartWorkbook();
            try
            {
                var data = ReadDataFromXml();
                for (int r = 0; r < numRows; r++)
                    for (int c = 0; c < numCols; c++)
                        xlInputSheet.Cells[r + 2, c + 2].Value2 = data[r, c];
                UpdateData(xlInputSheet);
                WriteOutput();
                UpdateWaterfall(createChart: true);
            }
            finally
            {
                // A workbook the user does not see is closed again once the chart is drawn.
                if (xlBook == null) wb.Close(false);
            }
        }

        /// <summary>
        /// Shows the chart's workbook on its input sheet; every change there redraws the chart
        /// (Worksheet_Change, Timer_Elapsed, UpdateChart).
        /// </summary>
        public void EditData()
        {
            xlBook = OpenChartWorkbook();
            PositionExcel(xlBook.Application);
            xlBook.Application.Visible = true;
            xlInputSheet.Activate();
            sheetEvents = xlInputSheet;
            sheetEvents.Change += Worksheet_Change;
        }

        /// <summary>
        /// Reads the input sheet into the XML (labels, values; columns and series added or removed to
        /// match the sheet) and redraws the chart. False when the redraw failed, so the timer retries.
        /// </summary>
        public bool UpdateChart()
        {
            if (xlInputSheet == null) return true;
            updatingWFCreateChart = true;
            try
            {
                ReadInput();
                WriteOutput();
                UpdateWaterfall(createChart: true);
                Save();
                return true;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
            finally
            {
                updatingWFCreateChart = false;
            }
        }

        /// <summary>
        /// Unhooks the sheet events, hides Excel and closes the chart's workbook.
        /// </summary>
        private void CloseExcel(bool gcCollect)
        {
            if (sheetEvents != null)
            {
                sheetEvents.Change -= Worksheet_Change;
                sheetEvents = null;
            }
            if (xlBook != null)
            {
                var book = xlBook;
                WaterfallHelpers.TryInvokeExcel(() =>
                {
                    book.Application.Visible = false;
                    book.Close(false);
                }, false);
                Marshal.ReleaseComObject(book);
                xlBook = null;
            }
            xlInputSheet = null;
            xlOutputSheet = null;
            if (gcCollect)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// The chart's workbook with its plotted (first) sheet and the input sheet, which is added
        /// when missing.
        /// </summary>
        private Excel.Workbook OpenChartWorkbook()
        {
            var cd = pptCht.ChartData;
            WaterfallHelpers.TryInvokeExcel(() => cd.Activate(), true);
            Excel.Workbook wb = cd.Workbook;
            Marshal.ReleaseComObject(cd);
            xlOutputSheet = wb.Worksheets[1];
            xlInputSheet = wb.Worksheets.Cast<Excel.Worksheet>().FirstOrDefault(s => s.Name == InputSheetName);
            if (xlInputSheet == null)
            {
                xlInputSheet = wb.Worksheets.Add(After: xlOutputSheet);
                xlInputSheet.Name = InputSheetName;
            }
            return wb;
        }

        /// <summary>
        /// Writes the stacked series of FormatData to the plotted sheet, one series a row: per column
        /// the hidden base and the rises bottom-up, then the falls (the order of links), and sets
        /// srcString to that block.
        /// </summary>
        private void WriteOutput()
        {
            var stacked = FormatData(ReadDataFromXml());
            var rowsInOrder = new List<int> { 0 };
            for (int r = numRows + 1; r <= 2 * numRows; r++) rowsInOrder.Add(r);
            for (int r = 1; r <= numRows; r++) rowsInOrder.Add(r);

            var columns = new List<List<double>>();
            for (int c = 0; c < numCols; c++)
            {
                columns.Add(rowsInOrder.Select(r => double.Parse(stacked[r, c], CultureInfo.InvariantCulture)).Where(v => v != 0).ToList());
            }
            int seriesCount = Math.Max(1, columns.Max(l => l.Count));

            ClearOutputSheetUsedRange();
            var xColumns = XmlDocument.SelectNodes("/rendavo/waterfall/columns/column");
            for (int c = 1; c <= numCols; c++)
            {
                xlOutputSheet.Cells[1, c + 1].Value2 = ((XmlElement)xColumns[c - 1]).GetAttribute("label").HtmlToPlainText();
                for (int s = 1; s <= seriesCount; s++)
                {
                    var list = columns[c - 1];
                    xlOutputSheet.Cells[s + 1, c + 1].Value2 = s <= list.Count ? list[s - 1] : 0d;
                }
            }
            for (int s = 1; s <= seriesCount; s++)
                xlOutputSheet.Cells[s + 1, 1].Value2 = "S" + s;
            ActivateOutputSheet();
            srcString = "='" + xlOutputSheet.Name + "'!$A$1:$" + ColumnLetters(numCols + 1) + "$" + (seriesCount + 1);
        }

        /// <summary>
        /// The input sheet into the XML: row 1 from column B holds the column labels, column A from
        /// row 2 the series labels, the cells below and right of them the values.
        /// </summary>
        private void ReadInput()
        {
            var used = xlInputSheet.UsedRange;
            int rows = used.Rows.Count - 1, cols = used.Columns.Count - 1;
            var xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var xColumns = (XmlElement)xWf.SelectSingleNode("columns");
            var xData = (XmlElement)xWf.SelectSingleNode("data");

            Resize(xColumns, "column", cols);
            for (int c = 1; c <= cols; c++)
                SetLabel((XmlElement)xColumns.SelectNodes("column")[c - 1], CellText(1, c + 1));

            Resize(xData, "series", rows);
            for (int r = 1; r <= rows; r++)
            {
                var xSeries = (XmlElement)xData.SelectNodes("series")[r - 1];
                SetLabel(xSeries, CellText(r + 1, 1));
                Resize(xSeries, "point", cols);
                for (int c = 1; c <= cols; c++)
                {
                    var text = CellText(r + 1, c + 1);
                    ((XmlElement)xSeries.SelectNodes("point")[c - 1]).SetAttribute("value", text == "" ? "0" : text);
                }
            }
        }

        private string CellText(int row, int col) => Convert.ToString(xlInputSheet.Cells[row, col].Value2, CultureInfo.CurrentCulture) ?? "";

        /// <summary>A label the user changed in the sheet replaces the (possibly formatted) label in the XML.</summary>
        private static void SetLabel(XmlElement x, string text)
        {
            if (x.GetAttribute("label").HtmlToPlainText() != text) x.SetAttribute("label", text);
        }

        /// <summary>Adds empty child elements or removes the last ones until the parent has count of them.</summary>
        private static void Resize(XmlElement parent, string name, int count)
        {
            var children = parent.SelectNodes(name);
            for (int i = children.Count; i > count; i--) parent.RemoveChild(children[i - 1]);
            for (int i = children.Count; i < count; i++) parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        private static string ColumnLetters(int col) => col <= 0 ? "" : ColumnLetters((col - 1) / 26) + (char)('A' + (col - 1) % 26);
    }
}
