using telteZo.Helpers;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MO = Microsoft.Office.Core;
using O = Microsoft.Office.Interop.PowerPoint;
using X = Microsoft.Office.Interop.Excel;

namespace telteZo.Modules.MapWizard
{
    public static partial class MapWizardManager
    {
        /// <summary>
        /// Opens the data of the selected map in Excel: one row per map ID with its data columns,
        /// fill colour, line colour and label. Changes in the sheet are written back to the map.
        /// </summary>
        public static void EditMap()
        {
            // A second call while Excel is open only brings Excel to the front.
            if (IsExcel())
            {
                WindowHelpers.FocusWindow(xlHwnd);
                return;
            }
            CleanUp();
            if (!FindMap())
            {
                CleanUp();
                return;
            }

            initializing = true;
            try
            {
                // The headings are kept on the data shape, each ID's column values on its shapes,
                // both separated by COLUMN_SEPARATOR.
                string[] headings = Split(tagShp.Tags[MAP_WIZARD_DATA]);
                numCols = Math.Max(1, Math.Max(headings.Length, columns.Values.Max(v => v.Length)));
                fillColumn = numCols + 2;
                lineColumn = numCols + 3;
                labelColumn = numCols + 4;
                ReadMap();

                // The workbook is kept in the data shape's tags; a map without them gets a new one.
                tempPath = Path.Combine(Path.GetTempPath(), MAP_WIZARD_DATA + "_" + mapId + ".xlsx");
                File.Delete(tempPath);
                var tags = tagShp.Tags;
                for (int n = 0; !string.IsNullOrEmpty(tags[MAP_WIZARD_DATA_TAG + (n > 0 ? "_" + n.ToString() : "")]); n++)
                {
                    AppendAllBytes(tempPath, Convert.FromBase64String(tags[MAP_WIZARD_DATA_TAG + (n > 0 ? "_" + n.ToString() : "")]));
                }

                xlApp = new X.Application();
                var wbs = xlApp.Workbooks;
                xls = File.Exists(tempPath) ? wbs.Open(tempPath) : wbs.Add();
                sht = (X._Worksheet)xls.Worksheets[1];
                SetExcelCalculationToManual(xlApp);
                ApplyColorScheme(xls);
                var first = mapShapes.Keys.OrderBy(k => k).First();
                PopulateSheet(headings, fillColors[first] ?? 0xFFFFFF, lineColors[first] ?? 0xFFFFFF);
                FreezePanes();
                SetExcelCalculationToAutomatic(xlApp);
                ((X.DocEvents_Event)sht).Change += Sheet_Change;
                xlApp.Visible = true;

                pptHwnd = (IntPtr)PptApp.HWND;
                xlHwnd = (IntPtr)xlApp.Hwnd;
                SplitScreen();
                PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
                PptApp.PresentationBeforeClose += PptApp_PresentationBeforeClose;
            }
            catch (Exception err)
            {
                UiHelpers.LogError(err);
                initializing = false;
                CleanUp();
            }
            finally
            {
                initializing = false;
            }
        }

        private static string[] Split(string value) => string.IsNullOrEmpty(value) ? new string[0] : value.Split(COLUMN_SEPARATOR);

