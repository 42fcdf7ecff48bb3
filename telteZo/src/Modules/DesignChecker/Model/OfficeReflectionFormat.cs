/*
 * Wraps a COM ReflectionFormat, caching blur, offset, size, transparency and type from the
 * constructor onward. Setters write to COM only when a value changes. Equals and GetHashCode
 * compare and hash those cached values. Apply copies them through another wrapper's setters, and
 * Dispose releases the COM object.
 */
using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    public class OfficeReflectionFormat : IDisposable {
        public ReflectionFormat ReflectionFormat { get; private set; }

        private float blur;
        public float Blur {
            get { return blur; }
            set {
                if(value != blur) {
                    ReflectionFormat.Blur = value;
                    blur = value;
                }
            }
        }

        private float offset;
        public float Offset {
            get { return offset; }
            set {
                if(value != offset) {
                    //Setting Offset to 0 will always fail.
                    if(value > 0) {
                        // Non-positive values are skipped here, but the cache below is still
                        // updated. As a result, a request for 0 is remembered by the getter and by
                        // Equals while COM keeps its previous offset.
                        ReflectionFormat.Offset = value;
                    }
                    offset = value;
                }
            }
        }

        private float size;
        public float Size {
            get { return size; }
            set {
                if(value != size) {
                    ReflectionFormat.Size = value;
                    size = value;
                }
            }
        }

        private float transparency;
        public float Transparency {
            get { return transparency; }
            set {
                if(value != transparency) {
                    //Setting Transparency to 0 will always fail.
                    if(value > 0) {
                        ReflectionFormat.Transparency = value;
                    }
                    // As with Offset, the cached transparency can differ from COM after a
                    // non-positive value is set.
                    transparency = value;
                }
            }
        }

        private MsoReflectionType type;
        public MsoReflectionType Type {
            get { return type; }
            set {
                if(value != type) {
                    ReflectionFormat.Type = value;
                    type = value;
                }
            }
        }

        public OfficeReflectionFormat(ReflectionFormat reflectionFormat) {
            ReflectionFormat = reflectionFormat;
            blur = reflectionFormat.Blur;
            offset = reflectionFormat.Offset;
            size = reflectionFormat.Size;
            transparency = reflectionFormat.Transparency;
            type = reflectionFormat.Type;
        }

        /// <summary>
        /// Unlike the other wrappers' Apply methods, this one has no null check, so a null target
        /// throws on the first assignment. Each target setter skips values it already holds.
        /// </summary>
        public void Apply(OfficeReflectionFormat reflectionFormat) {
            reflectionFormat.Blur = Blur;
            reflectionFormat.Offset = Offset;
            reflectionFormat.Size = Size;
            reflectionFormat.Transparency = Transparency;
            reflectionFormat.Type = Type;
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
            return Equals(obj as OfficeReflectionFormat);
        }

        public bool Equals(OfficeReflectionFormat other) {
            if(other == null) {
                return false;
            }
            // Compares the cached fields, including values for Offset or Transparency that were
            // never written to COM.
            return other.blur == blur &&
                other.offset == offset &&
                other.size == size &&
                other.transparency == transparency &&
                other.type == type;
        }

        public override int GetHashCode() {
            // Folds the same five fields as Equals, starting from 91 with multiplier 7, so equal
            // instances hash alike.
            return unchecked(
                ((((13 * 7 + blur.GetHashCode()) * 7 +
                offset.GetHashCode()) * 7 +
                size.GetHashCode()) * 7 +
                transparency.GetHashCode()) * 7 +
                type.GetHashCode());
        }

        #region IDisposable Support
        /// <summary>
        /// Release failures are swallowed, so Dispose does not throw for an already released
        /// object.
        /// </summary>
        public void Dispose() {
            if(ReflectionFormat != null) {
                try {
                    Marshal.ReleaseComObject(ReflectionFormat);
                }
                catch {
                    //No logging necessary.
                }
            }
        }
        #endregion
    }
}
