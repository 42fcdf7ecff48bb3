/*
 * Holds a snapshot of an Office color (its type, RGB value, theme color, brightness and
 * tint/shade) and can write it back to live color objects. Instances built from a COM ColorFormat
 * keep that object, so later property sets also reach it. The two value constructors build
 * detached colors with a null ColorFormat; their setters only change the fields. The Apply
 * overloads copy this color into another wrapper or into Office or PowerPoint color objects, and
 * Type decides which values are copied. Equality, hashing and ToString use only the snapshot
 * fields, and Dispose releases the held COM object.
 */
namespace telteZo.Modules.DesignChecker.Model
{
    #region Using Directives

    using telteZo.Helpers;
    using telteZo.Resources;
    using telteZo.Resources.Modules.DesignChecker;
    using Microsoft.Office.Core;
    using System;
    using System.Runtime.InteropServices;

    #endregion Using Directives

    public class OfficeColorFormat : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Shared by all instances; ToString looks up theme color names in it by the enum member's
        /// name.
        /// </summary>
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Model));

        /// <summary>
        /// Display name used only by ToString; it is empty by default, so an unnamed RGB color
        /// prints without the " - " separator.
        /// </summary>
        private string name = "";
        private float brightness = 0.0f;
        private MsoThemeColorIndex objectThemeColor = MsoThemeColorIndex.msoNotThemeColor;
        private int rgb = 0;
        private float tintAndShade = 0.0f;
        private MsoColorType type;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Null for colors made by the value constructors, which is why every setter checks it
        /// before writing through.
        /// </summary>
        public ColorFormat ColorFormat { get; private set; }

        /// <summary>
        /// FillLineFont and Hide are set only by the value constructors and take no part in Equals
        /// or GetHashCode.
        /// </summary>
        public FillLineFont FillLineFont { get; private set; }

        public bool Hide { get; private set; }

        public float Brightness
        {
            get { return this.brightness; }
            set
            {
                // Writes happen only on change, so assigning the current value never touches the
                // COM object.
                if (value != this.brightness)
                {
                    if (this.ColorFormat != null)
                    {
                        this.ColorFormat.Brightness = value;
                    }

                    this.brightness = value;
                }
            }
        }

        public MsoThemeColorIndex ObjectThemeColor
        {
            get { return this.objectThemeColor; }
            set
            {
                if (value != this.objectThemeColor)
                {
                    // msoThemeColorMixed is stored in the field but never written to COM, so
                    // Equals and Apply still see the mixed value.
                    if (this.ColorFormat != null && value != MsoThemeColorIndex.msoThemeColorMixed)
                    {
                        this.ColorFormat.ObjectThemeColor = value;
                    }
                    this.objectThemeColor = value;
                }
            }
        }

        public int RGB
        {
            get { return this.rgb; }
            set
            {
                if (value != this.rgb)
                {
                    if (this.ColorFormat != null)
                    {
                        this.ColorFormat.RGB = value;
                    }
                    this.rgb = value;
                }
            }
        }

        public float TintAndShade
        {
            get { return this.tintAndShade; }
            set
            {
                if (value != this.tintAndShade)
                {
                    // If the COM write throws, the error is logged and the field keeps its old
                    // value, so the wrapper stays in step with the object.
                    try
                    {
                        if (this.ColorFormat != null)
                        {
                            this.ColorFormat.TintAndShade = value;
                        }

                        this.tintAndShade = value;
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// When Type is neither RGB nor scheme, Apply copies only brightness and ToString returns
        /// an empty string.
        /// </summary>
        public MsoColorType Type { get { return this.type; } }

        #endregion Public Properties

        /// <summary>
        /// Each property is read in its own try, so one failing read leaves only that field at its
        /// default and the remaining reads still run.
        /// </summary>
        public OfficeColorFormat(ColorFormat colorFormat)
        {
            this.ColorFormat = colorFormat;
            try
            {
                this.type = colorFormat.Type;
            }
            catch
            { }

            try
            {
                this.rgb = colorFormat.RGB;
            }
            catch
            { }

            try
            {
                this.objectThemeColor = colorFormat.ObjectThemeColor;
            }
            catch
            { }

            try
            {
                this.brightness = colorFormat.Brightness;
            }
            catch
            { }

            try
            {
                this.tintAndShade = colorFormat.TintAndShade;
            }
            catch
            { }
        }

        /// <summary>
        /// Builds a detached theme color: ColorFormat stays null, and RGB, brightness and tint stay
        /// 0.
        /// </summary>
        public OfficeColorFormat(MsoThemeColorIndex scheme, FillLineFont fillLineFont, bool hide, string name = "")
        {
            this.FillLineFont = fillLineFont;
            this.Hide = hide;
            this.type = MsoColorType.msoColorTypeScheme;
            this.objectThemeColor = scheme;
            this.name = name;
        }

        /// <summary>
        /// Builds a detached RGB color; unlike the scheme constructor, the name must be passed
        /// here.
        /// </summary>
        public OfficeColorFormat(int rgb, FillLineFont fillLineFont, bool hide, string name)
        {
            this.FillLineFont = fillLineFont;
            this.Hide = hide;
            this.type = MsoColorType.msoColorTypeRGB;
            this.rgb = rgb;
            this.name = name;
        }

        #region Public Methods

        /// <summary>
        /// Goes through the target's setters, so a value reaches the target's COM object only if it
        /// differs. Brightness is copied for every type, RGB only for RGB colors, and theme color
        /// and tint only for scheme colors.
        /// </summary>
        public void Apply(OfficeColorFormat colorFormat)
        {
            if (this.Type == MsoColorType.msoColorTypeRGB)
            {
                colorFormat.RGB = this.RGB;
            }
            else if (this.Type == MsoColorType.msoColorTypeScheme)
            {
                colorFormat.ObjectThemeColor = this.ObjectThemeColor;
                colorFormat.TintAndShade = this.TintAndShade;
            }
            colorFormat.Brightness = this.Brightness;
        }

        /// <summary>
        /// Chooses values as the wrapper overload does, but assigns them directly to the Office
        /// ColorFormat, with no change check or error handling.
        /// </summary>
        public void Apply(ColorFormat colorFormat)
        {
            if (this.Type == MsoColorType.msoColorTypeRGB)
            {
                colorFormat.RGB = this.RGB;
            }
            else if (this.Type == MsoColorType.msoColorTypeScheme)
            {
                colorFormat.ObjectThemeColor = this.ObjectThemeColor;
                colorFormat.TintAndShade = this.TintAndShade;
            }
            colorFormat.Brightness = this.Brightness;
        }

        /// <summary>
        /// Chooses values as the other overloads do, and assigns them through the
        /// PowerPointColorFormat's properties.
        /// </summary>
        public void Apply(PowerPointColorFormat colorFormat)
        {
            if (this.Type == MsoColorType.msoColorTypeRGB)
            {
                colorFormat.RGB = this.RGB;
            }
            else if (this.Type == MsoColorType.msoColorTypeScheme)
            {
                colorFormat.ObjectThemeColor = this.ObjectThemeColor;
                colorFormat.TintAndShade = this.TintAndShade;
            }
            colorFormat.Brightness = this.Brightness;
        }

        /// <summary>
        /// Targets the PowerPoint interop ColorFormat rather than the Office one; values are chosen
        /// as in the other overloads.
        /// </summary>
        public void Apply(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat)
        {
            if (this.Type == MsoColorType.msoColorTypeRGB)
            {
                colorFormat.RGB = this.RGB;
            }
            else if (this.Type == MsoColorType.msoColorTypeScheme)
            {
                colorFormat.ObjectThemeColor = this.ObjectThemeColor;
                colorFormat.TintAndShade = this.TintAndShade;
            }
            colorFormat.Brightness = this.Brightness;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj == this)
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            // The type check above makes this cast non-null, so the call reaches the typed
            // overload.
            return Equals(obj as OfficeColorFormat);
        }

        public bool Equals(OfficeColorFormat other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares only the five snapshot values, floats exactly. Name, Hide, FillLineFont and
            // the held COM object are ignored, so a detached color can equal a COM-backed one.
            return other.brightness == this.brightness &&
                other.objectThemeColor == this.objectThemeColor &&
                other.rgb == this.rgb &&
                other.tintAndShade == this.tintAndShade &&
                other.type == this.type;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 13 and folds in each field as hash * 7 + field, wrapping on overflow
                // because of unchecked. It uses the same fields as Equals, so equal objects get
                // equal hashes.
                int hash = 13;

                hash = hash * 7 + this.brightness.GetHashCode();
                hash = hash * 7 + this.objectThemeColor.GetHashCode();
                hash = hash * 7 + this.rgb.GetHashCode();
                hash = hash * 7 + this.tintAndShade.GetHashCode();
                hash = hash * 7 + this.type.GetHashCode();

                return hash;
            }
        }

        public override string ToString()
        {
            if (this.Type == MsoColorType.msoColorTypeRGB)
            {
                // Splits rgb into bytes, low byte first. For rgb 0x112233 with name "Accent", this
                // prints "Accent - 51/34/17".
                var b = this.rgb & 0xFF;
                var g = (this.rgb >> 8) & 0xFF;
                var r = (this.rgb >> 16) & 0xFF;

                var separator = (this.name.Length > 0) ? " - " : "";
                return $"{this.name}{separator}{b}/{g}/{r}";
            }
            else if (this.Type == MsoColorType.msoColorTypeScheme)
            {
                // A whitespace-only name counts as missing here, while the RGB branch only checks
                // the length.
                if (!string.IsNullOrWhiteSpace(this.name))
                {
                    return this.name;
                }
                else
                {
                    // Falls back to the resource string keyed by the theme color enum name, such
                    // as msoThemeColorAccent1.
                    return resources.GetString(this.ObjectThemeColor.ToString());
                }
            }
            return "";
        }

        public void Dispose()
        {
            // Only COM-backed colors release anything, and errors from the release are ignored.
            if (this.ColorFormat != null)
            {
                try
                {
                    Marshal.ReleaseComObject(this.ColorFormat);
                }
                catch
                { }
            }
        }

        #endregion Public Methods
    }
}
