/*
 * Lays a nearly transparent, non-activating form over the PowerPoint slide window so that mouse
 * and keyboard input aimed at an embedded waterfall chart can be caught, while a companion
 * WaterfallOverlay2 receives paint and mouse events and sends them to the same handlers, so both
 * windows share one set of selection and drag fields. The constructor builds the context menus,
 * resets the chart XML, installs a keyboard hook and loads the colour palette. Show must run next:
 * it reads the PowerPoint window handle, attaches monitors for scrolling, left clicks, capture
 * changes, moves and backstage, and makes both windows visible. Monitor events call
 * UpdateSizeAndPosition to keep the overlay aligned, and a click elsewhere in PowerPoint tries to
 * close Excel and then the overlay. Closing removes the hook and closes the companion, and Dispose
 * detaches every monitor handler.
 */
using DevExpress.Utils;
using DevExpress.XtraRichEdit.Fields;
using telteZo.Helpers;
using telteZo.Modules.WaterfallWizard;
using telteZo.Monitors;
using telteZo.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Size = System.Drawing.Size;


namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : Form
    {
        [DllImport("user32.dll")]
        public static extern int SetCursor(IntPtr cursor);

        /// <summary>
        /// Paired with WH_KEYBOARD (2), this import installs a keyboard hook whose callback is a
        /// HookProc delegate.
        /// </summary>
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        /// <summary>
        /// Returns the native id of the calling thread, the kind of value SetWindowsHookEx takes as
        /// dwThreadId to limit a hook to one thread.
        /// </summary>
        [DllImport("kernel32")]
        private static extern uint GetCurrentThreadId();

        /// <summary>
        /// DefWndProc uses this to forward mouse-wheel messages to the PowerPoint window under the
        /// overlay.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Win32 hook type and message numbers: WH_KEYBOARD is 2 and WM_SETCURSOR is 0x20.
        /// </summary>
        private const int WH_KEYBOARD = 2;
        private const int WM_SETCURSOR = 0x20;


        /// <summary>
        /// Holds the hook delegate in a field, so the object whose pointer was given to native code
        /// stays reachable and is not collected while the hook is installed.
        /// </summary>
        private HookProc KeyboardHookProcedure;
        private IntPtr keyboardHandle;
        /// <summary>
        /// HWND of PowerPoint's active window, read in Show. The monitors watch this handle, and
        /// mouse-wheel messages are forwarded to it. It stays 0 until Show runs.
        /// </summary>
        private int hwndMdiClass;
        private bool locked;
        private MdiClassMonitor mdiClassMonitor;
        private MdiClientMonitor mdiClientMonitor;
        private PptMonitor pptMonitor;
        private SafeXmlDocument xmlDocColorPalette;
        private int currentSerie;
        private int currentSerieStart;
        private int currentPointStart;
        private int currentSerieEnd;
        private int currentPointEnd;
        private int oldSerie;
        private int oldPoint;
        private bool multiplicity;
        private int oldTotal;
        private Shape selectedLabel;
        private Shape selectedTotalDiffArrow;
        private Shape selectedTotalDiffArrowLabel;
        public RectangleF selectedTotalDiffArrowDragRect;
        private Shape selectedCagrDiffArrow;
        private Shape selectedCagrDiffArrowLabel;
        public RectangleF selectedCagrDiffArrowDragRect;
        private Shape selectedLevelDiffArrowLabel;
        private Shape selectedLevelDiffArrowArrow;
        public RectangleF selectedLevelDiffArrowDragRect;
        private Shape selectedLineValueArrow;
        private Shape selectedLineValueArrowLabel;
        public RectangleF selectedLineValueArrowDragRect;
        private bool posInTotalDiffArrow;
        private bool posInTotalDiffArrowLabel;
        private int posInTotalDiffArrowLine;
        private bool posInLevelDiffArrow;
        private bool posInLevelDiffArrowLabel;
        private bool posInLevelDiffArrowArrow;
        private bool posInCagrDiffArrow;
        private bool posInCagrDiffArrowLabel;
        private int posInCagrDiffArrowLine;
        private bool posInLineValueArrow;
        private bool posInLineValueArrowLabel;
        private Cursor currentCursor = Cursors.Default;
        private List<Point> selectedPoints = new List<Point>();
        private Point chartPoint = new Point(0, 0);
        private Point selectedPos = new Point(0, 0);

        private string selectedTotalDiffArrowName = "";
        public Dictionary<int, RectangleF> totalDiffArrowDragDestRect = new Dictionary<int, RectangleF>();
        private string selectedCagrDiffArrowName = "";
        public Dictionary<int, RectangleF> cagrDiffArrowDragDestRect = new Dictionary<int, RectangleF>();
        private string selectedLevelDiffArrowName = "";
        private string selectedLevelDiffArrowIndexes = "";
        private bool selectedLevelDiffArrowDest = true;
        public Dictionary<LevelStruct, RectangleF> levelDiffArrowDragDestRect = new Dictionary<LevelStruct, RectangleF>();
        public Dictionary<int, RectangleF> levelDiffArrowLabelDragDestRect = new Dictionary<int, RectangleF>();
        public Dictionary<string, RectangleF> levelDiffArrowLabelDragDestRectM = new Dictionary<string, RectangleF>();
        private string selectedLineValueArrowName = "";

        private List<int> listOnFlor = new List<int>();
        private List<int> selectedHeaders = new List<int>();
        private List<int> selectedTotalLabels = new List<int>();

        private AxisTitlePosition axisTitlePosition = AxisTitlePosition.No;
        /// <summary>
        /// Companion window that gets the same Waterfall in the constructor, the same mouse and
        /// paint handlers in Show, this form's size when shown, and is closed when this form
        /// closes.
        /// </summary>
        public WaterfallOverlay2 overlay = new WaterfallOverlay2();
        private float scaleX = 1.0f;
        private float scaleY = 1.0f;

        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;

        private DragType dragType = DragType.None;
        private DragType dragTypeLegend = DragType.None;
        private DragType dragTypeAxisTitle = DragType.None;
        private DragType dragTypeTotalDiffArrow = DragType.None;
        private DragType dragTypeCagrDiffArrow = DragType.None;
        private DragType dragTypeLevelDiffArrow = DragType.None;
        private DragType dragTypeLevelDiffArrowLabel = DragType.None;
        private DragType dragTypeLevelDiffArrowArrow = DragType.None;
        private DragType dragTypeLineValueArrow = DragType.None;
        private DragType dragTypeUnit = DragType.None;

        private Point offset = Point.Empty;

        public Dictionary<string, RectangleF> selectedLegendElementsRect = new Dictionary<string, RectangleF>();
        private LegendPosition selectedLegendPosition = LegendPosition.No;
        private int selectedLegendNumElem = 1;
        private int selectedLegendNumCol = 1;
        private List<RectangleF> legendeRectList = new List<RectangleF>();
        private bool isLegendVisible = true;
        private double newUnit = 1;

        private List<string> selectedDiffLabels = new List<string>();
        private List<string> selectedCagrDiffLabels = new List<string>();
        private List<string> selectedLineValueLabels = new List<string>();
        private ContextMenuStrip contextMenu;
        private ContextMenuStrip seriesContextMenu;
        private ContextMenuStrip totalLabelsContextMenu;
        private ContextMenuStrip diffArrowsContextMenu;
        private ContextMenuStrip legendContextMenu;
        private ContextMenuStrip axisTitleContextMenu;
        private ContextMenuStrip axisLabelsContextMenu;
        private ContextMenuStrip axisContextMenu;
        private ToolStripControlHost formatBarItemGeneralLabels;
        private ToolStripControlHost formatBarItemGeneralTotalLabels;
        private ToolStripControlHost formatBarItemSeries;
        private ToolStripControlHost formatBarItemTotalLabels;
        private ToolStripControlHost formatBarItemDiffArrows;
        private ToolStripControlHost formatBarItemLegend;
        private ToolStripControlHost formatBarItemAxisTitle;
        private ToolStripControlHost formatBarItemAxisLabels;
        private ToolStripControlHost formatBarItemInAxisTitle;
        private ToolStripControlHost formatBarItemInAxisLabels;
        /// <summary>
        /// Client size saved when backstage opens, then restored to both windows when it closes.
        /// </summary>
        private Size backupSize;
        /// <summary>
        /// Set by the capture-change monitor event and cleared by the scroll and left-button
        /// handlers, so one capture change suppresses exactly one re-show on the next scroll.
        /// </summary>
        private bool captureChanged;
        private bool mouseDown;
        private bool dragForm;
        private bool dragFormSelected;
        private RectangleF waterfallShapeRect;
        private Rectangle waterfallFormStart;
        private int scrollH;
        private int scrollV;
        private int scrollHR;
        private int scrollVB;
        private PointF startPositionShape;
        private Point startPosition;
        private RectangleF startSelectedLegendRect;
        public RectangleF selectedLegendRect;
        private RectangleF maxSelectedLegendRect;
        private RectangleF minSelectedLegendRect;

        private WaterfallSetTextForm textForm;
        private List<ToolStripSeparator> separatorsGlobal;
        private List<ToolStripSeparator> separatorsSelected;
        private bool editDataButtonIsOver;

        private RectangleF axisTitleRect;
        private bool posInCategoryAxisTitle;
        private bool posInValueAxisTitle;
        private RectangleF axisRect;
        private bool posInAxis;
        private bool posInCategoryAxis;
        private bool posInDragUnit;
        private string editDataButtonToolTip;

        private bool ppMouseClick;
        /// <summary>
        /// Subscribed to Waterfall_Delete in Show and detached in Dispose.
        /// </summary>
        private event EventHandler Delete;
        public Waterfall Waterfall { get; private set; }
        /// <summary>
        /// Id of the slide that was current when the overlay was constructed.
        /// </summary>
        public int CurrentSlideId { get; private set; }
        /// <summary>
        /// Rebuilt by LoadPaletteFromXml; it is an empty list when the palette file could not be
        /// loaded.
        /// </summary>
        public List<WaterfallColor> colors { get; private set; }
        public RectangleF TextRect { get; set; }
        public RectangleF ptRect { get; set; }
        public RectangleF ColumnRectM1 { get; set; }
        public RectangleF ColumnRectP1 { get; set; }
        public RectangleF TotalLabelRectM1 { get; set; }
        public RectangleF TotalLabelRectP1 { get; set; }
        public RectangleF RectCenter { get; set; }
        public RectangleF RectLeft { get; set; }
        public RectangleF RectRight { get; set; }
        public RectangleF RectTop { get; set; }
        public RectangleF RectBottom { get; set; }
        public RectangleF RectLegendLeftTop { get; set; }
        public RectangleF RectLegendLeftCenter { get; set; }
        public RectangleF RectLegendLeftBottom { get; set; }
        public RectangleF RectLegendRightTop { get; set; }
        public RectangleF RectLegendRightCenter { get; set; }
        public RectangleF RectLegendRightBottom { get; set; }
        public RectangleF RectLegendTopLeft { get; set; }
        public RectangleF RectLegendTopCenter { get; set; }
        public RectangleF RectLegendTopRight { get; set; }
        public RectangleF RectLegendBottomLeft { get; set; }
        public RectangleF RectLegendBottomCenter { get; set; }
        public RectangleF RectLegendBottomRight { get; set; }
        public RectangleF RectAxisTitleLeftTop { get; set; }
        public RectangleF RectAxisTitleLeftCenter { get; set; }
        public RectangleF RectAxisTitleLeftBottom { get; set; }
        public RectangleF RectAxisTitleBottomLeft { get; set; }
        public RectangleF RectAxisTitleBottomCenter { get; set; }
        public RectangleF RectAxisTitleBottomRight { get; set; }

        public PointF ShapeStartPosition { get; set; }
        public PointF ShapeEndPosition { get; set; }

        /// <summary>
        /// These compare for equality, so each is true only when that modifier is held alone: Shift
        /// together with Ctrl makes IsShiftDown false.
        /// </summary>
        private bool IsShiftDown { get { return ModifierKeys == Keys.Shift; } }
        private bool IsCtrlDown { get { return ModifierKeys == Keys.Control; } }
        private bool IsAltDown { get { return ModifierKeys == Keys.Alt; } }



        /// <summary>
        /// Order matters here: the Waterfall is handed to both windows before any menu or handler
        /// is built. The keyboard hook goes in during construction, but the monitors and visibility
        /// wait for Show.
        /// </summary>
        public WaterfallOverlay(Waterfall waterfall)
        {
            this.Waterfall = waterfall;
            overlay.Waterfall = waterfall;

            // The border, box and buffering settings after InitializeComponent repeat and enforce
            // the borderless, chrome-free window.
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.None;
            DoubleBuffered = true;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            // At 1 percent opacity the form still covers the chart, yet the slide underneath stays
            // visible.
            Opacity = 0.01;

            CreateContextMenu();
            CreateSeriesContextMenu();
            CreateTotalLabelsContextMenu();
            CreateLegendContextMenu();
            CreateDiffArrowsContextMenu();
            CreateAxisTitleContextMenu();
            CreateAxisLabelsContextMenu();
            CreateAxisContextMenu();

            Waterfall.ResetXml();

            Shown += Overlay_Shown;
            FormClosed += Overlay_FormClosed;

            CurrentSlideId = PowerPointHelpers.GetCurrentSlideId();

            SetCursor(Cursors.Default);

            Refresh();


            // The delegate is stored in its field before HookKeyboard runs and is kept for the
            // lifetime of the form.
            KeyboardHookProcedure = new HookProc(KeyboardHookProc);

            HookKeyboard();

            Focus();

            // A null document is handled by LoadPaletteFromXml, which then leaves colors empty.
            xmlDocColorPalette = FileHelpers.LoadXmlDocumentInCurrentStyle("ColorPalette.xml");
            LoadPaletteFromXml();
            this.Waterfall.LoadColorSchemesFromXml();
            editDataButtonToolTip = resources.GetString("Tooltip_EditData");
        }

        /// <summary>
        /// Builds colors from every group under /rendavo/palette. A group is used only when it has
        /// both rows and columns attributes. From such a group it takes the color elements that are
        /// not marked fill='0' or hide='1', and an element with an rgb or theme attribute becomes a
        /// WaterfallColor. Nothing is added unless the palette element carries a columns attribute.
        /// </summary>
        private void LoadPaletteFromXml()
        {
            colors = new List<WaterfallColor>();

            if (xmlDocColorPalette == null)
            {
                return;
            }

            int maxColumns = 10;
            if (xmlDocColorPalette.SelectSingleNode("//rendavo/palette") is XmlElement paletteElem && paletteElem.HasAttribute("columns"))
            {
                // int.Parse throws a FormatException if the columns attribute is not an integer;
                // the result is never lower than 10.
                maxColumns = Math.Max(int.Parse(paletteElem.GetAttribute("columns")), maxColumns);
                int group = 0;

                foreach (XmlElement groupElem in xmlDocColorPalette.SelectNodes("//rendavo/palette/group"))
                {
                    int item = 0;

                    // ColorFormatType.Fill lowercased gives "fill", so the filter reads
                    // color[not(@fill='0') and not(@hide='1')].
                    XmlNodeList colorElems = groupElem.SelectNodes(
                        $"color[not(@{ColorHelpers.ColorFormatType.Fill.ToString().ToLower()}='0') and not(@hide='1')]");

                    // A group left with no eligible colors is skipped entirely, so it adds no
                    // BeginGroup marker.
                    if (colorElems.Count == 0)
                    {
                        continue;
                    }

                    if (groupElem.HasAttribute("rows") && groupElem.HasAttribute("columns"))
                    {
                        XmlHelpers.GetAttributeInCurrentCulture(groupElem, "name");
                        int.Parse(groupElem.GetAttribute("rows"));
                        int.Parse(groupElem.GetAttribute("columns"));

                        foreach (XmlElement colorElem in colorElems)
                        {
                            string colorDescription = XmlHelpers.GetAttributeInCurrentCulture(colorElem, "name");
                            string contrast = colorElem.HasAttribute("contrast") ? colorElem.GetAttribute("contrast") : "";

                            // rgb wins over theme when both are present; with neither, the result
                            // is null and nothing is added.
                            WaterfallColor wColor = colorElem.HasAttribute("rgb") 
                                ? new WaterfallColor(colorElem.GetAttribute("rgb"), contrast) 
                                : colorElem.HasAttribute("theme")
                                  ? new WaterfallColor(colorElem.GetAttribute("theme"), contrast)
                                : null;

                            if (wColor != null)
                            {
                                wColor.Description = colorDescription;
                                // item counts every filtered element, added or not, so BeginGroup
                                // is set only when the first filtered element produced a color; if
                                // that one had neither rgb nor theme, no color in the group starts
                                // a group.
                                wColor.BeginGroup = item == 0;

                                colors.Add(wColor);
                            };

                            // item advances for every filtered element, including those that
                            // produced no color.
                            item++;
                        }
                    }

                    group++;
                }
            }
        }

        /// <summary>
        /// Hides Form.Show: all wiring happens before base.Show at the end, so monitor events and
        /// the companion's handlers are in place by the time the window appears.
        /// </summary>
        public void Show()
        {
            var window = PowerPointHelpers.PptApp.ActiveWindow;
            hwndMdiClass = window.HWND;
            // The ActiveWindow COM object is released as soon as its HWND has been read.
            Marshal.ReleaseComObject(window);

            mdiClassMonitor = new MdiClassMonitor(hwndMdiClass);
            mdiClassMonitor.Scroll += MdiClassMonitor_Scroll;
            mdiClassMonitor.LButtonDown += MdiClassMonitor_LButtonDown;
            mdiClassMonitor.CaptureChanged += MdiClassMonitor_CaptureChanged;
            mdiClientMonitor = new MdiClientMonitor(hwndMdiClass);
            // Re-activation of the MDI child goes through the scroll handler, so it realigns and
            // re-shows the overlay in the same way.
            mdiClientMonitor.MdiGetActive += MdiClassMonitor_Scroll;

            pptMonitor = new PptMonitor(this);
            pptMonitor.Move += PptMonitor_Move;
            pptMonitor.BackstageOpen += PptMonitor_BackstageOpen;
            pptMonitor.BackstageClose += PptMonitor_BackstageClose;
            pptMonitor.ChangePosition += PptMonitor_ChangePosition;

            Delete += Waterfall_Delete;

            // The companion's mouse and paint events reach this form's handlers, so hit-testing
            // and dragging share the fields above whichever window gets the input.
            overlay.MouseMove += WaterfallOverlay_MouseMove;
            overlay.MouseDown += WaterfallOverlay_MouseDown;
            overlay.MouseUp += WaterfallOverlay_MouseUp;
            overlay.Paint += WaterfallOverlay_Paint;

            Visible = true;
            overlay.Visible = true;

            base.Show();

            // May open a modal style dialog once the overlay is on screen.
            StyleSelectorInitialize();

            ProgressPanelVisible(false);

            PowerPointHelpers.UndoFix();
        }

        /// <summary>
        /// Prompts only when the chart does not keep its own style (KeepStyle false) and the
        /// presentation style's Id differs from the chart's StyleId. The dialog is placed 10 px
        /// above the location from GetDialogLocation, shown modally with PowerPoint as owner, and
        /// disposed afterwards.
        /// </summary>
        public void StyleSelectorInitialize()
        {
            var isIgnoreStyle = this.Waterfall.KeepStyle;
            var isDifferentStyle = this.Waterfall.PresentationStyle.Id != this.Waterfall.StyleId;

            if (!isIgnoreStyle && isDifferentStyle)
            {
                var dlg = new StyleSelector(Waterfall);
                dlg.Initialize(Waterfall.StyleName, Waterfall.PresentationStyle.Name);

                var dlgLocation = WaterfallHelpers.GetDialogLocation(this.Waterfall.Shape, dlg);
                PowerPointHelpers.GlueFormToPosition(dlg, new System.Drawing.Point(dlgLocation.X, dlgLocation.Y - dlg.Height - 10));

                dlg.ShowDialog(PowerPointHelpers.IWin32Window());
                dlg.Dispose();
            }
        }

        /// <summary>
        /// Shows or closes the companion's wait form. The visibility checks make a repeated call
        /// with the same value do nothing. A call from a thread other than the companion's UI
        /// thread is queued with BeginInvoke and returns at once.
        /// </summary>
        public void ProgressPanelVisible(bool visible)
        {
            if (this.overlay.InvokeRequired)
            {
                this.overlay.BeginInvoke(new Action(() =>
                    {
                        if (visible && !overlay.splashScreenManager1.IsSplashFormVisible)
                        {
                            try
                            {
                                // Only the marshalled path activates the companion and the chart's
                                // ChartData, which opens the chart's data workbook; any failure
                                // there is swallowed, so the wait form may be left open.
                                overlay.Activate();
                                overlay.splashScreenManager1.ShowWaitForm();
                                var chtData = Waterfall.pptCht.ChartData;
                                chtData.Activate();
                                // ChartData is a COM object and is released right after
                                // activation.
                                Marshal.ReleaseComObject(chtData);
                                overlay.splashScreenManager1.SetWaitFormDescription(resources.GetString("ProgressPanel_Description"));
                            }
                            catch { }
                        }
                        else if (!visible && overlay.splashScreenManager1.IsSplashFormVisible)
                        {
                            overlay.splashScreenManager1.CloseWaitForm();
                        }
                    }
                ));
            }
            else
            {
                if (visible && !overlay.splashScreenManager1.IsSplashFormVisible)
                {
                    overlay.splashScreenManager1.ShowWaitForm();
                    overlay.splashScreenManager1.SetWaitFormDescription(resources.GetString("ProgressPanel_Description"));
                }
                else if (!visible && overlay.splashScreenManager1.IsSplashFormVisible)
                {
                    overlay.splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Closing this form closes the companion too and removes the keyboard hook.
        /// </summary>
        private void Overlay_FormClosed(object sender, FormClosedEventArgs e)
        {
            overlay.Close();

            UnhookKeyboard();
        }

        private void Overlay_Shown(object sender, EventArgs e)
        {
            Visible = true;
            overlay.Visible = true;
            // The companion is given this form's size when the form is first shown.
            overlay.Size = this.Size;
        }

        /// <summary>
        /// Returning true keeps the form from taking focus away from PowerPoint when it appears.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_NOACTIVATE keeps clicks on the overlay from activating it, so PowerPoint
                // stays the active window.
                cp.ExStyle |= 0x8000000; //WS_EX_NOACTIVATE
                return cp;
            }
        }

        protected override void DefWndProc(ref Message m)
        {
            if (m.Msg == 0x21 /* WM_MOUSEACTIVATE */)
            {
                // 3 is MA_NOACTIVATE: the click is processed but the window is not activated.
                m.Result = new IntPtr(3);
            }
            else if (m.Msg == 0x20A /* WM_MOUSEWHEEL */)
            {
                // Wheel messages go to the PowerPoint window, so the slide scrolls even when the
                // pointer is over the overlay.
                SendMessage(new IntPtr(hwndMdiClass), m.Msg, m.WParam, m.LParam);
            }
            else
            {
                base.DefWndProc(ref m);
            }
        }

        /// <summary>
        /// Each monitor is checked for null because it exists only after Show. Exceptions while
        /// detaching are logged, and the component and base disposal still run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (mdiClassMonitor != null)
                {
                    mdiClassMonitor.Scroll -= MdiClassMonitor_Scroll;
                    mdiClassMonitor.LButtonDown -= MdiClassMonitor_LButtonDown;
                    mdiClassMonitor.CaptureChanged -= MdiClassMonitor_CaptureChanged;

                    mdiClassMonitor.Dispose();
                }

                if (mdiClientMonitor != null)
                {
                    mdiClientMonitor.MdiGetActive -= MdiClassMonitor_Scroll;
                    mdiClientMonitor.Dispose();
                }

                if (this.Delete != null)
                {
                    this.Delete -= Waterfall_Delete;
                }

                if (pptMonitor != null)
                {
                    pptMonitor.Move -= PptMonitor_Move;
                    pptMonitor.ChangePosition -= PptMonitor_ChangePosition;
                    pptMonitor.BackstageClose -= PptMonitor_BackstageClose;
                    pptMonitor.BackstageOpen -= PptMonitor_BackstageOpen;

                    pptMonitor.Dispose();
                }
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        private IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(284, 258);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WaterfallElementsOverlay";
            Text = "WaterfallElementsOverlay";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            AutoScroll = false;

            Load += WaterfallOverlay_Load;

            MouseMove += WaterfallOverlay_MouseMove;
            MouseDown += WaterfallOverlay_MouseDown;
            MouseUp += WaterfallOverlay_MouseUp;
            MouseDoubleClick += WaterfallOverlay_MouseDoubleClick;
        }
        #endregion




        /// <summary>
        /// Realigns on every scroll or MDI activation. Both windows are shown again unless a
        /// capture change came just before, and the flag is reset every time.
        /// </summary>
        private void MdiClassMonitor_Scroll(object sender, EventArgs e)
        {
            UpdateSizeAndPosition();
            if (!captureChanged)
            {
                overlay.Visible = true;
                Visible = true;
            }
            captureChanged = false;
        }

        /// <summary>
        /// Runs on a left press in PowerPoint's window while the overlay is visible. A press
        /// outside the ruler and scroll bars asks the Waterfall to close Excel; on success the
        /// overlay closes, otherwise only the progress panel is hidden.
        /// </summary>
        private void MdiClassMonitor_LButtonDown(object sender, EventArgs e)
        {
            if (Visible)
            {
                bool isOnRule = PowerPointHelpers.IsPositionInRuler(Cursor.Position);
                if (!isOnRule && !PowerPointHelpers.IsPositionInScrollBar(Cursor.Position))
                {
                    // Whether a workbook was open is recorded before closing, because
                    // CloseExcelFromPP may change xlBook.
                    bool eeCloudAlreadyOpen = telteZo.Modules.WaterfallWizard.Waterfall.xlBook != null;
                    if (Waterfall.CloseExcelFromPP(false))
                    {
                        Close();
                        if (eeCloudAlreadyOpen)
                        {
                            // Full collections with pending finalizers are forced only when a
                            // workbook had been open, so that COM wrappers tied to Excel are
                            // finalized.
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();
                            System.GC.WaitForFullGCComplete();
                            System.GC.Collect();
                        }
                    }
                    else
                    {
                        ProgressPanelVisible(false);
                    }
                }
                // A press on the ruler showing the horizontal-resize cursor realigns the overlay
                // at once.
                if (isOnRule && Cursor.Current == Cursors.SizeWE)
                {
                    UpdateSizeAndPosition();
                }
            }
            captureChanged = false;
        }

        private void MdiClassMonitor_CaptureChanged(object sender, EventArgs e)
        {
            captureChanged = true;
        }

        /// <summary>
        /// Moves of the PowerPoint window realign the overlay only while it is visible.
        /// </summary>
        private void PptMonitor_Move(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdateSizeAndPosition();
            }
        }

        private void PptMonitor_Activate(object sender, EventArgs e)
        {
        }

        private void PptMonitor_Deactivate(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void PptMonitor_BackstageOpen(object sender, EventArgs e)
        {
            // While backstage is open, ChangePosition is detached so the overlay does not move;
            // both windows are hidden and shrunk to 0x0 after the size is saved.
            pptMonitor.ChangePosition -= PptMonitor_ChangePosition;
            Visible = false;
            overlay.Visible = false;
            backupSize = ClientSize;
            ClientSize = new Size(0, 0);
            overlay.ClientSize = new Size(0, 0);
        }

        private void PptMonitor_BackstageClose(object sender, EventArgs e)
        {
            // Reattaches ChangePosition, restores the saved size to both windows, shows them and
            // repaints the companion.
            pptMonitor.ChangePosition += PptMonitor_ChangePosition;
            ClientSize = backupSize;
            overlay.ClientSize = backupSize;
            Visible = true;
            overlay.Visible = true;
            overlay.Refresh();
        }

        /// <summary>
        /// The Delete key and the delete entries of the menus remove what is selected: total labels
        /// (entries named TotalLabels*), a header label or point labels. With nothing selected the
        /// chart itself goes, so the overlay closes.
        /// </summary>
        private void Waterfall_Delete(object sender, EventArgs e)
        {
            var item = sender as ToolStripItem;
            // With a menu item as sender, only its name decides whether total labels go: an item
            // named TotalLabels… deletes them even when selectedTotalLabels is empty, and any
            // other item falls through to the header and point checks. Other senders go by the
            // selection count.
            if (item != null ? item.Name.StartsWith("TotalLabels") : selectedTotalLabels.Count > 0)
                DeleteTotalLabels();
            else if (selectedLabel != null && selectedLabel.Name.StartsWith("rendavo_wf_lbl_header_"))
                DeleteAxisLabels();
            else if (selectedPoints.Count > 0)
                DeleteLabels();
            else
                Close();
        }

        /// <summary>
        /// Asks for the window that follows PowerPoint's main window and, when its handle is
        /// positive, passes both windows and that handle to WindowHelpers.SetWindowPos. A failure
        /// for the companion is ignored. Alignment runs either way.
        /// </summary>
        private void PptMonitor_ChangePosition(object sender, EventArgs e)
        {
            IntPtr next = WindowHelpers.GetNextWindow((IntPtr)PowerPointHelpers.PptApp.HWND);
            if (((int)next) > 0)
            {
                WindowHelpers.SetWindowPos(this.Handle, next);
                try
                {
                    WindowHelpers.SetWindowPos(overlay.Handle, next);
                }
                catch { }
            }

            UpdateSizeAndPosition();
        }

        private void WaterfallOverlay_Load(object sender, EventArgs e)
        {
            // In the designer no PowerPoint is present, so the alignment step is skipped.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }
            UpdateSizeAndPosition();

        }



    }





}
