/*
 * Measures and lays out the plot area of a PowerPoint waterfall chart held in pptCht. It also
 * draws the connector lines, column borders and total labels around its columns. Several methods
 * scan the chart's named shapes from the highest index down. Each compares a shape's edge with the
 * plot area's edge along the value axis (vertical for Column, horizontal for Bar) to tell whether
 * labels spill outside or how much free room lies inside. UpdateInPlotArea rebuilds the overlay
 * shapes in a fixed order, GetPlotArea computes the target rectangle from the chart area, axes,
 * legend and arrow widths, and UpdatePlotArea applies it.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.WaterfallWizard
{
	public partial class Waterfall
	{
		/// <summary>
		/// Returns true as soon as a shape other than legend, axis value or header labels reaches
		/// past the inner plot area on the value side. For Column this is a Top above InsideTop:
		/// InsideTop 40 and a shape Top of 32 give dis 8, so true. For Bar it is a right edge past
		/// InsideLeft + InsideWidth. If no shape does, the raw column locations are tested against
		/// the outer plot area the same way.
		/// </summary>
		public bool GetOutPlotArea()
		{
			var area = pptCht.PlotArea;
			var collection = pptCht.Shapes;
			for (var i = collection.Count; i > 0; i--)
			{
				var shape = collection[i];
				if (!shape.Name.StartsWith("rendavo_waterfall_legend_") &&
					!shape.Name.StartsWith("rendavo_wf_lbl_axisvalue_") &&
					!shape.Name.StartsWith("rendavo_wf_lbl_header_"))
				{
					var dis = (chartType == ChartType.Column) ? area.InsideTop - shape.Top :
						shape.Left + shape.Width - (area.InsideLeft + area.InsideWidth);
					if (dis > 0) return true;
				}
				Marshal.ReleaseComObject(shape);
			}
			Marshal.ReleaseComObject(collection);

			var colLocation = GetColumnsLocationRaw();
			foreach (var col in colLocation.Keys)
			{
				// A column whose Up is 0 has no position to test and is skipped.
				if (colLocation[col].Up != 0)
				{
					var dis = (chartType == ChartType.Column) ? area.Top - colLocation[col].Up :
						colLocation[col].Up - (area.Left + area.Width);
					if (dis > 0) return true;
				}
			}
			Marshal.ReleaseComObject(area);

			return false;
		}

		/// <summary>
		/// Finds the smallest positive gap between a shape's leading edge and the outer plot area
		/// edge: Top for Column, right edge for Bar. Legend and axis value labels are excluded.
		/// Shapes touching or crossing the edge (dis &lt;= 0) are ignored, so float.MaxValue comes
		/// back when no shape qualifies.
		/// </summary>
		private float GetInPlotArea()
		{
			var distMin = float.MaxValue;
			var area = pptCht.PlotArea;
			var collection = pptCht.Shapes;
			for (var i = collection.Count; i > 0; i--)
			{
				var shape = collection[i];
				if (!shape.Name.StartsWith("rendavo_waterfall_legend_") &&
					!shape.Name.StartsWith("rendavo_wf_lbl_axisvalue_"))
				{
					var dis = (chartType == ChartType.Column) ? shape.Top - area.Top :
						(area.Left + area.Width) - (shape.Left + shape.Width);
					if (dis > 0 && dis < distMin) distMin = (float)dis;
				}
				Marshal.ReleaseComObject(shape);
			}
			Marshal.ReleaseComObject(collection);
			Marshal.ReleaseComObject(area);

			return distMin;
		}

		/// <summary>
		/// Same test as GetOutPlotArea but only for total labels (prefix rendavo_wf_lbl_total_) and
		/// on the opposite side. It flags a Column label whose bottom falls below InsideTop +
		/// InsideHeight, or a Bar label that starts left of InsideLeft.
		/// </summary>
		public bool GetOutPlotAreaDown()
		{
			var area = pptCht.PlotArea;
			var collection = pptCht.Shapes;
			for (var i = collection.Count; i > 0; i--)
			{
				var shape = collection[i];
				if (shape.Name.StartsWith("rendavo_wf_lbl_total_"))
				{
					var dis = (chartType == ChartType.Column)
						? shape.Top + shape.Height - (area.InsideTop + area.InsideHeight)
						: area.InsideLeft - shape.Left;
					if (dis > 0) return true;
				}
				Marshal.ReleaseComObject(shape);
			}
			Marshal.ReleaseComObject(collection);

			return false;
		}

		/// <summary>
		/// Mirrors GetInPlotArea for total labels, measuring the gap to the inner bottom (Column)
		/// or inner left edge (Bar); float.MaxValue when none lies inside.
		/// </summary>
		private float GetInPlotAreaDown()
		{
			var distMin = float.MaxValue;
			var area = pptCht.PlotArea;
			var collection = pptCht.Shapes;
			for (var i = collection.Count; i > 0; i--)
			{
				var shape = collection[i];
				if (shape.Name.StartsWith("rendavo_wf_lbl_total_"))
				{
					var dis = (chartType == ChartType.Column)
						? (area.InsideTop + area.InsideHeight) - (shape.Top + shape.Height)
						: shape.Left - area.InsideLeft;
					if (dis > 0 && dis < distMin) distMin = (float)dis;
				}
				Marshal.ReleaseComObject(shape);
			}
			Marshal.ReleaseComObject(collection);
			Marshal.ReleaseComObject(area);

			return distMin;
		}

		/// <summary>
		/// Runs the GetInPlotArea search and returns true when a shape whose name contains _cagr_
		/// set the running minimum gap at some point in the scan.
		/// </summary>
		private bool IsCagrInPlotAreaUp()
		{
			var distMin = float.MaxValue;
			var isCagr = false;
			var area = pptCht.PlotArea;
			var collection = pptCht.Shapes;
			for (var i = collection.Count; i > 0; i--)
			{
				var shape = collection[i];
				if (!shape.Name.StartsWith("rendavo_waterfall_legend_") &&
					!shape.Name.StartsWith("rendavo_wf_lbl_axisvalue_"))
				{
					var dis = (chartType == ChartType.Column) ? shape.Top - area.Top :
						(area.Left + area.Width) - (shape.Left + shape.Width);
					if (dis > 0 && dis < distMin)
					{
						distMin = (float)dis;
						if (shape.Name.Contains("_cagr_")) isCagr = true;
					}
				}
				Marshal.ReleaseComObject(shape);
			}
			Marshal.ReleaseComObject(collection);
			Marshal.ReleaseComObject(area);

			return isCagr;
		}

		/// <summary>
		/// Collects the indexes of existing arrows of four kinds by label prefix and redraws them.
		/// Value lines and level arrows come first. Then DrawColumnTotals creates total labels, so
		/// they exist before AutoLabelsPositioning runs, which happens only when total or CAGR
		/// arrows are present. Total and CAGR arrows are placed last.
		/// </summary>
		public void UpdateInPlotArea()
		{
			var lvlDiffArrows = GetDiffArrows("rendavo_wf_level_diff_lbl_", true);
			var valDiffArrows = GetDiffArrows("rendavo_wf_range_value_lbl_", true);
			var totalArrows = GetDiffArrows("rendavo_wf_total_diff_lbl_", true);
			var cagrArrows = GetDiffArrows("rendavo_wf_cagr_diff_lbl_", true);

			// Value-line indexes are parsed with the invariant culture, so a stored "12.5" reads
			// as 12.5 whatever the user's decimal separator.
			if (valDiffArrows.Count > 0) foreach (var indexes in valDiffArrows) AddLineValue(float.Parse(indexes, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));

			if (lvlDiffArrows.Count > 0)
			{
				foreach (var indexes in lvlDiffArrows)
				{
					var numCol = GetNumColLevelDiffArrow(indexes);
					var lblPos = GetLblPosLevelDiffArrow(indexes);
					var src = GetLevelDiffArrowSrc(indexes);
					var dst = GetLevelDiffArrowDest(indexes);
					AddLevelDifferenceArrow(src, dst, numCol, lblPos);
				}
			}
			DrawColumnTotals();

			if (totalArrows.Count > 0 || cagrArrows.Count > 0) AutoLabelsPositioning();
			if (totalArrows.Count > 0)
			{
				// Arrows are added in SortTotalDiffArrows order, so the stacking below follows
				// that order.
				totalArrows = SortTotalDiffArrows(totalArrows);

				foreach (var index in totalArrows) AddTotalDifferenceArrow(index);

				if (chartType == ChartType.Column)
				{
					foreach (var index in totalArrows)
					{
						// For each arrow, the arrows from GetTotalDiffArrowEqList are stacked
						// above it. The offset starts at this arrow's label height and grows by
						// each moved label's height. With a first label 12 high and others 10 and
						// 14 high, the offsets are 12 and then 22.
						var others = GetTotalDiffArrowEqList(index, totalArrows);
						if (others.Count > 0)
						{
							var shape = GetShape("rendavo_wf_total_diff_lbl_" + index, false);
							if (shape != null)
							{
								var posFirst = chartType == ChartType.Column ? shape.Height : shape.Width;
								foreach (var other in others)
								{
									shape = GetShape("rendavo_wf_total_diff_lbl_" + other, false);
									if (shape != null)
									{
										var size = chartType == ChartType.Column ? shape.Height : shape.Width;
										// The offset is applied to each other arrow in turn.
										SetTotalDiffArrowPos(other, posFirst);
										posFirst += size;
									}
								}
							}
						}
					}
				}
			}

			if (cagrArrows.Count > 0)
			{
				foreach (var indexes in cagrArrows)
				{
					// Only CAGR arrows that AddCagrDifferenceArrow reports as added get a
					// rectangle from GetCagrDiffArrowRect, which also sees the whole list, and are
					// then positioned.
					if (AddCagrDifferenceArrow(indexes))
					{
						var r = GetCagrDiffArrowRect(indexes, cagrArrows);
						SetCagrDiffArrowPos(indexes, r);
					}
				}
			}
		}

		/// <summary>
		/// Draws a connector between each pair of neighbouring columns that both have linked
		/// series. It walks forward when chartBuild is Up and from the last column back otherwise.
		/// For Column the line runs horizontally from one column's edge to the facing edge of the
		/// next; for Bar it runs vertically. limitColumn carries the previous line's level to
		/// columns whose total is not -1.
		/// </summary>
		private void DrawLines()
		{
			SeriesCollection series = null;
			try
			{
				series = pptCht.SeriesCollection();
				float limitColumn = 0;
				for (var i = 1; i <= numCols - 1; i++)
				{
					var firstCol = chartBuild == ChartBuild.Up ? i : numCols + 1 - i;
					var secondCol = chartBuild == ChartBuild.Up ? firstCol + 1 : firstCol - 1;
					// links is indexed per column from 1, while total, direction and sumtotal are
					// zero-based, hence firstCol - 1.
					if (links[firstCol].Count == 0 || links[secondCol].Count == 0) continue;
					float pos1X = 0;
					float pos2X = 0;
					float pos1Y = 0;
					float pos2Y = 0;

					var rcFirst = GetColumnRect(firstCol);
					var rcSecond = GetColumnRect(secondCol);
					//column
					if (chartType == ChartType.Column)
					{
						pos1X = chartBuild == ChartBuild.Up ? rcFirst.Left + rcFirst.Width : rcFirst.Left;
						pos2X = chartBuild == ChartBuild.Up ? rcSecond.Left : rcSecond.Left + rcSecond.Width;
						// A total -1 column takes its own top or bottom by the sign of sumtotal.
						// If its direction is 2, the neighbouring column decides by its direction
						// and total, or through GetPosLimit when it also has direction 2.
						if (total[firstCol - 1] == -1)
						{
							if (direction[firstCol - 1] != 2)
							{
								pos1Y = sumtotal[firstCol - 1] > 0 ?
									rcFirst.Top : rcFirst.Top + rcFirst.Height;
							}
							else
							{
								if (direction[secondCol - 1] != 2)
								{
									if (total[secondCol - 1] == -1)
									{
										pos1Y = direction[secondCol - 1] != -1 ?
											rcSecond.Top + rcSecond.Height : rcSecond.Top;
									}
									else
									{
										pos1Y = direction[secondCol - 1] != 1 ?
											rcSecond.Top + rcSecond.Height : rcSecond.Top;
									}
								}
								else pos1Y = GetPosLimit(secondCol);
							}
						}
						else pos1Y = limitColumn;
						pos2Y = pos1Y;
						limitColumn = pos1Y;
					}
					//bar
					else if (chartType == ChartType.Bar)
					{
						pos1Y = chartBuild == ChartBuild.Up ? rcFirst.Top : rcFirst.Top + rcFirst.Height;
						pos2Y = chartBuild == ChartBuild.Up ? rcSecond.Top + rcSecond.Height : rcSecond.Top;
						if (total[firstCol - 1] == -1)
						{
							if (direction[firstCol - 1] != 2)
							{
								pos1X = sumtotal[firstCol - 1] > 0 ? rcFirst.Left + rcFirst.Width : rcFirst.Left;
							}
							else
							{
								if (direction[secondCol - 1] != 2)
								{
									pos1X = direction[secondCol - 1] == -1 ? rcSecond.Left + rcSecond.Width : rcSecond.Left;
								}
								else pos1X = GetPosLimit(secondCol);
							}
						}
						else pos1X = limitColumn;
						pos2X = pos1X;
						limitColumn = pos1X;
					}
					// A level of 0 means no position was found, so no line is drawn for that pair.
					if (chartType == ChartType.Column && pos1Y != 0 || chartType == ChartType.Bar && pos1X != 0)
					{
						var l = pptCht.Shapes.AddLine(pos1X, pos1Y, pos2X, pos2Y);
						// Formatting comes from the layout's connections line node when there is
						// one. Otherwise the line is made blue and long-dashed, each property
						// written only when it differs.
						if (Layout.xConnections != null)
						{
							var node = (XmlElement)Layout.xConnections.SelectSingleNode("line");
							FormatHelpers.FormatLine(l, node, null);
						}
						else
						{
							var IfrLine = l.Line;
							var ifrColor = IfrLine.ForeColor;
							if (ifrColor.RGB != Color.Blue.ToRgb())
							{
								ifrColor.RGB = Color.Blue.ToRgb();
							}
							Marshal.ReleaseComObject(ifrColor);
							if (IfrLine.DashStyle != MsoLineDashStyle.msoLineLongDash)
							{
								IfrLine.DashStyle = MsoLineDashStyle.msoLineLongDash;
							}
							Marshal.ReleaseComObject(IfrLine);
						}
						Marshal.ReleaseComObject(l);
					}
				}
			}
			catch (Exception err)
			{
				UiHelpers.LogError(err);
			}
			finally
			{
				if (series != null) Marshal.ReleaseComObject(series);
			}
		}

		private void DrawColumnsBorder()
		{
			// Do not draw
			if (Layout.xColumnsBorder == null) return;

			// Get border
			var node = (XmlElement)Layout.xColumnsBorder.SelectSingleNode("line");

			// Get columns
			var colLocation = GetColumnsLocationRaw();

			// Go through all columns
			for (var i = 1; i <= numCols; i++)
			{
				// Get column rectangle
				var rc = GetColumnRect(i);
				// Draw only values
				if (rc.Height != 0)
				{
					// Each column with non-zero height is outlined by four separate lines (top,
					// right, bottom, left), each formatted from the border line node.
					var line = pptCht.Shapes.AddLine(rc.Left, rc.Top, rc.Left + rc.Width, rc.Top);
					FormatHelpers.FormatLine(line, node, null);
					Marshal.ReleaseComObject(line);
					var line1 = pptCht.Shapes.AddLine(rc.Left + rc.Width, rc.Top, rc.Left + rc.Width, rc.Top + rc.Height);
					FormatHelpers.FormatLine(line1, node, null);
					Marshal.ReleaseComObject(line1);
					var line2 = pptCht.Shapes.AddLine(rc.Left, rc.Top + rc.Height, rc.Left + rc.Width, rc.Top + rc.Height);
					FormatHelpers.FormatLine(line2, node, null);
					Marshal.ReleaseComObject(line2);
					var line3 = pptCht.Shapes.AddLine(rc.Left, rc.Top, rc.Left, rc.Top + rc.Height);
					FormatHelpers.FormatLine(line3, node, null);
					Marshal.ReleaseComObject(line3);
				}
			}
		}

		/// <summary>
		/// For each column, removes the total label when no series is linked, or writes one at the
		/// column's outer end. Magnitude and decimal settings come from the waterfall XML node. Per
		/// column, the XML also sets visibility, custom label text and font size; the column's size
		/// applies only when resetLayout is false, else the layout total font size or 10.
		/// </summary>
		private void DrawColumnTotals()
		{
			SeriesCollection series = null;
			try
			{
				series = pptCht.SeriesCollection();

				var node = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
				var maxMagnitude = node.GetAttribute("magnitude").ParseInt(0);
				var strComponent = GetDecimalSeparator();
				var strAbsolute = GetDecimalAbsolute();

				var columns = node.SelectNodes("columns/column");

				for (var i = 0; i < numCols; i++)
				{
					if (links[i + 1].Count == 0)
					{
						DeleteTotalLabel(i + 1, false);
						if (WaterfallWizard.Overlay != null) WaterfallWizard.Overlay.OverlayRefresh();
					}
					else
					{
						var strLabel = "";
						var fSize = Layout.xTotalLabelsFont != null ? Layout.xTotalLabelsFont.GetAttribute("size").ParseFloat(10) : (float)10;
						XmlElement nodeCol = null;
						if (columns != null)
						{
							numCols = columns.Count;
							if (numCols > 0)
							{
								nodeCol = columns[i] as XmlElement;
								if (nodeCol != null)
								{
									if (!nodeCol.GetAttribute("totalLabelVisible").ParseBool(true)) continue;
									if (nodeCol.HasAttribute("totalLabel")) strLabel = nodeCol.GetAttribute("totalLabel");
									if (!resetLayout) fSize = nodeCol.GetAttribute("totalLabelFontSize").ParseFloat(fSize);
								}
							}
						}
						var colLinks = links[i + 1];
						int indexPoint;
						// Sign comes from sumtotal for total -1 columns, else from currents. A
						// positive column uses the first linked series (the second when
						// invisible[i] < 0), a negative one the last (second last when
						// invisible[i] > 0), and a non -1 total always the first. With 3 links,
						// negative and invisible 1, indexPoint is 1.
						var pos = total[i] == -1 ? sumtotal[i] >= 0 : currents[i] >= 0;
						if (pos)
						{
							indexPoint = 0;
							if (invisible[i] < 0) indexPoint = 1;
						}
						else
						{
							indexPoint = colLinks.Count - 1;
							if (invisible[i] > 0) indexPoint = colLinks.Count - 2;
						}
						if (total[i] != -1) indexPoint = 0;
						var s = series.Item(colLinks[indexPoint]);
						Points points = s.Points();
						var p = points.Item(i + 1);

						// y is the label's anchor edge: top for positive and bottom for negative
						// on Column, right or left edge on Bar.
						var y = pos ? p.Top : p.Top + p.Height;
						if (chartType == ChartType.Bar) y = pos ? p.Left + p.Width : p.Left;

						var strValue = GeScaleText(total[i] == -1 ? sumtotal[i] : currents[i], maxMagnitude, strAbsolute, strComponent);
						// A custom label containing <block> keeps its own text with the value
						// merged in by GetProtectedLabelText. Otherwise the value is wrapped in a
						// block and formatted with the total label font.
						if (strLabel.IndexOf("<block>") >= 0)
						{
							strValue = WaterfallHelpers.GetProtectedLabelText(strLabel, strValue);
						}
						else
						{
							strValue = "<block>" + strValue + "</block>";
							strValue = WaterfallHelpers.FormatText(strValue, Layout.xTotalLabelsFont);
						}
						var strText = strValue.HtmlToPlainText();
						// No label is created when the plain text equals NoValueString; text equal
						// to MinValueString is shown as "0". The label is told its side as 1 or -1
						// by sign.
						if (strText != WaterfallHelpers.NoValueString())
						{
							if (strText == WaterfallHelpers.MinValueString()) strValue = "0";
							CreateTotalLabel(p, nodeCol, strValue, fSize, y, pos ? 1 : -1, i + 1);
						}
						Marshal.ReleaseComObject(p);
						Marshal.ReleaseComObject(points);
						Marshal.ReleaseComObject(s);
					}
				}
			}
			catch (Exception err)
			{
				UiHelpers.LogError(err);
			}
			finally
			{
				if (series != null) Marshal.ReleaseComObject(series);
			}
		}

		/// <summary>
		/// For each point whose index is in splits, across the series, fits the shape named
		/// rendavo_wf_dec_ plus the point name as a 4-point band. The band is centred on the
		/// point's bottom edge (Column) or left edge (Bar). The matching rendavo_wf_lbl_ shape is
		/// then brought to the front so the label stays above the band. Errors are swallowed at
		/// each level so one failing point does not stop the rest.
		/// </summary>
		private void UpdateSplitsDec()
		{
			SeriesCollection series = null;
			try
			{
				series = pptCht.SeriesCollection();
				for (var j = 1; j <= series.Count; j++)
				{
					Series s = null;
					Points points = null;
					try
					{
						s = series.Item(j);
						points = s.Points();
						for (var k = 1; k <= points.Count; k++)
						{
							if (splits.Contains(k))
							{
								Microsoft.Office.Interop.PowerPoint.Point p = null;
								try
								{
									p = points.Item(k);
									var s2 = pptCht.Shapes;
									for (var i = s2.Count; i > 0; i--)
									{
										var shape = s2[i];
										if (shape.Name == "rendavo_wf_dec_" + p.Name)
										{
											if (chartType == ChartType.Column)
											{
												shape.SetLeft((float)p.Left);
												shape.SetWidth((float)p.Width);
												shape.SetTop((float)(p.Top + p.Height) - 2);
												shape.SetHeight(4);
											}
											else
											{
												shape.SetTop((float)p.Top);
												shape.SetHeight((float)p.Height);
												shape.SetLeft((float)(p.Left - 2));
												shape.SetWidth(4);
											}
										}
										Marshal.ReleaseComObject(shape);
									}
									Marshal.ReleaseComObject(s2);
									s2 = pptCht.Shapes;
									for (var i = s2.Count; i > 0; i--)
									{
										var shape = s2[i];
										if (shape.Name == "rendavo_wf_lbl_" + p.Name) shape.ZOrder(MsoZOrderCmd.msoBringToFront);
										Marshal.ReleaseComObject(shape);
									}
									Marshal.ReleaseComObject(s2);
								}
								catch (Exception)
								{
									// Ignored
								}
								finally
								{
									if (p != null) Marshal.ReleaseComObject(p);
								}
							}
						}
					}
					catch (Exception)
					{
						// Ignored
					}
					finally
					{
						if (points != null) Marshal.ReleaseComObject(points);
						if (s != null) Marshal.ReleaseComObject(s);
					}
				}
			}
			catch (Exception)
			{
				// Ignored
			}
			finally
			{
				if (series != null) Marshal.ReleaseComObject(series);
			}
		}

		/// <summary>
		/// Applies GetPlotArea's rectangle, then moves the top down by del and shrinks the height
		/// by the same amount, keeping the bottom fixed. With top 20, height 300 and del 15, the
		/// result is top 35, height 285.
		/// </summary>
		public void UpdatePlotArea(float del = 0)
		{
			var rc = GetPlotArea();
			var plotArea = pptCht.PlotArea;
			plotArea.Top = rc.Top;
			plotArea.Left = rc.Left;
			plotArea.Width = rc.Width;
			plotArea.Height = rc.Height;
			Marshal.ReleaseComObject(plotArea);

			plotArea = pptCht.PlotArea;
			plotArea.Top = rc.Top + del;
			plotArea.Left = rc.Left;
			plotArea.Width = rc.Width;
			plotArea.Height = rc.Height - del;

			plotArea.Top = rc.Top + del;
			plotArea.Left = rc.Left;
			plotArea.Width = rc.Width;
			plotArea.Height = rc.Height - del;
			Marshal.ReleaseComObject(plotArea);
		}

		/// <summary>
		/// Starts from the chart area with 7 points of margin before the plot and 11 after, minus
		/// the axes size. It also subtracts the legend size plus Zoom(8) on the legend's side. The
		/// widest value-line or level-difference arrow plus Zoom(8) is reserved at the right for
		/// Column or at the top for Bar. A 500 by 400 area at 0,0 with 30 by 20 axes and no legend
		/// or arrows gives left 37, top 7, width 452, height 362. On an exception the error is
		/// logged and an empty rectangle is returned.
		/// </summary>
		public RectangleF GetPlotArea()
		{
			var rc = new RectangleF();
			ChartArea area = null;
			try
			{
				var maxWidthValue = GetLineValueArrowsMaxWidth();
				var maxWidthLevel = GetLevelDiffArrowInChartWidth();
				var maxWidth = Math.Max(maxWidthValue, maxWidthLevel);

				var axe = GetAxesRand();
				var legendPosition = GetLegendPositionPrimary();
				var legend = GetLegendRect();

				var valZoom = WaterfallHelpers.Zoom(8);
				area = pptCht.ChartArea;
				double height = area.Height - 7 - 11 - axe.Height;
				if (legendPosition == LegendPosition.Top || legendPosition == LegendPosition.Bottom)
					height -= legend.Height + valZoom;
				double width = area.Width - 7 - 11 - axe.Width;
				if (legendPosition == LegendPosition.Left || legendPosition == LegendPosition.Right)
					width -= (legend.Width) + valZoom;
				double left = area.Left + 7 + axe.Width;
				if (legendPosition == LegendPosition.Left)
					left += (legend.Width) + valZoom;
				double top = area.Top + 7;
				if (legendPosition == LegendPosition.Top)
					top += (legend.Height) + valZoom;
				if (maxWidth > 0)
				{
					if (chartType == ChartType.Column)
					{
						width -= maxWidth + valZoom;
					}
					else
					{
						height -= maxWidth + valZoom;
						top += maxWidth + valZoom;
					}
				}
				rc = new RectangleF((float)left, (float)top, (float)width, (float)height);
			}
			catch (Exception err)
			{
				UiHelpers.LogError(err);
			}
			finally
			{
				if (area != null) Marshal.ReleaseComObject(area);
			}
			return rc;
		}

		public RectangleF GetCagrRect(string indexes)
		{
			// The second and third '_'-separated fields are the two column numbers; an empty
			// rectangle is returned when either exceeds the number of column locations.
			var idx = indexes.Split('_');
			var index0 = int.Parse(idx[1]);
			var index1 = int.Parse(idx[2]);

			var r0 = GetColumnsLocation();
			if (r0.Count < index0 || r0.Count < index1) return new RectangleF();
			var raw = GetColumnsLocationRaw();

			var left = (float)0;
			var right = (float)0;
			var top = (float)0;
			var bottom = (float)0;

			var rc1 = GetColumnRect(index0);
			var rc2 = GetColumnRect(index1);
			var delta = WaterfallHelpers.Zoom(4);

			// posMaxY is the larger gap between a column's location and its raw location, plus
			// delta. It lifts both ends of a Column CAGR arrow by the same amount.
			var posMaxY = Math.Max(r0[index0].Up - raw[index0].Up, r0[index1].Up - raw[index1].Up) + delta;

			if (chartType == ChartType.Column)
			{
				left = rc1.Left + rc1.Width / 2;
				right = rc2.Left + rc2.Width / 2;
				top = raw[index0].Up + delta + posMaxY;
				bottom = raw[index1].Up + delta + posMaxY;
			}
			else
			{
				// For Bar the rectangle spans the centres of the two columns vertically and starts
				// each end delta beyond the raw column position.
				top = rc1.Top + rc1.Height / 2;
				bottom = rc2.Top + rc2.Height / 2;
				left = raw[index0].Up + delta;
				right = raw[index1].Up + delta;
			}

			var rc = new RectangleF(left, top, right - left, bottom - top);

			return rc;
		}

		/// <summary>
		/// Returns a rectangle at the origin sized 168 by 118 plus the axes' width and height.
		/// </summary>
		public RectangleF GetMinAxesRect()
		{
			var rc = GetAxesRand();
			var w = (float)168 + rc.Width;
			var h = (float)118 + rc.Height;

			return new RectangleF(0, 0, w, h);
		}
	}
}
