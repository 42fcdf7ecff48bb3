/*
 * Shows a borderless floating toolbar over PowerPoint for editing the selected smart elements,
 * placed next to the selection on screen. Show creates window monitors, runs Initialize and shows
 * the form. The Load handler then sizes and places it, and monitor and command bar events call
 * UpdatePosition again while it is visible. Initialize either shows a style selector when the
 * elements carry other styles, or fills the Flow panel through AddColorEdit and the virtual
 * Populate and UpdateValues hooks that subclasses override. ApplyStyle restyles the elements of
 * the selection, slide or presentation, then reruns Initialize, UpdateSize and UpdatePosition.
 * Dispose unhooks the monitor and command bar handlers and disposes the elements.
 */
using DevExpress.Utils.Menu;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Controls;
using telteZo.Modules.SmartElements.Elements;
using telteZo.Monitors;
using telteZo.Resources;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using Res = telteZo.Resources.Modules.SmartElements.SmartElements;

namespace telteZo.Modules.SmartElements.Forms
{
    public partial class SmartElementsBar : Form, ISmartElementsForm
    {
        /// <summary>
        /// Static, so every bar instance shares one resource manager for its captions and tooltips.
        /// </summary>
        protected static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Res));

        /// <summary>
        /// Watches the active document window's handle and raises MdiGetActive, which is routed to
        /// the same reposition handler as scrolling.
        /// </summary>
        private MdiClientMonitor mdiClientMonitor;
        /// <summary>
        /// Raises activation, backstage and move events that toggle Visible or reposition the bar.
        /// It is created in Show and disposed in Dispose.
        /// </summary>
        private PptMonitor pptMonitor;
        /// <summary>
        /// Popup menu attached to StyleWarningButton. Its four items are, by index, the disabled
        /// caption, Selection, Slide and Presentation, and Initialize hides items 2 and 3 by index
        /// for tables.
        /// </summary>
        private DXPopupMenu ApplyMenu;
        private DXMenuItem ApplyTo;
        private DXMenuItem ApplyToSelection;
        private DXMenuItem ApplyToSlide;
        private DXMenuItem ApplyToPresentation;
        /// <summary>
        /// Kept in a field so the same CommandBars object can later be unsubscribed from OnUpdate
        /// in FormClosing and Dispose.
        /// </summary>
        private CommandBars cmdbars;
        /// <summary>
        /// Fallback font sizes that PopulateSizes uses when the XML supplies no usable values.
        /// </summary>
        protected float[] sizes;
        /// <summary>
        /// Bar height in zoomed pixels. UpdateSize also uses it as the width of the logo column at
        /// the right edge.
        /// </summary>
        private int zoomedHeight;
        /// <summary>
        /// Zoomed gap used around the logo and warning button and as extra height under the style
        /// selector.
        /// </summary>
        private int zoomedPadding;

        #region Properties

        /// <summary>
        /// Looked up by name in Controls on each access. The as cast yields null when no control
        /// named "Flow" exists.
        /// </summary>
        public FlowLayoutPanel Flow { get => Controls["Flow"] as FlowLayoutPanel; }
        /// <summary>
        /// Read by AddColorEdit and RedrawColorEdit. The color combo is built only when a subclass
        /// sets this to true.
        /// </summary>
        protected bool ShowColorEdit { get; set; }
        /// <summary>
        /// The elements being edited. Initialize takes the editor XML from the last entry, so it
        /// needs at least one element.
        /// </summary>
        public List<SmartElement> SmartElements { get; set; }
        /// <summary>
        /// While true, the color combo change handlers return at once, so programmatic selection
        /// changes are not written back to the elements.
        /// </summary>
        public bool Updating { get; set; }
        public XmlElement Xml { get; set; }
        /// <summary>
        /// Captured once in the constructor. ApplyStyle assigns this style to elements that are
        /// restyled.
        /// </summary>
        public Style Style { get; private set; }
        public SmartElements Module { get; set; }
        public MdiClassMonitor MdiClassMonitor { get; private set; }
        public bool IsTable { get; set; }

        #endregion

        /// <summary>
        /// Builds the apply-to menu and subscribes to command bar updates. The subscription stays
        /// active until FormClosing or Dispose removes it.
        /// </summary>
        public SmartElementsBar()
        {
            InitializeComponent();
            Style = StyleManager.GetStyle();
            sizes = new float[] { 12, 16, 20, 24, 28, 32, 36, 48 };
            // Sizes are zoomed against this form's handle, so reading Handle here forces the
            // window handle to be created during construction.
            zoomedHeight = UiHelpers.Zoom(30, Handle);
            zoomedPadding = UiHelpers.Zoom(5, Handle);

            // A disabled item that only serves as a caption heading the menu.
            ApplyTo = new DXMenuItem(resources.GetString("ApplyTo_Caption")) { Enabled = false };
            ApplyToSelection = new DXMenuItem(resources.GetString("ApplyToSelection_Caption"), ApplyToSelection_Click);
            ApplyToSlide = new DXMenuItem(resources.GetString("ApplyToSlide_Caption"), ApplyToSlide_Click);
            ApplyToPresentation = new DXMenuItem(resources.GetString("ApplyToPresentation_Caption"), ApplyToPresentation_Click);
            ApplyMenu = new DXPopupMenu();
            ApplyMenu.Items.AddRange(new[] { ApplyTo, ApplyToSelection, ApplyToSlide, ApplyToPresentation });
            // Clicking the warning button opens the apply-to menu, whose items call ApplyStyle
            // with a mode and keepStyle false.
            StyleWarningButton.DropDownControl = ApplyMenu;

            cmdbars = PowerPointHelpers.PptApp.CommandBars;
            // PowerPoint raises OnUpdate frequently as its UI state changes, and each raise
            // repositions the bar through Cmdbars_OnUpdate.
            cmdbars.OnUpdate += Cmdbars_OnUpdate;
        }

        /// <summary>
        /// The handler is removed on close, so a closed bar stops repositioning. Dispose removes it
        /// again for bars that never close.
        /// </summary>
        private void SmartElementsBar_FormClosing(object sender, FormClosingEventArgs e)
        {
            cmdbars.OnUpdate -= Cmdbars_OnUpdate;
        }

        #region Common Rendering

        /// <summary>
        /// Virtual, so subclasses can add work to each command bar update. The base version only
        /// repositions the bar.
        /// </summary>
        protected virtual void Cmdbars_OnUpdate()
        {
            UpdatePosition();
        }

        private void ApplyToPresentation_Click(object sender, EventArgs e)
        {
            ApplyStyle(StyleSelectorMode.Presentation, false);
        }

        private void ApplyToSlide_Click(object sender, EventArgs e)
        {
            ApplyStyle(StyleSelectorMode.Slide, false);
        }

        private void ApplyToSelection_Click(object sender, EventArgs e)
        {
            ApplyStyle(StyleSelectorMode.Selection, false);
        }

        /// <summary>
        /// Initializes the Smart Element editor.
        /// </summary>
        public void Initialize()
        {
            SuspendLayout();
            Flow.SuspendLayout();
            try
            {

                // The style check is skipped when there is no current style, or for tables when
                // the current style provides Tables.xml. In that case the editor is shown straight
                // away with no warning or selector.
                if (Style == null || (IsTable && FileHelpers.LoadXmlDocumentInCurrentStyle("Tables.xml") != null))
                {
                    StyleWarningButton.Visible = false;
                    StyleSelector.Visible = false;
                    Flow.Visible = true;
                    // The last element's XML defines which editor controls and colors appear.
                    Xml = SmartElements[SmartElements.Count - 1].Xml;
                    AddColorEdit();
                    Populate();
                    UpdateValues();
                    return;
                }

                // Collects the distinct non-blank style ids of the elements. For example, ids "A",
                // "A" and "" give the list ["A"].
                var styles = SmartElements.Where(e => !string.IsNullOrWhiteSpace(e.StyleId)).Select(e => e.StyleId).Distinct().ToList();
                var keepStyle = SmartElements.All(e => e.KeepStyle);
                // A warning applies when the elements mix styles or share one that differs from
                // the current style. ["A","B"] warns, ["A"] with current id "A" does not, and an
                // empty list does not.
                var styleWarning = styles.Count > 1 || (styles.Count == 1 && Style.Id != styles[0]);
                // If every element has KeepStyle set, the selector is skipped and only the warning
                // button shows.
                if (!keepStyle && styleWarning)
                {
                    // One name per distinct style id, blank ids included, so the selector lists
                    // every style found on the elements.
                    var styleNames = SmartElements.DistinctBy(e => e.StyleId).Select(e => e.StyleName).ToList();
                    StyleSelector.Initialize(styleNames, Style.Name, IsTable);
                    StyleSelector.Visible = true;
                    Flow.Visible = false;
                    StyleWarningButton.Visible = false;
                }
                else
                {
                    // The warning button is shown only when styles differ. The next two lines hide
                    // the Slide and Presentation menu items for tables, so tables can only be
                    // restyled through Selection.
                    StyleWarningButton.Visible = styleWarning;
                    ((DXSubMenuItem)ApplyMenu).Items[2].Visible = !IsTable;
                    ((DXSubMenuItem)ApplyMenu).Items[3].Visible = !IsTable;
                    StyleSelector.Visible = false;
                    Flow.Visible = true;
                    Xml = SmartElements[SmartElements.Count - 1].Xml;
                    AddColorEdit();
                    Populate();
                    UpdateValues();
                }
            }
            finally
            {
                // Layout is resumed without layout and then performed explicitly, so one pass
                // covers the panel and the form after every control change.
                Flow.ResumeLayout(false);
                ResumeLayout(false);
                Flow.PerformLayout();
                PerformLayout();
            }
        }

        /// <summary>
        /// The selector reports the scope and the keep-style choice the user made. Both go straight
        /// to ApplyStyle.
        /// </summary>
        private void StyleSelector_StyleSelected(object sender, StyleSelectedEventArgs e)
        {
            ApplyStyle(e.Mode, e.KeepStyle);
        }

        /// <summary>
        /// Gathers elements for the chosen scope, then either marks them KeepStyle or reformats
        /// them with the current Style. Afterwards it rebuilds and replaces the bar.
        /// </summary>
        private void ApplyStyle(StyleSelectorMode mode, bool keepStyle)
        {
            var objects = new List<SmartElement>();
            switch (mode)
            {
                case StyleSelectorMode.Slide:
                    var window = PowerPointHelpers.PptApp.ActiveWindow;
                    var selection = window.Selection;
                    var range = selection.SlideRange;
                    // COM collections are 1-based, so this is the first slide in the window's
                    // selection.
                    var slide = range[1];
                    var shapes = slide.Shapes;
                    objects = Modules.SmartElements.SmartElements.GetSmartElements(shapes);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                    break;
                case StyleSelectorMode.Presentation:
                    var presentation = PowerPointHelpers.PptApp.ActivePresentation;
                    var slides = presentation.Slides;
                    // Every shape on every slide is checked. Shapes with no smart element are
                    // released at once, and the rest stay referenced by their element until it is
                    // disposed below.
                    foreach (Slide s in slides)
                    {
                        var shps = s.Shapes;
                        foreach (Shape shp in shps)
                        {
                            var h = Modules.SmartElements.SmartElements.GetSmartElement(shp);
                            if (h == null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                                continue;
                            }
                            objects.Add(h);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(s);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                    break;
                case StyleSelectorMode.Selection:
                default:
                    // In Selection mode the list is the bar's own SmartElements, so the dispose
                    // loop below leaves them to the bar.
                    objects = SmartElements;
                    break;
            }
            // DoEvents lets the wait cursor appear before the long formatting loop starts.
            Cursor.Current = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();
            // With keepStyle the elements only get the flag, so a later Initialize sees
            // All(KeepStyle) and shows no selector.
            if (keepStyle)
            {
                foreach (var o in objects)
                {
                    o.KeepStyle = true;
                }
            }
            else
            {
                foreach (var o in objects)
                {
                    // Table elements only take the new Style object. Other elements need a shape
                    // and fresh XML for their id.
                    if (o.Id == "Table")
                    {
                        o.Style = Style;
                    }
                    else if (o.Shape != null)
                    {
                        var xml = Modules.SmartElements.SmartElements.GetSmartElementXml(o.Id);
                        // When no XML is found for the id, the element is left unchanged and keeps
                        // its old style.
                        if (xml != null)
                        {
                            o.Style = Style;
                            o.Xml = xml;
                            o.SaveXml();
                            o.Format();
                        }
                    }
                }
            }
            foreach (var o in objects)
            {
                // Elements gathered for Slide or Presentation scope are disposed here because they
                // belong to this call. Table elements are skipped.
                if (o.Id != "Table" && !ReferenceEquals(objects, SmartElements))
                {
                    o.Dispose();
                }
            }
            Cursor.Current = Cursors.Default;
            System.Windows.Forms.Application.DoEvents();
            StyleSelector.Visible = false;
            // Rebuilding after restyling makes the style check run again, which now normally picks
            // the editor path. The size and position then follow the new content.
            Initialize();
            UpdateSize();
            UpdatePosition();
        }

        /// <summary>
        /// Populates the Smart Element editor.
        /// </summary>
        public virtual void Populate()
        {
        }

        /// <summary>
        /// Updates the Smart Element editor with actual values.
        /// </summary>
        public virtual void UpdateValues()
        {
        }

        /// <summary>
        /// Locks all controls within the Smart Element editor.
        /// </summary>
        /// <param name="shp">The shape.</param>
        /// <param name="controls">The controls.</param>
        public void LockControls(Shape shp, Control.ControlCollection controls)
        {
            try
            {
                // A null result means the lock state is unknown, and the controls are left
                // unchanged.
                var locked = shp.IsShapeLocked();
                if (locked.HasValue)
                {
                    var unlocked = !locked.Value;
                    foreach (Control c in controls)
                    {
                        // The color combo stays enabled even on locked shapes. Enabled is set only
                        // when it differs, which avoids needless state changes.
                        if (c != ColorEdit && c.Enabled != unlocked)
                        {
                            c.Enabled = unlocked;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Updates the size of the Smart Element editor.
        /// </summary>
        public virtual void UpdateSize()
        {
            // Width is the sum of each visible Flow control plus its left and right margins, plus
            // the panel padding. The warning button and logo each add their width and one padding.
            if (Flow.Visible)
            {
                var width = 0;
                foreach (Control c in Flow.Controls)
                {
                    if (c.Visible)
                    {
                        width += c.Margin.Left + c.Width + c.Margin.Right;
                    }
                }
                width += Flow.Padding.Left + Flow.Padding.Right;
                if (StyleWarningButton.Visible)
                {
                    width += StyleWarningButton.Width + zoomedPadding;
                }
                if (Logo.Visible)
                {
                    width += Logo.Width + zoomedPadding;
                }
                // The height is always zoomedHeight, whatever the tallest control is.
                ClientSize = new Size(width, zoomedHeight);
            }
            else if (StyleSelector.Visible)
            {
                // Extra width of zoomedHeight leaves room for the logo column to the right of the
                // selector.
                ClientSize = new Size(StyleSelector.Width + zoomedHeight, StyleSelector.Height + zoomedPadding);
            }
            if (StyleWarningButton.Visible)
            {
                var width = ClientSize.Width;
                StyleWarningButton.BringToFront();
                // Places the button just left of the logo. With width 349, padding 5 and both
                // images 20 wide, x = 349 - 5 - 20 - 20 - 5 = 299.
                StyleWarningButton.Location = new Point(ClientSize.Width - zoomedPadding - Logo.Width - StyleWarningButton.Width - zoomedPadding, zoomedPadding);
                // The height is reset to zoomedHeight here, also when the style selector is the
                // visible content.
                ClientSize = new Size(width, zoomedHeight);
            }
            Logo.BringToFront();
            // With width 349, zoomedHeight 30 and padding 5, the logo lands at x = 349 - 30 + 5 =
            // 324, inside the last 30-pixel column.
            Logo.Location = new Point(ClientSize.Width - zoomedHeight + zoomedPadding, zoomedPadding);
            Refresh();
        }

        /// <summary>
        /// Update the position of the Smart Element editor.
        /// </summary>
        public virtual void UpdatePosition()
        {
            // The block switches the thread to per-monitor DPI awareness, so the screen pixel
            // values from PowerPoint and this form's Location use the same coordinates.
            using (new DpiHelpers.DPIContextBlock(DpiHelpers.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2))
            {
                Ppt.DocumentWindow window = null;
                Selection selection = null;
                ShapeRange shapes = null;
                try
                {
                    window = PowerPointHelpers.PptApp.ActiveWindow;
                    selection = window.Selection;
                    // With no shape or text selection there is nothing to follow, so the bar
                    // closes unless an element reports it is still selecting.
                    if (selection.Type != PpSelectionType.ppSelectionNone && selection.Type != PpSelectionType.ppSelectionSlides)
                    {
                        // Shapes selected inside a group take priority over the group itself.
                        shapes = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
                        var slideCanvas = PowerPointHelpers.GetSlideCanvas(window);
                        var clientRectangle = ClientRectangle;
                        var isGroup = false;
                        var isTable = false;
                        // The extremes start at int.MaxValue and int.MinValue, so the first shape
                        // in the loop always replaces them. Together they give the union box of
                        // all shapes.
                        var left = int.MaxValue;
                        var right = int.MinValue;
                        var top = int.MaxValue;
                        var bottom = int.MinValue;
                        if (shapes.Count == 1)
                        {
                            var shp = shapes[1];
                            if (shp.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                            {
                                isGroup = true;
                            }
                            if (shp.Type == Microsoft.Office.Core.MsoShapeType.msoTable)
                            {
                                isTable = true;
                            }
                            // RotatedShape supplies the bounds in points. They are converted to
                            // screen pixels through the window.
                            var r = new RotatedShape(shp);
                            left = window.PointsToScreenPixelsX(r.Left);
                            right = window.PointsToScreenPixelsX(r.Left + r.Width);
                            top = window.PointsToScreenPixelsY(r.Top);
                            bottom = window.PointsToScreenPixelsY(r.Top + r.Height);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                        }
                        else
                        {
                            foreach (Shape shp in shapes)
                            {
                                var r = new RotatedShape(shp);
                                var shpLeft = window.PointsToScreenPixelsX(r.Left);
                                var shpRight = window.PointsToScreenPixelsX(r.Left + r.Width);
                                var shpTop = window.PointsToScreenPixelsY(r.Top);
                                var shpBottom = window.PointsToScreenPixelsY(r.Top + r.Height);
                                if (shpLeft < left) { left = shpLeft; }
                                if (shpRight > right) { right = shpRight; }
                                if (shpTop < top) { top = shpTop; }
                                if (shpBottom > bottom) { bottom = shpBottom; }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                            }
                        }

                        var shpWidth = right - left;
                        var sysDpi = UiHelpers.GetSystemDpi();
                        var dpi = UiHelpers.GetDpi(Handle);
                        // Client size is scaled from system DPI to this window's DPI. A 349-pixel
                        // client at DPI 144 with system DPI 96 becomes 523.
                        var clientWidth = (clientRectangle.Width * dpi) / sysDpi;
                        var clientHeight = (clientRectangle.Height * dpi) / sysDpi;
                        // Centers the bar over the shapes. With left 100, right 500 and
                        // clientWidth 200, x = 100 + 200 - 100 = 200.
                        var x = left + (shpWidth / 2) - (clientWidth / 2);
                        // Vertical gap between the shapes and the bar: 45 zoomed, 55 for groups,
                        // 25 for tables.
                        var y = UiHelpers.Zoom(45 + (isGroup ? 10 : (isTable ? -20 : 0)), Handle);

                        // Shapes entirely outside the canvas horizontally push the bar to
                        // int.MaxValue, off screen. Otherwise x is clamped so the bar stays within
                        // the canvas.
                        if (left > slideCanvas.Right || right < slideCanvas.Left)
                        {
                            x = int.MaxValue;
                        }
                        else if (x + clientWidth > slideCanvas.Right)
                        {
                            x = slideCanvas.Right - clientWidth;
                        }
                        else if (x < slideCanvas.Left)
                        {
                            x = slideCanvas.Left;
                        }

                        if (top > slideCanvas.Bottom || bottom < slideCanvas.Top)
                        {
                            y = int.MaxValue;
                        }
                        else if (top > slideCanvas.Top + clientHeight + y)
                        {
                            y = (top - clientHeight) - y;
                        }
                        else if (bottom + y + clientHeight < slideCanvas.Bottom)
                        {
                            y = bottom + y;
                        }
                        else
                        {
                            y = slideCanvas.Top + (slideCanvas.Height / 2) - (clientHeight / 2);
                        }

                        // Location is set only when it changes, since this runs on every command
                        // bar update, scroll and move.
                        if (Location.X != x || Location.Y != y)
                        {
                            Location = new Point(x, y);
                        }
                    }
                    else if (!SmartElements.Any(s => s.Selecting))
                    {
                        Close();
                    }
                }
                catch (Exception e)
                {
                    // Failures while reading the selection or window are logged, and the bar keeps
                    // its current position.
                    UiHelpers.LogError(e);
                }
                finally
                {
                    // The range, selection and window are released in the finally block, so they
                    // are freed on success, close and error alike.
                    if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                    if (selection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                    if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                }
            }
        }

        private void SmartElementsForm_Load(object sender, EventArgs e)
        {
            // In the designer there is no PowerPoint instance, so the setup that calls into it is
            // skipped.
            if (System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }
            PowerPointHelpers.UndoFix();
            // Runs during base.Show, after Initialize has filled the controls, so the size
            // reflects the final content.
            UpdateSize();
            UpdatePosition();
        }

        private void Logo_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Hides Form.Show(owner). Monitors are attached to the active window's handle before the
        /// form appears, and Initialize runs before base.Show, so Load sees populated controls.
        /// </summary>
        public void Show(IWin32Window owner)
        {
            Ppt.DocumentWindow window = null;
            try
            {
                window = PowerPointHelpers.PptApp.ActiveWindow;
                var hWnd = window.HWND;
                MdiClassMonitor = new MdiClassMonitor(hWnd);
                // Scrolling and MDI activation both lead to MdiClassMonitor_Scroll, which
                // repositions the bar when visible.
                MdiClassMonitor.Scroll += MdiClassMonitor_Scroll;
                mdiClientMonitor = new MdiClientMonitor(hWnd);
                mdiClientMonitor.MdiGetActive += MdiClassMonitor_Scroll;
                pptMonitor = new PptMonitor(this);
                pptMonitor.Activate += PptMonitor_Activate;
                pptMonitor.Deactivate += PptMonitor_Deactivate;
                pptMonitor.BackstageOpen += PptMonitor_BackstageOpen;
                pptMonitor.BackstageClose += PptMonitor_BackstageClose;
                pptMonitor.ChangePosition += PptMonitor_ChangePosition;
                pptMonitor.Move += PptMonitor_Move;
                Initialize();
                base.Show(owner);
            }
            catch (ObjectDisposedException)
            {
                // If the form was disposed during setup or showing, the rest of its resources are
                // disposed here, and the exception goes no further.
                Dispose();
            }
            finally
            {
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are removed before each monitor is disposed. Elements are disposed even
            // when disposing is false. A bar never shown gets no FormClosing, so it leaves OnUpdate here.
            if (cmdbars != null) cmdbars.OnUpdate -= Cmdbars_OnUpdate;
            if (MdiClassMonitor != null)
            {
                MdiClassMonitor.Scroll -= MdiClassMonitor_Scroll;
                MdiClassMonitor.Dispose();
            }
            if (mdiClientMonitor != null)
            {
                mdiClientMonitor.MdiGetActive -= MdiClassMonitor_Scroll;
                mdiClientMonitor.Dispose();
            }
            if (pptMonitor != null)
            {
                pptMonitor.Move -= PptMonitor_Move;
                pptMonitor.ChangePosition -= PptMonitor_ChangePosition;
                pptMonitor.BackstageClose -= PptMonitor_BackstageClose;
                pptMonitor.BackstageOpen -= PptMonitor_BackstageOpen;
                pptMonitor.Deactivate -= PptMonitor_Deactivate;
                pptMonitor.Activate -= PptMonitor_Activate;
                pptMonitor.Dispose();
            }
            if (SmartElements != null)
            {
                foreach (var o in SmartElements)
                {
                    o.Dispose();
                }
                SmartElements.Clear();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void PptMonitor_Activate(object sender, EventArgs e)
        {
            // The bar follows PowerPoint's activation: shown when it activates and hidden when it
            // deactivates or enters backstage.
            Visible = true;
        }

        private void PptMonitor_Deactivate(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void PptMonitor_BackstageOpen(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void PptMonitor_BackstageClose(object sender, EventArgs e)
        {
            Visible = true;
        }

        /// <summary>
        /// Move, position change and scroll all reposition the bar, but only while it is visible,
        /// so hidden bars skip the COM calls.
        /// </summary>
        private void PptMonitor_Move(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdatePosition();
            }
        }

        private void PptMonitor_ChangePosition(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdatePosition();
            }
        }

        private void MdiClassMonitor_Scroll(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdatePosition();
            }
        }

        #endregion

        #region Windows Form Rendering

        /// <summary>
        /// The bar appears without taking focus from PowerPoint.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Adds two extended window styles to those of the base form.
                cp.ExStyle |= 0x08000000 | 0x00000080;
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                using (var p = new Pen(Constants.CORPORATE_RED))
                {
                    // One-pixel border in the corporate color. Subtracting 1 keeps the right and
                    // bottom edges inside the form.
                    e.Graphics.DrawRectangle(p, 0, 0, (Size.Width - 1), (Size.Height - 1));
                }
            }
            catch (Exception e2)
            {
                UiHelpers.LogError(e2);
            }
        }

        protected override void DefWndProc(ref Message m)
        {
            // Message 0x21 gets the fixed result 3 and bypasses the default window procedure.
            // Every other message goes through it.
            if (m.Msg == 0x21)
            {
                m.Result = (IntPtr)3;
            }
            else
            {
                base.DefWndProc(ref m);
            }
        }

        #endregion

        #region Color Edit

        private void ColorEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Updating)
            {
                return;
            }
            // A choice writes both the auto flag and the color value to every edited element.
            var c = ((SmartElementsColorComboBoxEdit)sender).SelectedItem as SmartElementsColor;
            if (c != null)
            {
                foreach (var o in SmartElements)
                {
                    o.Auto = c.Auto;
                    o.Color = c.Value;
                }
            }
        }

        protected void UpdateColors(string color, bool autoColor = false)
        {
            if (ColorEdit == null)
            {
                return;
            }
            // Selects the first item whose value equals color. With autoColor, the first item
            // matches at once.
            for (int i = 0; i < ColorEdit.Properties.Items.Count; i++)
            {
                var c = (SmartElementsColor)ColorEdit.Properties.Items[i];
                if (autoColor || c.Value == color)
                {
                    // Leaves a matching item that is already selected alone, so no change event
                    // fires. When nothing matches, the selection also stays as it is.
                    if (ColorEdit.SelectedIndex == i)
                    {
                        break;
                    }
                    ColorEdit.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Null unless AddColorEdit found color nodes while ShowColorEdit was true. UpdateColors
        /// checks for null, but SelectedColor and RedrawColorEdit do not.
        /// </summary>
        public SmartElementsColorComboBoxEdit ColorEdit;

        public void AddColorEdit()
        {
            if (!ShowColorEdit)
            {
                return;
            }
            // Returns without a combo when the XML has no colors element or no color children
            // under it.
            var colors = Xml.SelectSingleNode("colors") as XmlElement;
            if (colors == null)
            {
                return;
            }
            var nodes = colors.SelectNodes("color");
            if (nodes.Count == 0)
            {
                return;
            }
            ColorEdit = new SmartElementsColorComboBoxEdit();
            ((ISupportInitialize)ColorEdit.Properties).BeginInit();
            // The margin and size are zoomed for this window's DPI: 1 pixel of margin and a 37 by
            // 20 box at no zoom.
            ColorEdit.Margin = new Padding(UiHelpers.Zoom(1, Handle));
            ColorEdit.Name = "ColorEdit";
            ColorEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            ColorEdit.Size = new Size(UiHelpers.Zoom(37, Handle), UiHelpers.Zoom(20, Handle));
            ((ISupportInitialize)ColorEdit.Properties).EndInit();
            var themeColors = PowerPointHelpers.GetThemeColors();
            foreach (XmlElement n in nodes)
            {
                var color = new SmartElementsColor(n, themeColors);
                var index = ColorEdit.Properties.Items.Add(color);
                // When several items are marked Default the last one stays selected. If none is
                // marked, item 0 is chosen below.
                if (color.Default)
                {
                    ColorEdit.SelectedIndex = index;
                }
            }
            if (ColorEdit.SelectedIndex == -1 && ColorEdit.Properties.Items.Count > 0)
            {
                ColorEdit.SelectedIndex = 0;
            }
            // The handler is attached only after the initial selection, so filling the combo does
            // not write colors to the elements.
            ColorEdit.SelectedIndexChanged += ColorEdit_SelectedIndexChanged;
            Flow.Controls.Add(ColorEdit);
        }

        /// <summary>
        /// Rebuilds the items with current theme colors under the same XML conditions as
        /// AddColorEdit. It expects ColorEdit to exist already and sets no selection.
        /// </summary>
        public void RedrawColorEdit()
        {
            if (!ShowColorEdit)
            {
                return;
            }
            var colors = Xml.SelectSingleNode("colors") as XmlElement;
            if (colors == null)
            {
                return;
            }
            var nodes = colors.SelectNodes("color");
            if (nodes.Count == 0)
            {
                return;
            }
            var themeColors = PowerPointHelpers.GetThemeColors();

            ColorEdit.Properties.Items.Clear();
            foreach (XmlElement n in nodes)
            {
                var color = new SmartElementsColor(n, themeColors);
                ColorEdit.Properties.Items.Add(color);
            }
        }

        public SmartElementsColor SelectedColor()
        {
            // Returns null when no item is selected or the item is not a SmartElementsColor.
            return ColorEdit.SelectedItem as SmartElementsColor;
        }

        #endregion

        #region Color Edit Off

        private void ColorEditOff_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Updating)
            {
                return;
            }
            // Writes only ColorOff, and only on a user change while Updating is false.
            var c = ((SmartElementsColorComboBoxEdit)sender).SelectedItem as SmartElementsColor;
            if (c != null)
            {
                foreach (var o in SmartElements)
                {
                    o.ColorOff = c.Value;
                }
            }
        }

        protected void UpdateColorsOff(string color)
        {
            if (ColorEditOff == null)
            {
                return;
            }
            for (int i = 0; i < ColorEditOff.Properties.Items.Count; i++)
            {
                var c = (SmartElementsColor)ColorEditOff.Properties.Items[i];
                // Unlike UpdateColors there is no auto case here. Only an exact value match
                // changes the selection.
                if (c.Value == color)
                {
                    if (ColorEditOff.SelectedIndex == i)
                    {
                        break;
                    }
                    ColorEditOff.SelectedIndex = i;
                    return;
                }
            }
        }

        private SmartElementsColorComboBoxEdit ColorEditOff;

        protected void AddColorEditOff()
        {
            if (Xml == null)
            {
                return;
            }
            // A combo is built for each element with ShowColorDropdownOff set. Each is added to
            // Flow, and the field keeps the last one. A missing colors list returns from the whole
            // method.
            foreach (var o in SmartElements)
            {
                if (o.ShowColorDropdownOff)
                {
                    var colors = Xml.SelectSingleNode("colors") as XmlElement;
                    if (colors == null)
                    {
                        return;
                    }
                    var nodes = colors.SelectNodes("color");
                    if (nodes.Count == 0)
                    {
                        return;
                    }
                    ColorEditOff = new SmartElementsColorComboBoxEdit();
                    ColorEditOff.ToolTip = resources.GetString("ColorEditOff_ToolTip");
                    ((ISupportInitialize)ColorEditOff.Properties).BeginInit();
                    ColorEditOff.Margin = new Padding(UiHelpers.Zoom(1, Handle));
                    ColorEditOff.Name = nameof(ColorEditOff);
                    ColorEditOff.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
                    ColorEditOff.Size = new Size(UiHelpers.Zoom(37, Handle), UiHelpers.Zoom(20, Handle));
                    // The popup list is widened to 100 zoomed pixels so the entries are wider than
                    // the 37-pixel editor.
                    ColorEditOff.Popup += (s, e) =>
                    {
                        ((PopupListBoxForm)((IPopupControl)s).PopupWindow).Width = UiHelpers.Zoom(100, Handle);
                    };
                    ((ISupportInitialize)ColorEditOff.Properties).EndInit();
                    var themeColors = PowerPointHelpers.GetThemeColors();
                    foreach (XmlElement n in nodes)
                    {
                        var color = new SmartElementsColor(n, themeColors);
                        ColorEditOff.Properties.Items.Add(color);
                    }
                    ColorEditOff.SelectedIndexChanged += ColorEditOff_SelectedIndexChanged;
                    Flow.Controls.Add(ColorEditOff);
                    // When the XML has no colorOff attribute, the element gets its default off
                    // color.
                    if (!Xml.HasAttribute("colorOff"))
                    {
                        o.ColorOff = o.ColorOffDefault;
                    }
                }
            }
        }

        #endregion

        #region Sizes

        protected void PopulateSizes(ComboBoxEdit sizeEdit)
        {
            // The XML sizes are used unless the sizes element has an exclusive attribute.
            // Restricted, with true as the fallback passed to ParseBool, blocks free typing in the
            // editor.
            var sizesXml = Xml.SelectSingleNode("sizes") as XmlElement;
            if (sizesXml != null && !sizesXml.HasAttribute("exclusive"))
            {
                if (FileHelpers.ParseBool(sizesXml.GetAttribute("restricted"), true))
                {
                    sizeEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                }
                foreach (XmlElement v in sizesXml.SelectNodes("value"))
                {
                    // Values that fail to parse become -1, and those of 0 or less are skipped.
                    // Values "10", "abc" and "14" give the items 10 and 14.
                    var size = FileHelpers.ParseFloat(v.GetAttribute("size"), -1);
                    if (size > 0)
                    {
                        sizeEdit.Properties.Items.Add(size.ToString());
                    }
                }
            }
            // The defaults fill the list whenever nothing usable came from the XML, including when
            // every value was invalid.
            if (sizeEdit.Properties.Items.Count == 0)
            {
                foreach (var size in sizes)
                {
                    sizeEdit.Properties.Items.Add(size.ToString());
                }
            }
        }

        #endregion

        #region Style Selector

        public bool IsStyleSelectorVisible()
        {
            return StyleSelector.Visible;
        }

        #endregion

        #region ISmartElementsForm

        /// <summary>
        /// The interface members forward to the form's own Close, Hide and Visible.
        /// </summary>
        void ISmartElementsForm.Close()
        {
            Close();
        }

        void ISmartElementsForm.Hide()
        {
            Hide();
        }

        bool ISmartElementsForm.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private LogoPictureBox Logo;
        private StyleSelector StyleSelector;
        private DropDownButton StyleWarningButton;

        /// <summary>
        /// Creates the warning button, style selector and logo and sets their positions for the 349
        /// by 30 layout. The form is borderless and kept out of the taskbar, with a manual start
        /// position so UpdatePosition sets Location. The selector's StyleSelected and the logo's
        /// click, which closes the bar, are wired here, along with FormClosing and Load.
        /// </summary>
        private void InitializeComponent()
        {
            var componentResources = new ComponentResourceManager(typeof(SmartElementsBar));
            StyleWarningButton = new DropDownButton();
            StyleSelector = new StyleSelector();
            Logo = new LogoPictureBox();
            ((ISupportInitialize)Logo).BeginInit();
            SuspendLayout();
            // 
            // StyleWarningButton
            // 
            StyleWarningButton.AllowFocus = false;
            StyleWarningButton.DropDownArrowStyle = DropDownArrowStyle.Hide;
            StyleWarningButton.ImageOptions.Image = Res.Error_Image;
            StyleWarningButton.ImageOptions.Location = ImageLocation.MiddleCenter;
            StyleWarningButton.Location = new Point(302, 5);
            StyleWarningButton.Margin = new Padding(1);
            StyleWarningButton.Name = "StyleWarningButton";
            StyleWarningButton.Size = new Size(20, 20);
            StyleWarningButton.TabIndex = 13;
            // 
            // StyleSelector
            // 
            StyleSelector.BackColor = Color.White;
            StyleSelector.Location = new Point(0, 0);
            StyleSelector.Name = "StyleSelector";
            StyleSelector.Padding = new Padding(5);
            StyleSelector.Size = new Size(208, 98);
            StyleSelector.TabIndex = 11;
            StyleSelector.StyleSelected += new StyleSelector.StyleSelectedEventHandler(StyleSelector_StyleSelected);
            // 
            // Logo
            // 
            Logo.Image = (Image)componentResources.GetObject("Logo.Image");
            Logo.Location = new Point(324, 5);
            Logo.Margin = new Padding(5);
            Logo.Name = "Logo";
            Logo.Size = new Size(20, 20);
            Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 10;
            Logo.TabStop = false;
            Logo.Click += new EventHandler(Logo_Click);
            // 
            // SmartElementsBar
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(349, 30);
            Controls.Add(StyleWarningButton);
            Controls.Add(StyleSelector);
            Controls.Add(Logo);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SmartElementsBar";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            FormClosing += new FormClosingEventHandler(SmartElementsBar_FormClosing);
            Load += new EventHandler(SmartElementsForm_Load);
            ((ISupportInitialize)Logo).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
