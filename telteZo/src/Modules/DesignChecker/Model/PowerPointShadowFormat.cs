/*
 * Wraps a PowerPoint shadow and reads each setting once into private fields, so getters, Equals
 * and GetHashCode work on that snapshot rather than on the live document. Each setter compares the
 * new value with its cached field and writes through the COM object only when they differ. Apply
 * pushes one wrapper's values onto another through those setters, so only differences reach the
 * target. The foreground color lives in its own wrapper, which is created in the constructor and
 * disposed together with the COM reference in Dispose, after the last write.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;
using ShadowFormat = Microsoft.Office.Interop.PowerPoint.ShadowFormat;

namespace telteZo.Modules.DesignChecker.Model {
    /// <summary>
    /// Caches shadow settings; setters write to the document only when the value changes.
    /// </summary>
    public class PowerPointShadowFormat : IDisposable {
        /// <summary>
        /// Every read except Type is unguarded, so a failing read throws out of the constructor and
        /// no wrapper is returned.
        /// </summary>
        public PowerPointShadowFormat(ShadowFormat shadowFormat) {
            ShadowFormat = shadowFormat;
            blur = shadowFormat.Blur;
            // The color wrapper keeps the COM color object it is given, and Dispose disposes that
            // wrapper.
            ForeColor = new PowerPointColorFormat(shadowFormat.ForeColor);
            obscured = shadowFormat.Obscured;
            offsetX = shadowFormat.OffsetX;
            offsetY = shadowFormat.OffsetY;
            rotateWithShape = shadowFormat.RotateWithShape;
            size = shadowFormat.Size;
            // If Type cannot be read, it keeps its default of Mixed and the error is only logged.
            try {
                type = shadowFormat.Type;
            } catch (Exception ex) {
                Helpers.UiHelpers.LogError(ex);
            }
            // Style is read only when the numeric type value is 21 or more; otherwise Mixed is
            // cached without touching the document.
            style = (int)type >= 21 ? shadowFormat.Style : MsoShadowStyle.msoShadowStyleMixed;
            transparency = shadowFormat.Transparency;
            visible = shadowFormat.Visible;
        }

        public ShadowFormat ShadowFormat { get; private set; }


        private float blur;
        public float Blur {
            get {
                return blur;
            }
            set {
                if (value != blur) {
                    // The document is written before the cache, so if the write throws, the cached
                    // value stays old and still matches the document.
                    ShadowFormat.Blur = value;
                    blur = value;
                }
            }
        }

        public PowerPointColorFormat ForeColor { get; private set; }

        private MsoTriState obscured;
        public MsoTriState Obscured {
            get {
                return obscured;
            }
            set {
                if (value != obscured) {
                    ShadowFormat.Obscured = value;
                    obscured = value;
                }
            }
        }

        private float offsetX;
        public float OffsetX {
            get {
                return offsetX;
            }
            set {
                if (value != offsetX) {
                    ShadowFormat.OffsetX = value;
                    offsetX = value;
                }
            }
        }

        private float offsetY;
        public float OffsetY {
            get {
                return offsetY;
            }
            set {
                if (value != offsetY) {
                    ShadowFormat.OffsetY = value;
                    offsetY = value;
                }
            }
        }

        private MsoTriState rotateWithShape;
        public MsoTriState RotateWithShape {
            get {
                return rotateWithShape;
            }
            set {
                if (value != rotateWithShape) {
                    ShadowFormat.RotateWithShape = value;
                    rotateWithShape = value;
                }
            }
        }

        private float size;
        public float Size {
            get {
                return size;
            }
            set {
                if (value != size) {
                    ShadowFormat.Size = value;
                    size = value;
                }
            }
        }

        private MsoShadowStyle style;
        public MsoShadowStyle Style {
            get {
                return style;
            }
            set {
                if (value != style) {
                    // A Mixed style goes into the cache without a write. Copying a source whose
                    // Style was cached as Mixed leaves the target's document style as it was,
                    // while the target's cache reports Mixed.
                    if (value != MsoShadowStyle.msoShadowStyleMixed) {
                        ShadowFormat.Style = value;
                    }
                    style = value;
                }
            }
        }

        private float transparency;
        public float Transparency {
            get {
                return transparency;
            }
            set {
                if (value != transparency) {
                    // Zero or negative transparency is cached but not written to the document.
                    if (value > 0) {
                        ShadowFormat.Transparency = value;
                    }
                    // For example, setting 0 when the cache holds 0.3 stores 0 while the document
                    // keeps 0.3, and Equals then compares against 0.
                    transparency = value;
                }
            }
        }

        /// <summary>
        /// Mixed is the starting value, so it remains when the constructor cannot read Type. Apply
        /// on such a source then takes the property-by-property branch.
        /// </summary>
        private MsoShadowType type = MsoShadowType.msoShadowMixed;
        public MsoShadowType Type {
            get {
                return type;
            }
            set {
                if (value != type) {
                    ShadowFormat.Type = value;
                    type = value;
                }
            }
        }

        private MsoTriState visible;
        public MsoTriState Visible {
            get {
                return visible;
            }
            set {
                if (value != visible) {
                    ShadowFormat.Visible = value;
                    visible = value;
                }
            }
        }

        /// <summary>
        /// Visible goes first so that a hidden target gets nothing else. A Mixed type copies each
        /// property one by one; a concrete preset type is copied alone.
        /// </summary>
        public void Apply(PowerPointShadowFormat shadowFormat) {
            shadowFormat.Visible = Visible;
            // This reads the target's cached value, which is only updated if the Visible write
            // above did not throw.
            if (shadowFormat.Visible == MsoTriState.msoTrue) {
                // Only Type decides the branch. The source's own Visible value is not checked
                // again here, because the target has just been given it.
                if (Type == MsoShadowType.msoShadowMixed) {
                    shadowFormat.Blur = Blur;
                    // The direction matches the other lines: this wrapper's color is applied onto
                    // the target's color wrapper.
                    ForeColor.Apply(shadowFormat.ForeColor);
                    shadowFormat.Obscured = Obscured;
                    shadowFormat.OffsetX = OffsetX;
                    shadowFormat.OffsetY = OffsetY;
                    shadowFormat.RotateWithShape = RotateWithShape;
                    shadowFormat.Size = Size;
                    shadowFormat.Style = Style;
                    shadowFormat.Transparency = Transparency;
                } else {
                    // Only Type is written in this branch, so the target keeps its other cached
                    // fields and can still compare unequal to the source afterwards.
                    shadowFormat.Type = Type;
                }
            }
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (obj == this) {
                return true;
            }
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals(obj as PowerPointShadowFormat);
        }

        /// <summary>
        /// The wrapped ShadowFormat reference is not compared, so wrappers of two different shapes
        /// with the same cached settings are equal.
        /// </summary>
        public bool Equals(PowerPointShadowFormat other) {
            if (other == null) {
                return false;
            }
            return
                blur == other.blur &&
                obscured == other.obscured &&
                offsetX == other.offsetX &&
                offsetY == other.offsetY &&
                rotateWithShape == other.rotateWithShape &&
                size == other.size &&
                style == other.style &&
                transparency == other.transparency &&
                type == other.type &&
                visible == other.visible &&
                Equals(other.ForeColor, ForeColor);
        }

        /// <summary>
        /// ForeColor is folded in twice; this stays consistent with Equals, because equal objects
        /// still produce equal hashes.
        /// </summary>
        public override int GetHashCode() {
            // The fold starts at 13 * 7 = 91, adds the blur hash, and multiplies by 7 before each
            // further field. Overflow wraps instead of throwing.
            return unchecked(
                (((((((((((13 * 7 + blur.GetHashCode()) * 7 + ForeColor.GetHashCode()) * 7 + obscured.GetHashCode()) * 7 + offsetX.GetHashCode()) * 7 + offsetY.GetHashCode()) * 7 + rotateWithShape.GetHashCode()) * 7 + size.GetHashCode()) * 7 + style.GetHashCode()) * 7 + transparency.GetHashCode()) * 7 + ForeColor.GetHashCode()) * 7 + type.GetHashCode()) * 7 + visible.GetHashCode());
        }

        /// <summary>
        /// Release failures are swallowed so that the color wrapper is always disposed.
        /// </summary>
        public void Dispose() {
            // After Dispose the property still holds the released reference, so any setter that
            // writes afterwards would reach a released COM object.
            if (ShadowFormat != null) {
                try {
                    Marshal.ReleaseComObject(ShadowFormat);
                } catch {
                }
            }
            if (ForeColor != null) {
                ForeColor.Dispose();
            }
        }
    }
}
