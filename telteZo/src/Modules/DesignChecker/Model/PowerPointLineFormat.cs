/*
 * Wraps a PowerPoint line format. The constructor reads every line setting once into public
 * backing fields, and the properties answer reads from those cached values. Each setter writes to
 * the live LineFormat only when the value changes and passes that setter's filter, then updates
 * the cache. Apply copies this wrapper's settings onto another wrapper through those setters.
 * Equals and GetHashCode compare cached values, never the live line, and Dispose releases the COM
 * line reference together with the two nested color wrappers.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointLineFormat : IDisposable {
        public PowerPointLineFormat(LineFormat lineFormat) {
            LineFormat = lineFormat;
            // Back and fore colors get their own wrappers built from the line's color objects;
            // only this constructor assigns them, so they are set for the rest of the object's
            // life.
            BackColor = new PowerPointColorFormat(lineFormat.BackColor);
            beginArrowheadLength = lineFormat.BeginArrowheadLength;
            beginArrowheadStyle = lineFormat.BeginArrowheadStyle;
            beginArrowheadWidth = lineFormat.BeginArrowheadWidth;
            // Reading DashStyle can throw a COM exception; only this one error code is caught and
            // recorded as the mixed dash style, and any other COM error propagates out of the
            // constructor.
            try {
                dashStyle = lineFormat.DashStyle;
            } catch(COMException ex) when (ex.ErrorCode == -2147467259) {
                dashStyle = MsoLineDashStyle.msoLineDashStyleMixed;
            }
            endArrowheadLength = lineFormat.EndArrowheadLength;
            endArrowheadStyle = lineFormat.EndArrowheadStyle;
            endArrowheadWidth = lineFormat.EndArrowheadWidth;
            ForeColor = new PowerPointColorFormat(lineFormat.ForeColor);
            insetPen = lineFormat.InsetPen;
            pattern = lineFormat.Pattern;
            style = lineFormat.Style;
            transparency = lineFormat.Transparency;
            visible = lineFormat.Visible;
            weight = lineFormat.Weight;
        }

        public LineFormat LineFormat { get; private set; }

        public PowerPointColorFormat BackColor { get; private set; }

        /// <summary>
        /// Public backing field that Equals and GetHashCode compare; assigning it directly changes
        /// only the cache and writes nothing to the line, unlike the property setter.
        /// </summary>
        public MsoArrowheadLength beginArrowheadLength;
        public MsoArrowheadLength BeginArrowheadLength {
            get {
                return beginArrowheadLength;
            }
            set {
                // An unchanged value skips the COM call entirely. The mixed value is only cached,
                // never written, and a failed write is swallowed while the cache still takes the
                // new value, so the getter can report a value the line does not have.
                if (value != beginArrowheadLength) {
                    if (value != MsoArrowheadLength.msoArrowheadLengthMixed) {
                        try {
                            LineFormat.BeginArrowheadLength = value;
                        } catch { }
                    }
                    beginArrowheadLength = value;
                }
            }
        }

        public MsoArrowheadStyle beginArrowheadStyle;
        public MsoArrowheadStyle BeginArrowheadStyle {
            get {
                return beginArrowheadStyle;
            }
            set {
                // Same write-through rule as BeginArrowheadLength: skip on no change, never write
                // mixed, swallow write errors.
                if (value != beginArrowheadStyle) {
                    if (value != MsoArrowheadStyle.msoArrowheadStyleMixed) {
                        try {
                            LineFormat.BeginArrowheadStyle = value;
                        } catch { }
                    }
                    beginArrowheadStyle = value;
                }
            }
        }

        public MsoArrowheadWidth beginArrowheadWidth;
        public MsoArrowheadWidth BeginArrowheadWidth {
            get {
                return beginArrowheadWidth;
            }
            set {
                if (value != beginArrowheadWidth) {
                    if (value != MsoArrowheadWidth.msoArrowheadWidthMixed) {
                        try {
                            LineFormat.BeginArrowheadWidth = value;
                        } catch { }
                    }
                    beginArrowheadWidth = value;
                }
            }
        }

        public MsoLineDashStyle dashStyle;
        public MsoLineDashStyle DashStyle {
            get {
                return dashStyle;
            }
            set {
                // Unlike the arrowhead setters, a failed write here is not caught, so the COM
                // exception reaches the caller before the cached dash style changes.
                if (value != dashStyle) {
                    if (value != MsoLineDashStyle.msoLineDashStyleMixed) {
                        LineFormat.DashStyle = value;
                    }
                    dashStyle = value;
                }
            }
        }

        public MsoArrowheadLength endArrowheadLength;
        public MsoArrowheadLength EndArrowheadLength {
            get {
                return endArrowheadLength;
            }
            set {
                if (value != endArrowheadLength) {
                    if (value != MsoArrowheadLength.msoArrowheadLengthMixed) {
                        try {
                            LineFormat.EndArrowheadLength = value;
                        } catch { }
                    }
                    endArrowheadLength = value;
                }
            }
        }

        public MsoArrowheadStyle endArrowheadStyle;
        public MsoArrowheadStyle EndArrowheadStyle {
            get {
                return endArrowheadStyle;
            }
            set {
                if (value != endArrowheadStyle) {
                    if (value != MsoArrowheadStyle.msoArrowheadStyleMixed) {
                        try {
                            LineFormat.EndArrowheadStyle = value;
                        } catch { }
                    }
                    endArrowheadStyle = value;
                }
            }
        }

        public MsoArrowheadWidth endArrowheadWidth;
        public MsoArrowheadWidth EndArrowheadWidth {
            get {
                return endArrowheadWidth;
            }
            set {
                if (value != endArrowheadWidth) {
                    if (value != MsoArrowheadWidth.msoArrowheadWidthMixed) {
                        try {
                            LineFormat.EndArrowheadWidth = value;
                        } catch { }
                    }
                    endArrowheadWidth = value;
                }
            }
        }

        public PowerPointColorFormat ForeColor { get; private set; }

        public MsoTriState insetPen;
        public MsoTriState InsetPen {
            get {
                return insetPen;
            }
            set {
                if (value != insetPen) {
                    // As with DashStyle, write errors propagate and the cache keeps its old value
                    // when the write throws.
                    if (value != MsoTriState.msoTriStateMixed) {
                        LineFormat.InsetPen = value;
                    }
                    insetPen = value;
                }
            }
        }

        public MsoPatternType pattern;
        public MsoPatternType Pattern {
            get {
                return pattern;
            }
            set {
                if (value != pattern) {
                    if (value != MsoPatternType.msoPatternMixed) {
                        LineFormat.Pattern = value;
                    }
                    pattern = value;
                }
            }
        }

        public MsoLineStyle style;
        public MsoLineStyle Style {
            get {
                return style;
            }
            set {
                if (value != style) {
                    if (value != MsoLineStyle.msoLineStyleMixed) {
                        LineFormat.Style = value;
                    }
                    style = value;
                }
            }
        }

        public float transparency;
        public float Transparency {
            get {
                return transparency;
            }
            // Negative values are cached but not written, so the document keeps its old
            // transparency while this object reports the new one.
            set {
                if (value != transparency) {
                    if (value >= 0) {
                        LineFormat.Transparency = value;
                    }
                    transparency = value;
                }
            }
        }

        public MsoTriState visible;
        public MsoTriState Visible {
            get {
                return visible;
            }
            set {
                // Visible has no filter: every changed value, the mixed state included, is written
                // to the line.
                if (value != visible) {
                    LineFormat.Visible = value;
                    visible = value;
                }
            }
        }

        public float weight;
        public float Weight {
            get {
                return weight;
            }
            set {
                if (value != weight) {
                    // Only positive weights are written. Setting 0 on a 1.5-point line leaves the
                    // document at 1.5 while Weight reads 0.
                    if (value > 0) {
                        LineFormat.Weight = value;
                    }
                    weight = value;
                }
            }
        }

        /// <summary>
        /// Copies this wrapper's cached settings onto the target through the target's setters. Each
        /// value therefore reaches the target's line only if it differs from the target's cache and
        /// passes that setter's filter. Colors are handed over by calling each of this wrapper's
        /// color Apply with the target's matching color, and Visible is assigned last.
        /// </summary>
        public void Apply(PowerPointLineFormat lineFormat) {
            BackColor.Apply(lineFormat.BackColor);
            lineFormat.BeginArrowheadLength = BeginArrowheadLength;
            lineFormat.BeginArrowheadStyle = BeginArrowheadStyle;
            lineFormat.BeginArrowheadWidth = BeginArrowheadWidth;
            lineFormat.EndArrowheadLength = EndArrowheadLength;
            lineFormat.EndArrowheadStyle = EndArrowheadStyle;
            lineFormat.EndArrowheadWidth = EndArrowheadWidth;
            // The setters called from here on, unlike the arrowhead ones above, do not catch COM
            // errors, so a failure stops Apply and leaves the target partly updated.
            lineFormat.DashStyle = DashStyle;
            ForeColor.Apply(lineFormat.ForeColor);
            lineFormat.InsetPen = InsetPen;
            lineFormat.Pattern = Pattern;
            lineFormat.Style = Style;
            lineFormat.Transparency = Transparency;
            lineFormat.Weight = Weight;
            lineFormat.Visible = Visible;
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance, then defers to the typed overload.
        /// </summary>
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
            return Equals(obj as PowerPointLineFormat);
        }

        /// <summary>
        /// Compares cached fields only, not the live LineFormat, so wrappers of two different lines
        /// with the same settings are equal; floats are compared exactly, and colors go through the
        /// static object.Equals, which uses the color wrapper's own Equals.
        /// </summary>
        public bool Equals(PowerPointLineFormat other) {
            if (other == null) {
                return false;
            }
            return
                other.beginArrowheadLength == beginArrowheadLength &&
                other.beginArrowheadStyle == beginArrowheadStyle &&
                other.beginArrowheadWidth == beginArrowheadWidth &&
                other.dashStyle == dashStyle &&
                other.endArrowheadLength == endArrowheadLength &&
                other.endArrowheadStyle == endArrowheadStyle &&
                other.endArrowheadWidth == endArrowheadWidth &&
                other.insetPen == insetPen &&
                other.pattern == pattern &&
                other.style == style &&
                other.transparency == transparency &&
                other.visible == visible &&
                other.weight == weight &&
                Equals(other.BackColor, BackColor) &&
                Equals(other.ForeColor, ForeColor);
        }

        /// <summary>
        /// Folds the fields Equals compares into one value: the seed is 13 * 7, and each step
        /// multiplies the running value by 7 and adds the next hash, in unchecked arithmetic so
        /// that overflow wraps. If beginArrowheadLength hashes to 2, the first step gives 91 + 2 =
        /// 93, and the next gives 93 * 7 plus the style's hash.
        /// </summary>
        public override int GetHashCode() {
            return unchecked(
                 ((((((((((((((13 * 7 + beginArrowheadLength.GetHashCode()) * 7 + beginArrowheadStyle.GetHashCode()) * 7 + beginArrowheadWidth.GetHashCode()) * 7 + BackColor.GetHashCode()) * 7 + dashStyle.GetHashCode()) * 7 + endArrowheadLength.GetHashCode()) * 7 + endArrowheadStyle.GetHashCode()) * 7 + endArrowheadWidth.GetHashCode()) * 7 + ForeColor.GetHashCode()) * 7 + insetPen.GetHashCode()) * 7 + pattern.GetHashCode()) * 7 + style.GetHashCode()) * 7 + transparency.GetHashCode()) * 7 + visible.GetHashCode()) * 7 + weight.GetHashCode());
        }

        /// <summary>
        /// Releases the COM reference to the line, ignoring release errors, then disposes both
        /// color wrappers; setters must not be used afterwards, because they write through the
        /// released LineFormat.
        /// </summary>
        public void Dispose() {
            if (LineFormat != null) {
                try {
                    Marshal.ReleaseComObject(LineFormat);
                } catch {
                }
            }
            if (BackColor != null) {
                BackColor.Dispose();
            }
            if (ForeColor != null) {
                ForeColor.Dispose();
            }
        }
    }
}
