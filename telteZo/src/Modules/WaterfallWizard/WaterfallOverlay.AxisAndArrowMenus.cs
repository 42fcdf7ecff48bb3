/*
 * Carries out the waterfall overlay's context-menu commands for axes, data labels, total labels,
 * arrows, tick marks and gridlines. Each command becomes an edit on the Waterfall object, on its
 * XML document or on the PowerPoint chart's primary axes. The drop-down opening handlers rebuild
 * their submenus on every open from the current chart state, so the check marks and offered items
 * match the chart. They also fill the shared selectedPoints, selectedTotalLabels and chartPoint
 * fields that later click handlers use. Interop Axes and Axis objects are released with
 * Marshal.ReleaseComObject after use, and many edits end with UpdateWaterfall(false, false,
 * false).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Resources;
using talraNex;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using System.Xml;

using telteZo.Modules.WaterfallWizard;
using telteZo.Resources.Modules.WaterfallWizard;

namespace telteZo.Modules.WaterfallWizard {
	public partial class WaterfallOverlay : System.Windows.Forms.Form
	{
		/// <summary>
		/// The menu item's Tag must hold the exact name of an AxisType member, because Enum.Parse
		/// throws ArgumentException for any other string.
		/// </summary>
		private void AxisTitle_Click(object sender, EventArgs e) { 
			string id = (string)(sender as ToolStripMenuItem).Tag;
			AxisType axisType = (AxisType)Enum.Parse(typeof(AxisType), id);
			AxisTitleShow(axisType);
		}

		/// <summary>
		/// Dispatches on the string Tag set in LabelsGeneralMenu_DropDownOpening. Each branch that
		/// changes labels resets selectedPoints to an empty list afterwards, so the all-labels
		/// selection does not carry over into later commands.
		/// </summary>
		private void LabelsGeneralMenu_MouseDown(object sender, MouseEventArgs e) { 
			string id = (string)(sender as ToolStripMenuItem).Tag;
			if (id == "AutoPosition") {
				LabelsAutoPosition_Click();
				selectedPoints = new List<Point>();
				return;
			}
			else if (id == "DeleteAll") {
				((XmlElement)((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectSingleNode("data")).SetAttribute("chartLabelsVisible","0");
				selectedPoints = this.Waterfall.GetAllValidChartPoints();
				Waterfall_Delete(sender, e);
				selectedPoints = new List<Point>();
				return;
			}
			else if (id == "AddAll") { 
				AddAllLabels_Click();
				return;
			}
			else if (id == "FormatAll") {
				// Nothing happens here, because the FormatAll entry is shown as a hosted FormatBar
				// rather than as this menu item.
				return;
			}
		}

		/// <summary>
		/// Adds the arrow for the row stored in chartPoint.Y. No redraw is called here.
		/// </summary>
		private void TotalDifferenceArrowMenu_Click(System.Object sender, System.EventArgs e) { 
			this.Waterfall.AddTotalDifferenceArrow(chartPoint.Y);
		}

		private void CagrDifferenceArrowMenu_Click(System.Object sender, System.EventArgs e) { 
			NoHighlights();
			this.Waterfall.AddCagrDifferenceArrow(chartPoint.Y);
		}

		private void LineValueArrowMenu_Click(System.Object sender, System.EventArgs e) { 
			AddLineValue();
		}

		/// <summary>
		/// Converts the clicked position to a value and snaps it to the nearest multiple of the
		/// chart type's value step. For example, 37.4 with a step of 5 gives Math.Round(7.48) = 7,
		/// which becomes 35. Math.Round rounds a midpoint to the even neighbour, so 12.5 with a
		/// step of 5 becomes 2 × 5 = 10.
		/// </summary>
		private void AddLineValue() { 
			int properValuePos;
			float lineValue = GetLineValue(selectedPos);
			double valueStep = WaterfallHelpers.GetValueStep(this.Waterfall.chartType);
			properValuePos = (int)Math.Round(lineValue / valueStep);
			lineValue = (float)(valueStep*properValuePos);
			this.Waterfall.AddLineValue(lineValue);
			this.Waterfall.UpdateWaterfall(false, false, false);
		}

		/// <summary>
		/// Measures the distance in screen pixels between the value axis and the clicked point,
		/// converts it to points, and divides by GetMsht() to get a chart value. On a Column chart
		/// the screen Y of the axis minus the click Y is used, so clicks above the axis give
		/// positive values. On other chart types the click X minus the axis X is used.
		/// </summary>
		private float GetLineValue(Point selectedPos) { 			
			float axisTop = this.Waterfall.GetAxisTop();
			int valuePosInPixels = 0;
			PointF shapePos = this.Waterfall.GetShapePos();
			Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = null;
			try{
				dw = PowerPointHelpers.PptApp.ActiveWindow;
				// The axis position is the axis offset plus the shape's top or left in points,
				// turned into screen pixels through the active PowerPoint window. If this interop
				// call fails the exception is swallowed, and valuePosInPixels stays 0.
				valuePosInPixels = this.Waterfall.chartType == ChartType.Column? dw.PointsToScreenPixelsY((int)(axisTop+shapePos.Y)) : dw.PointsToScreenPixelsX((int)(axisTop+shapePos.X));
			}
			catch{
			}
			finally{
				// The DocumentWindow is released even when the pixel conversion throws.
				if (dw != null){
					System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
				}
			}
			float pointval = this.Waterfall.chartType == ChartType.Column? PixelsToPointsY(valuePosInPixels-selectedPos.Y) : PixelsToPointsX(selectedPos.X-valuePosInPixels);
			float mSht = this.Waterfall.GetMsht();
			// The pixel offset, already in points, is scaled down by the GetMsht factor to give
			// the returned value.
			return pointval/mSht;		
		}

		/// <summary>
		/// Draws an arrow across the cell at chartPoint, from one edge of its bar to the other. A
		/// value of zero gives no arrow.
		/// </summary>
		private void LevelDifferenceArrowMenu_Click(System.Object sender, System.EventArgs e) { 
			double valDiff = this.Waterfall.GetValueFromXml(chartPoint.X, chartPoint.Y, false);
			if (valDiff == 0) {
				return;
			}
			// A positive value puts pt1 at Top and pt2 at Bottom, and a negative value swaps them.
			// Because the call below passes pt2 first, the arrow's first point is always the
			// opposite edge of pt1.
			ChartPointPosition pos1 = (ChartPointPosition)(valDiff > 0? (int)ChartPointPosition.Top : (int)ChartPointPosition.Bottom);
			ChartPointPosition pos2 = (ChartPointPosition)(valDiff > 0? (int)ChartPointPosition.Bottom : (int)ChartPointPosition.Top);
			LevelStruct pt1 = new LevelStruct(chartPoint.X, chartPoint.Y, pos1);
			LevelStruct pt2 = new LevelStruct(chartPoint.X, chartPoint.Y, pos2);
			// The selection is cleared before the arrow is added.
			selectedPoints = new List<Point>();
			this.Waterfall.AddLevelDifferenceArrow(pt2, pt1, this.Waterfall.numCols, "RM");
			this.Waterfall.UpdateWaterfall(false, false, false);
	
		}
 
		private void LabelsDeleteMenu_Click(object sender, EventArgs e) {
			Waterfall_Delete(sender, e);
		}

		private void LabelsAddMenu_Click(object sender, EventArgs e) {
			AddLabels(false);
		} 

		private void TotalLabelsDeleteMenu_Click(object sender, EventArgs e) {
			Waterfall_Delete(sender, e);
		}

		/// <summary>
		/// Deletes the columns gathered in selectedTotalLabels by
		/// TotalLabelsDeleteMenu_DropDownOpening, but only after the user confirms with OK. The
		/// list is emptied whether the user confirms or cancels.
		/// </summary>
		private void TotalLabelsSelectedDeleteMenu_Click(object sender, EventArgs e) {
			if (selectedTotalLabels.Count > 0) {
				if (UiHelpers.AskQuestion(WaterfallOverlay.resources.GetString("ConfirmDeleteSelectedTotalLabels"), MessageBoxButtons.OKCancel, 
							MessageBoxDefaultButton.Button2,FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.OK) {
					// Each column is deleted with the second argument set to true. The chart is
					// redrawn once, after the loop.
					foreach (int col in selectedTotalLabels) {
						this.Waterfall.DeleteTotalLabel(col, true);
					}
					selectedTotalLabels = new List<int>();
					this.Waterfall.UpdateWaterfall(false, false, false);
					overlay.Refresh();
				}
			}
			selectedTotalLabels = new List<int>();
		}

		/// <summary>
		/// Hooks the confirm-and-delete handler to this item's Click. It then copies the Y of each
		/// selected point into selectedTotalLabels as the column number.
		/// </summary>
		private void TotalLabelsDeleteMenu_DropDownOpening(object sender, EventArgs e) {
			(sender as ToolStripMenuItem).Click += new EventHandler(this.TotalLabelsSelectedDeleteMenu_Click);
			selectedTotalLabels = new List<int>();
			foreach (Point point in selectedPoints) {
				selectedTotalLabels.Add(point.Y);
			}
		}

		/// <summary>
		/// Adds a total label for the column in each selected point's Y, then redraws once.
		/// </summary>
		private void TotalLabelsAddMenu_Click(object sender, EventArgs e) {
			foreach (Point point in selectedPoints) {
				this.Waterfall.AddTotalLabel(point.Y);
			}
			this.Waterfall.UpdateWaterfall(false, false, false);
		}

		/// <summary>
		/// Handles the mouse-down on the submenu items built in
		/// TotalLabelsGeneralMenu_DropDownOpening. FormatAll needs no action here, because its
		/// entry is a FormatBar.
		/// </summary>
		private void TotalLabelsGeneralMenu_MouseDown(object sender, MouseEventArgs e) {
			string id = (string)(sender as ToolStripMenuItem).Tag;
			if (id == "FormatAll") {
				return;
			}
			else if (id == "DeleteAll") {
				((XmlElement)((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectSingleNode("columns")).SetAttribute("totalLabelsVisible","0");
				selectedTotalLabels = new List<int>();
				// Column numbers here run from 1 to numCols inclusive, so every column is put into
				// selectedTotalLabels before Waterfall_Delete runs.
				for (int i = 1; i <= this.Waterfall.numCols; i++) {
					selectedTotalLabels.Add(i);
				}
				Waterfall_Delete(sender, e);
				return;
			}
			else if (id == "AddAll") {
				TotalLabelsAdd_Click();
				return;
			}
		}			

		/// <summary>
		/// posInCategoryAxis decides which axis these axis menu commands act on: the category axis
		/// when it is true, the value axis otherwise.
		/// </summary>
		private void AxisLabelsMenu_Click(object sender, EventArgs e) { 
			AxisLabelsShow(posInCategoryAxis? AxisType.Category : AxisType.Values);
		} 

		private void AxisTitleMenu_Click(object sender, EventArgs e) { 
			AxisTitleShow(posInCategoryAxis? AxisType.Category : AxisType.Values);
		}

		private void AxisDeleteMenu_Click(object sender, EventArgs e) { 
			AxisDelete(posInCategoryAxis? AxisType.Category : AxisType.Values);
		}

		/// <summary>
		/// Hides an axis by making the primary axis line invisible, turning its tick labels off,
		/// and deleting the overlay shapes whose names start with that axis's prefix.
		/// </summary>
		private void AxisDelete(AxisType axisType) { 
			Microsoft.Office.Interop.PowerPoint.Axes axes = null;
			Microsoft.Office.Interop.PowerPoint.Axis axis = null;
			Microsoft.Office.Interop.PowerPoint.ChartFormat chartFormat = null;
			Microsoft.Office.Interop.PowerPoint.LineFormat Line = null;
			try {
				// If any interop step fails, the catch swallows it. The steps after the failing
				// one are skipped, but the cleanup, NoHighlights and the redraw still run.
				axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
				axis = axisType == AxisType.Category? axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory,
						Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary) :
						axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue,
						Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
				chartFormat = axis.Format;
				Line = chartFormat.Line;
				Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
				this.Waterfall.SetTickLabels(axisType, false);
				if (axisType == AxisType.Category) {
					this.Waterfall.DeleteChartShapes("rendavo_wf_lbl_header_", false);
				}
				else {
					this.Waterfall.DeleteChartShapes("rendavo_wf_lbl_axisvalue_", false);
				}
			}
			catch{
			}
			finally{
				// The COM objects are released in the reverse order of how they were obtained:
				// Line, then format, then axis, then axes. Each is released only if it was
				// actually obtained.
				if (Line != null){System.Runtime.InteropServices.Marshal.ReleaseComObject(Line);}
				if (chartFormat != null){System.Runtime.InteropServices.Marshal.ReleaseComObject(chartFormat);}
				if (axis != null){System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);}
				if (axes != null){System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);}
			}
			NoHighlights();
			this.Waterfall.UpdateWaterfall(false, false, false);
		}

		private void MajorTickMarkMenu_Click(object sender, EventArgs e) { 
			string id = (string)(sender as ToolStripMenuItem).Tag;
			SetTickMark(posInCategoryAxis? AxisType.Category : AxisType.Values, id, TickMark.Major);
		}

		private void MinorTickMarkMenu_Click(object sender, EventArgs e) { 
			string id = (string)(sender as ToolStripMenuItem).Tag;
			SetTickMark(posInCategoryAxis? AxisType.Category : AxisType.Values, id, TickMark.Minor);
		}

		/// <summary>
		/// Rebuilds the tick-mark submenu each time it opens, so the check mark shows the axis's
		/// current setting. The parent item's Tag must be a TickMark value, while the child items
		/// get string Tags.
		/// </summary>
		private void TickMarkMenu_DropDownOpening(object sender, EventArgs e) {
			TickMark tickMark = (TickMark)(sender as ToolStripMenuItem).Tag;
			Microsoft.Office.Interop.PowerPoint.Axes axes;
			Microsoft.Office.Interop.PowerPoint.Axis axis;
			axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			axis = posInCategoryAxis? axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory,
					Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary) :
					axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue,
					Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			Microsoft.Office.Interop.PowerPoint.XlTickMark selectedTickMark = tickMark == TickMark.Major? axis.MajorTickMark : axis.MinorTickMark;
			// Strips the enum-type prefix from the PowerPoint value's name. For example,
			// "xlTickMarkInside" minus its first 10 characters gives "Inside", which is then
			// compared with each TickMarkMenu name.
			string selectedTickmarkStr = selectedTickMark.ToString().Substring(("XlTickMark").Length);
			// The axis objects are released as soon as the current tick mark has been read, before
			// the menu is built.
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
			
			ToolStripMenuItem parentItem = sender as ToolStripMenuItem;
			parentItem.DropDownItems.Clear();
			foreach(TickMarkMenu val in Enum.GetValues(typeof(TickMarkMenu))) { 
				ToolStripMenuItem item = new ToolStripMenuItem();	
				item.Tag = val.ToString();
				item.Text = WaterfallOverlay.resources.GetString("CM_TickMark" + val.ToString());
				item.Name = "TickMarkMenu" + val.ToString();
				// Only the item whose name equals the stripped PowerPoint name is checked.
				item.CheckState = val.ToString() == selectedTickmarkStr ? CheckState.Checked : CheckState.Unchecked;
				// Every child gets the Major or the Minor handler, depending on which parent is
				// opening.
				if (tickMark == TickMark.Major) {
					item.Click += new System.EventHandler(this.MajorTickMarkMenu_Click);
				}
				else { 
					item.Click += new System.EventHandler(this.MinorTickMarkMenu_Click);
				}
				parentItem.DropDownItems.Add(item);
			}
		}

		/// <summary>
		/// Maps the menu id to a PowerPoint tick mark and applies it to the major or minor tick
		/// marks of the chosen axis. An id that matches no case leaves the value at xlTickMarkNone.
		/// No redraw is called here.
		/// </summary>
		private void SetTickMark(AxisType axisType, string id, TickMark tickMark) {
			Microsoft.Office.Interop.PowerPoint.Axes axes;
			axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			Microsoft.Office.Interop.PowerPoint.Axis axis;
			axis = axisType == AxisType.Category? axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory,
				Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary) :
				axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue,
				Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			Microsoft.Office.Interop.PowerPoint.XlTickMark pptTickMark = Microsoft.Office.Interop.PowerPoint.XlTickMark.xlTickMarkNone;
			switch (id) {
			case "None" : 
				pptTickMark = Microsoft.Office.Interop.PowerPoint.XlTickMark.xlTickMarkNone;
				break;
			case "Inside" : 
				pptTickMark = Microsoft.Office.Interop.PowerPoint.XlTickMark.xlTickMarkInside;
				break; 
			case "Outside" : 
				pptTickMark = Microsoft.Office.Interop.PowerPoint.XlTickMark.xlTickMarkOutside;
				break; 
			case "Cross" : 
				pptTickMark = Microsoft.Office.Interop.PowerPoint.XlTickMark.xlTickMarkCross;
				break;
			}
			if (tickMark == TickMark.Major) { 
				axis.MajorTickMark = pptTickMark;
			}
			else { 
				axis.MinorTickMark = pptTickMark;
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
		}

		/// <summary>
		/// Rebuilds the general data-labels submenu. AutoPosition and DeleteAll are offered only
		/// when labels exist. AddAll is offered only when there are fewer labels than valid chart
		/// points. FormatAll is replaced by an embedded FormatBar.
		/// </summary>
		private void LabelsGeneralMenu_DropDownOpening(object sender, EventArgs e) {
			// Both selections are cleared first. After the menu opens, only the FormatAll branch
			// leaves a selection in place.
			selectedPoints = new List<Point>();
			selectedTotalLabels = new List<int>();
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			item.DropDownItems.Clear();
 			List<Point> labels = this.Waterfall.GetLabelPoints();
			List<Point> chartPoints = this.Waterfall.GetAllValidChartPoints();		
			foreach(LabelsGeneralMenu val in Enum.GetValues(typeof(LabelsGeneralMenu))) { 
				ToolStripMenuItem subItem = new ToolStripMenuItem();
				subItem.Tag = val.ToString();
				subItem.Name = "Labels" + val.ToString();
				subItem.Text = WaterfallOverlay.resources.GetString("CM_Labels" + val.ToString());
				subItem.MouseDown += new MouseEventHandler(this.LabelsGeneralMenu_MouseDown);
				if (((val.ToString() == "AutoPosition") || (val.ToString() == "DeleteAll")) && (labels.Count > 0)) {
					item.DropDownItems.Add(subItem);	
					if (val.ToString() == "DeleteAll") {
						subItem.Image = telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
					}
				}
				else if (val.ToString() == "AddAll" && labels.Count < chartPoints.Count) {
					subItem.Image = telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Labels_Image;
					item.DropDownItems.Add(subItem);	
				}
				else if (val.ToString() == "FormatAll" && labels.Count > 0) {
					// The FormatBar acts on all valid chart points. chartPoint is set to the first
					// label, and GetPtLabelTextProperty is then called to give the bar its
					// starting text settings.
					selectedPoints = this.Waterfall.GetAllValidChartPoints();
					chartPoint = labels[0];
					formatBarItemGeneralLabels = new ToolStripControlHost(new FormatBar(this));
					item.DropDownItems.Add(formatBarItemGeneralLabels);
					((FormatBar)formatBarItemGeneralLabels.Control).Initialize(GetPtLabelTextProperty(),LabelType.ChartPoint);
				}
			}
		}

		/// <summary>
		/// Rebuilds the general total-labels submenu. DeleteAll is offered only when some column
		/// has a total label. AddAll is offered only when fewer than numCols columns have one.
		/// FormatAll adds a FormatBar only when at least one labelled column exists.
		/// </summary>
		private void TotalLabelsGeneralMenu_DropDownOpening(object sender, EventArgs e) {
			selectedPoints = new List<Point>();
			selectedTotalLabels = new List<int>();
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			item.DropDownItems.Clear();
 			List<int> colsWithLabels = this.Waterfall.GetTotalLabelColumns();
			foreach(TotalLabelsGeneralMenu val in Enum.GetValues(typeof(TotalLabelsGeneralMenu))) { 
				ToolStripMenuItem subItem = new ToolStripMenuItem();
				subItem.Tag = val.ToString();
				subItem.Name = "TotalLabels" + val.ToString();
				subItem.Text = WaterfallOverlay.resources.GetString("CM_TotalLabels" + val.ToString());
				subItem.MouseDown += new MouseEventHandler(this.TotalLabelsGeneralMenu_MouseDown);
				if (val.ToString() == "DeleteAll" && colsWithLabels.Count > 0) {
					subItem.Image = telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
					item.DropDownItems.Add(subItem);
				}
				else if (val.ToString() == "AddAll" && colsWithLabels.Count < this.Waterfall.numCols) {
					subItem.Image = telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.TotalLabels_Image;
					item.DropDownItems.Add(subItem);
				}
				else if (val.ToString() == "FormatAll") {
					// Every labelled column is selected so the FormatBar acts on all of them. The
					// bar starts from the text settings of the first labelled column.
					selectedTotalLabels = new List<int>();
					foreach (int col in colsWithLabels) {
						selectedTotalLabels.Add(col);
					}
					if (selectedTotalLabels.Count > 0) {
						formatBarItemGeneralTotalLabels = new ToolStripControlHost(new FormatBar(this));
						item.DropDownItems.Add(formatBarItemGeneralTotalLabels);
						((FormatBar)formatBarItemGeneralTotalLabels.Control).Initialize(GetTotalLabelTextProperty(selectedTotalLabels[0]),LabelType.ChartTotal);
					}
				}
			}
			overlay.Refresh();
		}

		/// <summary>
		/// Returns true when the chosen primary axis has major gridlines, minor gridlines, or both.
		/// </summary>
		private bool HasGridLines(AxisType axisType) { 
			Microsoft.Office.Interop.PowerPoint.Axes axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			Microsoft.Office.Interop.PowerPoint.Axis axis = axisType == AxisType.Category? 
						axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory,
						Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary) :
						axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue,
					Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			bool hasGridlines = false;
			if (axis.HasMajorGridlines) {
				hasGridlines = true;
			}
			if (axis.HasMinorGridlines) {
				hasGridlines = true;
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
			return hasGridlines;
		}

		/// <summary>
		/// Adds one menu item for each nonzero Gridlines value. The Major item is added only if the
		/// current axis has major gridlines, and the Minor item only if it has minor gridlines.
		/// Items are created unchecked, and SetGridlinesItems sets their check state later.
		/// </summary>
		private void CreateGridlinesItems(ContextMenuStrip gridlinesMenu) { 
			Microsoft.Office.Interop.PowerPoint.Axes axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			Microsoft.Office.Interop.PowerPoint.Axis axis = posInCategoryAxis? 
						axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory,
						Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary) :
						axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue,
					Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			foreach(Gridlines val in Enum.GetValues(typeof(Gridlines))) { 
				if ((int)val != 0) {
					if (val != Gridlines.Major || axis.HasMajorGridlines) {
						if (val != Gridlines.Minor || axis.HasMinorGridlines) {
							ToolStripMenuItem item = new ToolStripMenuItem();
							item.Tag = val.ToString();
							item.Click += new System.EventHandler(this.Gridlines_Click);
							if (val == Gridlines.Major) { 
								item.CheckState = CheckState.Unchecked;
								item.Text = resources.GetString("CM_GridlinesMajor");
								item.Name = "GridlinesMajor";
							}
							if (val == Gridlines.Minor) { 
								item.CheckState = CheckState.Unchecked;
								item.Text = resources.GetString("CM_GridlinesMinor");
								item.Name = "GridlinesMinor";
							}
							gridlinesMenu.Items.Add(item);
						}
					}
				}
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
		}
		
		/// <summary>
		/// Reads the stored gridline settings from the waterfall XML node. The category axis uses
		/// the "Horizontal" attributes and the value axis uses the "Vertical" ones. An item is
		/// checked unless its stored value is Gridlines.No.
		/// </summary>
		private void SetGridlinesItems(ContextMenuStrip gridlinesMenu) { 
			XmlElement chartNode = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
			// FileHelpers.ParseInt is called with 0 as its second argument for each attribute read
			// here.
			Gridlines gridlinesMayor = (Gridlines)FileHelpers.ParseInt(chartNode.GetAttribute(posInCategoryAxis? "gridlinesHorizontalMayor" : "gridlinesVerticalMayor"),0);
			Gridlines gridlinesMinor = (Gridlines)FileHelpers.ParseInt(chartNode.GetAttribute(posInCategoryAxis? "gridlinesHorizontalMinor" : "gridlinesVerticalMinor"),0);
			// Items are looked up in axisContextMenu by name. CreateGridlinesItems leaves out the
			// item of a kind the axis had no gridlines of, so a missing item is skipped.
			ToolStripMenuItem majorGl = (ToolStripMenuItem)axisContextMenu.Items["GridlinesMajor"];				
			if (majorGl != null) majorGl.CheckState = gridlinesMayor == Gridlines.No? CheckState.Unchecked : CheckState.Checked;
			ToolStripMenuItem minor = (ToolStripMenuItem)axisContextMenu.Items["GridlinesMinor"];				
			if (minor != null) minor.CheckState = gridlinesMinor == Gridlines.No? CheckState.Unchecked : CheckState.Checked;
		}
		
		/// <summary>
		/// Toggles tick labels on the chosen axis. When the labels are on, they are turned off and
		/// the overlay shapes with that axis's name prefix are deleted. When they are off, they are
		/// only turned back on.
		/// </summary>
		private void AxisLabelsShow(AxisType axisType) { 
			Microsoft.Office.Interop.PowerPoint.Axes axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			Microsoft.Office.Interop.PowerPoint.Axis axis = axisType == AxisType.Category? 
					axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlCategory,
					Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary) :
					axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue,
					Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
			if (this.Waterfall.IsTickLabels(axisType)) {
				this.Waterfall.SetTickLabels(axisType, false);
				if (axisType == AxisType.Category) {
					this.Waterfall.DeleteChartShapes("rendavo_wf_lbl_header_", false);
				}
				else {
					this.Waterfall.DeleteChartShapes("rendavo_wf_lbl_axisvalue_", false);
				}
			}
			else {
				this.Waterfall.SetTickLabels(axisType, true);
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
			NoHighlights();
			this.Waterfall.UpdateWaterfall(false, false, false);
		}
	}
}
