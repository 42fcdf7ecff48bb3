/*
 * Draws and removes the extra shapes on a PowerPoint waterfall chart (CAGR difference arrows,
 * difference-arrow lookups, point and total labels) and reads or writes the axis settings kept in
 * the chart's XML document. Shapes are found only by name prefix, so names such as
 * "rendavo_wf_cagr_diff_line1_" plus an identifier suffix are what tie the creating, listing,
 * sorting and deleting methods together. Column numbers j are 1-based, while the shared arrays
 * total, sumtotal, currents, direction and invisible are read at j - 1. Loops over pptCht.Shapes
 * run from Count down to 1, so deleting a shape never shifts an index still to be visited. Axis
 * methods look at the axis elements under /rendavo/waterfall/axes, where a type attribute of 1
 * means the category axis and 2 the values axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using telteZo.Resources;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using telteZo.Styles;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Draws or redraws the CAGR arrow between columns j and j1 and returns its identifier
        /// "cagr_a_b", the suffix of every shape name of that arrow, or "" when both end values are
        /// below 0.001. It keeps a hidden line1 for the span, puts the rate label at the midpoint
        /// with CreateDiffLabel, and then draws two visible segments, line4 and line5, from the
        /// label's crossing points out to the two columns. The arrowhead goes on whichever segment
        /// reaches the end column.
        /// </summary>
        public string AddCagrDifferenceArrow(int j, int j1)
        {
            // An arrow may already exist under either argument order, so "cagr_j1_j" is tried
            // first and then "cagr_j_j1". If neither exists, the second form names the new shapes.
            // Example: j=2, j1=5 tries "cagr_5_2", then "cagr_2_5".
            string ident = "cagr_" + j1.ToString() + "_" + j.ToString();

            PowerPoint.Shape shp = GetShape("rendavo_wf_cagr_diff_line1_" + ident, false);

            if (shp == null)
            {
                ident = "cagr_" + j.ToString() + "_" + j1.ToString();
                shp = GetShape("rendavo_wf_cagr_diff_line1_" + ident, false);
            }


            // Segments line4 and line5 are looked up under the identifier chosen above; further
            // down they are deleted and rebuilt, not moved.
            PowerPoint.Shape shpt1 = GetShape("rendavo_wf_cagr_diff_line4_" + ident, false);
            PowerPoint.Shape shpt2 = GetShape("rendavo_wf_cagr_diff_line5_" + ident, false);


            // The number of periods is the column distance minus the total columns in the
            // inclusive range (total[i-1] != -1 marks a total). Example: j=2, j1=6 with one total
            // at column 4 gives 4 - 1 = 3.
            int minj = Math.Min(j, j1);
            int maxj = Math.Max(j, j1);
            int totalColumnCount = 0;
            for (int i = minj; i <= maxj; i++)
            {
                if (total[i - 1] != -1)
                {
                    totalColumnCount++;
                }
            }
            int nyears = Math.Abs(j1 - j) - totalColumnCount;

            // When both ends are totals, both were subtracted above, so one is added back.
            // Example: j=1, j1=5, both totals and no others gives 4 - 2 + 1 = 3.
            if (total[j - 1] != -1 && total[j1 - 1] != -1)
            {
                nyears++;
            }
            // The floor of 1 keeps the exponent 1/nyears finite when totals fill the whole range.
            if (nyears < 1)
            {
                nyears = 1;
            }


            try
            {

                Dictionary<int, ColLocation> d = GetColumnsLocationRaw();

                float x1 = 0;
                float x2 = 0;
                float y1 = 0;
                float y2 = 0;
                float xLabel = 0;
                float yLabel = 0;
                // The start value is the running sum (sumtotal) for a normal column and currents
                // for a total column. A start below 0.001 cannot be raised to a power as a base of
                // growth, so the ends are swapped and the other column becomes the start.
                double init = total[j - 1] == -1 ? sumtotal[j - 1] : currents[j - 1];
                if (init < 0.001)
                {
                    int temp = j;
                    j = j1;
                    j1 = temp;
                }

                init = total[j - 1] == -1 ? sumtotal[j - 1] : currents[j - 1];
                double final_ = total[j1 - 1] == -1 ? sumtotal[j1 - 1] : currents[j1 - 1];

                // Nothing is created or moved in this case, and the caller gets an empty
                // identifier.
                if (init < 0.001 && final_ < 0.001)
                {
                    return "";
                }


                // In a column chart the points sit at each column's horizontal centre and at its
                // Up coordinate from GetColumnsLocationRaw; in a bar chart the axes trade places.
                // The label goes at the midpoint, for example x1=100, x2=300 gives xLabel=200.
                RectangleF r1 = GetColumnRect(j);
                RectangleF r2 = GetColumnRect(j1);

                if (chartType == ChartType.Column)
                {
                    x1 = r1.Left + (r1.Width / 2);
                    x2 = r2.Left + (r2.Width / 2);
                    y1 = d[j].Up;
                    y2 = d[j1].Up;
                    yLabel = y1 + ((y2 - y1) / 2);
                    xLabel = x1 + ((x2 - x1) / 2);
                }
                else if (chartType == ChartType.Bar)
                {
                    y1 = r1.Top + (r1.Height / 2);
                    y2 = r2.Top + (r2.Height / 2);
                    x1 = d[j].Up;
                    x2 = d[j1].Up;
                    yLabel = y1 + ((y2 - y1) / 2);
                    xLabel = x1 + ((x2 - x1) / 2);
                }

                // This is true when the end point lies at a larger x than the start. In a bar
                // chart it compares the Up positions of the values, not the column order. It
                // decides which segment carries the arrowhead.
                bool cagrTriRightFirst = x2 > x1 ? true : false;


                //*************************
                // create the cagr arrow
                //*************************
                if (shp == null)
                {
                    // A new anchor line is added hidden; an existing one is resized to the
                    // bounding box of the two points so that it follows the current layout.
                    shp = pptCht.Shapes.AddLine(x1, y1, x2, y2);
                    shp.Name = "rendavo_wf_cagr_diff_line1_" + ident;
                    shp.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                }
                else
                {
                    shp.SetLeft(Math.Min(x1, x2)); ;
                    shp.SetTop(Math.Min(y1, y2));
                    shp.SetWidth(Math.Abs(x2 - x1));
                    shp.SetHeight(Math.Abs(y2 - y1));
                }

                List<PointF> p = new List<PointF>();

                double init1 = init;
                double fin1 = final_;
                // A final value below 0.001 counts as 0, which yields -100%. Example: 0 over 50 in
                // 3 years gives 0^(1/3) - 1 = -1, shown as -100.
                if (final_ < 0.001)
                {
                    fin1 = 0;
                }
                // The rate is (final/init)^(1/nyears) - 1, in percent. For example, 100 to 121
                // over 2 years gives sqrt(1.21) - 1 = 10%. nyears is at least 1 here.
                double power = (double)1 / nyears;
                float val = ((float)Math.Pow(fin1 / init1, power) - 1f) * 100f;

                // The label is only needed here for its bounds, so its COM reference is released
                // right after the crossing points are taken from it.
                PowerPoint.Shape s1 = CreateDiffLabel(val, 0, xLabel, yLabel, ident, LayoutDiffArrow.Cagr, false);

                // The label rectangle and the two span points go to
                // MathHelpers.IntersectThroughCenter; entries 0 and 1 of the result are used below
                // as the inner ends of the two visible segments.
                p = MathHelpers.IntersectThroughCenter(new PointF(x1, y1), new PointF(x2, y2), new RectangleF(s1.Left, s1.Top, s1.Width, s1.Height));

                System.Runtime.InteropServices.Marshal.ReleaseComObject(s1);

                //***********************
                // Formating cagr arrow
                //***********************

                XmlElement xeArrow = (XmlElement)Layout.GetLayoutDiff(LayoutDiffArrow.Cagr).SelectSingleNode("line");

                // Only the hidden anchor's line is touched here; the style from the layout's Cagr
                // "line" element, or SetLineStandard when it is absent, goes to the visible
                // segments.
                PowerPoint.LineFormat l1 = shp.Line;
                l1.Weight = 0f;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(l1);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);


                //***********************
                // arrow pts
                //***********************
                // correct 2 limit lines
                // 4
                int ileftPt1 = p[0].X < p[1].X ? 0 : 1;
                // ileftPt1 is the index of the crossing point with the smaller x, and irightPt1 is
                // the other of indices 0 and 1.
                int irightPt1 = 1 - ileftPt1;


                // The old segment is deleted so that both segments are recreated fresh from the
                // current crossing points on every call.
                if (shpt1 != null)
                {
                    WaterfallWizard.DeleteAndReleaseShape(shpt1);
                }

                // Segment 4 runs from the label's left crossing point to the left endpoint: the
                // start (x1,y1) when the end column is to the right, otherwise the end (x2,y2).
                // Only in the second case does it end at the end column, so only then does it take
                // an arrowhead.
                if (cagrTriRightFirst == true)
                {
                    shpt1 = pptCht.Shapes.AddLine(p[ileftPt1].X, p[ileftPt1].Y, x1, y1);
                }
                else
                {
                    shpt1 = pptCht.Shapes.AddLine(p[ileftPt1].X, p[ileftPt1].Y, x2, y2);
                }
                shpt1.Name = "rendavo_wf_cagr_diff_line4_" + ident;

                System.Runtime.InteropServices.Marshal.ReleaseComObject(l1);
                l1 = shpt1.Line;

                if (xeArrow == null)
                {
                    SetLineStandard(l1);
                    if (cagrTriRightFirst == false)
                    {
                        l1.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                    }
                }
                else
                {
                    // FormatHelpers.FormatLine gets !cagrTriRightFirst, the same condition under
                    // which the standard branch adds the end arrowhead.
                    FormatHelpers.FormatLine(l1, xeArrow, "#000000", !cagrTriRightFirst, false);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(l1);

                //5
                if (shpt2 != null)
                {
                    WaterfallWizard.DeleteAndReleaseShape(shpt2);
                }

                // Segment 5 mirrors segment 4 on the right: it reaches the end column, and so
                // takes the arrowhead, exactly when the end column is to the right.
                if (cagrTriRightFirst == true)
                {
                    shpt2 = pptCht.Shapes.AddLine(p[irightPt1].X, p[irightPt1].Y, x2, y2);
                }
                else
                {
                    shpt2 = pptCht.Shapes.AddLine(p[irightPt1].X, p[irightPt1].Y, x1, y1);
                }
                shpt2.Name = "rendavo_wf_cagr_diff_line5_" + ident;

                l1 = shpt2.Line;


                if (xeArrow == null)
                {
                    SetLineStandard(l1);
                    if (cagrTriRightFirst == true)
                    {
                        l1.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                    }
                }
                else
                {
                    FormatHelpers.FormatLine(l1, xeArrow, "#000000", cagrTriRightFirst, false);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(l1);

            }
            catch (Exception exp)
            {
                // Errors are logged and the identifier is still returned, so the caller gets the
                // arrow's name even when its shapes were only partly built.
                UiHelpers.LogError(exp);
            }
            return ident;
        }

        /// <summary>
        /// Deletes every shape whose name starts with start, or every shape when start is null or
        /// empty. With noLbl, names containing "_lbl_" are kept. The method returns true if at
        /// least one shape was deleted.
        /// </summary>
        public bool DeleteChartShapes(string start = "", bool noLbl = false)
        {
            bool v = false;

            PowerPoint.Shapes cr = pptCht.Shapes;

            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];
                if (string.IsNullOrEmpty(start) || p.Name.StartsWith(start))
                {
                    if (!noLbl || !p.Name.Contains("_lbl_"))
                    {
                        WaterfallWizard.DeleteAndReleaseShape(p);
                        v = true;

                    }
                }
            }

            Marshal.ReleaseComObject(cr);
            return v;
        }

		/// <summary>
		/// Deletes the axis value labels whose numeric name suffix is greater than index. Example:
		/// index 3 removes "rendavo_wf_lbl_axisvalue_4" and "_5" but keeps "_3". int.Parse throws
		/// on a suffix that is not an integer.
		/// </summary>
		public bool DeleteChartShapesAxisValue(int index)
		{
			bool v = false;

            PowerPoint.Shapes cr = pptCht.Shapes;

            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];
				if (p.Name.StartsWith("rendavo_wf_lbl_axisvalue_")) 
				{
					int axisValue = int.Parse(p.Name.Substring("rendavo_wf_lbl_axisvalue_".Length));
					if (axisValue > index)
					{
						WaterfallWizard.DeleteAndReleaseShape(p);
						v = true;
					}
				}
			}

			Marshal.ReleaseComObject(cr);
			return v;
		}

        /// <summary>
        /// Removes total, level and range-value shapes whose names contain "_" + ext, and CAGR
        /// shapes whose names contain ext, but the CAGR shapes only when ext itself contains
        /// "cagr_". Example: ext "2_5" removes "rendavo_wf_total_diff_..._2_5" shapes but no CAGR
        /// shapes. Shapes that are kept have their COM reference released.
        /// </summary>
        public void DeleteDifferenceArrow(string ext)
        {

            PowerPoint.Shapes cr = pptCht.Shapes;

            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];

                if (((p.Name.StartsWith("rendavo_wf_total_diff_") ||
                    p.Name.StartsWith("rendavo_wf_level_diff_") ||
                    p.Name.StartsWith("rendavo_wf_range_value_")) &&
                     p.Name.Contains("_" + ext)) ||
                    (p.Name.StartsWith("rendavo_wf_cagr_diff_") && p.Name.Contains(ext) && ext.Contains("cagr_")))
                {
                    WaterfallWizard.DeleteAndReleaseShape(p);
                }
                else
                {
                    Marshal.ReleaseComObject(p);
                }
            }
            Marshal.ReleaseComObject(cr);
        }


        /// <summary>
        /// Deletes shapes whose name starts with ident and contains "_" + ext. SortCagrtDiffArrows
        /// uses it with the CAGR prefix to drop one arrow's shapes.
        /// </summary>
        public void DeleteDifferenceArrow(string ext, string ident)
        {

            PowerPoint.Shapes cr = pptCht.Shapes;

            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];

                if (p.Name.StartsWith(ident) && p.Name.Contains("_" + ext))
                {
                    WaterfallWizard.DeleteAndReleaseShape(p);
                }
                else
                {
                    Marshal.ReleaseComObject(p);
                }
            }
            Marshal.ReleaseComObject(cr);
        }


        /// <summary>
        /// Removes only the line shapes of the level arrows matching ext and leaves their labels in
        /// place.
        /// </summary>
        public void DeleteLevelDifferenceArrowLine(string ext)
        {

            PowerPoint.Shapes cr = pptCht.Shapes;

            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];

                if ((p.Name.StartsWith("rendavo_wf_level_diff_line")) && (p.Name.Contains("_" + ext)))
                {
                    WaterfallWizard.DeleteAndReleaseShape(p);
                }
                else
                {
                    Marshal.ReleaseComObject(p);
                }
            }
            Marshal.ReleaseComObject(cr);
        }

        /// <summary>
        /// Returns the name suffix after ident for each shape whose name starts with it, in order
        /// from the last shape in the collection to the first. One entry is produced per matching
        /// shape, so the prefix chosen decides whether an arrow made of several shapes is listed
        /// once.
        /// </summary>
        public List<string> GetDiffArrows(string ident, bool sortCagr = true)
        {
            List<string> l = new List<string>();

            PowerPoint.Shapes cr = pptCht.Shapes;

            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];
                if (p.Name.StartsWith(ident))
                {
                    string ext = p.Name.Substring(ident.Length);
                    l.Add(ext);
                }
                Marshal.ReleaseComObject(p);
            }
            Marshal.ReleaseComObject(cr);
            // The lists are sorted only for CAGR prefixes, and only when sortCagr is set;
            // otherwise the collection order is kept.
            if (ident.Contains("_cagr_") & sortCagr)
            {
                return SortCagrtDiffArrows(l);
            }
            return l;
        }

        /// <summary>
        /// Orders CAGR identifiers by the extent of GetCagrRect along the value axis, largest
        /// first: height for column charts and width otherwise. Example: extents 40, 120 and 80
        /// give the order 120, 80, 40. Identifiers whose rectangle has zero width have their shapes
        /// deleted and are left out. A duplicate identifier makes dict.Add throw.
        /// </summary>
        public List<string> SortCagrtDiffArrows(List<string> diffArrows)
        {
            Dictionary<string, float> dict = new Dictionary<string, float>();
            if (diffArrows.Count > 0)
            {
                foreach (string s in diffArrows)
                {
                    RectangleF r = GetCagrRect(s);
                    if (r.Width != 0)
                    {
                        float val = chartType == ChartType.Column ? Math.Abs(r.Height) : Math.Abs(r.Width);
                        dict.Add(s, val);
                    }
                    else
                    {
                        DeleteDifferenceArrow(s, "rendavo_wf_cagr_diff_");
                    }
                }
            }
            var items = from pair in dict
                        orderby pair.Value descending
                        select pair;
            List<string> ls = new List<string>();
            foreach (KeyValuePair<string, float> pair in items)
            {
                ls.Add(pair.Key);
            }
            return ls;
        }

        /// <summary>
        /// Orders total-difference identifiers of the form "a_b" by their column span |a - b|,
        /// largest first. Example: "2_7" (span 5) comes before "3_4" (span 1). LINQ orderby is
        /// stable, so ties keep their input order. Malformed identifiers throw in int.Parse.
        /// </summary>
        public List<string> SortTotalDiffArrows(List<string> diffArrows)
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            if (diffArrows.Count > 0)
            {
                foreach (string s in diffArrows)
                {
                    string[] arr = s.Split(new char[] { '_' });
                    int j1 = int.Parse(arr[0]);
                    int j2 = int.Parse(arr[1]);
                    int val = Math.Abs(j1 - j2);

                    dict.Add(s, val);
                }
            }
            var items = from pair in dict
                        orderby pair.Value descending
                        select pair;
            List<string> ls = new List<string>();
            foreach (KeyValuePair<string, int> pair in items)
            {
                ls.Add(pair.Key);
            }
            return ls;
        }



        /// <summary>
        /// Collects the suffixes of level-difference labels and orders them. First comes the widest
        /// label among the arrows that span all numCols columns, then the other full-span arrows,
        /// then arrows spanning fewer columns. Arrows that GetNumColLevelDiffArrow reports as
        /// longer than numCols are left out.
        /// </summary>
        public List<string> GetLevelDiffArrows()
        {
            List<string> l = new List<string>();
            float wMax = 0;
            string iExt = "";
            PowerPoint.Shapes cr = pptCht.Shapes;
            for (int i = cr.Count; i > 0; i--)
            {

                PowerPoint.Shape p = cr[i];
                if (p.Name.StartsWith("rendavo_wf_level_diff_lbl_"))
                {
                    string ext = p.Name.Substring("rendavo_wf_level_diff_lbl_".Length);
                    l.Add(ext);

                    if (GetNumColLevelDiffArrow(ext) == numCols)
                    {
                        // The strict comparison keeps the first label found among equal widths.
                        if (p.Width > wMax)
                        {
                            wMax = p.Width;
                            iExt = ext;
                        }
                    }

                }
                Marshal.ReleaseComObject(p);

            }
            Marshal.ReleaseComObject(cr);

            List<string> l2 = new List<string>();
            if (iExt.Length > 0)
            {
                l2.Add(iExt);
            }
            foreach (string s in l)
            {
                if (GetNumColLevelDiffArrow(s) == numCols && s != iExt)
                {
                    l2.Add(s);
                }
            }
            foreach (string s in l)
            {
                if (GetNumColLevelDiffArrow(s) < numCols)
                {
                    l2.Add(s);
                }
            }
            return l2;
        }


        #region new


        /// <summary>
        /// j is 1-based; a total column has a value above -1 at index j - 1.
        /// </summary>
        public bool IsTotal(int j)
        {
            return total[j - 1] > -1;
        }
        public int GetDirection(int j)
        {

            return direction[j - 1];
        }

        /// <summary>
        /// Removes the label shape named "rendavo_wf_lbl_line_" plus the point name for every point
        /// of every series. Errors are swallowed separately per point, per series and overall, so
        /// one failing point does not stop the rest, and each COM object is released in its finally
        /// block.
        /// </summary>
        public void DeleteLine()
        {

            PowerPoint.SeriesCollection c = null;
            try
            {


                c = pptCht.SeriesCollection();


                for (int o = 1; o <= c.Count; o++)
                {
                    PowerPoint.Series ss = null;
                    PowerPoint.Points ps = null;
                    try
                    {

                        ss = c.Item(o);
                        ps = ss.Points();

                        for (int pointIndex = 1; pointIndex <= ps.Count; pointIndex++)
                        {
                            PowerPoint.Point p = null;
                            try
                            {
                                p = ps.Item(pointIndex);
                                PowerPoint.Shape ptlbl = GetShape("rendavo_wf_lbl_line_" + p.Name, false);
                                if (ptlbl != null)
                                {
                                    WaterfallWizard.DeleteAndReleaseShape(ptlbl);
                                }
                            }
                            catch
                            {

                            }
                            finally
                            {
                                if (p != null) Marshal.ReleaseComObject(p);
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (ps != null) Marshal.ReleaseComObject(ps);
                        if (ss != null) Marshal.ReleaseComObject(ss);

                    }

                }
            }
            catch
            {
            }
            finally
            {
                if (c != null) Marshal.ReleaseComObject(c);
            }
        }

        /// <summary>
        /// True when a shape named by GetLabelNameForChartPoint exists; the shape reference is
        /// released before returning.
        /// </summary>
        public bool HasLabel(Point chartPoint)
        {
            string name = GetLabelNameForChartPoint(chartPoint);
            PowerPoint.Shape ptlbl = GetShape(name, false);
            bool ret = ptlbl != null;
            if (ptlbl != null)
            {
                Marshal.ReleaseComObject(ptlbl);
            }
            return ret;
        }

        public void AddLabel(Point chartPoint)
        {
            if (!HasLabel(chartPoint))
            {
                XmlElement n = GetXmlElement(chartPoint);
                if (n != null)
                {
                    string val = n.GetAttribute("value");
                    if (val != WaterfallHelpers.NoValueString())
                    {
                        double d = Math.Abs(Convert.ToDouble(val));
                        string s = "<block>" + Math.Abs(d).ToString() + "</block>";
                        s = WaterfallHelpers.FormatText(s, Layout.xChartLabelsFont);
                        n.SetAttribute("label", s);
                        n.RemoveAttribute("labelVisible");
                        PtProperty pProp = GetPtProperty(chartPoint);
                        CreatePtLabel(pProp, chartPoint, n);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the label shape and writes labelVisible="0" on the point's XML element, so that
        /// the hidden state is kept in the document.
        /// </summary>
        public void DeleteLabel(Point chartPoint)
        {

            string name = GetLabelNameForChartPoint(chartPoint);

            PowerPoint.Shape ptlbl = GetShape(name, false);

            WaterfallWizard.DeleteAndReleaseShape(ptlbl);

            XmlElement n = GetXmlElement(chartPoint);
            if (n != null)
            {
                n.SetAttribute("labelVisible", "0");
            }
        }

        /// <summary>
        /// Returns the column numbers parsed from the names of the total label shapes, in order
        /// from the last shape to the first.
        /// </summary>
        public List<int> GetTotalLabelColumns()
        {
            List<int> l = new List<int>();
            PowerPoint.Shapes cr = pptCht.Shapes;
            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];
                if (p.Name.StartsWith("rendavo_wf_lbl_total_"))
                {
                    string ident = p.Name.Substring("rendavo_wf_lbl_total_".Length);
                    l.Add(int.Parse(ident));
                }
            }

            return l;
        }

        /// <summary>
        /// Returns a point for every shape whose name starts with "rendavo_wf_lbl_S", in reverse
        /// collection order; Convert.ToInt32 throws if either part is not an integer.
        /// </summary>
        public List<Point> GetLabelPoints()
        {
            List<Point> l = new List<Point>();
            PowerPoint.Shapes cr = pptCht.Shapes;
            for (int i = cr.Count; i > 0; i--)
            {
                PowerPoint.Shape p = cr[i];
                if (p.Name.StartsWith("rendavo_wf_lbl_S"))
                {
                    // Names have the form "rendavo_wf_lbl_S{a}P{b}" and are parsed into Point(a, b).
                    string[] ids = p.Name.Substring("rendavo_wf_lbl_S".Length).Split(new char[] { 'P' });

                    l.Add(new Point(Convert.ToInt32(ids[0]), Convert.ToInt32(ids[1])));
                }
            }
            return l;
        }

        /// <summary>
        /// Deletes the total label shape of column j, then removes totalLabel and
        /// totalLabelFontSize from the j-th column element. With global set, it also records
        /// totalLabelVisible="0". As a side effect numCols is reset to the column count found in
        /// the XML.
        /// </summary>
        public void DeleteTotalLabel(int j, bool global = true)
        {
            PowerPoint.Shape ps = GetShape("rendavo_wf_lbl_total_" + j.ToString(), false);

            if (ps != null)
            {
                WaterfallWizard.DeleteAndReleaseShape(ps);
                ps = null;
            }

            // remove property

            XmlElement xmlWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlNodeList columns = xmlWf.SelectNodes("columns/column");

            if (columns == null)
            {
                return;
            }
            numCols = columns.Count;
            if (numCols < 1)
            {
                return;
            }

            // XmlNodeList returns null for an index out of range, so an unknown j changes nothing
            // in the XML.
            XmlElement col = columns[j - 1] as XmlElement;
            if (col != null)
            {
                if (col.HasAttribute("totalLabel"))
                {
                    col.RemoveAttribute("totalLabel");
                }
                if (col.HasAttribute("totalLabelFontSize"))
                {
                    col.RemoveAttribute("totalLabelFontSize");
                }

                if (global)
                {
                    col.SetAttribute("totalLabelVisible", "0");
                }
            }
        }

        /// <summary>
        /// Point labels are named "rendavo_wf_lbl_" plus GetPtName, the same name that HasLabel,
        /// AddLabel and DeleteLabel look up.
        /// </summary>
        public string GetLabelNameForChartPoint(System.Drawing.Point chartPoint)
        {
            return "rendavo_wf_lbl_" + GetPtName(chartPoint);
        }

        /// <summary>
        /// Lists Point(j, jTst) for each segment j linked to a non-total column jTst. A segment is
        /// kept only when it is not the hidden first part of an invisible column, has a positive
        /// extent along the value axis, and is not the column's GetSplitPoint2 segment. links is
        /// indexed by the 1-based column itself, total and invisible at jTst - 1.
        /// </summary>
        public List<Point> GetAllValidChartPoints()
        {
            List<Point> l = new List<Point>();

            for (int jTst = 1; jTst <= numCols; jTst++)
            {
                if (links[jTst].Count != 0 && total[jTst - 1] == -1)
                {
                    foreach (int j in links[jTst])
                    {
                        // This skips segment 1 when the column's invisible flag is nonzero, and
                        // keeps every other segment.
                        if ( (j == 1 && invisible[jTst-1] != 0) == false)
                        {
                            RectangleF r = GetChartPointRect(new Point(j, jTst));

                            // && binds tighter than ||, so this reads as (Column and height > 0)
                            // or (Bar and width > 0).
                            if (chartType == ChartType.Column && r.Height > 0 || chartType == ChartType.Bar && r.Width > 0)
                            {
                                int j2 = GetSplitPoint2(jTst);
                                if (j != j2)
                                {
                                    l.Add(new Point(j, jTst));
                                }
                            }
                        }
                    }
                    
                }
            }
            return l;
        }
        #endregion

		/// <summary>
		/// Returns the column numbers 1 through numCols, or an empty list when numCols is 0 or
		/// less.
		/// </summary>
		public List<int> GetColumns() 
		{
			List<int> l = new List<int>();
			for (int j = 1; j <= numCols; j++) 
			{
				l.Add(j);
			}
			return l;
		}

		/// <summary>
		/// Defaults to No when no axis element matches. A missing titlePosition reads as 2 for the
		/// category axis and 1 for the values axis. If several axis elements match, the last one
		/// wins.
		/// </summary>
		public AxisTitlePosition GetAxisTitlePosition(AxisType type)
		{
		    XmlElement xeAxes = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall/axes");

		    AxisTitlePosition ret = AxisTitlePosition.No;

		    foreach (XmlElement xeAxis in xeAxes.SelectNodes("axis"))
		    {
		        int type2 = FileHelpers.ParseInt(xeAxis.GetAttribute("type"));

		        if (type2 == 1 && type == AxisType.Category)
		        {
		            ret = (AxisTitlePosition)FileHelpers.ParseInt(xeAxis.GetAttribute("titlePosition"), 2);
		        }

		        if (type2 == 2 && type == AxisType.Values)
		        {
		            ret = (AxisTitlePosition)FileHelpers.ParseInt(xeAxis.GetAttribute("titlePosition"), 1);
		        }
		    }
		    return ret;
		}


        /// <summary>
        /// Returns the last axis element whose type matches (1 for category, 2 for values), or null
        /// when none does.
        /// </summary>
        public XmlElement GetAxis(AxisType type)
        {
            XmlElement xeAxes = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall/axes");
            XmlElement ret = null;

            foreach (XmlElement xeAxis in xeAxes.SelectNodes("axis"))
            {
                int type2 = FileHelpers.ParseInt(xeAxis.GetAttribute("type"));

                if (type2 == 1 && type == AxisType.Category)
                {
                    ret = xeAxis;
                }

                if (type2 == 2 && type == AxisType.Values)
                {
                    ret = xeAxis;
                }
            }

            return ret;
        }


        /// <summary>
        /// A missing tickLabels attribute counts as true.
        /// </summary>
        public bool IsTickLabels(AxisType type)
        {
            XmlElement xe = GetAxis(type);
            return FileHelpers.ParseBool(xe.GetAttribute("tickLabels"), true);
        }

        /// <summary>
        /// Writes "1" or "0" to the axis element without calling Save, unlike SetAxisTitlePosition.
        /// </summary>
        public void SetTickLabels(AxisType type, bool tickLabels)
        {
            XmlElement xe = GetAxis(type);
            xe.SetAttribute("tickLabels", tickLabels ? "1" : "0");
        }

        /// <summary>
        /// The type attribute is cast straight to AxisType here, rather than compared with 1 and 2
        /// as in GetAxis. Every matching axis element is updated, and the document is saved once
        /// afterwards.
        /// </summary>
        public void SetAxisTitlePosition(AxisType type, AxisTitlePosition pos)
        {
            XmlElement xeAxes = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall/axes");

            foreach (XmlElement xeAxis in xeAxes.SelectNodes("axis"))
            {
                AxisType type2 = (AxisType)FileHelpers.ParseInt(xeAxis.GetAttribute("type"));

                if (type2 == AxisType.Category && type == AxisType.Category ||
                    type2 == AxisType.Values && type == AxisType.Values
                    )
                {
                    xeAxis.SetAttribute("titlePosition", ((int)pos).ToString());
                }
            }

            Save();
        }

        /// <summary>
        /// Maps a title position between the left and bottom families. With leftToBottom: Left to
        /// Bottom, LeftTop to BottomRight, LeftBottom to BottomLeft; without it, the inverse
        /// mapping. Any other position is returned unchanged, and only a changed position is
        /// written and saved.
        /// </summary>
        public AxisTitlePosition ReverseAxisTitlePosition(AxisType type, AxisTitlePosition pos, bool leftToBottom)
        {
            AxisTitlePosition newPos = pos;
            if (leftToBottom)
            {
                if (pos == AxisTitlePosition.Left)
                {
                    newPos = AxisTitlePosition.Bottom;
                }
                else if (pos == AxisTitlePosition.LeftTop)
                {
                    newPos = AxisTitlePosition.BottomRight;
                }
                else if (pos == AxisTitlePosition.LeftBottom)
                {
                    newPos = AxisTitlePosition.BottomLeft;
                }
            }
            else
            {
                if (pos == AxisTitlePosition.Bottom)
                {
                    newPos = AxisTitlePosition.Left;
                }
                else if (pos == AxisTitlePosition.BottomLeft)
                {
                    newPos = AxisTitlePosition.LeftBottom;
                }
                else if (pos == AxisTitlePosition.BottomRight)
                {
                    newPos = AxisTitlePosition.LeftTop;
                }
            }

            if (newPos != pos)
            {
                SetAxisTitlePosition(type, newPos);
            }
            return newPos;
        }

        /// <summary>
        /// Writes layoutId on the waterfall element without saving.
        /// </summary>
        public void SetLayoutId(string id)
        {
            XmlElement xeStyle = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            xeStyle.SetAttribute("layoutId", id);
        }

        /// <summary>
        /// With keepStyle it only sets KeepStyle. Otherwise it shows a wait cursor and takes the
        /// presentation style. It then resets the layout, redraws and saves, and finally clears the
        /// active window's selection. The finally block restores the cursor even when a step
        /// throws, but the exception itself still reaches the caller.
        /// </summary>
        public void ApplyStyle(bool keepStyle, string layoutId)
        {
            if (keepStyle)
            {
                KeepStyle = true;
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    Style = PresentationStyle;

                    ResetLayout(layoutId);
                    UpdateWaterfall(false, true, false);
                    Save();

                    Application.DoEvents();

                    PowerPoint.DocumentWindow appWin = null;
                    PowerPoint.Selection sel = null;
                    try
                    {

                        appWin = PowerPointHelpers.PptApp.ActiveWindow;
                        sel = appWin.Selection;
                        sel.Unselect();
                    }
                    finally
                    {
                        if (sel != null) Marshal.ReleaseComObject(sel);
                        if (appWin != null) Marshal.ReleaseComObject(appWin);
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;

                }
            }
        }

        public PointF GetShapePos()
        {
            return new PointF(Shape.Left, Shape.Top);
        }

        /// <summary>
        /// Returns the chart's length in screen pixels along the value axis: vertical for Column,
        /// horizontal otherwise. Both edges are converted with the active window's points-to-pixels
        /// methods and subtracted, so the window's zoom is reflected.
        /// </summary>
        public int GetShapeHeight(ChartType chartType)
        {
            PowerPoint.DocumentWindow appWin = null;
            try
            {
                appWin = PowerPointHelpers.PptApp.ActiveWindow;
                return chartType == ChartType.Column ?
                appWin.PointsToScreenPixelsY(Shape.Top + Shape.Height) - appWin.PointsToScreenPixelsY(Shape.Top) :
                appWin.PointsToScreenPixelsX(Shape.Left + Shape.Width) - appWin.PointsToScreenPixelsX(Shape.Left);
            }
            finally
            {
                if (appWin != null) Marshal.ReleaseComObject(appWin);
            }
        }

        /// <summary>
        /// Applies the gridline setting for major and minor lines on both the category and values
        /// axes through the two-argument overload.
        /// </summary>
        public void SetGridlines()
        {
            SetGridlines(AxisType.Category, Gridlines.Major);
            SetGridlines(AxisType.Category, Gridlines.Minor);
            SetGridlines(AxisType.Values, Gridlines.Major);
            SetGridlines(AxisType.Values, Gridlines.Minor);
        }

    }
}
