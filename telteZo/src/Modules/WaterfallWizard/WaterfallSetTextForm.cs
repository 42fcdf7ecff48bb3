/*
 * Shows a borderless pop-up editor for a waterfall chart label: a rich text box with bold, italic,
 * underline, superscript and subscript toggles, a font-size list and, for some label types, a list
 * that picks how a computed absolute and percent value is shown. The constructor loads the text,
 * chooses visible controls by LabelType and installs a global low-level mouse hook and a thread
 * keyboard hook. A click outside the form stores the HTML text and font size with DialogResult OK,
 * the hooked Escape key cancels, and FormClosing removes both hooks. Changing the plus choice
 * rewrites the protected run through SetPlus.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.WaterfallWizard;

namespace telteZo.Modules.WaterfallWizard
{
  public partial class WaterfallSetTextForm : XtraForm
  {
    #region Windows hook constants

    private const int WH_MOUSE_LL = 14;
    private const int WM_LBUTTONDOWN = 513;
    private const int WM_RBUTTONDOWN = 516;
    private const int WH_KEYBOARD = 2;

    #endregion

    #region Windows hook structs

    /// <summary>
    /// Sequential layout makes these structs match the native Win32 layout, so
    /// Marshal.PtrToStructure can read the low-level mouse hook data from lParam.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
      public int x;
      public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MSLLHOOKSTRUCT
    {
      public POINT pt;
      public int mouseData;
      public int flags;
      public int time;
      public IntPtr dwExtraInfo;
    }

    #endregion

    #region Windows hook delegates

    private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

    #endregion

    #region Windows hook functions

    [DllImport("user32.dll")]
    static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

    [DllImport("user32.dll")]
    static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    static extern bool UnhookWindowsHookEx(IntPtr hhk);

    [DllImport("kernel32")]
    static extern uint GetCurrentThreadId(); 

    #endregion

    private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard));

    /// <summary>
    /// The delegates are kept in fields so the garbage collector does not reclaim them while native
    /// code still holds the hook callbacks.
    /// </summary>
    private HookProc MouseHookProcedure;
    private IntPtr mouseHandle;

    private HookProc KeyboardHookProcedure;
    private IntPtr keyboardHandle;

    /// <summary>
    /// Screen coordinates of the last left or right button press seen by the mouse hook, which are
    /// compared with the form and popup bounds.
    /// </summary>
    private int mouseX;
    private int mouseY;

    /// <summary>
    /// TextRes and FontRes are set only when a click outside the form commits the edit; PlusRes
    /// starts from the incoming property and follows the plus list.
    /// </summary>
    public string TextRes { get; private set; }
    public float FontRes { get; private set; }
    public int PlusRes { get; private set; }

    /// <summary>
    /// The raw HTML input is kept so WaterfallSetTextForm_Shown can parse and apply its formatting
    /// after the plain text has been loaded.
    /// </summary>
    private string inputTextObject;
    private ContextMenuStrip plusButtonContextMenu;
    private List<string> plusMenuCaption = new List<string>();
    private const int WS_SYSMENU = 0x00080000;

    private string proc;
    private string absValue;
    private LabelType labelType;

    public WaterfallSetTextForm(CurrentTextProperty currentTextProperty, LabelType labelType, string decSep = "", int iScale = 1, string decAbs = "", string frmtProc = "")
    {
      var inputText = currentTextProperty.Text;
      var inputFontSize = currentTextProperty.FontSize;
      PlusRes = currentTextProperty.Plus;
      var value = currentTextProperty.Value;

      InitializeComponent();
      // Only plain text is loaded here; bold, italic and other formatting are applied later in the
      // Shown handler.
      TextEdit.Text = !String.IsNullOrEmpty(inputText) ? HtmlHelpers.HtmlToPlainText(inputText) : "";

      if (labelType == LabelType.LegendSerie)
      {
        FontEdit.Visible = false;
      }

      // The designer puts Superscript at x 66 and FontEdit at x 110; for types other than
      // ChartPoint and AxisLabel both script buttons are hidden, so FontEdit moves into the freed
      // slot at 66.
      switch (labelType)
      {
        case LabelType.ChartPoint:
        case LabelType.AxisLabel:
          break;
        default:
          int offset = WaterfallHelpers.Zoom(3);
          FontEdit.Location = new System.Drawing.Point(WaterfallHelpers.Zoom(66), offset);
          break;
      }

      SetStyle(ControlStyles.ResizeRedraw, true);
      inputTextObject = inputText;
      this.labelType = labelType;

      Bold.Text = resources.GetString("CheckButton_Bold");
      Italic.Text = resources.GetString("CheckButton_Italic");
      Underline.Text = resources.GetString("CheckButton_Underline");

      PopulateFontEdit(FontEdit);
      FontEdit.EditValue = inputFontSize;

      // Plus
      PopulatePlusEdit(PlusEdit);
      // GetPlus needs the captions that PopulatePlusEdit has just filled, so this call must follow
      // it.
      PlusEdit.Text = GetPlus(PlusRes);

      MouseHookProcedure = new HookProc(MouseHookProc);
      // A zero module handle and thread id make this a global low-level hook that sees clicks
      // anywhere on the desktop, not only inside this form.
      mouseHandle = SetWindowsHookEx(WH_MOUSE_LL, MouseHookProcedure, (IntPtr)0, 0);

      KeyboardHookProcedure = new HookProc(KeyboardHookProc);
      HookKeyboard();

      Subscript.Visible = labelType == LabelType.ChartPoint || labelType == LabelType.AxisLabel;
      Superscript.Visible = labelType == LabelType.ChartPoint || labelType == LabelType.AxisLabel;
      FontEdit.Visible = labelType != LabelType.LegendSerie;
      PlusEdit.Visible = labelType == LabelType.ChartPoint || labelType == LabelType.DiffArrow;

      // Only ChartPoint keeps the designer's wider toolbar, which leaves room for the plus list;
      // other types match the toolbar width to the text panel.
      if (labelType != LabelType.ChartPoint)
      {
        FlowLayoutPanel.Size = new System.Drawing.Size(TextEditPanel.Width, FlowLayoutPanel.Height);
      }

      switch (labelType)
      {
        case LabelType.ChartPoint:
        case LabelType.ChartTotal:
        case LabelType.DiffArrow:
          absValue = Waterfall.GeScaleText(value, iScale, decAbs, decSep);
          if (labelType != LabelType.ChartTotal)
          {
            // Percent is value divided by the absolute sum total times 100, formatted with a
            // comma-decimal culture when decSep is ",", else en-US. Example: value 25, SumTotal
            // -200, frmtProc "0.0", decSep "," gives "12,5%".
            proc = (value / Math.Abs(currentTextProperty.SumTotal) * 100d).ToString(frmtProc, (decSep == "," ? new CultureInfo("de") : new CultureInfo("en-US"))) + "%";
          }
          break;
      }

      // The change handlers are attached last, so filling the lists and setting their start values
      // above does not fire them.
      FontEdit.SelectedIndexChanged += FontEdit_SelectedIndexChanged;
      PlusEdit.SelectedIndexChanged += PlusEdit_SelectedIndexChanged;
    }

    private void WaterfallSetTextForm_Shown(object sender, EventArgs e)
    {
      // The text box is hidden while the parsed formatting is applied and then given back its
      // earlier visibility.
      var visible = TextEdit.Visible;
      TextEdit.Visible = false;
      TextEdit.SetTextProperties(HtmlHelpers.ParseText(inputTextObject));
      TextEdit.Focus();
      TextEdit.SelectAll();
      TextEdit.Visible = visible;
      TextEdit.GetProtected();
      System.Drawing.Size size = TextEdit.GetPreferredSize(TextEdit.MaximumSize);
      // Sizing example with a zoom factor of 1: a preferred width of 150 gives a panel 162 wide; a
      // non-ChartPoint toolbar at x 6 then ends at 168, so the client width is 172.
      TextEditPanel.Width = size.Width + UiHelpers.Zoom(12, Handle);
      if (labelType != LabelType.ChartPoint)
      {
        FlowLayoutPanel.Size = new System.Drawing.Size(TextEditPanel.Width, FlowLayoutPanel.Height);
      }
      int width = FlowLayoutPanel.Right + UiHelpers.Zoom(4, Handle);
      ClientSize = new System.Drawing.Size(width, TextEditPanel.Height + UiHelpers.Zoom(40, Handle));
    }

    private void WaterfallSetTextForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Unhooking here runs for every close path: an outside click, the hooked Escape key and
      // Escape in the text box.
      if (mouseHandle != IntPtr.Zero)
        UnhookWindowsHookEx(mouseHandle);

      if (keyboardHandle != IntPtr.Zero)
      {
        // Detruit le hook
        if (UnhookWindowsHookEx(keyboardHandle))
          keyboardHandle = IntPtr.Zero;
      }
    }
    private void Bold_Click(object sender, EventArgs e)
    {
      // When the selection is protected, the whole protected run is selected and protection is
      // lifted around the toggle, so the run is formatted as one unit and stays protected
      // afterwards.
      if (TextEdit.SelectionProtected)
      {
        TextEdit.SelectProtected();
        TextEdit.SelectionProtected = false;
        TextEdit.SelectionBold = !TextEdit.SelectionBold;
        TextEdit.SelectionProtected = true;
      }
      else
        TextEdit.SelectionBold = !TextEdit.SelectionBold;
    }

    private void Italic_Click(object sender, EventArgs e)
    {
      if (TextEdit.SelectionProtected)
      {
        TextEdit.SelectProtected();
        TextEdit.SelectionProtected = false;
        TextEdit.SelectionItalic = !TextEdit.SelectionItalic;
        TextEdit.SelectionProtected = true;
      }
      else
        TextEdit.SelectionItalic = !TextEdit.SelectionItalic;
    }

    private void Underline_Click(object sender, EventArgs e)
    {
      if (TextEdit.SelectionProtected)
      {
        TextEdit.SelectProtected();
        TextEdit.SelectionProtected = false;
        TextEdit.SelectionUnderline = !TextEdit.SelectionUnderline;
        TextEdit.SelectionProtected = true;
      }
      else
        TextEdit.SelectionUnderline = !TextEdit.SelectionUnderline;
    }

    private void Superscript_Click(object sender, EventArgs e)
    {
      // Superscript and subscript exclude each other: turning one on unchecks the other button.
      // Protected text ignores both.
      if (!TextEdit.SelectionProtected)
      {
        Subscript.Checked = false;
        TextEdit.SelectionSuperscript = !TextEdit.SelectionSuperscript;
      }
    }

    private void Subscript_Click(object sender, EventArgs e)
    {
      if (!TextEdit.SelectionProtected)
      {
        Superscript.Checked = false;
        TextEdit.SelectionSubscript = !TextEdit.SelectionSubscript;
      }
    }
    private void TextEdit_SelectionChanged(object sender, EventArgs e)
    {
      // SelectionFont is null when the selection mixes fonts; the three style buttons then keep
      // their previous state. The RTF control-word search also marks styles that only part of the
      // selection carries.
      if (TextEdit.SelectionFont != null)
      {
        Bold.Checked = TextEdit.SelectionFont.Bold || TextEdit.SelectedRtf.IndexOf(@"\b") > -1;
        Italic.Checked = TextEdit.SelectionFont.Italic || TextEdit.SelectedRtf.IndexOf(@"\i") > -1;
        Underline.Checked = TextEdit.SelectionFont.Underline || TextEdit.SelectedRtf.IndexOf(@"\ul") > -1;
      }
      Superscript.Checked = TextEdit.SelectionSuperscript || TextEdit.SelectedRtf.IndexOf(@"\up") > -1;
      Subscript.Checked = TextEdit.SelectionSubscript || TextEdit.SelectedRtf.IndexOf(@"\dn") > -1;
    }


    private void TextEdit_ContentsResized(object sender, ContentsResizedEventArgs e)
    {
      var preferredSize = TextEdit.GetPreferredSize(TextEdit.MaximumSize);

      // The panel height follows the new content height plus a zoomed 6-pixel margin, and the form
      // is then resized the same way as in the Shown handler.
      TextEditPanel.Height = e.NewRectangle.Height + UiHelpers.Zoom(6, Handle);
      TextEditPanel.Width = preferredSize.Width + UiHelpers.Zoom(12, Handle);
      if (labelType != LabelType.ChartPoint)
      {
        FlowLayoutPanel.Size = new System.Drawing.Size(TextEditPanel.Width, FlowLayoutPanel.Height);
      }
      int width = FlowLayoutPanel.Right + UiHelpers.Zoom(4, Handle);
      ClientSize = new System.Drawing.Size(width, TextEditPanel.Height + UiHelpers.Zoom(40, Handle));
      UpdateBounds();
    }

    private void TextEdit_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
        Close();
    }

    private void FontEdit_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    private void PlusEdit_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Each item's Tag holds its PlusLabel value as a boxed int, set in PopulatePlusEdit; SetPlus
      // runs only when the choice really changes.
      var item = PlusEdit.SelectedItem as ComboBoxItem;
      if (item != null)
      {
        int plusNew = (int)item.Tag;
        if (PlusRes != plusNew)
        {
          PlusRes = plusNew;
          SetPlus();
        }
      }
    }
    private void TextEditPanel_Paint(object sender, PaintEventArgs e)
    {
      // Draws a grey one-pixel border inside the clip rectangle of the panel around the text box.
      using (System.Drawing.Pen border = new System.Drawing.Pen(System.Drawing.Color.FromArgb(171, 171, 171)))
      {
        e.Graphics.DrawRectangle(border, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
      }
    }

    #region Windows hook procedures

    private IntPtr MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
    {
      if (nCode >= 0)
      {
        uint msg;

        // On 64-bit processes wParam is read through Int64 before narrowing; for mouse hooks it
        // holds the message id.
        if (IntPtr.Size == 8)
          msg = Convert.ToUInt32(wParam.ToInt64());
        else
          msg = (uint)(int)wParam;

        if (msg == WM_LBUTTONDOWN || msg == WM_RBUTTONDOWN)
        {
          MSLLHOOKSTRUCT mouseHookStruct = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));

          mouseX = mouseHookStruct.pt.x;
          mouseY = mouseHookStruct.pt.y;

          try
          {
            // The edit is committed only when neither the text box context menu nor either
            // drop-down is open; otherwise the click just closes what is open.
            if (!TextEdit.Visible || !TextEdit.ContextMenuIsOpen)
            {
              if (!FontEdit.IsPopupOpen && !PlusEdit.IsPopupOpen)
              {
                // Bounds of a top-level form are in screen coordinates, like the hook point, so
                // clicks inside the form pass through unchanged.
                if (Bounds.Contains(new System.Drawing.Point(mouseX, mouseY)))
                  return CallNextHookEx(mouseHandle, nCode, wParam, lParam);

                // A click outside the form commits the result: the text as HTML and the font size.
                // Close runs the FormClosing handler, which unhooks both hooks.
                DialogResult = DialogResult.OK;
                TextRes = TextEdit.GetHtml();
                FontRes = Convert.ToSingle(FontEdit.EditValue);
                Close();
                // A non-zero return swallows the committing click, so the window underneath does
                // not receive it.
                return new IntPtr(1);
              }
            }

            // A click outside an open drop-down closes that drop-down; a click outside the context
            // menu closes the menu.
            if (PlusEdit.IsPopupOpen && !PlusEdit.GetPopupEditForm().Bounds.Contains(new System.Drawing.Point(mouseX, mouseY)))
              PlusEdit.ClosePopup();
            else if (FontEdit.IsPopupOpen && !FontEdit.GetPopupEditForm().Bounds.Contains(new System.Drawing.Point(mouseX, mouseY)))
              FontEdit.ClosePopup();
            else if (!TextEdit.ContextMenuBounds().Contains(new System.Drawing.Point(mouseX, mouseY)))
            {
              TextEdit.ContextMenuClose();
            }
          }
          catch { }
        }

        return CallNextHookEx(mouseHandle, nCode, wParam, lParam);
      }

      // Negative nCode values are not handled, only passed on.
      return CallNextHookEx(mouseHandle, nCode, wParam, lParam);
    }

    private void HookKeyboard()
    {
      if (keyboardHandle == IntPtr.Zero)
      {
        // This hook is limited to the current thread, so it only sees keys sent to this
        // application's UI thread.
        keyboardHandle = SetWindowsHookEx(WH_KEYBOARD, KeyboardHookProcedure, IntPtr.Zero, GetCurrentThreadId());
      }
    }

    private IntPtr KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
    {
      uint lv_msgid;
      uint lv_keys;
      if (IntPtr.Size == 8)
      {
        lv_keys = Convert.ToUInt32(lParam.ToInt64());
        lv_msgid = Convert.ToUInt32(wParam.ToInt64());
      }
      else
      {
        lv_keys = (uint)(int)lParam;
        lv_msgid = (uint)(int)wParam;
      }
      // For keyboard hooks wParam holds the virtual-key code and lParam the keystroke flags; bit
      // 31 set marks a key release, so only key presses reach the check.
      if ((nCode >= 0) && ((lv_keys & 0x80000000U) == 0))
      {
        if (lv_msgid == 0x1b)
        {
          // The key is swallowed after closing with Cancel; TextRes and FontRes stay unset.
          DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.Close();
          return (IntPtr)1;
        }
        return CallNextHookEx(keyboardHandle, nCode, wParam, lParam);
      }
      else
      {
        // Negative codes and key-up messages are not handled, only passed on.
        return CallNextHookEx(keyboardHandle, nCode, wParam, lParam);
      }
    }

    #endregion

    protected override CreateParams CreateParams
    {
      get
      {
        const int WS_SYSMENU = 0X80000;
        CreateParams cp = base.CreateParams;
        // Clearing WS_SYSMENU removes the window's system menu from the created window style.
        cp.Style &= ~WS_SYSMENU;
        return cp;
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      try
      {
        using (System.Drawing.Pen border = new System.Drawing.Pen(Constants.CORPORATE_RED))
        {
          // Draws a one-pixel frame in Constants.CORPORATE_RED around the whole form; paint errors
          // are logged, not raised.
          e.Graphics.DrawRectangle(border, 0, 0, Size.Width - 1, Size.Height - 1);
        }
      }
      catch (Exception ex)
      {
        UiHelpers.LogError(ex);
      }
    }
    private void PopulateFontEdit(ComboBoxEdit dropdown)
    {
      // Sizes are stored as strings; on commit FontRes is read back from EditValue with
      // Convert.ToSingle.
      float[] sizes = new float[] { 7, 8, 9, 10, 11, 12, 14, 16, 18, 20 };
      foreach (var size in sizes)
      {
        dropdown.Properties.Items.Add(size.ToString());
      }
    }

    private string GetPlus(int i)
    {
      // Values are 1-based: 1 gives index 0, the CM_Plus_Abs caption. Zero, or a value above the
      // caption count, throws from the list indexer.
      return plusMenuCaption[i - 1];
    }

    private void PopulatePlusEdit(ComboBoxEdit dropdown)
    {
      // Caption order must follow the PlusLabel order used by GetPlus and by the switch in
      // SetPlus.
      plusMenuCaption.Add(resources.GetString("CM_Plus_Abs"));
      plusMenuCaption.Add(resources.GetString("CM_Plus_Proc"));
      plusMenuCaption.Add(resources.GetString("CM_Plus_AbsProc"));
      plusMenuCaption.Add(resources.GetString("CM_Plus_ProcAbs"));
      plusMenuCaption.Add(resources.GetString("CM_Plus_AbsProcWrap"));
      plusMenuCaption.Add(resources.GetString("CM_Plus_ProcAbsWrap"));

      dropdown.Properties.Items.Clear();
      foreach (int v in Enum.GetValues(typeof(PlusLabel)))
      {
        dropdown.Properties.Items.Add(new ComboBoxItem { Text = GetPlus(v), Tag = v });
      }
    }

    private void SetPlus()
    {
      // The current HTML is read before the old protected run is deleted, so the replacement below
      // works on the text as it was.
      var text = TextEdit.GetHtml();
      var protectedText = WaterfallHelpers.GetProtectedText(text);
      var newValue = "";
      var newline = false;
      switch ((PlusLabel)PlusRes)
      {
        case PlusLabel.Abs:
          newValue = absValue;
          break;
        case PlusLabel.Proc:
          newValue = proc;
          break;
        case PlusLabel.AbsProc:
          newValue = absValue + " (" + proc + ")";
          break;
        case PlusLabel.ProcAbs:
          newValue = proc + " (" + absValue + ")";
          break;
        case PlusLabel.AbsProcWrap:
          newValue = absValue + "\r\n(" + proc + ")";
          newline = true;
          break;
        case PlusLabel.ProcAbsWrap:
          newValue = proc + "\r\n (" + absValue + ")";
          newline = true;
          break;
      }
      TextEdit.GetProtected();
      // Start is clamped to 0 before the old protected run is selected, unprotected and deleted.
      if (TextEdit.ProtectedTextStart < 0) TextEdit.ProtectedTextStart = 0;
      TextEdit.SelectProtected();
      TextEdit.SelectionProtected = false;
      TextEdit.SelectedText = "";

      // Only the first match of the protected text after the first "<block>" tag is replaced; with
      // no block a new block holding the value is put in front of the text.
      var protectedStart = text.IndexOf("<block>");
      if (protectedStart >= 0)
      {
        var start = text.IndexOf(protectedText, protectedStart);
        var end = start + protectedText.Length;
        text = text.Substring(0, start)
          + newValue
          + text.Substring(end);
      }
      else
        text = "<block>" + newValue + "</block>" + text;

      TextEdit.Text = !String.IsNullOrEmpty(text) ? HtmlHelpers.HtmlToPlainText(text) : "";

      TextEdit.Visible = false;
      TextEdit.SetTextProperties(HtmlHelpers.ParseText(text));
      TextEdit.Visible = true;
      // The RichTextBox stores "\r\n" as one character, so wrapped values select one less.
      // Example: absValue "1.2" and proc "5%" give "1.2\r\n(5%)", 10 characters, of which 9 are
      // selected.
      TextEdit.Select(TextEdit.ProtectedTextStart, newline ? newValue.Length - 1 : newValue.Length);
      TextEdit.SelectionProtected = true;
      TextEdit.ProtectedText = newValue;
      // After the run is reprotected, its text is saved and its start is reset to 0.
      TextEdit.ProtectedTextStart = 0;
    }
  }
}
