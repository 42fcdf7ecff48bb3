/*
 * Keeps a PowerPoint map, a group of region shapes tagged with IDs, in step with an Excel
 * worksheet that holds one row per region with its fill colour, line colour, pattern and label.
 * PopulateSheet writes the headings and sample rows, GetColorsAndLabels reads the cell interiors
 * back through an add-in macro into per-ID dictionaries, and UpdateMap compares them with the
 * previous read, deletes shapes for removed rows, creates or rewrites label shapes, recolours
 * regions and regroups the map when needed. SetTag then saves the workbook and stores its bytes as
 * base64 pieces in shape tags. All state is static and shared, and flags such as updating and
 * changingPptSelection keep the PowerPoint event handlers from closing Excel while this code
 * changes the slide itself. Excel calls are wrapped by TryInvokeExcel, which retries when Excel
 * reports itself busy.
 */
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.MapWizard;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MO = Microsoft.Office.Core;
using O = Microsoft.Office.Interop.PowerPoint;
using X = Microsoft.Office.Interop.Excel;

namespace telteZo.Modules.MapWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public static partial class MapWizardManager
    {
        #region Properties

        /// <summary>
        /// Every PowerPoint call here goes through the application object held by
        /// PowerPointHelpers, read again on each access.
        /// </summary>
        private static O.Application PptApp => PowerPointHelpers.PptApp;

#pragma warning disable CA1416

        #endregion Properties

        #region Variables

        #region Private variables

        /// <summary>
        /// Localised strings for the sheet headings: ColumnX, FillColor, LineColor and Label.
        /// </summary>
        private static CustomizableResourceManager resources = new(typeof(telteZo.Resources.Modules.MapWizard.MapWizard));
        /// <summary>
        /// Excel application that hosts the data workbook. Its window handle is xlHwnd, and it is
        /// the session that runs the add-in macro in GetColorsAndLabels.
        /// </summary>
        private static X.Application xlApp;
        /// <summary>
        /// Workbook holding the map data. SetTag saves it, to tempPath when it has no path yet, and
        /// CloseExcelFromPowerPoint closes it without a save prompt.
        /// </summary>
        private static X.Workbook xls;
        /// <summary>
        /// Worksheet that PopulateSheet writes and GetColorsAndLabels reads. Row 1 is the heading
        /// and column 1 holds the region ID.
        /// </summary>
        private static X._Worksheet sht;
        /// <summary>
        /// File that SetTag reads back after saving, to copy the workbook bytes into the tags of
        /// tagShp.
        /// </summary>
        private static string tempPath;
        /// <summary>
        /// Group shape holding the map regions, labels and data shape. UpdateMap gets the slide
        /// through its Parent, the selection handler keeps Excel open only while this shape alone
        /// is selected, and UpdateGroup replaces it with a new group object.
        /// </summary>
        private static O.Shape mapWizardShp;
        private static O.Shape oleShp;
        /// <summary>
        /// Shape whose Tags receive the workbook as base64 pieces in SetTag.
        /// </summary>
        private static O.Shape tagShp;
        private static MO.CommandBars cmdBars;

        /// <summary>
        /// Suffix in the names of label shapes and of the data shape, which UpdateGroup uses to
        /// find them on the slide by name.
        /// </summary>
        private static string mapId;
        /// <summary>
        /// Number of data columns between the ID column and the colour columns. PopulateSheet
        /// writes headings in columns 2 to numCols + 1 and sample values in the same span.
        /// </summary>
        private static int numCols;
        /// <summary>
        /// One-based sheet column indexes of the fill colour, line colour and label columns.
        /// PopulateSheet writes their headings, and GetColorsAndLabels reads colours and labels
        /// from them.
        /// </summary>
        private static int fillColumn;
        private static int lineColumn;
        private static int labelColumn;

        /// <summary>
        /// Sample rows keyed by region ID; each array holds the values for the data columns in
        /// order. PopulateSheet writes them only into a sheet that has nothing below the heading.
        /// </summary>
        private static Dictionary<string, string[]> columns;

        /// <summary>
        /// Current read of the sheet, keyed by region ID and rebuilt by each GetColorsAndLabels
        /// call. A null fill colour makes UpdateMap hide that region's fill.
        /// </summary>
        private static Dictionary<string, int?> fillColors;
        /// <summary>
        /// Pattern per ID, as converted by XlPatternToMsoPatternType.
        /// </summary>
        private static Dictionary<string, MsoPatternType> fillPatterns;
        /// <summary>
        /// Pattern back colour per ID; null when the sheet gave none, which leaves the shape's
        /// BackColor as it is.
        /// </summary>
        private static Dictionary<string, int?> fillPatternColors;
        /// <summary>
        /// Line colour per ID; a null value makes UpdateMap hide the line.
        /// </summary>
        private static Dictionary<string, int?> lineColors;
        /// <summary>
        /// Label text per ID, empty when the label cell is blank. Its keys are the IDs of every row
        /// with a non-blank ID, so it also decides which regions still exist.
        /// </summary>
        private static Dictionary<string, string> labels;

        /// <summary>
        /// Previous read, moved here by GetColorsAndLabels before it starts a new one. UpdateMap
        /// compares against these when called with all set to false.
        /// </summary>
        private static Dictionary<string, int?> lastFillColors;
        private static Dictionary<string, MsoPatternType> lastFillPatterns;
        private static Dictionary<string, int?> lastFillPatternColors;
        private static Dictionary<string, int?> lastLineColors;
        private static Dictionary<string, string> lastLabels;

        /// <summary>
        /// The entries UpdateMap applies to shapes: either the whole current read or only the keys
        /// whose values differ from the previous read.
        /// </summary>
        private static Dictionary<string, int?> changedFillColors;
        private static Dictionary<string, MsoPatternType> changedFillPatterns;
        private static Dictionary<string, int?> changedFillPatternColors;
        private static Dictionary<string, int?> changedLineColors;
        private static Dictionary<string, string> changedLabels;
        /// <summary>
        /// Region shapes per ID. An ID can own several shapes, and all of them are recoloured or
        /// deleted together.
        /// </summary>
        private static Dictionary<string, List<O.Shape>> mapShapes;
        /// <summary>
        /// At most one label shape per ID, named with MAP_WIZARD_LABEL_PREFIX, the ID and mapId.
        /// </summary>
        private static Dictionary<string, O.Shape> labelShapes;
        /// <summary>
        /// IDs that had shapes but no longer have a sheet row, worked out anew on each UpdateMap
        /// call.
        /// </summary>
        private static List<string> deletedIds;

        #endregion Private variables

        #region Public variables

        public const string MAP_WIZARD_DATASHEET = "rendavoMapWizardDataSheet";
        public const string MAP_WIZARD_DATA = "rendavoMapWizardData";
        /// <summary>
        /// Base name of the tags that hold the workbook. The first piece uses the name as it is,
        /// later pieces add _1, _2 and so on, and SetTag deletes every tag whose name starts with
        /// it before writing.
        /// </summary>
        public const string MAP_WIZARD_DATA_TAG = "RENDAVO_MAPWIZARD_DATA";

        #endregion Public variables

        #region Others

        /// <summary>
        /// Tag name on each region shape whose trimmed value is the region ID matched against the
        /// sheet.
        /// </summary>
        private const string MAP_WIZARD_ID = "rendavo_MapWizard_ID";
        private const string MAP_WIZARD_SHAPE_PREFIX = "rendavo_";
        /// <summary>
        /// Start of each label shape's name.
        /// </summary>
        private const string MAP_WIZARD_LABEL_PREFIX = "rendavo_L_";

        private const char COLUMN_SEPARATOR = '\\';

        /// <summary>
        /// Add-in workbook opened from the program folder while GetColorsAndLabels runs; the macro
        /// named in XLAM_SUB is run from it through xlApp.Run.
        /// </summary>
        private const string XLAM = "rendavoMapWizard.xlam";
        private const string XLAM_SUB = "rendavoMapWizard.xlam!WriteInteriorPropertyToSheet";

        /// <summary>
        /// Window handles of PowerPoint and Excel, used to move focus between them, to post the
        /// Enter key to Excel and, in IsExcel, to test whether the Excel window still exists.
        /// </summary>
        private static IntPtr pptHwnd;
        private static IntPtr xlHwnd;

        /// <summary>
        /// Window positions as they were before SplitScreen arranged the two windows.
        /// </summary>
        private static WINDOWPLACEMENT pptPlacement;
        private static WINDOWPLACEMENT xlPlacement;

        /// <summary>
        /// While set, UpdateMap returns at once, the selection handler does nothing and closing the
        /// presentation is cancelled.
        /// </summary>
        private static bool initializing = false;
        /// <summary>
        /// True for the whole of UpdateMap, so UpdateMap cannot run again inside itself and the
        /// event handlers ignore the selection and shape changes it causes.
        /// </summary>
        private static bool updating = false;
        /// <summary>
        /// Set by UpdateGroup while it unselects, ungroups and regroups shapes, so the selection
        /// handler does not read those changes as the user leaving the map.
        /// </summary>
        private static bool changingPptSelection = false;
        /// <summary>
        /// Set while CloseExcelFromPowerPoint runs. The handlers skip re-entry, and UpdateMap then
        /// does not move focus back to Excel.
        /// </summary>
        private static bool closingExcelFromPowerPoint = false;
        /// <summary>
        /// When set, UpdateMap keeps the dictionaries from the last read instead of reading the
        /// sheet, and skips SetTag and the refocus on Excel.
        /// </summary>
        private static bool closingExcelFromExcel = false;

        private enum Version
        {
            New = 1,
            Old = 2
        }

        #endregion Others

        /// <summary>
        /// Win32 PostMessage queues a message for a window and returns without waiting for it to be
        /// handled.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);

        /// <summary>
        /// WM_KEYDOWN with VK_RETURN and a repeat count of 1 in lParam is what UpdateMap posts to
        /// Excel.
        /// </summary>
        private const uint WM_KEYDOWN = 0x0100;
        private const uint VK_RETURN = 0x0D; // Virtual key code for Enter

        #endregion Variables

        #region Methods

        /// <summary>
        /// Freeze the first column and row
        /// </summary>
        private static void FreezePanes()
        {
            // Splitting at column 1 and row 1 and then freezing keeps the ID column and heading
            // row in view while scrolling. A failure is logged rather than thrown, and the window
            // object is still released.
            X.Window xlwnd = null;
            try
            {
                // ActiveWindow is the workbook window shown at this moment, so the freeze applies
                // to the sheet active in it.
                xlwnd = xlApp.ActiveWindow;
                TryInvokeExcel(() =>
                {
                    xlwnd.SplitColumn = 1;
                    xlwnd.SplitRow = 1;
                    xlwnd.FreezePanes = true;
                }, throwUnexpectedExceptions: false);
            }
            finally
            {
                if (xlwnd != null) { Marshal.ReleaseComObject(xlwnd); }
            }
        }

        /// <summary>
        /// Makes the Excel color scheme identical to that of the PowerPoint presentation
        /// </summary>
        private static void ApplyColorScheme(X.Workbook xls)
        {
            MO.OfficeTheme xlTheme = null;
            MO.ThemeColorScheme xlColors = null;
            try
            {
                xlTheme = xls.Theme;
                xlColors = xlTheme.ThemeColorScheme;
                // PowerPoint theme colours keyed by theme colour index; slots not found in it keep
                // their current Excel colour.
                var colors = PowerPointHelpers.GetThemeColors();
                // Walks every scheme slot from Dark1 through FollowedHyperlink in enum order.
                for (MO.MsoThemeColorSchemeIndex i = MO.MsoThemeColorSchemeIndex.msoThemeDark1; i <= MO.MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink; i++)
                {
                    // Each slot has its own try block, so a slot that fails is logged and the rest
                    // are still set.
                    MO.ThemeColor xlClr = null;
                    try
                    {
                        xlClr = xlColors.Colors(i);
                        // Hyperlink colours and dark/light 1 are fixed values. Only the other
                        // slots follow the presentation theme.
                        if (i == MO.MsoThemeColorSchemeIndex.msoThemeHyperlink || i == MO.MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink)
                        {
                            xlClr.RGB = ColorTranslator.ToOle(Color.FromArgb(192, 42, 38));
                        }
                        else if (i == MO.MsoThemeColorSchemeIndex.msoThemeDark1)
                        {
                            xlClr.RGB = ColorTranslator.ToOle(Color.Black);
                        }
                        else if (i == MO.MsoThemeColorSchemeIndex.msoThemeLight1)
                        {
                            xlClr.RGB = ColorTranslator.ToOle(Color.White);
                        }
                        else
                        {
                            // The scheme indices before Accent1 are shifted by 12 into the theme
                            // colour index used by the PowerPoint colour lookup. Accent indices
                            // are used as they are.
                            MO.MsoThemeColorIndex j = (MO.MsoThemeColorIndex)(i < MO.MsoThemeColorSchemeIndex.msoThemeAccent1 ? xlClr.ThemeColorSchemeIndex + 12 : xlClr.ThemeColorSchemeIndex);
                            // For example Dark2 has scheme index 3, so it looks up theme colour
                            // index 15, msoThemeColorText2, and Light2 looks up 16,
                            // msoThemeColorBackground2. Only these two reach the shift, since
                            // Dark1 and Light1 are set above.
                            if (colors.TryGetValue(j, out int clr))
                            {
                                xlClr.RGB = clr;
                            }
                        }
                    }
                    catch (Exception err) { UiHelpers.LogError(err); }
                    finally
                    {
                        if (xlClr != null) { Marshal.ReleaseComObject(xlClr); }
                    }
                }
            }
            catch (Exception err)
            {
                UiHelpers.LogError(err);
            }
            finally
            {
                if (xlColors != null) { Marshal.ReleaseComObject(xlColors); }
                if (xlTheme != null) { Marshal.ReleaseComObject(xlTheme); }
            }
        }

        /// <summary>
        /// Writes data to cells in the Excel worksheet.
        /// </summary>
        private static void PopulateSheet(string[] headings, int initialFillColor, int initialLineColor)
        {
            // Every COM object taken below is held in its own variable so the finally block can
            // release it whether or not a step fails; an error is logged and the remaining setup
            // steps are skipped.
            X.Range rng = null;
            X.Range rng2 = null;
            X.Range rng3 = null;
            X.Range rng4 = null;
            X.Range firstCol = null;
            X.Interior xlInt = null;
            X.Range firstRow = null;
            X.Interior rowInt = null;
            X.Font rowFont = null;
            X.Range used = null;
            X.Range usedRows = null;
            X.Range colRng = null;
            X.Range colRng2 = null;
            X.Range colRng3 = null;
            X.Interior intRng2 = null;
            X.Range colRng4 = null;
            X.Interior intRng3 = null;

            try
            {
                // Column 1 is always headed ID; the data headings follow from column 2.
                rng = sht.Cells[1, 1];
                rng.Value = "ID";
                // One heading per data column, in columns 2 to numCols + 1.
                for (int i = 0; i < numCols; i++)
                {
                    X.Range rng5 = null;
                    try
                    {
                        rng5 = sht.Cells[1, 2 + i];
                        if (headings != null && i < headings.Length)
                        {
                            rng5.Value = headings[i];
                        }
                        else
                        {
                            // When headings is null or shorter than numCols, the missing headings
                            // come from the localised ColumnX text with a 1-based number; with
                            // numCols 3 and two headings, the third heading is ColumnX formatted
                            // with 3.
                            rng5.Value = string.Format(resources.GetString("ColumnX"), i + 1);
                        }
                    }
                    finally
                    {
                        if (rng5 != null) { Marshal.ReleaseComObject(rng5); }
                    }
                }

                // The colour and label headings are written after the data headings, so they
                // replace a data heading if one of these indexes falls in columns 2 to numCols +
                // 1.
                rng2 = sht.Cells[1, fillColumn];
                rng2.Value = resources.GetString("FillColor");
                rng3 = sht.Cells[1, lineColumn];
                rng3.Value = resources.GetString("LineColor");
                rng4 = sht.Cells[1, labelColumn];
                rng4.Value = resources.GetString("Label");

                // The ID column and heading row share one light grey fill, and the heading row is
                // bold.
                firstCol = sht.Columns[1];
                xlInt = firstCol.Interior;
                xlInt.Color = ColorTranslator.ToOle(Color.FromArgb(220, 220, 220));

                firstRow = sht.Rows[1];
                rowInt = firstRow.Interior;
                rowFont = firstRow.Font;
                rowFont.Bold = MO.MsoTriState.msoTrue;
                rowInt.Color = ColorTranslator.ToOle(Color.FromArgb(220, 220, 220));

                // For a sheet with only headings in A1:F1, used.Row is 1 and usedRows.Count is 1,
                // giving 2, so the sample rows are written; with data down to row 5 the sum is 6
                // and the existing rows stay.
                used = sht.UsedRange;
                usedRows = used.Rows;
                // The sample rows are written only when the used range ends at row 1, meaning only
                // the heading exists. An existing sheet keeps its data.
                if (used.Row + usedRows.Count == 2)
                {
                    // One array row per ID and one column for the ID plus each data column; a
                    // sample row shorter than numCols leaves its later cells null, so those cells
                    // stay empty.
                    var vals = new object[columns.Keys.Count, numCols + 1];
                    var i = 0;
                    // IDs are written in key order, so the sample rows come out sorted by ID.
                    foreach (var c in columns.OrderBy(d => d.Key))
                    {
                        vals[i, 0] = c.Key;
                        for (int j = 0; j < c.Value.Length; j++)
                        {
                            vals[i, 1 + j] = c.Value[j];
                        }
                        i++;
                    }
                    // The column letter is computed from 65 ('A') plus numCols. With 3 data
                    // columns the range is A2:D(n+1). This only works while numCols stays below
                    // 26.
                    colRng = sht.Range["A2:" + ((char)(65 + numCols)).ToString() + (columns.Keys.Count + 1).ToString()];

                    // colRng starts at column A, so its column indexes match sheet column indexes.
                    colRng2 = colRng.Columns[1];
                    // IDs are formatted as text before the values are written, so numeric-looking
                    // IDs keep leading zeros.
                    colRng2.NumberFormat = "@";

                    // The whole block is written in one call from the 2D array.
                    colRng.Value = vals;

                    // The fill and line columns of the new rows get the starting colours; these
                    // interiors are what GetColorsAndLabels later reads as each region's colours.
                    colRng3 = colRng.Columns[fillColumn];
                    intRng2 = colRng3.Interior;
                    intRng2.Color = initialFillColor;

                    colRng4 = colRng.Columns[lineColumn];
                    intRng3 = colRng4.Interior;
                    intRng3.Color = initialLineColor;
                }
                // The filter is added only once, because calling AutoFilter again would switch it
                // off.
                if (sht.AutoFilter == null)
                {
                    // AutoFilter on A1 applies to the current region around that cell, the heading
                    // row and the data below it.
                    dynamic firstCell = sht.Cells[1, 1];
                    firstCell.AutoFilter();
                    Marshal.ReleaseComObject(firstCell);
                }

                // AutoFit runs on the columns of the used range, so headings and values set the
                // widths before the colour columns get their extra 4 characters.
                sht.UsedRange.Columns.AutoFit();
                // Extra width is added to the colour columns after AutoFit, since those cells hold
                // colour fills rather than text.
                dynamic col = sht.Columns[fillColumn];
                col.ColumnWidth += 4;

                col = sht.Columns[lineColumn];
                col.ColumnWidth += 4;
            }
            catch (Exception err) { UiHelpers.LogError(err); }
            finally
            {
                // Child objects are released before the ranges they came from.
                if (rowInt != null) { Marshal.ReleaseComObject(rowInt); }
                if (rowFont != null) { Marshal.ReleaseComObject(rowFont); }
                if (intRng2 != null) { Marshal.ReleaseComObject(intRng2); }
                if (intRng3 != null) { Marshal.ReleaseComObject(intRng3); }
                if (xlInt != null) { Marshal.ReleaseComObject(xlInt); }
                if (colRng4 != null) { Marshal.ReleaseComObject(colRng4); }
                if (colRng3 != null) { Marshal.ReleaseComObject(colRng3); }
                if (colRng2 != null) { Marshal.ReleaseComObject(colRng2); }
                if (colRng != null) { Marshal.ReleaseComObject(colRng); }
                if (firstRow != null) { Marshal.ReleaseComObject(firstRow); }
                if (firstCol != null) { Marshal.ReleaseComObject(firstCol); }
                if (usedRows != null) { Marshal.ReleaseComObject(usedRows); }
                if (used != null) { Marshal.ReleaseComObject(used); }
                if (rng4 != null) { Marshal.ReleaseComObject(rng4); }
                if (rng3 != null) { Marshal.ReleaseComObject(rng3); }
                if (rng2 != null) { Marshal.ReleaseComObject(rng2); }
                if (rng != null) { Marshal.ReleaseComObject(rng); }
            }
        }

        private static void SetExcelCalculationToManual(X.Application xlApp)
        {
            // Returns without action for a null application. Failures are logged and not thrown.
            if (xlApp == null)
            {
                return;
            }
            TryInvokeExcel(() =>
            {
                // Wait cursor, no screen updates and manual calculation, undone in reverse order
                // by SetExcelCalculationToAutomatic.
                xlApp.Cursor = X.XlMousePointer.xlWait;
                xlApp.ScreenUpdating = false;
                xlApp.Calculation = X.XlCalculation.xlCalculationManual;
            }, throwUnexpectedExceptions: false);
        }

        private static void SetExcelCalculationToAutomatic(X.Application xlApp)
        {
            if (xlApp == null)
            {
                return;
            }
            TryInvokeExcel(() =>
            {
                // Calculation is switched back first, then screen updates and the normal cursor,
                // the reverse of the manual setup.
                xlApp.Calculation = X.XlCalculation.xlCalculationAutomatic;
                xlApp.ScreenUpdating = true;
                xlApp.Cursor = X.XlMousePointer.xlDefault;
            }, throwUnexpectedExceptions: false);
        }

        private static bool TryInvokeExcel(Action action, bool throwUnexpectedExceptions = true)
        {
            // Runs the action up to 10 times. Only the busy COM error leads to another try after a
            // 50 ms pause, so the waits add up to half a second at most. Returns true on the first
            // success and false once the tries run out or an unexpected COM error is logged;
            // exceptions other than COMException are not caught and always reach the caller.
            int n = 0;
            while (n < 10)
            {
                n++;
                try
                {
                    action();
                    return true;
                }
                catch (COMException coex) //Prefer this catch to RejectedExecutionException
                {                         //Because it contains an actual COMException
                    // This error code is the one retried as a busy rejection.
                    if (coex.ErrorCode == -2146777998)
                    {
                        UiHelpers.LogError(coex);
                        UiHelpers.LogError("Retrying in 50ms (" + n.ToString() + ")");
                        // The same action runs again after the pause.
                        Thread.Sleep(50);
                    }
                    else
                    {
                        if (throwUnexpectedExceptions)
                        {
                            // With throwUnexpectedExceptions true, any other COM error goes to the
                            // caller at once, without a retry.
                            throw;
                        }
                        else
                        {
                            UiHelpers.LogError(coex);
                            break;
                        }
                    }
                }
            }
            // Reached after 10 busy failures, or after the break for a logged unexpected error.
            return false;
        }

        #region EventListeners

        /// <summary>
        /// Quits the Excel session (from PowerPoint)
        /// </summary>
        private static void PptApp_PresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            // Closing the presentation is cancelled while a setup or update is running, so the COM
            // objects used are not torn down mid-way.
            if (initializing || updating)
            {
                // Setting Cancel keeps the presentation open.
                Cancel = true;
                return;
            }
            // Re-entry is skipped when a close is already running from either side.
            if (closingExcelFromExcel || closingExcelFromPowerPoint)
            {
                return;
            }
            // Before the presentation closes, the map is updated and the Excel workbook closed.
            CloseExcelFromPowerPoint();
        }

        /// <summary>
        /// Quits the Excel session if the MapWizard group is deselected (from PowerPoint)
        /// </summary>
        private static void PptApp_WindowSelectionChange(Selection sel)
        {
            // The handler ignores selection changes that this class makes itself. Keeping only the
            // map group selected keeps Excel open; any other selection closes it.
            if (changingPptSelection || initializing || updating || closingExcelFromExcel || closingExcelFromPowerPoint)
            {
                return;
            }
            // Any selection that is not exactly the map group closes Excel, including a
            // multi-shape selection that contains it.
            O.ShapeRange rng = null;
            O.Shape shp = null;
            try
            {
                // A selection without shapes can throw here; the catch then falls through to
                // closing Excel.
                rng = sel.ShapeRange;
                if (rng.Count == 1)
                {
                    shp = rng[1];
                    // The comparison is by object reference with the stored group shape.
                    if (shp == mapWizardShp)
                    {
                        return;
                    }
                }
            }
            catch { } //Throws a ApplicationException if slide editor is closed while group is selected and new map is created around it
            finally
            {
                if (shp != null) { Marshal.ReleaseComObject(shp); }
                if (rng != null) { Marshal.ReleaseComObject(rng); }
            }
            // Also reached when reading the selection throws, since the catch below the try does
            // not return.
            CloseExcelFromPowerPoint();
        }

        #endregion EventListeners

        #region General

        /// <summary>
        /// Quits the Excel session (from PowerPoint)
        /// </summary>
        private static void CloseExcelFromPowerPoint()
        {
            // If the Excel window is already gone, there is no workbook to update or close, so
            // only CleanUp runs.
            if (!IsExcel())
            {
                CleanUp();
                return;
            }
            // Raised before UpdateMap, so the update leaves focus on PowerPoint, and the handlers
            // that fire while the workbook closes return without closing again.
            closingExcelFromPowerPoint = true;
            X.Workbooks wbs = null;
            try
            {
                // The map is brought fully up to date before the workbook closes, so the last
                // edits reach the slide.
                UpdateMap(all: true);
                // An unexpected COM error from Close is thrown here and logged by the catch below.
                TryInvokeExcel(() =>
                {
                    // Marking the workbook as saved lets Close go ahead without a save prompt.
                    xls.Saved = true;
                    xls.Close();
                });
                wbs = xlApp.Workbooks;
                // CleanUp runs only once the closed workbook is no longer found among the open
                // workbooks.
                bool exists = true;
                // Each workbook object from the enumeration is released right after its check.
                foreach (X.Workbook wb in wbs)
                {
                    try
                    {
                        if (ReferenceEquals(wb, xls))
                        {
                            exists = false;
                            break;
                        }
                    }
                    finally { Marshal.ReleaseComObject(wb); }
                }
                if (exists) { CleanUp(); }
            }
            catch (Exception err) { UiHelpers.LogError(err); }
            finally
            {
                // Cleared in finally, so a failed close does not leave the handlers blocked.
                closingExcelFromPowerPoint = false;
                if (wbs != null) { Marshal.ReleaseComObject(wbs); }
            }
        }

        /// <summary>
        /// Splits the screen (from both PowerPoint and Excel)
        /// </summary>
        private static void SplitScreen()
        {
            // The placements are read before the split, so they hold each window's position from
            // before SplitScreen moved it.
            pptPlacement = WindowHelpers.GetPlacement(pptHwnd);
            xlPlacement = WindowHelpers.GetPlacement(xlHwnd);
            WindowHelpers.SplitScreen(pptHwnd, xlHwnd);
        }

        #endregion General

        #region Synch

        /// <summary>
        /// Update Excel values to PowerPoint
        /// </summary>
        public static void UpdateMap(bool all = true)
        {
            // This guard stops the update from running again while it is already running or the
            // map is being set up.
            if (initializing || updating)
            {
                return;
            }
            // With all set to true every region and label is rewritten from the current read; with
            // false only values that differ from the previous read are applied. Removed rows are
            // handled in both cases.
            O.Slide sld = null;
            try
            {
                //throws a COM exception if the Map Wizard Group is the only remaining item in the slide
                //after the only other item is deleted (Excel and PowerPoint both updating each other at the same time)
                sld = mapWizardShp.Parent;
            }
            catch (COMException err) when (err.ErrorCode == -2146827864) { return; }

            // The updating flag suppresses the selection and close handlers while shapes are being
            // deleted and regrouped.
            updating = true;
            try
            {
                // The wait cursor is reset to the default in the finally block.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // Text typed into a cell is not in the cell's value until the edit ends, so
                    // Enter is posted to Excel when it is in edit mode; any error from this check
                    // is ignored.
                    if (ExcelHelpers.IsEditing(xlApp))
                    {
                        //Send Enter key to complete the edit
                        PostMessage(xlHwnd, WM_KEYDOWN, (UIntPtr)VK_RETURN, (IntPtr)1);
                    }
                }
                catch (Exception) { }

                // While Excel is closing itself, the sheet is not read, and the dictionaries from
                // the last read are used.
                if (!closingExcelFromExcel)
                {
                    GetColorsAndLabels();
                }

                //get a sub-group of changed items
                if (all)
                {
                    // The changed dictionaries then point at the same objects as the current read,
                    // not copies.
                    changedFillColors = fillColors;
                    changedFillPatterns = fillPatterns;
                    changedFillPatternColors = fillPatternColors;
                    changedLineColors = lineColors;
                    changedLabels = labels;
                }
                else
                {
                    // A key counts as changed when it is new or its value differs from the
                    // previous read. Keys that disappear are not caught here; deletedIds below
                    // handles them.
                    changedFillColors = fillColors.Where(d => !(lastFillColors.ContainsKey(d.Key) && lastFillColors[d.Key] == d.Value)).ToDictionary(d => d.Key, d => d.Value);
                    // For example, if the last read had A at 255 and B at 0 and the new read has A
                    // at 255, B at 65280 and C at 0, the changed fill colours are B and C. The
                    // same test runs for each of the other properties.
                    changedFillPatterns = fillPatterns.Where(d => !(lastFillPatterns.ContainsKey(d.Key) && lastFillPatterns[d.Key] == d.Value)).ToDictionary(d => d.Key, d => d.Value);
                    changedFillPatternColors = fillPatternColors.Where(d => !(lastFillPatternColors.ContainsKey(d.Key) && lastFillPatternColors[d.Key] == d.Value)).ToDictionary(d => d.Key, d => d.Value);
                    changedLineColors = lineColors.Where(d => !(lastLineColors.ContainsKey(d.Key) && lastLineColors[d.Key] == d.Value)).ToDictionary(d => d.Key, d => d.Value);
                    changedLabels = labels.Where(d => !(lastLabels.ContainsKey(d.Key) && lastLabels[d.Key] == d.Value)).ToDictionary(d => d.Key, d => d.Value);
                }

                // An ID whose row was removed from the sheet no longer appears in labels, so its
                // shapes are deleted.
                deletedIds = mapShapes.Keys.Except(labels.Keys).ToList();

                // Nothing is done in PowerPoint when no property changed and no row was removed.
                if (changedFillColors.Count + changedFillPatterns.Count + changedFillPatternColors.Count + changedLineColors.Count + changedLabels.Count + deletedIds.Count > 0)
                {
                    // PowerPoint is brought to the front before its shapes change; focus goes back
                    // to Excel at the end.
                    WindowHelpers.SetForegroundWindow(pptHwnd);
                    // Becomes true only when a label shape is newly added, the one case that
                    // rebuilds the group.
                    bool createdNewLabel = false;
                    try
                    {
                        //add or remove label shapes first
                        //so that all shapes can be regrouped without changing the group shape object

                        //delete all shapes that should no longer be in the map
                        foreach (var id in deletedIds)
                        {
                            // deletedIds holds every mapShapes key missing from labels; with
                            // mapShapes keys A, B, C and labels A, B it is just C. Both the region
                            // shapes and the label for that ID go.
                            if (mapShapes.TryGetValue(id, out List<O.Shape> shps))
                            {
                                foreach (var shp in shps)
                                {
                                    // Each shape is deleted from the slide and then its COM object
                                    // released.
                                    shp.Delete();
                                    Marshal.ReleaseComObject(shp);
                                }
                                mapShapes.Remove(id);
                            }
                            if (labelShapes.TryGetValue(id, out O.Shape lbl))
                            {
                                lbl.Delete();
                                Marshal.ReleaseComObject(lbl);
                                labelShapes.Remove(id);
                            }
                        }

                        //get coordinates of Aggregate shapes
                        var aggcoords = new Dictionary<string, RectangleF>();
                        // Each group item is visited to find the largest shape of every ID whose
                        // label changed; the tags and shape objects are released after each check.
                        List<O.Shape> pici = PowerPointHelpers.GetGroupItems(mapWizardShp);
                        foreach (O.Shape pi in pici)
                        {
                            var tags = pi.Tags;
                            // Every group item is read for the ID tag, and the value is trimmed
                            // before lookup.
                            var id = tags[MAP_WIZARD_ID].Trim();
                            // For each ID whose label changed, the largest-area shape in the group
                            // is kept. The label is centred on that shape.
                            if (changedLabels.ContainsKey(id))
                            {
                                // For an ID with shapes of 10 by 20 and 30 by 5, the areas are 200
                                // and 150, so the first shape's box is kept and the label sits at
                                // its centre.
                                if (aggcoords.TryGetValue(id, out RectangleF value))
                                {
                                    if (pi.Width * pi.Height > value.Width * value.Height)
                                    {
                                        value = new RectangleF(pi.Left, pi.Top, pi.Width, pi.Height);
                                        aggcoords[id] = value;
                                    }
                                }
                                else
                                {
                                    value = new RectangleF(pi.Left, pi.Top, pi.Width, pi.Height);
                                    aggcoords.Add(id, value);
                                }
                            }
                            Marshal.ReleaseComObject(tags); Marshal.ReleaseComObject(pi);
                        }

                        // This block runs only when some label text differs, or for every label
                        // when all is true.
                        if (changedLabels.Count > 0)
                        {
                            //create new label shapes
                            var sldshps = sld.Shapes;
                            // newShp is made before the sample is styled, so it still holds the
                            // earlier default style. Its SetShapesDefaultProperties call after the
                            // loop puts that earlier default back.
                            var newShp = sldshps.AddShape(MO.MsoAutoShapeType.msoShapeRectangle, -10, -10, 5, 5);
                            // sampleShp is styled with the label look and made the slide default,
                            // so every shape added below starts with 8 pt black text, no bullet,
                            // no fill or line, no margins and a shape that grows to fit its text.
                            // Both helper shapes sit off the slide at negative positions.
                            var sampleShp = sldshps.AddShape(MO.MsoAutoShapeType.msoShapeRectangle, -20, -20, 5, 5);
                            var tfRng = sampleShp.TextFrame2;
                            MO.TextRange2 tRng = tfRng.TextRange;
                            tRng.Text = "_";
                            //Set same font characteristics as in the Excel label function
                            MO.Font2 fnt = tRng.Font;
                            // Each property is written only when it differs from the current
                            // value.
                            if (fnt.Size != 8) { fnt.Size = 8; }
                            if (fnt.Bold != MO.MsoTriState.msoFalse) { fnt.Bold = MO.MsoTriState.msoFalse; }
                            MO.FillFormat fil = fnt.Fill;
                            MO.ColorFormat clr = fil.ForeColor;
                            if (clr.RGB != 0) { clr.RGB = 0; }
                            Marshal.ReleaseComObject(clr);
                            Marshal.ReleaseComObject(fil);
                            Marshal.ReleaseComObject(fnt);
                            if (tfRng.WordWrap != MO.MsoTriState.msoFalse) { tfRng.WordWrap = MO.MsoTriState.msoFalse; }
                            if (tfRng.AutoSize != MO.MsoAutoSize.msoAutoSizeShapeToFitText) { tfRng.AutoSize = MO.MsoAutoSize.msoAutoSizeShapeToFitText; }
                            if (tfRng.MarginBottom != 0) { tfRng.MarginBottom = 0; }
                            if (tfRng.MarginTop != 0) { tfRng.MarginTop = 0; }
                            if (tfRng.MarginLeft != 0) { tfRng.MarginLeft = 0; }
                            if (tfRng.MarginRight != 0) { tfRng.MarginRight = 0; }
                            if (tfRng.VerticalAnchor != MO.MsoVerticalAnchor.msoAnchorMiddle) { tfRng.VerticalAnchor = MO.MsoVerticalAnchor.msoAnchorMiddle; }
                            MO.ParagraphFormat2 pf = tRng.ParagraphFormat;
                            MO.BulletFormat2 blft = pf.Bullet;
                            if (pf.Alignment != MO.MsoParagraphAlignment.msoAlignCenter) { pf.Alignment = MO.MsoParagraphAlignment.msoAlignCenter; }
                            if (blft.Visible != MO.MsoTriState.msoFalse) { blft.Visible = MO.MsoTriState.msoFalse; }
                            Marshal.ReleaseComObject(pf);
                            Marshal.ReleaseComObject(blft);
                            Marshal.ReleaseComObject(tRng);
                            Marshal.ReleaseComObject(tfRng);
                            var flrat = sampleShp.Fill;
                            if (flrat.Visible != MO.MsoTriState.msoFalse) { flrat.Visible = MO.MsoTriState.msoFalse; }
                            Marshal.ReleaseComObject(flrat);
                            var smplShpLine = sampleShp.Line;
                            if (smplShpLine.Visible != MO.MsoTriState.msoFalse) { smplShpLine.Visible = MO.MsoTriState.msoFalse; }
                            Marshal.ReleaseComObject(smplShpLine);
                            // From here, AddShape gives new shapes the label style; the sample is
                            // deleted once its style is the default.
                            sampleShp.SetShapesDefaultProperties();
                            sampleShp.Delete();
                            Marshal.ReleaseComObject(sampleShp);

                            foreach (var l in changedLabels)
                            {
                                string id = l.Key;
                                string lbl = l.Value;
                                O.Shape lblShp = null;
                                // lblShp stays null when the ID has no label shape yet.
                                labelShapes.TryGetValue(id, out lblShp);

                                // An empty label text deletes an existing label shape rather than
                                // leaving an empty box.
                                if (lbl.Length > 0)
                                {
                                    // aggcoords has an entry only for IDs with a tagged shape in
                                    // the group, so a label whose region is gone is deleted
                                    // instead of placed.
                                    if (aggcoords.TryGetValue(id, out RectangleF agg))
                                    {
                                        // A new label is added with zero size at the centre of the
                                        // stored box; for a box at left 100, top 50, 40 wide and
                                        // 20 high, that is 120, 60. AutoSize then grows it to fit
                                        // its text.
                                        if (lblShp == null)
                                        {
                                            //creates new label shape if does not exist
                                            lblShp = sldshps.AddShape(MO.MsoAutoShapeType.msoShapeRectangle, (agg.Left + agg.Right) / 2, (agg.Top + agg.Bottom) / 2, 0, 0);
                                            // The label name carries the map ID, so UpdateGroup
                                            // can find it by name when regrouping.
                                            lblShp.Name = MAP_WIZARD_LABEL_PREFIX + id + "_" + mapId;
                                            // Adding to labelShapes lets UpdateGroup include the
                                            // new label by name.
                                            labelShapes.Add(id, lblShp);
                                            createdNewLabel = true;
                                        }
                                        // The text is set both for new labels and for existing
                                        // labels whose text changed.
                                        MO.TextFrame2 tf2 = lblShp.TextFrame2;
                                        MO.TextRange2 tr2 = tf2.TextRange;
                                        tr2.Text = lbl;
                                        Marshal.ReleaseComObject(tr2);
                                        Marshal.ReleaseComObject(tf2);
                                    }
                                    else if (lblShp != null) //removes the label if its agg shape is gone
                                    {
                                        // Removed from labelShapes before deleting, so the regroup
                                        // names never include it.
                                        labelShapes.Remove(id);
                                        lblShp.Delete();
                                        Marshal.ReleaseComObject(lblShp);
                                    }
                                }
                                else if (lblShp != null) //removes the label if it has no text
                                {
                                    labelShapes.Remove(id);
                                    lblShp.Delete();
                                    Marshal.ReleaseComObject(lblShp);
                                }
                            }
                            // Puts back the default style that newShp carried from before the
                            // sample, then removes newShp.
                            newShp.SetShapesDefaultProperties();
                            newShp.Delete();
                            Marshal.ReleaseComObject(newShp);
                            Marshal.ReleaseComObject(sldshps);
                        }

                        if (changedFillColors.Count + changedFillPatterns.Count + changedFillPatternColors.Count + changedLineColors.Count > 0)
                        {
                            // Each ID with any changed fill, pattern, pattern colour or line is
                            // visited once; ToList takes the set before the loop starts.
                            foreach (string po in changedFillColors.Keys.Union(changedFillPatterns.Keys).Union(changedFillPatternColors.Keys).Union(changedLineColors.Keys).ToList())
                            {
                                // IDs with no region shapes are skipped.
                                if (mapShapes.TryGetValue(po, out List<O.Shape> shps))
                                {
                                    foreach (var pi in shps)
                                    {
                                        // A region with colour changes but no row in the sheet
                                        // loses its shapes instead of being recoloured.
                                        if (labels.ContainsKey(po))
                                        {
                                            //Fill
                                            if (changedFillColors.TryGetValue(po, out int? cc))
                                            {
                                                var fill = pi.Fill;
                                                // A null fill colour hides the fill; a value sets
                                                // the fore colour and makes the fill visible.
                                                if (!cc.HasValue)
                                                {
                                                    if (fill.Visible != MO.MsoTriState.msoFalse)
                                                    {
                                                        fill.Visible = MO.MsoTriState.msoFalse;
                                                    }
                                                }
                                                else
                                                {
                                                    var clr = fill.ForeColor;
                                                    // RGB is compared with the nullable value and
                                                    // written only when it differs.
                                                    if (clr.RGB != cc) { clr.RGB = (int)cc; }
                                                    if (fill.Visible != MO.MsoTriState.msoTrue)
                                                    {
                                                        fill.Visible = MO.MsoTriState.msoTrue;
                                                    }
                                                    Marshal.ReleaseComObject(clr);
                                                }
                                                Marshal.ReleaseComObject(fill);
                                            }

                                            //Fill pattern
                                            if (changedFillPatterns.TryGetValue(po, out MsoPatternType pca))
                                            {
                                                var fill = pi.Fill;
                                                // msoPatternMixed switches the shape back to a solid
                                                // fill. Patterned is called only when the pattern
                                                // actually differs.
                                                if (pca == MO.MsoPatternType.msoPatternMixed)
                                                {
                                                    fill.Solid();
                                                }
                                                else if (fill.Pattern != pca)
                                                {
                                                    fill.Patterned(pca);
                                                }
                                                Marshal.ReleaseComObject(fill);
                                            }

                                            //Fill pattern color
                                            if (pca != MO.MsoPatternType.msoPatternMixed && (changedFillPatternColors.TryGetValue(po, out int? cpc) || changedFillPatterns.ContainsKey(po) && fillPatternColors.TryGetValue(po, out cpc)))
                                            {
                                                // The back colour is written when the pattern colour
                                                // changed, or when the pattern changed, then using
                                                // the current fillPatternColors value. A null colour
                                                // leaves BackColor as it is.
                                                if (cpc.HasValue)
                                                {
                                                    var fill = pi.Fill;
                                                    var clr = fill.BackColor;
                                                    if (clr.RGB != cpc) { clr.RGB = (int)cpc; }
                                                    Marshal.ReleaseComObject(clr);
                                                    Marshal.ReleaseComObject(fill);
                                                }
                                            }

                                            //Line
                                            if (changedLineColors.TryGetValue(po, out int? clc))
                                            {
                                                var line = pi.Line;
                                                // Line colour follows the same rule as fill: null
                                                // hides the line, a value sets and shows it.
                                                if (!clc.HasValue)
                                                {
                                                    if (line.Visible != MO.MsoTriState.msoFalse)
                                                    {
                                                        line.Visible = MO.MsoTriState.msoFalse;
                                                    }
                                                }
                                                else
                                                {
                                                    var clr = line.ForeColor;
                                                    if (clr.RGB != clc) { clr.RGB = (int)clc; }
                                                    if (line.Visible != MO.MsoTriState.msoTrue)
                                                    {
                                                        line.Visible = MO.MsoTriState.msoTrue;
                                                    }
                                                    Marshal.ReleaseComObject(clr);
                                                }
                                                Marshal.ReleaseComObject(line);
                                            }
                                        }
                                        else
                                        {
                                            if (mapShapes.TryGetValue(po, out List<O.Shape> shps2))
                                            {
                                                foreach (O.Shape pi2 in shps2)
                                                {
                                                    pi2.Delete();
                                                    Marshal.ReleaseComObject(pi2);
                                                }
                                                mapShapes.Remove(po);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The map is regrouped only when a new label was created. Deletions and
                        // recolours keep the existing group.
                        if (createdNewLabel) { UpdateGroup(sld); sld = null; }

                        // The workbook is not saved back to tags while Excel itself is closing.
                        if (!closingExcelFromExcel) { SetTag(); }
                    }
                    catch (Exception err) { UiHelpers.LogError(err); }
                    // Focus goes back to Excel after the update, unless either side is closing.
                    if (!closingExcelFromPowerPoint && !closingExcelFromExcel) { WindowHelpers.FocusWindow(xlHwnd); }
                }
            }
            finally
            {
                // Cleared even on failure, so later updates and handler calls are not blocked.
                updating = false;
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // UpdateGroup releases the slide when it runs, and sld is set to null after that
                // call, so the slide is released only once.
                if (sld != null) { Marshal.ReleaseComObject(sld); }
            }
        }

        private static void SetTag()
        {
            //Save the data
            try
            {
                // Save errors are logged inside the action, so the tags below are still rewritten
                // from whatever tempPath holds. Any other error in this method is reported as a
                // warning.
                TryInvokeExcel(() =>
                {
                    try
                    {
                        // Otherwise Save writes the workbook to the file it already has.
                        if (String.IsNullOrEmpty(xls.Path))
                        {
                            //The workbook was modified but apparently not saved the first time
                            xls.SaveAs(tempPath);
                        }
                        else
                        {
                            xls.Save();
                        }
                    }
                    catch (Exception err) { UiHelpers.LogError(err); }
                });

                // All earlier data pieces are removed first, so a shorter workbook leaves no old
                // pieces behind.
                var tags = tagShp.Tags;
                //delete the old tags
                for (int i = tags.Count; i > 0; i--)
                {
                    // Tags are visited from the highest index down, so deleting one does not shift
                    // the indexes still to visit.
                    var nm = tags.Name(i);
                    if (nm.StartsWith(MAP_WIZARD_DATA_TAG))
                    {
                        tags.Delete(nm);
                    }
                }
                Marshal.ReleaseComObject(tags);
                // FileShare.ReadWrite lets the file open while another handle, such as Excel's,
                // still has it open for writing.
                using (var fs = new FileStream(tempPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    int fsLength = (int)fs.Length;
                    // Pieces hold at most 3,145,728 bytes. A 7,000,000-byte file gives pieces of
                    // 3,145,728, 3,145,728 and 708,544 bytes, stored under the base tag name, then
                    // _1 and _2.
                    int block = 3145728;
                    int start = 0;
                    int n = 0;
                    while (start < fsLength)
                    {
                        // Only the first r bytes of buf are encoded, so the last, shorter piece
                        // carries no padding from the unused part of the buffer.
                        byte[] buf = new byte[block];
                        fs.Seek(start, SeekOrigin.Begin);
                        int r = fs.Read(buf, 0, block);
                        // Base64 takes four characters for every three bytes, so a full piece
                        // becomes 4,194,304 characters.
                        tagShp.Tags.Add(MAP_WIZARD_DATA_TAG + (n > 0 ? "_" + n.ToString() : ""), Convert.ToBase64String(buf, 0, r));
                        start += r;
                        n++;
                    }
                }
            }
            catch (Exception err) { UiHelpers.ReportError(err, EventLogEntryType.Warning); }
        }

        private static void AppendAllBytes(string path, byte[] bytes)
        {
            // FileMode.Append creates the file when it does not exist and writes the bytes after
            // any existing content.
            using (var stream = new FileStream(path, FileMode.Append)) { stream.Write(bytes, 0, bytes.Length); }
        }

        private static void UngroupAll(O.Shape group)
        {
            O.ShapeRange sRng = null;
            try
            {
                // Ungroup returns the former members; any member that is itself a group is
                // ungrouped in turn, so no nesting is left. An error is logged and ends the walk
                // at that point.
                sRng = group.Ungroup();
                foreach (O.Shape shp in sRng)
                {
                    if (shp.Type == MO.MsoShapeType.msoGroup)
                    {
                        UngroupAll(shp);
                    }
                    Marshal.ReleaseComObject(shp);
                }
            }
            catch (Exception err) { UiHelpers.LogError(err); }
            finally
            {
                if (sRng != null) { Marshal.ReleaseComObject(sRng); }
            }
        }

        private static void UpdateGroup(O.Slide sld)
        {
            // Raised for the whole regroup and cleared in finally, so the selection handler
            // ignores the unselect, ungroup and select below.
            changingPptSelection = true;
            DocumentWindow dw = null;
            O.Selection sel = null;
            try
            {
                dw = PptApp.ActiveWindow;
                sel = dw.Selection;
                // Any error while clearing the selection, such as having no active window, is
                // ignored.
                sel.Unselect();
            }
            catch { }
            finally
            {
                if (sel != null) { Marshal.ReleaseComObject(sel); }
                if (dw != null) { Marshal.ReleaseComObject(dw); }
            }

            try
            {
                // The whole group is flattened, nested groups included, so every region and label
                // can be regrouped by name. The old group shape object is gone after this.
                UngroupAll(mapWizardShp);
                // The old group object is released and cleared, since ungrouping removed the shape
                // it pointed to; if regrouping then fails, mapWizardShp stays null.
                Marshal.ReleaseComObject(mapWizardShp);
                mapWizardShp = null;

                // Names to regroup: the data shape, named MAP_WIZARD_DATA followed by an
                // underscore and mapId, then every region shape and every label shape.
                var il = new List<string>
                {
                    "rendavoMapWizardData_" + mapId
                };
                // Names are read from the shape objects held in the dictionaries, so those objects
                // must still refer to shapes on the slide after the ungroup.
                foreach (var pl in mapShapes.Values)
                {
                    foreach (O.Shape pri in pl)
                    {
                        il.Add(pri.Name);
                    }
                }
                foreach (O.Shape pri in labelShapes.Values)
                {
                    il.Add(pri.Name);
                }

                O.Shapes sts = null;
                O.ShapeRange sRng = null;
                try
                {
                    sts = sld.Shapes;
                    // Shapes.Range by name fails when any name is not on the slide; the error is
                    // logged and the shapes stay ungrouped.
                    sRng = sts.Range(il.ToArray());
                    // Group returns a new group shape, which becomes the map shape.
                    mapWizardShp = sRng.Group();
                    try
                    {
                        // Selecting the new group keeps the map as the selection; a failure to
                        // select is ignored.
                        mapWizardShp.Select(MO.MsoTriState.msoTrue);
                    }
                    catch { }
                }
                catch (Exception err) { UiHelpers.LogError(err); }
                finally
                {
                    if (sRng != null) { Marshal.ReleaseComObject(sRng); }
                    if (sts != null) { Marshal.ReleaseComObject(sts); }
                    // This releases the caller's slide object as well. UpdateMap drops its own
                    // reference after this call.
                    if (sld != null) { Marshal.ReleaseComObject(sld); }
                }
            }
            catch (Exception err) { UiHelpers.LogError(err); }
            finally
            {
                changingPptSelection = false;
            }
        }

        /// <summary>
        /// Reads the edited shape properties back in to the PowerPoint dictionaries
        /// </summary>
        private static void GetColorsAndLabels()
        {
            // The current read becomes the previous read before new dictionaries are filled below.
            // If the read fails part way, the new dictionaries keep only what was read so far.
            lastFillColors = fillColors;
            lastFillPatterns = fillPatterns;
            lastFillPatternColors = fillPatternColors;
            lastLineColors = lineColors;
            lastLabels = labels;

            // New dictionaries rather than cleared ones, since the previous objects are now held
            // by the last fields and may also be the changed dictionaries.
            fillColors = new Dictionary<string, int?>();
            fillPatterns = new Dictionary<string, MsoPatternType>();
            fillPatternColors = new Dictionary<string, int?>();
            lineColors = new Dictionary<string, int?>();
            labels = new Dictionary<string, string>();

            X.Range used = null;
            X.Range rows = null;
            X.Range cols = null;
            try
            {
                // The used range is taken to start at row 1, so rows.Count is the last data row.
                used = sht.UsedRange;
                rows = used.Rows;
                cols = used.Columns;
                // Scratch columns start 10 columns past the used range, so the macro output cannot
                // overwrite user data. With 6 used columns the results go to columns 17 to 20.
                int csCount = cols.Count + 10;
                // Null until the first try reads the security level.
                MO.MsoAutomationSecurity? autoSource = null;
                TryInvokeExcel(() =>
                {
                    var path = Paths.Program + XLAM;
                    X.Workbook funWb = null;
                    X.Workbooks wbs = null;
                    try
                    {
                        // ??= keeps the level read on the first try, so a retry after a busy error
                        // does not store the already lowered level.
                        autoSource ??= xlApp.AutomationSecurity;
                        // Security is lowered so the add-in's macro can run, and the saved level
                        // is put back afterwards. The restore also runs if Run throws.
                        xlApp.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityLow;
                        xlApp.ScreenUpdating = false;
                        wbs = xlApp.Workbooks;
                        // The add-in must be open for Run to find the macro by its
                        // workbook-qualified name.
                        funWb = wbs.Open(path);
                        // The four runs write the fill colour, line colour, pattern and pattern
                        // colour into scratch columns 1 to 4, in the order the items array is read
                        // below. The last argument selects which interior property to write.
                        xlApp.Run(XLAM_SUB, fillColumn, csCount + 1, 2, rows.Count, 1);
                        xlApp.Run(XLAM_SUB, lineColumn, csCount + 2, 2, rows.Count, 1);
                        xlApp.Run(XLAM_SUB, fillColumn, csCount + 3, 2, rows.Count, 2);
                        xlApp.Run(XLAM_SUB, fillColumn, csCount + 4, 2, rows.Count, 3);
                    }
                    finally
                    {
                        // Runs after each try, so the add-in workbook is closed without saving and
                        // screen updating comes back even when a macro call fails.
                        if (autoSource.HasValue) { xlApp.AutomationSecurity = autoSource.Value; }
                        xlApp.ScreenUpdating = true;

                        if (funWb != null)
                        {
                            funWb.Close(false);
                            Marshal.ReleaseComObject(funWb);
                        }
                        if (wbs != null) { Marshal.ReleaseComObject(wbs); }
                    }
                });

                // Excel returns a 1-based object array from Value, so the loop below reads indices
                // 1 to rows.Count-1. The string arrays created here are only placeholders until
                // the Value call replaces them.
                object[,] items = new string[rows.Count - 1, 4];
                TryInvokeExcel(() =>
                {
                    // Reads rows 2 to rows.Count of the four scratch columns; this range always
                    // spans four columns, so Value returns a 2D array.
                    X.Range wRng = sht.Range[sht.Cells[2, csCount + 1], sht.Cells[rows.Count, csCount + 4]];
                    items = wRng.Value;
                    // The scratch columns are cleared straight after they are read, so they never
                    // stay in the visible sheet.
                    wRng.Clear();
                    Marshal.ReleaseComObject(wRng);
                });

                object[,] ids = new string[rows.Count - 1, 1];
                TryInvokeExcel(() =>
                {
                    X.Range wRng = sht.Range[sht.Cells[2, 1], sht.Cells[rows.Count, 1]];
                    // A single-row range gives a scalar, which ToArray2D wraps so the [i, 1] reads
                    // below still work.
                    ids = ToArray2D((object)wRng.Value);
                    Marshal.ReleaseComObject(wRng);
                });

                object[,] lbls = new string[rows.Count - 1, 1];
                TryInvokeExcel(() =>
                {
                    X.Range wRng = sht.Range[sht.Cells[2, labelColumn], sht.Cells[rows.Count, labelColumn]];
                    lbls = ToArray2D((object)wRng.Value);
                    Marshal.ReleaseComObject(wRng);
                });

                // Row 1 is the heading, so the data rows map to array indices 1 to rows.Count-1.
                // Rows with a blank ID are skipped. For a duplicate ID, only the first row counts,
                // because of the ContainsKey checks.
                for (int i = 1; i < rows.Count; i++)
                {
                    // Numeric IDs come back as numbers and are turned into strings here.
                    var id = ids[i, 1] != null ? ids[i, 1].ToString() : "";
                    if (!String.IsNullOrWhiteSpace(id))
                    {
                        if (items[i, 1] != null)
                        {
                            // Interior values come back as numbers and are converted to int.
                            int fillColor = Convert.ToInt32(items[i, 1]);
                            // msoPatternMixed stands for "no pattern" here. Later code applies a
                            // solid fill for it and skips the pattern colour.
                            var pattern = MsoPatternType.msoPatternMixed;
                            int? patternColor = null;
                            if (items[i, 3] != null)
                            {
                                // The pattern colour is read only when a pattern is present.
                                pattern = XlPatternToMsoPatternType((X.XlPattern)Convert.ToInt32(items[i, 3]));
                                if (items[i, 4] != null)
                                {
                                    patternColor = Convert.ToInt32(items[i, 4]);
                                }
                            }
                            // Pattern and pattern colour are stored with the fill colour, so a row
                            // with no fill colour gets no pattern entry either.
                            GetColors(id, fillColor, pattern, patternColor);
                        }
                        if (items[i, 2] != null)
                        {
                            int lineColor = Convert.ToInt32(items[i, 2]);
                            // The line colour goes through GetColors with line set, so only
                            // lineColors is touched.
                            GetColors(id, lineColor, line: true);
                        }

                        var lbl = lbls[i, 1] != null ? lbls[i, 1].ToString() : "";
                        if (!labels.ContainsKey(id))
                        {
                            // Every row with a non-blank ID gets a labels entry, even with an
                            // empty label, which is what keeps the ID out of deletedIds.
                            labels.Add(id, lbl);
                        }
                    }
                }
            }
            catch (Exception err) { UiHelpers.ReportError(err, EventLogEntryType.Warning); }
            finally
            {
                // The range objects are released whether or not the read succeeded.
                if (cols != null) { Marshal.ReleaseComObject(cols); }
                if (rows != null) { Marshal.ReleaseComObject(rows); }
                if (used != null) { Marshal.ReleaseComObject(used); }
            }
        }

        private static void GetColors(string id, int? color, MO.MsoPatternType pattern = MsoPatternType.msoPatternMixed, int? patternColor = null, bool line = false)
        {
            try
            {
                // The first value for an ID wins, so a later row with the same ID adds nothing.
                // Errors are logged and not thrown.
                if (line)
                {
                    if (!lineColors.ContainsKey(id))
                    {
                        lineColors.Add(id, color);
                    }
                }
                else
                {
                    if (!fillColors.ContainsKey(id))
                    {
                        fillColors.Add(id, color);
                    }
                    if (!fillPatterns.ContainsKey(id))
                    {
                        fillPatterns.Add(id, pattern);
                    }
                    if (!fillPatternColors.ContainsKey(id))
                    {
                        fillPatternColors.Add(id, patternColor);
                    }
                }
            }
            catch (Exception err) { UiHelpers.LogError(err); }
        }

        private static object[,] ToArray2D(object value)
        {
            // Excel gives a 2D array for a multi-cell range and the bare value for a single cell.
            if (value is object[,] arr) { return arr; }
            // Builds a 1-by-1 array with lower bounds of 1, matching Excel's 1-based arrays, so a
            // lone ID such as A is read back as result[1, 1].
            var result = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
            result[1, 1] = value;
            return result;
        }

        private static MsoPatternType XlPatternToMsoPatternType(X.XlPattern xlPattern)
        {
            // Maps each listed Excel interior pattern to a PowerPoint pattern; for example
            // xlPatternGray16 becomes msoPattern20Percent and xlPatternChecker becomes
            // msoPatternSmallCheckerBoard.
            switch (xlPattern)
            {
                case
                            X.XlPattern.xlPatternVertical:
                    return MsoPatternType.msoPatternDarkVertical;
                case
                            X.XlPattern.xlPatternUp:
                    return MsoPatternType.msoPatternDarkUpwardDiagonal;
                case
                            X.XlPattern.xlPatternGray75:
                    return MsoPatternType.msoPattern70Percent;
                case
                            X.XlPattern.xlPatternGray50:
                    return MsoPatternType.msoPattern50Percent;
                case
                            X.XlPattern.xlPatternGray25:
                    return MsoPatternType.msoPattern25Percent;
                case
                            X.XlPattern.xlPatternGray16:
                    return MsoPatternType.msoPattern20Percent;
                case
                            X.XlPattern.xlPatternGray8:
                    return MsoPatternType.msoPattern10Percent;
                case
                            X.XlPattern.xlPatternHorizontal:
                    return MsoPatternType.msoPatternDarkHorizontal;
                case
                            X.XlPattern.xlPatternDown:
                    return MsoPatternType.msoPatternDarkDownwardDiagonal;
                case
                            X.XlPattern.xlPatternChecker:
                    return MsoPatternType.msoPatternSmallCheckerBoard;
                case
                            X.XlPattern.xlPatternCrissCross:
                    return MsoPatternType.msoPatternDiagonalCross;
                case
                            X.XlPattern.xlPatternLightHorizontal:
                    return MsoPatternType.msoPatternLightHorizontal;
                case
                            X.XlPattern.xlPatternLightVertical:
                    return MsoPatternType.msoPatternLightVertical;
                case
                            X.XlPattern.xlPatternLightDown:
                    return MsoPatternType.msoPatternLightDownwardDiagonal;
                case
                            X.XlPattern.xlPatternLightUp:
                    return MsoPatternType.msoPatternLightUpwardDiagonal;
                case
                            X.XlPattern.xlPatternGrid:
                    return MsoPatternType.msoPatternSmallGrid;
                case
                            X.XlPattern.xlPatternSemiGray75:
                    return MsoPatternType.msoPatternTrellis;
                // Any Excel pattern not listed maps to msoPatternMixed, which later renders as a
                // solid fill.
                default:
                    return MsoPatternType.msoPatternMixed;
            }
        }

        /// <summary>
        /// True while the stored Excel window handle still names a window; CloseExcelFromPowerPoint
        /// only cleans up when it is false.
        /// </summary>
        public static bool IsExcel() => WindowHelpers.IsWindow(xlHwnd);

        #endregion Synch

        #endregion Methods
    }
}
