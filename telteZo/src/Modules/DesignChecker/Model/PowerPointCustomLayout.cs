/*
 * Wraps one PowerPoint custom layout and builds PowerPointShape wrappers right away for the
 * layout's shapes that pass a type filter and carry no do-not-delete tag. Each shape COM object is
 * either handed to a wrapper or released on the spot. Dispose releases the layout and disposes the
 * wrappers that were kept.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Collections.Generic;
using PptShape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointCustomLayout : IDisposable {

        public CustomLayout CustomLayout { get; private set; }

        public List<PowerPointShape> Shapes { get; private set; }

        public string Name { get; private set; }

        public PowerPointCustomLayout(CustomLayout cl) {
            CustomLayout = cl;
            Name = cl.Name;
            Shapes = new List<PowerPointShape>();
            foreach (PptShape shape in cl.Shapes) {
                // Skips embedded, linked and control OLE objects, and any shape whose type code is
                // above 25 other than code 28.
                if (shape.Type != MsoShapeType.msoEmbeddedOLEObject && shape.Type != MsoShapeType.msoLinkedOLEObject && shape.Type != MsoShapeType.msoOLEControlObject && (((int)shape.Type) <= 25 || ((int)shape.Type) == 28)) {
                    Tags shapeTags = null;
                    bool doNotEdit = false;
                    try {
                        shapeTags = shape.Tags;
                        // A non-empty tag value marks the shape to be left alone. If reading the
                        // tags throws, doNotEdit stays false and the shape is kept.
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
            if (CustomLayout != null) {
                try {
                    Marshal.ReleaseComObject(CustomLayout);
                } catch {}
            }
            foreach (PowerPointShape ps in Shapes) {
                ps.Dispose();
            }
        }

    }
}
