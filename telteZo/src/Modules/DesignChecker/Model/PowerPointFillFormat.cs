/*
 * Wraps a COM FillFormat with a fore-color wrapper and caches transparency, fill type and
 * visibility. Setters write to COM only on change. Apply copies the fill type, color and
 * transparency only from a solid source, and visibility always, with any failure silently ending
 * the copy. Equals and GetHashCode use the cached values, and Dispose releases the COM object and
 * the color wrapper.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;
using MsoFillType = Microsoft.Office.Core.MsoFillType;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointFillFormat : IDisposable {
        public FillFormat FillFormat { get; private set; }
        /// <summary>
        /// Built in the constructor from the fill's fore color and disposed with this wrapper.
        /// </summary>
        public PowerPointColorFormat ForeColor { get; private set; }

        private float transparency;
        public float Transparency {
            get { return transparency; }
            set {
                if(value != transparency) {
                    FillFormat.Transparency = value;
                    transparency = value;
                }
            }
        }

        private MsoFillType type;
        public MsoFillType Type {
            get { return type; }
            set {
                if(value != type) {
                    // Only the solid type changes COM, through Solid(). Any other value is merely
                    // cached, so the getter can then differ from the real fill type.
                    if(value == MsoFillType.msoFillSolid) {
                        FillFormat.Solid();
                    }
                    type = value;
                }
            }
        }

        private MsoTriState visible;
        public MsoTriState Visible {
            get { return visible; }
            set {
                if(value != visible) {
                    FillFormat.Visible = value;
                    visible = value;
                }
            }
        }

        public PowerPointFillFormat(FillFormat fillFormat) {
            FillFormat = fillFormat;
            ForeColor = new PowerPointColorFormat(fillFormat.ForeColor);

            transparency = fillFormat.Transparency;
            type = fillFormat.Type;
            visible = fillFormat.Visible;
        }

        /// <summary>
        /// Because the whole body shares one try block, a failure at any step silently skips the
        /// rest. For example, if the color copy throws, neither transparency nor visibility reaches
        /// the target.
        /// </summary>
        public void Apply(PowerPointFillFormat fillFormat) {
            try {
                if (Type == MsoFillType.msoFillSolid)
                {
                    // The type is set before the color, so a target not already cached as solid
                    // calls Solid() before its color and transparency are written.
                    fillFormat.Type = Type;
                    ForeColor.Apply(fillFormat.ForeColor);
                    fillFormat.Transparency = Transparency;
                }
                // Visibility is copied for every source fill type, not only solid fills.
                fillFormat.Visible = Visible;
            } catch {
                //No logging necessary.
            }
        }

        public override bool Equals(object obj) {
            if(obj == null) {
                return false;
            }
            if(ReferenceEquals(obj, this)) {
                return true;
            }
            if(obj.GetType() != GetType()) {
                return false;
            }
            return Equals(obj as PowerPointFillFormat);
        }

        public bool Equals(PowerPointFillFormat other) {
            if(other == null) {
                return false;
            }
            // Compares the cached values plus the fore-color wrappers, through that class's
            // Equals.
            return other.transparency == transparency &&
                other.type == type &&
                other.visible == visible &&
                Equals(other.ForeColor, ForeColor);
        }

        public override int GetHashCode() {
            // Folds the color hash, transparency, type and visibility, starting from 91 with
            // multiplier 7.
            return unchecked(
                (((13 * 7 + ForeColor.GetHashCode()) * 7 +
                transparency.GetHashCode()) * 7 +
                type.GetHashCode()) * 7 +
                visible.GetHashCode());
        }

        #region IDisposable Support
        public void Dispose() {
            // A release failure is swallowed so the color wrapper is still disposed.
            if(FillFormat != null) {
                try {
                    Marshal.ReleaseComObject(FillFormat);
                }
                catch {
                    //No logging necessary.
                }
            }

            if (ForeColor != null)
                ForeColor.Dispose();
        }
        #endregion
    }
}
