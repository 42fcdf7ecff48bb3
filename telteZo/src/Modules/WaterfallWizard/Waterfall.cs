/*
 * Rebuilds the waterfall chart's XML model from the cell range selected in Excel and returns the
 * laid-out values as a grid of strings. ReadData tags the first-row and first-column cells with
 * their positions through Range.ID. It compares those tags with the ones left by the previous read
 * to learn which rows and columns moved, and stores the result in the columnsReform and rowsReform
 * fields. It then lays out each column's values, pads empty columns for the chosen ChartBuild
 * direction, and rewrites the columns and data elements. The Reset helpers copy formatting from
 * old elements onto new ones so settings follow moved rows and columns, and ReadData ends by
 * calling Save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Properties;
using Microsoft.Office.Interop.PowerPoint;
using Range = Microsoft.Office.Interop.Excel.Range;
using SB = System.Text;

namespace telteZo.Modules.WaterfallWizard
{
	public partial class Waterfall
	{
		/// <summary>
		/// The header row supplies column labels and the first column supplies series labels; the
		/// remaining cells become point values. The returned array is sized from the selection's
		/// counts, which include the header, so it has one row and one column more than the data,
		/// and those extra cells stay "0".
		/// </summary>
		public string[,] ReadData()
		{
			Microsoft.Office.Interop.Excel.Range chtRng = null;
			object[,] items = null;
			WaterfallHelpers.TryInvokeExcel(delegate
			{
				chtRng = telteZo.AddIn.OfficeApp.Selection;
			}, true);
			Range rowRng = null;
			Range colRng = null;
			Range rngCells = null;
			// Both maps are rebuilt on every read. The key is a 0-based position recorded by the
			// previous read (0 is the header row or column). The value is the current position of
			// the cell tagged with that position, or 0 when no cell carries the tag.
			columnsReform = new Dictionary<int, int>();
			rowsReform = new Dictionary<int,int>();
			try
			{
				rowRng = chtRng.Rows;
				colRng = chtRng.Columns;
				rngCells = chtRng.Cells;
				numRows = rowRng.Count;
				numCols = colRng.Count;
				items = new object[numRows, numCols];
				WaterfallHelpers.TryInvokeExcel(delegate
				{
					items = (object[,])chtRng.Value;
				}, true);
				
				List<string> colsFrom = new List<string>();
				List<string> colsTo = new List<string>();
				List<string> opColsFrom = new List<string>();
				List<string> opColsTo = new List<string>();
				
				string idStuff = "";
				string idColStuff = "";
				// Each first-column cell's previous tag goes into opColsTo ("0" if it has none),
				// and its 1-based position becomes its new tag. The next read can then tell where
				// each row has gone.
				for (int i = 1; i <= numRows * 2 ;i++) 
				{
					Microsoft.Office.Interop.Excel.Range c = rngCells[i, 1];
					idStuff += c.ID + ", ";
					if (c != null)
					{
						if (c.ID != null)
							opColsTo.Add(c.ID);
						else
							opColsTo.Add("0");

					
						c.ID = i.ToString();
						colsFrom.Add(c.ID);
						Marshal.ReleaseComObject(c);
					}
					else
					{
						opColsTo.Add("0");
					}
					
				}
				// The same tagging is done along the header row, feeding opColsFrom and colsTo for
				// the column mapping.
				for (int i = 1; i <= numCols * 2; i++)
				{
					Microsoft.Office.Interop.Excel.Range c = rngCells[1, i];
					idColStuff += c.ID + ", ";
					if (c != null)
					{
						if (c.ID != null)
							opColsFrom.Add(c.ID);
						else
							opColsFrom.Add("0");
						c.ID = i.ToString();
						colsTo.Add(c.ID);
						Marshal.ReleaseComObject(c);
					}
				}
				
				// Example: if columns B and C were swapped, the current header cells carry old
				// tags "1", "3", "2". Searching for "2" finds it at position 2, so
				// columnsReform[1] = 2 and columnsReform[2] = 1.
				int count = 0;
				foreach (string s2 in colsTo)
				{
					int count2 = 0;
					bool matched = false;
					foreach (string s in opColsFrom)
					{
						if (s.Trim() == s2.Trim())
						{
							columnsReform.Add(count, count2);
							matched = true;
							break;
						}
						count2++;
					}
					if (!matched)
					{
						columnsReform.Add(count, 0);
					}
					count++;
				}

				count = 0;
				// Rows are matched the same way: rowsReform[k] is the current position of the row
				// that sat at position k during the previous read.
				foreach (string s2 in colsFrom)
				{
					int count2 = 0;
					bool matched = false;
					foreach (string s in opColsTo)
					{
						if (s.Trim() == s2.Trim())
						{
							rowsReform.Add(count, count2);
							matched = true;
							break;
						}
						count2++;
					}
					if (!matched)
					{
						rowsReform.Add(count, 0);
					}
					count++;
				}
			}
			catch { }
			finally
			{
				if (rngCells != null)
					Marshal.ReleaseComObject(rngCells);
				if (colRng != null)
					Marshal.ReleaseComObject(colRng);
				if (rowRng != null)
					Marshal.ReleaseComObject(rowRng);
			}

			// Every cell starts as "0"; layout and padding below overwrite only some of them.
			string[,] rarray = new string[numRows, numCols];
			for (int c = 0; c < numCols; c++)
			{
				for (int i = 0; i < numRows; i++)
				{
					rarray[i, c] = "0";
				}
			}
			
			var rdict = new Dictionary<int, Dictionary<int, int>>();

			var categories = new string[numCols];
			var cl = new string[numRows];

			// From here on numRows and numCols count data rows and columns only. Because items is
			// 1-based and includes the header, data starts at items[2, 2].
			numRows--;
			numCols--;

			for (int c = 0; c < numCols; c++)
			{
				try
				{
					categories[c] = (items[1, c + 2] != null) ? items[1, c + 2].ToString() : "";
				}
				catch { }
			}
			for (int i = 0; i < numRows; i++)
			{
				cl[i] = (items[i + 2, 1] != null) ? items[i + 2, 1].ToString() : "";
			}

			if (chtRng != null)
				Marshal.ReleaseComObject(chtRng);

			double unlimitedValue = 0;

			// Each column is laid out with its non-negative values first and its negatives after
			// them. rdict records, for each column, which source row each laid-out row came from.
			for (int c = 0; c < numCols; c++)
			{
				var positives = new List<string>();
				var negatives = new List<string>();
				var posIdcs = new List<int>();
				var negIdcs = new List<int>();
				int firstPos = 0;
				for (int i = 0; i < numRows; i++)
				{
					string val = WaterfallHelpers.TextFromCellRange(items[i + 2, c + 2]);
					double dblVal = 0;
					// The markers s, e and t, in any case, are kept as text. Blank or unparseable
					// cells become "0", and so does any value that parses to zero.
					if (!(val.ToLower() == "s" || val.ToLower() == "e" || val.ToLower() == "t"))
					{
						if (string.IsNullOrWhiteSpace(val))
						{
							val = "0";
							dblVal = 0;
						}
						else if (!double.TryParse(val, out dblVal))
						{
							val = "0";
							dblVal = 0;
						}
						else if (dblVal == 0)
						{
							val = "0";
						}
					}
					if (unlimitedValue < Math.Abs(dblVal))
					{
						unlimitedValue = Math.Abs(dblVal);
					}
					if (dblVal > 0 || dblVal < 0)
					{
						// After the loop, firstPos is the 1-based row of the last non-zero value
						// read, or 0 if there was none.
						firstPos = i + 1;
					}
					// A marker is written to the column's first row, and the value lists are
					// emptied so nothing else is laid out. posIdcs and negIdcs keep the rows seen
					// before the marker.
					if (val.ToLower() == "s" || val.ToLower() == "e" || val.ToLower() == "t")
					{
						rarray[0, c] = val;

						positives = new List<string>();
						negatives = new List<string>();
						break;
					}
					else if (dblVal >= 0)
					{
						positives.Add(val);
						posIdcs.Add(i);
					}
					else if (dblVal < 0)
					{
						negatives.Add(val);
						negIdcs.Add(i);
					}
				}

				// Example: the column 5, 0, -3, 0 gives positives "5","0","0", negatives "-3" and
				// firstPos 3, so cPosToMin = 2. Row 0 gets "5", row 1 gets MinValueString for the
				// zero, the third positive is dropped, and row 2 gets "-3".
				if (positives.Count > 0 || negatives.Count > 0)
				{
					int cPos = 1;
					int cPosToMin = firstPos - negatives.Count;
					foreach (string s in positives)
					{
						if (cPos <= cPosToMin)
						{
							rarray[cPos - 1, c] = s != "0" ? s : WaterfallHelpers.MinValueString();
							cPos++;
						}
					}
					foreach (string s in negatives)
					{
						rarray[cPos - 1, c] = s;
						cPos++;
					}
					// posIdcs is trimmed to the positives actually written, so subRdict lines up
					// with the rows in rarray.
					if (cPosToMin < posIdcs.Count())
					{
						posIdcs.RemoveRange(cPosToMin, posIdcs.Count() - cPosToMin);
					}
				}
				// subRdict maps each 1-based laid-out row to its 1-based source row. Example: the
				// column -2, 4 is laid out as "4", "-2", giving 1→2 and 2→1.
				var subRdict = new Dictionary<int, int>();
				int ceq = 1;
				foreach (int i in posIdcs)
				{
					subRdict.Add(ceq, i + 1);
					ceq++;
				}
				foreach (int i in negIdcs)
				{
					subRdict.Add(ceq, i + 1);
					ceq++;
				}
				rdict.Add(c + 1, subRdict);
			}

			// These find the first and last columns that hold a non-zero number. Markers do not
			// parse, so they never count; both stay -1 when no column has a value.
			int num0columnsStart = -1;
			int num0columnsEnd = -1;
			for (int c = 0; c < numCols; c++)
			{
				bool hasValues = false;
				for (int r = 0; r < numRows; r++)
				{
					if (double.TryParse(rarray[r, c], out double dblVal) && dblVal != 0)
					{
						hasValues = true;
					}
				}
				if (hasValues)
				{
					if (num0columnsStart == -1)
					{
						num0columnsStart = c;
					}
					num0columnsEnd = c;
				}
			}
			// For Up builds, each column before the first valued one gets a first-row value equal
			// to the largest magnitude divided by 10^13, formatted with de-DE culture (comma as
			// decimal separator), and "0" in its other rows. Example: a largest magnitude of 500
			// gives 5E-11.
			if (num0columnsStart > 0 && chartBuild == ChartBuild.Up)
			{
				for (int i = 0; i < num0columnsStart; i++)
				{
					for (int r = 0; r < numRows; r++)
					{
						rarray[0, i] = (unlimitedValue / 10000000000000).ToString(CultureInfo.CreateSpecificCulture ("de-DE"));
						if (r != 0)
						{
							rarray[r, i] = "0";
						}
					}
				}
			}
			// For Down builds, the same padding covers the columns from the last valued column
			// through the last data column.
			if (num0columnsEnd < numCols-1 && chartBuild == ChartBuild.Down)
			{
				for (int i = num0columnsEnd; i < (numCols); i++)
				{
					for (int r = 0; r < numRows; r++)
					{
						rarray[0, i] = (unlimitedValue / 10000000000000).ToString(CultureInfo.CreateSpecificCulture("de-DE"));
						if (r != 0)
						{
							rarray[r, i] = "0";
						}
					}
				}
			}
			// Interior columns whose strings are all "0" get the largest magnitude divided by 10^7
			// in their first row. Because the test compares strings, a marker column counts as
			// non-empty here.
			for (int c = num0columnsStart + 1; c <= num0columnsEnd - 1; c++)
			{
				bool not0 = false;
				for (int i = 0; i < numRows; i++)
				{
					if (rarray[i, c] != "0")
					{
						not0 = true;
						break;
					}
				}
				if (!not0)
				{
					rarray[0, c] = (unlimitedValue / 10000000).ToString(CultureInfo.CreateSpecificCulture("de-DE"));
				}
			}
			// After the last valued column, the first marker column is located, and each column
			// between the two gets the 10^7 padding. If no marker is found, num0min stays 0 and
			// nothing is filled.
			if (chartBuild == ChartBuild.Up)
			{
				int num0min = 0;
				for (int i = num0columnsEnd + 1; i <= numCols; i++)
				{

					if (rarray[0, i] == "s" || rarray[0, i] == "e" || rarray[0, i] == "t")
					{
						num0min = i;
						break;
					}
				}
				if (num0min > (num0columnsEnd + 1))
				{
					for (int i = num0columnsEnd + 1; i < num0min; i++)
					{
						rarray[0, i] = (unlimitedValue / 10000000).ToString(CultureInfo.CreateSpecificCulture("de-DE"));
					}
				}
			}
			else if (chartBuild == ChartBuild.Down)
			{
				// num0max becomes the last marker column before the first valued column,
				// defaulting to numCols. Padding happens only when at least one column lies
				// strictly between them.
				int num0max = numCols;
				for (int i = 0; i < num0columnsStart; i++)
				{

					if (rarray[0, i] == "s" || rarray[0, i] == "e" || rarray[0, i] == "t")
					{
						num0max = i;
					}
				}
				if (num0max < (num0columnsStart-1))
				{
					for (int i = num0max + 1; i < num0columnsStart; i++)
					{
						rarray[0, i] = (unlimitedValue / 10000000).ToString(CultureInfo.CreateSpecificCulture("de-DE"));
					}
				}
			}

			// The old column and series lists and their counts are taken before the columns and
			// data elements are emptied, because later steps read labels and formatting from them.
			XmlElement xWaterfallChart = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
			
			XmlNodeList xColumns = xWaterfallChart.SelectNodes("columns/column");
			XmlNodeList xSeries = xWaterfallChart.SelectNodes("data/series");

			int oldSeriesCount = xSeries != null ? xSeries.Count : 0;
			int oldColumnCount = xColumns != null ? xColumns.Count : 0;

			// totaldiff is dropped on every read, while diffArrows is kept or created empty.
			XmlElement xTotalDiff = (XmlElement)xWaterfallChart.SelectSingleNode("totaldiff");
			if (xTotalDiff != null)
			{
				xWaterfallChart.RemoveChild(xTotalDiff);
			}
			XmlElement xDiffArrows = (XmlElement)xWaterfallChart.SelectSingleNode("diffArrows");
			if (xDiffArrows == null)
			{
				xDiffArrows = XmlDocument.CreateElement("diffArrows");
				xWaterfallChart.AppendChild(xDiffArrows);
			}

			XmlElement xColumnNames = (XmlElement)xWaterfallChart.SelectSingleNode("columns");
			if (xColumnNames == null)
			{
				xColumnNames = XmlDocument.CreateElement("columns");
				xWaterfallChart.AppendChild(xColumnNames);
			}
			else
			{
				while (xColumnNames.HasChildNodes)
				{
					xColumnNames.RemoveChild(xColumnNames.FirstChild);
				}
			}
			// isReformed is the first key whose column has moved and stays 1 if none has. Columns
			// before that position keep their settings by index below.
			columnsReformed = false;
			int isReformed = 1;
			foreach (int i in columnsReform.Keys)
			{
				if(columnsReform[i] != i)
				{
					columnsReformed = true;
					isReformed = i;
					break;
				}
			}
			rowsReformed = false;
			foreach (int i in rowsReform.Keys)
			{
				if (rowsReform[i] != i)
				{
					rowsReformed = true;
					break;
				}
			}

			List<string> oldLabels = new List<string>();

			for (int i = 0; i < xColumns.Count; i++)
			{
				XmlElement xCol = xColumns[i] as XmlElement;
				string s = xCol != null && xCol.HasAttribute("label") ? xCol.GetAttribute("label") : "";
				oldLabels.Add(s);
			}

			for (int c = 0; c < numCols; c++)
			{
				XmlElement xColumn = xColumnNames.OwnerDocument.CreateElement("column");
				xColumnNames.AppendChild(xColumn);
				// An existing label, which may hold markup, is kept when its plain text still
				// equals the header cell. Otherwise the header text is formatted afresh with the
				// category axis text properties.
				if ((categories[c] != null) && (categories[c].Length > 0))
				{
					Boolean sameName = false;
					string oldLabel = "";
					if (oldLabels.Count > c)
					{
						oldLabel = oldLabels[c];
						string newLabelPlain = telteZo.Helpers.HtmlHelpers.HtmlToPlainText(oldLabel);
						if (categories[c] == newLabelPlain)
						{
							sameName = true;
						}
					}
					if (!sameName)
					{
						TextProperty tprop = GetAxisTextProperty(AxisType.Category);
						oldLabel = FormatText(categories[c], tprop);
					}
					xColumn.SetAttribute("label", oldLabel);
				}
				xColumn.SetAttribute("fontSize", GetAxisFontSize(AxisType.Category).ToString());
				// Total-label settings and color are copied from the old column at the same index
				// when nothing has moved, or when the column lies before the first moved position.
				if (!columnsReformed || c+1 < isReformed)
				{
					if (xColumns.Count > c)
					{
						XmlElement x = xColumns[c] as XmlElement;
						string s = x.GetAttribute("totalLabel");
						if (!string.IsNullOrEmpty(s))
						{
							xColumn.SetAttribute("totalLabel", s);
						}
						string ss = x.GetAttribute("totalLabelFontSize");
						if (!string.IsNullOrEmpty(ss))
						{
							xColumn.SetAttribute("totalLabelFontSize", ss);
						}

						string sss = x.GetAttribute("totalLabelVisible");
						if (!string.IsNullOrEmpty(sss))
						{
							xColumn.SetAttribute("totalLabelVisible", sss);
						}
						string color = x.GetAttribute("color");
						if (!string.IsNullOrEmpty(color))
						{
							xColumn.SetAttribute("color", color);
						}
					}
				}
			}
			XmlNodeList newXColumns = xWaterfallChart.SelectNodes("columns/column");
			if (columnsReformed)
			{
				// Moved columns take the settings of their old column. Target 0 (the header
				// column) is treated as "not found".
				for (int c = 0; c < oldColumnCount; c++)
				{
					XmlElement xOldColumn = xColumns[c] as XmlElement;
					if(xOldColumn != null)
					{
						int reformedXsColumn = 0;
						if (columnsReform.Count > c+1)
						{
							reformedXsColumn = columnsReform[c+1];
						}
						// Example: columnsReform[2] = 3 means the old data column 1 now sits at
						// data index 2. That new column element receives the old column's
						// settings.
						if(reformedXsColumn != 0 && reformedXsColumn - 1 != c)
						{
							XmlElement xColumn = newXColumns[reformedXsColumn - 1] as XmlElement;
							ResetColumn(xColumn, xOldColumn);
						}
					}
				}
			}

			XmlElement xData = (XmlElement)xWaterfallChart.SelectSingleNode("data");

			if (xData == null)
			{
				xData = XmlDocument.CreateElement("data");
				xWaterfallChart.AppendChild(xData);
			}
			else
			{
				while (xData.HasChildNodes)
				{
					xData.RemoveChild(xData.FirstChild);
				}
			}
			List<string> oldCl = new List<string>();
			for (int i = 0; i < numRows; i++)
			{
				XmlElement xSerie = xSeries[i] as XmlElement;
				string s = xSerie != null && xSerie.HasAttribute("label") ? xSerie.GetAttribute("label") : "";
				oldCl.Add(s);
			}

			for (int i = 0; i < numRows; i++)
			{
				XmlElement xSeriesElement = xData.OwnerDocument.CreateElement("series");
				// Series labels follow the same keep-or-reformat rule, but are formatted with the
				// legend font.
				if ((cl[i] != null) && (cl[i].Length > 0))
				{
					Boolean sameName = false;
					string oldName = "";
					if (oldCl.Count > i)
					{
						oldName = oldCl[i];
						string newNamePlain = telteZo.Helpers.HtmlHelpers.HtmlToPlainText(oldName);
						if (cl[i] == newNamePlain)
						{
							sameName = true;
						}
					}
					if (!sameName)
					{
						oldName = WaterfallHelpers.FormatText(cl[i], Layout.xLegendFont);
					}
					xSeriesElement.SetAttribute("label", oldName);
				}
				if (xSeriesElement != null)
				{
					xData.AppendChild(xSeriesElement);
				}
				for (int c = 0; c < numCols; c++)
				{
					XmlElement xPoint = xSeriesElement.OwnerDocument.CreateElement("point");
					xPoint.SetAttribute("value", rarray[i, c].Trim());
					var dic = rdict[c + 1];
					try
					{
						// The s attribute is set only when sign layout moved the value. It holds
						// the 1-based source row, for example s="2" on the first point of the
						// column -2, 4.
						if (dic.ContainsKey(i + 1))
						{
							int neq = dic[i + 1];
							if (neq != i + 1)
							{
								xPoint.SetAttribute("s", neq.ToString());
							}
						}
					} catch { }
					// When nothing has moved, each point takes its formatting from the old point
					// at the same row and column.
					if (!rowsReformed && !columnsReformed)
					{
						XmlElement xPointSource = GetXmlElement(xSeries, i, c);
						ResetPoint(xPoint, xPointSource);
					}
					xSeriesElement.AppendChild(xPoint);
				}
			}


			XmlNodeList xNewSeries = xWaterfallChart.SelectNodes("data/series");

			if (columnsReformed)
			{
				for (int c = 0; c < oldColumnCount; c++)
				{
					XmlElement xOldColumn = xColumns[c] as XmlElement;
					if (xOldColumn != null)
					{
						int reformedXsColumn = 0;
						if (columnsReform.Count > c+1)
						{
							reformedXsColumn = columnsReform[c+1];
						}
						// For each old series, the point at old column c lends its formatting to
						// the point at the column's new index.
						if (reformedXsColumn != 0)
						{
							for (int r = 0; r <= oldSeriesCount; r++)
							{
								XmlElement xSerie = xSeries[r] as XmlElement;
								if (xSerie != null && xNewSeries[r] != null)
								{
									XmlElement xOldPoint = xSerie.SelectNodes("point")[c] as XmlElement;
									XmlElement xPoint = ((XmlElement)xNewSeries[r]).SelectNodes("point")[reformedXsColumn-1] as XmlElement;
									ResetPoint(xPoint, xOldPoint);
								}
							}
						}
					}
				}
			}
			// Rows use key r+1 because key 0 is the header row. Each point of the old series r is
			// copied onto the series at its new position.
			if (rowsReformed)
			{
				for (int r = 0; r <= oldSeriesCount; r++)
				{
					XmlElement xOldSerie = xSeries[r] as XmlElement;
					if (xOldSerie != null)
					{
						XmlNodeList pointList = xOldSerie.SelectNodes("point");
						int reformedXsRow = 0;
						if (rowsReform.Count > r+1)
						{
							reformedXsRow = rowsReform[r+1];
						}
						if (reformedXsRow != 0)
						{
							XmlNodeList pointListNew = ((XmlElement)xNewSeries[reformedXsRow - 1]).SelectNodes("point");
							for (int p = 0; p < oldColumnCount; p++)
							{
								XmlElement xOldPoint = pointList[p] as XmlElement;
								XmlElement xPoint = pointListNew[p] as XmlElement;
								ResetPoint(xPoint, xOldPoint);
							}
						}
					}
				}
			}
			// Series color and contrast are copied by index whether or not anything moved.
			for (int r = 0; r <= oldSeriesCount; r ++)
			{
				XmlElement xOldSerie = xSeries[r] as XmlElement;
				if (xOldSerie != null)
				{ 
					XmlElement xSerie = xNewSeries[r] as XmlElement;
					ResetSerie(xSerie, xOldSerie);
				}
			}

			Save();
			return rarray;
		}

		/// <summary>
		/// Copies the non-empty formatting attributes of the old point. labelPosition and
		/// labelVisible survive only when the old point has a label; labelVisible survives only
		/// when it is "0", and in every other case the attribute is removed. GetAttribute returns
		/// an empty string for a missing attribute, so sp.Length cannot be reached with null.
		/// </summary>
		private void ResetPoint(XmlElement xPoint, XmlElement xPointOld)
		{
			if(xPoint != null && xPointOld != null)
			{
				string s = xPointOld.GetAttribute("color");
				if (!string.IsNullOrEmpty(s))
				{
					xPoint.SetAttribute("color", s);
				}
				string sl = xPointOld.GetAttribute("label");
				if (!string.IsNullOrEmpty(sl))
				{
					xPoint.SetAttribute("label", sl);
				}
				string ss = xPointOld.GetAttribute("numberFormat");
				if (!string.IsNullOrEmpty(ss))
				{
					xPoint.SetAttribute("numberFormat", ss);
				}
				string sf = xPointOld.GetAttribute("fontSize");
				if (!string.IsNullOrEmpty(sf))
				{
					xPoint.SetAttribute("fontSize", sf);
				}
				string scol = xPointOld.GetAttribute("contrastColor");
				if (!string.IsNullOrEmpty(scol))
				{
					xPoint.SetAttribute("contrastColor", scol);
				}
				string sp = xPointOld.GetAttribute("labelPosition");
				if (!string.IsNullOrEmpty(sl) && sp.Length > 0)
				{
					xPoint.SetAttribute("labelPosition", sp);
				}
				else
				{
					xPoint.RemoveAttribute("labelPosition");
				}
				string sv = xPointOld.GetAttribute("labelVisible");
				if (!string.IsNullOrEmpty(sl) && sv == "0")
				{
					xPoint.SetAttribute("labelVisible", sv);
				}
				else
				{
					xPoint.RemoveAttribute("labelVisible");
				}
			}
		}

		/// <summary>
		/// Copies the series color and contrast attributes when they are non-empty. Attributes the
		/// old series lacks are left untouched.
		/// </summary>
		private void ResetSerie(XmlElement xSerie, XmlElement xSeriesOld)
		{
			if (xSerie != null && xSeriesOld != null)
			{
				string s = xSeriesOld.GetAttribute("color");
				if (!string.IsNullOrEmpty(s))
				{
					xSerie.SetAttribute("color", s);
				}
				string scol = xSeriesOld.GetAttribute("contrast");
				if (!string.IsNullOrEmpty(scol))
				{
					xSerie.SetAttribute("contrast", scol);
				}
			}
		}

		/// <summary>
		/// Copies the label, total-label and font-size attributes of the old column, skipping any
		/// that are empty.
		/// </summary>
		private void ResetColumn(XmlElement xColumn, XmlElement xColumnOld)
		{
			if (xColumn != null && xColumnOld != null)
			{
				string sl = xColumnOld.GetAttribute("label");
				if (!string.IsNullOrEmpty(sl))
				{
					xColumn.SetAttribute("label", sl);
				}
				string s = xColumnOld.GetAttribute("totalLabel");
				if (!string.IsNullOrEmpty(s))
				{
					xColumn.SetAttribute("totalLabel", s);
				}
				string f = xColumnOld.GetAttribute("fontSize");
				if (!string.IsNullOrEmpty(f))
				{
					xColumn.SetAttribute("fontSize", f);
				}
				string ts = xColumnOld.GetAttribute("totalLabelFontSize");
				if (!string.IsNullOrEmpty(ts))
				{
					xColumn.SetAttribute("totalLabelFontSize", ts);
				}
				string tv = xColumnOld.GetAttribute("totalLabelVisible");
				if (!string.IsNullOrEmpty(tv))
				{
					xColumn.SetAttribute("totalLabelVisible", tv);
				}
			}
		}


		/// <summary>
		/// Returns the 1-based position of the only column with this label. It returns 0 when no
		/// column matches or when more than one does.
		/// </summary>
		private int GetColumnNr(XmlNodeList xColumns, String label)
		{
			int nr = 0;
			int i = 1;
			foreach (XmlElement xColumn in xColumns)
			{
				if (xColumn.GetAttribute("label") == label)
				{
					if (nr == 0)
					{
						nr = i;
					}
					else
					{
						return 0;
					}
				}
				i++;
			}
			return nr;
		}

		/// <summary>
		/// Returns the only element with this label, or null when there is none or there are
		/// duplicates.
		/// </summary>
		private XmlElement GetElement(XmlNodeList xNodeList, String label)
		{
			XmlElement ridx = null;
			foreach (XmlElement xn in xNodeList)
			{
				if (xn.GetAttribute("label") == label)
				{
					if (ridx == null)
					{
						ridx = xn;
					}
					else
					{
						return null;
					}
				}
			}
			return ridx;
		}

		/// <summary>
		/// Reads the tick-label font size of the primary category or value axis of pptCht. The COM
		/// objects are released in the reverse order of acquisition once the size has been read.
		/// </summary>
		public float GetAxisFontSize(AxisType axisType)
		{
			Axes crtAxes = pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
			Axis axis = axisType == AxisType.Category ? crtAxes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : crtAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
			TickLabels tickLabels = axis.TickLabels;
			ChartFont cf = tickLabels.Font;
			float rdeb = (float)cf.Size;
			Marshal.ReleaseComObject(cf);
			Marshal.ReleaseComObject(tickLabels);
			Marshal.ReleaseComObject(axis);
			Marshal.ReleaseComObject(crtAxes);
			return rdeb;
		}

	}
}
