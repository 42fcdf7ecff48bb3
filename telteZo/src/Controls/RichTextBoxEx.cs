/*
 * A rich text box that prefers the newer Rich Edit window class and offers a plain-text cut, copy
 * and paste menu. It sets character and paragraph formatting through Win32 messages and converts
 * its content to a small tag markup and back. Each formatting setter builds a native CHARFORMAT2W
 * or PARAFORMAT2 record that carries only its own attribute's mask bits, so it changes that
 * attribute on the current selection and leaves the rest alone. GetHtml walks the text one
 * character at a time and emits tags whenever formatting changes, while SetTextProperties applies
 * a list of runs to text already in the box. One protected run is found by GetProtected through
 * that markup and stored in ProtectedText and ProtectedTextStart, and the key and mouse overrides
 * move or widen the selection so that run acts as one unit. Several members move the selection as
 * they work, so callers that care about the caret must save and restore it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Resources.Controls;

namespace telteZo.Controls
{

    public class RichTextBoxEx : RichTextBox
    {



        /// <summary>
        /// True from the moment the context menu starts opening until it starts closing; only the
        /// menu's Opening and Closing handlers set it.
        /// </summary>
        public bool ContextMenuIsOpen { get; private set; }

        /// <summary>
        /// Used only to find out whether msftedit.dll can be loaded before the window class is
        /// chosen.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(String lpFileName);

        /// <summary>
        /// Read when the window handle is created. When msftedit.dll loads, the class name becomes
        /// RICHEDIT50W; when loading fails, the base class name is kept, so the control still works
        /// with the older library.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                if (LoadLibrary("msftedit.dll") != IntPtr.Zero)
                {
                    cp.ClassName = "RICHEDIT50W";
                }
                return cp;
            }
        }

        /// <summary>
        /// Message ids sent to the native control; the EM_ ones are offsets from WM_USER, as Rich
        /// Edit defines them.
        /// </summary>
        private const int WM_SETREDRAW = 11;
        private const int WM_USER = 0x400;
        private const int EM_GETCHARFORMAT = WM_USER + 58;
        private const int EM_GETEVENTMASK = WM_USER + 59;
        private const int EM_SETCHARFORMAT = WM_USER + 68;
        private const int EM_SETEVENTMASK = WM_USER + 69;
        private const int EM_GETSCROLLPOS = WM_USER + 221;
        private const int EM_SETSCROLLPOS = WM_USER + 222;
        /// <summary>
        /// The three SendMessage overloads differ only in how lParam is marshalled: a CHARFORMAT2W
        /// by reference for reading formats, a Point by reference for scroll positions, and a raw
        /// pointer for prebuilt buffers and plain integers.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref CHARFORMAT2W lParam);
        [DllImport("user32.dll")]
        extern static IntPtr SendMessage(IntPtr hWnd, int wMsg, int wParam, ref Point lParam);
        [DllImport("user32.dll")]
        extern static IntPtr SendMessage(IntPtr hWnd, int wMsg, int wParam, IntPtr lParam);

        /// <summary>
        /// Snapshot taken when FreezeDrawing turns on and put back when it turns off: the scroll
        /// position, the event mask, and the selection start and length. The values only mean
        /// something between those two calls.
        /// </summary>
        bool frozen = false;
        Point lastScroll = Point.Empty;
        IntPtr lastEvent = IntPtr.Zero;
        int lastIndex = 0;
        int lastWidth = 0;

        /// <summary>
        /// The one protected run this control tracks: its text, with each paragraph break counted
        /// as one character, and its character index. GetProtected sets the start to -1 and the
        /// text to empty when no run is found, and the arrow and mouse-move handlers skip their
        /// adjustments while the text is empty.
        /// </summary>
        public string ProtectedText { get; set; }
        public int ProtectedTextStart { get; set; }

        /// <summary>
        /// Starts borderless and keeps the selection shown when focus leaves, then builds its own
        /// three-item context menu.
        /// </summary>
        public RichTextBoxEx()
        {
            BorderStyle = BorderStyle.None;

            HideSelection = false;


            // The menu items call the base Cut, Copy and Paste. Paste asks only for the Text
            // clipboard format, so pasted content arrives without its formatting, the same as the
            // keyboard paste in OnKeyDown.
            ContextMenuStrip = new ContextMenuStrip();

            var cut = new ToolStripMenuItem();
            cut.Text = telteZo.Resources.Controls.RichTextBoxEx.Cut;
            cut.ShortcutKeyDisplayString = telteZo.Resources.Controls.RichTextBoxEx.CutShortcut;
            cut.Name = "Cut";
            cut.Image = telteZo.Resources.Controls.RichTextBoxEx.Cut_Image;
            cut.Click += (sender, e) => { Cut(); };
            ContextMenuStrip.Items.Add(cut);

            var copy = new ToolStripMenuItem();
            copy.Text = telteZo.Resources.Controls.RichTextBoxEx.Copy;
            copy.ShortcutKeyDisplayString = telteZo.Resources.Controls.RichTextBoxEx.CopyShortcut;
            copy.Name = "Copy";
            copy.Image = telteZo.Resources.Controls.RichTextBoxEx.Copy_Image;
            copy.Click += (sender, e) => { Copy(); };
            ContextMenuStrip.Items.Add(copy);

            var paste= new ToolStripMenuItem();
            paste.Text = telteZo.Resources.Controls.RichTextBoxEx.Paste;
            paste.ShortcutKeyDisplayString = telteZo.Resources.Controls.RichTextBoxEx.PasteShortcut;
            paste.Name = "Paste";
            paste.Image = telteZo.Resources.Controls.RichTextBoxEx.Paste_Image;
            paste.Click += (sender, e) => { Paste(DataFormats.GetFormat(DataFormats.Text)); };
            ContextMenuStrip.Items.Add(paste);

            // Opening and Closing keep ContextMenuIsOpen in step with the menu and gray the menu
            // out over protected text.
            ContextMenuStrip.Opening += ContextMenuStrip_Opening;
            ContextMenuStrip.Closing += ContextMenuStrip_Closing;
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuIsOpen = true;
            // The whole strip is disabled, not single items, when the selection is protected, so
            // none of cut, copy or paste can be used there.
            ContextMenuStrip.Enabled = !SelectionProtected;
        }

        private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuIsOpen = false;
        }

        /// <summary>
        /// Closes the menu; the Closing handler then clears ContextMenuIsOpen.
        /// </summary>
        public void ContextMenuClose()
        {
            ContextMenuStrip.Close();
        }

        /// <summary>
        /// The menu's client origin is converted to screen coordinates and paired with its client
        /// size, giving the screen rectangle the menu covers.
        /// </summary>
        public Rectangle ContextMenuBounds()
        {
            return new Rectangle(ContextMenuStrip.PointToScreen(new Point()), ContextMenuStrip.ClientSize);
        }

        /// <summary>
        /// Setting true stops redrawing and saves the view state; setting false restores it and
        /// repaints. Setting the same value twice in a row does nothing, so freezes do not nest,
        /// and the first false ends any freeze.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(typeof(bool), "False")]
        public bool FreezeDrawing
        {
            get { return frozen; }
            set
            {
                if (value != frozen)
                {
                    frozen = value;
                    if (frozen)
                    {
                        SuspendLayout();
                        // Redraw is turned off before the snapshot, so nothing the caller does to
                        // the selection or text while frozen is painted.
                        SendMessage(Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                        // EM_GETSCROLLPOS writes the current scroll offset into lastScroll through
                        // the ref Point.
                        SendMessage(Handle, EM_GETSCROLLPOS, 0, ref lastScroll);
                        lastEvent = SendMessage(Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);
                        lastIndex = SelectionStart;
                        lastWidth = SelectionLength;
                    }
                    else
                    {
                        // The selection is restored before the scroll position because Select may
                        // scroll the caret into view; setting the scroll afterwards keeps the
                        // saved view.
                        Select(lastIndex, lastWidth);
                        SendMessage(Handle, EM_SETEVENTMASK, 0, lastEvent);
                        SendMessage(Handle, EM_SETSCROLLPOS, 0, ref lastScroll);
                        // Redraw is re-enabled last and followed by Invalidate, because
                        // WM_SETREDRAW alone does not repaint what changed while frozen.
                        SendMessage(Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                        Invalidate();
                        ResumeLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Font of the current selection. With nothing selected, SelectionFont gives the font at
        /// the caret. With a selection, SelectionFont can be null when the text mixes fonts, so the
        /// selected RTF is copied into a temporary box and the font of its first character is
        /// returned instead. For a selection that starts in Arial and ends in Times New Roman, the
        /// result is Arial.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font CurrentFont {
            get {
                var font = Font;
                if (SelectionLength == 0)
                {
                    font = SelectionFont;
                }
                else
                {
                    using (var rtb = new RichTextBoxEx())
                    {
                        // Freezing creates the temporary box's handle and turns off its painting
                        // before the RTF is copied in; SelectAll on the still-empty box makes the
                        // assignment replace its whole content.
                        rtb.FreezeDrawing = true;
                        rtb.SelectAll();
                        rtb.SelectedRtf = SelectedRtf;
                        rtb.Select(0, 1);
                        font = rtb.SelectionFont;
                    }
                }
                return font;
            }
        }

        /// <summary>
        /// PARAFORMAT mask bits tell the control which PARAFORMAT2 fields to apply on a set. Only
        /// the numbering, offset, and numbering style, tab and start bits are used here.
        /// </summary>
        const uint PFM_STARTINDENT = 0x00000001, PFM_RIGHTINDENT = 0x00000002,
            PFM_OFFSET = 0x00000004,
            PFM_ALIGNMENT = 0x00000008,
            PFM_TABSTOPS = 0x00000010,
            PFM_NUMBERING = 0x00000020,
            PFM_OFFSETINDENT = 0x80000000,

            // PARAFORMAT2 from here onwards
            PFM_SPACEBEFORE = 0x00000040,
            PFM_SPACEAFTER = 0x00000080,
            PFM_LINESPACING = 0x00000100,
            PFM_STYLE = 0x00000400,
            PFM_BORDER = 0x00000800,
            PFM_SHADING = 0x00001000,
            PFM_NUMBERINGSTYLE = 0x00002000,
            PFM_NUMBERINGTAB = 0x00004000,
            PFM_NUMBERINGSTART = 0x00008000,

            PFM_RTLPARA = 0x00010000,
            PFM_KEEP = 0x00020000,
            PFM_KEEPNEXT = 0x00040000,
            PFM_PAGEBREAKBEFORE = 0x00080000,
            PFM_NOLINENUMBER = 0x00100000,
            PFM_NOWIDOWCONTROL = 0x00200000,
            PFM_DONOTHYPHEN = 0x00400000,
            PFM_SIDEBYSIDE = 0x00800000,

            PFM_TABLE = 0x40000000,
            PFM_TEXTWRAPPINGBREAK = 0x20000000,
            PFM_TABLEROWDELIMITER = 0x10000000,

            PFM_COLLAPSED = 0x01000000,
            PFM_OUTLINELEVEL = 0x02000000,
            PFM_BOX = 0x04000000,
            PFM_RESERVED2 = unchecked((uint)0x08000000)
        ;

        const int EM_GETPARAFORMAT = (WM_USER + 61);
        const int EM_SETPARAFORMAT = (WM_USER + 71);
        /// <summary>
        /// Declared as a class, not a struct, so it can be passed with LPStruct marshalling and
        /// filled in place by EM_GETPARAFORMAT. Its field order and sizes follow the native
        /// PARAFORMAT2 layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class PARAFORMAT2
        {
            public int cbSize;
            public int dwMask;
            public short wNumbering;
            public short wReserved;
            public int dxStartIndent;
            public int dxRightIndent;
            public int dxOffset;
            public short wAlignment;
            public short cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;

            //PARAFORMAT2 from here onwards
            public int dySpaceBefore;
            public int dySpaceAfter;
            public int dyLineSpacing;
            public short sStyle;
            public byte bLineSpacingRule;
            public byte bOutlineLevel;
            public short wShadingWeight;
            public short wShadingStyle;
            public short wNumberingStart;
            public short wNumberingStyle;
            public short wNumberingTab;
            public short wBorderSpace;
            public short wBorderWidth;
            public short wBorders;

            public PARAFORMAT2()
            {
                // cbSize is set once here from the marshalled size; the control uses it to
                // recognise which structure version it is given.
                cbSize = Marshal.SizeOf(typeof(PARAFORMAT2));
            }
        }

        /// <summary>
        /// Overload for paragraph formats; In and Out marshalling copies the native result back
        /// into the PARAFORMAT2 object after the call.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(System.Runtime.InteropServices.HandleRef hWnd, int msg, int wParam, [In, Out, MarshalAs(UnmanagedType.LPStruct)] PARAFORMAT2 lParam);

        /// <summary>
        /// Numbering style values written to wNumberingStyle; only Period is used, for numbered
        /// lists.
        /// </summary>
        enum BulletStyle
        {
            RightParenthesis = 0x0,
            DoubleParenthesis = 0x100,
            Period = 0x200,
            Plain = 0x300,
            NoNumber = 0x400
        }

        /// <summary>
        /// The wParam for EM_SETCHARFORMAT and EM_GETCHARFORMAT that limits the call to the current
        /// selection.
        /// </summary>
        private const int SCF_SELECTION = 0x0001;

        /// <summary>
        /// Native character format record with its fields in CHARFORMAT2W order; szFaceName holds
        /// 64 bytes inline, room for 32 UTF-16 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CHARFORMAT2W
        {
            public int cbSize;
            public CHARFORMAT_MASKS dwMask;
            public CHARFORMAT_EFFECTS dwEffects;
            public int yHeight;
            public int yOffset;
            public int crTextColor;
            public byte bCharSet;
            public byte bPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] szFaceName;
            public ushort wWeight;
            public short sSpacing;
            public int crBackColor;
            public uint lcid;
            public uint dwReserved;
            public short sStyle;
            public ushort wKerning;
            public CHARFORMAT_UNDERLINE bUnderlineType;
            public byte bAnimation;
            public byte bRevAuthor;
            public byte bUnderlineColor;
        }
        /// <summary>
        /// Underline kinds for bUnderlineType; this class sets none of them.
        /// </summary>
        public enum CHARFORMAT_UNDERLINE : byte
        {
            CFU_CF1UNDERLINE = 0xFF,
            CFU_INVERT = 0xFE,
            CFU_UNDERLINETHICKLONGDASH = 18,
            CFU_UNDERLINETHICKDOTTED = 17,
            CFU_UNDERLINETHICKDASHDOTDOT = 16,
            CFU_UNDERLINETHICKDASHDOT = 15,
            CFU_UNDERLINETHICKDASH = 14,
            CFU_UNDERLINELONGDASH = 13,
            CFU_UNDERLINEHEAVYWAVE = 12,
            CFU_UNDERLINEDOUBLEWAVE = 11,
            CFU_UNDERLINEHAIRLINE = 10,
            CFU_UNDERLINETHICK = 9,
            CFU_UNDERLINEWAVE = 8,
            CFU_UNDERLINEDASHDOTDOT = 7,
            CFU_UNDERLINEDASHDOT = 6,
            CFU_UNDERLINEDASH = 5,
            CFU_UNDERLINEDOTTED = 4,
            CFU_UNDERLINEDOUBLE = 3,
            CFU_UNDERLINEWORD = 2,
            CFU_UNDERLINE = 1,
            CFU_UNDERLINENONE = 0
        }

        /// <summary>
        /// Mask bits tell the control which fields of the record are valid. CFM_SUBSCRIPT covers
        /// both the subscript and the superscript effect bits, which is why CFM_SUPERSCRIPT has the
        /// same value and why setting one clears the other.
        /// </summary>
        [Flags]
        public enum CHARFORMAT_MASKS : uint
        {
            CFM_BOLD = 0x00000001,
            CFM_ITALIC = 0x00000002,
            CFM_UNDERLINE = 0x00000004,
            CFM_STRIKEOUT = 0x00000008,
            CFM_PROTECTED = 0x00000010,
            CFM_LINK = 0x00000020,
            CFM_SIZE = 0x80000000,
            CFM_COLOR = 0x40000000,
            CFM_FACE = 0x20000000,
            CFM_OFFSET = 0x10000000,
            CFM_CHARSET = 0x08000000,
            CFM_SMALLCAPS = 0x00000040,
            CFM_ALLCAPS = 0x00000080,
            CFM_HIDDEN = 0x00000100,
            CFM_OUTLINE = 0x00000200,
            CFM_SHADOW = 0x00000400,
            CFM_EMBOSS = 0x00000800,
            CFM_IMPRINT = 0x00001000,
            CFM_DISABLED = 0x00002000,
            CFM_REVISED = 0x00004000,
            CFM_BACKCOLOR = 0x04000000,
            CFM_LCID = 0x02000000,
            CFM_UNDERLINETYPE = 0x00800000,
            CFM_WEIGHT = 0x00400000,
            CFM_SPACING = 0x00200000,
            CFM_KERNING = 0x00100000,
            CFM_STYLE = 0x00080000,
            CFM_ANIMATION = 0x00040000,
            CFM_REVAUTHOR = 0x00008000,
            CFM_SUBSCRIPT = 0x00030000,
            CFM_SUPERSCRIPT = CFM_SUBSCRIPT,
        }

        /// <summary>
        /// Effect bits give the on or off state of each attribute whose mask bit is set; an
        /// attribute whose mask bit is set but whose effect bit is clear is turned off.
        /// </summary>
        [Flags]
        public enum CHARFORMAT_EFFECTS : uint
        {
            CFE_BOLD = 0x0001,
            CFE_ITALIC = 0x0002,
            CFE_UNDERLINE = 0x0004,
            CFE_STRIKEOUT = 0x0008,
            CFE_PROTECTED = 0x0010,
            CFE_LINK = 0x0020,
            CFE_AUTOCOLOR = 0x40000000,
            CFE_SUBSCRIPT = 0x00010000,
            CFE_SUPERSCRIPT = 0x00020000,
            CFE_SMALLCAPS = 0x0040,
            CFE_ALLCAPS = 0x0080,
            CFE_HIDDEN = 0x0100,
            CFE_OUTLINE = 0x0200,
            CFE_SHADOW = 0x0400,
            CFE_EMBOSS = 0x0800,
            CFE_IMPRINT = 0x1000,
            CFE_DISABLED = 0x2000,
            CFE_REVISED = 0x4000,
            CFE_AUTOBACKCOLOR = 0x04000000,
        }

        /// <summary>
        /// The getter reads through CurrentFont, so a mixed selection reports its first character's
        /// face.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectionFontName
        {
            get { return CurrentFont.FontFamily.Name; }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.szFaceName = new byte[64];
                cf.dwMask = CHARFORMAT_MASKS.CFM_FACE;

                // The name is copied as UTF-16 into the zeroed 64-byte buffer and cut off at 32
                // characters; "Arial" takes 10 bytes, and the zero bytes after it end the string.
                byte[] nameBytes = Encoding.Unicode.GetBytes(value);
                Array.Copy(nameBytes, cf.szFaceName, Math.Min(cf.szFaceName.Length, nameBytes.Length));
                // The record is marshalled into unmanaged memory and passed as a raw pointer,
                // which the control reads during the synchronous SendMessage call.
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float SelectionFontSize
        {
            get { return CurrentFont.Size; }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CHARFORMAT_MASKS.CFM_SIZE;

                // The control takes sizes in twips, 20 per point, so 11.5 points becomes a yHeight
                // of 230.
                cf.yHeight = Convert.ToInt32(value * 20);
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        /// <summary>
        /// The getter reads through CurrentFont. The setter sends only the bold mask bit, with the
        /// effect bit set for true and cleared for false, so other attributes of the selection stay
        /// as they are. SelectionItalic, SelectionStrikeout and SelectionUnderline follow the same
        /// pattern with their own bits.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionBold
        {
            get { return CurrentFont.Bold; }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CHARFORMAT_MASKS.CFM_BOLD;
                cf.dwEffects = value ? CHARFORMAT_EFFECTS.CFE_BOLD : 0;
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionItalic
        {
            get { return CurrentFont.Italic; }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CHARFORMAT_MASKS.CFM_ITALIC;
                cf.dwEffects = value ? CHARFORMAT_EFFECTS.CFE_ITALIC : 0;
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionStrikeout
        {
            get { return CurrentFont.Strikeout; }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CHARFORMAT_MASKS.CFM_STRIKEOUT;
                cf.dwEffects = value ? CHARFORMAT_EFFECTS.CFE_STRIKEOUT : 0;
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionUnderline
        {
            get { return CurrentFont.Underline; }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CHARFORMAT_MASKS.CFM_UNDERLINE;
                cf.dwEffects = value ? CHARFORMAT_EFFECTS.CFE_UNDERLINE : 0;
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        /// <summary>
        /// The getter asks the control for the selection's format. The mask bit comes back set only
        /// when the whole selection agrees, so the result is true only when every selected
        /// character is subscript.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionSubscript
        {
            get
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                SendMessage(this.Handle, EM_GETCHARFORMAT, SCF_SELECTION, ref cf);

                var mask = cf.dwMask.HasFlag(CHARFORMAT_MASKS.CFM_SUBSCRIPT);
                var effect = cf.dwEffects.HasFlag(CHARFORMAT_EFFECTS.CFE_SUBSCRIPT);
                return mask && effect;
            }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                // Both the offset and the sub/superscript bits are masked. For false, both effects
                // and the offset go to zero, which also removes superscript.
                cf.dwMask = CHARFORMAT_MASKS.CFM_OFFSET | CHARFORMAT_MASKS.CFM_SUBSCRIPT;
                if (value)
                {
                    cf.dwEffects = CHARFORMAT_EFFECTS.CFE_SUBSCRIPT;
                    // The baseline drops by a quarter of the font size in twips: 12 points gives
                    // -(12 * 20 / 4) = -60. The offset matters beyond the effect bit because
                    // GetHtml detects subscript from a negative SelectionCharOffset.
                    cf.yOffset = -(int)(SelectionFontSize * 20 / 4);
                }
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        /// <summary>
        /// Mirror of SelectionSubscript. The getter tests CFM_SUBSCRIPT, which equals
        /// CFM_SUPERSCRIPT, and the setter raises the baseline instead: 12 points gives +60 twips,
        /// and 10.5 points gives 52.5, cut by the cast to 52.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionSuperscript
        {
            get
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                SendMessage(this.Handle, EM_GETCHARFORMAT, SCF_SELECTION, ref cf);

                var mask = cf.dwMask.HasFlag(CHARFORMAT_MASKS.CFM_SUBSCRIPT);
                var effect = cf.dwEffects.HasFlag(CHARFORMAT_EFFECTS.CFE_SUPERSCRIPT);
                return mask && effect;
            }
            set
            {
                var cf = new CHARFORMAT2W();
                cf.cbSize = Marshal.SizeOf(cf);
                cf.dwMask = CHARFORMAT_MASKS.CFM_OFFSET | CHARFORMAT_MASKS.CFM_SUBSCRIPT;
                if (value)
                {
                    cf.dwEffects = CHARFORMAT_EFFECTS.CFE_SUPERSCRIPT;
                    cf.yOffset = (int)(SelectionFontSize * 20 / 4);
                }
                IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf<CHARFORMAT2W>(cf));
                Marshal.StructureToPtr(cf, wParam, false);
                SendMessage(Handle, EM_SETCHARFORMAT, SCF_SELECTION, wParam);
            }
        }

        /// <summary>
        /// The getter casts the control's wNumbering straight to BulletType, and the setter writes
        /// the BulletType value back into wNumbering, so both treat the enum values as the
        /// control's numbering codes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BulletType SelectionBulletType
        {
            get
            {
                var pf2 = new PARAFORMAT2();
                SendMessage(new HandleRef(this, Handle), EM_GETPARAFORMAT, 0, pf2);
                return (BulletType)pf2.wNumbering;
            }
            set
            {
                var pf2 = new PARAFORMAT2();
                // All numbering mask bits are sent every time, so a type other than Number or
                // Normal resets numbering, offset, style, tab and start to zero in one call.
                pf2.dwMask = (int)(PFM_NUMBERING | PFM_OFFSET | PFM_NUMBERINGSTYLE | PFM_NUMBERINGTAB | PFM_NUMBERINGSTART);
                if (value == BulletType.Number)
                {
                    pf2.wNumbering = (short)value;
                    // Numbered lists use the Period style and start at 1. Both list kinds take the
                    // control's BulletIndent as dxOffset, so they hang by the same amount.
                    pf2.wNumberingStyle = (short)BulletStyle.Period;
                    pf2.wNumberingStart = 1;
                    pf2.wNumberingTab = 200;
                    pf2.dxOffset = BulletIndent;
                }
                else if (value == BulletType.Normal)
                {
                    pf2.wNumbering = (short)value;
                    pf2.dxOffset = BulletIndent;
                }
                else
                {
                    pf2.wNumbering = 0; // no bullets, etc
                    pf2.dxOffset = 0;
                }
                SendMessage(new HandleRef(this, Handle), EM_SETPARAFORMAT, 0, pf2);
            }
        }

        /// <summary>
        /// Ctrl+V and Shift+Insert paste plain text only and are marked handled. Left and Right are
        /// redirected so the caret passes over the protected run as a whole.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.V || 
                !e.Control && e.Shift && !e.Alt && e.KeyCode == Keys.Insert)
            {
                Paste(DataFormats.GetFormat(DataFormats.Text));
                e.Handled = true;
            }
            else if (SelectionStart == ProtectedTextStart && SelectionLength == 0 && SelectionProtected)
            {
                // With the caret at the run's first index and nothing selected, the selection's
                // protection is turned off before the base handler sees the key.
                SelectionProtected = false;
                base.OnKeyDown(e);
            }
            // This check follows the paste branch without an else, so Delete and Backspace always
            // lift protection and remove the selected text before the base handler runs. When a
            // selection was removed, the key itself is suppressed so nothing more is deleted.
            if (e.KeyData == Keys.Delete || e.KeyData == Keys.Back)
            {
                SelectionProtected = false;
                e.SuppressKeyPress = SelectionLength > 0;
                SelectedText = "";
                base.OnKeyDown(e);
            }
            else if (e.KeyData == Keys.Right && !string.IsNullOrEmpty(ProtectedText))
            {
                // With ProtectedTextStart 5 and ProtectedText "abcd" (indices 5 to 8), a caret at
                // 6 selects index 8 alone, so Right continues from after the run. This test covers
                // start through end minus one.
                if (SelectionStart >= ProtectedTextStart && SelectionStart < ProtectedTextStart + ProtectedText.Length)
                {
                    Select(ProtectedTextStart + ProtectedText.Length - 1, 1);
                }
                base.OnKeyDown(e);
            }
            else if (e.KeyData == Keys.Left && !string.IsNullOrEmpty(ProtectedText))
            {
                // For the same run, a caret anywhere from 6 to 9 selects index 5 alone, so Left
                // continues from the run's start. This test covers start plus one through end.
                if (SelectionStart > ProtectedTextStart && SelectionStart <= ProtectedTextStart + ProtectedText.Length)
                {
                    Select(ProtectedTextStart, 1);
                }
                base.OnKeyDown(e);
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Arrow keys are skipped because GetProtected runs a full markup export, which would
            // interfere with the selection jumps made in OnKeyDown. It is also skipped while text
            // is selected, so a keyboard selection is kept.
            if (e.KeyData != Keys.Left && e.KeyData != Keys.Right && SelectionLength == 0)
            {
                // Recomputing after each edit keeps ProtectedTextStart in line with the text,
                // since typing before the run shifts it.
                GetProtected();
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// On a press while the current selection is protected, the run is refreshed, and a caret
        /// past its first index gets the whole run selected before the base handler processes the
        /// click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (SelectionProtected)
            {
                GetProtected();
                if (SelectionStart > ProtectedTextStart)
                {
                    SelectProtected();
                }
                base.OnMouseDown(e);
            }
            else
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Passes straight through to the base handler.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Either selection edge that lands strictly inside the run is pushed outward to the run's
        /// boundary. With the run at 5 to 8 (end 9), a selection from 7 to 11 becomes 5 to 11, and
        /// one from 2 to 6 becomes 2 to 8.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(ProtectedText))
            {
                var selEnd = SelectionStart + SelectionLength;
                var protEnd = ProtectedTextStart + ProtectedText.Length;

                if (SelectionStart > ProtectedTextStart && SelectionStart < ProtectedTextStart + ProtectedText.Length)
                {
                    Select(ProtectedTextStart, selEnd - ProtectedTextStart);
                }

                // selEnd was taken before the first Select and is still the correct end, because
                // that Select keeps the end where it was.
                if (selEnd > ProtectedTextStart && selEnd < ProtectedTextStart + ProtectedText.Length)
                {
                    Select(SelectionStart, protEnd - SelectionStart);
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Builds the markup one character at a time. Each character is selected, and its bold,
        /// italic, underline, sub/superscript, bullet type and protection are compared with the
        /// previous state. On any change, the text since the last change is appended, followed by
        /// close or open tags for the attributes that differ. For "ab" with only "b" bold and
        /// nothing else changing, index 1 appends "a" and "&lt;b&gt;", and the tail adds "b" and
        /// "&lt;/b&gt;", giving "a&lt;b&gt;b&lt;/b&gt;". The method ends with the selection
        /// collapsed at 0.
        /// </summary>
        public string GetHtml()
        {
            var fontSize = Font.Size;
            var ret = "";
            var isBold = false;
            var isItalic = false;
            var isUnderline = false;
            var isSub = false;
            var isSuper = false;
            var curBulletType = BulletType.None;
            var isBlock = false;
            var start = 0;
            // For empty text, end is -1, the loop does not run, and the result is an empty string.
            var end = Text.Length - 1;
            var last = 0;
            for (var i = start; i <= end; i++)
            {
                Select(i, 1);

                var selectionFont = SelectionFont;
                var thisBold = selectionFont.Bold;
                var thisItalic = selectionFont.Italic;
                var thisUnderline = selectionFont.Underline;
                // Sub and superscript come from the sign of the character offset, not from effect
                // bits, which is why the sub/superscript setters also shift the baseline.
                var thisSub = SelectionCharOffset < 0;
                var thisSuper = SelectionCharOffset > 0;
                var thisBullet = SelectionBulletType;
                var thisBlock = SelectionProtected;
                if (isBold != thisBold || isItalic != thisItalic || isUnderline != thisUnderline || isSub != thisSub || isSuper != thisSuper || curBulletType != thisBullet || isBlock != thisBlock)
                {
                    var substr = this.Text.Substring(last, i - last);
                    last = i;
                    ret += substr;
                    // Tags open in the order block, list, bold, italic, underline, superscript,
                    // subscript; close tags in the middle of the text follow the same order.
                    if (isBlock != thisBlock)
                    {
                        if (thisBlock) {
                            ret += "<block>";
                        }
                        else
                        {
                            ret += "</block>";
                        }
                    }
                    if (curBulletType != thisBullet)
                    {
                        if (curBulletType == BulletType.Number)
                        {
                            ret += "</ol>";
                        }
                        if (curBulletType == BulletType.Normal)
                        {
                            ret += "</ul>";
                        }
                        if (thisBullet == BulletType.Number)
                        {
                            ret += "<ol>";
                        }
                        if (thisBullet == BulletType.Normal)
                        {
                            ret += "<ul>";
                        }
                    }
                    if (isBold != thisBold)
                    {
                        if (thisBold)
                        {
                            ret += "<b>";
                        }
                        else
                        {
                            ret += "</b>";
                        }
                    }
                    if (isItalic != thisItalic)
                    {
                        if (thisItalic)
                        {
                            ret += "<i>";
                        }
                        else
                        {
                            ret += "</i>";
                        }
                    }
                    if (isUnderline != thisUnderline)
                    {
                        if (thisUnderline)
                        {
                            ret += "<u>";
                        }
                        else
                        {
                            ret += "</u>";
                        }
                    }
                    if (isSuper != thisSuper)
                    {
                        if (thisSuper)
                        {
                            ret += "<sup>";
                        }
                        else
                        {
                            ret += "</sup>";
                        }
                    }
                    if (isSub != thisSub)
                    {
                        if (thisSub)
                        {
                            ret += "<sub>";
                        }
                        else
                        {
                            ret += "</sub>";
                        }
                    }
                    isBold = thisBold;
                    isItalic = thisItalic;
                    isUnderline = thisUnderline;
                    isSuper = thisSuper;
                    isSub = thisSub;
                    curBulletType = thisBullet;
                    isBlock = thisBlock;
                }
            }
            // Closes whatever is still open after the last run, in the order subscript,
            // superscript, underline, italic, bold, list, block.
            if (last < Text.Length)
            {
                ret += Text.Substring(last, Text.Length - last);
                if (isSub)
                {
                    ret += "</sub>";
                }
                if (isSuper)
                {
                    ret += "</sup>";
                }
                if (isUnderline)
                {
                    ret += "</u>";
                }
                if (isItalic)
                {
                    ret += "</i>";
                }
                if (isBold)
                {
                    ret += "</b>";
                }
                if (curBulletType == BulletType.Number)
                {
                    ret += "</ol>";
                }
                if (curBulletType == BulletType.Normal)
                {
                    ret += "</ul>";
                }
                if (isBlock)
                {
                    ret += "</block>";
                }
            }
            Select(0, 0);
            // Each "\r\n" or "\n" in the markup is replaced, in order, by the break kind of the
            // matching \par or \line control word in the RTF: "\r\n" for \par and "\v" for \line.
            // If the markup holds two newlines and the RTF holds \par then \line, the first
            // becomes "\r\n" and the second "\v".
            var breaks = new Queue<string>();
            // The lookbehind skips an escaped backslash, and the word boundary rejects longer
            // control words: "\pard" does not match, while "\par" followed by a space, "}" or
            // "\pard" does.
            var regex = @"(?<!\\)(\\par|\\line) ?\b";
            foreach (Match match in Regex.Matches(Rtf, regex))
            {
                switch (match.Groups[1].Value)
                {
                    case @"\par":
                        breaks.Enqueue("\r\n");
                        break;
                    case @"\line":
                        breaks.Enqueue("\v");
                        break;
                }
            }
            ret = Regex.Replace(ret, "\r\n|\n", m => breaks.Dequeue());
            // Trim drops leading and trailing whitespace, including any break at the very end.
            return ret.Trim();
        }

        /// <summary>
        /// Applies formatting runs to text that is already in the box; nothing is inserted. The
        /// control is hidden while the runs are applied, each run starts where the previous one
        /// ended, and then the caret goes to 0 and the control is shown again.
        /// </summary>
        public void SetTextProperties(List<TextProperty> textProperties)
        {
            Visible = false;
            var last = 0;
            foreach (var tp in textProperties)
            {
                // Each call returns its run's length in control characters, with
                // Environment.NewLine counted as one, so the runs "ab", "\r\n" and "c" start at 0,
                // 2 and 3.
                last += SetTextProperty(last, tp);
            }
            Select(0, 0);
            Visible = true;
        }

        /// <summary>
        /// Formats one run starting at start and returns how many characters it covers. Null or
        /// empty text covers nothing, and a run that is only a newline is counted but not
        /// formatted.
        /// </summary>
        public int SetTextProperty(int start, TextProperty tp)
        {
            if (string.IsNullOrEmpty(tp.Text))
            {
                return 0;
            }

            string text = tp.Text.Replace(Environment.NewLine, "\n");
            try
            {
                if (tp.Text != Environment.NewLine)
                {
                    Select(start, text.Length);
                    if (SelectionFont != null)
                    {
                        // Styles are added to the selection's existing style and never removed, so
                        // a run without Bold leaves bold text bold. SelectionFont is null when the
                        // selection mixes fonts, and then no style is changed.
                        var fontStyle = SelectionFont.Style;
                        if (tp.Bold)
                        {
                            fontStyle |= FontStyle.Bold;
                        }
                        if (tp.Italic)
                        {
                            fontStyle |= FontStyle.Italic;
                        }
                        if (tp.Underline)
                        {
                            fontStyle |= FontStyle.Underline;
                        }
                        SelectionFont = new Font(SelectionFont, fontStyle);
                    }
                    // The bullet type is set on every formatted run, so a run whose BulletType is
                    // neither Number nor Normal clears numbering from its paragraphs.
                    SelectionBulletType = tp.BulletType;
                    if (tp.Superscript)
                    {
                        SelectionSuperscript = true;
                    }
                    if (tp.Subscript)
                    {
                        SelectionSubscript = true;
                    }
                    if (tp.Block)
                    {
                        SelectionProtected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the run's length is still returned, so later runs keep
                // their offsets.
                UiHelpers.LogError(ex);
            }
            return text.Length;
        }

        /// <summary>
        /// Finds the first protected run by exporting the content with GetHtml, parsing it back
        /// into runs, and adding up run lengths until a run marked Block is reached. That sum
        /// becomes ProtectedTextStart and the run's text becomes ProtectedText. Without a
        /// "&lt;block&gt;" tag, or when no parsed run is marked Block, the start stays -1 and the
        /// text empty. Only the first protected run is tracked.
        /// </summary>
        public void GetProtected()
        {
            ProtectedTextStart = -1;
            ProtectedText = "";
            var cur = SelectionStart;
            var text = GetHtml();
            if (text.IndexOf("<block>") > -1)
            {
                var textProperties = HtmlHelpers.ParseText(text);
                var start = 0;
                foreach (var tp in textProperties)
                {
                    var last = GetProtected(start, tp);
                    if (last == -1)
                    {
                        ProtectedTextStart = start;
                        break;
                    }
                    else
                    {
                        start += last;
                    }
                }
            }
            // GetHtml leaves the caret at 0, so the saved caret position is put back; any earlier
            // selection length is not kept.
            SelectionStart = cur;
        }

        /// <summary>
        /// Returns -1 for the first protected run after storing its text, and 0 for an empty run.
        /// Otherwise it returns the run's length with Environment.NewLine counted as one character,
        /// matching the control's indices.
        /// </summary>
        private int GetProtected(int start, TextProperty tp)
        {
            if (string.IsNullOrEmpty(tp.Text))
            {
                return 0;
            }

            var text = tp.Text.Replace(Environment.NewLine, "\n");
            try
            {
                if (tp.Text != Environment.NewLine && tp.Block)
                {
                    ProtectedText = text;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            return text.Length;
        }


        /// <summary>
        /// Finds the first protected character by selecting indices one at a time, without a markup
        /// export; ProtectedText is left unchanged. With no protected character, ProtectedTextStart
        /// stays -1, and the old caret comes back as a one-character selection.
        /// </summary>
        public void GetProtectedStartIndex()
        {
            ProtectedTextStart = -1;
            var cur = SelectionStart;
            for (int i = 0, len = Text.Length; i < len; i++)
            {
                Select(i, 1);
                if (SelectionProtected && ProtectedTextStart == -1)
                {
                    ProtectedTextStart = i;
                    break;
                }
            }
            Select(cur, 1);
        }

        /// <summary>
        /// Selects the whole tracked run; does nothing while no run is known.
        /// </summary>
        public void SelectProtected()
        {
            if (!string.IsNullOrEmpty(ProtectedText))
            {
                Select(ProtectedTextStart, ProtectedText.Length);
            }
        }

        /// <summary>
        /// Called by the base control when an edit touches protected text; it only forwards to the
        /// base, which raises the Protected event.
        /// </summary>
        protected override void OnProtected(EventArgs e)
        {
            base.OnProtected(e);
        }
    }

}
