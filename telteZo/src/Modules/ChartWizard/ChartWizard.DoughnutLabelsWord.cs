using System;
using System.IO.Compression;
using System.Xml;
using System.Drawing;
using D = System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using Dt = System.Data;
using Wi = System.Drawing.Imaging;
using Ee = telteZo.Helpers;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Places each data label of the active doughnut chart's first series just outside the
        /// ring, on the bisector of its slice, measured clockwise from twelve o'clock.
        /// </summary>
        private void AlignDoughnutLabelsWD() {
            #region

            // Without loaded settings nothing is touched, not even the default spacing of 20.
            if (XmlConfig == null)
                return;

            Word.Chart chart = null;
            Word.PlotArea plotArea = null;
            Word.SeriesCollection seriesCollection = null;
            Word.Series series = null;
            Word.Points points = null;

            try {

                chart = GetActiveChart();

                if (chart == null)
                    return;

                if (chart.ChartType != Office.XlChartType.xlDoughnut) {
                    telteZo.Helpers.UiHelpers.ShowInformation("This feature is only available for doughnut charts.", telteZo.Helpers.FormLocation.NearCursor);
                    return;
                }

                float doughnutSpacing = 20;
                // An existing labels element with a doughnutSpacing attribute overrides the
                // default gap between the plot area edge and the label centres.
                XmlElement eLabels = XmlConfig.SelectSingleNode("/rendavo/labels") as XmlElement;

                if (eLabels != null && eLabels.HasAttribute("doughnutSpacing")) {
                    doughnutSpacing = Ee.FileHelpers.ParseFloat(eLabels.GetAttribute("doughnutSpacing"));
                }

                seriesCollection = chart.SeriesCollection();
                series = seriesCollection[1];
                plotArea = chart.PlotArea;

                // Slice angles are measured around the plot area's centre rather than the whole
                // chart's.
                double chartAreaCenterX = plotArea.Left + plotArea.Width / 2;
                double chartAreaCenterY = plotArea.Top + plotArea.Height / 2;

                // The label centres lie on a circle whose radius is half the plot area width plus
                // the spacing.
                double radialDistanceCenter = plotArea.Width / 2 + doughnutSpacing;

                double valueTotal = 0;
                // Summing the values first lets each slice's share of the full circle be derived
                // as value divided by total.
                Array values = (Array)series.Values;

                foreach (double value in values)
                    valueTotal += value;

                double valueAngle = 0;
                points = series.Points(System.Type.Missing);

                // The array's own bounds are used directly as point indices, so value and point
                // stay paired.
                for (int nPoint = values.GetLowerBound(0); nPoint <= values.GetUpperBound(0); nPoint++) {

                    Word.Point point = points[nPoint];
                    double value = (double)values.GetValue(nPoint);
                    // Adding half the value before placing and half after puts the angle at the
                    // slice's midpoint: for values 1 and 3 (total 4), the first label sits at
                    // 2π·0.5/4, which is 45°, and the second at 2π·2.5/4, which is 225°.
                    valueAngle += value / 2;

                    if (point.HasDataLabel) {
                        Word.DataLabel dataLabel = point.DataLabel;

                        dataLabel.Left = 0;
                        dataLabel.Top = 0;

                        // Sine gives the horizontal offset and cosine, subtracted because Top
                        // grows downward, the vertical one; half the label size is subtracted to
                        // centre the label on that point.
                        dataLabel.Left = (chartAreaCenterX + (radialDistanceCenter * Math.Sin(2 * Math.PI * valueAngle / valueTotal))) - (dataLabel.Width / 2);
                        dataLabel.Top = (chartAreaCenterY - (radialDistanceCenter * Math.Cos(2 * Math.PI * valueAngle / valueTotal))) - (dataLabel.Height / 2);

                        Marshal.ReleaseComObject(dataLabel);
                    }

                    valueAngle += value / 2;

                    // Each point is released inside the loop, while the shared objects wait for
                    // the finally block, so early returns and exceptions still free them.
                    Marshal.ReleaseComObject(point);
                }

            }
            finally {
                if (points != null)
                    Marshal.ReleaseComObject(points);

                if (series != null)
                    Marshal.ReleaseComObject(series);

                if (seriesCollection != null)
                    Marshal.ReleaseComObject(seriesCollection);

                if (plotArea != null)
                    Marshal.ReleaseComObject(plotArea);

                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }

            #endregion
        }

        private void UpdateColorSchemeXL() {
            #region

            Excel.Chart chart = null;

            try {

                chart = GetActiveChart();

                if (chart != null) {
                    // The colour scheme comes from the chart's "colorscheme" tag, and nothing is
                    // applied when no chart is active.
                    ApplyColorSchemeXL(GetChartTag(chart, "colorscheme"));
                }

            }
            finally {
                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }

            #endregion
        }

    }
}
