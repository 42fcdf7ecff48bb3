/*
 * Draws dimension annotations on a PowerPoint waterfall chart: a reference line at a chosen value
 * with an arrow and a label, and bracket-shaped difference arrows between two total columns. Every
 * annotation shape is looked up by a name built from a fixed prefix and a key, created when
 * missing and otherwise only moved, and its line style is applied only when it is new or the
 * shared changedLayout flag is set. Keys such as "j_j1" select the column pair, and the helpers
 * pick that pair from the columns returned by ListOnFloor. Parser methods turn position strings
 * into LevelStruct values, which the coordinate and value methods then map to plot positions and
 * summed amounts. Every COM object fetched from the chart is released with
 * Marshal.ReleaseComObject once it is no longer needed.
 */
using telteZo.Modules.WaterfallWizard;
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;
using System.Globalization;
using Microsoft.Office.Core;
using Svg;
using eefT = telteZo.Helpers.FormatHelpers;
using PPTWord = Microsoft.Office.Interop.Word;
using Sys = System.Drawing;
using System.Drawing;
using System.Diagnostics.Eventing;
using System.Security.Policy;
using System.Windows.Forms;
using System.Xml.Linq;
using Point = System.Drawing.Point;

namespace telteZo.Modules.WaterfallWizard {
	public partial class Waterfall {
		
		
		
		
		/// <summary>
		/// Добавляет размерную линию на вертикальный(колончатый) и горизонтальный(линейчатый) графики
		/// </summary>
		/// <param name="value">Значение в обеих случаях в диапазоне (-Inf,+Inf)(может выходить за рамки графика)</param>
		public void AddLineValue(double value) {
			// The value is turned into a plot coordinate as axTop ∓ scale·value, clamped to the
			// value axis limits, and then used to place the label, the line and the arrow; the
			// line and arrow shapes are reused when they already exist.
			float scale = GetMsht();

			// целое или с долями
			string val_str = value.ToString("F4", CultureInfo.InvariantCulture);

			// Definition of the area specified
			PlotArea plotArea = pptCht.PlotArea;

			// Getting the width and height for the PlotArea
			var blockPlotArea = new RectangleF(
				((float)plotArea.Left),
				((float)plotArea.Top),
				((float)plotArea.Width),
				((float)plotArea.Height)
			);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(plotArea);

			// key and shape else
			string key = val_str;
			// The key is the F4 invariant-culture text of the value before any clamping, for
			// example 12.5 gives "12.5000", so calling again with the same value finds and moves
			// these shapes instead of adding new ones.
			Shape line = GetShape($"rendavo_wf_range_value_line1_{key}", false);
			Shape arrow = GetShape($"rendavo_wf_range_value_line2_{key}", false);

			// The code treats axTop as the coordinate of value 0: the line is drawn at axTop minus
			// scale·value for columns and at axTop plus scale·value for bars.
			float axTop = GetAxisTop();

			Microsoft.Office.Interop.PowerPoint.Axes axes = pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
			Axis valAxis = axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

			// position of line (and arrow)
			float linePosBeginX = 0;
			float linePosEndX = 0;
			float linePosBeginY = 0;
			float linePosEndY = 0;

			float arrowPosX = 0;
			float arrowPosY = 0;


			// Example for columns: axTop 300, scale 2, value 50 gives Y = 300 − 100 = 200. Smaller
			// Y is higher on the slide, so the maximum gives the upper limit.
			if (chartType == ChartType.Column) {
				// column

				// axis
				linePosBeginY = axTop - (float)(scale * value);

				// ограничения
				float limUp = axTop - scale * (float)valAxis.MaximumScale; //верхнее ограничение
				float limDown = axTop - scale * (float)valAxis.MinimumScale; //нижнее ограничение

				// Clamping also rewrites value so that the label shows the limit. With a
				// MaximumScale of 40, limUp is 220, so Y 200 becomes 220 and value becomes (300 −
				// 220) / 2 = 40.
				if (linePosBeginY < limUp) {
					// рассчет для верхней границы
					linePosBeginY = limUp;
					value = (axTop - linePosBeginY) / scale;
				}
				if (linePosBeginY > limDown) {
					// рассчет для нижней границы
					linePosBeginY = limDown;
					value = (axTop - linePosBeginY) / scale;
				}

				// The horizontal line runs from the right edge of the value axis to the right edge
				// of the plot area.
				linePosBeginX = (float)(valAxis.Left + valAxis.Width);
				linePosEndX = blockPlotArea.Left + blockPlotArea.Width;

				// The arrow and label sit 6 zoomed units to the right of the plot area, at the
				// line's height.
				arrowPosX = linePosEndX + WaterfallHelpers.Zoom(6);
				arrowPosY = linePosBeginY;
			} else if (chartType == ChartType.Bar) {
				// horizontal

				// axis
				linePosBeginX = axTop + (float)(scale * value);

				// ограничения
				float limUp = axTop + scale * (float)valAxis.MaximumScale;
				// For bars the value axis runs horizontally, so larger values lie further right
				// and the checks against the limits are mirrored.
				float limDown = axTop + scale * (float)valAxis.MinimumScale;

				if (linePosBeginX > limUp) {
					// рассчет для верхней границы
					linePosBeginX = limUp;
					value = (linePosBeginX - axTop) / scale;
				}
				if (linePosBeginX < limDown) {
					// рассчет для нижней границы
					linePosBeginX = limDown;
					value = (linePosBeginX - axTop) / scale;
				}

				// The vertical line starts 3 zoomed units below the axis top and goes up to the
				// plot area top. The arrow and label sit 6 zoomed units above that top.
				linePosBeginY = (float)valAxis.Top + WaterfallHelpers.Zoom(3);
				linePosEndY = blockPlotArea.Top;

				arrowPosX = linePosBeginX;
				arrowPosY = linePosEndY - WaterfallHelpers.Zoom(6);
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(valAxis);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);

			// выравнивание по делениям
			double step = WaterfallHelpers.GetValueStep(chartType);
			int iTmp = (int)Math.Round(value / step);
			if (Math.Abs(step * iTmp - value) > step) {
				value = step * iTmp;
			}

			// создание label
			Shape label = CreateDiffLabel(0f, value, arrowPosX, arrowPosY, key, LayoutDiffArrow.LineValue, noProc: true);
			label.Name = $"rendavo_wf_range_value_lbl_{key}";
			System.Runtime.InteropServices.Marshal.ReleaseComObject(label);
			


			// line begin (top)
			bool isNew = false;
			// A new column line is horizontal at linePosBeginY, and a new bar line is vertical at
			// linePosBeginX.
			if (line == null) {
				// создание
				line = (chartType == ChartType.Column) ? pptCht.Shapes.AddLine(linePosBeginX, linePosBeginY, linePosEndX, linePosBeginY) : pptCht.Shapes.AddLine(linePosBeginX, linePosBeginY, linePosBeginX, linePosEndY);
				line.Name = $"rendavo_wf_range_value_line1_{key}";
				isNew = true;
			}
			// Style is applied only to a new shape or after a layout change, so an existing line
			// keeps its current formatting otherwise.
			if (isNew || changedLayout) { 
				// или обоновим настройки
				LineFormat lf = line.Line;
				// The style comes from the "line" child of the LineValue layout element; if it is
				// missing, the standard line style is used.
				XmlElement xe = (XmlElement)Layout.GetLayoutDiff(LayoutDiffArrow.LineValue).SelectSingleNode("line");
				if (xe == null) {
					SetLineStandard(lf);
				} else {
					eefT.FormatLine(lf, xe);
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
			}
			// An existing shape is resized through its bounding box. Left/Top take the smaller
			// coordinate and the size is the absolute span, with the cross dimension set to 0 so
			// the shape stays a straight line.
			if (!isNew) {
				// или сдвинем на место
				line.SetLeft(chartType == ChartType.Column ? Math.Min(linePosBeginX, linePosEndX) : linePosBeginX);
				line.SetTop(chartType == ChartType.Column ? linePosBeginY : Math.Min(linePosBeginY, linePosEndY));
				line.SetWidth(chartType == ChartType.Column ? Math.Abs(linePosEndX - linePosBeginX) : 0);
				line.SetHeight(chartType == ChartType.Column ? 0 : Math.Abs(linePosEndY - linePosBeginY));
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
			
			
			
			// arrow line end (bottom)
			int wZoom = WaterfallHelpers.Zoom(10);

			isNew = false;
			// For columns the arrow runs from arrowPosX back to the plot edge, with its end
			// arrowhead at the edge. For bars it runs wZoom units toward the plot top.
			if (arrow == null) {
				// создание
				arrow = (chartType == ChartType.Column) ? pptCht.Shapes.AddLine(arrowPosX, linePosBeginY, linePosEndX, linePosBeginY) : pptCht.Shapes.AddLine(linePosBeginX, linePosEndY + wZoom, linePosBeginX, linePosEndY);
				arrow.Name = $"rendavo_wf_range_value_line2_{key}";
				isNew = true;
			}
			if (isNew || changedLayout) {
				// или обновим настройки
				LineFormat lf = arrow.Line;
				// The arrow style is read from arrow/line in the layout XML. Without it, a
				// standard line with a triangle end arrowhead is used.
				XmlElement xe = (XmlElement)((XmlElement)Layout.GetLayoutDiff(LayoutDiffArrow.LineValue).SelectSingleNode("arrow")).SelectSingleNode("line");
				if (xe == null) {
					SetLineStandard(lf);
					lf.EndArrowheadStyle = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadTriangle;
				} else {
					eefT.FormatLine(lf, xe, "#000000", true);
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
			}
			if (!isNew) {
				// или сдвинем
				arrow.SetLeft(chartType == ChartType.Column ? Math.Min(arrowPosX, linePosEndX) : linePosBeginX);
				arrow.SetTop(chartType == ChartType.Column ? linePosBeginY : linePosEndY - wZoom);
				arrow.SetWidth(chartType == ChartType.Column ? Math.Abs(linePosEndX - arrowPosX) : 0);
				arrow.SetHeight(chartType == ChartType.Column ? 0 : wZoom);
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(arrow);			
		}

		/// <summary>
		/// Берём координату для размерной линии
		/// </summary>
		/// <param name="j">Вставляем после j-го столбца</param>
		/// <returns></returns>
		public float GetCoordAtCol(int j) {
			// Returns the midpoint of the gap between column j and column j + 1. For example,
			// column j spans 100–120 and column j + 1 starts at 140, which gives 130.
			RectangleF rect = GetColumnRect(j);               // j-ой столбец
			RectangleF rect1 = GetColumnRect(j + 1);          // j+1-ый столбец

			GetShapePos();
			// For bars the code expects column j + 1 to lie above column j and takes the midpoint
			// between the bottom of j + 1 and the top of j.
			if (chartType == ChartType.Column) {
				// ☺координата по горизонтальной линии между столбцами
				return (rect.Left + rect.Width) + ((rect1.Left - (rect.Left + rect.Width)) / 2);
			} else {
				// ☺координата по вертикальной линии между столбцами
				return (rect1.Top + rect1.Height) + ((rect.Top - (rect1.Top + rect1.Height)) / 2);
			}
		}

		/// <summary>
		/// Расчет уровней для размерных линий
		/// </summary>
		/// <param name="indexes">Строка вида ColPoint_Position_ColPoint_Position</param>
		/// Position may be “Top”, “Bottom”, “TopM”, “BottomM”
		/// <returns>LevelStruct для начала (src) и конца (dst)</returns>
		public LevelStruct GetLevelDiffArrowSrc(string indexes) {
			// Reads the first two "_"-separated tokens as source point and position. The point
			// token drops its first character and is split at 'P', so text "3P2" after that
			// character gives 3 and 2. Malformed text makes int.Parse or the indexing throw.
			string[] iii = indexes.Split('_');

			string[] tmp = iii[0].Substring(1).Split('P');

			int col = int.Parse(tmp[0]);
			int point = int.Parse(tmp[1]);
			// Exact matches give Top, Bottom or TopM; any other text, including BottomM, falls
			// through to BottomM.
			ChartPointPosition position = (!(iii[1] == "Top")) ? ((!(iii[1] == "Bottom")) ? ((!(iii[1] == "TopM")) ? ChartPointPosition.BottomM : ChartPointPosition.TopM) : ChartPointPosition.Bottom) : ChartPointPosition.Top;

			return new LevelStruct(col, point, position);
		}
		public LevelStruct GetLevelDiffArrowDest(string indexes) {
			// Same parsing as the source version, but applied to the third and fourth tokens,
			// which describe the destination.
			string[] iii = indexes.Split('_');

			string[] tmp = iii[2].Substring(1).Split('P');

			int col = int.Parse(tmp[0]);
			int point = int.Parse(tmp[1]);
			ChartPointPosition position = (!(iii[3] == "Top")) ? ((!(iii[3] == "Bottom")) ? ((!(iii[3] == "TopM")) ? ChartPointPosition.BottomM : ChartPointPosition.TopM) : ChartPointPosition.Bottom) : ChartPointPosition.Top;

			return new LevelStruct(col, point, position);
		}

		/// <summary>
		/// Направление линии: слева направо или справа налево
		/// </summary>
		/// <param name="lsrc">Стартовое положение</param>
		/// <param name="ldst">Конечное положение</param>
		/// <returns>true или false, соответсвтенно</returns>
		public bool GetLevelDiffArrowDirection(LevelStruct lsrc, LevelStruct ldst) {

			// Column charts return true when the destination coordinate is above the source
			// (smaller Y). Bar charts return true when it is further right (larger X). Any other
			// chart type gives false.
			bool rezult = false;
			
			if (chartType == ChartType.Column) {
				float X1 = GetLevelDiffArrowCoord(lsrc);
				rezult = GetLevelDiffArrowCoord(ldst) < X1;
			} else if (chartType == ChartType.Bar) {
				float X1 = GetLevelDiffArrowCoord(lsrc);
				rezult = GetLevelDiffArrowCoord(ldst) > X1;
			}
			return rezult;
		}

		/// <summary>
		/// Координаты для ранее рассчитанного размерного уровня
		/// </summary>
		/// <param name="lsrc"></param>
		/// <returns></returns>
		public float GetLevelDiffArrowCoord(LevelStruct lsrc) {
			float rezult = 0;

			// ChartPoint.Y is used as the column index (it selects splits and sumtotal), and X is
			// the point within that column.
			int i = lsrc.ChartPoint.X;
			int j = lsrc.ChartPoint.Y;
			var j_rect = GetPtRect(new Point(i, j));

			ChartPointPosition pointPos = lsrc.Pos;
			// A split object is built only when column j is listed in splits. Its Top and Bottom
			// replace the point rectangle for point 1 and for SplitPoint2.
			SplitPT splitPT = (splits != null && splits.Contains(j)) ? new SplitPT(this, j) : null;

			// For columns, Top/TopM map to the rectangle's top edge and Bottom/BottomM to its
			// bottom edge.
			if (chartType == ChartType.Column) {
				if (splitPT != null && (i == 1 || i == splitPT.SplitPoint2)) {
					// разбивка
					rezult = pointPos == ChartPointPosition.Top || pointPos == ChartPointPosition.TopM ? splitPT.Top : splitPT.Bottom;
				} else {
					// обычный вариант
					rezult = pointPos == ChartPointPosition.Top || pointPos == ChartPointPosition.TopM ? j_rect.Top : j_rect.Top + j_rect.Height;
				}

				// The M variants move the coordinate by GetPosLimitDelta of the column's total:
				// upward (minus) on columns, rightward (plus) on bars.
				if (pointPos == ChartPointPosition.TopM || pointPos == ChartPointPosition.BottomM) {
					rezult -= GetPosLimitDelta((float)sumtotal[j - 1]);
				}
			} else if (chartType == ChartType.Bar) {
				// For bars, Top means the right edge (Left + Width) and Bottom the left edge.
				if (splitPT != null && (i == 1 || i == splitPT.SplitPoint2)) {
					// разбивка
					rezult = pointPos == ChartPointPosition.Top || pointPos == ChartPointPosition.TopM ? splitPT.Top : splitPT.Bottom;
				} else {
					// обычный вариант
					rezult = pointPos == ChartPointPosition.Top || pointPos == ChartPointPosition.TopM ? j_rect.Left + j_rect.Width : j_rect.Left;
				}

				if (pointPos == ChartPointPosition.TopM || pointPos == ChartPointPosition.BottomM) {
					rezult += GetPosLimitDelta((float)sumtotal[j - 1]);
				}
			}

			return rezult;
		}

		/// <summary>
		/// Значение для ранее рассчитанного размерного уровня
		/// </summary>
		/// <param name="lsrc"></param>
		/// <returns></returns>
		public float GetLevelDiffArrowValue(LevelStruct lsrc) {
			// Computes the amount at a level by summing absolute point values from the column's
			// position count iTot toward the linked point. Points up to iTot add, points beyond it
			// subtract.
			float rezult = 0;
			int i = lsrc.ChartPoint.X;
			int j = lsrc.ChartPoint.Y;
			int iTot = numPos[j-1];

			ChartPointPosition pointPos = lsrc.Pos;
			List<int> link = links[j];

			double tmp = 0;
			SplitPT splitPT = (splits.Contains(j)) ? new SplitPT(this, j) : null;
			double splitVal = (splitPT != null) ? (double)splitPT.ValB : 0;
			// At a split point the split's own values are returned directly: ValT for Top and
			// −ValB for any other position.
			if (splitPT != null && (i == 1 || i == splitPT.SplitPoint2)) {
				rezult = (pointPos == ChartPointPosition.Top) ? splitPT.ValT : -splitPT.ValB;
				return rezult;
			}

			// Example: iTot 3 and link[i−1] 2 give |v3| + |v2| for Top; for Bottom the start moves
			// to 3, which gives |v3| alone.
			if (i <= iTot) {
				int fromPt = link[i - 1];
				if (pointPos == ChartPointPosition.Bottom) {
					fromPt++;
				}

				for (int ix = iTot; ix >= fromPt; ix--) {
					double val = GetValueFromXml(ix, j, true);
					tmp = tmp + Math.Abs(val);
				}
			} else {
				// Past iTot the range iTot+1 … tillPt−1 is subtracted. Bottom extends that range
				// by one point, and a split column shortens it by one point.
				int tillPt = link[i - 1];
				if (pointPos == ChartPointPosition.Bottom) {
					tillPt++;
				}
				if (splits.Contains(j)) {
					tillPt--;
				}

				for (int ix = iTot + 1; ix <= tillPt - 1; ix++) {
					double val = GetValueFromXml(ix, j, true);
					tmp = tmp - Math.Abs(val);
				}
			}

			// The split's ValB (0 when the column is not split) is taken off the sum, and the M
			// positions then add the column's sumtotal.
			rezult = (float)(tmp - splitVal);

			if (pointPos == ChartPointPosition.TopM || pointPos == ChartPointPosition.BottomM) {
				rezult += (float)sumtotal[j - 1];
			}
			return rezult;
		}




		/// <summary>
		/// Добавляем размерную линию по абсолютным итогам
		/// </summary>
		/// <param name="j"></param>
		public void AddTotalDifferenceArrow(int j) {
			// Picks a partner column j1 for j among the ListOnFloor columns. It takes the next
			// column, or the previous one when j is the last listed column. The list must be
			// non-empty, because its last element is read.
			List<int> floors = ListOnFloor();
			int flMax = floors[floors.Count - 1];

			int j1 = (j < flMax) ? j + 1 : j - 1;
			// If the neighbour is not listed, the search moves outward. Example: floors [1,4,6]
			// with j=4 tries 5, then finds 6; with j=6 it tries 5, then finds 4. If nothing is
			// found, j1 stays the adjacent number.
			if (!floors.Contains(j1)) {
				if (j == flMax) {
					for (int ix = j1 - 1; ix >= 1; ix--) {
						if (floors.Contains(ix)) {
							j1 = ix;
							break;
						}
					}
				} else {
					for (int ix = j1 + 1; ix <= numCols; ix++) {
						if (floors.Contains(ix)) {
							j1 = ix;
							break;
						}
					}
				}
			}

			// The arrow is drawn first and the whole waterfall is then refreshed.
			AddTotalDifferenceArrow(j, j1);

			UpdateWaterfall(false, false, false);
		}

		/// <summary>
		/// Формируем объединённый разделитель всех размерных линий
		/// </summary>
		/// <returns></returns>
		public string GetDifferenceArrowGlobExt() {
			// Returns "min_max" of the listed columns, for example [6,1,4] gives "1_6", or an
			// empty string when fewer than two are listed.
			List<int> floors = ListOnFloor();
			floors.Sort();
			if (floors.Count < 2) return "";

			floors.Sort();

			int iMin = floors[0];
			int iMax = floors[floors.Count - 1];
			return $"{iMin.ToString()}_{iMax.ToString()}";
		}
		
		
		/// <summary>
		/// Добавляем размерную линию по CAGR
		/// </summary>
		/// <param name="j"></param>
		public void AddCagrDifferenceArrow(int j) {
			// Uses the same partner search as AddTotalDifferenceArrow(int) before drawing the CAGR
			// arrow.
			List<int> floors = ListOnFloor();
			int flMax = floors[floors.Count - 1];
			int j1 = (j < flMax) ? j + 1 : j - 1;

			if (!floors.Contains(j1)) {
				if (j == flMax) {
					for (int ix = j1 - 1; ix >= 1; ix--) {
						if (floors.Contains(ix)) {
							j1 = ix;
							break;
						}
					}
				} else {
					for (int ix = j1 + 1; ix <= numCols; ix++) {
						if (floors.Contains(ix)) {
							j1 = ix;
							break;
						}
					}
				}
			}

			AddCagrDifferenceArrow(j, j1);

			UpdateWaterfall(false, false, false);
		}
		
		
		
		// возвращает строку из 2-х чисел - номеров колонок, между которыми будет располагаться размерная линия
		//  по междуитоговым изменениям
		public string GetTotalDiffArrowExt(int j) {
			// Uses the same partner search as the methods above, but only builds the key and draws
			// nothing.
			List<int> floors = ListOnFloor();
			int flMax = floors[floors.Count - 1];
			int j1 = (j < flMax) ? j + 1 : j - 1;

			if (!floors.Contains(j1)) {
				if (j == flMax) {
					for (int ix = j1 - 1; ix >= 1; ix--) {
						if (floors.Contains(ix)) {
							j1 = ix;
							break;
						}
					}
				} else {
					for (int ix = j1 + 1; ix <= numCols; ix++) {
						if (floors.Contains(ix)) {
							j1 = ix;
							break;
						}
					}
				}
			}

			// The pair is returned only if both ends are listed, for example j=4 with floors
			// [1,4,6] gives "4_6"; otherwise an empty string is returned.
			if(floors.Contains(j) && floors.Contains(j1)) {
				return $"{j}_{j1}";
			} else {
				return "";
			}
		}




		/// <summary>
		/// Размерная линия шаблонами итогов колонок.
		/// Указанной области не пересркающихся диапазонов колонок.
		/// </summary>
		/// <param name="indexes">Индексы в формате "1_10"</param>
		public void AddTotalDifferenceArrow(string indexes) {
			// The key "1_10" gives j=1 and j1=10. links is indexed by these numbers directly.
			string[] spl = indexes.Split('_');
			int j = int.Parse(spl[0]);
			int j1 = int.Parse(spl[1]);

			// If either column has no links, or either column is not in ListOnFloor, the shapes
			// with this key are removed instead of drawn.
			if (links[j].Count == 0 || links[j1].Count == 0) {
				DeleteDifferenceArrow(indexes, "rendavo_wf_total_diff_");
				return;
			}

			List<int> floors = ListOnFloor();
			if (floors.Contains(j) && floors.Contains(j1)) {
				AddTotalDifferenceArrow(j, j1);
			} else {
				DeleteDifferenceArrow(indexes, "rendavo_wf_total_diff_");
			}
		}


		/// <summary>
		/// Размерная линия в соответствии с CAGR
		/// </summary>
		/// <param name="indexes">In format shapePrefixIndex_col_col1 </param>
		public bool AddCagrDifferenceArrow(string indexes) {
			// The first token is a prefix and is skipped, so the columns come from the second and
			// third tokens.
			string[] spl = indexes.Split('_');
			int j = int.Parse(spl[1]);
			int j1 = int.Parse(spl[2]);

			if (links[j].Count == 0 || links[j1].Count == 0) {
				DeleteDifferenceArrow(indexes, "rendavo_wf_cagr_diff_");
				return false;
			}

			List<int> floors = ListOnFloor();
			if (floors.Contains(j) && floors.Contains(j1)) {
				AddCagrDifferenceArrow(j, j1);
			} else {
				DeleteDifferenceArrow(indexes, "rendavo_wf_cagr_diff_");
				return false;
			}
			// true means the draw call was made; false means the arrow's shapes were deleted.
			return true;
		}



		/// <summary>
		/// Для размерной линии с шаблоном итогов колонок.
		/// </summary>
		/// <param name="j">Номер первого столбца</param>
		/// <param name="j1">Номер второго столбца</param>
		public string AddTotalDifferenceArrow(int j, int j1) {
			// The reversed key "j1_j" is tried first, so an arrow created earlier with the columns
			// in the other order is found and reused. Otherwise the key is "j_j1", and all four
			// lines are looked up under the chosen key.
			string key = $"{j1}_{j}";
			Shape l1 = GetShape($"rendavo_wf_total_diff_line1_{key}", false);
			if(l1 == null) {
				key = $"{j}_{j1}";
				l1 = GetShape($"rendavo_wf_total_diff_line1_{key}", false);
			}
			Shape l3 = GetShape($"rendavo_wf_total_diff_line3_{key}", false);
			Shape l4 = GetShape($"rendavo_wf_total_diff_line4_{key}", false);
			Shape l5 = GetShape($"rendavo_wf_total_diff_line5_{key}", false);
			Shape lbl = null;

			// A total marker of −1 selects sumtotal for the column; any other marker selects
			// currents.
			double tt = (total[j - 1] == -1) ? sumtotal[j - 1] : currents[j - 1];
			double tt1 = (total[j1 - 1] == -1) ? sumtotal[j1 - 1] : currents[j1 - 1];
			double val = tt;
			double val1 = tt1;

			// Values below 0.001, including negative ones, count as 0. When both are 0, nothing is
			// drawn and an empty key is returned.
			if (val < 0.001) val = 0;
			if (val1 < 0.001) val1 = 0;
			if (val == 0 && val1 == 0) return "";

			try {
				Dictionary<int, ColLocation> locations = GetColumnsLocation();

				float l1X = 0, l3X = 0, l1Y = 0, l3Y = 0, lbTop = 0, lbLeft = 0;

				RectangleF r = GetColumnRect(j);
				RectangleF r1 = GetColumnRect(j1);
				// x and x1 bound the range of columns that the bracket spans, whatever the order
				// of j and j1.
				int x = Math.Min(j, j1);
				int x1 = Math.Max(j, j1);

				if (chartType == ChartType.Column) {
					// The two vertical legs start at the column centres, at each column's Up
					// coordinate.
					l1X = r.Left + r.Width / 2;
					l3X = r1.Left + r1.Width / 2;
					l1Y = locations[j].Up;
					l3Y = locations[j1].Up;
				} else if (chartType == ChartType.Bar) {
					l1Y = r.Top + r.Height / 2;
					l3Y = r1.Top + r1.Height / 2;
					l1X = locations[j].Up;
					l3X = locations[j1].Up;
				}

				// ограничения
				List<int> keys = locations.Keys.ToList();
				// The extremes are seeded from the key at list position x. They are then widened
				// over columns x…x1, skipping columns whose Up is 0.
				ColLocation cl = locations[keys[x]];
				float ckBottom = cl.Down;
				float colCrd = cl.Up;
				for (int ix = x; ix <= x1; ix++) {
					cl = locations[ix];
					if (cl.Up != 0) {
						if (chartType == ChartType.Column) {
							// For columns, colCrd becomes the highest top (smallest Up, with 0
							// meaning not yet set) and ckBottom the lowest Down. Bars keep the
							// largest Up and the smallest Down.
							if (cl.Up < colCrd || colCrd == 0) {
								colCrd = cl.Up;
							}
							if (cl.Down > ckBottom) {
								ckBottom = cl.Down;
							}
						} else {
							if (cl.Up > colCrd) {
								colCrd = cl.Up;
							}
							if (cl.Down < ckBottom) {
								ckBottom = cl.Down;
							}
						}
					}
				}

				// The arrow is drawn only when the start column has a non-zero position on the
				// value axis.
				if ((chartType == ChartType.Column && l1Y != 0) || (chartType == ChartType.Bar && l1X != 0)) {
					// Example: 200 → 250 gives 25 and 200 → 150 gives −25. A start value of 0
					// gives 0 percent.
					float percent = (val > 0) ? Math.Abs((float)((val1 - val) / val * 100)) : 0;
					if (val1 < val) percent = -percent;

					float z = 0f;
					if (chartType == ChartType.Column) {
						// The label is first created at a fixed cross coordinate of 50 and moved
						// afterwards. z is its size along the value axis, at least 15, and is used
						// to keep the bracket clear of it.
						lbl = CreateDiffLabel(percent, val1 - val, l1X + (l3X - l1X) / 2, 50, key, LayoutDiffArrow.Total, Math.Abs(val) < 0.001);
						z = Math.Max(lbl.Height, 15);
					} else {
						lbl = CreateDiffLabel(percent, val1 - val, 50, l1Y + (l3Y - l1Y) / 2, key, LayoutDiffArrow.Total, Math.Abs(val) < 0.001);
						z = Math.Max(lbl.Width, 15);
					}

					int diffOffset = WaterfallHelpers.Zoom(2);
					if (chartType == ChartType.Column) {
						// When direction for j is 1, the bracket level is half a label plus 2
						// zoomed units beyond colCrd (above it on columns, to its right on bars).
						// Otherwise it sits the same distance past ckBottom.
						lbTop = direction[j - 1] == 1 ? colCrd - z / 2 - diffOffset : ckBottom + z / 2 + diffOffset;
					} else if (chartType == ChartType.Bar) {
						lbLeft = direction[j - 1] == 1 ? colCrd + z / 2 + diffOffset : ckBottom - z / 2 - diffOffset;
					}
					// The label is centred on the bracket level and on the midpoint between the
					// two columns.
					if (chartType == ChartType.Column) {
						lbl.SetTop(lbTop - lbl.Height / 2);
						lbl.SetLeft(l1X + (l3X - l1X) / 2 - lbl.Width / 2);
					} else {
						lbl.SetTop(l1Y + (l3Y - l1Y) / 2 - lbl.Height / 2);
						lbl.SetLeft(lbLeft - lbl.Width / 2);
					}

					bool isNew = false;
					// line first
					if (l1 == null) {
						// l1 is the leg from column j up to the bracket level, and l3 the leg back
						// down to column j1. l4 and l5 run along the level to the label's two
						// edges, so the label interrupts the bracket.
						l1 = chartType == ChartType.Column ? pptCht.Shapes.AddLine(l1X, l1Y, l1X, lbTop) : pptCht.Shapes.AddLine(l1X, l1Y, lbLeft, l1Y);
						l1.Name = $"rendavo_wf_total_diff_line1_{key}";
						isNew = true;
					} else {
						l1.SetLeft(chartType == ChartType.Column ? l1X : Math.Min(l1X, lbLeft));
						l1.SetTop(chartType == ChartType.Column ? Math.Min(l1Y, lbTop) : l1Y);
						l1.SetWidth(chartType == ChartType.Column ? 0 : Math.Abs(lbLeft - l1X));
						l1.SetHeight(chartType == ChartType.Column ? Math.Abs(lbTop - l1Y) : 0);
					}

					// line third
					if (l3 == null) {
						l3 = chartType == ChartType.Column ? pptCht.Shapes.AddLine(l3X, lbTop, l3X, l3Y) : pptCht.Shapes.AddLine(lbLeft, l3Y, l3X, l3Y);
						l3.Name = $"rendavo_wf_total_diff_line3_{key}";
						isNew = true;
					} else {
						l3.SetLeft(chartType == ChartType.Column ? l3X : Math.Min(lbLeft, l3X));
						l3.SetTop(chartType == ChartType.Column ? Math.Min(lbTop, l3Y) : l3Y);
						l3.SetWidth(chartType == ChartType.Column ? 0 : Math.Abs(l3X - lbLeft));
						l3.SetHeight(chartType == ChartType.Column ? Math.Abs(l3Y - lbTop) : 0);
					}

					// line fourth
					if (l4 == null) {
						l4 = chartType == ChartType.Column ? pptCht.Shapes.AddLine(Math.Min(l1X, l3X), lbTop, lbl.Left, lbTop) : pptCht.Shapes.AddLine(lbLeft, Math.Min(l1Y, l3Y), lbLeft, lbl.Top);
						l4.Name = $"rendavo_wf_total_diff_line4_{key}";
						isNew = true;
					} else {
						l4.SetLeft(chartType == ChartType.Column ? Math.Min(l1X, l3X) : lbLeft);
						l4.SetTop(chartType == ChartType.Column ? lbTop : Math.Min(l1Y, l3Y));
						l4.SetWidth(chartType == ChartType.Column ? Math.Abs(lbl.Left - Math.Min(l1X, l3X)) : 0);
						l4.SetHeight(chartType == ChartType.Column ? 0 : Math.Abs(lbl.Top - Math.Min(l1Y, l3Y)));
					}

					// line fifth
					if (l5 == null) {
						l5 = chartType == ChartType.Column ? pptCht.Shapes.AddLine(lbl.Left + lbl.Width, lbTop, Math.Max(l1X, l3X), lbTop) : pptCht.Shapes.AddLine(lbLeft, lbl.Top + lbl.Height, lbLeft, Math.Max(l1Y, l3Y));
						l5.Name = $"rendavo_wf_total_diff_line5_{key}";
						isNew = true;
					} else {
						l5.SetLeft(chartType == ChartType.Column ? lbl.Left + lbl.Width : lbLeft);
						l5.SetTop(chartType == ChartType.Column ? lbTop : lbl.Top + lbl.Height);
						l5.SetWidth(chartType == ChartType.Column ? Math.Max(l1X, l3X) - (lbl.Left + lbl.Width) : 0);
						l5.SetHeight(chartType == ChartType.Column ? 0 : Math.Max(l1Y, l3Y) - (lbl.Top + lbl.Height));
					}

					// If any line is new, all four are restyled from the same Total "line"
					// element; only l3 receives the end arrowhead, which points at column j1.
					if (isNew || changedLayout) {
						// set lines style
						XmlElement el = (XmlElement)Layout.GetLayoutDiff(LayoutDiffArrow.Total).SelectSingleNode("line");
						LineFormat lf = l1.Line;
						if (el == null) {
							SetLineStandard(lf);
						} else {
							eefT.FormatLine(lf, el);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);

						lf = l3.Line;
						if (el == null) {
							SetLineStandard(lf);
							lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
						} else {
							eefT.FormatLine(lf, el, "#000000", true);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);

						lf = l4.Line;
						if (el == null) {
							SetLineStandard(lf);
						} else {
							eefT.FormatLine(lf, el);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);

						lf = l5.Line;
						if (el == null) {
							SetLineStandard(lf);
						} else {
							eefT.FormatLine(lf, el);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
					}
					
					System.Runtime.InteropServices.Marshal.ReleaseComObject(l1);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(l3);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(l4);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(l5);
					// The label is brought to the front so that the bracket lines do not cover it.
					lbl.ZOrder(MsoZOrderCmd.msoBringToFront);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(lbl);
				}
			} catch(Exception ex) {
				// Exceptions are only logged, so the key is still returned even when drawing
				// stopped partway.
				UiHelpers.LogError(ex);
			}

			return key;
		}
	}
}
