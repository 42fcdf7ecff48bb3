/*
 * Builds the waterfall overlay's right-click menus and handles some of their commands. Each
 * Create…ContextMenu method makes one ContextMenuStrip, stores it in a form field, fills it with
 * items whose text comes from resources, and wires their Click, DropDownOpening and Closing
 * handlers. Every menu except the main chart menu also hosts at least one FormatBar inside a
 * ToolStripControlHost field, so other code on the form can reach it. Submenus whose entries
 * depend on the chart get a placeholder separator plus an opening handler. The click handlers at
 * the end change this.Waterfall (layout, legend, axis visibility) and then call UpdateWaterfall to
 * redraw it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Drawing2D;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using telteZo.Helpers;
using telteZo.Modules.WaterfallWizard;
using telteZo.Resources.Modules.WaterfallWizard;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.WaterfallWizard
{
	/// <summary>
	/// The form used on the overlay to capture the mouse move.
	/// </summary>
	public partial class WaterfallOverlay : Form
	{
		/// <summary>
		/// Handles Closing on the drop-down of the Total Labels submenu. The format bar it acts on
		/// is the one in formatBarItemGeneralTotalLabels, which is not created in these menu
		/// builders, so both that host and its control are null-checked before the bar is cast and
		/// passed to FormatBarNoClosing.
		/// </summary>
		private void TotalLabelsMenu_DropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			// Keep enabled until ComboBox pops down
			if (this.formatBarItemGeneralTotalLabels != null && this.formatBarItemGeneralTotalLabels.Control != null)
			{
				FormatBarNoClosing((FormatBar)this.formatBarItemGeneralTotalLabels.Control, e, true);
			}
		}

		#region ... fMsfWa-Menu-Methods ...

		/// <summary>
		/// Builds the main chart menu: edit data, layouts, color schemes, bar/column switch, data
		/// labels, total labels, value line, legend positions, axes and axis titles.
		/// </summary>
		private void CreateContextMenu()
		{
			// Each call replaces the menu and both separator lists with new instances, so
			// separators gathered for an earlier menu are dropped.
			contextMenu = new ContextMenuStrip();
			separatorsGlobal = new List<ToolStripSeparator>();
			separatorsSelected = new List<ToolStripSeparator>();
			contextMenu.Closing += ToolStripGlobalDropDown_Closing;

			// mssDataMenu
			ToolStripMenuItem mssDataMenu = new ToolStripMenuItem();
			mssDataMenu.Text = resources.GetString("CM_EditData");
			mssDataMenu.Name = "EditDataMenu";
			mssDataMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.EditData_Image;
			mssDataMenu.Click += EditDataMenu_Click;
			// Several items that act on Click also subscribe GlobalMenu_DropDownOpening; the same
			// shared handler is attached to the chart type, value line and legend items.
			mssDataMenu.DropDownOpening += GlobalMenu_DropDownOpening;
			contextMenu.Items.Add(mssDataMenu);

			// mseDataSeparator
			ToolStripSeparator mseDataSeparator = new ToolStripSeparator();
			contextMenu.Items.Add(mseDataSeparator);

			// layouts
			ToolStripMenuItem layouts = new ToolStripMenuItem();
			layouts.Text = "Layouts";
			layouts.Name = "Layouts";
			layouts.DropDownOpening += LayoutsMenu_DropDownOpening;
			// The placeholder separator gives the item a non-empty drop-down, so it shows as a
			// submenu; the entries the user sees depend on LayoutsMenu_DropDownOpening.
			layouts.DropDownItems.Add(new ToolStripSeparator());

			contextMenu.Items.Add(layouts);

			// colorSchemes
			ToolStripMenuItem colorSchemes = new ToolStripMenuItem();
			colorSchemes.Text = resources.GetString("CM_SetColorSchemes");
			colorSchemes.Name = "ColorSchemesMenu";
			colorSchemes.DropDownOpening += ColorSchemesMenu_DropDownOpening;
			colorSchemes.DropDownItems.Add(new ToolStripSeparator());

			contextMenu.Items.Add(colorSchemes);

			// bar (Chart Type)
			ToolStripMenuItem barChartTypeMenu = new ToolStripMenuItem();
			barChartTypeMenu.Text = resources.GetString("CM_ChangeChartToBar");
			barChartTypeMenu.Name = "ChangeTypeToBar";

			barChartTypeMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.ConvertBarColumn_Image;
			// The bar and column items share one click handler and one image; they differ only in
			// Text and Name.
			barChartTypeMenu.Click += this.ChangeChartTypeMenu_Click;
			barChartTypeMenu.DropDownOpening += GlobalMenu_DropDownOpening;
			contextMenu.Items.Add(barChartTypeMenu);

			ToolStripMenuItem columnChartTypeMenu = new ToolStripMenuItem();
			columnChartTypeMenu.Text = resources.GetString("CM_ChangeChartToColumn");
			columnChartTypeMenu.Name = "ChangeTypeToColumn";

			columnChartTypeMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.ConvertBarColumn_Image;
			columnChartTypeMenu.Click += this.ChangeChartTypeMenu_Click;
			columnChartTypeMenu.DropDownOpening += GlobalMenu_DropDownOpening;
			contextMenu.Items.Add(columnChartTypeMenu);

			// labelsGeneralMenu (Data Labels)
			ToolStripMenuItem labelsGeneralMenu = new ToolStripMenuItem();
			labelsGeneralMenu.Text = resources.GetString("CM_Labels");
			labelsGeneralMenu.Name = "LabelsGeneral";
			labelsGeneralMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Labels_Image;
			labelsGeneralMenu.DropDownOpening += this.LabelsGeneralMenu_DropDownOpening;
			labelsGeneralMenu.DropDownItems.Add(new ToolStripSeparator());
			// This Closing handler is attached to the submenu's own DropDown rather than to the
			// top-level strip, so it runs when the Data Labels submenu closes.
			labelsGeneralMenu.DropDown.Closing += this.LabelsGeneralMenu_DropDownClosing;
			contextMenu.Items.Add(labelsGeneralMenu);

			// totalLabelsGeneralMenu (Total Labels)
			ToolStripMenuItem totalLabelsGeneralMenu = new ToolStripMenuItem();
			totalLabelsGeneralMenu.Text = resources.GetString("CM_TotalLabels");
			totalLabelsGeneralMenu.Name = "TotalLabelsGeneral";
			totalLabelsGeneralMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.TotalLabels_Image;
			totalLabelsGeneralMenu.DropDownOpening += this.TotalLabelsGeneralMenu_DropDownOpening;
			totalLabelsGeneralMenu.DropDownItems.Add(new ToolStripSeparator());
			// Same pattern as Data Labels: the submenu's Closing goes to
			// TotalLabelsMenu_DropDownClosing, which works on the general total-labels format bar.
			totalLabelsGeneralMenu.DropDown.Closing += this.TotalLabelsMenu_DropDownClosing;
			contextMenu.Items.Add(totalLabelsGeneralMenu);

			// LineValueArrowMenu
			ToolStripMenuItem lineValueArrowMenu = new ToolStripMenuItem();
			lineValueArrowMenu.Name = "LineValueArrowMenu";
			lineValueArrowMenu.Text = resources.GetString("CM_LineValueArrow");
			lineValueArrowMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.ValueLine_Image;
			lineValueArrowMenu.Click += LineValueArrowMenu_Click;
			lineValueArrowMenu.DropDownOpening += GlobalMenu_DropDownOpening;
			contextMenu.Items.Add(lineValueArrowMenu);

			// add legend menu
			ToolStripMenuItem addLegendMenu = new ToolStripMenuItem();
			addLegendMenu.Text = resources.GetString("CM_AddLegend");
			addLegendMenu.Name = "AddLegend";
			addLegendMenu.DropDownOpening += GlobalMenu_DropDownOpening;
			contextMenu.Items.Add(addLegendMenu);

			// Enum.GetValues returns the values ordered by their underlying number, and the loop
			// stops at LeftTop, so only the positions declared before LeftTop get a menu entry;
			// LeftTop and everything after it are left out.
			foreach (LegendPosition position in Enum.GetValues(typeof(LegendPosition)))
			{
				if (position == LegendPosition.LeftTop) break;

				ToolStripMenuItem positionMenu = new ToolStripMenuItem();
				// The Tag holds the enum name as a string; AddLegend_Click turns it back into a
				// LegendPosition with Enum.Parse, so Tag and enum names must stay identical.
				positionMenu.Tag = position.ToString();
				positionMenu.Text = position.ToString();
				positionMenu.Click += AddLegend_Click;
				addLegendMenu.DropDownItems.Add(positionMenu);
			}

			// axis menu (primary axis)
			ToolStripMenuItem axisMenu;
			axisMenu = new ToolStripMenuItem();
			axisMenu.Text = resources.GetString("CM_Axes");
			axisMenu.Name = "Axis";
			axisMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Axes_Image;
			axisMenu.DropDownOpening += AxisMenu_DropDownOpening;
			axisMenu.DropDownItems.Add(new ToolStripSeparator());
			contextMenu.Items.Add(axisMenu);

			// axis title menu
			ToolStripMenuItem axisTitleMenu = new ToolStripMenuItem();
			axisTitleMenu.Text = resources.GetString("CM_AxisAxisTitle");
			axisTitleMenu.Name = "AxisTitle";
			axisTitleMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Axes_Image;
			axisTitleMenu.DropDownOpening += AxisTitleMenu_DropDownOpening;
			axisTitleMenu.DropDownItems.Add(new ToolStripSeparator());
			contextMenu.Items.Add(axisTitleMenu);
		}

		/// <summary>
		/// Builds the menu for a selected series: color submenu, a format bar, label
		/// edit/delete/add, the three difference arrow kinds, and total labels.
		/// </summary>
		private void CreateSeriesContextMenu()
		{
			seriesContextMenu = new ContextMenuStrip();
			seriesContextMenu.Closing += ToolStripSeriesDropDown_Closing;

			// color submenu
			ToolStripDropDownMenu colorDropDown = new ToolStripDropDownMenu();
			// Unlike the main menu's submenus, the color submenu uses its own
			// ToolStripDropDownMenu with the compact renderer, and its Opening event (not the
			// item's DropDownOpening) drives it.
			colorDropDown.Renderer = new CompactToolStripRenderer();
			colorDropDown.Opening += ColorMenu_Opening;

			// color
			ToolStripMenuItem colorSeriesMenu = new ToolStripMenuItem();
			colorSeriesMenu.Text = resources.GetString("CM_SetSeriesColor");
			colorSeriesMenu.Name = "Color";
			colorSeriesMenu.DropDown = colorDropDown;
			// DropDown is assigned first, so this placeholder goes into the custom compact
			// drop-down rather than into a default one.
			colorSeriesMenu.DropDownItems.Add(new ToolStripSeparator());

			seriesContextMenu.Items.Add(colorSeriesMenu);

			// format items
			formatBarItemSeries = new ToolStripControlHost(new FormatBar(this));
			seriesContextMenu.Items.Add(formatBarItemSeries);

			// set labels
			ToolStripMenuItem setLabelsSeriesMenu = new ToolStripMenuItem();
			setLabelsSeriesMenu.Text = resources.GetString("CM_Edit");
			setLabelsSeriesMenu.Name = "Labels_Set";
			setLabelsSeriesMenu.Click += LabelsEditMenu_Click;
			seriesContextMenu.Items.Add(setLabelsSeriesMenu);

			// delete labels
			ToolStripMenuItem deleteLabelsSeriesMenu = new ToolStripMenuItem();
			deleteLabelsSeriesMenu.Name = "Labels_Delete";
			deleteLabelsSeriesMenu.Text = resources.GetString("CM_Delete");
			deleteLabelsSeriesMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			deleteLabelsSeriesMenu.Click += LabelsDeleteMenu_Click;
			seriesContextMenu.Items.Add(deleteLabelsSeriesMenu);

			// add labels
			ToolStripMenuItem addLabelsSeriesMenu = new ToolStripMenuItem();
			addLabelsSeriesMenu.Name = "Labels_Add";
			addLabelsSeriesMenu.Text = resources.GetString("CM_LabelsAdd");
			addLabelsSeriesMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Labels_Image;
			addLabelsSeriesMenu.Click += LabelsAddMenu_Click;
			seriesContextMenu.Items.Add(addLabelsSeriesMenu);

			// "Total Difference Arrow"
			ToolStripMenuItem totalArrowDiffMenu = new ToolStripMenuItem();
			totalArrowDiffMenu.Name = "TotalDifferenceArrowMenu";
			totalArrowDiffMenu.Text = resources.GetString("CM_TotalDifferenceArrow");
			totalArrowDiffMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.AddTotalDifferenceArrow_Image;
			totalArrowDiffMenu.Click += TotalDifferenceArrowMenu_Click;
			seriesContextMenu.Items.Add(totalArrowDiffMenu);

			// "Level Difference Arrow"
			ToolStripMenuItem levelArrowDiffMenu = new ToolStripMenuItem();
			levelArrowDiffMenu.Name = "LevelDifferenceArrowMenu";
			levelArrowDiffMenu.Text = resources.GetString("CM_LevelDifferenceArrow");
			levelArrowDiffMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.AddLevelDifferenceArrow_Image;
			levelArrowDiffMenu.Click += LevelDifferenceArrowMenu_Click;
			seriesContextMenu.Items.Add(levelArrowDiffMenu);

			// "CAGR Difference Arrow"
			ToolStripMenuItem cagrArrowDiffMenu = new ToolStripMenuItem();
			cagrArrowDiffMenu.Name = "CagrDifferenceArrowMenu";
			cagrArrowDiffMenu.Text = resources.GetString("CM_CagrDifferenceArrow");
			cagrArrowDiffMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.AddCAGR_Image;
			cagrArrowDiffMenu.Click += CagrDifferenceArrowMenu_Click;
			seriesContextMenu.Items.Add(cagrArrowDiffMenu);
			
			// add total labels
			ToolStripMenuItem totalLabelsSeriesMenu = new ToolStripMenuItem();
			totalLabelsSeriesMenu.Name = "TotalLabelsAdd";
			totalLabelsSeriesMenu.Text = resources.GetString("CM_TotalLabelsAdd");
			totalLabelsSeriesMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.TotalLabels_Image;
			totalLabelsSeriesMenu.Click += TotalLabelsAddMenu_Click;
			seriesContextMenu.Items.Add(totalLabelsSeriesMenu);
		}

		/// <summary>
		/// Menu for total labels: format bar on top, then edit and delete, each routed to its own
		/// total-labels handler.
		/// </summary>
		private void CreateTotalLabelsContextMenu()
		{
			totalLabelsContextMenu = new ContextMenuStrip();
			totalLabelsContextMenu.Closing += ToolStripTotalLabelsDropDown_Closing;

			formatBarItemTotalLabels = new ToolStripControlHost(new FormatBar(this));
			totalLabelsContextMenu.Items.Add(formatBarItemTotalLabels);

			ToolStripMenuItem totalLabelsSetMenu = new ToolStripMenuItem();
			totalLabelsSetMenu.Text = resources.GetString("CM_Edit");
			totalLabelsSetMenu.Name = "TotalLabelsSet";
			totalLabelsSetMenu.Click += TotalLabelsEditMenu_Click;
			totalLabelsContextMenu.Items.Add(totalLabelsSetMenu);

			ToolStripMenuItem totalLabelsDeleteMenu = new ToolStripMenuItem();
			totalLabelsDeleteMenu.Name = "TotalLabelsDelete";
			totalLabelsDeleteMenu.Text = resources.GetString("CM_Delete");
			totalLabelsDeleteMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			totalLabelsDeleteMenu.Click += TotalLabelsDeleteMenu_Click;
			totalLabelsContextMenu.Items.Add(totalLabelsDeleteMenu);
		}

		/// <summary>
		/// Menu for difference arrows: format bar, reverse and delete.
		/// </summary>
		private void CreateDiffArrowsContextMenu()
		{
			diffArrowsContextMenu = new ContextMenuStrip();
			diffArrowsContextMenu.Closing += ToolStripDiffArrowsDropDown_Closing;

			formatBarItemDiffArrows = new ToolStripControlHost(new FormatBar(this));
			diffArrowsContextMenu.Items.Add(formatBarItemDiffArrows);
			
			ToolStripMenuItem diffArrowsReverseMenu = new ToolStripMenuItem();
			diffArrowsReverseMenu = new ToolStripMenuItem();
			diffArrowsReverseMenu.Text = resources.GetString("CM_Reverse");
			diffArrowsReverseMenu.Name = "ArrowDifferenceReverse";
			diffArrowsReverseMenu.Click += ArrowDifferenceReverseMenu_Click;
			diffArrowsContextMenu.Items.Add(diffArrowsReverseMenu);
			
			ToolStripMenuItem diffArrowsDeleteMenu = new ToolStripMenuItem();
			diffArrowsDeleteMenu = new ToolStripMenuItem();
			diffArrowsDeleteMenu.Text = resources.GetString("CM_Delete");
			diffArrowsDeleteMenu.Name = "ArrowDifferenceDelete";
			diffArrowsDeleteMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			diffArrowsDeleteMenu.Click += ArrowDifferenceDeleteMenu_Click;
			diffArrowsContextMenu.Items.Add(diffArrowsDeleteMenu);
		}

		/// <summary>
		/// Menu for the legend: series color submenu, format bar, series text, separator, delete
		/// legend.
		/// </summary>
		private void CreateLegendContextMenu()
		{
			legendContextMenu = new ContextMenuStrip();
			legendContextMenu.Closing += ToolStripLegendDropDown_Closing;

			ToolStripMenuItem setSeriesColorMenu = new ToolStripMenuItem();
			setSeriesColorMenu.Text = resources.GetString("CM_SetSeriesColor");
			// submenu with colors is created with handler SeriesColorMenu_DropDownOpening()
			setSeriesColorMenu.Name = "SeriesColor";

			// add selected colors submenu
			ToolStripDropDownMenu selectedColorsDropDown = new ToolStripDropDownMenu();
			// As with the series color submenu, a custom compact drop-down is used and
			// SeriesColorMenu_DropDownOpening is hooked to the drop-down's Opening event.
			selectedColorsDropDown.Renderer = new CompactToolStripRenderer();
			selectedColorsDropDown.Opening += SeriesColorMenu_DropDownOpening;
			setSeriesColorMenu.DropDown = selectedColorsDropDown;
			setSeriesColorMenu.DropDownItems.Add(new ToolStripSeparator());

			legendContextMenu.Items.Add(setSeriesColorMenu);
			
			formatBarItemLegend = new ToolStripControlHost(new FormatBar(this));
			legendContextMenu.Items.Add(formatBarItemLegend);

			// text
			ToolStripMenuItem seriesTextMenu = new ToolStripMenuItem();
			seriesTextMenu.Text = resources.GetString("CM_SetSeriesText");
			seriesTextMenu.Name = "SeriesText";
			seriesTextMenu.Click += SetSeriesText_Click;
			legendContextMenu.Items.Add(seriesTextMenu);

			// separator
			ToolStripSeparator separatorLegend = new ToolStripSeparator();
			legendContextMenu.Items.Add(separatorLegend);

			// delete legend
			ToolStripMenuItem legendDeleteMenu = new ToolStripMenuItem();
			legendDeleteMenu.Text = resources.GetString("CM_DeleteLegend");
			legendDeleteMenu.Name = "LegendDeleteMenu";
			legendDeleteMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			legendDeleteMenu.Click += DeleteLegend_Click;
			legendContextMenu.Items.Add(legendDeleteMenu);
		}
		/// <summary>
		/// Menu for an axis title: format bar, edit, orientation and delete. The click handlers are
		/// tied to these items as the in-code notes say.
		/// </summary>
		private void CreateAxisTitleContextMenu()
		{
			axisTitleContextMenu = new ContextMenuStrip();
			axisTitleContextMenu.Closing += ToolStripAxisTitleDropDown_Closing;

			formatBarItemAxisTitle = new ToolStripControlHost(new FormatBar(this));
			axisTitleContextMenu.Items.Add(formatBarItemAxisTitle);

			// Set Title
			// !!! keep axisTitleMenu.Text synchronized with SetAxisTitleMenu_Click() !!!
			ToolStripMenuItem setAxisTitleMenu = new ToolStripMenuItem();
			setAxisTitleMenu.Text = resources.GetString("CM_Edit");
			setAxisTitleMenu.Name = "SetAxisTitle";
			setAxisTitleMenu.Click += SetAxisTitleMenu_Click;
			axisTitleContextMenu.Items.Add(setAxisTitleMenu);

			// Axis Title Orientation
			// !!! keep Axis Title Orientation synchronized with AxisTitleOrientationMenu_Click() !!!
			ToolStripMenuItem axisTitleOrientationMenu = new ToolStripMenuItem();
			axisTitleOrientationMenu.Text = resources.GetString("CM_AxisTitleOrientation");
			axisTitleOrientationMenu.Name = "AxisTitleOrientation";
			axisTitleOrientationMenu.Click += AxisTitleOrientationMenu_Click;
			axisTitleContextMenu.Items.Add(axisTitleOrientationMenu);

			// Delete Title
			// !!! keep axisTitleDeleteMenu.Text synchronized with AxisTitleDeleteMenu_Click() !!!
			ToolStripMenuItem axisTitleDeleteMenu = new ToolStripMenuItem();
			axisTitleDeleteMenu.Text = resources.GetString("CM_Delete");
			axisTitleDeleteMenu.Name = "AxisTitleDelete";
			axisTitleDeleteMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			axisTitleDeleteMenu.Click += AxisTitleDeleteMenu_Click;
			axisTitleContextMenu.Items.Add(axisTitleDeleteMenu);
		}

		/// <summary>
		/// Menu for axis labels: format bar, edit and delete.
		/// </summary>
		private void CreateAxisLabelsContextMenu()
		{
			axisLabelsContextMenu = new ContextMenuStrip();
			axisLabelsContextMenu.Closing += ToolStripAxisLabelsDropDown_Closing;

			formatBarItemAxisLabels = new ToolStripControlHost(new FormatBar(this));
			axisLabelsContextMenu.Items.Add(formatBarItemAxisLabels);

			// Set Label
			ToolStripMenuItem setAxisLabelMenu = new ToolStripMenuItem();
			setAxisLabelMenu.Text = resources.GetString("CM_Edit");
			setAxisLabelMenu.Name = "SetAxisLabel";
			setAxisLabelMenu.Click += SetAxisLabelMenu_Click;
			axisLabelsContextMenu.Items.Add(setAxisLabelMenu);

			// Delete Labels
			// !!! keep axisLabelDeleteMenu.Text synchronized with AxisLabelDeleteMenu_Click() !!!
			ToolStripMenuItem axisLabelDeleteMenu = new ToolStripMenuItem();
			axisLabelDeleteMenu.Name = "AxisLabelDelete";
			axisLabelDeleteMenu.Text = resources.GetString("CM_Delete");
			axisLabelDeleteMenu.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			axisLabelDeleteMenu.Click += AxisLabelDeleteMenu_Click;
			axisLabelsContextMenu.Items.Add(axisLabelDeleteMenu);
		}

		/// <summary>
		/// Menu for a whole axis: labels and title entries each followed by their own format bar,
		/// major/minor tick mark submenus, gridline items, then delete.
		/// </summary>
		private void CreateAxisContextMenu()
		{
			axisContextMenu = new ContextMenuStrip();
			axisContextMenu.Closing += ToolStripAxisDropDown_Closing;
			
			// Axis Labels
			// Keep names of context menus added with CreateAxisLabelsContextMenu(),CreateAxisTitleContextMenu() in contextMenu in sync.
			ToolStripMenuItem axisMenuLabels = new ToolStripMenuItem();
			axisMenuLabels.Text = resources.GetString("CM_AxisLabels");
			axisMenuLabels.Name = "AxisMenuLabels";
			axisMenuLabels.Click += AxisLabelsMenu_Click;
			axisContextMenu.Items.Add(axisMenuLabels);

			// add inner axis menu
			formatBarItemInAxisLabels = new ToolStripControlHost(new FormatBar(this));
			axisContextMenu.Items.Add(formatBarItemInAxisLabels);

			// separator
			ToolStripSeparator separatorAxisLabelTitle = new ToolStripSeparator();
			axisContextMenu.Items.Add(separatorAxisLabelTitle);

			// Axis Title
			// Keep names of context menus added with CreateAxisLabelsContextMenu(),CreateAxisTitleContextMenu() in axisTitleContextMenu in sync.
			ToolStripMenuItem axisMenuTitle = new ToolStripMenuItem();
			axisMenuTitle.Text = resources.GetString("CM_AxisTitle");
			axisMenuTitle.Name = "AxisMenuTitle";
			axisMenuTitle.Click += AxisTitleMenu_Click;
			axisContextMenu.Items.Add(axisMenuTitle);

			// add inner axis menu
			formatBarItemInAxisTitle = new ToolStripControlHost(new FormatBar(this));
			axisContextMenu.Items.Add(formatBarItemInAxisTitle);

			// separator
			ToolStripSeparator separatorAxisTickMarks = new ToolStripSeparator();
			axisContextMenu.Items.Add(separatorAxisTickMarks);

			// Major Tick Mark
			ToolStripMenuItem axisMenuMajorTickMark = new ToolStripMenuItem();
			// The TickMark value in Tag is the only thing that tells the shared
			// TickMarkMenu_DropDownOpening handler which of the two items opened.
			axisMenuMajorTickMark.Tag = TickMark.Major;
			axisMenuMajorTickMark.Text = resources.GetString("CM_AxisMajorTickMark");
			axisMenuMajorTickMark.Name = "AxisMenuMajorTickMark";
			// TickMarkMenu_DropDownOpening sets menu for the Major or Minor tick mark according item.Tag value
			axisMenuMajorTickMark.DropDownOpening += TickMarkMenu_DropDownOpening;
			axisMenuMajorTickMark.DropDownItems.Add(new ToolStripSeparator());
			axisContextMenu.Items.Add(axisMenuMajorTickMark);
			
			// Minor Tick Mark
			ToolStripMenuItem axisMenuMinorTickMark = new ToolStripMenuItem();
			axisMenuMinorTickMark.Tag = TickMark.Minor;
			axisMenuMinorTickMark.Text = resources.GetString("CM_AxisMinorTickMark");
			axisMenuMinorTickMark.Name = "AxisMenuMinorTickMark";
			// TickMarkMenu_DropDownOpening sets menu for the Major or Minor tick mark according item.Tag value
			axisMenuMinorTickMark.DropDownOpening += TickMarkMenu_DropDownOpening;
			axisMenuMinorTickMark.DropDownItems.Add(new ToolStripSeparator());
			axisContextMenu.Items.Add(axisMenuMinorTickMark);

			// Gridline items are appended here, so they end up after the tick mark submenus and
			// before the delete separator.
			CreateGridlinesItems(axisContextMenu);

			// separator
			ToolStripSeparator separatorAxisDelete = new ToolStripSeparator();
			axisContextMenu.Items.Add(separatorAxisDelete);

			// Delete Axis
			ToolStripMenuItem axisMenuDeleteAxis = new ToolStripMenuItem();
			axisMenuDeleteAxis.Text = resources.GetString("CM_Delete");
			axisMenuDeleteAxis.Name = "AxisDeleteMenu";
			axisMenuDeleteAxis.Image = global::telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.Delete_Image;
			axisMenuDeleteAxis.Click += AxisDeleteMenu_Click;
			axisContextMenu.Items.Add(axisMenuDeleteAxis);
		}
		/// <summary>
		/// Applies the layout whose name is in the clicked item's Tag, or restores defaults when
		/// the Tag is "ResetLayout", then redraws and refreshes the overlay.
		/// </summary>
		private void Layouts_Click(object sender, EventArgs e)
		{
			this.SetCursor(Cursors.WaitCursor);
			string layoutName = (string)(sender as ToolStripMenuItem).Tag;

			// The reset path rebuilds both axes, gridlines and label visibility, then strips
			// per-chart overrides from the XML so the layout's defaults apply again.
			if (layoutName == @"ResetLayout")
			{
				// create waterfall
				this.Waterfall.CreateAxis(AxisType.Category);
				this.Waterfall.CreateAxis(AxisType.Values);
				this.Waterfall.CreateGridlines();
				this.Waterfall.SetLabelsVisible();

				// remove special properties
				XmlElement xmlElementWaterfall = (XmlElement)Waterfall.XmlDocument.SelectSingleNode(@"/rendavo/waterfall");
				if (xmlElementWaterfall.HasAttribute(@"gridlinesHorizontalMayor"))
				{
					xmlElementWaterfall.RemoveAttribute("gridlinesHorizontalMayor");
				}
				if (xmlElementWaterfall.HasAttribute(@"gridlinesHorizontalMinor"))
				{
					xmlElementWaterfall.RemoveAttribute("gridlinesHorizontalMinor");
				}
				if (xmlElementWaterfall.HasAttribute(@"gridlinesVerticalMayor"))
				{
					xmlElementWaterfall.RemoveAttribute("gridlinesVerticalMayor");
				}
				if (xmlElementWaterfall.HasAttribute(@"gridlinesVerticalMinor"))
				{
					xmlElementWaterfall.RemoveAttribute("gridlinesVerticalMinor");
				}
				XmlElement xmlElementData = (XmlElement)xmlElementWaterfall.SelectSingleNode(@"data");
				// XmlElement.RemoveAttribute does nothing when the attribute is absent, so these
				// four calls need no HasAttribute check.
				xmlElementWaterfall.RemoveAttribute("magnitude");
				xmlElementWaterfall.RemoveAttribute("decimalSeparator");
				xmlElementData.RemoveAttribute("decimalsAbsolute");
				xmlElementData.RemoveAttribute("decimalsPercent");

				// The XML is saved before UpdateWaterfall so the redraw works from the stripped
				// settings.
				Waterfall.Save();
				this.Waterfall.changedLayout = true;
				// resetLayout is true only for the duration of this UpdateWaterfall call and is
				// cleared right after, so later updates are not treated as resets; changedLayout
				// is left set.
				this.Waterfall.resetLayout = true;
				this.Waterfall.UpdateWaterfall(false, true, false);
				this.Waterfall.resetLayout = false;
			}
			else
			{
				// Choosing the layout that is already active skips ResetLayout, Save and the
				// update; only the overlay refresh and undo fix below still run.
				if (Waterfall.Layout.Id != layoutName)
				{
					this.Waterfall.ResetLayout(layoutName);
					this.Waterfall.Save();
					this.Waterfall.changedLayout = true;
					this.Waterfall.UpdateWaterfall(false, true, false);
				}
			}
			overlay.Refresh();
			// Runs after every layout change, including the no-op case, and the wait cursor set at
			// the start is restored only after it.
			PowerPointHelpers.UndoFix();
			this.SetCursor(Cursors.Default);
		}
		/// <summary>
		/// Adds a legend at the position named in the item's Tag, lets CreateLegendOptimal build
		/// it, places it with UpdateLegendPosition, then redraws with only the third
		/// UpdateWaterfall flag set.
		/// </summary>
		private void AddLegend_Click(object sender, EventArgs e)
		{
			string positionName = (string)(sender as ToolStripMenuItem).Tag;
			// Enum.Parse throws for a name that is not a LegendPosition member; the tags come from
			// position.ToString() in CreateContextMenu, so they round-trip.
			LegendPosition legendPosition = (LegendPosition)Enum.Parse(typeof(LegendPosition), positionName);
			WaterfallLegend legend = this.Waterfall.CreateLegendOptimal(legendPosition);
			this.Waterfall.UpdateLegendPosition(legend);
			this.Waterfall.UpdateWaterfall(false, false, true);
		}

		/// <summary>
		/// Toggles the primary category or value axis named in the item's Tag, based on whether the
		/// axis line is currently visible, and then redraws.
		/// </summary>
		private void Axis_Click(object sender, EventArgs e)
		{
			// axisvalueVisibleChanged is cleared first, set only when the value axis is hidden,
			// and cleared again after the redraw, so it is true only during that one
			// UpdateWaterfall call.
			this.Waterfall.axisvalueVisibleChanged = false;
			string axisTypeName = (string)(sender as ToolStripMenuItem).Tag;
			AxisType axisType = (AxisType)Enum.Parse(typeof(AxisType), axisTypeName);
			Axes axs = null;
			Axis ax = null;
			ChartFormat chartFormat = null;
			LineFormat lineFormat = null;
			// try to hide
			try
			{
				// Axes is requested with Type.Missing for the type and the primary group, then the
				// single axis is picked by type below.
				axs = (Axes)Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
				if (axisType == AxisType.Category)
				{
					ax = axs.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
				}
				else
				{
					ax = axs.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
				}
				chartFormat = ax.Format;
				lineFormat = chartFormat.Line;
				// Line visibility serves as the axis's on/off state: a visible line means the axis
				// is shown, so the click hides it; otherwise the click shows it.
				if (lineFormat.Visible == MsoTriState.msoTrue)
				{
					lineFormat.Visible = MsoTriState.msoFalse;
					if (axisType == AxisType.Category)
					{
						// Hiding removes the extra label shapes drawn for that axis, found by name
						// prefix: header labels for the category axis, axis value labels for the
						// value axis.
						this.Waterfall.DeleteChartShapes("rendavo_wf_lbl_header_", false);
					}
					else
					{
						this.Waterfall.DeleteChartShapes("rendavo_wf_lbl_axisvalue_", false);
						this.Waterfall.axisvalueVisibleChanged = true;
					}
					// Tick labels follow the line state: off when hiding, on when showing.
					this.Waterfall.SetTickLabels(axisType, false);
				}
				else
				{
					lineFormat.Visible = MsoTriState.msoTrue;
					this.Waterfall.SetTickLabels(axisType, true);
				}
			}
			catch
			{
			}
			finally
			{
				// The COM objects are released in reverse order of acquisition, each only if it
				// was obtained, so a failure partway through still releases whatever was fetched.
				if (lineFormat != null)
				{
					Marshal.ReleaseComObject(lineFormat);
				}
				if (chartFormat != null)
				{
					Marshal.ReleaseComObject(chartFormat);
				}
				if (ax != null)
				{
					Marshal.ReleaseComObject(ax);
				}
				if (axs != null)
				{
					Marshal.ReleaseComObject(axs);
				}
			}
			// The redraw runs even if the toggle above failed, because the empty catch swallows
			// every exception from the COM calls.
			this.Waterfall.UpdateWaterfall(false, false, false);
			this.Waterfall.axisvalueVisibleChanged = false;
		}

		#endregion ... fMsfWa-Menu-Methods ...
	}
}
