/*
 * Wraps a slide's HeadersFooters object in four PowerPointHeaderFooter wrappers built at
 * construction, and releases all of them in Dispose.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {

    public class PowerPointHeadersFooters : IDisposable {

		/// <summary>
		/// Owned by this wrapper and released last in Dispose.
		/// </summary>
		public HeadersFooters HeadersFooters { get; private set; }

		public PowerPointHeaderFooter Header { get; private set; }

		public PowerPointHeaderFooter Footer { get; private set; }

		public PowerPointHeaderFooter DateAndTime { get; private set; }

		public PowerPointHeaderFooter SlideNumber { get; private set; }

		public PowerPointHeadersFooters(HeadersFooters headersFooters) {
            HeadersFooters = headersFooters;
            // Each part is fetched in its own try block. A part that PowerPoint fails to return is
            // left null while the others are still built, so callers must check each property for
            // null.
            try {
                Header = new PowerPointHeaderFooter(headersFooters.Header);
            } catch { }
            try {
                Footer = new PowerPointHeaderFooter(headersFooters.Footer);
            } catch { }
            try {
                DateAndTime = new PowerPointHeaderFooter(headersFooters.DateAndTime);
            } catch { }
            try {
                SlideNumber = new PowerPointHeaderFooter(headersFooters.SlideNumber);
            } catch { }
        }

        public void Dispose() {
            // The parts are disposed before the parent object is released, and each one is skipped
            // when null.
            if (SlideNumber != null) {
                SlideNumber.Dispose();
            }
            if (DateAndTime != null) {
                DateAndTime.Dispose();
            }
            if (Footer != null) {
                Footer.Dispose();
            }
            if (Header != null) {
                Header.Dispose();
            }
            if (HeadersFooters != null) {
                try {
                    Marshal.ReleaseComObject(HeadersFooters);
                } catch { }
            }
        }

    }
}
