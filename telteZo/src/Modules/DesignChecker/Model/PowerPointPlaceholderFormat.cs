/*
 * Takes a snapshot of a placeholder's name, type and contained shape type at construction, so
 * later changes in PowerPoint are not reflected. The COM object is kept only so Dispose can
 * release it.
 */
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace telteZo.Modules.DesignChecker.Model {

    public class PowerPointPlaceholderFormat : IDisposable {

		public PlaceholderFormat PlaceholderFormat { get; private set; }

        public string Name { get; private set; }

        public PpPlaceholderType Type { get; private set; }

        public Microsoft.Office.Core.MsoShapeType ContainedType { get; private set; }

		public PowerPointPlaceholderFormat(PlaceholderFormat pf) {
            PlaceholderFormat = pf;
            Name = pf.Name;
            Type = pf.Type;
            ContainedType = pf.ContainedType;
        }

        public void Dispose() {
            if (PlaceholderFormat != null) {
                try {
                    Marshal.ReleaseComObject(PlaceholderFormat);
                } catch { }
            }
        }
	}
}
