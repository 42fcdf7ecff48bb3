/*
 * Collects the slides to check as PowerPointSlide wrappers that point back to this object, taking
 * either every slide of the presentation or only the slides in the window's current selection. The
 * presentation, window and style are read through the CheckInstance. Dispose first deletes shapes
 * marked as deleted and then disposes the slides.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public class PowerPointPresentation : IDisposable {
        public CheckInstance Instance { get; private set; }
        public Presentation Presentation { get { return Instance.Presentation; } }
        public DocumentWindow Window { get { return Instance.Window; } }
        public Styles.Style Style { get { return Instance.Style; } }
        public List<PowerPointSlide> Slides { get; private set; }

        public PowerPointPresentation(CheckInstance instance, CheckRange range) {
            Instance = instance;
            Presentation pres = null;
            Slides slds = null;
            DocumentWindow window = null;
            Selection sel = null;
            SlideRange sldRange = null;
            // Each intermediate COM object acquired here is released in the finally block, in
            // reverse order of acquisition, whether or not building the slide wrappers succeeds.
            try {
                pres = Presentation;
                Slides = new List<PowerPointSlide>();
                if (range == CheckRange.CompletePresentation) {
                    slds = pres.Slides;
                    foreach (Slide sld in slds) {
                        Slides.Add(new PowerPointSlide(sld, this));
                    }
                } else {
                    window = Window;
                    sel = window.Selection;
                    sldRange = sel.SlideRange;
                    foreach (Slide sld in sldRange) {
                        Slides.Add(new PowerPointSlide(sld, this));
                    }
                }
            } finally {
                if (sldRange != null)
                    Marshal.ReleaseComObject(sldRange);

                if (sel != null)
                    Marshal.ReleaseComObject(sel);

                if (window != null)
                    Marshal.ReleaseComObject(window);

                if (slds != null)
                    Marshal.ReleaseComObject(slds);

                if (pres != null)
                    Marshal.ReleaseComObject(pres);
            }
        }

        public void Dispose() {
            // Shapes marked Deleted were only hidden during checking; this pass deletes them from
            // the document, ignoring failures, and runs before any slide is disposed so each Shape
            // reference is used while still held.
            foreach (PowerPointSlide slide in Slides) {
                foreach (PowerPointShape shp in slide.Shapes) {
                    if (shp.Deleted) {
                        try {
                            shp.Shape.Delete();
                        } catch {
                        }
                    }
                }
            }
            foreach (PowerPointSlide slide in Slides) {
                slide.Dispose();
            }
        }
    }
}
