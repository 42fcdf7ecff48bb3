/*
 * Wraps a slide master and builds wrappers right away for all its custom layouts and for the
 * master's own shapes. Layouts are wrapped first, each through PowerPointCustomLayout. The
 * master's shapes then pass through the same type and tag filter used there, and each rejected
 * shape is released at once. Dispose releases the master and disposes every layout and shape
 * wrapper it built.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PptShape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointMaster : IDisposable {

        public Master SlideMaster { get; private set; }

        public List<PowerPointCustomLayout> CustomLayouts { get; private set; }

        public List<PowerPointShape> Shapes { get; private set; }

        public PowerPointMaster (Master m) {
            SlideMaster = m;
            CustomLayouts = new List<PowerPointCustomLayout>();
            CustomLayouts layouts = null;
            // The finally block releases the layouts collection whether or not the loop completes.
            // An exception from a layout constructor still propagates out of this constructor.
            try {
                layouts = m.CustomLayouts;
                foreach (CustomLayout cl in layouts) {
                    PowerPointCustomLayout psCustomLayout = new PowerPointCustomLayout(cl);
                    CustomLayouts.Add(psCustomLayout);
                }
            } finally {
                if (layouts != null) {
                    Marshal.ReleaseComObject(layouts);
                }
            }
            Shapes = new List<PowerPointShape>();
            foreach (PptShape shape in m.Shapes) {
                // Same filter as in PowerPointCustomLayout: OLE objects are dropped, as are type
                // codes above 25 other than 28.
                if (shape.Type != MsoShapeType.msoEmbeddedOLEObject && shape.Type != MsoShapeType.msoLinkedOLEObject && shape.Type != MsoShapeType.msoOLEControlObject && (((int)shape.Type) <= 25 || ((int)shape.Type) == 28)) {
                    Tags shapeTags = null;
                    bool doNotEdit = false;
                    try {
                        shapeTags = shape.Tags;
                        // An error while reading tags leaves doNotEdit false, so the shape is
                        // kept.
                        doNotEdit = (shapeTags["THINKCELLSHAPEDONOTDELETE"] != "");
                    } catch {
                    } finally {
                        if (shapeTags != null) {
                            Marshal.ReleaseComObject(shapeTags);
                        }
                    }
                    if (!doNotEdit) {
                        PowerPointShape psslide = new PowerPointShape(shape, false);
                        Shapes.Add(psslide);
                    } else {
                        Marshal.ReleaseComObject(shape);
                    }
                } else {
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        public void Dispose() {
            if (SlideMaster != null) {
                try {
                    Marshal.ReleaseComObject(SlideMaster);
                } catch {}
            }
            foreach (PowerPointCustomLayout cl in CustomLayouts) {
                cl.Dispose();
            }
            foreach (PowerPointShape ps in Shapes) {
                ps.Dispose();
            }
        }

    }
}