        /// <summary>
        /// Finds the selected map group: its data shape (named after the map ID), the shapes of
        /// each map ID, and the labels.
        /// </summary>
        private static bool FindMap()
        {
            O.Selection sel = PptApp.ActiveWindow.Selection;
            if (sel.Type != O.PpSelectionType.ppSelectionShapes || sel.ShapeRange.Count != 1 || sel.ShapeRange[1].Type != MO.MsoShapeType.msoGroup)
            {
                return false;
            }
            mapWizardShp = sel.ShapeRange[1];
            mapShapes = new Dictionary<string, List<O.Shape>>();
            labelShapes = new Dictionary<string, O.Shape>();
            columns = new Dictionary<string, string[]>();
            var items = PowerPointHelpers.GetGroupItems(mapWizardShp);
            foreach (O.Shape item in items)
            {
                string id = item.Tags[MAP_WIZARD_ID].Trim();
                if (item.Name.StartsWith(MAP_WIZARD_DATASHEET, StringComparison.Ordinal))
                {
                    oleShp = item;
                }
                else if (item.Name.StartsWith(MAP_WIZARD_DATA + "_", StringComparison.Ordinal))
                {
                    tagShp = item;
                    mapId = item.Name.Substring(MAP_WIZARD_DATA.Length + 1);
                }
                else if (id.Length > 0)
                {
                    if (!mapShapes.ContainsKey(id))
                    {
                        mapShapes.Add(id, new List<O.Shape>());
                        columns.Add(id, Split(item.Tags[MAP_WIZARD_DATA]));
                    }
                    mapShapes[id].Add(item);
                }
            }
            if (tagShp == null || mapShapes.Count == 0)
            {
                return false;
            }
            // Label names are the prefix, the map ID and the map's own ID.
            foreach (O.Shape item in items)
            {
                string suffix = "_" + mapId;
                if (item.Name.StartsWith(MAP_WIZARD_LABEL_PREFIX, StringComparison.Ordinal) && item.Name.EndsWith(suffix, StringComparison.Ordinal))
                {
                    labelShapes[item.Name.Substring(MAP_WIZARD_LABEL_PREFIX.Length, item.Name.Length - MAP_WIZARD_LABEL_PREFIX.Length - suffix.Length)] = item;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the colours, patterns and labels the map shows now; a later update writes only
        /// what differs from them.
        /// </summary>
        private static void ReadMap()
        {
            fillColors = new Dictionary<string, int?>();
            fillPatterns = new Dictionary<string, MsoPatternType>();
            fillPatternColors = new Dictionary<string, int?>();
            lineColors = new Dictionary<string, int?>();
            labels = new Dictionary<string, string>();
            foreach (var m in mapShapes)
            {
                O.Shape shp = m.Value[0];
                bool patterned = shp.Fill.Type == MsoFillType.msoFillPatterned;
                fillColors.Add(m.Key, shp.Fill.Visible == MsoTriState.msoTrue ? shp.Fill.ForeColor.RGB : (int?)null);
                fillPatterns.Add(m.Key, patterned ? shp.Fill.Pattern : MsoPatternType.msoPatternMixed);
                fillPatternColors.Add(m.Key, patterned ? shp.Fill.BackColor.RGB : (int?)null);
                lineColors.Add(m.Key, shp.Line.Visible == MsoTriState.msoTrue ? shp.Line.ForeColor.RGB : (int?)null);
                labels.Add(m.Key, labelShapes.TryGetValue(m.Key, out O.Shape lbl) ? lbl.TextFrame2.TextRange.Text : "");
            }
        }

        /// <summary>
        /// An edit in the sheet updates the map with what changed.
        /// </summary>
        private static void Sheet_Change(X.Range target)
        {
            UpdateMap(all: false);
        }

        /// <summary>
        /// Ends an edit session: the event handlers are removed, Excel quits, the windows go back
        /// to where they were and the temporary workbook is deleted.
        /// </summary>
        private static void CleanUp()
        {
            if (PptApp != null)
            {
                PptApp.WindowSelectionChange -= PptApp_WindowSelectionChange;
                PptApp.PresentationBeforeClose -= PptApp_PresentationBeforeClose;
            }
            if (sht != null)
            {
                ((X.DocEvents_Event)sht).Change -= Sheet_Change;
                Marshal.ReleaseComObject(sht);
            }
            if (xlApp != null)
            {
                TryInvokeExcel(() => xlApp.Quit(), throwUnexpectedExceptions: false);
                if (xls != null) { Marshal.ReleaseComObject(xls); }
                Marshal.ReleaseComObject(xlApp);
            }
            if (WindowHelpers.IsWindow(pptHwnd) && pptPlacement.length > 0)
            {
                WindowHelpers.SetPlacement(pptHwnd, pptPlacement);
            }
            try
            {
                if (tempPath != null) { File.Delete(tempPath); }
            }
            catch (Exception err) { UiHelpers.LogError(err); }
            sht = null;
            xls = null;
            xlApp = null;
            tempPath = null;
            mapWizardShp = null;
            oleShp = null;
            tagShp = null;
            pptHwnd = IntPtr.Zero;
            xlHwnd = IntPtr.Zero;
        }
    }
}
