/*
 * Wraps a PowerPoint Design together with the presentation wrapper it belongs to. The constructor
 * builds a PowerPointMaster for the design's slide master, so creating one design walks all of
 * that master's layouts and shapes. Dispose releases the Design and disposes the master but does
 * not dispose the presentation.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointDesign : IDisposable {

        public Design Design { get; private set; }

        public PowerPointPresentation Presentation { get; private set; }

        public PowerPointMaster SlideMaster { get; private set; }

        public string Name { get; private set; }

        public PowerPointDesign(Design design, PowerPointPresentation presentation) {
            Design = design;
            Presentation = presentation;
            SlideMaster = new PowerPointMaster(design.SlideMaster);
            Name = design.Name;
        }

		public void Dispose() {
            if (Design != null) {
                try {
                    Marshal.ReleaseComObject(Design);
                } catch { }
            }
            SlideMaster.Dispose();
        }

    }
}
