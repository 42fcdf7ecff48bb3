/*
 * Static helpers for the waterfall chart wizard: shared tag names and layout limits, parsing of
 * stored colors and numbers, placement of dialogs over the active PowerPoint window, conversion of
 * rich text between Excel cells and a simple b/i/u/sup/sub markup, font styling from XML, and
 * computation of axis steps. Several methods fetch PowerPointHelpers.PptApp.ActiveWindow and
 * release that COM window in a finally block, so no reference outlives the call. Excel formatting
 * writes go through TryInvokeExcel, which retries one specific COM error. The protected-text
 * methods rely on HtmlHelpers.ParseText splitting markup into TextProperty runs, with GetProtected
 * measuring each run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraEditors;
using System.Runtime.InteropServices;
using System.Globalization;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraEditors.ColorPick.Picker;
using DevExpress.XtraEditors.Repository;
using Microsoft.Office.Core;
using System.Runtime.InteropServices.ComTypes;
using telteZo.Helpers;

using Excel = Microsoft.Office.Interop.Excel;

namespace telteZo.Modules.WaterfallWizard
{
    public static class WaterfallHelpers
    {
        public const string WATERFALLWIZARD_XML = "Waterfall.xml";

        public const string WATERFALLWIZARD_TAG = "rendavo_waterfall";
        public const string WATERFALLWIZARD_STYLE_ID_TAG = "rendavo_waterfall_style_id";
        public const string WATERFALLWIZARD_STYLE_NAME_TAG = "rendavo_wterfall_style_name";
        public const string WATERFALLWIZARD_STYLE_KEEP_TAG = "rendavo_waterfall_style_keep";

        public const int OFFSET_WATERFALL = 20;

        public const int WATERFALL_MIN_WIDTH = 300;
        public const int WATERFALL_MIN_HEIGHT = 350;
        public const int WATERFALL_PLOTAREA_LEFT = 7;
        public const int WATERFALL_PLOTAREA_TOP = 7;
        public const int WATERFALL_PLOTAREA_RIGHT = 11;
        public const int WATERFALL_PLOTAREA_BOTTOM = 11;
        public const int WATERFALL_PLOTAREA_MIN_WIDTH = 150;
        public const int WATERFALL_PLOTAREA_MIN_HEIGHT = 100;

        public const int OFFSET_CURSORSIZE = 4;

        /// <summary>
        /// Scales a value for the active window's display by passing its HWND to UiHelpers.Zoom; if
        /// getting the window or zooming throws, the value comes back unchanged.
        /// </summary>
        public static int Zoom(int value)
        {
            int res = value;
            Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                res = UiHelpers.Zoom(value, wnd.HWND);
            }
            catch
            {
                // Returning from the catch still runs the finally block, so the window is released
                // on this path too.
                return value;
            }
            finally
            {
                if (wnd != null) Marshal.ReleaseComObject(wnd);
            }

            return res;
        }

        /// <summary>
        /// A null cell value becomes "0", so callers that parse the result get zero instead of a
        /// null reference; any other object goes through ToString.
        /// </summary>
        public static string TextFromCellRange(object obj)
        {
            if(obj != null) return obj.ToString();
            return "0";
        }

        /// <summary>
        /// A "," separator selects German culture (comma decimal, period grouping); any other
        /// separator selects en-US. For example, "1,5" with "," gives 1.5, while "1,500" with "."
        /// reads the comma as grouping and gives 1500. Text that cannot be parsed gives 0.0, which
        /// callers cannot tell apart from a real zero.
        /// </summary>
        public static double GetDouble(string value, string decimalSeparator)
        {
            CultureInfo culture = decimalSeparator == "," ? new CultureInfo("de") : new CultureInfo("en-US");
            var style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

            if(Double.TryParse(value, style, culture, out double val))
                return val;

            return 0.0;
        }

        /// <summary>
        /// Invokes the action up to ten times. Only a COMException with error code -2146777998 is
        /// retried, after logging and a 50 ms sleep. Any other COM error is logged and then
        /// rethrown or turned into false, depending on throwUnexpectedExceptions. Non-COM
        /// exceptions are not caught. A retry runs the whole action again, including any writes it
        /// made before failing.
        /// </summary>
        public static bool TryInvokeExcel(Action action, bool throwUnexpectedExceptions = true)
        {
            int retryCount = 0;

            while (retryCount < 10)
            {
                retryCount++;
                try
                {
                    action.Invoke();
                    return true;
                }
                catch (COMException e)
                {
                    if (e.ErrorCode != -2146777998)
                    {
                        if (throwUnexpectedExceptions)
                        {
                            UiHelpers.LogError(e);
                            // A bare throw keeps the original stack trace for the caller.
                            throw;
                        }
                        else
                        {
                            UiHelpers.LogError(e);
                            return false;
                        }
                    }

                    UiHelpers.LogError(e);
                    UiHelpers.LogError($"Retrying in 50ms ({retryCount})");
                    Thread.Sleep(50);
                }
            }

            // Reached only after ten consecutive retryable failures.
            return false;
        }

        /// <summary>
        /// Anchors the dialog at the shape's top-left corner, in slide points.
        /// </summary>
        public static System.Drawing.Point GetDialogLocation(Microsoft.Office.Interop.PowerPoint.Shape shape, XtraForm form)
        {
            return GetDialogLocation(shape.Left, shape.Top, form);
        }

        /// <summary>
        /// Anchors the dialog 10 points past the rectangle's bottom-right corner; a rectangle at
        /// (100, 50) sized 200 by 80 gives (310, 140).
        /// </summary>
        public static System.Drawing.Point GetDialogLocation(System.Drawing.RectangleF rect, XtraForm form)
        {
            return GetDialogLocation(rect.Left + rect.Width + 10, rect.Top + rect.Height + 10, form);
        }

        /// <summary>
        /// Converts slide points to screen pixels, then clamps the form against the slide canvas:
        /// the left edge is held at canvas.Left, and the right and bottom edges are held inside the
        /// canvas. The top edge is not clamped. If anything throws, the coordinates reached so far
        /// are returned, which is (0, 0) when the window lookup fails.
        /// </summary>
        public static System.Drawing.Point GetDialogLocation(float left, float top, XtraForm form)
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd = null;
            int x = 0;
            int y = 0;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                Rectangle canvas = PowerPointHelpers.GetSlideCanvas(wnd);
                x = wnd.PointsToScreenPixelsX(left);
                y = wnd.PointsToScreenPixelsY(top);

                if(x < canvas.Left)
                    x = canvas.Left;

                // The right-edge clamp runs after the left clamp. For example, with canvas.Right
                // 1000, a form width of 300 and x 850, x becomes 700.
                if(x + form.Width > canvas.Right)
                    x = canvas.Right - form.Width;

                if(y + form.Height > canvas.Bottom)
                    y = canvas.Bottom - form.Height;
            }
            catch
            {
            }
            finally
            {
                if(wnd != null) Marshal.ReleaseComObject(wnd);
            }

            return new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Draws a solid swatch with a gray outline. Both are drawn at size minus one so the
        /// one-pixel border stays inside the bitmap. The caller owns the returned Bitmap and must
        /// dispose it.
        /// </summary>
        public static Image CreateZoomedImage(int zoomedSize, Color color)
        {
            Bitmap img = new Bitmap(zoomedSize, zoomedSize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            using (Graphics grfx = Graphics.FromImage(img))
            using (Brush brush = new SolidBrush(color))    // draw over entire image
            {
                grfx.FillRectangle(brush, 0, 0, zoomedSize - 1, zoomedSize - 1);
                grfx.DrawRectangle(Pens.Gray, 0, 0, zoomedSize - 1, zoomedSize - 1);
            }

            return img;
        }

        /// <summary>
        /// Draws horizontal bands zoomedSize / 6 pixels high (integer division), cycling through
        /// the colors. Bands are drawn one full pass of the list at a time until six or more exist.
        /// With size 24 and two colors, bands 4 pixels high alternate at y = 0, 4, …, 20. An empty
        /// list draws nothing and leaves a transparent bitmap.
        /// </summary>
        public static Image CreateZoomedImage(int zoomedSize, List<Color> colors)
        {
            Bitmap img = new Bitmap(zoomedSize, zoomedSize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            int step = zoomedSize / 6;

            using (Graphics grfx = Graphics.FromImage(img))
            {
                for (int i = 0; i < 6 && colors.Count > 0;)
                {
                    foreach (Color color in colors)
                    {
                        using (Brush brush = new SolidBrush(color))    // draw over entire image
                        {
                            grfx.FillRectangle(brush, 0, i * step, zoomedSize - 1, step);
                        }
                        // Redrawing the outline after each band keeps it on top of the fills.
                        grfx.DrawRectangle(Pens.Gray, 0, 0, zoomedSize - 1, zoomedSize - 1);

                        i++;
                    }
                }
            }

            return img;
        }

        /// <summary>
        /// Reads the part before the first '!' either as an HTML color or as
        /// "themeIndex:brightness". A blank input gives White. A non-numeric theme index makes
        /// int.Parse throw. For example, "5:0.4!x" uses theme slot 5 with brightness 0.4, and "5"
        /// or "5:" uses the theme RGB unchanged.
        /// </summary>
        public static Color ToColor(this string fromValue)
        {
            if (string.IsNullOrWhiteSpace(fromValue))
                return Color.White;

            var first = fromValue.Split('!').First();

            if(ColorHelpers.IsHtml(first))
                return ColorHelpers.FromHtml(first);

            // Here the theme colors are fetched without a shape, unlike AssignColor, which
            // resolves them against a given shape.
            var colors = PowerPointHelpers.GetThemeColors();
            var parts = first.Split(':');
            MsoThemeColorIndex themeColor = (MsoThemeColorIndex)int.Parse(parts[0]);
            float value = 0;

            if(parts.Length > 1 && parts[1].Length > 0)
                value = FileHelpers.ParseFloat(parts[1], 0);

            if(parts.Length > 2 && parts[2].Length > 0)
                FileHelpers.ParseFloat(parts[2], 0);

            int rgb = 0;

            // A zero brightness skips ApplyBrightnessToRGB and takes the theme RGB as is.
            if(value == 0)
            {
                rgb = colors[themeColor];
            }
            else
            {
                rgb = ColorHelpers.ApplyBrightnessToRGB(colors[themeColor], value);
            }

            return ColorHelpers.FromRgb(rgb);
        }

        /// <summary>
        /// Shows the DevExpress color picker centered on the active form, with transparency and the
        /// web-safe button turned off. Cancelling returns Color.Empty, so callers must check for
        /// Color.Empty before applying the result. The picker and its repository item are disposed
        /// on return.
        /// </summary>
        public static Color ShowColorDialog(Color color)
        {
            using (RepositoryItemColorPickEdit repColor = new RepositoryItemColorPickEdit())
            using (FrmColorPicker dlg = new FrmColorPicker(repColor))
            {
                repColor.ColorDialogOptions.AllowTransparency = false;
                repColor.ColorDialogOptions.ShowMakeWebSafeButton = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.SelectedColor = color;

                if (dlg.ShowDialog(Form.ActiveForm) == DialogResult.OK)
                    return dlg.SelectedColor;
                else
                    return Color.Empty;
            }
        }

        /// <summary>
        /// Counts non-empty lines, treating CRLF, vertical tab, LF and CR as breaks. Blank lines
        /// are dropped, so "a\r\n\r\nb" gives 2 and an empty string gives 0.
        /// </summary>
        public static int LinesCount(string text)
        {
            var delims = new[] { "\r\n", "\v", "\n", "\r" };
            return text.Split(delims, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Returns the text of the first run that GetProtected reports as a block (-1), or "" when
        /// the markup has no "&lt;block&gt;" tag or no such run exists.
        /// </summary>
        public static string GetProtectedText(string html)
        {
            string res = "";

            if(html.IndexOf("<block>") >= 0)
            {
                List<TextProperty> props = HtmlHelpers.ParseText(html);
                int start = 0;

                foreach(TextProperty tp in props)
                {
                    // A result of -1 stops the scan; any other result is a run length.
                    int param = GetProtected(start, tp);

                    if (param == -1)
                    {
                        res = tp.Text;
                        break;
                    }

                    start += param;
                }
            }

            return res;
        }

        /// <summary>
        /// Swaps the protected run inside the label for text, keeping the surrounding markup; an
        /// empty text reinserts the protected run unchanged. Returns "" when the label has no
        /// "&lt;block&gt;". If ParseText yields B as the protected run of
        /// "A&lt;block&gt;B&lt;/block&gt;C", the text "X" gives "A&lt;block&gt;X&lt;/block&gt;C".
        /// </summary>
        public static string GetProtectedLabelText(string label, string text = "")
        {
            string res = "";
            string protectedText = GetProtectedText(label);
            int idx = label.IndexOf("<block>");
            if (idx >= 0)
            {
                // The search starts at "<block>" so that an identical substring earlier in the
                // label is not replaced. When the protected text is empty, IndexOf finds it at
                // idx, and the replacement is inserted just before the tag.
                int start = label.IndexOf(protectedText, idx);
                int end = start + protectedText.Length;

                string replacement = string.IsNullOrEmpty(text) ? protectedText : text;

                res = label.Substring(0, start) + replacement + label.Substring(end);
            }

            return res;
        }

        /// <summary>
        /// Returns 0 for an empty run, -1 for a block run whose text is not just a newline, and
        /// otherwise the length with Environment.NewLine counted as a single "\n". For example,
        /// "ab\r\n" counts as 3 on Windows.
        /// </summary>
        public static int GetProtected(int start, TextProperty tp)
        {
            if(String.IsNullOrEmpty(tp.Text))
                return 0;

            string txt = tp.Text.Replace(Environment.NewLine, "\n");

            try
            {
                if(tp.Text != Environment.NewLine && tp.Block)
                    return -1;
            }
            catch(Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            return txt.Length;
        }

        /// <summary>
        /// Walks the cell text one character at a time through the 1-based Characters[i + 1, 1].
        /// When any of the five styles changes, it flushes the pending text and emits open or close
        /// tags for the styles that changed. It then appends the tail and closes open tags in the
        /// order sub, sup, u, i, b. For "ab" with only b bold, this gives "a&lt;b&gt;b&lt;/b&gt;".
        /// On any exception the error is logged and the plain text is returned.
        /// </summary>
        public static string GetHtml(Excel.Range rng)
        {
            if(rng == null || rng.Value2 == null) return "";

            string txt = rng.Value2.ToString();
            if(string.IsNullOrEmpty(txt)) return "";

            string html = "";
            bool bold = false;
            bool italic = false;
            bool underline = false;
            bool superscript = false;
            bool subscript = false;

            int p = 0;

            try
            {
                for (int i = 0; i < txt.Length; i++)
                {
                    // Each character costs separate COM calls, so run time grows with the length
                    // of the text.
                    Excel.Characters chs = rng.Characters[i + 1, 1];
                    Excel.Font fnt = chs.Font;

                    // Any Underline value other than -4142 counts as underlined.
                    bool underlineTmp = fnt.Underline != -4142;

                    if (bold != fnt.Bold || italic != fnt.Italic || underline != underlineTmp || superscript != fnt.Superscript || subscript != fnt.Subscript)
                    {
                        string textRun = txt.Substring(p, i - p);
                        p = i;
                        html += textRun;

                        if (bold != fnt.Bold)
                        {
                            if (fnt.Bold)
                                html += "<b>";
                            else
                                html += "</b>";
                        }

                        if (italic != fnt.Italic)
                        {
                            if (fnt.Italic)
                                html += "<i>";
                            else
                                html += "</i>";
                        }

                        if (underline != underlineTmp)
                        {
                            if (underlineTmp)
                                html += "<u>";
                            else
                                html += "</u>";
                        }

                        if (superscript != fnt.Superscript)
                        {
                            if (fnt.Superscript)
                                html += "<sup>";
                            else
                                html += "</sup>";
                        }

                        if (subscript != fnt.Subscript)
                        {
                            if (fnt.Subscript)
                                html += "<sub>";
                            else
                                html += "</sub>";
                        }

                        bold = fnt.Bold;
                        italic = fnt.Italic;
                        underline = underlineTmp;
                        superscript = fnt.Superscript;
                        subscript = fnt.Subscript;

                        Marshal.ReleaseComObject(fnt);
                        Marshal.ReleaseComObject(chs);
                    }
                }

                if (p < txt.Length)
                {
                    html += txt.Substring(p, txt.Length - p);
                    if (subscript)
                        html += "</sub>";

                    if (superscript)
                        html += "</sup>";

                    if (underline)
                        html += "</u>";

                    if (italic)
                        html += "</i>";

                    if (bold)
                        html += "</b>";
                }

                // Trim also removes leading and trailing whitespace that belongs to the cell text
                // itself.
                return html.Trim();
            }
            catch (Exception ex)
            {
                    UiHelpers.LogError(ex);
                return txt;
            }
        }

        /// <summary>
        /// Applies only the attributes present on the XML element; absent attributes leave the font
        /// as it is, and a null element does nothing. Name, bold, italic and size are written only
        /// when they differ, which avoids needless COM writes. Underline is always written, as
        /// single or none.
        /// </summary>
        public static void FormatFont(PowerPoint.ChartFont fnt, XmlElement xFont, Microsoft.Office.Interop.PowerPoint.Shape shp = null)
        {
            if(xFont == null)
                return;

            if(xFont.HasAttribute("name"))
            {
                string name = xFont.GetAttribute("name");

                if(fnt.Name != name)
                    fnt.Name = name;
            }

            if(xFont.HasAttribute("bold"))
            {
                bool val = FileHelpers.ParseBool(xFont.GetAttribute("bold"));

                if(fnt.Bold != val)
                    fnt.Bold = val;
            }

            if(xFont.HasAttribute("italic"))
            {
                bool val = FileHelpers.ParseBool(xFont.GetAttribute("italic"));

                if(fnt.Italic != val)
                    fnt.Italic = val;
            }

            if(xFont.HasAttribute("underline"))
            {
                bool val = FileHelpers.ParseBool(xFont.GetAttribute("underline"));
                Microsoft.Office.Core.XlUnderlineStyle style = (val ? Microsoft.Office.Core.XlUnderlineStyle.xlUnderlineStyleSingle : Microsoft.Office.Core.XlUnderlineStyle.xlUnderlineStyleNone);
                fnt.Underline = style;
            }

            if(xFont.HasAttribute("size"))
            {
                float val = FileHelpers.ParseFloat(xFont.GetAttribute("size"));

                if(fnt.Size != val)
                    fnt.Size = val;
            }

            if(xFont.HasAttribute("color"))
            {
                // Passing the shape lets theme color indices resolve against that shape.
                AssignColor(fnt, xFont.GetAttribute("color"), shp);
            }
        }

        /// <summary>
        /// Sets an HTML color directly, or reads the value as a theme index resolved through
        /// GetThemeColors(shp). A parse or lookup failure is logged and leaves the font color
        /// unchanged.
        /// </summary>
        public static void AssignColor(PowerPoint.ChartFont cf, string value, Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            if(String.IsNullOrWhiteSpace(value))
                return;

            try
            {
                Color c;

                if (ColorHelpers.IsHtml(value))
                {
                    c = ColorHelpers.FromHtml(value);
                }
                else
                {
                    MsoThemeColorIndex themeColor = (MsoThemeColorIndex)int.Parse(value);
                    c = ColorHelpers.FromRgb(PowerPointHelpers.GetThemeColors(shp)[themeColor]);
                }

                cf.Color = c;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
    }

        /// <summary>
        /// Strips existing b, i and u tags (sup and sub stay), then wraps the whole text for each
        /// attribute that parses true. The nesting is u outside i outside b, so bold plus underline
        /// on "x" gives "&lt;u&gt;&lt;b&gt;x&lt;/b&gt;&lt;/u&gt;". A null element returns the text
        /// with its tags kept.
        /// </summary>
        public static string FormatText(string text, XmlElement xFont)
        {
            if(xFont == null)
                return text;

            text = text.Replace("<b>", "");
            text = text.Replace("</b>", "");
            text = text.Replace("<i>", "");
            text = text.Replace("</i>", "");
            text = text.Replace("<u>", "");
            text = text.Replace("</u>", "");

            if(xFont.HasAttribute("bold"))
            {
                bool val = FileHelpers.ParseBool(xFont.GetAttribute("bold"));

                if (val)
                    text = "<b>" + text + "</b>";
            }

            if (xFont.HasAttribute("italic"))
            {
                bool val = FileHelpers.ParseBool(xFont.GetAttribute("italic"));

                if (val)
                    text = "<i>" + text + "</i>";
            }

            if (xFont.HasAttribute("underline"))
            {
                bool val = FileHelpers.ParseBool(xFont.GetAttribute("underline"));

                if (val)
                    text = "<u>" + text + "</u>";
            }

            return text;
        }

        /// <summary>
        /// Only formats characters; the cell must already hold the plain text. Runs are applied at
        /// 1-based positions, with each run's length moving the start. If ParseText yields "a" and
        /// bold "bc", they land on positions 1 and 2–3.
        /// </summary>
        public static void SetTextInExcel(Excel.Range richText, string text)
        {
            List<TextProperty> texts = HtmlHelpers.ParseText(text);
            int start = 1;

            foreach(TextProperty t in texts)
            {
                start += SetTextInExcel(richText, t, start);
            }
        }

        /// <summary>
        /// Each font property is read first and written only when it differs, all inside
        /// TryInvokeExcel so the retryable COM error is retried. Any other exception is swallowed.
        /// The run length is returned even on failure, so the following runs stay aligned.
        /// </summary>
        public static int SetTextInExcel(Excel.Range richText, TextProperty tp, int start)
        {
            // An empty run returns 0, so the start position does not move.
            if(string.IsNullOrEmpty(tp.Text)) return 0;

            try
            {
                TryInvokeExcel(() =>
                {
                    if(richText.Characters[start, tp.Text.Length].Font.Bold != tp.Bold)
                        richText.Characters[start, tp.Text.Length].Font.Bold = tp.Bold;

                    if(richText.Characters[start, tp.Text.Length].Font.Italic != tp.Italic)
                        richText.Characters[start, tp.Text.Length].Font.Italic = tp.Italic;

                    if(richText.Characters[start, tp.Text.Length].Font.Underline != tp.Underline)
                        richText.Characters[start, tp.Text.Length].Font.Underline = tp.Underline;

                    if(richText.Characters[start, tp.Text.Length].Font.Superscript != tp.Superscript)
                        richText.Characters[start, tp.Text.Length].Font.Superscript = tp.Superscript;

                    if(richText.Characters[start, tp.Text.Length].Font.Subscript != tp.Subscript)
                        richText.Characters[start, tp.Text.Length].Font.Subscript = tp.Subscript;
                });
            }
            catch { }

        return tp.Text.Length;
    }

        /// <summary>
        /// Computes a value step per screen pixel for dragging on the primary value axis of
        /// Waterfall.pptCht, which must already be set. It divides the axis value range by half the
        /// axis length in pixels (vertical for Column charts, horizontal otherwise) and rounds the
        /// result up to 1, 2, 2.5, 5 or 10 times a power of ten. Exceptions propagate, and the COM
        /// objects are released in finally.
        /// </summary>
        public static double GetValueStep(ChartType chartType)
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd = null;
            Microsoft.Office.Interop.PowerPoint.Axes axes = null;
            Microsoft.Office.Interop.PowerPoint.Axis ax = null;

            try
            {
                // Each interop object is kept in a local so the finally block can release it.
                axes = Waterfall.pptCht.Axes(Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                ax = axes.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                
                double curStep = ax.MajorUnit;
                
                float valueRange = (float)(ax.MaximumScale - ax.MinimumScale);

                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                // Converting both ends of the axis to screen pixels and subtracting gives its
                // on-screen length at the current zoom.
                int plotSize = chartType == ChartType.Column ? wnd.PointsToScreenPixelsY((float)ax.Top + (float)ax.Height)
                        - wnd.PointsToScreenPixelsY((float)ax.Top) : wnd.PointsToScreenPixelsX((float)ax.Left + (float)ax.Width) - wnd.PointsToScreenPixelsX((float)ax.Left);

                // Roher Schritt: wie viel Wert pro Pixel?
                double rawStep = valueRange / (plotSize/2);

                // Soll 10er-Potenz berücksichtigen
                double exp = Math.Floor(Math.Log10(rawStep));
                // Taking the absolute exponent keeps baseStep at 1 or more, and the sign of exp
                // chooses between dividing and multiplying. For example, a range of 60 over 400
                // pixels gives rawStep 0.3 and exp -1, so normalized is 3, which rounds to 5,
                // giving 5 / 10 = 0.5.
                double baseStep = Math.Pow(10, Math.Abs(exp));
                double normalized = exp >= 0 ? (rawStep / baseStep) : (rawStep * baseStep);

                // Runde auf „schöne“ Werte: 1, 2, 2.5, 5, 10
                if (normalized < 1)
                {
                    normalized = 1;
                }
                else if (normalized < 2)
                {
                    normalized = 2;
                }
                else if (normalized < 2.5)
                {
                    normalized = 2.5;
                }
                else if (normalized < 5)
                {
                    normalized = 5;
                }
                else
                {
                    normalized = 10;
                }

                // Rückskalierung
                return exp >= 0 ? normalized * baseStep : normalized / baseStep;
            }
            finally
            {
                if (wnd != null) Marshal.ReleaseComObject(wnd);
                if (ax != null) Marshal.ReleaseComObject(ax);
                if (axes != null) Marshal.ReleaseComObject(axes);
            }
        }

        /// <summary>
        /// Splits the range into targetTicks parts and rounds the mantissa up to 1, 2.5, 5 or 10;
        /// unlike GetValueStep, there is no 2 bucket. A range of 37 gives 9.25, rounded to 10; a
        /// range of 0.9 gives 0.225, so the mantissa 2.25 rounds to 2.5 and the result is 0.25. A
        /// zero range returns 1.0, and a negative range makes Log10 return NaN, so the result is
        /// NaN.
        /// </summary>
        public static double GetMajorUnitStep(double range, int targetTicks = 4)
        {
            if (range == 0) { return 1.0; }

            // Grobe Schrittweite
            double rough = range / targetTicks;

            double exp = Math.Floor(Math.Log10(rough));
            double baseStep = (rough / (Math.Pow(10.0, exp)));

            double step;
            if (baseStep <= 1.0)
                step = 1.0;
            else if (baseStep <= 2.5)
                step = 2.5;
            else if (baseStep <= 5.0)
                step = 5.0;
            else
                step = 10.0;

            return step * Math.Pow(10.0, exp);
        }

        /// <summary>
        /// The fixed de-DE culture keeps the string the same whatever the current thread culture
        /// is.
        /// </summary>
        public static string MinValueString()
        {
            var cult = CultureInfo.CreateSpecificCulture("de-DE");
            return 1e-13.ToString(cult);
        }

        /// <summary>
        /// Uses a smaller value than MinValueString, so the two strings never match.
        /// </summary>
        public static string NoValueString()
        {
            var cult = CultureInfo.CreateSpecificCulture("de-DE");
            return 1e-20.ToString(cult);
        }

        /// <summary>
        /// Tests the segment against the top, right, bottom and left edges in turn. It also counts
        /// a segment lying fully inside as intersecting, since such a segment crosses no edge.
        /// </summary>
        public static bool LineIntersectsRect(PointF p1, PointF p2, RectangleF r)
        {
            return LineIntersectsLine(p1, p2, new PointF(r.X, r.Y), new PointF(r.X + r.Width, r.Y)) ||
                LineIntersectsLine(p1, p2, new PointF(r.X + r.Width, r.Y), new PointF(r.X + r.Width, r.Y + r.Height)) ||
                LineIntersectsLine(p1, p2, new PointF(r.X + r.Width, r.Y + r.Height), new PointF(r.X, r.Y + r.Height)) ||
                LineIntersectsLine(p1, p2, new PointF(r.X, r.Y + r.Height), new PointF(r.X, r.Y)) ||
                (r.Contains(p1) && r.Contains(p2));
        }

        /// <summary>
        /// Solves both segments in parametric form: d is the cross product of their directions, r
        /// is the position along the first segment and s the position along the second. Parallel or
        /// collinear segments (d equal to 0) return false. Touching at an endpoint counts, since 0
        /// and 1 are accepted. For (0,0)–(2,2) against (0,2)–(2,0): q is -4 and d is -8, so r and s
        /// are both 0.5, and the segments meet at (1,1).
        /// </summary>
        public static bool LineIntersectsLine(PointF l1p1, PointF l1p2, PointF l2p1, PointF l2p2)
        {
            float q = (l1p1.Y - l2p1.Y) * (l2p2.X - l2p1.X) - (l1p1.X - l2p1.X) * (l2p2.Y - l2p1.Y);
            float d = (l1p2.X - l1p1.X) * (l2p2.Y - l2p1.Y) - (l1p2.Y - l1p1.Y) * (l2p2.X - l2p1.X);

            if( d == 0 )
            {
                return false;
            }

            float r = q / d;

            q = (l1p1.Y - l2p1.Y) * (l1p2.X - l1p1.X) - (l1p1.X - l2p1.X) * (l1p2.Y - l1p1.Y);
            float s = q / d;

            if (r < 0 || r > 1 || s < 0 || s > 1)
            {
                return false;
            }

            return true;
        }
    }
}
