/*
 * Lets the user sample a color from anywhere on screen and send it into PowerPoint. While the form
 * is active, a global low-level mouse hook records the cursor position and turns left clicks
 * outside the form into picks, and a display device context supplies the pixels. A WinForms timer
 * polls the cursor: outside the form it repaints the magnifier and shows the live RGB and hex
 * values, and inside the form it shows the last pick instead. The picked color is shared state
 * read by the add, fill, line and font buttons, which write it to the active presentation's extra
 * colors or to the current selection. The palette strip mirrors the first ten extra colors and is
 * redrawn on form paint and after each add.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Point = System.Drawing.Point;
using ColorPicker_res = telteZo.Resources.Modules.ColorTools.ColorPicker;
using ColorTools_res = telteZo.Resources.Modules.ColorTools.ColorTools;

namespace telteZo.Modules.ColorTools
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    /// <summary>
    /// Floating dialog that samples screen pixels through a global low-level mouse hook. It
    /// magnifies a 7x7 area around the cursor and applies the picked color to the PowerPoint
    /// selection or to the presentation's extra colors.
    /// </summary>
    public class ColorPicker : XtraForm
    {
        /// <summary>
        /// Shared by all instances. It supplies the localized title, hint, button captions,
        /// tooltips and the reset confirmation text.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(ColorPicker_res));

        /// <summary>
        /// Hook type passed to SetWindowsHookEx to install a global low-level mouse hook rather
        /// than a per-thread one.
        /// </summary>
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        /// <summary>
        /// Signature of the native callback. The hook receives nCode, the message id in wParam and
        /// a pointer to an MSLLHOOKSTRUCT in lParam.
        /// </summary>
        private delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);
        private LowLevelMouseProc proc;
        /// <summary>
        /// Handle returned by SetWindowsHookEx, where zero means no hook. It is passed to
        /// CallNextHookEx and UnhookWindowsHookEx.
        /// </summary>
        private IntPtr hookID = IntPtr.Zero;
        /// <summary>
        /// Written only by the timer tick and read by the hook callback, so it reflects the cursor
        /// position at the last tick.
        /// </summary>
        private bool isInForm = false;
        /// <summary>
        /// Last cursor position in virtual-screen coordinates, written by the hook callback and
        /// read by PaintMagnifier and GetPixelColor.
        /// </summary>
        private int mouseX;
        private int mouseY;
        /// <summary>
        /// Display DC created on activation and deleted on deactivation. It is the source for
        /// StretchBlt and GetPixel.
        /// </summary>
        private IntPtr screenDC;
        /// <summary>
        /// Raster operation that copies the source pixels unchanged.
        /// </summary>
        private const int SRCCOPY = 0x00CC0020;
        /// <summary>
        /// Color fixed by the last outside click. It is default(Color) until the first pick and
        /// after Reset, and the tick tests for that through IsEmpty. The add, fill, line and font
        /// buttons read it, and so does the palette highlight.
        /// </summary>
        private Color pickedColor;
        /// <summary>
        /// Color under the cursor, refreshed by each PaintMagnifier call. A click copies it into
        /// pickedColor.
        /// </summary>
        private Color currentColor;

        /// <summary>
        /// Designer container. It owns UpdateTimer, so disposing it also stops and releases the
        /// timer.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel Magnifier;
        private DevExpress.XtraEditors.LabelControl LabelR;
        private DevExpress.XtraEditors.LabelControl LabelG;
        private DevExpress.XtraEditors.LabelControl LabelB;
        /// <summary>
        /// B, G and R show the channel values as numbers, and LabelB, LabelG and LabelR are their
        /// captions. All six start hidden and are toggled together by ShowRGB.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl B;
        private DevExpress.XtraEditors.LabelControl G;
        private DevExpress.XtraEditors.LabelControl R;
        private System.Windows.Forms.Panel ColorPreview;
        private DevExpress.XtraEditors.LabelControl Hint;
        private System.Windows.Forms.Panel Palette;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton FontButton;
        private DevExpress.XtraEditors.SimpleButton LineButton;
        private DevExpress.XtraEditors.SimpleButton FillButton;
        private DevExpress.XtraEditors.LabelControl Reset;
        private DevExpress.XtraEditors.SimpleButton AddButton;
        private DevExpress.XtraEditors.LabelControl RecentColors;
        private DevExpress.XtraEditors.TextEdit WebColorEdit;
        /// <summary>
        /// No Interval is set, so it ticks at the WinForms default of 100 ms. It is enabled from
        /// construction and disabled in FormClosing.
        /// </summary>
        private System.Windows.Forms.Timer UpdateTimer;

        /// <summary>
        /// Layout of the structure the low-level mouse hook passes in lParam. Only pt is read, but
        /// the field order must match the native layout for pt to land at the right offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MSLLHOOKSTRUCT
        {
            public POINT pt;
            public int mouseData;
            public int flags;
            public int time;
            public IntPtr dwExtraInfo;
        }

        /// <summary>
        /// Native point with 32-bit coordinates, embedded at the start of MSLLHOOKSTRUCT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x, y;
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelMouseProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        /// <summary>
        /// Called with the "DISPLAY" driver so the DC covers the whole screen and accepts screen
        /// coordinates.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Scales a source rectangle into a destination rectangle. PaintMagnifier uses it to
        /// enlarge each screen pixel into an 8x8 cell.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool StretchBlt(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest, IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, int dwRop);

        /// <summary>
        /// Returns a COLORREF packed into an int, which the FromRgb extension turns into a Color.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int GetPixel(IntPtr hDC, int XPos, int YPos);

        /// <summary>
        /// InitializeComponent sets English defaults, and the lines after it overwrite them with
        /// localized texts and assign the button images.
        /// </summary>
        public ColorPicker()
        {
            this.InitializeComponent();

            this.Text = resources.GetString("ColorPicker_FormTitle");
            Hint.Text = resources.GetString("ColorPicker_Hint");
            CloseButton.Text = resources.GetString("ColorPicker_CloseButton");
            AddButton.ToolTip = resources.GetString("ColorPicker_AddButton_ToolTip");
            RecentColors.Text = resources.GetString("ColorPicker_RecentColors");
            Reset.Text = resources.GetString("ColorPicker_Reset");
            Reset.ToolTip = resources.GetString("ColorPicker_Reset_ToolTip");
            // Longer localized captions would be clipped at the designer width of 58, so the
            // button is sized to its measured text plus a 10-pixel margin.
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            AddButton.Image = ColorPicker_res.AddButton_Image;
            FillButton.Image = ColorTools_res.SetFillColor_Image;
            LineButton.Image = ColorTools_res.SetLineColor_Image;
            FontButton.Image = ColorTools_res.SetFontColor_Image;
        }

        private void ColorPicker_Activated(object sender, EventArgs e)
        {
            // The hook and the screen DC are created on every activation and released on every
            // deactivation, so each pair must stay balanced with ColorPicker_Deactivate.
            screenDC = CreateDC("DISPLAY", null, null, IntPtr.Zero);

            // The delegate is kept in a field so it stays reachable while the native hook holds a
            // pointer to it. A delegate held only in a local could be collected, and the hook
            // would then call freed code.
            proc = HookCallback;
            hookID = SetHook(proc);

            // A zero handle means the hook was not installed. Without it no clicks outside the
            // form can be picked, so the dialog closes.
            if (hookID == IntPtr.Zero)
            {
                UiHelpers.ReportError("Error setting mouse hook.", EventLogEntryType.Warning);
                Close();
            }
        }

        /// <summary>
        /// Outside the active state no hook or screen DC is held, so picking only works while this
        /// form is active.
        /// </summary>
        private void ColorPicker_Deactivate(object sender, EventArgs e)
        {
            DeleteDC(screenDC);
            UnhookWindowsHookEx(hookID);
        }

        /// <summary>
        /// Returns the new hook handle, or zero on failure. The caller stores it in hookID.
        /// </summary>
        private IntPtr SetHook(LowLevelMouseProc proc)
        {
            // SetWindowsHookEx needs a module handle for WH_MOUSE_LL; the process main module is
            // passed. A thread id of 0 makes the hook global.
            using (Process curProcess = Process.GetCurrentProcess())
            using (ProcessModule curModule = curProcess.MainModule)
                return SetWindowsHookEx(WH_MOUSE_LL, proc, GetModuleHandle(curModule.ModuleName), 0);
        }

        /// <summary>
        /// Low-level hooks are called on the thread that installed them, here the UI thread from
        /// Activated, so the callback may touch controls directly.
        /// </summary>
        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            int wm = (int)wParam;
            // A negative nCode must go straight to CallNextHookEx without processing. Only moves
            // and left-button presses update the tracked position.
            if (nCode >= 0 && (wm == ColorPicker.WM_MOUSEMOVE || wm == ColorPicker.WM_LBUTTONDOWN))
            {
                // lParam points at native memory, so the struct is copied into a managed value
                // before pt is read.
                MSLLHOOKSTRUCT hs = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
                mouseX = hs.pt.x;
                mouseY = hs.pt.y;

                // A click inside the form is left alone so its buttons still work. Only clicks
                // elsewhere on screen pick a color.
                if (wm == ColorPicker.WM_LBUTTONDOWN && !isInForm)
                {
                    // A pick shows the RGB labels and enables the action buttons. It then stores
                    // the color sampled by the last magnifier refresh rather than reading the
                    // pixel again at the click point.
                    ShowRGB(true);
                    EnableButtons(true);
                    pickedColor = currentColor;
                    using (Graphics g = ColorPreview.CreateGraphics())
                    using (var brush = new SolidBrush(pickedColor))
                    {
                        // One pixel is taken off the scaled 32 so the outline drawn at that size
                        // stays inside the 32-pixel preview panel.
                        var size = UiHelpers.Zoom(32, Handle) - 1;
                        g.FillRectangle(brush, 0, 0, size, size);
                        g.DrawRectangle(Pens.DarkGray, 0, 0, size, size);
                    }
                    // A nonzero return swallows the click, so the window under the cursor never
                    // receives it while picking.
                    return new IntPtr(1);
                }
            }
            // Every other message, and every call with a negative nCode, is passed on so other
            // hooks and the target windows still see it.
            return CallNextHookEx(hookID, nCode, wParam, lParam);
        }

        /// <summary>
        /// Paints a 7x7 source block, each pixel stretched 8x into a 56x56 area with a 1-pixel
        /// border. Cells beyond the screen edge are hatched instead.
        /// </summary>
        private void PaintMagnifier()
        {
            // center is the offset of the cursor pixel within the 7x7 block. Example: x = 1 gives
            // l = 2, so the copy starts at mouseX - 1, is 5 pixels wide and lands 16 unscaled
            // pixels right.
            var center = 3;
            // 56 is 7 source pixels times 8. The Magnifier panel is 58 wide so the 1-pixel frame
            // fits on both sides.
            var width = UiHelpers.Zoom(56, Handle);
            var height = UiHelpers.Zoom(56, Handle);

            // l, r, t and b count the columns or rows of the 7x7 block that fall beyond each
            // screen edge. The else-if chains keep at most one of l and r, and at most one of t
            // and b, nonzero.
            var l = 0; var r = 0; var t = 0; var b = 0;

            // Edges are measured against the monitor under the cursor, so a block that straddles
            // two monitors is hatched at the shared edge.
            var screen = Screen.FromPoint(new Point(mouseX, mouseY)).Bounds;
            var screenWidth = screen.Width;
            var screenHeight = screen.Height;

            // x and y are the cursor position relative to that monitor's top-left corner.
            var x = mouseX - screen.Left;
            var y = mouseY - screen.Top;

            if (x < center)
            {
                l = center - x;
            }
            else if (x >= screenWidth - center)
            {
                // At the last column, x = screenWidth - 1 gives r = 3, so the three missing
                // columns on the right are hatched.
                r = x + center + 1 - screenWidth;
            }
            // Same rule vertically. y = 0 gives t = 3, and y = screenHeight - 1 gives b = 3.
            if (y < center)
            {
                t = center - y;
            }
            else if (y >= screenHeight - center)
            {
                b = y + center + 1 - screenHeight;
            }

            // Sampling here means each magnifier refresh also updates currentColor, which the tick
            // then shows through UpdateRGB.
            currentColor = GetPixelColor();

            using (Graphics g = Magnifier.CreateGraphics())
            {
                // Destination offsets start at 1 to leave room for the gray frame drawn afterwards
                // at 0 and width + 1.
                StretchBlt(g.GetHdc(),
                           1 + UiHelpers.Zoom(8 * l, Handle),
                           1 + UiHelpers.Zoom(8 * t, Handle),
                           width - UiHelpers.Zoom(8 * (l + r), Handle),
                           height - UiHelpers.Zoom(8 * (t + b), Handle),
                           screenDC,
                           mouseX - center + l,
                           mouseY - center + t,
                           7 - l - r,
                           7 - t - b,
                           SRCCOPY);
                // The HDC must be released before any further GDI+ drawing on g.
                g.ReleaseHdc();

                // Each fill covers the strip for l, r, t or b. A zero count gives a rectangle of
                // zero width or height. Example: r = 2 hatches a strip of Zoom(16) at the right
                // edge.
                using (var brush = new TextureBrush(ColorPicker_res.Hatch))
                {
                    g.FillRectangle(brush, 1, 1, UiHelpers.Zoom(8 * l, Handle), height);
                    g.FillRectangle(brush, 1 + width - UiHelpers.Zoom(8 * r, Handle), 1, UiHelpers.Zoom(8 * r, Handle), height);
                    g.FillRectangle(brush, 1, 1, width, UiHelpers.Zoom(8 * t, Handle));
                    g.FillRectangle(brush, 1, 1 + height - UiHelpers.Zoom(8 * b, Handle), width, UiHelpers.Zoom(8 * b, Handle));
                }

                // The frame spans 0 to width + 1 and encloses the scaled content drawn from offset
                // 1.
                g.DrawRectangle(Pens.DarkGray, 0, 0, width + 1, height + 1);

                // The marker around the cursor pixel uses the inverted sampled color so it stays
                // visible on any background.
                using (var pen = new Pen(currentColor.Invert()))
                {
                    // The marker starts at scaled 24, the cell of the cursor pixel. An outline 7
                    // wide covers 8 pixels, which outlines exactly that cell.
                    g.DrawRectangle(pen,
                                    1 + UiHelpers.Zoom(center * 8, Handle),
                                    1 + UiHelpers.Zoom(center * 8, Handle),
                                    UiHelpers.Zoom(7, Handle),
                                    UiHelpers.Zoom(7, Handle));
                }
            }
        }

        /// <summary>
        /// Alpha is ignored. Only the three channels are shown and put into the hex string.
        /// </summary>
        private void UpdateRGB(Color color)
        {
            R.Text = color.R.ToString();
            G.Text = color.G.ToString();
            B.Text = color.B.ToString();
            // Lowercase, two digits per channel. For example, 255, 0, 16 becomes #ff0010.
            WebColorEdit.Text = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        }

        private Color GetPixelColor()
        {
            // screenDC is a "DISPLAY" DC, so mouseX and mouseY are used as raw screen coordinates
            // here.
            return GetPixel(screenDC, mouseX, mouseY).FromRgb();
        }

        /// <summary>
        /// Compares against the form's outer bounds, title bar and border included. Both values are
        /// in screen coordinates.
        /// </summary>
        private bool CheckMousePosition()
        {
            return Bounds.Contains(Cursor.Position);
        }

        /// <summary>
        /// Draws at most 10 slots at a 17-pixel pitch with 13-pixel squares, both before scaling.
        /// Slots beyond ExtraColors.Count get only a light gray outline.
        /// </summary>
        private void PaintPalette()
        {
            // Slot i starts at i * width, so 10 slots span 9 * 17 + 13 = 166 unscaled pixels,
            // inside the 167-wide Palette panel.
            int width = UiHelpers.Zoom(17, Handle);
            int squareSize = UiHelpers.Zoom(13, Handle);

            Presentation pptPres = null;
            ExtraColors pptColors = null;

            // This runs from the Paint handler, so errors from PowerPoint or drawing are logged
            // rather than thrown, and the palette may be left partly drawn.
            try
            {
                using (Graphics g = Palette.CreateGraphics())
                using (Pen outerOutline = new Pen(Color.FromArgb(239, 72, 16)))
                using (Pen innerOutline = new Pen(Color.FromArgb(255, 226, 148)))
                {
                    pptPres = PowerPointHelpers.PptApp.ActivePresentation;
                    pptColors = pptPres.ExtraColors;

                    // Only the first 10 extra colors are shown. Any beyond that are not drawn.
                    for (int i = 0; i < 10; i++)
                    {
                        if (i < pptColors.Count)
                        {
                            // ExtraColors is a one-based COM collection, hence i + 1.
                            Color color = pptColors[i + 1].FromRgb();
                            using (SolidBrush colorBrush = new SolidBrush(color))
                                g.FillRectangle(colorBrush, i * width, 0, squareSize, squareSize);

                            // The swatch equal to the last picked color gets the two-tone
                            // highlight outline.
                            if (color.Equals(pickedColor))
                            {
                                g.DrawRectangle(outerOutline, i * width, 0, squareSize, squareSize);
                                g.DrawRectangle(innerOutline, i * width + 1, 1, squareSize - 2, squareSize - 2);
                            }
                            else
                            {
                                g.DrawRectangle(Pens.DarkGray, i * width, 0, squareSize, squareSize);
                            }
                        }
                        else
                        {
                            g.DrawRectangle(Pens.LightGray, i * width, 0, squareSize, squareSize);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Released in finally so the COM references are dropped even after an error. The
                // null checks cover a failure before either was obtained.
                if (pptColors != null)
                {
                    Marshal.ReleaseComObject(pptColors);
                }
                if (pptPres != null)
                {
                    Marshal.ReleaseComObject(pptPres);
                }
            }
        }

        /// <summary>
        /// Only fires while the form itself has focus, because KeyPreview is not set.
        /// </summary>
        private void ColorPicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Palette has no paint handler of its own, so every form paint redraws it through
        /// CreateGraphics.
        /// </summary>
        private void ColorPicker_Paint(object sender, PaintEventArgs e)
        {
            PaintPalette();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Reset_Click(object sender, EventArgs e)
        {
            // No defaults to the second button, so pressing Enter keeps the current colors.
            if (UiHelpers.AskQuestion(resources.GetString("ColorPicker_ResetConfirm"),
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxDefaultButton.Button2,
                                                     FormLocation.NearCursor,
                                                     MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Both COM references are released after the update, below.
                Presentation pptPres = PowerPointHelpers.PptApp.ActivePresentation;
                ExtraColors pptColors = pptPres.ExtraColors;

                // The presentation's extra colors are replaced with the recent list from
                // ColorPalette.xml. If the file or its recent node is missing, the list is left
                // empty.
                pptColors.Clear();

                // A null result is treated as no palette file, which leaves the extra colors empty
                // after the Clear above.
                SafeXmlDocument xmlColorPalette = FileHelpers.LoadXmlDocumentInCurrentStyle("ColorPalette.xml");

                if (xmlColorPalette != null)
                {
                    XmlElement xeRecent = (XmlElement)xmlColorPalette.SelectSingleNode("//rendavo/recent");
                    if (xeRecent != null)
                    {
                        // Colors are added in reverse document order.
                        foreach (XmlElement pcElement in xeRecent.SelectNodes("color").OfType<XmlElement>().Reverse())
                        {
                            // Each rgb attribute is parsed as an HTML color and converted to
                            // PowerPoint's RGB integer before it is added.
                            pptColors.Add(pcElement.GetAttribute("rgb").FromHtml().ToRgb());
                        }
                    }
                }

                Marshal.ReleaseComObject(pptColors);
                Marshal.ReleaseComObject(pptPres);

                // default(Color) is IsEmpty, which the timer uses to hide the RGB labels when
                // nothing has been picked.
                pickedColor = default(Color);
                // Invalidate raises ColorPicker_Paint, which redraws the palette from the replaced
                // list with no highlight, since pickedColor is now empty.
                Invalidate();
                ShowRGB(false);
            }
        }

        /// <summary>
        /// Visible is written only when it changes, so a call with the current state leaves the
        /// controls untouched.
        /// </summary>
        private void ShowRGB(bool visible)
        {
            if (R.Visible != visible)
            {
                R.Visible = visible;
            }
            if (G.Visible != visible)
            {
                G.Visible = visible;
            }
            if (B.Visible != visible)
            {
                B.Visible = visible;
            }
            if (LabelR.Visible != visible)
            {
                LabelR.Visible = visible;
            }
            if (LabelG.Visible != visible)
            {
                LabelG.Visible = visible;
            }
            if (LabelB.Visible != visible)
            {
                LabelB.Visible = visible;
            }
        }

        /// <summary>
        /// The selection is checked when this runs, which in the shown code happens on each pick.
        /// </summary>
        private void EnableButtons(bool enabled)
        {
            AddButton.Enabled = enabled;

            // Fill, line and font only follow enabled when the selection holds shapes or text.
            // Otherwise they are forced off even after a pick.
            if (PowerPointHelpers.HasShapeSelection(1, int.MaxValue, false) || PowerPointHelpers.HasTextSelection(false, 0, int.MaxValue))
            {
                FillButton.Enabled = enabled;
                LineButton.Enabled = enabled;
                FontButton.Enabled = enabled;
            }
            else
            {
                FillButton.Enabled = false;
                LineButton.Enabled = false;
                FontButton.Enabled = false;
            }
        }

        /// <summary>
        /// The button is enabled only after a pick, so pickedColor holds a sampled color here. The
        /// palette is redrawn at once, so the new swatch shows with its highlight.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            Presentation pptPres = PowerPointHelpers.PptApp.ActivePresentation;
            ExtraColors pptColors = pptPres.ExtraColors;

            pptColors.Add(pickedColor.ToRgb());

            Marshal.ReleaseComObject(pptColors);
            Marshal.ReleaseComObject(pptPres);

            PaintPalette();
        }

        /// <summary>
        /// Applies the picked color as fill to the current selection through ColorIterator. The
        /// PaletteColor is built with an empty name.
        /// </summary>
        private void FillButton_Click(object sender, EventArgs e)
        {
            var pptDocWin = PowerPointHelpers.PptApp.ActiveWindow;
            var pptSel = pptDocWin.Selection;

            ColorHelpers.ColorIterator(pptSel, ColorHelpers.ColorFormatType.Fill, new PaletteColor(pickedColor, "", false));

            Marshal.ReleaseComObject(pptSel);
            Marshal.ReleaseComObject(pptDocWin);
        }

        /// <summary>
        /// Same steps as FillButton_Click, using the line format.
        /// </summary>
        private void LineButton_Click(object sender, EventArgs e)
        {
            var pptDocWin = PowerPointHelpers.PptApp.ActiveWindow;
            var pptSel = pptDocWin.Selection;

            ColorHelpers.ColorIterator(pptSel, ColorHelpers.ColorFormatType.Line, new PaletteColor(pickedColor, "", false));

            Marshal.ReleaseComObject(pptSel);
            Marshal.ReleaseComObject(pptDocWin);
        }

        /// <summary>
        /// Same steps as FillButton_Click, using the font format.
        /// </summary>
        private void FontButton_Click(object sender, EventArgs e)
        {
            var pptDocWin = PowerPointHelpers.PptApp.ActiveWindow;
            var pptSel = pptDocWin.Selection;

            ColorHelpers.ColorIterator(pptSel, ColorHelpers.ColorFormatType.Font, new PaletteColor(pickedColor, "", false));

            Marshal.ReleaseComObject(pptSel);
            Marshal.ReleaseComObject(pptDocWin);
        }

        /// <summary>
        /// The form's KeyDown does not see keys typed into this read-only field, so Escape is
        /// handled here as well.
        /// </summary>
        private void WebColorEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Polls the cursor instead of relying on form mouse events, because the cursor is mostly
        /// outside the form.
        /// </summary>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            if (IsDisposed || !Visible)
            {
                return;
            }

            // The form can be disposed between the visibility check and the drawing; that
            // exception is ignored.
            try
            {
                // Comparing the old and new values detects crossings of the form edge, so the logo
                // and picked values are drawn once per entry rather than on every tick.
                var oldIsInForm = isInForm;
                isInForm = CheckMousePosition();

                // Leaving the form shows the live values again.
                if (!isInForm && oldIsInForm)
                {
                    ShowRGB(true);
                }

                // On entering the form, the magnifier shows the logo and the fields show the
                // picked color instead of the pixel under the cursor.
                if (isInForm && !oldIsInForm)
                {
                    if (pickedColor.IsEmpty)
                    {
                        ShowRGB(false);
                    }
                    // While the cursor is inside the form, currentColor is reset to white, so a
                    // stale sample is not kept.
                    currentColor = Color.White;

                    var logo = UiHelpers.GetLogo(Handle, false);
                    using (var g = Magnifier.CreateGraphics())
                    {
                        g.Clear(Color.White);
                        // The logo is right-aligned at the top of the magnifier, 1 pixel in from
                        // its right edge.
                        g.DrawImage(logo, Magnifier.Width - logo.Width - 1, 0, logo.Width, logo.Height);
                    }
                    UpdateRGB(pickedColor);
                }

                // Outside the form, every tick repaints the magnifier and shows the live sample.
                if (!isInForm)
                {
                    PaintMagnifier();
                    UpdateRGB(currentColor);
                }
            }
            catch (ObjectDisposedException)
            { 
            }
        }

        private void ColorPicker_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so no tick paints while the form is closing.
            UpdateTimer.Enabled = false;
        }

        /// <summary>
        /// Disposing components also disposes UpdateTimer, which was created inside that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls at 96 DPI with English default texts and wires the event handlers.
        /// AutoScaleMode.Dpi rescales the layout, and the drawing code scales its own sizes through
        /// UiHelpers.Zoom to match.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Magnifier = new System.Windows.Forms.Panel();
            this.LabelR = new DevExpress.XtraEditors.LabelControl();
            this.LabelG = new DevExpress.XtraEditors.LabelControl();
            this.LabelB = new DevExpress.XtraEditors.LabelControl();
            this.B = new DevExpress.XtraEditors.LabelControl();
            this.G = new DevExpress.XtraEditors.LabelControl();
            this.R = new DevExpress.XtraEditors.LabelControl();
            this.ColorPreview = new System.Windows.Forms.Panel();
            this.Hint = new DevExpress.XtraEditors.LabelControl();
            this.Palette = new System.Windows.Forms.Panel();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.FontButton = new DevExpress.XtraEditors.SimpleButton();
            this.LineButton = new DevExpress.XtraEditors.SimpleButton();
            this.FillButton = new DevExpress.XtraEditors.SimpleButton();
            this.Reset = new DevExpress.XtraEditors.LabelControl();
            this.AddButton = new DevExpress.XtraEditors.SimpleButton();
            this.RecentColors = new DevExpress.XtraEditors.LabelControl();
            this.WebColorEdit = new DevExpress.XtraEditors.TextEdit();
            this.UpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WebColorEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Magnifier
            // 
            this.Magnifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Magnifier.Location = new System.Drawing.Point(113, 7);
            this.Magnifier.Name = "Magnifier";
            this.Magnifier.Size = new System.Drawing.Size(58, 58);
            this.Magnifier.TabIndex = 2;
            // 
            // LabelR
            // 
            this.LabelR.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.LabelR.Appearance.Options.UseBackColor = true;
            this.LabelR.Appearance.Options.UseTextOptions = true;
            this.LabelR.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.LabelR.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.LabelR.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LabelR.Location = new System.Drawing.Point(41, 30);
            this.LabelR.Margin = new System.Windows.Forms.Padding(0);
            this.LabelR.Name = "LabelR";
            this.LabelR.Size = new System.Drawing.Size(7, 13);
            this.LabelR.TabIndex = 4;
            this.LabelR.Text = "R";
            this.LabelR.Visible = false;
            // 
            // LabelG
            // 
            this.LabelG.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.LabelG.Appearance.Options.UseBackColor = true;
            this.LabelG.Appearance.Options.UseTextOptions = true;
            this.LabelG.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.LabelG.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.LabelG.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LabelG.Location = new System.Drawing.Point(41, 42);
            this.LabelG.Margin = new System.Windows.Forms.Padding(0);
            this.LabelG.Name = "LabelG";
            this.LabelG.Size = new System.Drawing.Size(7, 13);
            this.LabelG.TabIndex = 4;
            this.LabelG.Text = "G";
            this.LabelG.Visible = false;
            // 
            // LabelB
            // 
            this.LabelB.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.LabelB.Appearance.Options.UseBackColor = true;
            this.LabelB.Appearance.Options.UseTextOptions = true;
            this.LabelB.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.LabelB.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.LabelB.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LabelB.Location = new System.Drawing.Point(41, 54);
            this.LabelB.Margin = new System.Windows.Forms.Padding(0);
            this.LabelB.Name = "LabelB";
            this.LabelB.Size = new System.Drawing.Size(6, 13);
            this.LabelB.TabIndex = 4;
            this.LabelB.Text = "B";
            this.LabelB.Visible = false;
            // 
            // B
            // 
            this.B.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.B.Appearance.Options.UseBackColor = true;
            this.B.Appearance.Options.UseTextOptions = true;
            this.B.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.B.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.B.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.B.Location = new System.Drawing.Point(53, 54);
            this.B.Margin = new System.Windows.Forms.Padding(0);
            this.B.Name = "B";
            this.B.Size = new System.Drawing.Size(30, 13);
            this.B.TabIndex = 7;
            this.B.Visible = false;
            // 
            // G
            // 
            this.G.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.G.Appearance.Options.UseBackColor = true;
            this.G.Appearance.Options.UseTextOptions = true;
            this.G.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.G.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.G.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.G.Location = new System.Drawing.Point(53, 42);
            this.G.Margin = new System.Windows.Forms.Padding(0);
            this.G.Name = "G";
            this.G.Size = new System.Drawing.Size(30, 13);
            this.G.TabIndex = 6;
            this.G.Visible = false;
            // 
            // R
            // 
            this.R.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.R.Appearance.Options.UseBackColor = true;
            this.R.Appearance.Options.UseTextOptions = true;
            this.R.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.R.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.R.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.R.Location = new System.Drawing.Point(53, 30);
            this.R.Margin = new System.Windows.Forms.Padding(0);
            this.R.Name = "R";
            this.R.Size = new System.Drawing.Size(30, 13);
            this.R.TabIndex = 5;
            this.R.Visible = false;
            // 
            // ColorPreview
            // 
            this.ColorPreview.BackColor = System.Drawing.Color.Transparent;
            this.ColorPreview.Location = new System.Drawing.Point(4, 33);
            this.ColorPreview.Margin = new System.Windows.Forms.Padding(0);
            this.ColorPreview.Name = "ColorPreview";
            this.ColorPreview.Size = new System.Drawing.Size(32, 32);
            this.ColorPreview.TabIndex = 3;
            // 
            // Hint
            // 
            this.Hint.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Hint.Appearance.Options.UseBackColor = true;
            this.Hint.Appearance.Options.UseTextOptions = true;
            this.Hint.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.Hint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Hint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Hint.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Hint.Location = new System.Drawing.Point(4, 2);
            this.Hint.Margin = new System.Windows.Forms.Padding(0);
            this.Hint.Name = "Hint";
            this.Hint.Size = new System.Drawing.Size(105, 30);
            this.Hint.TabIndex = 4;
            this.Hint.Text = "Click to pick a color from screen...";
            // 
            // Palette
            // 
            this.Palette.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Palette.BackColor = System.Drawing.Color.Transparent;
            this.Palette.Location = new System.Drawing.Point(4, 110);
            this.Palette.Margin = new System.Windows.Forms.Padding(0);
            this.Palette.Name = "Palette";
            this.Palette.Size = new System.Drawing.Size(167, 15);
            this.Palette.TabIndex = 4;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(76, 127);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(95, 20);
            this.ButtonPanel.TabIndex = 10;
            // 
            // CloseButton
            // 
            this.CloseButton.AllowFocus = false;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(37, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(58, 20);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // FontButton
            // 
            this.FontButton.AllowFocus = false;
            this.FontButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.FontButton.Enabled = false;
            this.FontButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.FontButton.Location = new System.Drawing.Point(88, 69);
            this.FontButton.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.FontButton.Name = "FontButton";
            this.FontButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.FontButton.Size = new System.Drawing.Size(20, 20);
            this.FontButton.TabIndex = 15;
            this.FontButton.Click += new System.EventHandler(this.FontButton_Click);
            // 
            // LineButton
            // 
            this.LineButton.AllowFocus = false;
            this.LineButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LineButton.Enabled = false;
            this.LineButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.LineButton.Location = new System.Drawing.Point(64, 69);
            this.LineButton.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.LineButton.Name = "LineButton";
            this.LineButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LineButton.Size = new System.Drawing.Size(20, 20);
            this.LineButton.TabIndex = 14;
            this.LineButton.Click += new System.EventHandler(this.LineButton_Click);
            // 
            // FillButton
            // 
            this.FillButton.AllowFocus = false;
            this.FillButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.FillButton.Enabled = false;
            this.FillButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.FillButton.Location = new System.Drawing.Point(40, 69);
            this.FillButton.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.FillButton.Name = "FillButton";
            this.FillButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.FillButton.Size = new System.Drawing.Size(20, 20);
            this.FillButton.TabIndex = 13;
            this.FillButton.Click += new System.EventHandler(this.FillButton_Click);
            // 
            // Reset
            // 
            this.Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Reset.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Reset.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.Reset.Appearance.Options.UseFont = true;
            this.Reset.Appearance.Options.UseForeColor = true;
            this.Reset.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.Reset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Reset.Location = new System.Drawing.Point(4, 129);
            this.Reset.Margin = new System.Windows.Forms.Padding(0);
            this.Reset.Name = "Reset";
            this.Reset.Size = new System.Drawing.Size(28, 13);
            this.Reset.TabIndex = 21;
            this.Reset.Text = "Reset";
            this.Reset.Click += new System.EventHandler(this.Reset_Click);
            // 
            // AddButton
            // 
            this.AddButton.AllowFocus = false;
            this.AddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AddButton.Enabled = false;
            this.AddButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.AddButton.Location = new System.Drawing.Point(4, 69);
            this.AddButton.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.AddButton.Name = "AddButton";
            this.AddButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.AddButton.Size = new System.Drawing.Size(20, 20);
            this.AddButton.TabIndex = 22;
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // RecentColors
            // 
            this.RecentColors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RecentColors.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RecentColors.Appearance.Options.UseFont = true;
            this.RecentColors.Appearance.Options.UseTextOptions = true;
            this.RecentColors.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.RecentColors.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.RecentColors.Location = new System.Drawing.Point(0, 92);
            this.RecentColors.Name = "RecentColors";
            this.RecentColors.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.RecentColors.Size = new System.Drawing.Size(175, 16);
            this.RecentColors.TabIndex = 23;
            this.RecentColors.Text = "Recent Colors";
            // 
            // WebColorEdit
            // 
            this.WebColorEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.WebColorEdit.Location = new System.Drawing.Point(113, 69);
            this.WebColorEdit.Name = "WebColorEdit";
            this.WebColorEdit.Properties.ReadOnly = true;
            this.WebColorEdit.Size = new System.Drawing.Size(58, 20);
            this.WebColorEdit.TabIndex = 24;
            this.WebColorEdit.ToolTip = "Web Color";
            this.WebColorEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WebColorEdit_KeyDown);
            // 
            // UpdateTimer
            // 
            this.UpdateTimer.Enabled = true;
            this.UpdateTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);
            // 
            // ColorPicker
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(175, 151);
            this.Controls.Add(this.WebColorEdit);
            this.Controls.Add(this.RecentColors);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.Reset);
            this.Controls.Add(this.FontButton);
            this.Controls.Add(this.LineButton);
            this.Controls.Add(this.FillButton);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Palette);
            this.Controls.Add(this.ColorPreview);
            this.Controls.Add(this.B);
            this.Controls.Add(this.G);
            this.Controls.Add(this.R);
            this.Controls.Add(this.LabelB);
            this.Controls.Add(this.LabelG);
            this.Controls.Add(this.Hint);
            this.Controls.Add(this.LabelR);
            this.Controls.Add(this.Magnifier);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorPicker";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Pick Color from Screen";
            this.Activated += new System.EventHandler(this.ColorPicker_Activated);
            this.Deactivate += new System.EventHandler(this.ColorPicker_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ColorPicker_FormClosing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorPicker_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorPicker_KeyDown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WebColorEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
