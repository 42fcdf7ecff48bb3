/*
 * Declares, on the WaterfallOverlay form, a delegate type shaped like a Win32 hook callback taking
 * a code, wParam and lParam.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WinPoint = System.Drawing.Point;
using GdiColor = System.Drawing.Color;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : Form
    {

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
    }
}
