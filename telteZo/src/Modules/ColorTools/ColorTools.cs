/*
 * Applies, remembers and converts colors for the shapes, table cells, text and chart parts
 * selected in PowerPoint. The class is a module whose Execute method routes command ids to private
 * handlers. Colors chosen in the palette dialog go through ColorHelpers.ColorIterator and are
 * stored per document window handle in the static LastFillColor, LastLineColor and LastFontColor
 * maps. The split buttons registered per task pane in FillButtons, LineButtons and FontButtons
 * read those maps to repaint their color strips. The RGB/scheme conversion walks the selection,
 * slides, shapes, groups, tables, charts and text runs down to single ColorFormat objects, and COM
 * objects picked up on the way are released with Marshal.ReleaseComObject.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using Point = Microsoft.Office.Interop.PowerPoint.Point;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using DataTable = Microsoft.Office.Interop.PowerPoint.ChartDataTable;

namespace telteZo.Modules.ColorTools {
  /// <summary>
  /// This module has all the functions to change the color of the selected shapes or chart elements. 
  /// </summary>
  public class ColorTools : Module {

    #region "Constants and Variables"

    /// <summary>
    /// The XML file name of the color palette.
    /// </summary>
    public const string XML_COLORPALETTE = "ColorPalette.xml";

    /// <summary>
    /// Contains the fill split button for each task pane. 
    /// </summary>
    /// <remarks>Required to update the color button when the active presentation changed.</remarks>
    public static ConcurrentDictionary<TaskPane, TaskPaneSplitButton> FillButtons = new ConcurrentDictionary<TaskPane, TaskPaneSplitButton>();

    /// <summary>
    /// Contains the line split button for each task pane. 
    /// </summary>
    /// <remarks>Required to update the color button when the active presentation changed.</remarks>
    public static ConcurrentDictionary<TaskPane, TaskPaneSplitButton> LineButtons = new ConcurrentDictionary<TaskPane, TaskPaneSplitButton>();

    /// <summary>
    /// Contains the font split button for each task pane. 
    /// </summary>
    /// <remarks>Required to update the color button when the active presentation changed.</remarks>
    public static ConcurrentDictionary<TaskPane, TaskPaneSplitButton> FontButtons = new ConcurrentDictionary<TaskPane, TaskPaneSplitButton>();

    /// <summary>
    /// Holds the last palette color chosen per document window, keyed by the window's HWND. Only
    /// ShowColorPalette writes these maps, while SetLastColor and UpdateColorStrips read them. A
    /// window with no entry therefore falls back to opening the palette or to the default button
    /// image. The line and font maps below use the same keying.
    /// </summary>
    public static ConcurrentDictionary<int, PaletteColor> LastFillColor = new ConcurrentDictionary<int, PaletteColor>();
    public static ConcurrentDictionary<int, PaletteColor> LastLineColor = new ConcurrentDictionary<int, PaletteColor>();
    public static ConcurrentDictionary<int, PaletteColor> LastFontColor = new ConcurrentDictionary<int, PaletteColor>();

    #endregion "Constants and Variables"

    #region "Event handlers"

    /// <summary>
    /// Handles a color picked in the color bar: it applies the color to the current selection,
    /// optionally hands focus back to PowerPoint, then reports the action through OnExecuted.
    /// </summary>
    private void ColorBar_ColorSelected(object sender, ColorBarEventArgs e) {

      SetColor(e.ColorFormatType, e.PaletteColor);

      if (e.ResetFocus) {
        PowerPointHelpers.ResetFocus();
      }

      // Log for logging in

      string tag = string.Format("{0}|{1}", (int)e.ColorFormatType, e.PaletteColor.Xml);

      // The tag is built as "<numeric ColorFormatType>|<PaletteColor.Xml>", the same two-part
      // format that SetColor(string) splits. An executed "SetColor" action passed back through
      // Execute therefore reapplies the same color type and code.
      OnExecuted(this, "SetColor", tag);
    }
    #endregion "Event handlers"

    #region "Public methods"

    /// <summary>
    /// Rebuilds a PaletteColor from a "type|code" tag and applies it. A tag with any other number
    /// of '|' separators is ignored without notice; for example "1|a|b" splits into three parts.
    /// </summary>
    public void SetColor(string tag) {

      string[] type_code = tag.Split('|');
      if (type_code.Length != 2) {
        return;
      }

      string code = type_code[1];

      // The type part is parsed with ColorFormatType.Fill passed to ParseEnum as the default
      // value.
      var colorFormatType = FileHelpers.ParseEnum(type_code[0], ColorHelpers.ColorFormatType.Fill);

      PaletteColor paletteColor;
      // Three code forms are accepted: a blank code, a "#"-prefixed hex string converted with
      // ColorHelpers.ToRgb, or anything else, which is treated as a theme color code and resolved
      // against the current theme colors.
      if (string.IsNullOrWhiteSpace(code)) {
        paletteColor = new PaletteColor("", false);
      }
      else if (code.StartsWith("#", StringComparison.OrdinalIgnoreCase)) {
        paletteColor = new PaletteColor(ColorHelpers.ToRgb(code), "", false);
      }
      else {
        var themeColors = (PowerPointHelpers.GetThemeColors());
        paletteColor = new PaletteColor(code, themeColors, "", false);
      }

      SetColor(colorFormatType, paletteColor);

    }

    /// <summary>
    /// Applies a palette color to the active window's selection, but only when text or shapes are
    /// selected. UndoFix runs before any change. Any exception while iterating the selection is
    /// swallowed so the caller is never interrupted. The window and selection COM references are
    /// released in the finally block whether or not the change succeeded.
    /// </summary>
    public void SetColor(ColorHelpers.ColorFormatType colorFormatType, PaletteColor paletteColor) {

      if (!PowerPointHelpers.HasTextSelection() && !PowerPointHelpers.HasShapeSelection()) {
        return;
      }

      PowerPointHelpers.UndoFix();

      
      DocumentWindow activeWindow = null;
      Selection selection = null;

      try {
        activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
        selection = activeWindow.Selection;

        ColorHelpers.ColorIterator(selection, colorFormatType, paletteColor);
      }
      catch {
        // just a fail safe if something goes wrong - no interrupt
      }
      finally {
        if (selection != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
        }

        if (activeWindow != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);
        }
      }
    }

    /// <summary>
    /// Routes command ids to their handlers; an id not listed falls through the switch and does
    /// nothing. Only "SetColor" uses the tag argument.
    /// </summary>
    public override void Execute(string id, object sender, string tag) {
      switch (id) {

        case "ToggleColorBar":
          ToggleColorBar();
          break;

        case "ReplaceColors":
          ReplaceColors();
          break;


        case "ConditionalFormatting":
          ConditionalFormatting();
          break;

        // tabMain / grpColor

        case "SetColor":
          SetColor(tag);
          break;

        // These three ids always open the palette dialog. The "Last…" ids below instead reuse the
        // remembered color of the active window and open the palette only when none is stored.
        case "SetFillColor":
          ShowColorPalette(ColorHelpers.ColorFormatType.Fill);
          break;
        case "SetLineColor":
          ShowColorPalette(ColorHelpers.ColorFormatType.Line);
          break;

        case "SetFontColor":
          ShowColorPalette(ColorHelpers.ColorFormatType.Font);
          break;

        case "LastFillColor":
          SetLastColor(ColorHelpers.ColorFormatType.Fill);
          break;

        case "LastLineColor":
          SetLastColor(ColorHelpers.ColorFormatType.Line);
          break;

        case "LastFontColor":
          SetLastColor(ColorHelpers.ColorFormatType.Font);
          break;

        case "PickColor":
          PickColor();
          break;

        case "ConvertToRGB":
          ConvertToRGB();
          break;

        case "ConvertToSchemeColors":
          ConvertToSchemeColors();
          break;

        case "ToggleBackgroundColor":
          ToggleBackgroundColor();
          break;

        case "PasteFillColorsFromExcel":
          PasteFillColorsFromExcel();
          break;

      }

    }

    #endregion "Public methods"

    #region "Private methods"

    /// <summary>
    /// Collects the texts of the selected shapes or selected table cells and opens the conditional
    /// formatting dialog for them. All texts must share one number format. A mixed result stops
    /// with a message, and an ambiguous one is settled by asking the user through
    /// FormatHelpers.GetNumberFormat, stopping silently if it stays ambiguous. There is no catch
    /// block, so errors propagate after the COM references are released.
    /// </summary>
    private void ConditionalFormatting() {
      if (!PowerPointHelpers.HasShapeSelection()) {
        return;
      }

      DocumentWindow activeWindow = null;
      Selection selection = null;
      ShapeRange shprng = null;

      try {
        activeWindow = PptApp.ActiveWindow;
        selection = activeWindow.Selection;
        // When shapes inside a group are selected, the child range is used so that only those
        // children are read, not the whole group.
        shprng = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

        List<string> texts = GetTextsFromSelectedShapes(shprng);
        if (texts.Count == 0) {
          UiHelpers.ShowInformation(ResourceManager.GetString("ConditionalFormatting_NoValuesFound"), FormLocation.NearCursor);

          return;
        }

        FormatHelpers.CheckNumberFormatResult numberFormatResult = FormatHelpers.CheckNumberFormat(texts);
        if (numberFormatResult == FormatHelpers.CheckNumberFormatResult.Mixed) {
          UiHelpers.ShowInformation(ResourceManager.GetString("ConditionalFormatting_MixedNumberFormats"), FormLocation.NearCursor);

          return;
        }
        else if (numberFormatResult == FormatHelpers.CheckNumberFormatResult.Ambiguous) {
          numberFormatResult = FormatHelpers.GetNumberFormat();
          if (numberFormatResult == FormatHelpers.CheckNumberFormatResult.Ambiguous) {
            return;
          }
        }

        // Only DecimalSeparatorComma yields ","; every other accepted result, including one
        // settled by the user, yields ".".
        string decimalSeparator = (numberFormatResult == FormatHelpers.CheckNumberFormatResult.DecimalSeparatorComma) ? "," : ".";

        using (ConditionalFormatting frmConditionalFormatting = new ConditionalFormatting(shprng, texts, numberFormatResult, decimalSeparator)) {
          PowerPointHelpers.GlueFormToTaskPane(frmConditionalFormatting);

          frmConditionalFormatting.ShowDialog();
        }
      }
      finally {
        if (shprng != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(shprng);
        }

        if (selection != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
        }

        if (activeWindow != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);
        }
      }
    }

    /// <summary>
    /// Returns the non-empty texts of the given shapes in range order. For a table only the
    /// selected cells count, read row by row; for other shapes the whole text frame is read. Shapes
    /// without a text frame add nothing, so the list can be empty.
    /// </summary>
    private List<string> GetTextsFromSelectedShapes(ShapeRange shprng) {
      List<string> texts = new List<string>();

      foreach (Shape shape in shprng) {

        if (PowerPointHelpers.IsTable(shape)) {
          Table tbl = shape.Table;

          Rows rows = tbl.Rows;
          Columns cols = tbl.Columns;

          // The selection matrix is zero-based while PowerPoint rows and columns are one-based,
          // hence the -1 offsets below. For the cell at row 2, column 3, the flag is read from
          // cellSelection[1, 2].
          bool[,] cellSelection = PowerPointHelpers.GetCellSelection(tbl);

          for (int rowIndex = 1; rowIndex <= rows.Count; rowIndex++) {
            for (int colIndex = 1; colIndex <= cols.Count; colIndex++) {
              if (cellSelection[rowIndex - 1, colIndex - 1]) {
                Cell cl = tbl.Cell(rowIndex, colIndex);
                Shape shp = cl.Shape;

                string text = PowerPointHelpers.GetText(shp);
                if (!string.IsNullOrEmpty(text)) {
                  texts.Add(text);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cl);
              }
            }
          }

          System.Runtime.InteropServices.Marshal.ReleaseComObject(cols);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(rows);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
        }
        else if (shape.HasTextFrame == MsoTriState.msoTrue) {
          TextFrame2 tf = shape.TextFrame2;

          if (tf.HasText == MsoTriState.msoTrue) {
            TextRange2 text = tf.TextRange;

            if (!string.IsNullOrEmpty(text.Text)) {
              texts.Add(text.Text);
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(text);
          }

          System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
        }
      }

      return texts;
    }

    /// <summary>
    /// Copies the displayed fill colors of an Excel range on the clipboard onto the selected
    /// shapes, which are arranged into a row/column matrix. Range cell (r, c) maps to matrix slot
    /// (r-1, c-1), and only the overlap of both sizes is used. For example, a 3×4 range pasted on a
    /// 2×5 shape grid colors 2×4 shapes. Empty matrix slots are skipped.
    /// </summary>
    private void PasteFillColorsFromExcel() {

      Microsoft.Office.Interop.Excel.Range copyRange = null;

      Microsoft.Office.Interop.Excel.Range rows = null;
      Microsoft.Office.Interop.Excel.Range columns = null;

      Shape[,] shapeMatrix = null;

      try {
        copyRange = ExcelHelpers.GetRangeFromClipboard();
        if (copyRange == null) {
          UiHelpers.ShowInformation(ResourceManager.GetString("PasteFillColorsFromExcel_ClipboardNoData"), FormLocation.NearCursor);

          return;
        }

        try {
          // With sort set, the helper is asked to order the shapes into rows and columns. A null
          // matrix means the selection could not be arranged. An exception here is shown to the
          // user as an error instead of only being logged.
          shapeMatrix = PowerPointHelpers.GetSelectedShapeMatrix(sort:true);
          if (shapeMatrix == null) {
            UiHelpers.ShowInformation(ResourceManager.GetString("PasteFillColorsFromExcel_InvalidSelection"), FormLocation.NearCursor);

            return;
          }
        }
        catch (Exception ex) {
          UiHelpers.ShowError(ex, ResourceManager.GetString("PasteFillColorsFromExcel_SelectionError"));

          return;
        }

        rows = copyRange.Rows;
        columns = copyRange.Columns;

        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++) {
          if (rowIndex < shapeMatrix.GetLength(0)) {
            for (int colIndex = 0; colIndex < columns.Count; colIndex++) {
              if (colIndex < shapeMatrix.GetLength(1)) {
                Shape shp = shapeMatrix[rowIndex,colIndex]; 
                if (shp != null) {
                  Microsoft.Office.Interop.Excel.Range rng = null;
                  Microsoft.Office.Interop.Excel.DisplayFormat df = null;
                  Microsoft.Office.Interop.Excel.Interior intr = null;

                  FillFormat fl = null;
                  ColorFormat clrfrm = null;
                  try {
                    // Excel Cells is one-based, so the zero-based loop indices are shifted by one.
                    rng = copyRange.Cells[rowIndex + 1, colIndex + 1];

                    try {
                      // DisplayFormat gives the color as Excel shows it, which includes
                      // conditional formatting, not only the cell's own stored interior.
                      df = rng.DisplayFormat;
                      intr = df.Interior;

                      fl = shp.Fill;
                      clrfrm = fl.ForeColor;

                      // A fill of any other type is first switched to solid, so that the
                      // foreground color alone decides the look.
                      if (fl.Type != MsoFillType.msoFillSolid) {
                        fl.Solid();
                      }

                      // The color is written only when it differs, so shapes whose color already
                      // matches are not touched.
                      if (clrfrm.RGB != intr.Color) {
                        clrfrm.RGB = intr.Color;
                      }
                    }
                    catch (Exception ex) {
                      // A failure on one cell is logged with its one-based row/column position,
                      // and the loop moves on to the next cell.
                      UiHelpers.LogError($"Error pasting fill color from Excel at {rowIndex + 1}/{colIndex + 1}");
                      UiHelpers.LogError(ex);
                    }                 
                  }
                  finally {
                    if (clrfrm != null) {
                      System.Runtime.InteropServices.Marshal.ReleaseComObject(clrfrm);
                    }

                    if (fl != null) {
                      System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);
                    }

                    if (intr != null) {
                      System.Runtime.InteropServices.Marshal.ReleaseComObject(intr);
                    }

                    if (df != null) {
                      System.Runtime.InteropServices.Marshal.ReleaseComObject(df);
                    }

                    if (rng != null) {
                      System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex) {
        // Errors outside the per-cell handling, such as reading the range's rows or columns, are
        // only logged.
        UiHelpers.LogError(ex);
      }
      finally { 
        if (copyRange != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(copyRange);
        }

        // Every non-null shape in the matrix is released here, including those outside the overlap
        // that were never recolored.
        if (shapeMatrix != null) {
          for (int rowIndex = 0; rowIndex < shapeMatrix.GetLength(0); rowIndex++) {
            for (int colIndex = 0; colIndex < shapeMatrix.GetLength(1); colIndex++) {
              Shape shp = shapeMatrix[rowIndex, colIndex];
              if (shp != null) {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Cycles the background of the selected slides through theme accents 1 to 6 and back to the
    /// master background. The next step is decided once, from the last slide of the range, and then
    /// applied to every slide. A slide following the master goes to Accent1, Accent3 goes to
    /// Accent4, and Accent6 goes back to following the master. A custom color that is none of the
    /// six also goes to Accent1.
    /// </summary>
    private void ToggleBackgroundColor() {
      List<MsoThemeColorIndex> themeColors = new List<MsoThemeColorIndex> {
        MsoThemeColorIndex.msoThemeColorAccent1,
        MsoThemeColorIndex.msoThemeColorAccent2,
        MsoThemeColorIndex.msoThemeColorAccent3,
        MsoThemeColorIndex.msoThemeColorAccent4,
        MsoThemeColorIndex.msoThemeColorAccent5,
        MsoThemeColorIndex.msoThemeColorAccent6
      };

      // Values 0 to 5 pick an entry of themeColors; -1 means return to the master background.
      int colorIndex = 0;

      DocumentWindow activeWindow = null;
      Selection selection = null;
      SlideRange sldrng = null;

      try {
        activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
        selection = activeWindow.Selection;

        sldrng = selection.SlideRange;

        bool first = true;

        // The loop runs backwards, so "first" below refers to the last slide in the range.
        for (int sldIndex = sldrng.Count; sldIndex > 0; sldIndex--) {
          Slide sld = sldrng[sldIndex];

          ShapeRange shprng = null;
          FillFormat fl = null;
          ColorFormat clr = null;
          try {
            shprng = sld.Background;
            fl = shprng.Fill;
            clr = fl.ForeColor;

            if (first) {
              if (sld.FollowMasterBackground == MsoTriState.msoTrue) {
                colorIndex = 0;
              }
              else if (themeColors.LastOrDefault() == clr.ObjectThemeColor) {
                colorIndex = -1;
              }
              else if (themeColors.Contains(clr.ObjectThemeColor)) {
                colorIndex = themeColors.IndexOf(clr.ObjectThemeColor) + 1;
              }
              first = false;
            }

            if (colorIndex == -1) {
              sld.FollowMasterBackground = MsoTriState.msoTrue;
            }
            else {
              // The slide's own background is used only when it stops following the master, so the
              // flag is cleared before the accent is set.
              sld.FollowMasterBackground = MsoTriState.msoFalse;
              clr.ObjectThemeColor = themeColors[colorIndex];
            }
          }
          catch { 
            // fail safe - no interruption
          }
          finally { 
            if (clr != null) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(clr);
            }

            if (fl != null) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);
            }

            if (shprng != null) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(shprng);
            }

            if (sld != null) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
            }
          }

        }
      }
      catch { 
        // Fail safe - no interruption
      }
      finally { 
        if (sldrng != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(sldrng);
        }

        if (selection != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
        }

        if (activeWindow != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);
        }
      }
    }

    /// <summary>
    /// Toggles the color bar of the module's own task pane, or of the current pane when the module
    /// has none. With neither, nothing happens.
    /// </summary>
    private void ToggleColorBar() {
      (TaskPane ?? TaskPaneManager.GetCurrentTaskPane())?.ColorBar.Toggle();
    }

    /// <summary>
    /// Reapplies the color last chosen from the palette for this format type in the active document
    /// window, identified by its HWND. When no color is stored for that window, the palette opens
    /// instead, and a color chosen there is stored for later calls.
    /// </summary>
    private void SetLastColor(ColorHelpers.ColorFormatType colorPaletteType) {
      if (!PowerPointHelpers.HasTextSelection() && !PowerPointHelpers.HasShapeSelection()) {
        return;
      }

      // Only the handle is needed, so the window reference is released right away.
      var activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
      int hwnd = activeWindow.HWND;
      System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);

      LastFillColor.TryGetValue(hwnd, out var lastFillColor);
      LastLineColor.TryGetValue(hwnd, out var lastLineColor);
      LastFontColor.TryGetValue(hwnd, out var lastFontColor);

      switch (colorPaletteType) {
        case ColorHelpers.ColorFormatType.Fill:
          if (lastFillColor == null) {
            ShowColorPalette(colorPaletteType); // Show palette
          }
          else {
            SetLastColor(colorPaletteType, lastFillColor);
          }
          break;

        case ColorHelpers.ColorFormatType.Line:
          if (lastLineColor == null) {
            ShowColorPalette(colorPaletteType); // Show palette
          }
          else {
            SetLastColor(colorPaletteType, lastLineColor);
          }
          break;

        case ColorHelpers.ColorFormatType.Font:
          if (lastFontColor == null) {
            ShowColorPalette(colorPaletteType); // Show palette
          }
          else {
            SetLastColor(colorPaletteType, lastFontColor);
          }
          break;
      }
    }

    /// <summary>
    /// Opens the replace colors dialog modally, attached to the task pane, and disposes it when it
    /// closes.
    /// </summary>
    private void ReplaceColors() {
      using (var frmReplaceColors = new ReplaceColors()) {

        PowerPointHelpers.GlueFormToTaskPane(frmReplaceColors);

        frmReplaceColors.ShowDialog();
      }
    }

    /// <summary>
    /// Applies a stored color to the active window's selection through ColorHelpers.ColorIterator.
    /// </summary>
    private void SetLastColor(ColorHelpers.ColorFormatType colorPaletteType, PaletteColor color) {
      var selection = PowerPointHelpers.PptApp.ActiveWindow.Selection;

      ColorHelpers.ColorIterator(selection, colorPaletteType, color);
    }

    /// <summary>
    /// Creates the button as the base module does and, for the color bar toggle, wires it up. The
    /// bar gets a reference to its toggle button. The button's context menu gets a separator and a
    /// checkable "always show" item, initialised from the alwaysShowColorBar setting with false as
    /// the default read value. The module then starts handling colors picked in the bar.
    /// </summary>
    public override TaskPaneButton CreateButton(string id, bool showLabel, bool showImage, string label, string toolTipTitle, string toolTipText, string tag = null) {
      var button = base.CreateButton(id, showLabel, showImage, label, toolTipTitle, toolTipText, tag);

      if (id == "ToggleColorBar") {
        TaskPane.ColorBar.ToggleButton = button;

        // Add 'Always show' menu item

        ContextMenuStrip ctx = button.ContextMenu;

        ToolStripSeparator sep = new ToolStripSeparator();
        ctx.Items.Add(sep);

        ToolStripMenuItem mniAlwaysShow = new ToolStripMenuItem(ResourceManager.GetString("ToggleColorBar_AlwaysShow")) {
          Checked = Settings.Read("alwaysShowColorBar", false)
        };
        mniAlwaysShow.CheckedChanged += alwaysShow_CheckedChanged;
        mniAlwaysShow.CheckOnClick = true;
        ctx.Items.Add(mniAlwaysShow);

        // Handle color selection with the color bar
        TaskPane.ColorBar.ColorSelected += ColorBar_ColorSelected;
      }

      return button;
    }

    /// <summary>
    /// Persists the menu item's check state as 1 or 0 under the same alwaysShowColorBar key that
    /// CreateButton reads.
    /// </summary>
    private void alwaysShow_CheckedChanged(object sender, EventArgs e) {
      ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

      Settings.Write("alwaysShowColorBar", menuItem.Checked ? 1 : 0);
    }

    /// <summary>
    /// For the three "Last…" split buttons, the drop menu is redirected to the palette and the
    /// button is registered for its task pane, so its color strip can be repainted later. The id is
    /// stored in the menu's Tag because DropMenu_Opening receives only the menu.
    /// </summary>
    public override TaskPaneSplitButton CreateSplitButton(string id, bool showLabel, bool showImage, string label, string toolTipTitle, string toolTipText, string tag) {
      var splitButton = base.CreateSplitButton(id, showLabel, showImage, label, toolTipTitle, toolTipText, tag);

      if (id == "LastFillColor" || id == "LastLineColor" || id == "LastFontColor") {
        splitButton.DropMenu.Opening += DropMenu_Opening;
        splitButton.DropMenu.Tag = (id);


        switch (id) {
          case "LastFillColor":
            // Removing before adding replaces any button registered earlier for the same pane;
            // TryAdd alone would keep the old one.
            FillButtons.TryRemove(TaskPane, out var _);
            FillButtons.TryAdd(TaskPane, splitButton);

            break;
          case "LastLineColor":
            LineButtons.TryRemove(TaskPane, out var _);
            LineButtons.TryAdd(TaskPane, splitButton);

            break;

          case "LastFontColor":

            FontButtons.TryRemove(TaskPane, out var _);
            FontButtons.TryAdd(TaskPane, splitButton);

            break;
        }
      }

      return splitButton;
    }

    /// <summary>
    /// Turns the split button's drop arrow into a palette opener: the menu is canceled and the
    /// palette dialog for the matching format is shown instead. Menus with any other tag open
    /// normally.
    /// </summary>
    private void DropMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      ContextMenuStrip dropMenu = sender as ContextMenuStrip;
      string tag = (string)dropMenu.Tag;

      if (tag == "LastFillColor" || tag == "LastLineColor" || tag == "LastFontColor") {
        e.Cancel = true; // Cancel drop menu

        switch (tag) {
          case "LastFillColor":
            ShowColorPalette(ColorHelpers.ColorFormatType.Fill);

            break;

          case "LastLineColor":
            ShowColorPalette(ColorHelpers.ColorFormatType.Line);

            break;

          case "LastFontColor":
            ShowColorPalette(ColorHelpers.ColorFormatType.Font);

            break;
        }
      }
    }

    /// <summary>
    /// Opens the color picker only when a presentation is active. The picker runs inside a
    /// system-aware DPI context block. That block is left when the using ends, after the dialog has
    /// been closed and disposed.
    /// </summary>
    private void PickColor() {
      if (PowerPointHelpers.HasActivePresentation()) {
        using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE)) {
          ColorPicker frmColorPicker = new ColorPicker();

          PowerPointHelpers.GlueFormToTaskPane(frmColorPicker);

          frmColorPicker.ShowDialog();

          frmColorPicker.Dispose();
        }
      }
    }

    /// <summary>
    /// Shows the palette dialog for one format type. If a color is chosen, it is applied to the
    /// selection, remembered for the active window, and shown on the matching split button. A null
    /// SelectedColor, as when the dialog is closed without a choice, changes nothing.
    /// </summary>
    private void ShowColorPalette(ColorHelpers.ColorFormatType colorPaletteType) {

      if (!PowerPointHelpers.HasTextSelection() && !PowerPointHelpers.HasShapeSelection()) {
        return;
      }

      ColorPalette frmColorPalette = new ColorPalette(colorPaletteType);

      PowerPointHelpers.GlueFormToTaskPane(frmColorPalette);

      // Show form

      frmColorPalette.ShowDialog();
      // The chosen color is read before Dispose, so it outlives the form.
      PaletteColor paletteColor = frmColorPalette.SelectedColor;

      frmColorPalette.Dispose();


      // The window handle is taken after the dialog closes, so the color is stored for whichever
      // window is active at that point.
      DocumentWindow activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
      int hwnd = activeWindow.HWND;
      System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);

      TaskPaneSplitButton fillButton = null;
      TaskPaneSplitButton lineButton = null;
      TaskPaneSplitButton fontButton = null;

      // A ribbon click reaches the module of no pane: the buttons of the current pane show the colour.
      var taskPane = TaskPane ?? TaskPaneManager.GetCurrentTaskPane();
      if (taskPane != null) {
        FillButtons.TryGetValue(taskPane, out fillButton);
        LineButtons.TryGetValue(taskPane, out lineButton);
        FontButtons.TryGetValue(taskPane, out fontButton);
      }


      // Set selected color
      if (paletteColor != null) {
        PowerPointHelpers.UndoFix();

        Selection selection = PowerPointHelpers.PptApp.ActiveWindow.Selection;

        ColorHelpers.ColorIterator(selection, colorPaletteType, paletteColor);

        switch (colorPaletteType) {
          case ColorHelpers.ColorFormatType.Fill:
            // Remove-then-add replaces the earlier color of this window; the line and font cases
            // below do the same.
            LastFillColor.TryRemove(hwnd, out var _);
            LastFillColor.TryAdd(hwnd, paletteColor);
            if (fillButton != null) {
              UpdateColorStrip(colorPaletteType, fillButton, paletteColor);
            }
            break;
          case ColorHelpers.ColorFormatType.Line:
            LastLineColor.TryRemove(hwnd, out var _);
            LastLineColor.TryAdd(hwnd, paletteColor);
            if (lineButton != null) {
              UpdateColorStrip(colorPaletteType, lineButton, paletteColor);
            }
            break;
          case ColorHelpers.ColorFormatType.Font:
            LastFontColor.TryRemove(hwnd, out var _);
            LastFontColor.TryAdd(hwnd, paletteColor);
            if (fontButton != null) {
              UpdateColorStrip(colorPaletteType, fontButton, paletteColor);
            }
            break;
          default:
            break;
            // do nothing
        }
      }
    }

    /// <summary>
    /// Updates the color strip of the corresponding split button in the Task Pane.
    /// </summary>
    /// <param name="colorPaletteType">The color format (fill, line or font).</param>
    /// <param name="splitButton">The split button to update.</param>
    /// <param name="paletteColor">The new color to apply. If this is null, the default image of the split button will be restored.</param>
    private static void UpdateColorStrip(ColorHelpers.ColorFormatType colorPaletteType, TaskPaneSplitButton splitButton, PaletteColor paletteColor) {
      if (splitButton != null) {
        if (paletteColor != null) {
          // A 16×4 rectangle is painted across x 0–15 and y 12–15 of the button's current image.
          // The rest of the icon is kept, and a later color paints over the earlier strip.
          using (Graphics g = Graphics.FromImage(splitButton.Image)) { // Image is disposed by the split button
            using (SolidBrush b = new SolidBrush(paletteColor.Color)) {
              g.FillRectangle(b, new Rectangle(0, 12, 16, 4));
            }
          }
        }
        else {
          // Restoring the resource image is what removes a strip painted earlier, since painting
          // only ever adds to the existing image.
          switch (colorPaletteType) {
            case ColorHelpers.ColorFormatType.Fill:
              splitButton.Image = Resources.Modules.ColorTools.ColorTools.LastFillColor_Image;
              break;
            case ColorHelpers.ColorFormatType.Line:
              splitButton.Image = Resources.Modules.ColorTools.ColorTools.LastLineColor_Image;
              break;
            case ColorHelpers.ColorFormatType.Font:
              splitButton.Image = Resources.Modules.ColorTools.ColorTools.LastFontColor_Image;
              break;
          }
        }
        // Refresh redraws the button so the new strip or image shows at once.
        splitButton.Refresh();
      }
    }

    /// <summary>
    /// Repaints the three split buttons registered for a task pane with the last colors stored for
    /// the given window handle. A button with no stored color for that window gets its default
    /// image back. A format with no registered button for the pane is skipped.
    /// </summary>
    public static void UpdateColorStrips(TaskPane taskPane, int hwnd) {
      if (FillButtons.TryGetValue(taskPane, out var fillButton)) {
        LastFillColor.TryGetValue(hwnd, out var lastFillColor);
        UpdateColorStrip(ColorHelpers.ColorFormatType.Fill, fillButton, lastFillColor);
      }

      if (LineButtons.TryGetValue(taskPane, out var lineButton)) {
        LastLineColor.TryGetValue(hwnd, out var lastLineColor);
        UpdateColorStrip(ColorHelpers.ColorFormatType.Line, lineButton, lastLineColor);
      }

      if (FontButtons.TryGetValue(taskPane, out var fontButton)) {
        LastFontColor.TryGetValue(hwnd, out var lastFontColor);
        UpdateColorStrip(ColorHelpers.ColorFormatType.Font, fontButton, lastFontColor);
      }
    }

    private void ConvertToRGB() {
      Iterate(true);
    }

    private void ConvertToSchemeColors() {
      Iterate(false);
    }

    /// <summary>
    /// Converts every color in the selection either to fixed RGB values (toRGB true) or to matching
    /// theme colors (false). For a slide selection, each slide is handled whole with its own theme
    /// colors, and only in the views the IsView check allows. For a shape selection, the current
    /// theme colors are read once and used for all shapes. The completion message is shown after
    /// the conversion for slide and shape selections alike.
    /// </summary>
    private void Iterate(bool toRGB) {
      if (!PowerPointHelpers.HasSelection(true)) {
        return;
      }

      DocumentWindow activeWindow = null;
      Selection selection = null;

      try {
        activeWindow = PptApp.ActiveWindow;
        selection = activeWindow.Selection;

        if (selection.Type == PpSelectionType.ppSelectionSlides) {
          if (!PowerPointHelpers.IsView(false, true, false, false, true, true, false, false, false, false, true)) {
            return;
          }

          SlideRange sldrng = selection.SlideRange;

          Iterate(sldrng, toRGB);

          System.Runtime.InteropServices.Marshal.ReleaseComObject(sldrng);
        }
        else if (selection.Type == PpSelectionType.ppSelectionShapes) {
          var themeColors = PowerPointHelpers.GetThemeColors();

          // As in ConditionalFormatting, selected children of a group take precedence over the
          // group.
          ShapeRange shprng = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

          Iterate(shprng, themeColors, toRGB);

          System.Runtime.InteropServices.Marshal.ReleaseComObject(shprng);
        }

        if (toRGB) { 
          UiHelpers.ShowInformation(ResourceManager.GetString("ConvertToRGB_CompletedInfo"), FormLocation.NearCursor); 
        }
        else {
          UiHelpers.ShowInformation(ResourceManager.GetString("ConvertToSchemeColors_CompletedInfo"), FormLocation.NearCursor);
        }
      }
      finally {
        if (selection != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
        }

        if (activeWindow != null) {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);
        }
      }
    }

    /// <summary>
    /// Each slide is converted against its own theme colors, so slides with different designs map
    /// to their own theme entries.
    /// </summary>
    private void Iterate(SlideRange sldrng, bool toRGB) {
      foreach (Slide sld in sldrng) {
        var themeColors = PowerPointHelpers.GetThemeColors(sld);

        Iterate(sld, themeColors, toRGB);

        System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
      }
    }

    /// <summary>
    /// Every shape on the slide is converted, not only selected ones.
    /// </summary>
    private void Iterate(Slide sld, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB) {
      Shapes shps = sld.Shapes;

      foreach (Shape shp in shps) {
        Iterate(shp, themeColors, toRGB);

        System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
      }

      System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
    }

    private void Iterate(ShapeRange shprng, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB) {
      foreach (Shape shp in shprng) {
        Iterate(shp, themeColors, toRGB);

        System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
      }
    }

    /// <summary>
    /// Dispatches one shape by kind. Every table cell is converted regardless of cell selection. A
    /// group's children go straight to ConvertColors(Shape), so a table or chart nested in a group
    /// is treated as a plain shape. A chart is walked element by element, and anything else has its
    /// fill, line and text converted.
    /// </summary>
    private void Iterate(Shape shp, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB) {
      if (PowerPointHelpers.IsTable(shp)) {
        for (int rowIndex = 1; rowIndex <= shp.Table.Rows.Count; rowIndex++) {
          for (int colIndex = 1; colIndex <= shp.Table.Columns.Count; colIndex++) {
            ConvertColors(shp.Table.Cell(rowIndex, colIndex), themeColors, toRGB);
          }
        }
      }
      else if (shp.Type == MsoShapeType.msoGroup) {
        foreach (Shape child in PowerPointHelpers.GetGroupItems(shp)) {
          ConvertColors(child, themeColors, toRGB);

          System.Runtime.InteropServices.Marshal.ReleaseComObject(child);
        }
      }
      else if (PowerPointHelpers.IsChart(shp)) {
        Chart cht = shp.Chart;
        ConvertColors(cht, themeColors, toRGB);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(cht);
      }
      else {
        ConvertColors(shp, themeColors, toRGB);
      }
    }

    /// <summary>
    /// Converts a table cell's fill, its borders with indexes 1 to 4, and the text of its cell
    /// shape. Invisible fills and borders keep their colors.
    /// </summary>
    private void ConvertColors(Cell cl, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB) {
      Shape shp = cl.Shape;

      FillFormat fl = shp.Fill;
      if (fl.Visible == MsoTriState.msoTrue) {
        ColorFormat cf = fl.ForeColor;
        ConvertColorFormat(cf, themeColors, toRGB);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(cf);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);

      for (int borderIndex = 1; borderIndex <= 4; borderIndex++) {
        LineFormat ln = cl.Borders._Index(borderIndex);

        if (ln.Visible == MsoTriState.msoTrue) {
          ColorFormat lcf = ln.ForeColor;
          ConvertColorFormat(lcf, themeColors, toRGB);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(lcf);
        }
        System.Runtime.InteropServices.Marshal.ReleaseComObject(ln);
      }


      var tf = shp.TextFrame2;
      if (tf.HasText == MsoTriState.msoTrue) {
        ConvertColors(tf, themeColors, toRGB);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
    }

    /// <summary>
    /// Converts a shape's fill, outline and text colors. Hidden fills and lines are skipped, and
    /// text is read only when the shape has a text frame that holds text.
    /// </summary>
    private void ConvertColors(Shape shp, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB) {
      FillFormat fl = shp.Fill;
      if (fl.Visible == MsoTriState.msoTrue) {
        ColorFormat cf = fl.ForeColor;
        ConvertColorFormat(cf, themeColors, toRGB);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(cf);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);

      LineFormat ln = shp.Line;
      if (ln.Visible == MsoTriState.msoTrue) {
        ColorFormat lcf = ln.ForeColor;
        ConvertColorFormat(lcf, themeColors, toRGB);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(lcf);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(ln);

      if (shp.HasTextFrame == MsoTriState.msoTrue) {
        TextFrame2 tf = shp.TextFrame2;
        if (tf.HasText == MsoTriState.msoTrue) {
          ConvertColors(tf, themeColors, toRGB);
        }
        System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
      }
    }

    /// <summary>
    /// Converts the font color of each text run; get_Runs(-1, -1) covers all runs of the range.
    /// When overrideRGB is given, it replaces the run's current color for every run, which is how
    /// captured data label colors are written back.
    /// </summary>
    private void ConvertColors(TextFrame2 tf, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB, int? overrideRGB = null) {
      TextRange2 tr = tf.TextRange;

      foreach (TextRange2 run in tr.get_Runs(-1, -1)) {
        Microsoft.Office.Core.Font2 f = run.Font;
        Microsoft.Office.Core.FillFormat fl = f.Fill;
        Microsoft.Office.Core.ColorFormat cf = fl.ForeColor;

        ConvertColorFormat(cf, themeColors, toRGB, overrideRGB);

        System.Runtime.InteropServices.Marshal.ReleaseComObject(cf);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(f);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(run);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(tr);
    }

    /// <summary>
    /// Converts one color in place. For RGB conversion, a color that is not already RGB is set to
    /// its own current RGB value (or overrideRGB), which pins a theme color to the value it shows
    /// now. For scheme conversion, a non-scheme color is mapped through GetSchemeColor. For
    /// example, an RGB value equal to the Accent2 entry of themeColors gets ObjectThemeColor
    /// Accent2. With no matching entry the color stays unchanged, unless overrideRGB was given, in
    /// which case that value is written.
    /// </summary>
    private void ConvertColorFormat(ColorFormat c, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB, int? overrideRGB = null) {
      int rgb = overrideRGB ?? c.RGB;

      if (toRGB) {
        if (c.Type != MsoColorType.msoColorTypeRGB) {
          c.RGB = rgb;
        }
      }
      else {
        if (c.Type != MsoColorType.msoColorTypeScheme) {
          MsoThemeColorIndex themeColorIndex = GetSchemeColor(themeColors, rgb);
          if (themeColorIndex != MsoThemeColorIndex.msoNotThemeColor) {
            c.ObjectThemeColor = themeColorIndex;
          } else {
            if (overrideRGB != null) {
              c.RGB = rgb;
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the same conversion for the Office core ColorFormat used by TextFrame2 fonts, which
    /// is a different interop type from the PowerPoint one above.
    /// </summary>
    private void ConvertColorFormat(Microsoft.Office.Core.ColorFormat c, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB, int? overrideRGB = null) {
      int rgb = overrideRGB ?? c.RGB;

      if (toRGB) {
        if (c.Type != MsoColorType.msoColorTypeRGB) {
          c.RGB = rgb;
        }
      }
      else {
        if (c.Type != MsoColorType.msoColorTypeScheme) {
          MsoThemeColorIndex themeColorIndex = GetSchemeColor(themeColors, rgb);
          if (themeColorIndex != MsoThemeColorIndex.msoNotThemeColor) {
            c.ObjectThemeColor = themeColorIndex;
          } else {
            if (overrideRGB != null) {
              c.RGB = rgb;
            }
          }
        }
      }
    }

    /// <summary>
    /// Converts a chart's colors part by part. The order is: chart format, chart area and plot
    /// area; then the title, legend and data table when present; then the primary axes' lines and
    /// each series with its points and data labels; and finally the shapes drawn inside the chart.
    /// Only the title and the data labels have their text converted here.
    /// </summary>
    private void ConvertColors(Chart cht, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB) {
      ChartFormat f = cht.Format;
      ChangeChartFormatFill(f, themeColors, toRGB, false);
      ChangeChartFormatLine(f, themeColors, toRGB, false);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(f);

      ChartArea fl = cht.ChartArea;
      ChartFormat flf = fl.Format;
      ChangeChartFormatFill(flf, themeColors, toRGB, false);
      ChangeChartFormatLine(flf, themeColors, toRGB, false);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(flf);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);

      PlotArea ln = cht.PlotArea;
      ChartFormat lnf = ln.Format;
      ChangeChartFormatFill(lnf, themeColors, toRGB, false);
      ChangeChartFormatLine(lnf, themeColors, toRGB, false);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(lnf);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(ln);

      if (cht.HasTitle == true) {
        ChartTitle pt = cht.ChartTitle;
        ChartFormat ptf = pt.Format;
        ChangeChartFormatFill(ptf, themeColors, toRGB, false);
        ChangeChartFormatLine(ptf, themeColors, toRGB, false);
        ChangeChartFormatTextFrame(ptf, themeColors, toRGB);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(ptf);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(pt);
      }

      if (cht.HasLegend == true) {
        Legend vw = cht.Legend;
        ChartFormat vwf = vw.Format;
        ChangeChartFormatFill(vwf, themeColors, toRGB, false);
        ChangeChartFormatLine(vwf, themeColors, toRGB, false);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(vwf);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(vw);
      }

      if (cht.HasDataTable == true) {
        DataTable add = cht.DataTable;
        ChartFormat addf = add.Format;
        ChangeChartFormatFill(addf, themeColors, toRGB, false);
        ChangeChartFormatLine(addf, themeColors, toRGB, false);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(addf);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(add);
      }

      // Only primary-group axes are visited, and only their line color is converted. Elements that
      // are not Axis objects are skipped.
      var chtAxs = cht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
      foreach (var a in chtAxs) {
        Axis xAx = a as Axis;
        if (xAx != null) {
          ChartFormat xAxf = xAx.Format;
          ChangeChartFormatLine(xAxf, themeColors, toRGB, false);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(xAxf);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(xAx);
        }
      }

      SeriesCollection sc = cht.SeriesCollection(Type.Missing);
      for (int scIndex = 1; scIndex <= sc.Count; scIndex++) {
        Series se = sc.Item(scIndex);
        Points pnts = se.Points(Type.Missing);

        // Marker colors are saved and rewritten only during RGB conversion, and only for series
        // that show markers.
        bool changeMarkerColor = se.MarkerStyle != XlMarkerStyle.xlMarkerStyleNone && toRGB;

        // Point and label colors are captured before the series format is rewritten below, keyed
        // by one-based point index. They are written back afterwards through overrideRGB, so each
        // point is converted from the color it had before the series change.
        Dictionary<int, int> markerBackgroungColors = new Dictionary<int, int>();
        Dictionary<int, int> markerForeColors = new Dictionary<int, int>();

        Dictionary<int, int> pntForeColors = new Dictionary<int, int>();
        Dictionary<int, int> pntBackColors = new Dictionary<int, int>();

        Dictionary<int, int> datalabelPntBackColors = new Dictionary<int, int>();
        Dictionary<int, int> datalabelPntForeColors = new Dictionary<int, int>();
        Dictionary<int, int> datalabelForeColors = new Dictionary<int, int>();

        for (int pntIndex = 1; pntIndex <= pnts.Count; pntIndex++) {
          Point pnt = pnts.Item(pntIndex);

          ChartFormat pntf = pnt.Format;

          Microsoft.Office.Interop.PowerPoint.LineFormat pntln = pntf.Line;

          Microsoft.Office.Interop.PowerPoint.ColorFormat pntlncf = pntln.ForeColor;
          // RGB is read even for theme colors, so the stored value is the color currently shown.
          pntForeColors.Add(pntIndex, pntlncf.RGB);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pntln);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pntlncf);

          FillFormat pntfl = pntf.Fill;
          ColorFormat pntfcf = pntfl.ForeColor;
          pntBackColors.Add(pntIndex, pntfcf.RGB);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pntfl);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pntfcf);

          if (changeMarkerColor) {
            markerBackgroungColors.Add(pntIndex, pnt.MarkerBackgroundColor);
            markerForeColors.Add(pntIndex, pnt.MarkerForegroundColor);
          }

          if (pnt.HasDataLabel == true) {
            DataLabel lbl = pnt.DataLabel;
            var lblf = lbl.Format;

            FillFormat lblff = lblf.Fill;
            ColorFormat lblffcf = lblff.ForeColor;
            datalabelPntBackColors.Add(pntIndex, lblffcf.RGB);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblffcf);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblff);

            LineFormat lblfln = lblf.Line;
            var lblflncf = lblfln.ForeColor;
            datalabelPntForeColors.Add(pntIndex, lblflncf.RGB);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblflncf);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblfln);

            TextFrame2 lblftf = lblf.TextFrame2;

            if (lblftf.HasText == MsoTriState.msoTrue) {
              TextRange2 tr = lblftf.TextRange;

              Microsoft.Office.Core.Font2 tf = tr.Font;
              Microsoft.Office.Core.FillFormat tff = tf.Fill;
              Microsoft.Office.Core.ColorFormat tffcf = tff.ForeColor;
              // A mixed text color has no single RGB, so no entry is stored and the label text
              // later converts from its own color.
              if (tffcf.Type != MsoColorType.msoColorTypeMixed) {
                datalabelForeColors.Add(pntIndex, tffcf.RGB);
              }


              System.Runtime.InteropServices.Marshal.ReleaseComObject(tffcf);
              System.Runtime.InteropServices.Marshal.ReleaseComObject(tff);
              System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
              System.Runtime.InteropServices.Marshal.ReleaseComObject(tr);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblftf);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblf);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lbl);
          }
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pntf);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pnt);
        }

        // For xlLine or xl3DLine series, overrideAutomatic is false, so mixed fills and lines with
        // RGB 16777215 stay as they are. For every other series type, those are converted too, at
        // series and point level.
        bool automaticScale = se.Type == (int)Microsoft.Office.Core.XlChartType.xlLine || se.Type == (int)Microsoft.Office.Core.XlChartType.xl3DLine;
        ChartFormat sef = se.Format;
        ChangeChartFormatFill(sef, themeColors, toRGB, !automaticScale);
        ChangeChartFormatLine(sef, themeColors, toRGB, !automaticScale);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(sef);

        if (changeMarkerColor) {
          if (se.MarkerBackgroundColor != -1)
            se.MarkerBackgroundColor = se.MarkerBackgroundColor; // Keep color index

          if (se.MarkerForegroundColor != -1)
            se.MarkerForegroundColor = se.MarkerForegroundColor; // Keep color index
        }

        if (se.HasDataLabels == true) {
          DataLabels lbls = se.DataLabels(Type.Missing);
          ChartFormat lblsf = lbls.Format;
          ChangeChartFormatFill(lblsf, themeColors, toRGB, false);
          ChangeChartFormatLine(lblsf, themeColors, toRGB, false);
          ChangeChartFormatTextFrame(lblsf, themeColors, toRGB);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(lblsf);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(lbls);
        }

        // This second pass goes over the same points and writes back the captured colors. The
        // first pass filled each dictionary for every index it needs here, except
        // datalabelForeColors, hence the ContainsKey check below.
        for (int pntIndex = 1; pntIndex <= pnts.Count; pntIndex++) {
          Point pnt = pnts.Item(pntIndex);
          ChartFormat pntf = pnt.Format;
          ChangeChartFormatFill(pntf, themeColors, toRGB, !automaticScale, pntBackColors[pntIndex]);
          ChangeChartFormatLine(pntf, themeColors, toRGB, !automaticScale, pntForeColors[pntIndex]);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(pntf);

          if (changeMarkerColor) {
            if (markerBackgroungColors[pntIndex] != -1)
              pnt.MarkerBackgroundColor = markerBackgroungColors[pntIndex]; // Keep color index

            if (markerForeColors[pntIndex] != -1)
              pnt.MarkerForegroundColor = markerForeColors[pntIndex]; // Keep color index
          }

          if (pnt.HasDataLabel == true) {
            DataLabel lbl = pnt.DataLabel;
            ChartFormat lblf = lbl.Format;
            ChangeChartFormatFill(lblf, themeColors, toRGB, false, datalabelPntBackColors[pntIndex]);
            ChangeChartFormatLine(lblf, themeColors, toRGB, false, datalabelPntForeColors[pntIndex]);
            // default(int?) is null, so when no color was captured, the label text converts from
            // its current color.
            ChangeChartFormatTextFrame(lblf, themeColors, toRGB, (datalabelForeColors.ContainsKey(pntIndex) ? datalabelForeColors[pntIndex] : default(int?)));
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lblf);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lbl);
          }

          System.Runtime.InteropServices.Marshal.ReleaseComObject(pnt);
        }

        System.Runtime.InteropServices.Marshal.ReleaseComObject(pnts);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(se);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(sc);

      // Shapes drawn on the chart go through ConvertColors(Shape) for their fill, line and text.
      foreach (Shape shp in cht.Shapes) {
        ConvertColors(shp, themeColors, toRGB);
      }
    }

    /// <summary>
    /// Converts a chart element's fill when it is visible and either not mixed or overrideAutomatic
    /// is set. The color is read before Solid() is called, so rgb holds the value from before the
    /// fill type change. The fill is made solid even when the scheme lookup finds no match and
    /// nothing else is written.
    /// </summary>
    private void ChangeChartFormatFill(ChartFormat f, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB, bool overrideAutomatic = false, int? overrideRGB = null) {
      FillFormat fl = f.Fill;

      if (fl.Visible == MsoTriState.msoTrue && (!(fl.Type == MsoFillType.msoFillMixed) || overrideAutomatic == true)) {
        ColorFormat cf = fl.ForeColor;

        int rgb = overrideRGB ?? cf.RGB;

        fl.Solid();
        if (toRGB) {
          cf.RGB = rgb;
        } else {
          MsoThemeColorIndex themeColorIndex = GetSchemeColor(themeColors, rgb);
          if (themeColorIndex != MsoThemeColorIndex.msoNotThemeColor) {
            cf.ObjectThemeColor = themeColorIndex;
          } else {
            if (overrideRGB != null) {
              cf.RGB = rgb;
            }
          }
        }

        System.Runtime.InteropServices.Marshal.ReleaseComObject(cf);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(fl);
    }

    /// <summary>
    /// Converts a chart element's line when it has a positive weight and is visible. A line whose
    /// RGB (or overrideRGB) equals 16777215 is left alone unless overrideAutomatic is set.
    /// Otherwise the same RGB or theme lookup as for fills applies.
    /// </summary>
    private void ChangeChartFormatLine(ChartFormat f, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB, bool overrideAutomatic = false, int? overrideRGB = null) {
      LineFormat ln = f.Line;

      if (ln.Weight > 0 && ln.Visible == MsoTriState.msoTrue) {
        ColorFormat cf = ln.ForeColor;

        int rgb = overrideRGB ?? cf.RGB;

        if (rgb != 16777215 || overrideAutomatic == true) {
          if (toRGB) {
            cf.RGB = rgb;
          } else {
            MsoThemeColorIndex themeColorIndex = GetSchemeColor(themeColors, rgb);
            if (themeColorIndex != MsoThemeColorIndex.msoNotThemeColor) {
              cf.ObjectThemeColor = themeColorIndex;
            } else {
              if (overrideRGB != null) {
                cf.RGB = rgb;
              }
            }
          }
        }

        System.Runtime.InteropServices.Marshal.ReleaseComObject(cf);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(ln);
    }

    /// <summary>
    /// Converts the text runs of a chart element's text frame, passing overrideRGB through to every
    /// run.
    /// </summary>
    private void ChangeChartFormatTextFrame(ChartFormat f, Dictionary<MsoThemeColorIndex, int> themeColors, bool toRGB, int? overrideRGB = null) {
      TextFrame2 tf = f.TextFrame2;

      if (tf.HasText == MsoTriState.msoTrue) {
        ConvertColors(tf, themeColors, toRGB, overrideRGB);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
    }

    /// <summary>
    /// Returns the theme index whose RGB value equals rgb, or msoNotThemeColor when there is none
    /// or the dictionary is empty. The dictionary is searched in reverse enumeration order. When
    /// two theme entries share an RGB value, the one that comes later in the dictionary wins.
    /// </summary>
    private MsoThemeColorIndex GetSchemeColor(Dictionary<MsoThemeColorIndex, int> themeColors, int rgb) {
      MsoThemeColorIndex themeColorIndex = MsoThemeColorIndex.msoNotThemeColor;

      foreach (KeyValuePair<MsoThemeColorIndex, int> kvp in themeColors.Reverse()) {
        if (rgb == kvp.Value) {
          return kvp.Key;
        }
      }

      return themeColorIndex;
    }

    #endregion "Private methods"

  }
}
