/*
 * Snapshots a glow's radius, transparency and color from an Office GlowFormat, and copies them
 * onto another glow wrapper. When a value changes, the setters write it through to the held
 * GlowFormat, so Apply on a target updates its COM glow. Apply copies the color first, then
 * transparency, then radius, with no error handling. Dispose releases the GlowFormat and the color
 * wrapper's COM object.
 */
namespace telteZo.Modules.DesignChecker.Model
{
    #region Using Directives

    using Microsoft.Office.Core;
    using System;
    using System.Runtime.InteropServices;

    #endregion Using Directives

    public class OfficeGlowFormat : IDisposable
    {
        #region Private Fields

        private float radius = 0.0f;
        private float transparency = 0.0f;

        #endregion Private Fields

        #region Public Properties

        public GlowFormat GlowFormat { get; private set; }

        public OfficeColorFormat Color { get; private set; }

        public float Radius
        {
            get { return this.radius; }
            set
            {
                if (value != this.radius)
                {
                    // Unlike Transparency, every changed radius is written to COM, zero included.
                    this.GlowFormat.Radius = value;
                    this.radius = value;
                }
            }
        }

        public float Transparency
        {
            get { return this.transparency; }
            set
            {
                if (value != this.transparency)
                {
                    // Only positive values reach COM. Setting 0 after 0.5 stores 0 here while the
                    // COM glow keeps 0.5, and Equals then compares the stored 0.
                    if (value > 0)
                    {
                        this.GlowFormat.Transparency = value;
                    }
                    this.transparency = value;
                }
            }
        }

        #endregion Public Properties

        public OfficeGlowFormat(GlowFormat glowFormat)
        {
            this.GlowFormat = glowFormat;
            this.Color = new OfficeColorFormat(glowFormat.Color);

            this.radius = glowFormat.Radius;
            // These reads have no try, so a failing COM read stops construction.
            this.transparency = glowFormat.Transparency;
        }

        #region Public Methods

        public void Apply(OfficeGlowFormat glowFormat)
        {
            // Assigned through the target's setters, so unchanged values cause no COM writes.
            this.Color.Apply(glowFormat.Color);
            glowFormat.Transparency = this.Transparency;
            glowFormat.Radius = this.Radius;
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

            return Equals(obj as OfficeGlowFormat);
        }

        public bool Equals(OfficeGlowFormat other)
        {
            if (other == null)
            {
                return false;
            }

            // The color is compared with object.Equals, so a null on either side is handled before
            // the values are compared.
            return other.radius == this.radius &&
                other.transparency == this.transparency &&
                Equals(other.Color, this.Color);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 13;

                hash = hash * 7 + this.radius.GetHashCode();
                hash = hash * 7 + this.transparency.GetHashCode();
                // Color is always set by the constructor, so it is not null-checked here.
                hash = hash * 7 + this.Color.GetHashCode();

                return hash;
            }
        }

        public void Dispose()
        {
            if (this.GlowFormat != null)
            {
                try
                {
                    Marshal.ReleaseComObject(this.GlowFormat);
                }
                catch
                { }
            }
            if (this.Color != null)
            {
                this.Color.Dispose();
            }
        }

        #endregion Public Methods
    }
}
