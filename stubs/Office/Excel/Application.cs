// Stand-in for Microsoft.Office.Interop.Excel.Application: Excel as the chart data's host, in memory; its main window (class XLMAIN)
// is known to the Win32 stand-in from when it is made visible until Quit, drawn nowhere.
using System;
using System.Linq;
using Microsoft.Office.Core;
using Win32;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); Running = this; }

        /// <summary>The Excel that runs (the last one started and not quit): what GetActiveObject finds.</summary>
        internal static Application Running { get; private set; }

        public Workbooks Workbooks { get; }
        private bool visible;

        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                if (value)
                    Win32Stub.RegisterWindow((IntPtr)Hwnd, "XLMAIN", "Excel");
            }
        }
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool Interactive { get; set; } = true;

        /// <summary>Converts cell references between R1C1 and A1 style (absolute references, as in "R1C2:R5C3").</summary>
        public object ConvertFormula(object Formula, XlReferenceStyle FromReferenceStyle, object ToReferenceStyle = null, object ToAbsolute = null, object RelativeTo = null)
        {
            string f = (string)Formula;
            if (FromReferenceStyle == XlReferenceStyle.xlR1C1 && (ToReferenceStyle == null || (XlReferenceStyle)ToReferenceStyle == XlReferenceStyle.xlA1))
                return System.Text.RegularExpressions.Regex.Replace(f, @"R(\d+)C(\d+)", m => "$" + Column(int.Parse(m.Groups[2].Value)) + "$" + m.Groups[1].Value);
            return f;
        }

        private static string Column(int c) => c <= 0 ? "" : Column((c - 1) / 26) + (char)('A' + (c - 1) % 26);
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
        public XlMousePointer Cursor { get; set; } = XlMousePointer.xlDefault;
        public MsoAutomationSecurity AutomationSecurity { get; set; } = MsoAutomationSecurity.msoAutomationSecurityByUI;
        public Window ActiveWindow { get; } = new Window();
        public Windows Windows => new Windows(this);

        /// <summary>The chart the user activated (the host sets it).</summary>
        public Chart ActiveChart { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Width { get; set; } = 800;
        public double Height { get; set; } = 600;

        /// <summary>Runs a macro: the stand-in knows only WriteInteriorPropertyToSheet of rendavoMapWizard.xlam, run while that workbook is open.</summary>
        public object Run(object Macro, params object[] Args)
        {
            if ((string)Macro == WriteInteriorPropertyToSheet.Macro && Workbooks.Items.Any(w => w.Name == WriteInteriorPropertyToSheet.Workbook))
                return WriteInteriorPropertyToSheet.Run(this, Args);
            throw new System.Runtime.InteropServices.COMException("Cannot run the macro '" + Macro + "'. The macro may not be available in this workbook.", unchecked((int)0x800A03EC));
        }

        public void Quit()
        {
            foreach (Workbook wb in Workbooks)
                wb.Close(false);
            if (Running == this) Running = null;
            Win32Stub.UnregisterWindow((IntPtr)Hwnd);
        }

        /// <summary>The main window's handle, numbered like the host's windows.</summary>
        public int Hwnd { get; } = Microsoft.Office.Interop.PowerPoint.Application.NewHwnd();
    }
}
