/*
 * Thin pass-through wrapper over a header or footer COM object. Nothing is cached, so every read
 * goes to PowerPoint, and each setter writes only when the new value differs from the current one.
 * Dispose releases the wrapped object.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {

    public class PowerPointHeaderFooter : IDisposable {

        public HeaderFooter HeaderFooter { get; private set; }

        public string Text {
            get { return (HeaderFooter.Text); }
            // Reading the current text first avoids a COM write when nothing changes.
            set { if (value != HeaderFooter.Text) { HeaderFooter.Text = value; } }
        }

        public MsoTriState Visible {
            get { return (HeaderFooter.Visible); }
            set { if (value != HeaderFooter.Visible) { HeaderFooter.Visible = value; } }
        }

		public PowerPointHeaderFooter(HeaderFooter headerFooter) {
            HeaderFooter = headerFooter;
        }

        public void Dispose() {
            if (HeaderFooter != null) {
                try {
                    Marshal.ReleaseComObject(HeaderFooter);
                } catch { }
            }
        }

    }
}
