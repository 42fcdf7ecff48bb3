/*
 * Snapshots a fill's transparency, type, visibility and foreground color from an Office
 * FillFormat, and can copy them onto another fill wrapper. The constructor reads all values
 * directly, with no error handling, and wraps the fill's ForeColor in an OfficeColorFormat. When a
 * value changes, the setters write it through to the held FillFormat; this is how Apply reaches
 * the target's COM fill. Dispose releases the FillFormat and disposes the color wrapper.
 */
namespace telteZo.Modules.DesignChecker.Model
{
    #region Using Directives

    using Microsoft.Office.Core;
    using System;
    using System.Runtime.InteropServices;

    #endregion Using Directives

    public class OfficeFillFormat : IDisposable
    {
        #region Private Fields

        private float transparency = 0.0f;
        private MsoFillType type;
        private MsoTriState visible;

        #endregion Private Fields

        #region Public Properties

        public FillFormat FillFormat { get; private set; }

        public OfficeColorFormat ForeColor { get; private set; }

        public float Transparency
        {
            get { return this.transparency; }
            set
            {
                if (value != this.transparency)
                {
                    // No null check is needed: the constructor always dereferences its fill, so
                    // FillFormat is set on every instance.
                    this.FillFormat.Transparency = value;
                    this.transparency = value;
                }
            }
        }

        public MsoFillType Type
        {
            get { return this.type; }
            set
            {
                if (value != this.type)
                {
                    // Only a switch to solid is pushed to COM, through Solid(); any other type
                    // only updates the field.
                    if (value == MsoFillType.msoFillSolid)
                    {
                        this.FillFormat.Solid();
                    }
                }

                // Assigned outside the change check; for an unchanged value this changes nothing.
                this.type = value;
            }
        }

        public MsoTriState Visible
        {
            get { return this.visible; }
            set
            {
                if (value != this.visible)
                {
                    this.FillFormat.Visible = value;
                    this.visible = value;
                }
            }
        }

        #endregion Public Properties

        public OfficeFillFormat(FillFormat fillFormat)
        {
            this.FillFormat = fillFormat;
            this.ForeColor = new OfficeColorFormat(fillFormat.ForeColor);

            // These reads have no try, so a failing COM read stops construction.
            this.transparency = fillFormat.Transparency;
            this.type = fillFormat.Type;
            this.visible = fillFormat.Visible;
        }

        #region Public Methods

        public void Apply(OfficeFillFormat fillFormat)
        {
            // Any COM error ends the copy silently, and writes made before it stay applied.
            try
            {
                // Fill color and transparency are copied only from a solid source; visibility is
                // copied in every case.
                if (this.Type == MsoFillType.msoFillSolid)
                {
                    if (fillFormat.Type != this.Type)
                    {
                        fillFormat.Type = MsoFillType.msoFillSolid;
                    }

                    // Goes through the color wrappers, so only color values that differ are
                    // written to the target's COM color.
                    this.ForeColor.Apply(fillFormat.ForeColor);

                    if (fillFormat.Transparency != this.Transparency)
                    {
                        fillFormat.Transparency = this.Transparency;
                    }
                }

                if (fillFormat.Visible != this.Visible)
                {
                    fillFormat.Visible = this.Visible;
                }

            }
            catch
            { }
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

            return Equals(obj as OfficeFillFormat);
        }

        public bool Equals(OfficeFillFormat other)
        {
            if (other == null)
            {
                return false;
            }

            // The color is compared with object.Equals, which handles a null ForeColor and
            // otherwise uses OfficeColorFormat's value equality.
            return other.transparency == this.transparency &&
                other.type == this.type &&
                other.visible == this.visible &&
                Equals(other.ForeColor, this.ForeColor);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 13;

                hash = hash * 7 + this.transparency.GetHashCode();
                hash = hash * 7 + this.type.GetHashCode();
                hash = hash * 7 + this.visible.GetHashCode();
                // ForeColor is always set by the constructor, so it is not null-checked here.
                hash = hash * 7 + this.ForeColor.GetHashCode();

                return hash;
            }
        }

        public void Dispose()
        {
            if (this.FillFormat != null)
            {
                try
                {
                    Marshal.ReleaseComObject(this.FillFormat);
                }
                catch
                { }
            }
            // The color wrapper holds its own COM object, which its Dispose releases.
            if (this.ForeColor != null)
            {
                this.ForeColor.Dispose();
            }
        }

        #endregion Public Methods
    }
}
