/*
 * Moves a timeline's XML document to and from XML and Excel files. ExportToXml saves the document
 * unchanged. ImportFromXml loads another document and copies the chosen parts into the current
 * one: layout, settings groups, columns, calendar, holidays, and rows with their items and
 * interval shades. Those parts are either merged by id or date or replaced as whole sections; the
 * plan dates are then widened to cover every item, and the timeline rereads, updates and saves
 * itself. ExportToExcel writes a project-plan sheet (rows, their items, global items, interval
 * shades) with dropdowns, validations and greyed cells, plus a holidays sheet. ImportFromExcel
 * reads both sheets back by position into a fresh document of the same shape and passes it to
 * ImportFromXml, so both imports end in one merge path tied together by the ExcelStruct column
 * numbers and the marker texts.
 */
using Alphaleonis.Win32.Filesystem;
using Microsoft.Office.Core;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;
using OfficeOpenXml.DataValidation.Contracts;
using OfficeOpenXml.Style;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using telteZo.Helpers;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// All state lives in the Timeline passed to each method; the class itself keeps only
    /// constants, and the private enums at its end define the sheet columns and the cell texts that
    /// export writes and import parses back.
    /// </summary>
    public static class TimelineImportExport
    {
        // Excel tab names
        private const string PROJECTPLAN_TAB = "Project Plan";
        /// <summary>
        /// Both tab names are used only when exporting; import takes the first and second sheet by
        /// position, so a sheet renamed in Excel still imports.
        /// </summary>
        private const string HOLIDAYS_TAB = "Holidays";

        // Excel bold rows
        private const string GLOBAL_ITEMS = "Global\u00A0Items";
        /// <summary>
        /// The marker texts join their words with a non-breaking space. Import compares the
        /// Activity cell against them exactly, so a marker retyped with an ordinary space is read
        /// as a normal line and the section switch does not happen.
        /// </summary>
        private const string INTERVAL_SHADES = "Interval\u00A0Shades";

        // Helper texts for Excel sheet
        private const string DONT_CHANGE = "Please don't change the text in this cell.";
        /// <summary>
        /// DONT_CHANGE is the prompt on the two marker lines and COPY_PASTE_ID the prompt on every
        /// ID cell. For rows and items, import replaces an ID that is not a GUID, or that repeats
        /// one already read from the same sheet, with a new GUID.
        /// </summary>
        private const string COPY_PASTE_ID = "If you copy & paste rows, please delete the ID of the copied row to avoid duplicate IDs. A new ID will be generated upon import.";

        // Export/import to/from XML file
        public static void ExportToXml(Timeline timeline, string fileName)
        {
            // Writes the whole current document as it is, layouts and every plan section included;
            // ImportFromXml reads this format back.
            timeline.XmlDocument.Save(fileName);
        }

        // Import whole project (settings and content) or only certain parts from another timeline
        public static void ImportFromXml(Timeline timeline, string xml, bool layout = false, bool all = false, AddOrReplace rows = AddOrReplace.No, bool basics = false, bool calendar = false, AddOrReplace holidays = AddOrReplace.No, bool columns = false, bool objects = false)
        {



            // Xml from external source
            SafeXmlDocument xmlDocExternal = new SafeXmlDocument();
            // The flags pick what is taken from the external document: layout copies its layout
            // definition, basics, columns, calendar and objects copy settings groups, rows and
            // holidays add-merge or replace, and all switches every group on. LoadXml throws on
            // malformed text before the current document is touched.
            xmlDocExternal.LoadXml(xml);
            // The current document is expected to contain rendavo/projectplan with
            // settings/columns, settings/calendar/holidays, rows, items and intervalshades; each
            // lookup is cast and later dereferenced without a null check.
            XmlElement xRoot = (XmlElement)timeline.XmlDocument.SelectSingleNode("/rendavo");
            XmlElement xPlan = (XmlElement)xRoot.SelectSingleNode("projectplan");
            XmlElement xSettings = (XmlElement)xPlan.SelectSingleNode("settings");
            XmlElement xColumns = (XmlElement)xSettings.SelectSingleNode("columns");
            XmlElement xCalendar = (XmlElement)xSettings.SelectSingleNode("calendar");
            XmlElement xHolidays = (XmlElement)xCalendar.SelectSingleNode("holidays");
            XmlElement xRows = (XmlElement)xPlan.SelectSingleNode("rows");
            XmlElement xItems = (XmlElement)xPlan.SelectSingleNode("items");
            XmlElement xIntervalshades = (XmlElement)xPlan.SelectSingleNode("intervalshades");
            // The bounds are captured before any import, so the widening step at the end compares
            // against the timeline's original range and not against a range the calendar import
            // may have changed.
            DateTime tlStart = timeline.Settings.Start;
            DateTime tlEnd = timeline.Settings.End;

            // Load external xml doc for import
            XmlElement xRootExternal = (XmlElement)xmlDocExternal.SelectSingleNode("/rendavo");
            // The external document needs at least rendavo/projectplan/settings/calendar, since
            // these four are dereferenced for every call; deeper sections are looked up only when
            // their flag asks for them.
            XmlElement xPlanExternal = (XmlElement)xRootExternal.SelectSingleNode("projectplan");
            XmlElement xSettingsExternal = (XmlElement)xPlanExternal.SelectSingleNode("settings");
            XmlElement xCalendarExternal = (XmlElement)xSettingsExternal.SelectSingleNode("calendar");
                        
            string layoutId = xPlanExternal.GetAttribute("layoutId");
            // Read before the layout branch overwrites layoutId, so the whole-project replace can
            // put the original id back when layout is false.
            string strOriginalLayoutId = xPlan.GetAttribute("layoutId");
            if (layout)
            {
                // Copy shape info of layout
                xPlan.SetAttribute("layoutId", layoutId);
                // The external layout with the same id replaces any current one; the current one
                // is removed first so the layouts list never holds two entries with that id. If
                // the external document has no such layout, only the layoutId attribute changes,
                // pointing at whatever layout the current document keeps under that id.
                XmlElement xLayoutExternal = (XmlElement)xmlDocExternal.SelectSingleNode($"/rendavo/layouts/layout[@id='{layoutId}']");
                if (xLayoutExternal != null)
                {
                    XmlElement xLayoutCurrent =
                        (XmlElement)timeline.XmlDocument.SelectSingleNode($"/rendavo/layouts/layout[@id='{layoutId}']");
                    if (xLayoutCurrent != null)
                    {
                        xLayoutCurrent.ParentNode.RemoveChild(xLayoutCurrent);
                    }
                    XmlElement xLayoutsDst = (XmlElement)timeline.XmlDocument.SelectSingleNode("/rendavo/layouts");
                    XmlElement xLayout = (XmlElement)timeline.XmlDocument.ImportNode(xLayoutExternal, true);
                    xLayoutsDst.AppendChild(xLayout);
                }
            }

            // The whole plan is swapped only when all is set and both rows and holidays say
            // Replace. Any other combination takes the per-section branch, where all still
            // switches every section on but merges rows or holidays unless they say Replace.
            if (all && rows == AddOrReplace.Replace && holidays == AddOrReplace.Replace)
            {
                // Replace whole project
                XmlElement xPlanImported = (XmlElement)timeline.XmlDocument.ImportNode((XmlElement)xmlDocExternal.SelectSingleNode("/rendavo/projectplan"), true);
                xPlan.ParentNode.RemoveChild(xPlan);
                // Without the layout flag the imported plan would carry the external layoutId, so
                // the id read before any change is restored.
                if (!layout)
                {
                    xPlanImported.SetAttribute("layoutId", strOriginalLayoutId);
                }

                // The new plan is appended at the end of rendavo. The item-based widening of start
                // and end further down runs only in the per-section branch, not here.
                xRoot.AppendChild(xPlanImported);
            }
            else
            {
                if (basics || all)
                {
                    // Basic settings
                    string fromCultureName = xSettingsExternal.GetAttribute("culture");
                    // A missing or empty culture falls back to UiHelpers.CurrentCulture if that is
                    // neutral, otherwise to its parent, so a specific culture such as de-DE would
                    // give de.
                    if (!string.IsNullOrEmpty(fromCultureName))
                    {
                        timeline.Settings.CultureInfo = new CultureInfo(fromCultureName);
                    }
                    else
                    {
                        timeline.Settings.CultureInfo = UiHelpers.CurrentCulture.IsNeutralCulture
                           ? UiHelpers.CurrentCulture
                           : UiHelpers.CurrentCulture.Parent;
                    }
                    // GetAttribute returns an empty string for a missing attribute, and the second
                    // argument is the fallback handed to the FileHelpers parser; these settings
                    // are assigned on every pass through this block, so a file without them does
                    // not leave the current values in place.
                    timeline.Settings.Rtl = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("rtl"), false);
                    timeline.Settings.Distribute = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("distribute"), false);
                    timeline.Settings.ShowRowBorders = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("gridLines"), false);
                    timeline.Settings.ShadeAlternateRows = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("altRowShades"), false);
                    timeline.Settings.FirstRowShade = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("firstRowShade"), false);
                    timeline.Settings.ShadeAlternatePeriods = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("shadeAltPeriods"), false);
                    timeline.Settings.FirstPeriodShade = FileHelpers.ParseBool(xSettingsExternal.GetAttribute("firstPeriodShade"), false);
                    timeline.Settings.AlternatePeriods = (SeparatorsType)FileHelpers.ParseInt(xSettingsExternal.GetAttribute("altPeriods"), 4);

                }
                if (columns || all)
                {
                    // Update columns
                    timeline.Settings.HeadingsFontSize = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("headingsFontSize"), 10f);
                    // The columns element is swapped whole rather than merged, so the external
                    // settings must contain a columns child; the headings font size is taken along
                    // with it.
                    xColumns.ParentNode.RemoveChild(xColumns);
                    XmlElement xColumnsIn = (XmlElement)timeline.XmlDocument.ImportNode((XmlElement)xSettingsExternal.SelectSingleNode("columns"), true);
                    xSettings.AppendChild(xColumnsIn);
                }

                if (calendar || all)
                {
                    // Start and end change only when the external attributes are non-empty, so a
                    // calendar without them keeps the current range; the other calendar settings
                    // below are reassigned with their fallbacks each time.
                    string strStart = xSettingsExternal.GetAttribute("start");
                    string strEnd = xSettingsExternal.GetAttribute("end");
                    if (!string.IsNullOrEmpty(strStart))
                    {
                        timeline.Settings.Start = FileHelpers.ToDateTime(strStart);
                    }
                    if (!string.IsNullOrEmpty(strEnd))
                    {
                        timeline.Settings.End = FileHelpers.ToDateTime(strEnd);
                    }
                    timeline.Settings.Calendar.SeparatorsType = (SeparatorsType)FileHelpers.ParseInt(xCalendarExternal.GetAttribute("separator"), 0);
                    // weekendDays, when present, wins over weekend; weekend is converted through
                    // TimelineHelpers.GetWeekendDaysFromWeekendType, and with neither attribute
                    // WeekendDays keeps its current value.
                    if (xCalendarExternal.HasAttribute("weekendDays"))
                    {
                        timeline.Settings.Calendar.WeekendDays = (WeekendDays)FileHelpers.ParseInt(xCalendarExternal.GetAttribute("weekendDays"), 96);
                    }
                    else if (xCalendarExternal.HasAttribute("weekend"))
                    {
                        timeline.Settings.Calendar.WeekendDays = TimelineHelpers.GetWeekendDaysFromWeekendType((WeekendType)FileHelpers.ParseInt(xCalendarExternal.GetAttribute("weekend"), 0));
                    }
                    timeline.Settings.Calendar.WeekendFormatType = (WeekendFormatType)FileHelpers.ParseInt(xCalendarExternal.GetAttribute("weekendFormat"), 0);
                    timeline.Settings.Calendar.CalendarWeekType = (CalendarWeekType)FileHelpers.ParseInt(xCalendarExternal.GetAttribute("calendarWeek"), 0);
                    timeline.Settings.Calendar.StartMonth = FileHelpers.ParseInt(xCalendarExternal.GetAttribute("startMonth"), 1);
                    timeline.Settings.Calendar.StartMonthLastYear = FileHelpers.ParseBool(xCalendarExternal.GetAttribute("startMonthLastYear"), false);

                    // This is the calendar's own rows element, not the plan rows; it is replaced
                    // whole, so both documents must have settings/calendar/rows.
                    XmlElement xRows1 = (XmlElement)xCalendar.SelectSingleNode("rows");
                    xRows1.ParentNode.RemoveChild(xRows1);
                    XmlElement xRowsIn = (XmlElement)timeline.XmlDocument.ImportNode((XmlElement)xCalendarExternal.SelectSingleNode("rows"), true);
                    xCalendar.AppendChild(xRowsIn);
                }

                if (holidays != AddOrReplace.No || all)
                {
                    // Replace swaps the whole holidays element, its attributes such as shaded
                    // included; the merge below matches holidays by their date attribute.
                    XmlElement xHolidaysExternal = (XmlElement)xPlanExternal.SelectSingleNode("settings/calendar/holidays");
                    if (holidays == AddOrReplace.Replace)
                    {
                        xHolidays.ParentNode.RemoveChild(xHolidays);
                        XmlElement xHolidaysIn = (XmlElement)timeline.XmlDocument.ImportNode(xHolidaysExternal, true);
                        xCalendar.AppendChild(xHolidaysIn);
                    }
                    else
                    {
                        bool blnHoliday = false;
                        // Merge: an incoming holiday whose date already exists takes the old one's
                        // place, new dates are appended. The match compares the raw date strings,
                        // so two spellings of the same day count as different holidays.
                        foreach (XmlElement xHoliday in xHolidaysExternal)
                        {
                            blnHoliday = true;
                            XmlElement xHolidayIn = (XmlElement)timeline.XmlDocument.ImportNode(xHoliday, true);
                            XmlElement xRowX = (xHolidays.SelectSingleNode("./holiday[@date='" + xHoliday.GetAttribute("date") + "']") as XmlElement);
                            if (xRowX != null)
                            {
                                // InsertAfter runs before RemoveChild so the replacement keeps the
                                // old node's position; removing first would lose the reference
                                // node.
                                xHolidays.InsertAfter(xHolidayIn, xRowX);
                                xHolidays.RemoveChild(xRowX);
                            }
                            else
                            {
                                xHolidays.AppendChild(xHolidayIn);
                            }
                        }
                        // shaded is set only when at least one holiday came in, so an empty
                        // external list leaves the current attribute as it was.
                        if (blnHoliday)
                        {
                            xHolidays.SetAttribute("shaded", "1");
                        }
                    }
                }

                if (rows != AddOrReplace.No || all)
                {
                    // Replace swaps rows, items and interval shades together, each as a whole
                    // element taken from the external plan, which must contain all three.
                    if (rows == AddOrReplace.Replace)
                    {
                        // Rows
                        xRows.ParentNode.RemoveChild(xRows);
                        var xPlanRows = (XmlElement)timeline.XmlDocument.ImportNode((XmlElement)xPlanExternal.SelectSingleNode("rows"), true);
                        xPlan.AppendChild(xPlanRows);

                        // Items
                        xItems.ParentNode.RemoveChild(xItems);
                        XmlElement xPlanItems = (XmlElement)timeline.XmlDocument.ImportNode((XmlElement)xPlanExternal.SelectSingleNode("items"), true);
                        xPlan.AppendChild(xPlanItems);

                        // Interval shades
                        xIntervalshades.ParentNode.RemoveChild(xIntervalshades);
                        XmlElement xIntervalshaded = (XmlElement)timeline.XmlDocument.ImportNode((XmlElement)xPlanExternal.SelectSingleNode("intervalshades"), true);
                        xPlan.AppendChild(xIntervalshaded);
                    }
                    else
                    {
                        // Merge rows
                        foreach (XmlElement xRow in (XmlElement)xPlanExternal.SelectSingleNode("rows"))
                        {
                            // Rows, items and interval shades merge like holidays but keyed by id:
                            // a matching id is replaced in place, anything else is appended.
                            // Because export writes the row ids and ValidateId keeps GUIDs,
                            // re-importing an exported sheet whose ids are GUIDs updates those
                            // rows instead of adding copies.
                            XmlElement xRowIn = (XmlElement)timeline.XmlDocument.ImportNode(xRow, true);
                            XmlElement xRowX = (xRows.SelectSingleNode("./row[@id='" + xRow.GetAttribute("id") + "']") as XmlElement);
                            if (xRowX != null)
                            {
                                xRows.InsertAfter(xRowIn, xRowX);
                                xRows.RemoveChild(xRowX);
                            }
                            else
                            {
                                xRows.AppendChild(xRowIn);
                            }
                        }

                        // Merge items
                        foreach (XmlElement xItem in (XmlElement)xPlanExternal.SelectSingleNode("items"))
                        {
                            // Items merge by their own id only; no check is made here that an
                            // incoming item's rowId names a row in the merged document.
                            XmlElement xItemIn = (XmlElement)timeline.XmlDocument.ImportNode(xItem, true);
                            XmlElement xItemX = (xItems.SelectSingleNode("./item[@id='" + xItem.GetAttribute("id") + "']") as XmlElement);
                            if (xItemX != null)
                            {
                                xItems.InsertAfter(xItemIn, xItemX);
                                xItems.RemoveChild(xItemX);
                            }
                            else
                            {
                                xItems.AppendChild(xItemIn);
                            }
                        }

                        // Merge interval shades
                        foreach (XmlElement xItem in (XmlElement)xPlanExternal.SelectSingleNode("intervalshades"))
                        {
                            // Shades match on intervalshade children. ImportFromExcel only makes a
                            // new GUID for a blank ID cell, so a non-GUID text id is kept and
                            // matched exactly as written.
                            XmlElement xItemIn = (XmlElement)timeline.XmlDocument.ImportNode(xItem, true);
                            XmlElement xItemX = (xIntervalshades.SelectSingleNode("./intervalshade[@id='" + xItem.GetAttribute("id") + "']") as XmlElement);
                            if (xItemX != null)
                            {
                                xIntervalshades.InsertAfter(xItemIn, xItemX);
                                xIntervalshades.RemoveChild(xItemX);
                            }
                            else
                            {
                                xIntervalshades.AppendChild(xItemIn);
                            }
                        }
                    }
                }

                if (objects || all)
                {
                    // Characteristics of shapes
                    timeline.Settings.ElementSize = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("elementSize"), 0f);
                    timeline.Settings.AutoSizeElement = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("autoSizeElement"), 0.75f);
                    timeline.Settings.LabelFontSize = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("labelFontSize"), 0f);
                    timeline.Settings.AutoSizeLabel = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("autoSizeLabel"), 0f);
                    timeline.Settings.LabelDate = (UseDate)FileHelpers.ParseInt(xSettingsExternal.GetAttribute("labelDate"), 0);
                    timeline.Settings.LabelDateFormat = (FormatDate)FileHelpers.ParseInt(xSettingsExternal.GetAttribute("labelDateFormat"), 1);
                    // milestoneSize falls back to elementSize and that to 0, so a file with only
                    // one element size applies it to milestones as well.
                    timeline.Settings.MilestoneSize = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("milestoneSize"), FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("elementSize"), 0f));
                    timeline.Settings.AutoSizeMilestone = FileHelpers.ParseFloat(xSettingsExternal.GetAttribute("autoSizeMilestone"), 0.75f);
                    timeline.Settings.LabelPosition = (TextPosition)FileHelpers.ParseInt(xSettingsExternal.GetAttribute("labelPosition"), 5);
                    timeline.Settings.LabelPositionMilestone = (TextPosition)FileHelpers.ParseInt(xSettingsExternal.GetAttribute("labelPositionMilestone"), 5);
                    // overlapType and overlap come from the external calendar element, not from
                    // settings, even though they belong to the objects group.
                    timeline.Settings.Calendar.OverlapType = (OverlapType)FileHelpers.ParseInt(xCalendarExternal.GetAttribute("overlapType"), 0);
                    timeline.Settings.Calendar.Overlap = FileHelpers.ParseInt(xCalendarExternal.GetAttribute("overlap"), 40);
                }

                // Looked up again because the rows branch may have replaced the items and
                // intervalshades elements, which would leave the references taken at the start
                // detached from the document.
                xItems = (XmlElement)xPlan.SelectSingleNode("items");
                xIntervalshades = (XmlElement)xPlan.SelectSingleNode("intervalshades");
                // The bounds start from the possibly imported calendar range and grow to cover
                // every item and shade. Example: original range day 10 to day 50, imported
                // calendar day 20 to day 40, one item from day 5 to day 30; the start becomes day
                // 5, below day 10, and is written, while the end stays day 40, not above day 50,
                // so no end attribute is written.
                DateTime tlStartNew = timeline.Settings.Start;
                DateTime tlEndNew = timeline.Settings.End;
                foreach (XmlElement xItem in xItems)
                {
                    DateTime dtStart = FileHelpers.ToDateTime(xItem.GetAttribute("start"));
                    // For milestones the end attribute is not read and the start serves as both
                    // ends; a missing shapeType is parsed with 1 as fallback.
                    DateTime dtEnd = TimelineHelpers.Milestone((ShapeType)FileHelpers.ParseInt(xItem.GetAttribute("shapeType"), 1))
                        ? dtStart
                        : FileHelpers.ToDateTime(xItem.GetAttribute("end"));
                    if (dtStart < tlStartNew)
                    {
                        tlStartNew = dtStart;
                    }
                    if (dtEnd > tlEndNew)
                    {
                        tlEndNew = dtEnd;
                    }
                }
                foreach (XmlElement xItem in xIntervalshades)
                {
                    DateTime dtStart = FileHelpers.ToDateTime(xItem.GetAttribute("start"));
                    DateTime dtEnd = FileHelpers.ToDateTime(xItem.GetAttribute("end"));
                    if (dtStart < tlStartNew)
                    {
                        tlStartNew = dtStart;
                    }
                    if (dtEnd > tlEndNew)
                    {
                        tlEndNew = dtEnd;
                    }
                }
                // Only a widening beyond the range captured at the start is written, straight into
                // the current settings attributes; a narrower computed range never shrinks the
                // timeline here.
                if (tlStartNew < tlStart)
                {
                    xSettings.SetAttribute("start", FileHelpers.ToString(tlStartNew));
                }
                if (tlEndNew > tlEnd)
                {
                    xSettings.SetAttribute("end", FileHelpers.ToString(tlEndNew));
                }
            }

            // ReadXml runs after every document edit above, so it sees the merged sections and any
            // widened bounds; Update and Save follow in that order.
            timeline.ReadXml();
            timeline.Update();
            timeline.Save(true);
        }
        
        // Export/import to/from Excel file
        public static void ExportToExcel(Timeline timeline, string fileName)
        {
            // Xml from active (current) timeline
            XmlElement xPlan = (XmlElement)timeline.XmlDocument.SelectSingleNode("/rendavo/projectplan");
            XmlElement xSettings = (XmlElement)xPlan.SelectSingleNode("settings");
            XmlElement xCalendar = (XmlElement)xSettings.SelectSingleNode("calendar");
            // Only the holidays element is read from the XML here; rows, items and shades come
            // from the timeline's object model through timeline.Rows, Items and Shades.
            XmlElement xHolidays = (XmlElement)xCalendar.SelectSingleNode("holidays");
            XmlElement xRows = (XmlElement)xPlan.SelectSingleNode("rows");
            XmlElement xItems = (XmlElement)xPlan.SelectSingleNode("items");
            XmlElement xIntervalshades = (XmlElement)xPlan.SelectSingleNode("intervalshades");

            // export project plan
            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                // The project plan must be the first sheet and the holidays the second, because
                // ImportFromExcel reads them by position in that order.
                ExcelWorksheet worksheet = excelPackage.Workbook.Worksheets.Add(PROJECTPLAN_TAB);
                // Freeze first column and first row
                worksheet.View.FreezePanes(2, 2);
                ExcelStyle style = worksheet.Row(1).Style;
                style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                style.Font.Bold = true;
                style.Font.Color.SetColor(Color.Black);
                style.Fill.PatternType = ExcelFillStyle.Solid;
                style.Fill.BackgroundColor.SetColor(Color.Gainsboro);

                // Headers are placed by the ExcelStruct column numbers, the same numbers import
                // reads, so moving a column means changing ExcelStruct and the literal numbers in
                // GreyOutColumns and IsRowValid together. The Activity header takes the timeline's
                // own column label.
                worksheet.Cells[1, (int)ExcelStruct.ColumnActivity].Value = timeline.Columns[ColumnType.Activity].Label;
                worksheet.Cells[1, (int)ExcelStruct.Start].Value = "Start";
                worksheet.Cells[1, (int)ExcelStruct.End].Value = "End";
                worksheet.Cells[1, (int)ExcelStruct.ShapeType].Value = "Item Type";
                worksheet.Cells[1, (int)ExcelStruct.Color].Value = "Color";
                worksheet.Cells[1, (int)ExcelStruct.Lines].Value = "Lines";
                worksheet.Cells[1, (int)ExcelStruct.Label].Value = "Label";
                worksheet.Cells[1, (int)ExcelStruct.FormatDate].Value = "Date Format";
                worksheet.Cells[1, (int)ExcelStruct.UseDate].Value = "Date Position";
                worksheet.Cells[1, (int)ExcelStruct.LabelPosition].Value = "Label Position";
                worksheet.Cells[1, (int)ExcelStruct.Dashed].Value = "Dashed";
                worksheet.Cells[1, (int)ExcelStruct.RepeatEvery].Value = "Repeat Every";
                worksheet.Cells[1, (int)ExcelStruct.RepeatPeriod].Value = "Repeat Period";
                worksheet.Cells[1, (int)ExcelStruct.RepeatCount].Value = "Repeat Count";
                worksheet.Cells[1, (int)ExcelStruct.MilestonePosition].Value = "Milestone Position";
                worksheet.Cells[1, (int)ExcelStruct.Id].Value = "ID";
                worksheet.Cells[1, (int)ExcelStruct.ColumnResponsible].Value = "Responsible";
                worksheet.Cells[1, (int)ExcelStruct.ColumnComment].Value = "Comment";
                // These formats only change the display; the DateTime values written later are
                // stored as Excel serial numbers, which is why import tests the Start and End
                // cells for double.
                worksheet.Column((int)ExcelStruct.Start).Style.Numberformat.Format = "yyyy-MM-dd";  // start
                worksheet.Column((int)ExcelStruct.End).Style.Numberformat.Format = "yyyy-MM-dd";  // end
                // Text format keeps Excel from turning typed IDs, labels or names into numbers or
                // dates; import reads IDs with as string, so a converted ID would come back null
                // and get a new GUID.
                worksheet.Column((int)ExcelStruct.ColumnActivity).Style.Numberformat.Format = "@";  // Activity
                worksheet.Column((int)ExcelStruct.ColumnResponsible).Style.Numberformat.Format = "@";  // Responsible
                worksheet.Column((int)ExcelStruct.ColumnComment).Style.Numberformat.Format = "@";  // Comment
                worksheet.Column((int)ExcelStruct.Label).Style.Numberformat.Format = "@";  // Label
                worksheet.Column((int)ExcelStruct.Id).Style.Numberformat.Format = "@";  // ID
                // Import reads the repeat cells only when they hold a number and truncates with a
                // cast, so 2.7 becomes 2.
                worksheet.Column((int)ExcelStruct.RepeatEvery).Style.Numberformat.Format = "0";  // Repeat
                worksheet.Column((int)ExcelStruct.RepeatCount).Style.Numberformat.Format = "0";  // Repeat Count
                // iRow is the next free sheet line and advances after every line written, so the
                // sections follow each other without gaps.
                int iRow = 2;
                // Rows (including their items) in normal timeline
                foreach (TimelineRow row in timeline.Rows)
                {
                    worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    worksheet.Cells[iRow, (int)ExcelStruct.Id].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    worksheet.Cells[iRow, (int)ExcelStruct.ColumnResponsible].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    worksheet.Cells[iRow, (int)ExcelStruct.ColumnComment].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    worksheet.Row(iRow).Style.Font.Bold = false;
                    // Activity
                    if (!string.IsNullOrEmpty(row.Texts[ColumnType.Activity].Text))
                    {
                        // Row texts are HTML; SetText turns them into rich-text runs, and import
                        // turns those runs back into HTML with GetRichTextAsHtml.
                        SetText(worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].RichText, row.Texts[ColumnType.Activity].Text);
                    }
                    // ID
                    worksheet.Cells[iRow, (int)ExcelStruct.Id].Value = row.Id;
                    // Row IDs are written as text so they come back unchanged; a pasted copy of
                    // the same ID is given a new GUID on import.
                    TimelineImportExport.AddInputMessage(worksheet.Cells[iRow, (int)ExcelStruct.Id], COPY_PASTE_ID);
                    // Responsible
                    SetText(worksheet.Cells[iRow, (int)ExcelStruct.ColumnResponsible].RichText, row.Texts[ColumnType.Responsible].Text);
                    // Comment
                    SetText(worksheet.Cells[iRow, (int)ExcelStruct.ColumnComment].RichText, row.Texts[ColumnType.Comment].Text);
                    // Actvity, Responsible and Comment will wrap
                    worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].Style.WrapText = true;
                    worksheet.Cells[iRow, (int)ExcelStruct.ColumnResponsible].Style.WrapText = true;
                    worksheet.Cells[iRow, (int)ExcelStruct.ColumnComment].Style.WrapText = true;
                    // Row shade
                    if (row.RowShade)
                    {
                        // The row shade travels as the Color cell's fill, not as text; import
                        // reads it with GetColor and maps it to a palette index when it matches
                        // one of Layout.ShadesColors.
                        worksheet.Cells[iRow, (int)ExcelStruct.Color].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        worksheet.Cells[iRow, (int)ExcelStruct.Color].Style.Fill.BackgroundColor.SetColor(row.Color.Color);
                    }
                    // Row lines
                    if (row.LineAbove && row.LineBelow)
                    {
                        // The value is a RowLine name; with neither line set the cell stays empty,
                        // which import reads as RowLine 0, no lines.
                        worksheet.Cells[iRow, (int)ExcelStruct.Lines].Value = RowLine.LineAboveAndBelow.ToString();
                    }
                    else if (row.LineAbove)
                    {
                        worksheet.Cells[iRow, (int)ExcelStruct.Lines].Value = RowLine.LineAbove.ToString();
                    }
                    else if (row.LineBelow)
                    {
                        worksheet.Cells[iRow, (int)ExcelStruct.Lines].Value = RowLine.LineBelow.ToString();
                    }
                    // insertEmpty adds a blank-looking first choice so the user can clear the
                    // lines from the dropdown.
                    TimelineImportExport.AddListValidation(worksheet.Cells[iRow, (int)ExcelStruct.Lines], Enum.GetNames(typeof(TimelineImportExport.RowLine)), true);
                    // Row lines grey the item-only columns, Start to Item Type and Label to
                    // Milestone Position.
                    GreyOutColumns(worksheet.Cells, iRow, ExcelRowType.Row);
                    iRow++;
                    // Items of row, timespans and milestones
                    foreach (TimelineItem item in timeline.Items.Where(i => i.Visible && !i.MilestoneLineGlobal && i.Row == row)
                        .OrderBy(i => i.Start).ToArray())
                    {
                        // Repeated milestones and timespans whose start lies after their end are
                        // not written.
                        if ((item.Milestone && !item.Repeated) || (item.Timespan && item.Start <= item.End))
                        {
                            worksheet.Row(iRow).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                            worksheet.Row(iRow).Style.Font.Bold = false;
                            AppendObjectToExportToExcel(worksheet.Cells, item, iRow);
                            GreyOutColumns(worksheet.Cells, iRow, ExcelRowType.Item, item);
                            iRow++;
                        }
                    }
                }

                // Global items
                worksheet.Row(iRow).Style.Font.Bold = true;
                worksheet.Row(iRow).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                worksheet.Row(iRow).Style.Fill.PatternType = ExcelFillStyle.Solid;
                worksheet.Row(iRow).Style.Fill.BackgroundColor.SetColor(Color.Gainsboro);
                worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].Value = GLOBAL_ITEMS;
                worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                TimelineImportExport.AddInputMessage(worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity], DONT_CHANGE);
                iRow++;

                // Global items
                TimelineItem[] globalItems = timeline.Items
                    .Where(i => i.Visible && i.MilestoneLineGlobal)
                    .OrderBy(i => i.Start).ToArray();
                // Repeated global items are skipped as well; global items get no Activity text and
                // no parent row line.
                if (globalItems.Length > 0)
                {
                    for (int i = 0; i < globalItems.Length; i++)
                    {
                        TimelineItem item = globalItems[i];
                        if (!item.Repeated)
                        {
                            worksheet.Row(iRow).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                            worksheet.Row(iRow).Style.Font.Bold = false;
                            AppendObjectToExportToExcel(worksheet.Cells, item, iRow);
                            GreyOutColumns(worksheet.Cells, iRow, ExcelRowType.ItemGlobal, item);
                            iRow++;
                        }
                    }
                }

                // Interval shades
                worksheet.Row(iRow).Style.Font.Bold = true;
                worksheet.Row(iRow).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                worksheet.Row(iRow).Style.Fill.PatternType = ExcelFillStyle.Solid;
                worksheet.Row(iRow).Style.Fill.BackgroundColor.SetColor(Color.Gainsboro);
                // Everything below this marker is read as an interval shade on import, so any row
                // or item typed under it is treated as a shade unless a global-items marker
                // follows.
                worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].Value = INTERVAL_SHADES;
                worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                TimelineImportExport.AddInputMessage(worksheet.Cells[iRow, (int)ExcelStruct.ColumnActivity], DONT_CHANGE);
                iRow++;

                // Only visible shades are exported, ordered by start.
                TimelineShade[] shades = timeline.Shades.Where(i => i.Visible).OrderBy(i => i.Start).ToArray();
                if (shades.Length > 0)
                {
                    for (int i = 0; i < shades.Length; i++)
                    {
                        worksheet.Row(iRow).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                        worksheet.Row(iRow).Style.Font.Bold = false;
                        TimelineShade item = shades[i];
                        AppendObjectToExportToExcel(worksheet.Cells, item, iRow);
                        GreyOutColumns(worksheet.Cells, iRow, ExcelRowType.Shade);
                        iRow++;
                    }
                }

                // AutoFit runs once all content is written, over every ExcelStruct column.
                foreach (ExcelStruct struc in Enum.GetValues(typeof(ExcelStruct)))
                {
                    worksheet.Column((int)struc).AutoFit();
                }

                // Holidays
                ExcelWorksheet worksheetHolidays = excelPackage.Workbook.Worksheets.Add(HOLIDAYS_TAB);
                // Freeze first row
                worksheetHolidays.View.FreezePanes(2, 1);
                ExcelStyle styleHolidays = worksheetHolidays.Row(1).Style;
                styleHolidays.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                styleHolidays.Font.Bold = true;
                styleHolidays.Font.Color.SetColor(Color.Black);
                styleHolidays.Fill.PatternType = ExcelFillStyle.Solid;
                styleHolidays.Fill.BackgroundColor.SetColor(Color.Gainsboro);
                worksheetHolidays.Cells[1, 1].Value = "Date";
                worksheetHolidays.Cells[1, 2].Value = "Holiday";
                worksheetHolidays.Column(1).Style.Numberformat.Format = "yyyy-MM-dd";  // holiday date
                // Holidays come from the XML holidays element in document order; each date
                // attribute is converted with FileHelpers.ToDateTime and written as a DateTime so
                // the yyyy-MM-dd column format applies.
                int iRowX = 2;
                foreach (XmlElement xHoliday in xHolidays)
                {
                    worksheetHolidays.Row(iRowX).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    worksheetHolidays.Row(iRowX).Style.Font.Bold = false;

                    DateTime dt = FileHelpers.ToDateTime(xHoliday.GetAttribute("date"));
                    worksheetHolidays.Cells[iRowX, 1].Value = dt;
                    worksheetHolidays.Cells[iRowX, 2].Value = xHoliday.GetAttribute("name");
                    iRowX++;
                }
                for (int i = 1; i <= 3; i++)
                {
                    worksheetHolidays.Column(i).AutoFit();
                }

                // Write to file
                using (var stream = File.Create(fileName))
                {
                    // SaveAs writes the whole workbook into the stream, which its using block
                    // closes before the package is disposed.
                    excelPackage.SaveAs(stream);
                }
            }
        }

        // Disable manual item input intentionally and show message
        private static void GreyOutColumns(ExcelRange cells, int row, ExcelRowType rowType, TimelineItem item = null)
        {
            // Fills the cells that do not apply to a line type with WhiteSmoke and adds a
            // leave-empty prompt; the column numbers are written out and match ExcelStruct.
            // Holiday lines get no greying.
            if (rowType == ExcelRowType.Holiday)
            {
                return;
            }
            List<ExcelRangeBase> rangesGrey = new List<ExcelRangeBase>();
            Color colorGrey = Color.WhiteSmoke;
            if (rowType == ExcelRowType.Row)
            {
                // Row lines grey columns 2 to 4 (Start, End, Item Type) and 7 to 15 (Label to
                // Milestone Position); Color, Lines, the text columns and ID stay open.
                rangesGrey.Add(cells[row, 2, row, 4].Offset(0, 0));  // start, end shapetype
                rangesGrey.Add(cells[row, 7, row, 15].Offset(0, 0));  // label, datetype, date position, position, dashed, repeat every, period, count, milestone position,
            }
            else
            {
                // Every non-row line greys Activity, Responsible, Comment and Lines, which only
                // rows use. The Item and ItemGlobal cases dereference item, so callers must pass
                // it for those types.
                rangesGrey.Add(cells[row, 1].Offset(0, 0));  // activity
                rangesGrey.Add(cells[row, 16].Offset(0, 0));  // responsible
                rangesGrey.Add(cells[row, 17].Offset(0, 0));  // comment
                rangesGrey.Add(cells[row, 6].Offset(0, 0));  // lines
                if (rowType == ExcelRowType.Item)
                {
                    // Milestones have no End and no Date Format, timespans have no repeat columns
                    // 12 to 15, and Dashed stays open only for milestone lines.
                    if (item.Milestone)
                    {
                        rangesGrey.Add(cells[row, 3].Offset(0, 0));  // end
                        rangesGrey.Add(cells[row, 8].Offset(0, 0));  // label date type
                    }
                    else
                    {
                        rangesGrey.Add(cells[row, 12, row, 15].Offset(0, 0));  // repeat
                    }

                    if (!item.MilestoneLine)
                    {
                        rangesGrey.Add(cells[row, 11].Offset(0, 0));  // dashed
                    }
                }
                if (rowType == ExcelRowType.ItemGlobal)
                {
                    // Global items grey End, Date Format and Label Position; a LineGlobal also
                    // greys Label and Date Position.
                    rangesGrey.Add(cells[row, 3].Offset(0, 0));  // end
                    rangesGrey.Add(cells[row, 8].Offset(0, 0));  // label date type
                    rangesGrey.Add(cells[row, 10].Offset(0, 0));  // label position
                    if (item.ShapeType == ShapeType.LineGlobal)
                    {
                        rangesGrey.Add(cells[row, 7].Offset(0, 0));  // label
                        rangesGrey.Add(cells[row, 9].Offset(0, 0));  // date position
                    }
                }
                if (rowType == ExcelRowType.Shade)
                {
                    // Shades grey Item Type and columns 10 to 15, leaving Start, End, Color,
                    // Label, Date Format and Date Position open.
                    rangesGrey.Add(cells[row, 4].Offset(0, 0));  // shape type
                    rangesGrey.Add(cells[row, 10, row, 15].Offset(0, 0));  // position, dashed, repeat every, period, count, milestone position
                }
            }

            foreach (ExcelRangeBase rangeGrey in rangesGrey)
            {
                rangeGrey.Style.Fill.PatternType = ExcelFillStyle.Solid;
                rangeGrey.Style.Fill.BackgroundColor.SetColor(colorGrey);

                // The End cell of an item already carries a date validation from
                // AppendObjectToExportToExcel, and other greyed cells may too; if adding the
                // prompt throws, the error is logged and the remaining ranges are still processed.
                // The fill is set before the attempt, so the cell is greyed either way.
                try
                {
                    TimelineImportExport.AddInputMessage(rangeGrey, "Please leave this cell empty.");
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }

        // Check that the cells which have to stay empty for this row type contain no text.
        private static bool IsRowValid(ExcelRange cells, int row, ExcelRowType rowType)
        {
            // Only text counts as content: a cell holding a number or a date serial is not a
            // string and passes as empty.
            if (rowType == ExcelRowType.Holiday)
            {
                return true;
            }
            // Row lines must have no text in Start, End or Item Type; other lines must have none
            // in Activity, Responsible or Comment. The check covers only these columns.
            if (rowType == ExcelRowType.Row)
            {
                return cells[row, 2, row, 4].All(c => string.IsNullOrWhiteSpace(c.Value as string));
            }
            return string.IsNullOrWhiteSpace(cells[row, 1].Value as string)
                && string.IsNullOrWhiteSpace(cells[row, 16].Value as string)
                && string.IsNullOrWhiteSpace(cells[row, 17].Value as string);
        }

        // Append a row/item/shade to the Excel
        private static void AppendObjectToExportToExcel(ExcelRange cells, TimelineDynamicObject item, int iRow)
        {
            // Shared by items and shades, both TimelineDynamicObject; the is TimelineItem tests
            // below keep Item Type, Label Position and Dashed empty for shades.
            cells[iRow, (int)ExcelStruct.Start].Value = item.Start;
            AddDateValidation(cells[iRow, (int)ExcelStruct.Start]);
            // Milestones leave End empty; import relies on it, accepting a milestone only with an
            // empty End and a timespan only with a filled one.
            if (!item.Milestone)
            {
                cells[iRow, (int)ExcelStruct.End].Value = item.End;
            }
            // End gets the date validation even when it stays empty, since the validation allows
            // blanks.
            AddDateValidation(cells[iRow, (int)ExcelStruct.End]);
            if (item is TimelineItem)
            {
                cells[iRow, (int)ExcelStruct.ShapeType].Value = item.ShapeType.ToString();
                // The Item Type dropdown offers only shapes of the same family: timespans,
                // milestones or non-global milestone lines; a LineGlobal gets no list.
                if (!TimelineHelpers.Milestone(item.ShapeType))
                {
                    TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.ShapeType], Enum.GetNames(typeof(TimelineImportExport.ShapeTypeTimespan)));
                }
                else if (!TimelineHelpers.MilestoneLine(item.ShapeType))
                {
                    TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.ShapeType], Enum.GetNames(typeof(TimelineImportExport.ShapeTypeMilestone)));
                }
                else if (item.ShapeType != ShapeType.LineGlobal)
                {
                    TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.ShapeType], Enum.GetNames(typeof(TimelineImportExport.ShapeTypeMilestoneLine)));
                }
            }
            // The colour is carried by the cell fill, not by a value.
            cells[iRow, (int)ExcelStruct.Color].Style.Fill.PatternType = ExcelFillStyle.Solid;
            cells[iRow, (int)ExcelStruct.Color].Style.Fill.BackgroundColor.SetColor(item.Color.Color);
            // Label HTML becomes rich text the same way as the row texts.
            SetText(cells[iRow, (int)ExcelStruct.Label].RichText, item.Text);
            cells[iRow, (int)ExcelStruct.Label].Style.WrapText = true;
            // Date Format is written only for non-milestones, matching the greyed cell for
            // milestones.
            if (!TimelineHelpers.Milestone(item.ShapeType))
            {
                cells[iRow, (int)ExcelStruct.FormatDate].Value = ((FormatDate)item.DateFormat).ToString();  // label start date format
                TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.FormatDate], Enum.GetNames(typeof(FormatDate)));
            }
            // Date Position is written for every shape except LineGlobal.
            if (item.ShapeType != ShapeType.LineGlobal)
            {
                cells[iRow, (int)ExcelStruct.UseDate].Value = ((UseDate)item.LabelUseDate).ToString();  // label date start/middle/end
                TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.UseDate], Enum.GetNames(typeof(UseDate)));
            }
            if (item is TimelineItem && !item.MilestoneLineGlobal)
            {
                // Used to be LabelPosition.Center for most shapes. This is handled with posvert=0 posxh=1 in TimelineItemLabel.
                cells[iRow, (int)ExcelStruct.LabelPosition].Value = ((LabelPosition)item.TimelineDynObjLabel.TextPosition).ToString();
                // The name from the plain cast is replaced by a combined name for Center, Top and
                // Bottom when the alignment is Left or Right; for example Top with Left alignment
                // becomes TopLeft (8). Import splits combined values back into pos and align.
                if (item.TimelineDynObjLabel.TextPosition == TextPosition.Center)
                {
                    if (item.TimelineDynObjLabel.TextAlignment == TextAlignment.Left)
                    {
                        cells[iRow, (int)ExcelStruct.LabelPosition].Value = LabelPosition.CenterLeft.ToString();
                    }
                    else if (item.TimelineDynObjLabel.TextAlignment == TextAlignment.Right)
                    {
                        cells[iRow, (int)ExcelStruct.LabelPosition].Value = LabelPosition.CenterRight.ToString();
                    }
                }
                else if (item.TimelineDynObjLabel.TextPosition == TextPosition.Top)
                {
                    if (item.TimelineDynObjLabel.TextAlignment == TextAlignment.Left)
                    {
                        cells[iRow, (int)ExcelStruct.LabelPosition].Value = LabelPosition.TopLeft.ToString();
                    }
                    else if (item.TimelineDynObjLabel.TextAlignment == TextAlignment.Right)
                    {
                        cells[iRow, (int)ExcelStruct.LabelPosition].Value = LabelPosition.TopRight.ToString();
                    }
                }
                else if (item.TimelineDynObjLabel.TextPosition == TextPosition.Bottom)
                {
                    if (item.TimelineDynObjLabel.TextAlignment == TextAlignment.Left)
                    {
                        cells[iRow, (int)ExcelStruct.LabelPosition].Value = LabelPosition.BottomLeft.ToString();
                    }
                    else if (item.TimelineDynObjLabel.TextAlignment == TextAlignment.Right)
                    {
                        cells[iRow, (int)ExcelStruct.LabelPosition].Value = LabelPosition.BottomRight.ToString();
                    }
                }
                // Timespans choose from all eleven LabelPosition names, milestones only from the
                // four LabelPositionMilestone names.
                if (!item.Milestone)
                {
                    TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.LabelPosition], Enum.GetNames(typeof(TimelineImportExport.LabelPosition)));
                }
                else
                {
                    TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.LabelPosition], Enum.GetNames(typeof(TimelineImportExport.LabelPositionMilestone)));
                }
            }
            if (item is TimelineItem && item.MilestoneLine)
            {
                // Only Yes is ever written; an undashed milestone line leaves the cell empty, and
                // the blank list choice lets the user clear it.
                if (item.Dashed)
                {
                    cells[iRow, (int)ExcelStruct.Dashed].Value = YesNo.Yes.ToString();
                }
                TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.Dashed], Enum.GetNames(typeof(TimelineImportExport.YesNo)), true);
            }
            cells[iRow, (int)ExcelStruct.Id].Value = item.Id;
            TimelineImportExport.AddInputMessage(cells[iRow, (int)ExcelStruct.Id], COPY_PASTE_ID);
            // Repeat values are written only when Repeat is positive, while the validations below
            // are added for every milestone so the cells can be filled in later.
            if (item.Repeat > 0)
            {
                cells[iRow, (int)ExcelStruct.RepeatEvery].Value = item.Repeat;
                cells[iRow, (int)ExcelStruct.RepeatPeriod].Value = item.RepeatPeriod.ToString();
                cells[iRow, (int)ExcelStruct.RepeatCount].Value = item.RepeatCount;
            }
            if (item.Milestone)
            {
                cells[iRow, (int)ExcelStruct.MilestonePosition].Value = item.MilestonePosition.ToString();

                // Import takes repeat settings only when all three are present: every and count as
                // numbers and the period as a PeriodType name with a value above 0.
                TimelineImportExport.AddNonNegativeIntegerValidation(cells[iRow, (int)ExcelStruct.RepeatEvery]);
                TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.RepeatPeriod], Enum.GetNames(typeof(PeriodType)));
                TimelineImportExport.AddNonNegativeIntegerValidation(cells[iRow, (int)ExcelStruct.RepeatCount]);
                TimelineImportExport.AddListValidation(cells[iRow, (int)ExcelStruct.MilestonePosition], Enum.GetNames(typeof(MilestonePosition)));
            }
        }

        // Add list validations to cells
        private static void AddListValidation(ExcelRange range, IEnumerable<string> values, bool insertEmpty = false)
        {
            // The allowed values are stored in the validation's own formula list; the stop style
            // rejects typed values outside the list, and AllowBlank lets the cell stay empty.
            IExcelDataValidationList listValidation = range.DataValidation.AddListDataValidation();
            listValidation.ShowErrorMessage = true;
            listValidation.ErrorStyle = ExcelDataValidationWarningStyle.stop;
            listValidation.ErrorTitle = "Invalid value";
            listValidation.Error = "Select a value from the list";
            listValidation.AllowBlank = true;
            foreach (string value in values)
            {
                listValidation.Formula.Values.Add(value);
            }
            // Using non-breaking space as demuxer so that it won't interfere with the search.
            string demuxer = Convert.ToChar(160).ToString();
            if (insertEmpty)
            {
                // The non-breaking space goes first in the list; import matches it against no enum
                // name, so picking it reads as unset.
                listValidation.Formula.Values.Insert(0, demuxer);
            }
        }

        // Add validations to (leaving empty)
        private static void AddNonNegativeIntegerValidation(ExcelRange range)
        {
            // Whole numbers from 0 up, blanks allowed; import treats a non-numeric cell as -1,
            // meaning unset.
            IExcelDataValidationInt validation = range.DataValidation.AddIntegerDataValidation();
            validation.Operator = ExcelDataValidationOperator.greaterThanOrEqual;
            validation.Formula.Value = 0;
            validation.AllowBlank = true;
            validation.ShowErrorMessage = true;
            validation.ErrorStyle = ExcelDataValidationWarningStyle.stop;
            validation.ErrorTitle = "Invalid value";
            validation.Error = "Please enter a value greater than or equal to 0.";
        }
        private static void AddDateValidation(ExcelRange range)
        {
            IExcelDataValidationDateTime validation = range.DataValidation.AddDateTimeDataValidation();
            validation.Operator = ExcelDataValidationOperator.greaterThanOrEqual;
            // Typed dates below the bound are rejected and blanks are allowed, which is how
            // milestones keep End empty.
            validation.Formula.Value = new DateTime(1899, 12, 31);
            validation.AllowBlank = true;
            validation.ShowErrorMessage = true;
            validation.ErrorStyle = ExcelDataValidationWarningStyle.stop;
            validation.ErrorTitle = "Invalid value";
            validation.Error = "Please enter a valid date.";
        }

        private static void AddInputMessage(ExcelRangeBase range, string prompt, string promptTitle = "")
        {
            // An any-value validation only shows the prompt when the cell is selected; it rejects
            // nothing.
            IExcelDataValidationAny validation = range.DataValidation.AddAnyDataValidation();
            validation.ShowInputMessage = true;
            validation.Prompt = prompt;
            if (!string.IsNullOrWhiteSpace(promptTitle))
            {
                validation.PromptTitle = promptTitle;
            }
        }

        private static void SetText(ExcelRichTextCollection richText, string text)
        {
            // HTML text may contain subscript, superscript, html codes like &nbsp;, and bullets.
            bool rowNew = true;
            // rowNew starts true so a bulleted first run gets its dash prefix; each run then
            // updates it through the ref parameter.
            foreach (TextProperty tp in HtmlHelpers.ParseText(text))
            {
                SetText(richText, tp, ref rowNew);
            }
        }
        private static void SetText(ExcelRichTextCollection richText, TextProperty tp, ref bool rn)
        {
            // Empty runs are dropped and leave rn as it was.
            if (string.IsNullOrEmpty(tp.Text))
            {
                return;
            }
            // A vertical tab becomes <br> in the cell text; GetRichTextAsHtml turns <br> back into
            // a vertical tab on import.
            tp.Text = tp.Text.Replace("\v", "<br>");
            // A bullet is shown as a leading "- " only at the start of a line, that is when the
            // previous run held a line break. Example: a bulleted run "a\nb" becomes "- a\n- b\n",
            // and empty lines between them are dropped.
            if (tp.BulletType != BulletType.None && rn)
            {
                if (tp.Text.Contains('\n'))
                {
                    string[] texts = tp.Text.Split(new char[] { '\n' });
                    tp.Text = "";
                    foreach (string text in texts)
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            tp.Text += "- " + text;
                            tp.Text += "\n";
                        }
                    }
                }
                else
                {
                    tp.Text = "- " + tp.Text;
                }
            }
            // Each run becomes one rich-text segment with bold, italic, underline and super- or
            // subscript; superscript wins when both are set.
            ExcelRichText richTextx = richText.Add(tp.Text);
            richTextx.Bold = tp.Bold;
            richTextx.Italic = tp.Italic;
            richTextx.UnderLine = tp.Underline;
            richTextx.VerticalAlign = tp.Superscript ? ExcelVerticalAlignmentFont.Superscript : tp.Subscript ? ExcelVerticalAlignmentFont.Subscript : ExcelVerticalAlignmentFont.None;
            // rn becomes true when this run contains a line break anywhere, not only at its end.
            rn = tp.Text.Contains('\n');
        }

        // Import Excel file and save into Timeline
        public static void ImportFromExcel(Timeline timeline, string fileName, AddOrReplace addOrReplaceRows, AddOrReplace addOrReplaceHolidays)
        {
            // Builds an empty document with the element path ImportFromXml expects:
            // rendavo/projectplan with settings/calendar/holidays, rows, items and intervalshades.
            // No columns, calendar rows or layouts are created, so only the rows and holidays
            // choices may be passed on with it.
            var xmlDocExternal = new SafeXmlDocument();
            XmlElement xRoot = xmlDocExternal.CreateElement("rendavo");
            xmlDocExternal.AppendChild(xRoot);
            XmlElement xPlanExternal = xmlDocExternal.CreateElement("projectplan");
            xRoot.AppendChild(xPlanExternal);
            XmlElement xSettingsExternal = xmlDocExternal.CreateElement("settings");
            xPlanExternal.AppendChild(xSettingsExternal);
            XmlElement xCalendarExternal = xmlDocExternal.CreateElement("calendar");
            xSettingsExternal.AppendChild(xCalendarExternal);
            XmlElement xHolidaysExternal = xmlDocExternal.CreateElement("holidays");
            xCalendarExternal.AppendChild(xHolidaysExternal);
            XmlElement xRowsExternal = xmlDocExternal.CreateElement("rows");
            xPlanExternal.AppendChild(xRowsExternal);
            XmlElement xItemsExternal = xmlDocExternal.CreateElement("items");
            xPlanExternal.AppendChild(xItemsExternal);
            XmlElement xIntervalshadesExternal = xmlDocExternal.CreateElement("intervalshades");
            xPlanExternal.AppendChild(xIntervalshadesExternal);

            // The file is opened for reading only and shares read access with other handles.
            using (var fs = File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                using (ExcelPackage excelPackage = new ExcelPackage(fs))
                {
                    // Sheets are taken by position (EPPlus 4 counts from 1): the first sheet is the project plan and the
                    // second the holidays, whatever they are named.
                    ExcelWorksheet worksheetProjectplan = excelPackage.Workbook.Worksheets[1];
                    // Fills given as theme colours are turned into RGB with the slide's theme colours
                    // (EPPlus 4.5 does not read the workbook theme).
                    var expthemeColors = PowerPointHelpers.GetThemeColors((PowerPoint.Slide)null);
                    // rowType is state carried from line to line: it starts as Row, the two marker
                    // texts switch it to ItemGlobal or Shade for the following lines, and between
                    // Row and Item it flips on whether a line has both a start date and a shape
                    // type.
                    ExcelRowType rowType = ExcelRowType.Row;
                    // rowId holds the id of the last accepted row; item lines below it are
                    // attached to that row, and item lines before any accepted row are skipped.
                    string rowId = "";
                    // Project plan, begin with row 2 because of header
                    for (int iRow = 2; iRow <= worksheetProjectplan.Dimension.Rows; iRow++)
                    {
                        ExcelRange cells = worksheetProjectplan.Cells;
                        // The Activity text is the cell value's ToString, so a number typed there
                        // arrives as its text form; only an exact marker match changes the
                        // section.
                        string activityText = TextFromCellRange(cells[iRow, (int)ExcelStruct.ColumnActivity]);

                        // Start and End count only when the cell holds a number, an Excel date
                        // serial; text that merely looks like a date stays DateTime.MinValue,
                        // meaning unset. FromOADate keeps the fractional part as time of day, so
                        // .5 gives noon.
                        DateTime dtV = DateTime.MinValue;
                        if (cells[iRow, (int)ExcelStruct.Start].Value is double)
                        {
                            double dblV = (double)cells[iRow, (int)ExcelStruct.Start].Value;
                            dtV = DateTime.FromOADate(dblV);
                        }
                        DateTime dW = DateTime.MinValue;
                        if (cells[iRow, (int)ExcelStruct.End].Value is double)
                        {
                            double dblV = (double)cells[iRow, (int)ExcelStruct.End].Value;
                            dW = DateTime.FromOADate(dblV);
                        }
                        // The Item Type text is tried against all three shape families, and a
                        // family that does not know the name stays 0. Enum.TryParse also accepts a
                        // number string, so "3" would parse as ShapeTypeTimespan 3.
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.ShapeType].Value as string, false, out ShapeTypeTimespan shapeTypeTimespan))
                        {
                            shapeTypeTimespan = 0;
                        }
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.ShapeType].Value as string, false, out ShapeTypeMilestone shapeTypeMilestone))
                        {
                            shapeTypeMilestone = 0;
                        }
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.ShapeType].Value as string, false, out ShapeTypeMilestoneLine shapeTypeMilestoneLine))
                        {
                            shapeTypeMilestoneLine = 0;
                        }
                        // -1 if not set, date type of label
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.FormatDate].Value as string, false, out FormatDate dateFormat))
                        {
                            dateFormat = (FormatDate)(-1);
                        }
                        // -1 if not set, date position of label for timespans
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.UseDate].Value as string, false, out UseDate dateUse))
                        {
                            dateUse = (UseDate)(-1);
                        }
                        // label position
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.LabelPosition].Value as string, false, out LabelPosition labelPosition))
                        {
                            // Both label enums parse the same cell; names shared by both (Left,
                            // Right, Top, Bottom) succeed in both, and the choice between them is
                            // made when the label is built.
                            labelPosition = 0;
                        }
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.LabelPosition].Value as string, false, out LabelPositionMilestone labelPositionMilestone))
                        {
                            labelPositionMilestone = 0;
                        }
                        // Dashed is true only for the exact text Yes; the blank list choice and
                        // any other text mean not dashed.
                        bool dashed = cells[iRow, (int)ExcelStruct.Dashed].Value as string == YesNo.Yes.ToString();
                        // -1 marks a repeat value that is missing or not a number; a typed 0 stays
                        // 0 and counts as valid.
                        int repeat = -1;
                        if (cells[iRow, (int)ExcelStruct.RepeatEvery].Value is double)
                        {
                            double dbl = (double)cells[iRow, (int)ExcelStruct.RepeatEvery].Value;
                            repeat = (int)dbl;
                        }
                        // include default if value is not set and default = 0
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.RepeatPeriod].Value as string, false, out PeriodType repeatPeriod))
                        {
                            repeatPeriod = 0;
                        }
                        int repeatCount = -1;
                        if (cells[iRow, (int)ExcelStruct.RepeatCount].Value is double)
                        {
                            double dbl = (double)cells[iRow, (int)ExcelStruct.RepeatCount].Value;
                            repeatCount = (int)dbl;
                        }
                        if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.MilestonePosition].Value as string, false, out MilestonePosition milestonePosition))
                        {
                            milestonePosition = 0;
                        }

                        // A non-text ID, such as a number, reads as null and later gets a new
                        // GUID.
                        string id = (cells[iRow, (int)ExcelStruct.Id].Value as string);

                        // The first family that parsed wins, in the order timespan, milestone,
                        // milestone line, and its name is mapped onto ShapeType by name, so those
                        // names must exist in ShapeType. Example: "Milestone2Line" fails the first
                        // two parses, gives ShapeTypeMilestoneLine 2, and becomes the ShapeType
                        // member of that name; an unmatched name leaves shapeType 0.
                        ShapeType shapeType = 0;
                        // activity shapetype and milestone shapetype are added.
                        if (shapeTypeTimespan != 0)
                        {
                            Enum.TryParse(shapeTypeTimespan.ToString(), out ShapeType shapeTypeTimespanX);
                            shapeType = shapeTypeTimespanX;
                        }
                        else if (shapeTypeMilestone != 0)
                        {
                            Enum.TryParse(shapeTypeMilestone.ToString(), out ShapeType shapeTypeMilestoneX);
                            shapeType = shapeTypeMilestoneX;
                        }
                        else if (shapeTypeMilestoneLine != 0)
                        {
                            Enum.TryParse(shapeTypeMilestoneLine.ToString(), out ShapeType shapeTypeMilestoneLineX);
                            shapeType = shapeTypeMilestoneLineX;
                        }
                        bool milestone = TimelineHelpers.Milestone(shapeType);
                        bool milestoneLine = TimelineHelpers.MilestoneLine(shapeType);

                        // rows of items
                        // check columns for anything (see ExcelStruct): timespan=start,end,shapetype,color / milestone=start, sh, c

                        if (activityText == GLOBAL_ITEMS)
                        {
                            // A marker line only switches the mode; nothing is imported from the
                            // marker line itself.
                            rowType = ExcelRowType.ItemGlobal;
                        }
                        else if (activityText == INTERVAL_SHADES)
                        {
                            rowType = ExcelRowType.Shade;
                        }
                        else
                        {
                            // Example: in Row mode a line with start and shape becomes the first
                            // item, following item lines stay Item, and a line lacking start or
                            // shape flips back to Row and is read as the next row. In ItemGlobal
                            // or Shade mode neither test runs, so those sections never return to
                            // rows.
                            if (rowType == ExcelRowType.Row && dtV != DateTime.MinValue && shapeType > 0)
                            {
                                // change from row to item
                                rowType = ExcelRowType.Item;
                            }
                            else if (rowType == ExcelRowType.Item)
                            {
                                if (dtV == DateTime.MinValue || shapeType == 0)
                                {
                                    // change from item to row
                                    rowType = ExcelRowType.Row;
                                }
                            }
                            if (rowType == ExcelRowType.Row)
                            {
                                // Rows
                                if (IsRowValid(cells, iRow, ExcelRowType.Row))
                                {
                                    // A row line is kept only if Start, End and Item Type hold no
                                    // text; a rejected row leaves rowId unchanged, so the item
                                    // lines after it attach to the previous accepted row.
                                    XmlElement xRow = xmlDocExternal.CreateElement("row");
                                    // last row as attribute for items in items
                                    rowId = ValidateId(id);
                                    if (xRowsExternal.SelectSingleNode($"row[@id='{rowId}']") != null)
                                    {
                                        rowId = Guid.NewGuid().ToString();
                                    }
                                    xRow.SetAttribute("id", rowId);
                                    // Each row gets text elements for Activity, an empty Calendar,
                                    // Responsible and Comment, in that order.
                                    AddText(xRow, ColumnType.Activity, cells[iRow, (int)ExcelStruct.ColumnActivity]);
                                    AddText(xRow, ColumnType.Calendar, null);
                                    AddText(xRow, ColumnType.Responsible, cells[iRow, (int)ExcelStruct.ColumnResponsible]);
                                    AddText(xRow, ColumnType.Comment, cells[iRow, (int)ExcelStruct.ColumnComment]);
                                    // A colour found in the Color cell shades the row: it is
                                    // compared exactly with Layout.ShadesColors, storing the index
                                    // in shadespalette, or -1 plus the rgb value when none
                                    // matches. A fill with neither an RGB nor a theme colour gives
                                    // null and leaves the row unshaded.
                                    string color = GetColor(cells[iRow, (int)ExcelStruct.Color], expthemeColors);
                                    if (color != null)
                                    {
                                        int paletteX = -1;
                                        for (int iY = 0; iY < timeline.Layout.ShadesColors.Count; iY++)
                                        {
                                            if (timeline.Layout.ShadesColors[iY].Color == ColorHelpers.FromHtml(color))
                                            {
                                                paletteX = iY;
                                                break;
                                            }
                                        }
                                        xRow.SetAttribute("rowShade", "1");
                                        xRow.SetAttribute("shadespalette", paletteX.ToString());
                                        if (paletteX == -1)
                                        {
                                            xRow.SetAttribute("rgb", color);
                                        }
                                    }
                                    // A blank or unknown Lines value parses to 0 and sets neither
                                    // line.
                                    if (!Enum.TryParse(cells[iRow, (int)ExcelStruct.Lines].Value as string, false, out RowLine rowLine))
                                    {
                                        rowLine = 0;
                                    }
                                    if (rowLine == RowLine.LineAbove || rowLine == RowLine.LineAboveAndBelow)
                                    {
                                        xRow.SetAttribute("lineAbove", "1");
                                    }
                                    if (rowLine == RowLine.LineBelow || rowLine == RowLine.LineAboveAndBelow)
                                    {
                                        xRow.SetAttribute("lineBelow", "1");
                                    }
                                    xRowsExternal.AppendChild(xRow);
                                }
                            }
                            else if (rowType == ExcelRowType.Item || rowType == ExcelRowType.ItemGlobal)
                            {
                                // Items
                                if (dtV != DateTime.MinValue && shapeType > 0 && ((milestone && dW == DateTime.MinValue) || (!milestone && dW != DateTime.MinValue)))
                                {
                                    // Row items need an accepted row above them; global items do
                                    // not.
                                    if ((rowType == ExcelRowType.ItemGlobal) || (rowType == ExcelRowType.Item && !string.IsNullOrWhiteSpace(rowId)))
                                    {
                                        // Item lines that carry text in Activity, Responsible or
                                        // Comment are rejected.
                                        if (IsRowValid(cells, iRow, ExcelRowType.Item))
                                        {
                                            XmlElement xItem = xmlDocExternal.CreateElement("item");
                                            XmlElement xLabel = xmlDocExternal.CreateElement("label");
                                            if (rowType == ExcelRowType.ItemGlobal)
                                            {
                                                xItem.SetAttribute("global", "1");
                                            }
                                            xItem.SetAttribute("start", FileHelpers.ToString(dtV));
                                            // anchor gets the same date as start.
                                            xItem.SetAttribute("anchor", FileHelpers.ToString(dtV));
                                            if (!milestone && dW != DateTime.MinValue)
                                            {
                                                xItem.SetAttribute("end", FileHelpers.ToString(dW));
                                            }
                                            xItem.SetAttribute("shapeType", ((int)shapeType).ToString());

                                            // Item colours are compared with Layout.Colors, the
                                            // item palette, not the shades palette used for rows
                                            // and interval shades; no match stores -1 and the rgb
                                            // value.
                                            string color = GetColor(cells[iRow, (int)ExcelStruct.Color], expthemeColors);
                                            if (color != null)
                                            {
                                                int paletteX = -1;
                                                for (int iY = 0; iY < timeline.Layout.Colors.Count; iY++)
                                                {
                                                    if (timeline.Layout.Colors[iY].Color == ColorHelpers.FromHtml(color))
                                                    {
                                                        paletteX = iY;
                                                        break;
                                                    }
                                                }
                                                xItem.SetAttribute("palette", paletteX.ToString());
                                                if (paletteX == -1)
                                                {
                                                    xItem.SetAttribute("rgb", color);
                                                }
                                            }
                                            // The label text is rebuilt as HTML from the cell's
                                            // rich-text runs.
                                            xLabel.SetAttribute("text", GetRichTextAsHtml(cells[iRow, (int)ExcelStruct.Label].RichText));
                                            // Date Format and Date Position are written only when
                                            // their cell parsed, since -1 marks them unset.
                                            if ((int)dateFormat > -1)
                                            {
                                                xLabel.SetAttribute("labelDateFormat", ((int)dateFormat).ToString());
                                            }
                                            if ((int)dateUse > -1)
                                            {
                                                xLabel.SetAttribute("labelDate", ((int)dateUse).ToString());
                                            }
                                            // Values 6 to 11 are the combined LabelPosition names;
                                            // they split into pos 2, 4 or 5 (the Center, Top and
                                            // Bottom values) and align 1 or 3 (left, right).
                                            // Example: BottomRight, 11, gives pos 5 and align 3.
                                            if ((int)labelPosition >= 6)
                                            {
                                                // Used to be LabelPosition.Center for most shapes. This is handled with posvert=0 posxh=1 in TimelineItemLabel.
                                                if (labelPosition == LabelPosition.CenterLeft || labelPosition == LabelPosition.CenterRight)
                                                {
                                                    xLabel.SetAttribute("pos", ((int)2).ToString());
                                                }
                                                if (labelPosition == LabelPosition.TopLeft || labelPosition == LabelPosition.TopRight)
                                                {
                                                    xLabel.SetAttribute("pos", ((int)4).ToString());
                                                }
                                                if (labelPosition == LabelPosition.BottomLeft || labelPosition == LabelPosition.BottomRight)
                                                {
                                                    xLabel.SetAttribute("pos", ((int)5).ToString());
                                                }
                                                if (labelPosition == LabelPosition.CenterLeft || labelPosition == LabelPosition.TopLeft || labelPosition == LabelPosition.BottomLeft)
                                                {
                                                    xLabel.SetAttribute("align", ((int)1).ToString());
                                                }
                                                if (labelPosition == LabelPosition.CenterRight || labelPosition == LabelPosition.TopRight || labelPosition == LabelPosition.BottomRight)
                                                {
                                                    xLabel.SetAttribute("align", ((int)3).ToString());
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise a milestone name that parsed is mapped
                                                // by name onto LabelPosition, so Right, 2 among
                                                // milestones, becomes LabelPosition Right, 3; a
                                                // timespan name keeps its own value. align is 2 on
                                                // this path, and an empty cell gives pos 0.
                                                if ((int)labelPositionMilestone != 0)
                                                {
                                                    Enum.TryParse(labelPositionMilestone.ToString(), out LabelPosition labelPositionX);
                                                    labelPosition = labelPositionX;
                                                }
                                                xLabel.SetAttribute("pos", ((int)labelPosition).ToString());
                                                xLabel.SetAttribute("align", ((int)2).ToString());
                                            }
                                            // dashed is stored only for milestone lines.
                                            if (milestoneLine && dashed)
                                            {
                                                xItem.SetAttribute("dashed", "1");
                                            }
                                            // Repeats are stored only for milestones whose three
                                            // repeat cells are all valid, the period being a
                                            // PeriodType name whose value is above 0.
                                            if (milestone && repeat > -1 && (int)repeatPeriod > 0 && repeatCount > -1)
                                            {
                                                xItem.SetAttribute("repeat", repeat.ToString());
                                                xItem.SetAttribute("repeatPeriod", ((int)repeatPeriod).ToString());
                                                xItem.SetAttribute("repeatCount", repeatCount.ToString());
                                            }

                                            // A milestone position of 0, from a blank or unknown
                                            // text, is not written.
                                            if (milestone && (int)milestonePosition > 0)
                                            {
                                                xItem.SetAttribute("milestonePosition", ((int)milestonePosition).ToString());
                                            }

                                            // Item ids follow the row rule: non-GUIDs and ids
                                            // repeated within this sheet get a new GUID.
                                            string itemId = ValidateId(id);
                                            if (xItemsExternal.SelectSingleNode($"item[@id='{itemId}']") != null)
                                            {
                                                itemId = Guid.NewGuid().ToString();
                                            }
                                            xItem.SetAttribute("id", itemId);
                                            // Each item, global ones included, is tied to the
                                            // current rowId, which is empty if no row was accepted
                                            // before it.
                                            xItem.SetAttribute("rowId", rowId);
                                            xItem.AppendChild(xLabel);
                                            xItemsExternal.AppendChild(xItem);
                                        }
                                    }
                                }
                            }
                            else if (rowType == ExcelRowType.Shade)
                            {
                                // Interval shades
                                if (dtV != DateTime.MinValue && dW != DateTime.MinValue)
                                {
                                    // A shade needs both dates, and a line missing either is
                                    // skipped; its colour is matched against Layout.ShadesColors
                                    // the same way as a row shade.
                                    XmlElement xItemX = xmlDocExternal.CreateElement("intervalshade");
                                    XmlElement xLabelX = xmlDocExternal.CreateElement("label");

                                    xItemX.SetAttribute("start", FileHelpers.ToString(dtV));
                                    xItemX.SetAttribute("end", FileHelpers.ToString(dW));

                                    string color = GetColor(cells[iRow, (int)ExcelStruct.Color], expthemeColors);
                                    if (color != null)
                                    {
                                        int paletteX = -1;
                                        for (int iY = 0; iY < timeline.Layout.ShadesColors.Count; iY++)
                                        {
                                            if (timeline.Layout.ShadesColors[iY].Color == ColorHelpers.FromHtml(color))
                                            {
                                                paletteX = iY;
                                                break;
                                            }
                                        }
                                        xItemX.SetAttribute("shadespalette", paletteX.ToString());
                                        if (paletteX == -1)
                                        {
                                            xItemX.SetAttribute("rgb", color);
                                        }
                                    }
                                    xLabelX.SetAttribute("text", GetRichTextAsHtml(cells[iRow, (int)ExcelStruct.Label].RichText));
                                    if ((int)dateFormat > -1)
                                    {
                                        xLabelX.SetAttribute("labelDateFormat", ((int)dateFormat).ToString());
                                    }
                                    if ((int)dateUse > -1)
                                    {
                                        xLabelX.SetAttribute("labelDate", ((int)dateUse).ToString());
                                    }
                                    // Shade ids are kept as written whenever the cell has text,
                                    // with no GUID or duplicate check; only a blank ID gets a new
                                    // GUID.
                                    xItemX.SetAttribute("id", string.IsNullOrWhiteSpace(id) ? Guid.NewGuid().ToString() : id);
                                    xItemX.AppendChild(xLabelX);
                                    xIntervalshadesExternal.AppendChild(xItemX);
                                }
                            }
                        }
                    }

                    // Import holidays, begin with row 2 because of header
                    ExcelWorksheet worksheetHolidays = excelPackage.Workbook.Worksheets[2];
                    // Holiday dates are parsed from the cell's displayed text with
                    // DateTime.TryParse under the current culture, which accepts the yyyy-MM-dd
                    // form written on export; a name cell that is not text gives an empty name,
                    // other names are trimmed.
                    for (int iRow = 2; iRow <= worksheetHolidays.Dimension.Rows; iRow++)
                    {
                        DateTime dt;
                        bool shadeX = false;
                        if (DateTime.TryParse(worksheetHolidays.Cells[iRow, 1].Text, out dt))
                        {
                            string strName = worksheetHolidays.Cells[iRow, 2].Value as string;
                            XmlElement xHoliday = xmlDocExternal.CreateElement("holiday");
                            xHoliday.SetAttribute("date", FileHelpers.ToString(dt));
                            xHoliday.SetAttribute("name", strName == null ? "" : strName.Trim());
                            xHolidaysExternal.AppendChild(xHoliday);
                            shadeX = true;
                        }
                        // shaded is set on the holidays element once any holiday parsed;
                        // ImportFromXml carries it over on replace and sets its own flag on merge.
                        if (shadeX)
                        {
                            xHolidaysExternal.SetAttribute("shaded", "1");
                        }
                    }
                }
            }

            // Only the rows and holidays choices are passed on; with all, layout and the settings
            // flags false, ImportFromXml never reaches the whole-project replace or the settings
            // branches, which need elements this document lacks. Start and end are still widened
            // to cover the imported items and shades.
            ImportFromXml(timeline, xmlDocExternal.OuterXml, false, false, addOrReplaceRows, false, false, addOrReplaceHolidays, false, false);
        }

        private static string ValidateId(string id)
        {
            // Guid.TryParse fails on null, empty and malformed text, giving a new random GUID; a
            // valid one comes back in the lowercase hyphenated form, so differently cased copies
            // of one GUID become equal.
            if (!Guid.TryParse(id, out Guid guid))
            {
                guid = Guid.NewGuid();
            }
            return guid.ToString();
        }

        private static string GetColor(ExcelRange colorCell, Dictionary<MsoThemeColorIndex, int> cs)
        {
            var excelColor = colorCell.Style.Fill.BackgroundColor;
            // An explicit ARGB fill such as FF4472C4 drops the alpha pair and becomes #4472c4.
            // Otherwise a numeric theme index is mapped through ThemeSchemeColor to the given
            // theme colours, with a non-zero tint passed to ColorHelpers.ApplyBrightnessToRGB; a
            // fill with neither returns null.
            if (!string.IsNullOrEmpty(excelColor.Rgb))
            {
                return "#" + (excelColor.Rgb.Substring(2)).ToLowerInvariant(); // ARGB
            }
            else if (int.TryParse(excelColor.Theme, out int theme))
            {
                var rgb = GetThemeRgb((ThemeSchemeColor)theme, cs);
                // A tint of 0 means the theme colour as it is, so the brightness step is skipped.
                var tint = (float)excelColor.Tint;
                if (tint != 0)
                {
                    // Apply tint
                    rgb = ColorHelpers.ApplyBrightnessToRGB(rgb, tint);
                }
                return ColorHelpers.ToHtml(rgb);
            }
            return null;
        }

        private static void AddText(XmlElement xRow, ColumnType columnType, ExcelRange cell)
        {
            // Every text element gets a fresh GUID id; a null cell writes no text attribute.
            XmlElement xText = xRow.OwnerDocument.CreateElement("text");
            xText.SetAttribute("type", ((int)columnType).ToString());
            xText.SetAttribute("id", Guid.NewGuid().ToString());
            if (cell != null)
            {
                xText.SetAttribute("text", GetRichTextAsHtml(cell.RichText));
            }
            xRow.AppendChild(xText);
        }


        // Get a cell value of range as a string. May be number.
        private static string TextFromCellRange(ExcelRange cellRange)
        {
            // Null ranges and empty cells give an empty string; other values use ToString, so
            // numbers follow the current culture's format.
            if (cellRange != null && cellRange.Value != null)
            {
                return cellRange.Value.ToString();
            }
            return "";
        }

        // Returns HTML code "<b>bold</b>".
        private static string GetRichTextAsHtml(ExcelRichTextCollection richText)
        {
            if (richText == null)
            {
                return "";
            }
            // Tags open in the order u, b, i, sup or sub and close in reverse, so each run's tags
            // nest properly; a bold italic run x gives <b><i>x</i></b>.
            StringBuilder textB = new StringBuilder();
            foreach (ExcelRichText c in richText)
            {
                if (c.UnderLine)
                {
                    textB.Append("<u>");
                }
                if (c.Bold)
                {
                    textB.Append("<b>");
                }
                if (c.Italic)
                {
                    textB.Append("<i>");
                }
                if (c.VerticalAlign == ExcelVerticalAlignmentFont.Superscript)
                {
                    textB.Append("<sup>");
                }
                if (c.VerticalAlign == ExcelVerticalAlignmentFont.Subscript)
                {
                    textB.Append("<sub>");
                }
                textB.Append(c.Text);
                if (c.VerticalAlign == ExcelVerticalAlignmentFont.Superscript)
                {
                    textB.Append("</sup>");
                }
                if (c.VerticalAlign == ExcelVerticalAlignmentFont.Subscript)
                {
                    textB.Append("</sub>");
                }
                if (c.Italic)
                {
                    textB.Append("</i>");
                }
                if (c.Bold)
                {
                    textB.Append("</b>");
                }
                if (c.UnderLine)
                {
                    textB.Append("</u>");
                }
            }

            // <br> becomes a vertical tab again, the reverse of SetText, and the text is split
            // into lines at the escaped carriage return with newline, at CRLF and at LF.
            string richTextxa = textB.ToString().Replace("<br>", "\v");
            string[] texts = richTextxa.Split(new string[] { "_x000D_\n", "\r\n", "\n" }, StringSplitOptions.None);
            textB = new StringBuilder();
            for (int iX = 0; iX < texts.Length; iX++)
            {
                string text = texts[iX];
                // A line whose plain text starts with "- " is taken as a bullet: every "- " in it
                // becomes <ul>, and </ul> follows after the line break. Example: lines "- a" and
                // "b" give "<ul>a", a newline, then "</ul>b".
                if (HtmlHelpers.HtmlToPlainText(text).StartsWith("- "))
                {
                    textB.Append(text.Replace("- ", "<ul>"));
                    if (iX < texts.Length - 1)
                    {
                        textB.Append(Environment.NewLine);
                    }
                    textB.Append("</ul>");
                }
                else
                {
                    // Lines are rejoined with Environment.NewLine, with none after the last.
                    textB.Append(text);
                    if (iX < texts.Length - 1)
                    {
                        textB.Append(Environment.NewLine);
                    }
                }
            }

            return textB.ToString();
        }

        private static string ArgbToHtml(string rgb)
        {
            return ColorHelpers.ToHtml(ColorHelpers.ToRgb(ColorHelpers.FromHtml("#" + rgb)));
        }

        // Mapping Excel theme colors to RGB
        private static int GetThemeRgb(ThemeSchemeColor value, Dictionary<MsoThemeColorIndex, int> cs)
        {
            // Dark1 is the fallback for any value without a case, including numbers outside the
            // enum, whose ToString is the number itself. Background names map to Light colours and
            // Text names to Dark ones; the dictionary must hold every key used, so theme index 4
            // needs msoThemeColorAccent1.
            var themeColor = cs[MsoThemeColorIndex.msoThemeColorDark1];

            switch (value.ToString())
            {
                case "Background1":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorLight1];
                    break;
                case "Text1":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorDark1];
                    break;
                case "Background2":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorLight2];
                    break;
                case "Text2":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorDark2];
                    break;
                case "Accent1":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorAccent1];
                    break;
                case "Accent2":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorAccent2];
                    break;
                case "Accent3":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorAccent3];
                    break;
                case "Accent4":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorAccent4];
                    break;
                case "Accent5":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorAccent5];
                    break;
                case "Accent6":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorAccent6];
                    break;
                case "Hyperlink":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorHyperlink];
                    break;
                case "FollowedHyperlink":
                    themeColor = cs[MsoThemeColorIndex.msoThemeColorFollowedHyperlink];
                    break;
            }

            return themeColor;
        }

        /// <summary>
        /// Only the guards in GreyOutColumns and IsRowValid name Holiday; the calls in this class
        /// pass the other four values.
        /// </summary>
        private enum ExcelRowType { Holiday = 1, Row = 2, Item = 3, ItemGlobal = 4, Shade = 5 }
        /// <summary>
        /// One-based column numbers of the project-plan sheet, used for writing, reading and
        /// autofit; GreyOutColumns and IsRowValid repeat them as literals.
        /// </summary>
        private enum ExcelStruct
        {
            ColumnActivity = 1, Start = 2, End = 3, ShapeType = 4,
            Color = 5, Lines = 6, Label = 7, FormatDate = 8, UseDate = 9, LabelPosition = 10,
            Dashed = 11, RepeatEvery = 12, RepeatPeriod = 13, RepeatCount = 14, MilestonePosition = 15, ColumnResponsible = 16, ColumnComment = 17, Id = 18
        }
        /// <summary>
        /// Names here must match ShapeType member names, since import maps them by name; value 0 is
        /// kept free to mean not parsed.
        /// </summary>
        private enum ShapeTypeTimespan { BarSolid = 1, BarDashed = 2, ArrowSolid = 3, ArrowDashed = 4, ChevronSolid = 5, ChevronDashed = 6, Brace = 7 }
        private enum ShapeTypeMilestone { Milestone1 = 1, Milestone2 = 2 }
        private enum ShapeTypeMilestoneLine { Milestone1Line = 1, Milestone2Line = 2 }
        /// <summary>
        /// The combined positions take the next values, CenterLeft 6 through BottomRight 11, and
        /// import treats 6 and above as combined.
        /// </summary>
        private enum LabelPosition { Left = 1, Center = 2, Right = 3, Top = 4, Bottom = 5, CenterLeft, CenterRight, TopLeft, TopRight, BottomLeft, BottomRight }
        /// <summary>
        /// These values differ from LabelPosition, Right being 2 here and 3 there, which is why
        /// import converts by name rather than by number.
        /// </summary>
        private enum LabelPositionMilestone { Left = 1, Right = 2, Top = 3, Bottom = 4 }
        /// <summary>
        /// 0 means no line; LineAboveAndBelow is tested together with each single line on import.
        /// </summary>
        private enum RowLine { LineAbove = 1, LineBelow = 2, LineAboveAndBelow = 3 }
        /// <summary>
        /// Only Yes exists, so an empty cell means no.
        /// </summary>
        private enum YesNo { Yes = 1 }
        /// <summary>
        /// The order gives the numeric theme index found in an Excel fill: 0 is Background1, 1
        /// Text1, and so on up to 11 for FollowedHyperlink.
        /// </summary>
        private enum ThemeSchemeColor { Background1, Text1, Background2, Text2, Accent1, Accent2, Accent3, Accent4, Accent5, Accent6, Hyperlink, FollowedHyperlink }
    }
}
