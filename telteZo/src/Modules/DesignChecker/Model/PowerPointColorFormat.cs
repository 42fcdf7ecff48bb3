/*
 * Wraps a COM ColorFormat, caching type, RGB, theme color, brightness and tint. Setters write
 * through only on change, and the RGB and theme-color setters also switch the cached type. Apply
 * uses that cached type to pick what to copy to a wrapper or to a raw ColorFormat, then copies
 * brightness. Equals and GetHashCode use all five cached fields, and Dispose releases the COM
 * object.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;
using MsoColorType = Microsoft.Office.Core.MsoColorType;
using MsoThemeColorIndex = Microsoft.Office.Core.MsoThemeColorIndex;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointColorFormat : IDisposable {
        public ColorFormat ColorFormat { get; private set; }

        private float brightness;
        public float Brightness {
            get { return brightness; }
            set {
                if(value != brightness) {
                    ColorFormat.Brightness = value;
                    brightness = value;
                }
            }
        }

        private MsoThemeColorIndex objectThemeColor;
        public MsoThemeColorIndex ObjectThemeColor {
            get { return objectThemeColor; }
            set {
                if(value != objectThemeColor) {
                    // A mixed theme color is cached but not written to COM.
                    if(value != MsoThemeColorIndex.msoThemeColorMixed) {
                        ColorFormat.ObjectThemeColor = value;
                    }
                    objectThemeColor = value;
                    // The type becomes scheme even for a mixed value. The last of RGB or
                    // ObjectThemeColor to be set therefore decides which branch Apply takes.
                    type = MsoColorType.msoColorTypeScheme;
                }
            }
        }

        private int rgb;
        public int RGB {
            get { return rgb; }
            set {
                if(value != rgb) {
                    ColorFormat.RGB = value;
                    rgb = value;
                    // Setting RGB switches the cached type to RGB, so a later Apply copies RGB and
                    // not the theme color.
                    type = MsoColorType.msoColorTypeRGB;
                }
            }
        }

        private float tintAndShade;
        public float TintAndShade {
            get { return tintAndShade; }
            set {
                if(value != tintAndShade) {
                    // A failed write is logged, and the cache keeps the previous tint.
                    try {
                        ColorFormat.TintAndShade = value;
                        tintAndShade = value;
                    }
                    catch(Exception ex) {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        private MsoColorType type;
        /// <summary>
        /// There is no setter. The type changes only through the RGB and ObjectThemeColor setters.
        /// </summary>
        public MsoColorType Type
        {
            get { return type; }
        }

        public PowerPointColorFormat(ColorFormat colorFormat) {
            ColorFormat = colorFormat;

            // Each property is read in its own try block. One failing getter leaves only that
            // field at its default (zero or the enum's zero value), and the other reads still
            // happen.
            try {
                type = colorFormat.Type;
            }
            catch {
                //No logging necessary.
            }
            try {
                rgb = colorFormat.RGB;
            }
            catch {
                //No logging necessary.
            }
            try {
                objectThemeColor = colorFormat.ObjectThemeColor;
            }
            catch {
                //No logging necessary.
            }
            try {
                brightness = colorFormat.Brightness;
            }
            catch {
                //No logging necessary.
            }
            try {
                tintAndShade = colorFormat.TintAndShade;
            }
            catch {
                //No logging necessary.
            }
        }

        /// <summary>
        /// Example: a source of type RGB with rgb 255 sets the target's RGB to 255, which also
        /// makes the target's type RGB, and then copies brightness. A source of neither type copies
        /// brightness alone.
        /// </summary>
        public void Apply(PowerPointColorFormat colorFormat) {
            if(Type == MsoColorType.msoColorTypeRGB) {
                colorFormat.RGB = RGB;
            }
            else if(Type == MsoColorType.msoColorTypeScheme) {
                colorFormat.ObjectThemeColor = ObjectThemeColor;
                colorFormat.TintAndShade = TintAndShade;
            }
            //Needs to be last.
            colorFormat.Brightness = Brightness;
        }

        /// <summary>
        /// This overload writes straight to the COM object with no change check, so every
        /// assignment reaches COM.
        /// </summary>
        public void Apply(ColorFormat colorFormat) {
            if(Type == MsoColorType.msoColorTypeRGB) {
                colorFormat.RGB = RGB;
            }
            else if(Type == MsoColorType.msoColorTypeScheme) {
                colorFormat.ObjectThemeColor = ObjectThemeColor;
                colorFormat.TintAndShade = TintAndShade;
            }
            //Needs to be last.
            colorFormat.Brightness = Brightness;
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
            return Equals(obj as PowerPointColorFormat);
        }

        public bool Equals(PowerPointColorFormat other) {
            if(other == null) {
                return false;
            }
            // All cached fields are compared, including RGB for a scheme color and the theme color
            // for an RGB color.
            return other.brightness == brightness &&
                other.objectThemeColor == objectThemeColor &&
                other.rgb == rgb &&
                other.tintAndShade == tintAndShade &&
                other.type == type;
        }

        public override int GetHashCode() {
            // Folds the same five fields as Equals, starting from 91 with multiplier 7.
            return unchecked(
                ((((13 * 7 + brightness.GetHashCode()) * 7 +
                objectThemeColor.GetHashCode()) * 7 +
                rgb.GetHashCode()) * 7 +
                tintAndShade.GetHashCode()) * 7 +
                type.GetHashCode());
        }

        #region IDisposable Support
        public void Dispose() {
            // A release failure is swallowed.
            if(ColorFormat != null) {
                try {
                    Marshal.ReleaseComObject(ColorFormat);
                }
                catch {
                    //No logging necessary.
                }
            }
        }
        #endregion
    }
}
