/*
 * Builds, stores and redraws a project-plan timeline as one PowerPoint group whose full state is
 * an XML document kept in a tag on an invisible data rectangle. A new timeline is built from the
 * style's ProjectPlan.xml; an existing one is read back from that tag. ReadXml turns the XML into
 * settings, layout, columns, calendar, rows, items and interval shades, and Save writes rows,
 * items and shades back into the XML and the tag. Update and the narrower Update* methods delete
 * old shapes by name, make new ones through AddShape/AddLine, which only queue them, and
 * AddQueuedShapes ungroups and regroups everything. Each redraw runs inside
 * BackupAndRestoreDefaultShapes, and COM references are released by hand throughout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Exceptions;
using telteZo.Modules.TimelineWizard.Settings;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using ShadowFormat = Microsoft.Office.Interop.PowerPoint.ShadowFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using Timer = System.Timers.Timer;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// Model and renderer of one timeline. The XmlDocument is the source of truth; Rows, Items,
    /// Shades and Columns wrap its elements, and the PowerPoint shapes are rebuilt from them on
    /// each Update. The group (Shape) always holds at least the Canvas and Data rectangles, and
    /// every other member is identified by its "rendavo_…" name.
    /// </summary>
    public class Timeline
    {
        /// <summary>
        /// Backing field of Style; it is written only through the Style setter, which also copies
        /// id and name into the data shape's tags.
        /// </summary>
        private Style style;
        /// <summary>
        /// Mirrors the "rendavo_timeline_style_keep" tag ("1" means true). Assigning Style resets
        /// it to false and deletes the tag, so a saved value must be reapplied after Style is set.
        /// </summary>
        private bool keepStyle;
        /// <summary>
        /// While true, Add sends new shapes to calcOnlyShapes instead of the group queue. CalcOnly
        /// sets it and deletes those shapes afterwards.
        /// </summary>
        private bool calcOnly;
        /// <summary>
        /// Nesting depth of BackupAndRestoreDefaultShapes. Only the outermost call, at depth 1,
        /// creates and restores the dummy default shapes, so nested redraws such as ApplyStyle →
        /// Update do not stack up dummies.
        /// </summary>
        private int backupAndRestoreDepth;
        public string adaptOldVersion = null;
        public string hideInNewVersion = null;
        public string StyleId { get; set; }
        public string StyleName { get; set; }
        /// <summary>
        /// The main group on the slide. AddQueuedShapes and CleanShapes can swap it for a fresh COM
        /// reference, so callers must not keep their own copy across those calls.
        /// </summary>
        public Shape Shape { get; set; }
        /// <summary>
        /// Invisible rectangle inside the group. Its tags carry the timeline XML, the style id,
        /// name and keep flag, and the last width and height.
        /// </summary>
        public Shape Data { get; private set; }
        /// <summary>
        /// Background rectangle of the timeline, formatted from the layout's canvas element. Save
        /// keeps it at the group's bounds, and CalculateTimelineRows may grow it.
        /// </summary>
        public Shape Canvas { get; private set; }
        public SafeXmlDocument XmlDocument { get; private set; }
        public Dictionary<ColumnType, TimelineColumn> Columns { get; private set; }
        public List<TimelineRow> Rows { get; set; }
        public List<TimelineItem> Items { get; set; }
        public List<TimelineShade> Shades { get; set; }
        public TimelineSettings Settings { get; private set; }
        public TimelineLayout Layout { get; set; }
        public TimelineColumn CalendarColumn { get; private set; }
        public TimelineCalendar Calendar { get; private set; }
        /// <summary>
        /// Position and size read live from the group. Any failure, including a null Shape, yields
        /// 0 instead of an exception, so a released timeline silently reports zeros.
        /// </summary>
        public float Left { get { try { return Shape.Left; } catch { return 0f; } } }
        public float Top { get { try { return Shape.Top; } catch { return 0f; } } }
        public float Width { get { try { return Shape.Width; } catch { return 0f; } } }
        public float Height { get { try { return Shape.Height; } catch { return 0f; } } }
        /// <summary>
        /// Group width captured at load and at the end of each Update, while the live Width reads
        /// the shape each time.
        /// </summary>
        public float TimelineWidth { get; private set; }
        /// <summary>
        /// Weight of the heavier of the bottom timeline border and the last row's bottom border, or
        /// 0 if neither exists. UpdateMilestoneGlobalItems uses half of it to place global
        /// milestones just under the last row line.
        /// </summary>
        public float BottomBorderWeight { get; private set; }
        public string Tag { get; set; }
        /// <summary>
        /// True only while AddQueuedShapes is ungrouping and regrouping. The finally block resets
        /// it even on failure.
        /// </summary>
        public bool AddingeQueuedShapes { get; private set; }

        /// <summary>
        /// Height of the tallest heading among visible non-calendar columns, or 0 when only the
        /// calendar is visible. Update compares it with the calendar height to decide which side to
        /// stretch.
        /// </summary>
        public float HeadingHeight
        {
            get
            {
                var visibleColumns = Columns.Values.Where(c => c.Type != ColumnType.Calendar && c.Visible).ToList();

                if (visibleColumns.Count == 0)
                    return 0;

                return visibleColumns.Max(c => c.Heading.Height);
            }
        }

        /// <summary>
        /// Width of one calendar day in points. Example: a 300 pt calendar column over 30 days
        /// gives 10 pt per day.
        /// </summary>
        public float DayWidth
        {
            get
            {
                return CalendarColumn.Width / Calendar.TotalDays;
            }
        }

        /// <summary>
        /// Font size used to size every row's texts: the largest font of the visible non-calendar
        /// columns, never below the heading font size. Example: column fonts 10 and 12 with
        /// headings at 11 give 12.
        /// </summary>
        public float MaxFontSize
        {
            get
            {
                var visibleColumns = Columns.Values.Where(c => c.Type != ColumnType.Calendar && c.Visible).ToList();

                if (visibleColumns.Count == 0)
                    return Settings.HeadingsFontSize;

                return Math.Max(visibleColumns.Max(c => c.FontSize), this.Settings.HeadingsFontSize);
            }
        }

        public Style Style
        {
            get
            {
                return style;
            }

            // The setter needs a non-null value because it reads Id and Name at once. Tags are
            // written only when Data exists, which is why the new-timeline constructor assigns
            // Style a second time after creating Data.
            set
            {
                style = value;
                StyleId = style.Id;
                StyleName = style.Name;

                if (Data != null)
                {
                    var tags = Data.Tags;
                    tags.Add("rendavo_timeline_style_id", StyleId);
                    tags.Add("rendavo_timeline_style_name", StyleName);
                    // Choosing a style explicitly cancels any earlier "keep style" choice, both in
                    // the tag and in the field.
                    tags.Delete("rendavo_timeline_style_keep");
                    keepStyle = false;
                    Marshal.ReleaseComObject(tags);
                }
            }
        }

        public bool KeepStyle
        {
            get
            {
                return keepStyle;
            }

            // The tag is written only on a real change, so assigning the current value costs no
            // COM call. Data must already exist here.
            set
            {
                if (value != keepStyle)
                {
                    keepStyle = value;
                    var tags = Data.Tags;
                    tags.Add("rendavo_timeline_style_keep", value ? "1" : "0");
                    Marshal.ReleaseComObject(tags);
                }
            }
        }

        /// <summary>
        /// Shapes created since the last AddQueuedShapes, waiting to join the group. The bool is
        /// the release flag: when the shape is not found on the slide during grouping, its
        /// reference is released only if the flag is true.
        /// </summary>
        private Dictionary<Shape, bool> queue = new Dictionary<Shape, bool>();
        /// <summary>
        /// Shapes made while calcOnly is set. They never join the group and CalcOnly deletes them.
        /// </summary>
        private List<Shape> calcOnlyShapes = new List<Shape>();

        /// <summary>
        /// Use this constructor to create a new Timeline
        /// </summary>
        public Timeline()
        {
            // All COM objects used by the constructor are declared up front so the finally block
            // can release whichever ones were actually obtained.
            DocumentWindow window = null;
            Selection selection = null;
            SlideRange sldRange = null;
            Slide sld = null;
            dynamic customLayout = null;
            Shapes shapes = null;
            Tags tags = null;
            ShapeRange newSelection = null;

            // A null document means the current style has no timeline configuration. This is
            // reported before any shape is created, so nothing needs cleaning up.
            XmlDocument = FileHelpers.LoadXmlDocumentInCurrentStyle("ProjectPlan.xml");

            if (XmlDocument == null)
            {
                throw new TimelineNotConfiguredException();
            }

            try
            {
                window = PowerPointHelpers.PptApp.ActiveWindow;
                selection = window.Selection;
                sldRange = selection.SlideRange;

                // The timeline is placed on the first slide of the active window's selection.
                sld = sldRange[1];
                customLayout = sld.CustomLayout;
                shapes = sld.Shapes;

                // The first layout whose layoutPattern regex matches the slide's custom layout
                // name has its id stored as layoutId. ReadXml then loads that layout, or the first
                // layout in the file when nothing matched.
                foreach (XmlElement xLayout in XmlDocument.SelectNodes("/rendavo/layouts/layout[@layoutPattern]"))
                {
                    if (Regex.IsMatch(customLayout.Name, xLayout.GetAttribute("layoutPattern")))
                    {
                        // Layout in Projekteinstellungen ablegen

                        String layoutId = xLayout.GetAttribute("id");

                        XmlElement xProjectplan = XmlDocument.SelectSingleNode("/rendavo/projectplan") as XmlElement;

                        if (xProjectplan != null)
                        {
                            xProjectplan.SetAttribute("layoutId", layoutId);
                            break;
                        }
                    }
                }

                // Style must be set before ReadXml because ApplyQuickCustomization reads it. Data
                // does not exist yet, so no tags are written here.
                this.Style = StyleManager.GetStyle(false);

                ReadXml();
                // Stamps the running assembly version on the project plan, replacing the version
                // read from the file.
                SetVersion();

                XmlElement xCanvas = Layout.Canvas;

                // float.MinValue marks "not given". If any of the four canvas values is missing or
                // fails to parse, all four come from the style's drawing area, or else from the
                // fixed 30/100/400/300 box.
                float left = float.MinValue;
                float top = float.MinValue;
                float width = float.MinValue;
                float height = float.MinValue;

                if (xCanvas != null)
                {
                    XmlElement xPosition = (XmlElement)xCanvas.SelectSingleNode("position");

                    if (xPosition != null)
                    {
                        left = FileHelpers.ParseFloat(xPosition.GetAttribute("left"), float.MinValue);
                        top = FileHelpers.ParseFloat(xPosition.GetAttribute("top"), float.MinValue);
                        width = FileHelpers.ParseFloat(xPosition.GetAttribute("width"), float.MinValue);
                        height = FileHelpers.ParseFloat(xPosition.GetAttribute("height"), float.MinValue);
                    }
                }

                if (left == float.MinValue || top == float.MinValue || width == float.MinValue || height == float.MinValue)
                {
                    DrawingArea area = StyleManager.GetStyle(false).DrawingArea;

                    if (area != null)
                    {
                        left = area.Left;
                        top = area.Top;
                        width = area.Width;
                        height = area.Height;
                    }
                    else
                    {
                        left = 30f;
                        top = 100f;
                        width = 400f;
                        height = 300f;
                    }
                }

                // Canvas and Data get identical bounds. Data carries the serialized XML and is
                // made fully invisible right after.
                Canvas = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
                Canvas.Name = "rendavo_timeline_canvas";

                FormatHelpers.FormatElement(Canvas, xCanvas);

                Data = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
                Data.Name = "rendavo_timeline_data";

                tags = Data.Tags;
                tags.Add("rendavo_timeline", XmlDocument.OuterXml);

                FillFormat dataFill = Data.Fill;
                LineFormat dataLine = Data.Line;
                ShadowFormat dataShadow = Data.Shadow;

                dataFill.Visible = MsoTriState.msoFalse;
                dataLine.Visible = MsoTriState.msoFalse;
                dataShadow.Visible = MsoTriState.msoFalse;

                Marshal.ReleaseComObject(dataShadow);
                Marshal.ReleaseComObject(dataLine);
                Marshal.ReleaseComObject(dataFill);

                // Reassigning Style re-runs the setter now that Data exists, so the style id and
                // name tags are written.
                this.Style = Style;

                // The two newest shapes, Canvas and Data, sit at the last two indexes of the
                // slide's shape collection, so these two indexes select exactly them for the first
                // grouping.
                int count = shapes.Count;
                newSelection = shapes.Range(new int[] { count - 1, count });

                Shape = newSelection.Group();
                Shape.Name = "rendavo_timeline";

                // Initiale Zeilen erzeugen

                int initialRows = Core.Settings.Read("timelineInitialRows", 3);

                for (int i = 1; i <= initialRows; i++)
                {
                    TimelineRow row = CreateRow();
                    row.CreateTimelineTexts(this.MaxFontSize);
                    Rows.Add(row);
                }

                // The row texts have to be inside the group before Update, because Update's
                // CleanShapes and later grouping work on group members.
                AddQueuedShapes();
                Update();
                // Save(false) writes the XML tag without calling PowerPointHelpers.UndoFix.
                Save(false);

                Shape.Select(MsoTriState.msoTrue);

                // With keepCoreShapes false this also releases Shape, Data and Canvas and sets
                // them to null, so the finally block has no group reference left to release on
                // success.
                ReleaseComObjects();
            }
            catch (Exception ex)
            {
                // On any failure, whatever parts already exist on the slide are deleted. A bare
                // TimelineException is thrown; the cause is only logged.
                UiHelpers.LogError(ex);

                if (Data != null)
                {
                    TimelineWizard.DeleteAndReleaseShape(Data);
                    Data = null;
                }

                if (Canvas != null)
                {
                    TimelineWizard.DeleteAndReleaseShape(Canvas);
                    Canvas = null;
                }

                if (Shape != null)
                {
                    TimelineWizard.DeleteAndReleaseShape(Shape);
                    Shape = null;
                }

                throw new TimelineException();
            }
            finally
            {
                // Releases the group reference only if it is still held, which is the failure path
                // where ReleaseComObjects never ran.
                if (Shape != null)
                    Marshal.ReleaseComObject(Shape);
                if (newSelection != null)
                    Marshal.ReleaseComObject(newSelection);
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
                if (shapes != null)
                    Marshal.ReleaseComObject(shapes);
                if (customLayout != null)
                    Marshal.ReleaseComObject(customLayout);
                if (sld != null)
                    Marshal.ReleaseComObject(sld);
                if (sldRange != null)
                    Marshal.ReleaseComObject(sldRange);
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
                if (window != null)
                    Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Reloads one layout from the style's ProjectPlan.xml into this timeline. The file is
        /// quick-customized first; the layout with layoutId is chosen, or the file's first layout
        /// when the id is null or unknown. The stored layout with the same id is replaced, or the
        /// new one is appended. Item and shade colors are captured before and reapplied after. The
        /// early returns leave the document unchanged, but GetColorDefault has already run by then.
        /// </summary>
        public void ResetLayout(string layoutId = null)
        {
            // Farbige Elemente für spätere Farbpaletten merken

            this.GetColorDefault();

            // XML des Layouts anwenden

            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocumentInCurrentStyle("ProjectPlan.xml");
            if (xDoc == null)
                return;

            // The freshly loaded file gets the same style colors, fonts and canvas box that
            // ReadXml applies to the stored document.
            ApplyQuickCustomization(xDoc);

            XmlElement xProvidedLayout = null;

            if (layoutId != null)
            {
                xProvidedLayout = (XmlElement) xDoc.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", layoutId));
            }

            if (xProvidedLayout == null)
            {
                xProvidedLayout = (XmlElement) xDoc.SelectSingleNode("/rendavo/layouts/layout");
            }

            if (xProvidedLayout == null)
                return;

            // The id is taken from the element actually found, so a fallback to the first layout
            // is recorded under that layout's own id.
            layoutId = xProvidedLayout.GetAttribute("id");

            XmlElement xLayouts = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/layouts");

            if (xLayouts == null)
                return;

            // Layout ersetzen

            XmlElement xImportedLayout = (XmlElement)XmlDocument.ImportNode(xProvidedLayout, true);

            // The imported copy replaces the existing layout with the id of the provided layout.
            foreach (XmlElement xLayout in xLayouts.SelectNodes("./layout"))
            {
                // Only the first layout with a matching id is replaced.
                if (layoutId == xLayout.GetAttribute("id"))
                {
                    xLayouts.InsertBefore(xImportedLayout, xLayout);
                    xLayout.ParentNode.RemoveChild(xLayout);
                    break;
                }
            }

            // A layout id that the document does not hold yet is added.
            if (xImportedLayout.ParentNode == null)
                xLayouts.AppendChild(xImportedLayout);

            // LayoutId in PRojekteinstellungen ablegen

            this.SetLayoutId(layoutId);

            // Layout neu laden

            this.Layout = new TimelineLayout(xImportedLayout);

            // Farbige Elemente anwenden

            this.SetColorDefault();
        }

        /// <summary>
        /// Switches to a layout already stored in the document, without reading the style file
        /// again as ResetLayout does. The id is recorded even when no stored layout matches it.
        /// Colors are captured before the switch and reapplied after it, as in ResetLayout.
        /// </summary>
        public void ChangeLayout(string layoutId = null)
        {
            // Farbige Elemente für spätere Farbpaletten merken

            this.GetColorDefault();
            
            // Layout aus XML laden

            XmlElement xLayout = (XmlElement) XmlDocument.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", layoutId));

            // LayoutId in PRojekteinstellungen ablegen

            this.SetLayoutId(layoutId);

            // Layout neu laden

            this.Layout = new TimelineLayout(xLayout);

            // Farbige Elemente anwenden

            this.SetColorDefault();
        }

        /// <summary>
        /// Use this constructor to load an existing Timeline
        /// </summary>
        public Timeline(Shape shp)
        {
            // Wraps an existing group. Canvas and Data are found by their fixed names inside the
            // group, and the GroupShapes collection is released right away.
            Shape = shp;
            UnlockShapeHelpers.UnlockShape(shp);

            GroupShapes shapes = shp.GroupItems;
            Canvas = shapes["rendavo_timeline_canvas"];
            Data = shapes["rendavo_timeline_data"];
            Marshal.ReleaseComObject(shapes);

            Tags tags = null;

            try
            {
                tags = Data.Tags;
                // Style id, name and keep flag are read before Style is assigned, because the
                // Style setter deletes the keep tag and clears the flag.
                StyleId = tags["rendavo_timeline_style_id"];
                StyleName = tags["rendavo_timeline_style_name"];
                keepStyle = tags["rendavo_timeline_style_keep"] == "1";

                // Wenn eine Style Id vorhanden ist, wird der Style geladen, der durch die Id gekennzeichnet ist.

                if (!string.IsNullOrWhiteSpace(StyleId) && StyleManager.Styles.ContainsKey(StyleId))
                {
                    // The keep flag is saved and put back through KeepStyle, which writes the "1"
                    // tag again when it was set.
                    bool keep = keepStyle;
                    Style = StyleManager.Styles[StyleId];
                    KeepStyle = keep;
                }

                string strExistingXml = tags["rendavo_timeline"];
                XmlDocument = new SafeXmlDocument();
                XmlDocument.LoadXml(strExistingXml);
                // TimelineWizard.Version receives the version stored in the XML before SetVersion
                // overwrites it with the running assembly version.
                TimelineWizard.Version = (XmlDocument.SelectSingleNode("/rendavo/projectplan") as XmlElement).GetAttribute("version");
                ReadXml();
                SetVersion();
            }
            catch (Exception ex)
            {
                // Read errors are only logged. Construction goes on with whatever was read, so
                // later steps may meet missing collections.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }

            // The group is never narrower than 400 pt after loading.
            if (Shape.Width < 400)
                Shape.Width = 400;

            // FindShapes links the model objects to their shapes by name. Save(true) then aligns
            // Canvas and Data with the group and rewrites the tag, calling UndoFix only if the XML
            // changed.
            FindShapes();
            TimelineWidth = Shape.Width;
            Save(true);
        }

        /// <summary>
        /// Rewrites the given XML in place with the current style's quick customization: canvas
        /// position, color replacement and fonts. It acts only when a style is set and its QCW flag
        /// is on. Numbers are written with the invariant culture so that the later ParseFloat calls
        /// read them back unchanged.
        /// </summary>
        public void ApplyQuickCustomization(SafeXmlDocument xDoc)
        {
            if (this.Style != null && Style.QCW)
            {
                // Zeichenfläche anpassen

                DrawingArea d = this.Style.DrawingArea;

                if (d != null)
                {
                    // Every canvas position in the document gets the style's drawing area, in
                    // every layout.
                    foreach (XmlElement xPosition in xDoc.SelectNodes("//canvas/position"))
                    {
                        xPosition.SetAttribute("left", d.Left.ToString(CultureInfo.InvariantCulture));
                        xPosition.SetAttribute("top", d.Top.ToString(CultureInfo.InvariantCulture));
                        xPosition.SetAttribute("width", d.Width.ToString(CultureInfo.InvariantCulture));
                        xPosition.SetAttribute("height", d.Height.ToString(CultureInfo.InvariantCulture));
                    }
                }

                // Farben anpassen

                List<string> search = this.Style.SearchColors;
                List<string> replace = this.Style.ReplaceColors;

                // Replacement runs only if at least one replacement entry is something other than
                // "0".
                if (replace.Any(r => r != "0"))
                {
                    ColorHelpers.SanitizeColorReplacement(search, replace);

                    // The same search/replace pairs are applied to fill/line foreColor and
                    // backColor, font color and bullet color attributes.
                    foreach (XmlAttribute xAttr in xDoc.SelectNodes("//*/@foreColor"))
                    {
                        // "foreColor" wird nur im Timeline-Layout.xml mit Farbe belegt!

                        this.ReplaceQuickCustomizationColor(xAttr, search, replace);
                    }

                    foreach (XmlAttribute xAttr in xDoc.SelectNodes("//*/@backColor"))
                    {
                        // "backColor" wird nur im Timeline-Layout.xml mit Farbe belegt!

                        this.ReplaceQuickCustomizationColor(xAttr, search, replace);
                    }

                    foreach (XmlAttribute xAttr in xDoc.SelectNodes("//font/@color"))
                    {
                        // Font Color wird nur im Timeline-Layout.xml mit Farbe belegt!

                        this.ReplaceQuickCustomizationColor(xAttr, search, replace);
                    }

                    foreach (XmlAttribute xAttr in xDoc.SelectNodes("//bulletformat/@color"))
                    {
                        // Bullet Color wird nur im Timeline-Layout.xml mit Farbe belegt!

                        this.ReplaceQuickCustomizationColor(xAttr, search, replace);
                    }
                }

                // Schriftart anpassen

                string font = this.Style.Font;

                if (!string.IsNullOrEmpty(font))
                {
                    // Only font elements with a name attribute are changed. The far-east and
                    // complex-script fonts are always set along with the Latin font.
                    foreach (XmlElement xFont in xDoc.SelectNodes("//font[@name]"))
                    {
                        xFont.SetAttribute("name", font);
                        xFont.SetAttribute("nameFarEast", this.Style.FontFarEast);
                        xFont.SetAttribute("nameComplexScript", this.Style.FontComplexScript);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the style's color pairs to one attribute. A value is either a bare color or
        /// "color:suffix"; the color part is compared and the suffix kept. Every pair is checked
        /// against the original value, so when several pairs match, the last one wins. Example:
        /// "A:x" with search [A, A] and replace [B, C] becomes "C:x". Values with more than one
        /// colon are never changed, and extra entries in the longer list are ignored.
        /// </summary>
        private void ReplaceQuickCustomizationColor(XmlAttribute xAttr, List<string> search, List<string> replace)
        {
            // Das ist die Farbe, die ersetzt werden kann

            if (xAttr == null)
                return;

            string wert = xAttr.Value;
            string[] teile = wert.Split(':');

            for (int j = 0; j < search.Count && j < replace.Count; j++)
            {
                if (teile.Length == 1 && wert == search[j])
                {
                    xAttr.Value = replace[j].ToString();
                }
                else if (teile.Length == 2 && teile[0] == search[j])
                {
                    xAttr.Value = replace[j] + ":" + teile[1];
                }
            }
        }

        /// <summary>
        /// Stamps the running assembly version onto /rendavo/projectplan. The element must exist.
        /// </summary>
        public void SetVersion()
        {
            ((XmlElement) XmlDocument.SelectSingleNode("/rendavo/projectplan")).SetAttribute("version", Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        /// <summary>
        /// Rebuilds every model object from XmlDocument. The order is quick customization,
        /// settings, layout, columns, optional RTL reordering, calendar, then rows, items and
        /// shades. The projectplan and settings elements must exist. Missing rows, items and
        /// intervalshades containers are created empty.
        /// </summary>
        public void ReadXml()
        {
            ApplyQuickCustomization(XmlDocument);

            XmlElement xProjectPlan = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/projectplan");
            XmlElement xSettings = (XmlElement)xProjectPlan.SelectSingleNode("./settings");
            this.Settings = new TimelineSettings(this, xSettings);
            string layoutId = xProjectPlan.GetAttribute("layoutId");
            XmlElement xLayout = (XmlElement) XmlDocument.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", layoutId));

            // A stored layoutId that matches no layout falls back to the first layout, and that
            // layout's id is written back as the new layoutId.
            if (xLayout == null)
            {
                // Wenn das Layout nicht gefunden wird, wird das erste im XML geladen

                foreach (XmlElement xl in XmlDocument.SelectNodes("/rendavo/layouts/layout"))
                {
                    if (xl != null)
                    {
                        SetLayoutId(xl.GetAttribute("id"));
                        this.Layout = new TimelineLayout(xl);
                        break;
                    }
                }
            } else {
                this.Layout = new TimelineLayout(xLayout);
            }

            // Columns

            Columns = new Dictionary<ColumnType, TimelineColumn>();
            int i = 0;

            // Column indexes follow document order. Columns is keyed by ColumnType, so two column
            // elements with the same type throw on Add.
            foreach (XmlElement xColumn in xSettings.SelectNodes("./columns/column"))
            {
                TimelineColumn c = new TimelineColumn(xColumn, this, i);

                if (c.Type == ColumnType.Calendar)
                {
                    CalendarColumn = c;
                }

                Columns.Add(c.Type, c);
                i++;
            }

            // In RTL mode the column order is reversed after all columns are read, so the indexes
            // count from the other side.
            if (this.Settings.Rtl)
            {
                this.ResetColumnsToRtl();
            }
            
            // Calendar

            this.Calendar = new TimelineCalendar(this.Settings);

            // Rows

            XmlElement xRows = xProjectPlan.SelectSingleNode("./rows") as XmlElement;

            // The empty containers are created here because Save and
            // CreateRow/CreateItem/CreateShade select them by path and use the result without a
            // null check.
            if (xRows == null)
            {
                xRows = XmlDocument.CreateElement("rows");
                xProjectPlan.AppendChild(xRows);
            }

            Rows = new List<TimelineRow>();

            foreach (XmlElement xRow in xProjectPlan.SelectNodes("./rows/row"))
            {
                TimelineRow r = new TimelineRow(xRow, this);
                Rows.Add(r);
            }

            // Items

            XmlElement xItems = xProjectPlan.SelectSingleNode("./items") as XmlElement;

            if (xItems == null)
            {
                xItems = XmlDocument.CreateElement("items");
                xProjectPlan.AppendChild(xItems);
            }

            Items = new List<TimelineItem>();

            foreach (XmlElement xItem in xProjectPlan.SelectNodes("./items/item"))
            {
                TimelineItem o = new TimelineItem(xItem, this);
                Items.Add(o);
            }

            // IntervalShades

            XmlElement xIntervalShades = xProjectPlan.SelectSingleNode("./intervalshades") as XmlElement;

            if (xIntervalShades == null)
            {
                xIntervalShades = XmlDocument.CreateElement("intervalshades");
                xProjectPlan.AppendChild(xIntervalShades);
            }

            Shades = new List<TimelineShade>();

            foreach (XmlElement xShade in xProjectPlan.SelectNodes("./intervalshades/intervalshade"))
            {
                TimelineShade s = new TimelineShade(xShade, this);
                Shades.Add(s);
            }
        }

        /// <summary>
        /// Reverses Columns by rebuilding the dictionary in reverse key order and renumbering Index
        /// from 0. It relies on the dictionary listing the columns in the order they were added.
        /// Example: Activity, Calendar, Responsible become Responsible 0, Calendar 1, Activity 2.
        /// CalendarColumn is reassigned to the same object so it stays valid.
        /// </summary>
        public void ResetColumnsToRtl()
        {
            Dictionary<ColumnType, TimelineColumn> colsSrc = this.Columns;

            int i = 0;
            this.Columns = new Dictionary<ColumnType, TimelineColumn>();

            foreach (ColumnType ct in colsSrc.Keys.ToList().Reverse<ColumnType>())
            {
                TimelineColumn c = colsSrc[ct];
                c.Index = i;

	            if (c.Type == ColumnType.Calendar) {
					CalendarColumn = c;
				}
					
                this.Columns.Add(ct, c);
                i++;
            }
        }

        /// <summary>
        /// Finds the timeline shapes in the PowerPoint slide and builds
        /// all the needed references in the Timeline object instance
        /// </summary>
        public void FindShapes()
        {
            // Only TimelineShapeNotFoundException is caught here. Once one is thrown, the
            // remaining columns, rows, items and shades are left without shape links.
            try
            {
                foreach (TimelineColumn col in Columns.Values)
                {
                    col.FindShapes();
                }

                Calendar.FindShapes();

                foreach (TimelineRow r in Rows)
                {
                    r.FindShapes();
                }

                foreach (TimelineItem item in Items)
                {
                    item.FindShapes();
                }

                foreach (TimelineShade shade in Shades)
                {
                    shade.FindShapes();
                }
            }
            catch (TimelineShapeNotFoundException ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Recalculates positions and sizes of all contained shapes
        /// and updates the root XML
        /// </summary>
        public void Save(bool undofix = true)
        {
            // Saving needs the group, the canvas and the data shape. If any is missing, nothing is
            // written and TimelineSaved stays unchanged.
            if (Shape == null)
                return;

            if (Canvas == null)
                return;

            if (Data == null)
                return;

            // Rows
            XmlElement xRows = (XmlElement) XmlDocument.SelectSingleNode("/rendavo/projectplan/rows");
            // Setting IsEmpty drops all children. The rows are then appended again in list order,
            // so the Rows list decides both the order and the membership of the saved rows.
            xRows.IsEmpty = true;

            foreach (TimelineRow r in Rows)
            {
                xRows.AppendChild(r.XmlElement);
            }

            // Items

            XmlElement xItems = (XmlElement) XmlDocument.SelectSingleNode("/rendavo/projectplan/items");
            xItems.IsEmpty = true;

            foreach (TimelineItem i in Items)
            {
                // Saved items are milestones that are not repeat copies, and timespans whose Start
                // is not after End. Repeat copies are rebuilt by CreateTimelineItems and are never
                // stored. Dropped items stay in the Items list.
                if ((i.Milestone && !i.Repeated) || (i.Timespan && i.Start <= i.End))
                {
                    xItems.AppendChild(i.XmlElement);
                }
            }
            
            // IntervalShades

            XmlElement xShades = (XmlElement) XmlDocument.SelectSingleNode("/rendavo/projectplan/intervalshades");
            xShades.IsEmpty = true;

            foreach (TimelineShade s in Shades)
            {
                // Shades whose start lies after their end are left out of the XML but stay in
                // Shades.
                if (s.Start <= s.End)
                {
                    xShades.AppendChild(s.XmlElement);
                }
            }

            // Root Element

            XmlElement xProjectPlan = XmlDocument.SelectSingleNode("/rendavo/projectplan") as XmlElement;

            if (xProjectPlan != null)
            {
                // The group's bounds are stored on projectplan in the invariant culture.
                xProjectPlan.SetAttribute("left", Shape.Left.ToString(CultureInfo.InvariantCulture));
                xProjectPlan.SetAttribute("top", Shape.Top.ToString(CultureInfo.InvariantCulture));
                xProjectPlan.SetAttribute("width", Shape.Width.ToString(CultureInfo.InvariantCulture));
                xProjectPlan.SetAttribute("height", Shape.Height.ToString(CultureInfo.InvariantCulture));
            }

            // Update Backgrounds

            if (Math.Abs(Canvas.Left - Shape.Left) > 0.1)
                Canvas.Left = Shape.Left;

            if (Math.Abs(Canvas.Top - Shape.Top) > 0.1)
                Canvas.Top = Shape.Top;

            if (Math.Abs(Canvas.Width - Shape.Width) > 0.1)
                Canvas.Width = Shape.Width;

            if (Math.Abs(Canvas.Height - Shape.Height) > 0.1)
                Canvas.Height = Shape.Height;

            if (Math.Abs(Data.Left - Shape.Left) > 0.1)
                Data.Left = Shape.Left;

            if (Math.Abs(Data.Top - Shape.Top) > 0.1)
                Data.Top = Shape.Top;

            if (Math.Abs(Data.Width - Shape.Width) > 0.1)
                Data.Width = Shape.Width;

            if (Math.Abs(Data.Height - Shape.Height) > 0.1)
                Data.Height = Shape.Height;

            Tags tags = null;

            try
            {
                tags = Data.Tags;

                // The tag is rewritten, and UndoFix called, only when the XML text actually
                // changed. The Tag property always receives the current XML.
                if (tags["rendavo_timeline"] != XmlDocument.OuterXml)
                {
                    tags.Add("rendavo_timeline", XmlDocument.OuterXml);

                    if (undofix)
                        PowerPointHelpers.UndoFix();
                }
                
                Tag = XmlDocument.OuterXml;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }

            // Set after every save that reached this point, even if writing the tag failed and was
            // only logged.
            TimelineWizard.TimelineSaved = true;
        }

        /// <summary>
        /// Refreshes the PowerPoint Timeline shapes based on the current
        /// values stored in XML
        /// </summary>
        public void Update()
        {
            // A full redraw. Every shape except Canvas and Data is deleted and rebuilt from the
            // model, then regrouped and restacked, all inside the default-shape backup.
            BackupAndRestoreDefaultShapes(() =>
            {
                Cursor.Current = Cursors.WaitCursor;

                // A fresh queue for this redraw. ReleaseComObjects below therefore walks an empty
                // queue.
                queue = new Dictionary<Shape, bool>();

                try
                {
                    // Shapes erstellen

                    ReleaseComObjects(true);
                    CleanShapes();
                    // Headings and row texts are made first, because the column widths below are
                    // measured from them.
                    CreateHeadings();
                    CreateTimelineTexts(this.MaxFontSize);

                    // Spaltenbreite berechnen

                    foreach (TimelineColumn c in Columns.Values.Where(c => c.Visible).OrderBy(c => c.Type == ColumnType.Calendar))
                    {
                        c.UpdateWidth();
                    }

                    // Spaltenposition berechnen

                    foreach (TimelineColumn c in Columns.Values.Where(c => c.Visible).OrderBy(c => c.Index))
                    {
                        c.UpdateLeft();
                    }

                    Calendar.Update();

                    // Positive delta means the calendar is taller, so the headings are stretched
                    // to it. Negative delta spreads the difference over the calendar rows.
                    // Example: headings 40 pt and calendar 30 pt with two visible rows give delta
                    // −10 and each row grows 5 pt.
                    float delta = Calendar.Height - HeadingHeight;

                    foreach (TimelineColumn c in Columns.Values.Where(c => c.Visible))
                    {
                        TimelineHeading h = c.Heading;

                        h.Left = c.Left;
                        h.Top = this.Top;

                        if (delta > 0)
                        {
                            h.Shape.Height = Calendar.Height;
                        }
                    }

            		if (delta < 0) {
	            		foreach (TimelineCalendarRow r in Calendar.VisibleCalendarRows) {
		            		r.Height -= delta / Calendar.VisibleCalendarRows.Count;
		            	}
	            		
						Calendar.UpdateSize();
                        Calendar.UpdatePosition();
	            	}

                    // Items are created before row heights are known. In Distribute mode the
                    // shades are laid out once in calc-only mode, so their label heights exist for
                    // CalculateTimelineRows and the trial shapes are then deleted.
                    CreateTimelineItems();

                    if (this.Settings.Distribute)
                    {
                        CalcOnly(() =>
                        {
                            CreateTimelineShades();
                        });
                    }

                    // Texts were just created, so they are not updated again here.
                    CalculateTimelineRows(false);

            		// Objekte -> Items und Shades
	            	CalculateTimelineItems();
	            	// With the final row positions known, items are placed and the real shade
	            	// shapes are created.
	            	CreateTimelineShades();

                    // Separators and the weekend, period and holiday shades span down to the last
                    // row's bottom, so they come after row heights are final.
                    CreateSeparators();
                    CreateWeekendShades();
                    CreatePeriodShades();
                    CreateHolidayShades();
                }
                catch (Exception ex)
                {
                    // Errors are only logged. Freeforms, borders, grouping and ordering still run,
                    // so whatever was built still ends up in the group.
                    Cursor.Current = Cursors.Default;
                    UiHelpers.LogError(ex);
                }

                // Freeform replacement needs the final item positions, so it runs after the layout
                // step.
                UpdateFreeformItems();

                try
                {
                    // Rahmenlinien
                    CreateRowBorders();
                    // Heading side borders come before column and calendar borders, and top/bottom
                    // heading borders after them. OrderShapes sets the final stacking anyway.
                    CreateHeadingBorders(new BorderType[] {BorderType.Left, BorderType.Right});
                    CreateColumnBorders();
                    Calendar.UpdateBorders();
                    CreateHeadingBorders(new BorderType[] { BorderType.Top, BorderType.Bottom });
                    CreateTimelineBorders();
                }
                catch (Exception ex)
                {
                    Cursor.Current = Cursors.Default;
                    UiHelpers.LogError(ex);
                }

                // Gruppieren
                AddQueuedShapes();

                // Size tags and layering need the regrouped Shape.
                UpdateSizeTags();

                // Layering
                OrderShapes();

                TimelineWidth = Shape.Width;

                Cursor.Current = Cursors.Default;
            });
        }

        /// <summary>
        /// Creates the heading shape of every visible column, including the calendar column.
        /// </summary>
        private void CreateHeadings()
        {
            foreach (TimelineColumn c in Columns.Values.Where(c => c.Visible))
            {
                c.Heading.Create();
            }
        }

        /// <summary>
        /// Creates one text rectangle per row for each visible column. It starts at the group
        /// origin with zero size and is named rendavo_&lt;column&gt;_&lt;textId&gt;, the name
        /// FindShapes looks up later. Non-calendar texts are filled, bulleted and autosized with
        /// maxFontSize. The column's default shape format is set before its shapes are added. A row
        /// with its own shade takes precedence over alternate-row shading.
        /// </summary>
        public void CreateTimelineTexts(float maxFontSize)
        {
            foreach (TimelineColumn column in Columns.Values)
            {
                XmlElement xGeneralShape = this.Layout.GetColumn(column.Type);

                TimelineFormatHelpers.FormatDefaultShape(xGeneralShape, column.FontSize, maxFontSize);
                
                foreach (TimelineRow row in Rows)
                {
                    if (column.Visible)
                    {
                        TimelineText textObj = row.Texts[column.Type];
                        textObj.Shape = AddShape(MsoAutoShapeType.msoShapeRectangle, false);
                        textObj.Shape.Name = "rendavo_" + column.Type.ToString().ToLowerInvariant() + "_" + textObj.Id;

                        if (column != CalendarColumn)
                        {
                            textObj.UpdateText();
                            TimelineFormatHelpers.FormatBulletFormat(textObj.Shape, (XmlElement) xGeneralShape.SelectSingleNode("bulletformat"));
                            textObj.AutoSize();
                        }

                        // The rowshades element is merged with Layout.Standard. When it carries a
                        // foreColor, only the fill part is merged specially. Without a rowshades
                        // element, the layout-wide RowShades is used.
                        if (row.RowShade)
                        {
                            XmlElement xRowShades = (XmlElement) xGeneralShape.SelectSingleNode("./rowshades");

                            if (xRowShades != null)
                            {
                                if (xRowShades.HasAttribute("foreColor"))
                                {
                                    xRowShades = XmlHelpers.MergeSpecialCloned(Layout.Standard, xRowShades, "fill");
                                }
                                else
                                {
                                    xRowShades = XmlHelpers.MergeXmlElementsCloned(Layout.Standard, xRowShades);
                                }
                            }
                            else
                            {
                                // Standard Wert nehmen
                                xRowShades = this.Layout.RowShades;
                            }

                            TimelineFormatHelpers.FormatElement(textObj.Shape, xRowShades, 0f, 0f);

                            // Das Spezielle muss ggf nacheträglich überschrieben werden

                            if (row.XmlElement.HasAttribute("shadespalette"))
                            {
                                FillFormat fill = textObj.Shape.Fill;
                                ColorFormat cf = fill.ForeColor;
                                telteZo.Helpers.FormatHelpers.AssignColor(cf, row.Color.Value, null);
                                Marshal.ReleaseComObject(cf);
                                Marshal.ReleaseComObject(fill);
                            }
                        } else if (this.Settings.ShadeAlternateRows)
                        {
                            XmlElement xRowShades = (XmlElement) xGeneralShape.SelectSingleNode("./altrowshades");

                            if (xRowShades != null)
                            {
                                if (xRowShades.HasAttribute("foreColor"))
                                {
                                    xRowShades = XmlHelpers.MergeSpecialCloned(Layout.Standard, xRowShades, "fill");
                                }
                                else
                                {
                                    xRowShades = XmlHelpers.MergeXmlElementsCloned(Layout.Standard, xRowShades);
                                }
                            }
                            else
                            {
                                // Standard Wert nehmen
                                xRowShades = this.Layout.AltRowShades;
                            }

                            // FirstRowShade shades row indexes 0, 2, 4…; without it the offset 1
                            // shades 1, 3, 5…. Example: index 1 plus offset 1 gives 2, which is
                            // even, so the row is shaded.
                            int numOffset = this.Settings.FirstRowShade ? 0 : 1;

                            if (((this.Rows.FindIndex(x => x == row)) + numOffset) % 2 == 0)
                            {
                                TimelineFormatHelpers.FormatElement(textObj.Shape, xRowShades, 0f, 0f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a rectangle behind every second calendar period of the chosen kind, from just
        /// under the calendar down to the last row. It uses the weekend-shade offsets. Auto, None
        /// or any unlisted kind leaves the list empty. At least one row must exist.
        /// </summary>
        public void CreatePeriodShades()
        {
            if (this.Layout.AltPeriodShades != null && this.Settings.ShadeAlternatePeriods)
            {
                TimelineFormatHelpers.FormatDefaultShape(this.Layout.AltPeriodShades, 0f, 0f);
                float offsetH = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset1"));
                float offsetFoot = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset2"));

                List<TimelinePeriod> periods = new List<TimelinePeriod>();

                SeparatorsType s = this.Settings.AlternatePeriods;

                switch (s)
                {
                    case SeparatorsType.Years:
                        periods = this.Calendar.Years.Periods;
                        break;
                    case SeparatorsType.Quarters:
                        periods = this.Calendar.Quarters.Periods;
                        break;
                    case SeparatorsType.Periods:
                        periods = this.Calendar.Periods.Periods;
                        break;
                    case SeparatorsType.Months:
                        periods = this.Calendar.Months.Periods;
                        break;
                    case SeparatorsType.Weeks:
                        periods = this.Calendar.Weeks.Periods;
                        break;
                    case SeparatorsType.Days:
                        periods = this.Calendar.Days.Periods;
                        break;
                }

                // In RTL the list is reversed so the shading counts from the visual start.
                if (this.Settings.Rtl)
                {
                    periods.Reverse();
                }

                // −1 % 2 is −1 in C#, not 0. So FirstPeriodShade true shades periods 0, 2, 4… and
                // false shades 1, 3, 5….
                int numOffset = this.Settings.FirstPeriodShade ? 0 : -1;

                for (int i = 0; i < periods.Count; i++)
                {
                    if ((numOffset) % 2 == 0)
                    {
                        TimelinePeriod p = periods[i];

                        // p.Left and p.Width are fractions of the calendar column. Example: column
                        // Left 100, Width 400, p.Left 0.25 and p.Width 0.1 give a shape at x 200
                        // that is 40 pt wide.
                        Shape shp = this.AddShape(MsoAutoShapeType.msoShapeRectangle, CalendarColumn.Left + p.Left * CalendarColumn.Width, Calendar.Bottom + offsetH,
                            p.Width * CalendarColumn.Width, Rows.Last().Top + Rows.Last().Height - Calendar.Bottom - offsetH - offsetFoot, false);
                        shp.Name = "rendavo_periodshade";
                    }

                    numOffset++;
                }
            }
        }

        /// <summary>
        /// Draws one rectangle per weekend day when weekends are set to shaded. The span is the
        /// same as for period shades. Neighbouring weekend days are not merged, unlike holidays.
        /// </summary>
        public void CreateWeekendShades()
        {
            if (this.Settings.Calendar.WeekendFormatType == WeekendFormatType.Shaded)
            {
                TimelineFormatHelpers.FormatDefaultShape(this.Layout.CalendarWeekendShades, 0f, 0f);
                float offsetH = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset1"));
                float offsetFoot = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset2"));
                
                for (int i = 0; i < Calendar.Days.Periods.Count; i++)
                {
                    TimelinePeriod p = Calendar.Days.Periods[i];
                    if (TimelineHelpers.IsWeekend(p.Start, this.Settings.Calendar.WeekendDays))
                    {
                        Shape shp = this.AddShape(MsoAutoShapeType.msoShapeRectangle, CalendarColumn.Left + p.Left * CalendarColumn.Width, Calendar.Bottom + offsetH,
                            p.Width * CalendarColumn.Width, Rows.Last().Top + Rows.Last().Height - Calendar.Bottom - offsetH - offsetFoot, false);
                        shp.Name = "rendavo_weekend";
                    }
                }
            }
        }

        /// <summary>
        /// Draws rectangles behind holidays when holidays are shown, from the calendar bottom to
        /// the last row with the holiday-shade offsets.
        /// </summary>
        public void CreateHolidayShades()
        {
            XmlNodeList holidays = this.Settings.Calendar.Holidays.SelectNodes("holiday");

            if (this.Settings.Calendar.HolidaysShow)
            {
                TimelineFormatHelpers.FormatDefaultShape(this.Layout.CalendarHolidayShades, 0f, 0f);
                float offsetH = FileHelpers.ParseFloat(Layout.CalendarHolidayShades.GetAttribute("offset1"));
                float offsetFoot = FileHelpers.ParseFloat(Layout.CalendarHolidayShades.GetAttribute("offset2"));
                
                for (int i = 0; i < Calendar.Days.Periods.Count; i++)
                {
                    TimelinePeriod p = Calendar.Days.Periods[i];
                    bool isCurrent = TimelineHelpers.IsHoliday(p.Start, holidays);
                    bool isNext = false;

                    if (i + 1 < Calendar.Days.Periods.Count)
                    {
                        isNext = TimelineHelpers.IsHoliday(Calendar.Days.Periods[i + 1].Start, holidays);
                    }

                    int hCount = 0;
                    TimelinePeriod tp = null;

                    // Two holidays in a row become one rectangle two days wide, and i++ skips the
                    // second day. Three in a row give a two-day shape followed by a one-day shape.
                    // Example: 25 and 26 as holidays give one shape starting at the 25th, 2 × the
                    // day width wide.
                    if (isCurrent && isNext)
                    {
                        i++;
                        hCount = 2;
                        tp = p;
                    }
                    else if (isCurrent)
                    {
                        hCount = 1;
                        tp = p;
                    }

                    // With no rows there is no last row to reach down to, so no shape is drawn.
                    if (hCount > 0 && Rows.Count > 0)
                    {
						Shape shp = this.AddShape(MsoAutoShapeType.msoShapeRectangle, CalendarColumn.Left + tp.Left * CalendarColumn.Width, Calendar.Bottom + offsetH,
							tp.Width * CalendarColumn.Width * (hCount), Rows.Last().Top + Rows.Last().Height - Calendar.Bottom - offsetH - offsetFoot, false);
						shp.Name = "rendavo_holiday";
					}
                }
            }
        }

        /// <summary>
        /// Returns the type of separators that are actually visible, given the current timeline start and end
        /// </summary>
        public SeparatorsType GetVisibleSeparators()
        {
            // Returns the finest separator kind whose spacing still reaches minDistance, stepping
            // down from the wanted kind. It returns None when nothing fits.
            SeparatorsType visibleType;

            #region Determine actual type
            if (this.Settings.Calendar.SeparatorsType == SeparatorsType.Auto)
            {
                if (this.Calendar.VisibleCalendarRows.Count > 0)
                {
                    // In Auto mode the largest PeriodType value among the visible calendar rows is
                    // cast to a separator kind. This relies on the two enums sharing numeric
                    // values.
                    visibleType = (SeparatorsType)this.Calendar.VisibleCalendarRows.Max(r => (int)r.PeriodType);
                }
                else
                {
                    visibleType = SeparatorsType.None;
                }
            } 
            else
            {
                visibleType = this.Settings.Calendar.SeparatorsType;
            }
            #endregion

            // Nothing to do
            if (visibleType == SeparatorsType.None)
            {
                return SeparatorsType.None;
            }

            // Check if they fit
            float minDist = FileHelpers.ParseFloat(Layout.CalendarSeparatorsElement.GetAttribute("minDistance"), 4);

            // Each step tests one kind's spacing. Example: a 360 pt calendar over 12 months gives
            // 30 pt, enough for the default minimum of 4.
            for (var i = visibleType; i > 0; i--)
            {
                float distance = minDist;

                switch (i)
                {
                    case SeparatorsType.Days:
                        distance = CalendarColumn.Width / Calendar.Days.Periods.Count;
                        break;
                    case SeparatorsType.Weeks:
                        distance = CalendarColumn.Width / Calendar.Weeks.Periods.Count;
                        break;
                    case SeparatorsType.Months:
                        distance = CalendarColumn.Width / Calendar.Months.Periods.Count;
                        break;
                    case SeparatorsType.Periods:
                        distance = CalendarColumn.Width / Calendar.Periods.Periods.Count;
                        break;
                    case SeparatorsType.Quarters:
                        distance = CalendarColumn.Width / Calendar.Quarters.Periods.Count;
                        break;
                    case SeparatorsType.Years:
                        distance = CalendarColumn.Width / Calendar.Years.Periods.Count;
                        break;
                }

                if (distance >= minDist)
                {
                    return i;
                }
            }

            return SeparatorsType.None;
        }

        /// <summary>
        /// Draws vertical separator lines at period boundaries across the row area. Unlike
        /// GetVisibleSeparators, it decides per boundary: each line takes the style of the most
        /// important boundary its day starts, and it is drawn only if that kind's average spacing
        /// reaches minDistance. So coarse lines can appear while finer ones are left out.
        /// </summary>
        public void CreateSeparators()
        {
            // Determine Type
            SeparatorsType visibleType = this.Settings.Calendar.SeparatorsType;

            if (visibleType == SeparatorsType.Auto)
            {
                if (this.Calendar.VisibleCalendarRows.Count > 0)
                {
                    visibleType = (SeparatorsType)this.Calendar.VisibleCalendarRows.Max(r => (int)r.PeriodType);
                }
                else
                {
                    visibleType = SeparatorsType.None;
                }
            }

            if (visibleType == SeparatorsType.None)
            {
                return;
            }

            SeparatorsType currentType = SeparatorsType.None;
            float offsetH = 0f;
            float offsetFoot = 0f;
            float minDist = 4f;
            // The standard separator style is the default line format until the first boundary
            // needs a specific one.
            XmlElement xElement = Layout.CalendarSeparatorsStandard;

            if (xElement != null)
            {
                TimelineFormatHelpers.FormatDefaultLine(xElement, 0f, 0f);
            }

            // Starts at the second day, so no line is drawn at the calendar's left edge.
            for (int i = 1; i < Calendar.Days.Periods.Count; i++)
            {
                TimelinePeriod p = Calendar.Days.Periods[i];
                // In RTL the day's end date is tested, which shifts each line one day column to
                // the left as the comment below explains.
                DateTime dta = this.Settings.Rtl ? p.End : p.Start;

                // Bei rechtsläufigem Kalender müssen alle Trennstriche wegen des 1 Tag Versatzes in die jeweils linke Spalte gesetzt werden.
                // Also eine Spalte nach links.

	            bool isWeekStart = TimelineHelpers.IsWeekStart(dta, this.Settings.Calendar.CalendarWeekType);
	            bool isMonthStart = TimelineHelpers.IsMonthStart(dta);
	            bool isQuarterStart = TimelineHelpers.IsQuarterStart(dta, this.Settings.Calendar.StartMonth);
	            bool isYearStart = TimelineHelpers.IsYearStart(dta, this.Settings.Calendar.StartMonth);

                if (visibleType == SeparatorsType.Days || (visibleType >= SeparatorsType.Weeks && isWeekStart) || (visibleType >= SeparatorsType.Months && isMonthStart) ||
                    (visibleType >= SeparatorsType.Periods && isMonthStart) || (visibleType >= SeparatorsType.Quarters && isQuarterStart) ||
                    (visibleType >= SeparatorsType.Years && isYearStart))
                {
                    SeparatorsType neededType;

                    // Year beats quarter, month or period, week and day, so a day that starts a
                    // year gets the year separator style.
                    if (isYearStart)
                    {
                        neededType = SeparatorsType.Years;
                    }
                    else if (isQuarterStart)
                    {
                        neededType = SeparatorsType.Quarters;
                    }
                    else if (isMonthStart && visibleType == SeparatorsType.Periods)
                    {
                        neededType = SeparatorsType.Periods;
                    }
                    else if (isMonthStart)
                    {
                        neededType = SeparatorsType.Months;
                    }
                    else if (isWeekStart)
                    {
                        neededType = SeparatorsType.Weeks;
                    }
                    else
                    {
                        neededType = SeparatorsType.Days;
                    }

                    // The default line format is switched only when the needed kind changes from
                    // the previous line's.
                    if (currentType != neededType)
                    {
                        xElement = Layout.GetCalendarSeparator(neededType);

                        if (xElement != null)
                        {
                            TimelineFormatHelpers.FormatDefaultLine(xElement, 0f, 0f);
                        }

                        currentType = neededType;
                    }

                    if (xElement != null)
                    {
                        offsetH = Layout.GetOffset(xElement, 1);
                        offsetFoot = Layout.GetOffset(xElement, 2);
                        // minDistance always comes from the general separators element, whatever
                        // kind is drawn.
                        minDist = FileHelpers.ParseFloat(Layout.CalendarSeparatorsElement.GetAttribute("minDistance"), 4);
                    }

                    // minDistance

                    float distance = minDist;

                    // Average spacing of this kind. Example: 52 weeks across 520 pt gives 10 pt.
                    switch (neededType)
                    {
                        case SeparatorsType.Days:
                            distance = CalendarColumn.Width / Calendar.Days.Periods.Count;
                            break;
                        case SeparatorsType.Weeks:
                            distance = CalendarColumn.Width / Calendar.Weeks.Periods.Count;
                            break;
                        case SeparatorsType.Months:
                            distance = CalendarColumn.Width / Calendar.Months.Periods.Count;
                            break;
                        case SeparatorsType.Periods:
                            distance = CalendarColumn.Width / Calendar.Periods.Periods.Count;
                            break;
                        case SeparatorsType.Quarters:
                            distance = CalendarColumn.Width / Calendar.Quarters.Periods.Count;
                            break;
                        case SeparatorsType.Years:
                            distance = CalendarColumn.Width / Calendar.Years.Periods.Count;
                            break;
                    }

                    if (distance >= minDist)
                    {
                        // The line runs down the day's left edge from the calendar bottom plus
                        // offset1 to the last row bottom minus offset2. Its name ends in
                        // "_separator", which IsShapeType uses to find it.
                        Shape shp = this.AddLine(this.CalendarColumn.Left + p.Left * this.CalendarColumn.Width, Calendar.Bottom + offsetH, this.CalendarColumn.Left + p.Left * this.CalendarColumn.Width, Rows.Last().Top + Rows.Last().Height - offsetFoot, false);
                        shp.Name = "rendavo_" + neededType.ToString().ToLowerInvariant() + "_separator";
                    }
                }
            }
        }

        /// <summary>
        /// Draws horizontal row lines across the whole group width. A user-defined line goes above
        /// a row whose LineAbove is set or whose previous row has LineBelow; otherwise an inner
        /// line is drawn between rows when ShowRowBorders is on. Top and bottom lines frame the
        /// first and last rows. Every kind is optional in the layout, and the names carry the row
        /// id so UpdateBottomBorderWeight can find the last one.
        /// </summary>
        public void CreateRowBorders()
        {
            XmlElement xTopRowBorder = Layout.GetRowBorder(BorderType.Top);
            XmlElement xBottomRowBorder = Layout.GetRowBorder(BorderType.Bottom);
            XmlElement xInnerRowBorder = Layout.GetRowBorder(BorderType.InnerHorizontal);
            XmlElement xUserRowBorder = Layout.GetRowBorder(BorderType.UserDefined);

            foreach (TimelineRow r in Rows)
            {
                TimelineRow rPrev = r.PreviousRow;
                bool userBorder = false;

                // BorderType.UserDefined -Line

                if (xUserRowBorder != null && r != Rows.First())
                {
                    // Never checked for the first row, so PreviousRow is only read when a previous
                    // row exists.
                    if (r.LineAbove || rPrev.LineBelow)
                    {
                        float offsetH = Layout.GetOffset(xUserRowBorder, 1);
                        float offsetFoot = Layout.GetOffset(xUserRowBorder, 2);

                        Shape s = this.AddLine(this.Left + offsetH, r.Top, this.Left + this.Width - offsetFoot, r.Top, false);
                        TimelineFormatHelpers.FormatElement(s, xUserRowBorder);
                        s.Name = "rendavo_user_rowborder_" + r.Id;

                        userBorder = true;
                    }
                }

                // InnerHorizontal

                if (!userBorder && xInnerRowBorder != null && r != Rows.First() && this.Settings.ShowRowBorders)
                {
                    float offsetH = Layout.GetOffset(xInnerRowBorder, 1);
                    float offsetFoot = Layout.GetOffset(xInnerRowBorder, 2);

                    Shape s = AddLine(Left + offsetH, r.Top , Left + Width - offsetFoot, r.Top , false);
                    TimelineFormatHelpers.FormatElement(s, xInnerRowBorder);
                    s.Name = "rendavo_inner_rowborder_" + r.Id;
                }

                // Top

                if (xTopRowBorder != null && r == Rows.First())
                {
                    float offsetH = Layout.GetOffset(xTopRowBorder, 1);
                    float offsetFoot = Layout.GetOffset(xTopRowBorder, 2);

                    Shape s = AddLine(Left + offsetH, r.Top, Left + Width - offsetFoot, r.Top, false);
                    TimelineFormatHelpers.FormatElement(s, xTopRowBorder);
                    s.Name = "rendavo_top_rowborder_" + r.Id;
                }

                // Bottom

                if (xBottomRowBorder != null && r == Rows.Last())
                {
                    float offsetH = Layout.GetOffset(xBottomRowBorder, 1);
                    float offsetFoot = Layout.GetOffset(xBottomRowBorder, 2);

                    Shape s = AddLine(Left + offsetH, r.Top + r.Height, Left + Width - offsetFoot, r.Top + r.Height, false);
                    TimelineFormatHelpers.FormatElement(s, xBottomRowBorder);
                    s.Name = "rendavo_bottom_rowborder_" + r.Id;
                }
            }

            // Runs right after the last row's bottom border exists, so its weight is counted.
            this.UpdateBottomBorderWeight();
        }

        /// <summary>
        /// Assigns a stacking layer to each visible timespan item in a row, braces excluded, in
        /// start order. It then sets the row's LayerCount and refreshes brace layers.
        /// </summary>
        public void CalculateTimelineItemOverlap()
        {
            foreach (TimelineRow row in this.Rows)
            {
                TimelineItem[] itemsInRow = this.Items.Where(i => (i.Visible && i.Timespan && i.ShapeType != ShapeType.Brace && i.Row == row)).OrderBy(i => i.Start).ToArray();
                Dictionary<int, DateTime> layers = new Dictionary<int, DateTime>();

                // Add a dummy so Count > 0
                layers.Add(0, DateTime.MinValue);

                for (int i = 0; i < itemsInRow.Length; i++)
                {
                    TimelineItem item = itemsInRow[i];

                    // First fit: the item takes the lowest layer whose last item ended strictly
                    // before this start. Example: A 1–10 goes to layer 0, B 5–8 to layer 1, C
                    // 11–20 back to layer 0, so LayerCount is 2. An item starting on the day
                    // another ends goes up a layer.
                    if (this.Settings.Calendar.OverlapType == OverlapType.Optimal)
                    {
                        #region Overlap optimized
                        int l = 0;
                        
                        while (true)
                        {
                            if (layers.TryGetValue(l, out DateTime endDate))
                            {
                                // Check if this item starts after that item ends
                                if (item.Start > endDate)
                                {
                                    // It does, place item to that layer, remove shape on that layer an place endDate of current item

                                    item.Layer = l;

                                    layers.Remove(l);
                                    layers.Add(l, item.End);
                                    break;
                                }
                            }
                            else
                            {
                                // Layer startet noch nicht, current item starten und layer anlegen

                                item.Layer = l;
                                layers.Add(l, item.End);
                                break;
                            }

                            l++;
                        }
                        #endregion
                    }
                    else if (this.Settings.Calendar.OverlapType == OverlapType.Cascade)
                    {
                        #region Overlap cascading
                        // Cascade gives every item its own layer, equal to its position. The dummy
                        // is removed first, so the count equals the number of items.
                        if (i == 0)
                        {
                            layers.Remove(0);
                        }

                        item.Layer = i;
                        layers.Add(i, item.End);
                        #endregion
                    }
                    else
                    {
                        #region Overlap single layer
                        // Single layer: every item stays on layer 0 and LayerCount stays 1.
                        item.Layer = 0;
                        #endregion
                    }
                }

                row.LayerCount = layers.Count;
            }

            this.CreateBraceItemsLayers();
        }

        /// <summary>
        /// Builds all item shapes. Repeating items first get their copies, then visible items are
        /// drawn in start order, visibility is synced, and milestone label layers are computed.
        /// Nothing happens when the calendar column is narrower than 1 pt.
        /// </summary>
        public void CreateTimelineItems()
        {
            if (this.CalendarColumn.Width < 1f)
            {
                return;
            }

            int lastType = 0;

            // Clear unused milestone dummy's
            this.Items.RemoveAll(i => i.Start != DateTime.MinValue && i.Milestone && i.Repeated);

            // Create Shapes
            foreach (TimelineItem item in this.Items.Where(i => i.Start != DateTime.MinValue && i.Repeat > 0).OrderBy(i => i.Start))
            {
                // Abhängige Vorgänge erzeugen

                this.CreateRepeatItems(item);
                this.UpdateRepeatItems(item);

                // The source item's End becomes the start of the last milestone in its series.
                // Example: monthly from 15 Jan until 30 Apr gives copies on 15 Feb, 15 Mar and 15
                // Apr, so End is 15 Apr.
                List<TimelineItem> cronology = Items.Where(j => j.Start != DateTime.MinValue && j.Milestone && ((j.Repeated && j.RepeatId == item.Id) || j.Id == item.Id)).OrderBy(j => j.Start).ToList();

                if (cronology.Count > 0)
                {
                    item.End = cronology[cronology.Count - 1].Start;
                }
            }

            foreach (TimelineItem itm in this.Items.Where(i => i.Visible).OrderBy(i => i.Start))
            {
                // A shape type that the layout lacks is permanently changed to BarSolid on the
                // item.
                if (!Layout.CalendarElements.Keys.Contains(itm.ShapeType)) {
                    itm.ShapeType = ShapeType.BarSolid;
                }

                XmlElement xElement = Layout.CalendarElements[itm.ShapeType];

                // Default formatting is applied only when the shape type differs from the previous
                // item's in start order.
                if ((int) itm.ShapeType != lastType) {
                    this.FormatDefault(itm, xElement);
                    lastType = (int) itm.ShapeType;
                }

                // The layout can choose the Office autoshape by number; it defaults to a
                // rectangle.
                MsoAutoShapeType shapeType = (MsoAutoShapeType)FileHelpers.ParseInt(xElement.GetAttribute("autoShapeType"), (int)MsoAutoShapeType.msoShapeRectangle);
                itm.Create(shapeType);
            }

            // Change Visibility

            foreach (TimelineItem itm in this.Items.Where(i => i.Shape != null))
            {
                if (itm.Visible)
                {
                    if (itm.Shape.Visible != MsoTriState.msoTrue)
                    {
                        itm.Shape.Visible = MsoTriState.msoTrue;
                    }

                    if (itm.Indicator != null && itm.Indicator.Visible != MsoTriState.msoTrue)
                    {
                        itm.Indicator.Visible = MsoTriState.msoTrue;
                    }
                } else
                {
                    if (itm.Shape.Visible != MsoTriState.msoFalse)
                    {
                        itm.Shape.Visible = MsoTriState.msoFalse;
                    }

                    if (itm.Indicator != null && itm.Indicator.Visible != MsoTriState.msoFalse)
                    {
                        itm.Indicator.Visible = MsoTriState.msoFalse;
                    }
                }
            }

            // Fixup multievent milestone positions

            foreach (TimelineItem item in this.Items.Where(i => i.Start != DateTime.MinValue && i.Repeat > 0).OrderBy(i => i.Start))
            {
                if (item.MilestonePosition == MilestonePosition.Right)
                {
                    item.MilestonePosition = MilestonePosition.Center;
                }
            }

            // Milestone labels
            this.CreateBraceItemsLayers();
            this.CalculateTimelineItems();
            this.CreateMilestoneGlobalLabelLayers();

            foreach (TimelineItem item in this.Items.Where(i => i.Visible && i.MilestoneGlobal).OrderBy(i => i.Start))
            {
                if (item.HasText)
                {
                    ((TimelineLabel)item.TimelineDynObjLabel).UpdateMilestoneGlobalLayer();
                }
            }
        }

        /// <summary>
        /// Sets the default format for new item shapes: a line for braces, otherwise a shape with
        /// the label font size. For milestones with a line, the indicator's default line format is
        /// also set, merged with Layout.Standard.
        /// </summary>
        public void FormatDefault(TimelineItem item, XmlElement xElement)
        {
            if (item.ShapeType == ShapeType.Brace)
            {
                TimelineFormatHelpers.FormatDefaultLine(xElement, 0f, 0f);
            }
            else
            {
                TimelineFormatHelpers.FormatDefaultShape(xElement, this.Settings.LabelFontSize, 0f);
            }

            if (item.MilestoneLine)
            {
                XmlElement xIndicator = Layout.CalendarElements[item.ShapeType].SelectSingleNode("indicator") as XmlElement;

                if (xIndicator != null)
                {
                    xIndicator = XmlHelpers.MergeSpecialCloned(Layout.Standard, xIndicator, "line");

                    XmlElement xLine = xIndicator.SelectSingleNode("./line") as XmlElement;

                    // The foreColor is removed so the indicator line can take the row color
                    // instead of a fixed layout color.
                    if (xLine != null && xLine.HasAttribute("foreColor"))
                    {
                        // ForeColor des line Elements soll immer anhand der Zeilenfarbe angehalten werden,
                        // deshalb den Standardwert aus der Layout.xml entfernen.

                        xLine.RemoveAttribute("foreColor");
                    }

                    TimelineFormatHelpers.FormatDefaultLine(xIndicator, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// Stacks the brace items of each row. Layers come from CreateObjectLayers on their
        /// intervals; each layer is as tall as its tallest label plus item, and ShapeTop is the sum
        /// of the layers above. Example: a layer holding a 10 pt label on an 8 pt brace and a 12 pt
        /// brace is 18 pt tall, so the next layer starts at 18.
        /// </summary>
        public void CreateBraceItemsLayers()
        {
            foreach (TimelineRow row in this.Rows)
            {
                List<TimelineDynamicObject> objects = this.Items.Where(i => i.Visible && i.ShapeType == ShapeType.Brace && i.Row == row).OrderBy(i => i.Start).ToList<TimelineDynamicObject>();

                if (objects.Count <= 0)
                {
                    continue;
                }

                int cntLayers = this.CreateObjectLayers(objects);
                float curTop = 0f;

                for (int i = 0; i < cntLayers; i++)
                {
                    List<TimelineItem> layerObjects = this.Items.Where(o => o.Visible && o.Layer == i && o.ShapeType == ShapeType.Brace && o.Row == row).ToList();
                    float layerHeight = 0f;

                    foreach (TimelineItem layerItem in layerObjects)
                    {
                        var labelHeight = layerItem.HasText ? layerItem.TimelineDynObjLabel.TextRect.Height : 0f;
                        layerHeight = Math.Max(layerHeight, labelHeight + layerItem.Height);
                    }

                    foreach (TimelineItem layerItem in layerObjects)
                    {
                        layerItem.ShapeTop = curTop;
                    }

                    curTop += layerHeight;
                }
            }
        }

        /// <summary>
        /// Stacks the labels of visible global milestones. Each layer's height is its tallest
        /// label, and LabelTop is the total height of the layers above. LabelHeight is set to the
        /// whole layer height for every member.
        /// </summary>
        public void CreateMilestoneGlobalLabelLayers()
        {
            List<TimelineDynamicObject> objects = this.Items.Where(i => i.Visible && i.MilestoneGlobal && i.HasText).OrderBy(i => i.Start).ToList<TimelineDynamicObject>();

            int cntLayers = this.CreateObjectLayers(objects);
            float curTop = 0f;

            for (int i = 0; i < cntLayers; i++)
            {
                List<TimelineItem> layerObjects = this.Items.Where(o => o.Visible && o.MilestoneGlobal && o.Layer == i).ToList();
                float layerHeight = 0f;

                foreach (TimelineItem layerItem in layerObjects)
                {
                    if (layerItem.HasText)
                    {
                        layerHeight = Math.Max(layerHeight, layerItem.TimelineDynObjLabel.TextRect.Height);
                    }
                }

                foreach (TimelineItem layerItem in layerObjects)
                {
                    layerItem.LabelTop = curTop;
                    layerItem.LabelHeight = layerHeight;
                }

                curTop += layerHeight; 
            }
        }

        /// <summary>
        /// Creates the visible interval shades and their braces in start order with the layout's
        /// default shade format, then stacks their labels and moves each labelled shade's brace to
        /// its layer.
        /// </summary>
        public void CreateTimelineShades()
        {
            TimelineFormatHelpers.FormatDefaultShape(this.Layout.IntervalShades, 0f, 0f);

            // Shapes and Braces
            List<TimelineShade> shades = Shades.Where(i => i.Visible).OrderBy(i => i.Start).ToList();

            foreach (TimelineShade shade in shades)
            {
                shade.Create();
                shade.CreateBrace();
            }

            // Labels

            CreateShadeLabelLayers();

            foreach (TimelineShade shade in shades)
            {
                if (shade.HasText)
                {
                    shade.UpdateBraceLayer();
                }
            }
        }

        /// <summary>
        /// Places shade labels in layers below the band of global milestones. The band's height is
        /// the lowest global milestone bottom, including its label. Shades whose span holds no
        /// global milestone, and that do not hold a shade that does, are then moved up by that
        /// height.
        /// </summary>
        public void CreateShadeLabelLayers()
        {
            float textMarginTop = 0f;

            XmlElement xGeneralShape = this.Layout.GetColumn(ColumnType.Calendar);
            XmlElement xTextframe = (XmlElement)xGeneralShape.SelectSingleNode("textframe");

            if (xTextframe != null)
            {
                textMarginTop = FileHelpers.ParseFloat(xTextframe.GetAttribute("marginTop"), 0f);
            }

            float top = 0;

            // The band height is the maximum of item height plus label bottom. Items without text
            // count only their height.
            foreach (TimelineItem item in this.Items.Where(i => i.Visible && i.MilestoneGlobal).ToList())
            {
                float absTop = item.HasText ? item.LabelTop + item.LabelHeight : 0f;
                
                top = Math.Max(top, item.Height + absTop);
            }

            List<TimelineDynamicObject> shades = this.Shades.Where(i => i.Visible && i.HasText).OrderBy(i => i.Start).ToList<TimelineDynamicObject>();

            int cntLayers = this.CreateObjectLayers(shades);
            float curTop = top;

            for (int i = 0; i < cntLayers; i++)
            {
                // Layer members are chosen by overlap with the settings' date range, not only
                // among the shades just layered.
                List<TimelineShade> layerShades = this.Shades.Where(shade => shade.Layer == i && shade.End > this.Settings.Start && shade.Start < this.Settings.End).ToList();
                float layerHeight = 0f;

                foreach (TimelineShade shade in layerShades)
                {
                    if (shade.HasText)
                    {
                        layerHeight = Math.Max(layerHeight, shade.TimelineDynObjLabel.TextRect.Height);
                    }
                }

                // Layers with a label also reserve room for the brace.
                if (layerHeight > 0)
                {
                    layerHeight += this.Settings.BraceHeight;
                }

                // The text margin is added only when there is no visible global milestone.
                // Example: marginTop 0.5 with a 10 pt label font gives 5 pt.
                int offset = (this.Items.Any(timelineItem => timelineItem.Visible && timelineItem.MilestoneGlobal)) ? 0 : 1;

                foreach (TimelineShade shade in layerShades)
                {
                    shade.LabelTop = curTop + (textMarginTop * this.Settings.LabelFontSize * offset);
                    shade.LabelHeight = layerHeight;
                }

                curTop += layerHeight;
            }

            // With no global milestone band there is nothing to lift, and the layout above is
            // final.
            if (top == 0)
            {
                return;
            }

            List<TimelineDynamicObject> items4Shades = new List<TimelineDynamicObject>();
            List<TimelineDynamicObject> shades4Shades = new List<TimelineDynamicObject>();

            foreach (TimelineDynamicObject shade in shades) {
                if (this.Items.Any(i => i.Visible && i.MilestoneGlobal && shade.IntervalContains(i)))
                {
                    items4Shades.Add(shade);
                }
                else
                {
                    shades4Shades.Add(shade);
                }
            }

            // Lifted shades also get the text margin back, because their earlier LabelTop included
            // no margin when milestones exist.
            foreach (TimelineDynamicObject shade in shades4Shades) {
                if (!items4Shades.Any(i => shade.IntervalContains(i)))
                {
                    shade.LabelTop -= top;
                    shade.LabelTop += textMarginTop * this.Settings.LabelFontSize;
                }
            }
        }

        /// <summary>
        /// First-fit layering on the horizontal intervals from GetInterval. An object takes the
        /// lowest layer whose last end is at or before its start, so touching objects share a
        /// layer. Example: [0,50], [40,80], [50,90] gives layers 0, 1, 0 and a count of 2. The
        /// count includes layer 0 even for an empty list, and placing stops at the first object
        /// without a shape.
        /// </summary>
        public int CreateObjectLayers(List<TimelineDynamicObject> objects, bool noText = false)
        {
            Dictionary<int, float> layers = new Dictionary<int, float>();
            layers.Add(0, float.MinValue);            

            foreach (TimelineDynamicObject dynamicObject in objects)
            {
                if (dynamicObject.Shape == null)
                {
                    break;
                }

                List<float> interval = dynamicObject.GetInterval();
                float start = interval[0];
                float end = interval[1];

	            int layerIndex = 0;
	            
                while (true)
                {
                    if (layers.TryGetValue(layerIndex, out float cronology))
                    {
                        // Check if this item starts after that item ends
                        if (start >= cronology)
                        {
                            // It does, place item to that layer, remove shape on that layer an place endDate of current item

                            dynamicObject.Layer = layerIndex;

                            layers.Remove(layerIndex);
                            layers.Add(layerIndex, end);
                            break;
                        }
                    }
                    else
                    {
                        // Layer startet noch nicht, current item starten und layer anlegen

                        dynamicObject.Layer = layerIndex;
                        layers.Add(layerIndex, end);
                        break;
                    }

		            layerIndex++;
                }
            }

	        return layers.Count;
        }

        /// <summary>
        /// Replaces the shape with a freeform for items with a start or end break, for braces, and
        /// for arrows or chevrons in RTL, and marks them FreeForm. A failure on one item is logged
        /// and the rest continue.
        /// </summary>
        private void UpdateFreeformItems()
        {
            foreach (TimelineItem itm in this.Items.Where(i => i.Visible).OrderBy(i => i.Start))
            {
                if (itm.Shape != null) {
                    try
                    {
                        if (itm.StartBreak || itm.EndBreak || (itm.ShapeType == ShapeType.Brace) || (itm.ArrowOrChevron && this.Settings.Rtl))
                        {
                            itm.CreateFreeform();
                            itm.FreeForm = true;
                        }
                    }  catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the requested border lines around each visible non-calendar heading shape, as
        /// formatted in the layout. Offsets shorten each line at both ends. In RTL, "left" and
        /// "right" swap x, so a left border stays on the heading's reading-start side. Lines are
        /// queued with release set.
        /// </summary>
        private void CreateHeadingBorders(BorderType[] borderTypes)
        {
            foreach (TimelineColumn cType in Columns.Values.Where(c => c.Type != ColumnType.Calendar && c.Visible))
            {
                foreach (BorderType bType in borderTypes)
                {
                    XmlElement xBorder = Layout.GetHeadingBorder(cType.Type, bType);

                    if (xBorder != null)
                    {
                        Shape s = null;
                        Shape source = cType.Heading.Shape;

			            float offsetH = Layout.GetOffset(xBorder, 1);
                        float offsetFoot = Layout.GetOffset(xBorder, 2);

                        switch (bType)
                        {
                            case BorderType.Top:
                                s = AddLine(source.Left + offsetH, source.Top, source.Left  + source.Width - offsetFoot, source.Top, true);
                                s.Name = "rendavo_top_headingborder";
                                break;
                            case BorderType.Bottom:
                                s = AddLine(source.Left + offsetH, source.Top + source.Height, source.Left + source.Width - offsetFoot, source.Top + source.Height, true);
                                s.Name = "rendavo_bottom_headingborder";
                                break;
                            case BorderType.Left:
                                float left1 = !Settings.Rtl ? source.Left : source.Left + source.Width;
                                s = AddLine(left1, source.Top + offsetH, left1, source.Top + source.Height - offsetFoot, true);
                                s.Name = "rendavo_left_headingborder";
                                break;
                            case BorderType.Right:
                                float left2 = !Settings.Rtl ? source.Left + source.Width : source.Left;
                                s = AddLine(left2, source.Top + offsetH, left2, source.Top + source.Height - offsetFoot, true);
                                s.Name = "rendavo_right_headingborder";
                                break;
                            default:
                                break;
                        }

                        if (s != null)
                        {
                            TimelineFormatHelpers.FormatElement(s, xBorder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws left and right lines for every visible column, including the calendar, from the
        /// calendar bottom plus offset1 to the last row bottom minus offset2. In RTL the sides swap
        /// as for headings.
        /// </summary>
        private void CreateColumnBorders()
        {
            foreach (TimelineColumn cType in Columns.Values.Where(c => c.Visible))
            {
                foreach (BorderType bType in new BorderType[] { BorderType.Left, BorderType.Right })
                {
                    XmlElement xBorder = Layout.GetColumnBorder(cType.Type, bType);

                    if (xBorder != null)
                    {
                        Shape s = null;

                        float offsetH = Layout.GetOffset(xBorder, 1);
                        float offsetFoot = Layout.GetOffset(xBorder, 2);

                        switch (bType)
                        {
                            case BorderType.Left:
				                float left1 = !this.Settings.Rtl ? cType.Left : cType.Left + cType.Width;
                                s = AddLine(left1, Calendar.Bottom + offsetH, left1, Rows.Last().Top + Rows.Last().Height - offsetFoot, false);
                                s.Name = "rendavo_left_columnborder";
                                break;
                            case BorderType.Right:
				                float left2 = !this.Settings.Rtl ? cType.Left + cType.Width : cType.Left;
                                s = AddLine(left2, Calendar.Bottom + offsetH, left2, Rows.Last().Top + Rows.Last().Height - offsetFoot, false);
                                s.Name = "rendavo_right_columnborder";
                                break;
                            default:
                                break;
                        }

                        if (s != null)
                        {
                            TimelineFormatHelpers.FormatElement(s, xBorder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the outer frame lines the layout defines, from the group top to the last row
        /// bottom, not to the group bottom. Nothing is drawn without rows. UpdateBottomBorderWeight
        /// then picks up the new bottom line.
        /// </summary>
        private void CreateTimelineBorders()
        {
            if (Rows.Count == 0)
                return;

            foreach (KeyValuePair<BorderType, XmlElement> kvp in Layout.TimelineBorders)
            {
                BorderType bType = kvp.Key;
                XmlElement xBorder = kvp.Value;
                Shape s = null;
                float possiblyBottom = Rows.Last().Top + Rows.Last().Height;
                float offsetH = Layout.GetOffset(xBorder, 1);
                float offsetFoot = Layout.GetOffset(xBorder, 2);

                switch (bType)
                {
                    case BorderType.Top:
                        s = AddLine(Left + offsetH, Top, Left + Width - offsetFoot, Top, false);
                        s.Name = "rendavo_top_timelineborder";
                        break;
                    case BorderType.Bottom:
                        s = AddLine(Left + offsetH, possiblyBottom, Left + Width - offsetFoot, possiblyBottom, false);
                        s.Name = "rendavo_bottom_timelineborder";
                        break;
                    case BorderType.Left:
                        s = AddLine(Left, Top + offsetH, Left, possiblyBottom - offsetFoot, false);
                        s.Name = "rendavo_left_timelineborder";
                        break;
                    case BorderType.Right:
                        s = AddLine(Left + Width, Top + offsetH, Left + Width, possiblyBottom - offsetFoot, false);
                        s.Name = "rendavo_right_timelineborder";
                        break;
                    default:
                        break;
                }

                if (s != null)
                {
                    TimelineFormatHelpers.FormatElement(s, xBorder);
                }
            }

            this.UpdateBottomBorderWeight();
        }

        /// <summary>
        /// Runs an action for its side effects on the model, such as label positions, while every
        /// shape it creates is deleted again afterwards. The finally block also deletes them and
        /// clears the flag when the action throws.
        /// </summary>
        public void CalcOnly(Action action)
        {
            this.calcOnly = true;

            try
            {
                action();
            }
            finally
            {
                foreach (Shape s in calcOnlyShapes)
                {
                    TimelineWizard.DeleteAndReleaseShape(s);
                }

                calcOnlyShapes.Clear();

                this.calcOnly = false;
            }
        }

        /// <summary>
        /// Adds all shapes and lines currently in queue to the Timeline's main Group
        /// and clears the queue.
        /// Grouping can also refresh the Group reference altering its ZOrderPosition,
        /// therefore the current ZOrderPosition is stored before grouping, and
        /// the new grouped shape will be re-positioned after grouping if needed
        /// </summary>
        public void AddQueuedShapes()
        {
            // Nothing queued means the group is left untouched.
            if (queue.Count == 0)
                return;

            DocumentWindow window = null;
            Selection selection = null;
            SlideRange sldRange = null;
            Slide sld = null;
            Shapes shapes = null;
            ShapeRange lastShapes = null;
            ShapeRange newSelection = null;
            Dictionary<Shape, int> dic = new Dictionary<Shape, int>();

            try
            {
                AddingeQueuedShapes = true;

                window = PowerPointHelpers.PptApp.ActiveWindow;
                selection = window.Selection;
                sldRange = selection.SlideRange;
                sld = sldRange[1];

                shapes = sld.Shapes;

                // Z-order is saved before ungrouping because the new group gets a new position.
                // SetZOrderPosition puts it back at the end.
                int zOrderPos = Shape.ZOrderPosition;

                // After ungrouping, the old group reference no longer points to a group, so it is
                // released and cleared.
                lastShapes = Shape.Ungroup();

                Marshal.ReleaseComObject(Shape);
                Shape = null;

                // Position jeder Form auf der Folie ermitteln.

                for (int i = 1; i <= shapes.Count; i++)
                {
                    Shape shp = shapes[i];
                    dic.Add(shp, i);
                }

                // Shape-Positionen der neuen Forme ermitteln.

                List<int> innerShapesPos = new List<int>();

                // Former members found on the slide keep their index for the new group. References
                // that cannot be matched are released.
                foreach (Shape shp in lastShapes)
                {
                    if (dic.ContainsKey(shp))
                    {
                        int pos = dic[shp];

                        if (!innerShapesPos.Contains(pos))
                            innerShapesPos.Add(pos);
                    }
                    else
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                }

                // Queued shapes are added the same way. A queued shape not found on the slide is
                // released only if it was queued with release set.
                foreach (KeyValuePair<Shape, bool> s in queue)
                {
                    if (dic.ContainsKey(s.Key))
                    {
                        int pos = dic[s.Key];

                        if (!innerShapesPos.Contains(pos))
                            innerShapesPos.Add(pos);
                    }
                    else
                    {
                        // Shape ist nicht auf der Folie, Referenz kann also freigegeben werden!

                        if (s.Value)
                            Marshal.ReleaseComObject(s.Key);
                    }
                }

                // shapes -> Die aktuelle shapes-Collection auf genau die shapes zusammenschrumpfen, die für die neue Gruppierung gebraucht werden.

                newSelection = shapes.Range(innerShapesPos.ToArray());
                Shape = newSelection.Group();
                Shape.Name = "rendavo_timeline";
                PowerPointHelpers.SetZOrderPosition(Shape, zOrderPos);
            }
            catch (Exception ex)
            {
                // On failure all references, including Shape, Data and Canvas, are released and
                // cleared, so the timeline must be reloaded afterwards.
                UiHelpers.LogError(ex);
                ReleaseComObjects();
            }
            finally
            {
                // Every slide-shape reference taken for the index map is released, and the queue
                // is emptied even after a failure.
                foreach (Shape s in dic.Keys)
                    Marshal.ReleaseComObject(s);

                AddingeQueuedShapes = false;

                if (lastShapes != null)
                    Marshal.ReleaseComObject(lastShapes);
                if (newSelection != null)
                    Marshal.ReleaseComObject(newSelection);
                if (shapes != null)
                    Marshal.ReleaseComObject(shapes);
                if (sld != null)
                    Marshal.ReleaseComObject(sld);
                if (sldRange != null)
                    Marshal.ReleaseComObject(sldRange);
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
                if (window != null)
                    Marshal.ReleaseComObject(window);

                queue.Clear();
            }
        }

        /// <summary>
        /// Adds a shape to the queue of shapes to be grouped into the main Group
        /// in the later run of AddQueuedShapes
        /// </summary>
        public void Add(Shape shp, bool release)
        {
            // In calc-only mode the shape is only tracked for deletion and the release flag is
            // ignored. Queuing the same shape twice throws.
            if (calcOnly)
            {
                calcOnlyShapes.Add(shp);
                return;
            }

            queue.Add(shp, release);
        }

        /// <summary>
        /// Creates an autoshape in the current slide, placing it in the queue to be added into
        /// the Timeline main Group at the next AddQueuedShapes
        /// </summary>
        public Shape AddShape(MsoAutoShapeType type, float left, float top, float width, float height, bool release)
        {
            // Shapes are added on the slide that holds the group. Each new shape is queued, and
            // the caller keeps the returned reference.
            var slide = this.Shape.Parent as Slide;
            var shapes = slide.Shapes;
            Shape s = shapes.AddShape(type, left, top, width, height);

            // AutoSize deaktivieren, da die Formen (Texte) bereits in der Größe an den Text angepasst sind.
            // AutoSize führt hier zu Problemen der linksbündigen Textdarstellung!
			TextFrame2 tf = s.TextFrame2;
            tf.AutoSize = MsoAutoSize.msoAutoSizeNone;
            tf.WordWrap = MsoTriState.msoFalse;
			Marshal.ReleaseComObject(tf);
	            
            Add(s, release);

            Marshal.ReleaseComObject(shapes);
            Marshal.ReleaseComObject(slide);

            return s;
        }

        /// <summary>
        /// Creates a freeform from the contour, with text anchored in the middle and no autosize or
        /// wrap. Arrowheads are removed where possible. The shape is then moved and resized to the
        /// given box, so the contour only decides its outline.
        /// </summary>
        public Shape AddFreeform(List<float[]> contour, float left, float top, float width, float height, bool release = false)
        {
            var slide = this.Shape.Parent as Slide;
            var shapes = slide.Shapes;
            Shape s = PowerPointHelpers.CreateFreeForm(shapes, contour);

			TextFrame2 tf = s.TextFrame2;
			tf.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
			tf.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            tf.AutoSize = MsoAutoSize.msoAutoSizeNone;
            tf.WordWrap = MsoTriState.msoFalse;
            Marshal.ReleaseComObject(tf);
            
            LineFormat lf = null;

            try
            {
                lf = s.Line;
                lf.BeginArrowheadStyle = MsoArrowheadStyle.msoArrowheadNone;
                lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadNone;
            }
            catch
            {
                // Fehler ignorieren, tritt auf, wenn Linie unsichtbar ist
            }
            finally
            {
                if (lf != null)
                    Marshal.ReleaseComObject(lf);
            }

            s.Left = left;
            s.Top = top;
            s.Width = width;
            s.Height = height;
            Add(s, release);

            Marshal.ReleaseComObject(shapes);
            Marshal.ReleaseComObject(slide);

            return s;
        }

        /// <summary>
        /// Creates an autoshape in the current slide, placing it in the queue to be added into
        /// the Timeline main Group at the next AddQueuedShapes
        /// </summary>
        public Shape AddShape(MsoAutoShapeType type, bool release = false)
        {
            // A zero-size rectangle at the group's top-left corner. Callers position and size it
            // later.
            return AddShape(type, Left, Top, 0f, 0f, release);
        }

        /// <summary>
        /// Creates a line in the current slide, placing it in the queue to be added into
        /// the Timeline main Group at the next AddQueuedShapes
        /// </summary>
        public Shape AddLine(float beginX, float beginY, float endX, float endY, bool release = false)
        {
            var slide = this.Shape.Parent as Slide;
            var shapes = slide.Shapes;
            Shape s = shapes.AddLine(beginX, beginY, endX, endY);

            // Da die Linien innerhalb von Gruppierungen wechseln, die Pfeilspitzen verhindern kein Gruppieren, darum werden
            // sie hier immer gelöscht!

            LineFormat lf = s.Line;
            lf.BeginArrowheadStyle = MsoArrowheadStyle.msoArrowheadNone;
            lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadNone;
            Marshal.ReleaseComObject(lf);

            // Arrowheads were cleared before queuing, so the line can be grouped.
            Add(s, release);

            Marshal.ReleaseComObject(shapes);
            Marshal.ReleaseComObject(slide);

            return s;
        }

        /// <summary>
        /// Creates a line in the current slide, placing it in the queue to be added into
        /// the Timeline main Group at the next AddQueuedShapes
        /// </summary>
        public Shape AddLine(bool release)
        {
            // The line starts at the group's top-left corner and ends at slide point (0, 0).
            // Callers set its real ends later.
            return AddLine(Left, Top, 0, 0, release);
        }

        /// <summary>
        /// Cleans up the shapes contained inthe timeline main Group and in the current slide
        /// leaving only the necessary ones to perform Update
        /// </summary>
        public void CleanShapes()
        {
            if (Shape != null)
            {
                GroupShapes gs = null;
                Slide slide = null;
                Shapes shapes = null;

                try
                {
                    // The z-order is saved so the group can be found again if deleting members
                    // invalidates the reference.
                    int zOrderPosition = Shape.ZOrderPosition;
                    gs = Shape.GroupItems;
                    slide = this.Shape.Parent as Slide;
                    shapes = slide.Shapes;

                    // Iterates backwards because each deletion shifts the indexes of later
                    // members.
                    for (int i = gs.Count; i > 0; i--)
                    {
                        try
                        {
                            Shape s = gs[i];

                            // Canvas and Data are compared by reference and are the only members
                            // kept.
                            if (s != Canvas && s != Data)
                            {
                                TimelineWizard.DeleteAndReleaseShape(s);
                            }
                            else
                            {
                                Marshal.ReleaseComObject(s);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                    }

                    try
                    {
                        // Assigning the name to itself only tests whether the reference still
                        // works. If it throws, the slide shape at the saved z-order position is
                        // taken as the new group.
                        Shape.Name = Shape.Name;
                    }
                    catch
                    {
                        // Im Regelfall hat sich nix gändert, da die Shapes unverändert geblieben sind.
                        // Wenn nein, wird versucht, das ZOrderPosition-Shape abzufischen!

                        foreach (Shape shp in shapes)
                        {
                            if (shp.ZOrderPosition == zOrderPosition)
                            {
                                Marshal.ReleaseComObject(Shape);
                                this.Shape = shp;
                                break;
                            }

                            Marshal.ReleaseComObject(shp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (shapes != null)
                        Marshal.ReleaseComObject(shapes);
                    if (slide != null)
                        Marshal.ReleaseComObject(slide);
                    if (gs != null)
                        Marshal.ReleaseComObject(gs);
                }
            }
        }

        /// <summary>
        /// Creates a new TimelineRow, also updating the XmlDocument root element
        /// </summary>
        public TimelineRow CreateRow()
        {
            // New rows get a GUID id and one text element for each of Activity, Calendar,
            // Responsible and Comment. The row is appended to the XML, but Save rebuilds that node
            // from Rows, so the caller must add the row to Rows for it to stay.
            XmlElement xRow = XmlDocument.CreateElement("row");
            xRow.SetAttribute("id", Guid.NewGuid().ToString());

            xRow.AppendChild(CreateText(ColumnType.Activity));
            xRow.AppendChild(CreateText(ColumnType.Calendar));
            xRow.AppendChild(CreateText(ColumnType.Responsible));
            xRow.AppendChild(CreateText(ColumnType.Comment));

            XmlDocument.SelectSingleNode("/rendavo/projectplan/rows").AppendChild(xRow);

            return new TimelineRow(xRow, this);
        }

        /// <summary>
        /// Creates a new TimelineItem, also updating the XML Document root element
        /// </summary>
        public TimelineItem CreateItem(string rowId)
        {
            // "0001-01-01" parses to DateTime.MinValue, which the rest of the class treats as an
            // unscheduled item. The new item has a label child and shapeType 1, and the caller
            // must add it to Items.
            XmlElement xItem = XmlDocument.CreateElement("item");
            xItem.SetAttribute("id", Guid.NewGuid().ToString());
            xItem.SetAttribute("rowId", rowId);
            xItem.SetAttribute("start", "0001-01-01");
            xItem.SetAttribute("end", "0001-01-01");
            xItem.SetAttribute("shapeType", "1");
            xItem.AppendChild(CreateLabel());

            XmlDocument.SelectSingleNode("/rendavo/projectplan/items").AppendChild(xItem);

            return new TimelineItem(xItem, this);
        }

        /// <summary>
        /// Creates a new TimelineShade, also updating the XML Document root element
        /// </summary>
        public TimelineShade CreateShade()
        {
            // Like CreateItem, the shade starts unscheduled and must be added to Shades by the
            // caller.
            XmlElement xShade = XmlDocument.CreateElement("intervalshade");
            xShade.SetAttribute("id", Guid.NewGuid().ToString());
            xShade.SetAttribute("start", "0001-01-01");
            xShade.SetAttribute("end", "0001-01-01");
            xShade.AppendChild(CreateLabel());

            XmlDocument.SelectSingleNode("/rendavo/projectplan/intervalshades").AppendChild(xShade);

            return new TimelineShade(xShade, this);
        }

        /// <summary>
        /// Creates a new XmlElement<text>
        /// </summary>
        private XmlElement CreateText(ColumnType type)
        {
            // The column type is stored as its integer enum value, and the text starts empty.
            XmlElement xRow = XmlDocument.CreateElement("text");
            xRow.SetAttribute("id", Guid.NewGuid().ToString());
            xRow.SetAttribute("type", ((int)type).ToString());
            xRow.SetAttribute("text", "");
            return xRow;
        }

        /// <summary>
        /// Creates a new XmlElement<label>
        /// </summary>
        private XmlElement CreateLabel()
        {
            // An empty label with its own GUID, attached to new items and shades.
            XmlElement xLabel = XmlDocument.CreateElement("label");
            xLabel.SetAttribute("id", Guid.NewGuid().ToString());
            xLabel.SetAttribute("text", "");
            return xLabel;
        }

        /// <summary>
        /// Deletes an existing timeline item
        /// </summary>
        public void DeleteItem(TimelineItem item)
        {
            // Element entfernen

            XmlElement xItem = item.XmlElement;

            // The XML element is detached only if it is still in the tree, so calling this twice
            // does not throw on the XML side.
            if (xItem != null && xItem.ParentNode != null)
            {
                xItem.ParentNode.RemoveChild(xItem);
            }

            // PowerPoint-Items entfernen

            item.ReleaseComObjects();

            // Internes Mapping entfernen

            Items.Remove(item);
        }

        /// <summary>
        /// Deletes an existing timeline interval shade
        /// </summary>
        public void DeleteShade(TimelineShade shade)
        {
            // Element entfernen

            XmlElement xShade = shade.XmlElement;

            // Same order as DeleteItem: XML first, then COM references, then the list.
            if (xShade != null && xShade.ParentNode != null)
            {
                xShade.ParentNode.RemoveChild(xShade);
            }

            // PowerPoint-Items entfernen

            shade.ReleaseComObjects();

            // Internes Mapping entfernen

            Shades.Remove(shade);
        }

        /// <summary>
        /// Releases all COM objects references that are contained in the Timeline object
        /// This should only be used internally when refreshing the timeline objects
        /// </summary>
        public void ReleaseComObjects(bool keepCoreShapes = false)
        {
            // Remove references to main shape

            if (!keepCoreShapes)
            {
                // Releases and clears the group, data and canvas references only when
                // keepCoreShapes is false. After that, Save, FindShape and the Clean* methods do
                // nothing until a new Shape is assigned.
                if (Shape != null)
                {
                    Marshal.ReleaseComObject(Shape);
                    Shape = null;
                }

                if (Data != null)
                {
                    Marshal.ReleaseComObject(Data);
                    Data = null;
                }

                if (Canvas != null)
                {
                    Marshal.ReleaseComObject(Canvas);
                    Canvas = null;
                }
            }
            
            // Remove shapes from Timeline queue

            foreach (KeyValuePair<Shape, bool> kvp in queue)
            {
                // Queued references are released but left in the dictionary. Update replaces the
                // queue, and AddQueuedShapes clears it.
                Marshal.ReleaseComObject(kvp.Key);
            }

            // Clean Calendar

            if (Calendar != null)
                Calendar.ReleaseComObjects();

            // Remove Column references

            if (Columns != null)
            {
                foreach (TimelineColumn column in Columns.Values)
                {
                    column.ReleaseComObjects();
                }
            }

            // Remove row shape references

            if (Rows != null)
            {
                foreach (TimelineRow row in Rows)
                {
                    row.ReleaseComObjects();
                }
            }

            // Remove item shape references

            if (Items != null)
            {
                foreach (TimelineItem item in Items)
                {
                    item.ReleaseComObjects();
                }
            }

            // Remove shade shape references

            if (Shades != null)
            {
                foreach (TimelineShade shade in Shades)
                {
                    shade.ReleaseComObjects();
                }
            }

            // Forces a collection so the released runtime wrappers are freed promptly.
            PowerPointHelpers.CollectGarbage();
        }
        /// <summary>
        /// Finds a Shape within the timeline contents given its unique name
        /// </summary>
        public Shape FindShape(string name)
        {
            // Returns null for no group, a blank name, or a name not found in the group. The
            // caller must release a shape that is returned.
            if (Shape == null || string.IsNullOrWhiteSpace(name))
                return null;

            GroupShapes groupItems = null;

            try
            {
                groupItems = Shape.GroupItems;
                return groupItems.Item(name);
            }
            catch
            {
                return null;
            }
            finally
            {
                if (groupItems != null)
                    Marshal.ReleaseComObject(groupItems);
            }
        }

        /// <summary>
        /// Hit testing is done entirely by TimelineHitInfo from this timeline and the point.
        /// </summary>
        public TimelineHitInfo CalcHitInfo(Point position)
        {
            return new TimelineHitInfo(this, position);
        }

        /// <summary>
        /// Updates timeline item shapes
        /// </summary>
        public void UpdateItems()
        {
            // Redraws only the items. Their references are released, shapes named rendavo_item*
            // are deleted, items are recreated and made freeform, then regrouped and restacked.
            // Rows, shades and borders are left as they are.
            BackupAndRestoreDefaultShapes(() =>
            {
                try
                {
                    foreach (TimelineItem item in Items)
                    {
                        item.ReleaseComObjects();
                    }

                    CleanShapes(ObjectType.Item);
                    CreateTimelineItems();
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                UpdateFreeformItems();
                AddQueuedShapes();
                OrderItems();
                UpdateSizeTags();
            });
        }

        /// <summary>
        /// Updates timeline rows shapes
        /// </summary>
        public void UpdateRows(bool calculate = false, bool separatorsCountChanged = false, bool sep = true)
        {
            // Redraws what depends on row sizes. calculate recomputes row heights, texts included;
            // separatorsCountChanged rebuilds separators and calendar shades instead of only
            // resizing them; sep false skips all grid and border work. Items are always recreated,
            // and shades too when Shades exists.
            BackupAndRestoreDefaultShapes(() =>
            {
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    if (Items != null)
                    {
                        foreach (TimelineItem item in Items)
                        {
                            item.ReleaseComObjects();
                        }

                        CleanShapes(ObjectType.Item);
                        CreateTimelineItems();
                    }

                    if (Shades != null)
                    {
                        foreach (TimelineShade shade in Shades)
                        {
                            shade.ReleaseComObjects();
                        }

                        CleanShapes(ObjectType.IntervalShade);
                        
                        // As in Update, Distribute mode first lays out shades in calc-only mode so
                        // their label heights are known before rows are sized.
                        if (this.Settings.Distribute)
                        {
                            CalcOnly(() =>
                            {
                                CreateTimelineShades();
                            });
                        }
                    }

                    if (calculate)
                    {
                        CalculateTimelineRows();
                    }

            		CalculateTimelineItems();

                    if (Shades != null)
                    {
                        CreateTimelineShades();
                    }

                    if (sep)
                    {
                        if (separatorsCountChanged)
                        {
                            // Rebuild for new TimelineCalendarRow Count

                            CleanShapes(ObjectType.Separator);
                            CleanShapes(ObjectType.Weekend);
                            CleanShapes(ObjectType.PeriodShade);
                            CleanShapes(ObjectType.Holiday);

                            CreateSeparators();
                            CreateWeekendShades();
                            CreatePeriodShades();
                            CreateHolidayShades();
                        }
                        else
                        {
                            // Just change height
                            UpdateSeparatorsHeight();
                        }

                        CleanShapes(ObjectType.RowBorder);
                        CreateRowBorders();

                        // Da evtl neue Zeilen hinzugekommen sein können, muss ColumnBorder unbedingt auch aktualisiert werden, auch wenn diese noch keine Verwendung finden!
                        CleanShapes(ObjectType.ColumnBorder);
                        CreateColumnBorders();

                        // The TimelineBorder match also removes rendavo_bottom_calendarborder and
                        // rendavo_bottom_headingborder. That is why the bottom heading border and
                        // the calendar bottom border are rebuilt right after.
                        CleanShapes(ObjectType.TimelineBorder);

                        CreateHeadingBorders(new BorderType[] { BorderType.Bottom });

                        Calendar.UpdateBottomBorder();
                        CreateTimelineBorders();
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                // Freeforms, grouping, size tags and stacking run even if the block above failed
                // and was logged.
                PowerPointHelpers.CollectGarbage();
                UpdateFreeformItems();
                AddQueuedShapes();
                UpdateSizeTags();
                OrderShapes();

                Cursor.Current = Cursors.Default;
            });
        }

        /// <summary>
        /// Sets item tops and milestone indicators row by row, then places the global milestones,
        /// which depend on the last row's bottom.
        /// </summary>
        private void CalculateTimelineItems()
        {
            foreach (TimelineRow r in Rows)
            {
                r.UpdateItemsTop();
                r.UpdateMilestoneItemsIndicators();
            }

            UpdateMilestoneGlobalItems();
        }

        /// <summary>
        /// Places the visible global line milestones. Non-LineGlobal shapes go just below the last
        /// row, half a bottom border weight lower, and their labels are refreshed. The indicator
        /// spans from the calendar bottom to the last row bottom, minus the indicator's offsets for
        /// LineGlobal. Example: rows ending at 400, calendar bottom 100, offsets 2 and 3 give a 295
        /// pt line.
        /// </summary>
        private void UpdateMilestoneGlobalItems()
        {
            foreach (TimelineItem item in this.Items.Where(i => i.Visible && i.MilestoneLineGlobal))
            {
                float offsetH = 0;
                float offsetFoot = 0;

                if (item.ShapeType != ShapeType.LineGlobal)
                {
                    item.Shape.Top = Rows.Last().Bottom + (this.BottomBorderWeight / 2);
                    ((TimelineLabel)item.TimelineDynObjLabel).UpdateRects();

                    if (item.HasText)
                    {
                        ((TimelineLabel)item.TimelineDynObjLabel).UpdateMilestoneGlobalLayer();
                    }
                }
                else
                {
                    XmlElement xElement = (XmlElement) this.Layout.CalendarElements[item.ShapeType].SelectSingleNode("indicator");
                    offsetH = FileHelpers.ParseFloat(xElement.GetAttribute("offset1"), 0);
                    offsetFoot = FileHelpers.ParseFloat(xElement.GetAttribute("offset2"), 0);
                }

                float height = Rows.Last().Bottom - this.Calendar.Bottom - offsetH - offsetFoot;
                item.Indicator.SetHeight(height);
            }
        }

        /// <summary>
        /// Rebuilds only the row lines, then regroups and restacks.
        /// </summary>
        public void UpdateRowBorders()
        {
            BackupAndRestoreDefaultShapes(() =>
            {
                try
                {
                    CleanShapes(ObjectType.RowBorder);
                    CreateRowBorders();
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                AddQueuedShapes();
                OrderShapes();
            });
        }

        /// <summary>
        /// Stores the group size on the data shape in the invariant culture. Failures are ignored
        /// on purpose and not logged.
        /// </summary>
        private void UpdateSizeTags()
        {
            if (Shape == null || Data == null)
                return;

            Tags tags = null;

            try
            {
                tags = Data.Tags;
                tags.Add("rendavo_timeline_width", this.Shape.Width.ToString(CultureInfo.InvariantCulture));
                tags.Add("rendavo_timeline_height", this.Shape.Height.ToString(CultureInfo.InvariantCulture));
            }
            catch
            {
                // Do not log this error
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Refreshes names, text and geometry of every row's text shapes.
        /// </summary>
        public void UpdateTimelineTexts()
        {
            foreach (TimelineRow row in this.Rows)
            {
                this.UpdateTimelineTexts(row);
            }
        }

        /// <summary>
        /// Renames text shapes to the rendavo_&lt;column&gt;_&lt;id&gt; scheme that FindShapes
        /// expects, then refreshes the text and the column geometry.
        /// </summary>
        public void UpdateTimelineTexts(TimelineRow row)
        {
            // Every visible column with an existing text shape gets its name corrected, its text
            // refreshed (calendar column excepted), and its left and width set from the column.
            foreach (TimelineColumn column in this.Columns.Values)
            {
                XmlElement xGeneralShape;
                xGeneralShape = this.Layout.GetColumn(column.Type);

                if (column.Visible)
                {
                    TimelineText textObj = row.Texts[column.Type];

                    if (textObj.Shape != null)
                    {
                        // In der Sektion wird auch die Automatische Bennenung der von Columns aktiven neu erzeugenden Shapes durchgeführt.
                        // Das ist hier aber nicht der Fall. Da der Start hier ein anderer ist und das Shape bereits erzeugt wurde
                        // muss die Namesbennung hier nochmal nachgeholt werden.

                        string name = "rendavo_" + column.Type.ToString().ToLowerInvariant() + "_" + textObj.Id;

                        if (textObj.Shape.Name != name)
                        {
                            textObj.Shape.Name = name;
                        }
                        
                        if (column != CalendarColumn)
                        {
                            UpdateTimelineText(textObj);
                        }

                        textObj.Shape.SetLeft(column.Left);
                        textObj.Shape.SetWidth(column.Width);
                    }
                }
            }
        }

        /// <summary>
        /// Refills the text, reapplies the column's bullet format and autosizes, in the same steps
        /// CreateTimelineTexts uses for new shapes.
        /// </summary>
        public void UpdateTimelineText(TimelineText textObj)
        {
            XmlElement shape = this.Layout.GetColumn(textObj.Column.Type);
            textObj.UpdateText();
            TimelineFormatHelpers.FormatBulletFormat(textObj.Shape, (XmlElement)shape.SelectSingleNode("bulletformat"));
            textObj.AutoSize();
        }

        /// <summary>
        /// Reapplies row shading to existing text shapes. Unlike CreateTimelineTexts, rows that are
        /// not shaded get the column's plain fill back, so turning shading off, or moving a row to
        /// the other parity, is undone visually.
        /// </summary>
        public void UpdateRowsShade()
        {
            foreach (TimelineColumn column in this.Columns.Values)
            {
                foreach (TimelineRow row in this.Rows)
                {
                    if (column.Visible)
                    {
                        TimelineText textObj = row.Texts[column.Type];

                        if (textObj.Shape != null)
                        {
                            XmlElement xGeneralColumn = this.Layout.GetColumn(column.Type);
                            XmlElement xFill = null;

                            if (xGeneralColumn != null) {
                                xFill = xGeneralColumn.SelectSingleNode("./fill") as XmlElement;
                            }

                            if (row.RowShade)
                            {
                                XmlElement xRowShades = (XmlElement)xGeneralColumn.SelectSingleNode("./rowshades");

                                if (xRowShades != null)
                                {
                                    if (xRowShades.HasAttribute("foreColor"))
                                    {
                                        xRowShades = XmlHelpers.MergeSpecialCloned(Layout.Standard, xRowShades, "fill");
                                    }
                                    else
                                    {
                                        xRowShades = XmlHelpers.MergeXmlElementsCloned(Layout.Standard, xRowShades);
                                    }
                                }
                                else
                                {
                                    // Standard Wert nehmen
                                    xRowShades = this.Layout.RowShades;
                                }

                                TimelineFormatHelpers.FormatElement(textObj.Shape, xRowShades, 0f, 0f);

                                // Das Spezielle muss ggf nacheträglich überschrieben werden

                                if (row.XmlElement.HasAttribute("shadespalette"))
                                {
                                    FillFormat fill = textObj.Shape.Fill;
                                    ColorFormat cf = fill.ForeColor;
                                    telteZo.Helpers.FormatHelpers.AssignColor(cf, row.Color.Value, null);
                                    Marshal.ReleaseComObject(cf);
                                    Marshal.ReleaseComObject(fill);
                                }
                            }
                            else if (this.Settings.ShadeAlternateRows)
                            {
                                XmlElement xRowShades = (XmlElement)xGeneralColumn.SelectSingleNode("./altrowshades");

                                if (xRowShades != null)
                                {
                                    if (xRowShades.HasAttribute("foreColor"))
                                    {
                                        xRowShades = XmlHelpers.MergeSpecialCloned(Layout.Standard, xRowShades, "fill");
                                    }
                                    else
                                    {
                                        xRowShades = XmlHelpers.MergeXmlElementsCloned(Layout.Standard, xRowShades);
                                    }
                                }
                                else
                                {
                                    // Standard Wert nehmen
                                    xRowShades = this.Layout.AltRowShades;
                                }

                                int numOffset = this.Settings.FirstRowShade ? 0 : 1;

                                // Same parity rule as in CreateTimelineTexts. Example:
                                // FirstRowShade off and index 2 give 3, which is odd, so the plain
                                // fill is used.
                                if (((this.Rows.FindIndex(x => x == row)) + numOffset) % 2 == 0) {
                                    TimelineFormatHelpers.FormatElement(textObj.Shape, xRowShades, 0f, 0f);
                                } else {
                                    TimelineFormatHelpers.FormatFill(textObj.Shape, xFill);
                                }
                            } else 
                            {
                                TimelineFormatHelpers.FormatFill(textObj.Shape, xFill);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes row layers, optionally refreshes texts, and sets each row's top and height. The
        /// calendar column's text margins serve as padding, and the first and last rows get the
        /// weekend-shade offsets as extra space. In Distribute mode the spare canvas height is then
        /// shared evenly among rows. Row shading is reapplied at the end.
        /// </summary>
        public void CalculateTimelineRows(bool updateTexts = true)
        {
            this.CalculateTimelineItemOverlap();

            if (updateTexts) {
                UpdateTimelineTexts();
            }

            float padTop = 0f, padBottom = 0f;

            XmlElement xGeneralShape = (XmlElement)this.Layout.GetColumn(ColumnType.Calendar);
            XmlElement xTextframe = (XmlElement)xGeneralShape.SelectSingleNode("textframe");

            if (xTextframe != null)
            {
                padTop = FileHelpers.ParseFloat(xTextframe.GetAttribute("marginTop"));
                padBottom = FileHelpers.ParseFloat(xTextframe.GetAttribute("marginBottom"));
            }

            float offsetH = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset1"));
            float offsetFoot = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset2"));

            foreach (TimelineRow row in Rows)
            {
                row.UpdateTop();

                float eTH = row == this.Rows.First() ? offsetH : 0f;
                float eTF = row == this.Rows.Last() ? offsetFoot : 0f;
                row.UpdateHeight(0, padTop, padBottom, eTH, eTF);
            }

            // Without Distribute the canvas only grows, to reach the last row, and never shrinks
            // below the group height.
            if (!this.Settings.Distribute)
            {
                this.Canvas.Height = Math.Max(Height, Rows.Last().Bottom - this.Top);
            }

            #region Proportional in Canvas verteilen falls Distribute ausgewählt wurde
            if (this.Settings.Distribute)
            {
                // The fixed part above the rows is the lowest label bottom of in-range shades and
                // global milestones.
                float staticHeight = 0f;

                foreach (TimelineShade shade in this.Shades.Where(i => i.End > this.Settings.Start && i.Start < this.Settings.End && i.HasText).ToList())
                {
                    staticHeight = Math.Max(staticHeight, shade.LabelTop + shade.LabelHeight);
                }

                foreach (TimelineItem milestoneItem in this.Items.Where(i => i.Start > this.Settings.Start && i.Start < this.Settings.End && i.MilestoneGlobal).ToList())
                {
                    float absTop = milestoneItem.HasText ? milestoneItem.LabelTop + milestoneItem.LabelHeight : 0f;

                    staticHeight = Math.Max(staticHeight, milestoneItem.Height + absTop);
                }

                float rowHeightDyn = 0;
                float rowHeightStat = 0;

                // Row content height is the tallest visible text shape in each row, or the raw row
                // height when only the calendar is visible.
                if (Columns.Values.Any(c => c.Type != ColumnType.Calendar && c.Visible))
                {
                    foreach (TimelineRow row in Rows)
                    {
                        rowHeightStat += row.Texts.Values.Where(t => t.Column.Visible).Max(t => t.Shape.Height);
                    }
                }
                else
                {
                    foreach (TimelineRow row in Rows)
                    {
                        rowHeightStat += row.HeightRaw;
                    }
                }

                // Example: canvas 500, fixed 40, header 60 and three rows of 100 give a total of
                // 400, so each row gets 33.3 pt more. A negative difference instead enlarges the
                // canvas by the shortfall.
                float totalHeight = staticHeight + Math.Max(Calendar.Height, HeadingHeight) + rowHeightStat;
                float canvasDiff = Canvas.Height - totalHeight;

                if (canvasDiff > 0)
                {
                    rowHeightDyn = canvasDiff / Rows.Count;
                }
                else
                {
                    this.Canvas.Height -= canvasDiff;
                }

                foreach (TimelineRow row in Rows)
                {
                    row.UpdateTop();

                    float rowOffsetH = row == this.Rows.First() ? offsetH : 0f;
                    float rowOffsetFoot = row == this.Rows.Last() ? offsetFoot : 0f;

                    row.UpdateHeight(rowHeightDyn, padTop, padBottom, rowOffsetH, rowOffsetFoot);
                }
            }
            #endregion

            UpdateRowsShade();
        }

        /// <summary>
        /// Updates the height of vertical separator lines and shades in timeline main Group
        /// based on row heights and on calendar height
        /// </summary>
        private void UpdateSeparatorsHeight()
        {
            // Collects the new height for each kind of vertical shape, then sets them all in one
            // pass over the group. Only heights change; tops stay where the shapes were drawn.
            Dictionary<ObjectType, float> changes = new Dictionary<ObjectType, float>();

            if (this.Settings.Calendar.SeparatorsType == SeparatorsType.Auto && this.Calendar.VisibleCalendarRows.Count > 0)
            {
                SeparatorsType cType = (SeparatorsType)this.Calendar.VisibleCalendarRows.Max(r => (int)r.PeriodType);
            }

            float offsetH = 0, offsetFoot = 0;
            XmlElement xSeparatorsSource = Layout.CalendarSeparatorsStandard;

            if (xSeparatorsSource != null)
            {
                offsetH = Layout.GetOffset(xSeparatorsSource, 1);
                offsetFoot = Layout.GetOffset(xSeparatorsSource, 2);
            }

            // Height from the calendar bottom plus offset1 to the last row bottom minus offset2.
            // Example: 400 − 3 − (100 + 2) = 295.
            float separatorHeight = Rows.Last().Top + Rows.Last().Height - offsetFoot - (Calendar.Bottom + offsetH);
            changes.Add(ObjectType.Separator, separatorHeight);

            #region Wenn ein Holidays oder Shaded Weekend angezeigt werden
            // Weekend and period shades share the weekend-shade offsets.
            if (this.Settings.Calendar.WeekendFormatType == WeekendFormatType.Shaded || (Layout.AltPeriodShades != null && this.Settings.ShadeAlternatePeriods))
            {
                offsetH = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset1"));
                offsetFoot = FileHelpers.ParseFloat(Layout.CalendarWeekendShades.GetAttribute("offset2"));

                separatorHeight = Rows.Last().Top + Rows.Last().Height - offsetFoot - (Calendar.Bottom + offsetH);

                if (this.Settings.Calendar.WeekendFormatType == WeekendFormatType.Shaded)
                {
                    if (!changes.ContainsKey(ObjectType.Weekend))
                    {
                        changes.Add(ObjectType.Weekend, separatorHeight);
                    }
                }

                if (Layout.AltPeriodShades != null && this.Settings.ShadeAlternatePeriods)
                {
                    if (!changes.ContainsKey(ObjectType.PeriodShade))
                    {
                        changes.Add(ObjectType.PeriodShade, separatorHeight);
                    }
                }
            }
            #endregion

            if (this.Settings.Calendar.HolidaysShow)
            {
                offsetH = FileHelpers.ParseFloat(Layout.CalendarHolidayShades.GetAttribute("offset1"));
                offsetFoot = FileHelpers.ParseFloat(Layout.CalendarHolidayShades.GetAttribute("offset2"));
                
                separatorHeight = Rows.Last().Top + Rows.Last().Height - offsetFoot - (Calendar.Bottom + offsetH);
                changes.Add(ObjectType.Holiday, separatorHeight);
            }

            SetSeparatorsHeight(changes);
        }

        /// <summary>
        /// Each call brings its shapes to the front, so the later calls end up on top. From back to
        /// front: period shades, interval shades, inner row lines, weekends, holidays, separators,
        /// other row lines, column lines, heading borders, calendar periods, calendar borders,
        /// timeline borders, and finally the items.
        /// </summary>
        public void OrderShapes()
        {
            // Shades ganz vorne
            ShapesToFront(ObjectType.PeriodShade);
            ShapesToFront(ObjectType.IntervalShade);
            ShapesRowInnerBorderToFront(true);

            if (this.Settings.Calendar.WeekendFormatType == WeekendFormatType.Shaded)
            {
                ShapesToFront(ObjectType.Weekend);
            }

            if (this.Settings.Calendar.HolidaysShow)
            {
                ShapesToFront(ObjectType.Holiday);
            }

            // Gitter leicht nach hinten

            ShapesToFront(ObjectType.Separator);
            ShapesRowInnerBorderToFront(false);
            ShapesToFront(ObjectType.ColumnBorder);

            // Items klemmen sich zwischen Gitter und Kopfzeile

            ShapesToFront(ObjectType.Heading);
            ShapesToFront(ObjectType.CalendarPeriod);
            ShapesToFront(ObjectType.CalendarBorder);
            ShapesToFront(ObjectType.TimelineBorder);

            OrderItems();
        }

        /// <summary>
        /// Brings every group member of one kind to the front, tested by name. A failure on one
        /// shape is logged and the loop continues.
        /// </summary>
        private void ShapesToFront(ObjectType type)
        {
            if (Shape != null)
            {
                GroupShapes gs = Shape.GroupItems;

                for (int i = gs.Count; i > 0; i--)
                {
                    Shape s = null;

                    try
                    {
                        s = gs[i];

                        if (IsShapeType(s, type))
                        {
                            s.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (s != null)
                            Marshal.ReleaseComObject(s);
                    }
                }

                Marshal.ReleaseComObject(gs);
            }
        }

        /// <summary>
        /// Deletes group members of one kind, iterating backwards because deletions shift indexes.
        /// s is cleared after deleting so the finally block does not release it a second time.
        /// </summary>
        public void CleanShapes(ObjectType type)
        {
            if (Shape != null)
            {
                GroupShapes gs = Shape.GroupItems;

                for (int i = gs.Count; i > 0; i--)
                {
                    Shape s = null;

                    try
                    {
                        s = gs[i];

                        if (IsShapeType(s, type))
                        {
                            TimelineWizard.DeleteAndReleaseShape(s);
                            s = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (s != null)
                            Marshal.ReleaseComObject(s);
                    }
                }

                Marshal.ReleaseComObject(gs);
            }
        }

        /// <summary>
        /// Sets the height of every group member of one kind.
        /// </summary>
        public void SetSeparatorsHeight(ObjectType type, float height)
        {
            if (Shape != null)
            {
                GroupShapes gs = Shape.GroupItems;

                for (int i = gs.Count; i > 0; i--)
                {
                    Shape s = null;

                    try
                    {
                        s = gs[i];

                        if (IsShapeType(s, type))
                        {
                            s.Height = height;
                            Marshal.ReleaseComObject(s);
                            s = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (s != null)
                            Marshal.ReleaseComObject(s);
                    }
                }

                Marshal.ReleaseComObject(gs);
            }
        }

        /// <summary>
        /// Resizes each group member to the height of the first kind it matches. After a match s is
        /// null, and IsShapeType(null) returns false, so later kinds are skipped for that shape.
        /// </summary>
        public void SetSeparatorsHeight(Dictionary<ObjectType, float> dic)
        {
            if (Shape != null)
            {
                GroupShapes gs = Shape.GroupItems;

                for (int i = gs.Count; i > 0; i--)
                {
                    Shape s = null;

                    try
                    {
                        s = gs[i];

                        foreach (ObjectType type in dic.Keys)
                        {
                            if (IsShapeType(s, type))
                            {
                                float height = dic[type];
                                s.SetHeight(height);
                                Marshal.ReleaseComObject(s);
                                s = null;
                                continue;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (s != null)
                            Marshal.ReleaseComObject(s);
                    }
                }

                Marshal.ReleaseComObject(gs);
            }
        }

        /// <summary>
        /// Sets the ZOrder of row rules
        /// </summary>
        public void ShapesRowInnerBorderToFront(bool inner)
        {
            // inner true brings the inner row lines forward; false brings the top, bottom and user
            // row lines.
            if (Shape != null)
            {
                GroupShapes gs = Shape.GroupItems;

                for (int i = gs.Count; i > 0; i--)
                {
                    Shape s = null;

                    try
                    {
                        s = gs[i];

                        if (IsShapeType(s, ObjectType.RowBorder))
                        {   
                            if (inner == s.Name.Contains("rendavo_inner_rowborder_"))
                            {
                                s.ZOrder(MsoZOrderCmd.msoBringToFront);
                            }

                            Marshal.ReleaseComObject(s);
                            s = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (s != null)
                            Marshal.ReleaseComObject(s);
                    }
                }

                Marshal.ReleaseComObject(gs);
            }
        }

        /// <summary>
        /// Checks if a shape is of a certain type
        /// </summary>
        private bool IsShapeType(Shape shp, ObjectType type)
        {
            // Never operate Data and Canvas, they are on background

            if (shp == null || shp == Data || shp == Canvas)
                return false;

            // Kinds are recognised only by the name patterns their creators use. Heading matches
            // heading borders, not heading shapes, and TimelineBorder also covers the bottom
            // calendar and heading borders.
            string name = shp.Name;

            switch (type)
            {
                case ObjectType.Separator:
                    return (name.EndsWith("_separator"));
                case ObjectType.Weekend:
                    return (name.EndsWith("_weekend"));
                case ObjectType.Holiday:
                    return (name.EndsWith("_holiday"));
                case ObjectType.RowBorder:
                    return (name.Contains("_rowborder_"));
                case ObjectType.ColumnBorder:
                    return (name.EndsWith("_columnborder"));
                case ObjectType.TimelineBorder:
                    return (name.EndsWith("_timelineborder") || name.Equals("rendavo_bottom_calendarborder") || name.Equals("rendavo_bottom_headingborder"));
                case ObjectType.Item:
                    return (name.StartsWith("rendavo_item"));
                case ObjectType.IntervalShade:
                    return (name.StartsWith("rendavo_intervalshade"));
                case ObjectType.Heading:
                    return (name.EndsWith("_headingborder"));
                case ObjectType.CalendarBorder:
                    return (name.EndsWith("_calendarborder"));
                case ObjectType.CalendarPeriod:
                    return (name.StartsWith("rendavo_period_"));
                case ObjectType.PeriodShade:
                    return (name.EndsWith("_periodshade"));
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves the entire timeline items by a number of days
        /// </summary>
        public void MoveProject(int days)
        {
            // Only scheduled items and shades move, through TimelineHelpers.AddDays with the
            // settings. Milestones move only their start. Nothing is redrawn here.
            foreach (TimelineItem item in this.Items.Where(i => i.Start != DateTime.MinValue).OrderBy(i => i.Start))
            {
                item.Start = TimelineHelpers.AddDays(item.Start, days, this.Settings);

                if (!item.Milestone)
                {
                    item.End = TimelineHelpers.AddDays(item.End, days, this.Settings);
                }
            }

            foreach (TimelineShade shade in this.Shades.Where(i => i.Start != DateTime.MinValue).OrderBy(i => i.Start))
            {
                shade.Start = TimelineHelpers.AddDays(shade.Start, days, this.Settings);
                shade.End = TimelineHelpers.AddDays(shade.End, days, this.Settings);
            }
        }

        /// <summary>
        /// Records the chosen layout on projectplan. ReadXml reads it on the next load.
        /// </summary>
        public void SetLayoutId(string id)
        {
            ((XmlElement) XmlDocument.SelectSingleNode("/rendavo/projectplan")).SetAttribute("layoutId", id);
        }

        /// <summary>
        /// Captures default colors of scheduled items and shades before a layout change.
        /// SetColorDefault reapplies them afterwards.
        /// </summary>
        public void GetColorDefault()
        {
            foreach (TimelineItem item in this.Items.Where(i => i.Start != DateTime.MinValue).OrderBy(i => i.Start))
            {
                item.GetColorDefault();
            }

            foreach (TimelineShade item in this.Shades.Where(i => i.Start != DateTime.MinValue).OrderBy(i => i.Start))
            {
                item.GetColorDefault();
            }
        }

        /// <summary>
        /// Counterpart of GetColorDefault, run after the new layout is loaded.
        /// </summary>
        public void SetColorDefault()
        {
			// Layout anpassen
			
	        foreach (TimelineItem item in this.Items.Where(i => i.Start != DateTime.MinValue).OrderBy(i => i.Start))
	        {
		        item.SetColorDefault();
	        }

	        foreach (TimelineShade item in this.Shades.Where(i => i.Start != DateTime.MinValue).OrderBy(i => i.Start))
	        {
		        item.SetColorDefault();
	        }
        }

        /// <summary>
        /// Restacks items row by row: milestone indicators first, then timespans by layer and
        /// start, then milestones. The later ones end up on top, so milestones cover bars and
        /// higher layers cover lower ones. Errors are logged.
        /// </summary>
        private void OrderItems()
        {
            try
            {
                foreach (TimelineRow row in this.Rows)
                {
                    foreach (TimelineItem itm in this.Items.Where(i => i.Visible && i.Row == row && i.MilestoneLine).OrderBy(i => i.Start))
                    {
                        if (itm.Indicator != null)
                        {
                            itm.Indicator.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                    }
                }

                foreach (TimelineRow row in this.Rows)
                {
                    foreach (TimelineItem itm in this.Items.Where(i => i.Visible && i.Row == row && i.Timespan).OrderBy(i => i.Layer).ThenBy(i => i.Start))
                    {
                        if (itm.Shape != null)
                        {
                            itm.Shape.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                    }
                }

                foreach (TimelineRow row in this.Rows)
                {
                    foreach (TimelineItem itm in this.Items.Where(i => i.Visible && i.Row == row && i.Milestone).OrderBy(i => i.Start))
                    {
                        if (itm.Shape != null)
                        {
                            itm.Shape.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// With keepStyle the current look is only marked as kept. Otherwise the current style is
        /// assigned, which clears the keep flag, the layout is reloaded with its colors, and
        /// everything is redrawn. DoEvents lets the wait cursor show first.
        /// </summary>
        public void ApplyStyle(bool keepStyle)
		{
            if (keepStyle)
            {
                KeepStyle = true;
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();

                this.Style = StyleManager.GetStyle(false);
                this.ResetLayout();
                this.Update();

                Cursor.Current = Cursors.Default;
            }
		}

        /// <summary>
        /// Clears the text of every hidden column in every row.
        /// </summary>
        public void CleanColumnsTexts()
        {
            foreach(TimelineColumn column in Columns.Values) {
                foreach(TimelineRow row in Rows) {
                    if (!column.Visible) {
                        row.Texts[column.Type].Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a redraw so the presentation's default shape and line formatting survives the
        /// FormatDefault* calls inside. The outermost call adds a hidden rectangle and a hidden
        /// line off the slide before the action. New shapes take the current defaults, so these
        /// dummies carry the defaults as they were. Afterwards they are made the defaults again and
        /// deleted.
        /// </summary>
        public void BackupAndRestoreDefaultShapes(Action action)
        {
            this.backupAndRestoreDepth++;

            DocumentWindow window = null;
            Selection selection = null;
            SlideRange sldRange = null;
            Slide sld = null;
            Shapes shapes = null;
            Shape sDummy = null;
            Shape lDummy = null;

            // Nested calls skip the dummies and only run the action, so they are never created
            // twice.
            if (this.backupAndRestoreDepth == 1)
            {
                try
                {
                    window = PowerPointHelpers.PptApp.ActiveWindow;
                    selection = window.Selection;
                    sldRange = selection.SlideRange;
                    sld = sldRange[1];
                    shapes = sld.Shapes;

                    sDummy = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, -10f, -10f, 10f, 10f);
                    sDummy.Name = "rendavo_timeline_defaultshape";
                    sDummy.Visible = MsoTriState.msoFalse;
                    lDummy = shapes.AddLine(-20f, -20f, -10f, -10f);
                    lDummy.Name = "rendavo_timeline_defaultline";
                    lDummy.Visible = MsoTriState.msoFalse;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (shapes != null)
                        Marshal.ReleaseComObject(shapes);
                    if (sld != null)
                        Marshal.ReleaseComObject(sld);
                    if (sldRange != null)
                        Marshal.ReleaseComObject(sldRange);
                    if (selection != null)
                        Marshal.ReleaseComObject(selection);
                    if (window != null)
                        Marshal.ReleaseComObject(window);
                }
            }

            try
            {
                action();
            }
            finally
            {
                // The defaults are restored even when the action throws.
                if (this.backupAndRestoreDepth == 1)
                {
                    RestoreDefaultShape(lDummy);
                    RestoreDefaultShape(sDummy);
                }
            }

            this.backupAndRestoreDepth--;
        }

        /// <summary>
        /// Applies the dummy's formatting as the new default and deletes it. A failure while
        /// applying is logged, and the dummy is deleted anyway.
        /// </summary>
        private void RestoreDefaultShape(Shape shp)
        {
            if (shp == null)
            {
                return;
            }

            try
            {
                shp.SetShapesDefaultProperties();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            TimelineWizard.DeleteAndReleaseShape(shp);
        }

        /// <summary>
        /// Takes the heavier of the bottom timeline border and the last row's bottom border, or 0
        /// when neither exists. At least one row must exist.
        /// </summary>
        public void UpdateBottomBorderWeight()
        {
            this.BottomBorderWeight = 0;
            Shape bTl = this.FindShape("rendavo_bottom_timelineborder");

            if (bTl != null)
            {
                LineFormat lf = bTl.Line;
                this.BottomBorderWeight = lf.Weight;

                Marshal.ReleaseComObject(lf);
                Marshal.ReleaseComObject(bTl);
            }

            Shape bRl = FindShape("rendavo_bottom_rowborder_" + Rows.Last().Id);

            if (bRl != null)
            {
                LineFormat lf = bRl.Line;
                this.BottomBorderWeight = Math.Max(this.BottomBorderWeight, lf.Weight);

                Marshal.ReleaseComObject(lf);
                Marshal.ReleaseComObject(bRl);
            }
        }

        /// <summary>
        /// Adds a copy of a repeating item for each further repeat date up to until, and returns
        /// how many were made. Dates are computed from the original start each time, so monthly
        /// repeats from 31 Jan give 28/29 Feb, 31 Mar, 30 Apr without drift. Unless first is set, a
        /// positive RepeatCount replaces until with CalculateUntil. Every copy's End is until.
        /// </summary>
        public int CreateRepeatItems(TimelineItem item, bool first = false)
        {
            DateTime until = item.Until;
            int cntEls = 1;

            if (item.Repeat > 0) {
                if (!first && item.RepeatCount > 0)
                {
                    until = item.CalculateUntil();
                }

                DateTime repeatStart = item.Start;

                while (true)
                {
                    switch (item.RepeatPeriod)
                    {
                        case PeriodType.Days:
                            repeatStart = item.Start.AddDays(cntEls * item.Repeat);
                            break;
                        case PeriodType.Weeks:
                            repeatStart = item.Start.AddDays(cntEls * item.Repeat * 7);
                            break;
                        case PeriodType.Months:
                            repeatStart = item.Start.AddMonths(cntEls * item.Repeat);
                            break;
                        case PeriodType.Years:
                            repeatStart = item.Start.AddYears(cntEls * item.Repeat);
                            break;
                        case PeriodType.Quarters:
                            repeatStart = item.Start.AddMonths(cntEls * item.Repeat * 3);
                            break;
                        default:
                            break;
                    }

                    // The default case leaves repeatStart at Start, and Start never passes until, so an
                    // unlisted period type would loop forever.
                    if (repeatStart > until)
                    {
                        break;
                    }

                    // Copies are real XML-backed items with the source's properties, marked as
                    // repeated with the source id.
                    TimelineDynamicObject wItem = this.CreateDynamicObjectFromSrc(item);
                    wItem.Start = repeatStart;
                    wItem.End = until;
                    wItem.Repeated = true;
                    wItem.RepeatId = item.Id;
                    wItem.MilestonePosition = item.MilestonePosition;
                    this.Items.Add((TimelineItem)wItem);

                    cntEls += 1;
                }
            }

            return cntEls - 1;
        }

        /// <summary>
        /// Realigns a month, quarter or year series to RepeatAnchor. Multi-day items and items
        /// already starting on the anchor are skipped. The series entry within 10 days of the
        /// anchor is moved onto it. Earlier entries get anchor minus n periods while they stay
        /// after Start − 5 days, and later ones anchor plus n periods while they stay before Until
        /// + 5 days. Example: monthly from 1 Jan with anchor 3 Mar gives 3 Jan, 3 Feb, 3 Mar, 3
        /// Apr….
        /// </summary>
        public void UpdateRepeatItems(TimelineItem itemBase)
        {
            if (itemBase.MultiDays)
            {
                return;
            }

            if (itemBase.Start == itemBase.RepeatAnchor)
            {
                return;
            }

            var cronology = Items.Where(j => j.Start != DateTime.MinValue && j.Milestone && ((j.Repeated && j.RepeatId == itemBase.Id) || j.Id == itemBase.Id)).OrderBy(j => j.Start).ToList();
            int j3 = 0;

            foreach (TimelineItem currentItem in cronology)
            {
                if (Math.Abs((currentItem.Start - itemBase.RepeatAnchor).Days) < 10)
                {
                    break;
                }

                j3++;
            }

            // Without an entry near the anchor, nothing is changed.
            if (j3 >= cronology.Count)
            {
                return;
            }

            cronology[j3].Start = itemBase.RepeatAnchor;

            int cntEls = 1;
            DateTime boundary = itemBase.Start;
            boundary = itemBase.Start.AddDays(-5);

            DateTime start = itemBase.RepeatAnchor;
            DateTime newDate = start;
            
            while (true)
            {
                switch (itemBase.RepeatPeriod)
                {
                    case PeriodType.Months:
                        newDate = start.AddMonths(-(cntEls * itemBase.Repeat));
                        break;
                    case PeriodType.Years:
                        newDate = start.AddYears(-(cntEls * itemBase.Repeat));
                        break;
                    case PeriodType.Quarters:
                        newDate = start.AddMonths(-(cntEls * itemBase.Repeat * 3));
                        break;
                    default:
                        break;
                }

                if (newDate < boundary || j3 - cntEls < 0)
                {
                    break;
                }

                cronology[j3 - cntEls].Start = newDate;
                cntEls++;
            }

            cntEls = 1;
            boundary = itemBase.RepeatAnchor;
            boundary = itemBase.Until.AddDays(5);

            start = itemBase.RepeatAnchor;
            newDate = start;

            while (true)
            {
                switch (itemBase.RepeatPeriod)
                {
                    case PeriodType.Months:
                        newDate = start.AddMonths(cntEls * itemBase.Repeat);
                        break;
                    case PeriodType.Years:
                        newDate = start.AddYears(cntEls * itemBase.Repeat);
                        break;
                    case PeriodType.Quarters:
                        newDate = start.AddMonths(cntEls * itemBase.Repeat * 3);
                        break;
                    default:
                        break;
                }

                if (newDate > boundary || cronology.Count <= j3 + cntEls)
                {
                    break;
                }

                cronology[j3 + cntEls].Start = newDate;
                cntEls++;
            }
        }

        /// <summary>
        /// Creates a new item in the same row, copying the label alignment and position, or a new
        /// shade, and copies dates, color, repeat data, positions and label settings into it. A
        /// milestone copy takes Until as End. Other types return null. The copy is not added to
        /// Items or Shades, and it starts with no move or drag in progress.
        /// </summary>
        public TimelineDynamicObject CreateDynamicObjectFromSrc(TimelineDynamicObject objSrc)
        {
            TimelineDynamicObject objTarget = null;

            if (objSrc is TimelineItem)
            {
                TimelineItem iItem = (TimelineItem)objSrc;
                objTarget = this.CreateItem(iItem.RowId);
                ((TimelineItem)objTarget).Row = iItem.Row;

                objTarget.TimelineDynObjLabel.TextAlignment = iItem.TimelineDynObjLabel.TextAlignment;
                objTarget.TimelineDynObjLabel.TextPosition = iItem.TimelineDynObjLabel.TextPosition;
            } else if (objSrc is TimelineShade)
            {
                objTarget = this.CreateShade();
            } else
            {
                return objTarget;
            }

            objTarget.Start = objSrc.Start;

            // Ein Milestone benutzt .Until-Property
            objTarget.End = objSrc.Milestone ? objSrc.Until : objSrc.End;

            objTarget.ShapeType = objSrc.ShapeType;

            objTarget.Color = objSrc.Color;
            objTarget.MilestoneLineGlobal = objSrc.MilestoneLineGlobal;
            objTarget.Dashed = objSrc.Dashed;
            objTarget.Repeated = objSrc.Repeated;
            objTarget.Repeat = objSrc.Repeat;
            objTarget.RepeatPeriod = objSrc.RepeatPeriod;
            objTarget.RepeatCount = objSrc.RepeatCount;
            objTarget.RepeatId = objSrc.RepeatId;

            objTarget.RepeatAnchor = objSrc.RepeatAnchor;

            objTarget.StartPosition = objSrc.StartPosition;
            objTarget.EndPosition = objSrc.EndPosition;
            objTarget.CursorPosition = objSrc.CursorPosition;
            objTarget.StartEnter = objSrc.StartEnter;
            objTarget.EndEnter = objSrc.EndEnter;

            objTarget.LabelUseDate = objSrc.LabelUseDate;
            objTarget.DateFormat = objSrc.DateFormat;
            objTarget.Text = objSrc.Text;

            objTarget.IsMove = false;
            objTarget.DragType = DragType.None;

            return objTarget;
        }
    }
}
