/*
 * Wraps an Office BulletFormat2 COM object with a cached copy of its settings, so reads come from
 * managed fields and writes reach COM only when a value changes. The constructor fills the caches
 * straight from the COM object and wraps its font in an OfficeFont. The property setters update
 * COM first and the cache second. Apply copies this bullet's settings onto another wrapper through
 * those setters. Equals and GetHashCode compare bullets by their cached values, and Dispose
 * releases the COM object and the font wrapper.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using telteZo.Helpers;

namespace telteZo.Modules.DesignChecker.Model
{
    public class OfficeBulletFormat : IDisposable
    {

        /// <summary>
        /// The live COM object that every setter writes to; this wrapper releases it in Dispose.
        /// </summary>
        public BulletFormat2 BulletFormat { get; private set; }

        private int character;
        public int Character {
            get { return (character); }
            // Every setter below follows the same pattern. An unchanged value makes no COM call,
            // and the cache is updated only after the COM assignment returns, so a write that
            // throws leaves the old cached value.
            set {
                if (value != character) {
                    BulletFormat.Character = value;
                    character = value;
                }
            }
        }

        public OfficeFont Font { get; private set; }

        private float relativeSize;
        public float RelativeSize {
            get { return (relativeSize); }
            set {
                if (value != relativeSize) {
                    BulletFormat.RelativeSize = value;
                    relativeSize = value;
                }
            }
        }

        private int startValue;
        public int StartValue {
            get { return (startValue); }
            set {
                if (value != startValue) {
                    BulletFormat.StartValue = value;
                    startValue = value;
                }
            }
        }

        private MsoNumberedBulletStyle style;
        public MsoNumberedBulletStyle Style {
            get { return (style); }
            set {
                if (value != style) {
                    BulletFormat.Style = value;
                    style = value;
                }
            }
        }

        private MsoBulletType type;
        public MsoBulletType Type {
            get { return (type); }
            set {
                if (value != type) {
                    BulletFormat.Type = value;
                    type = value;
                }
            }
        }

        private MsoTriState useTextColor;
        public MsoTriState UseTextColor {
            get { return (useTextColor); }
            set {
                if (value != useTextColor) {
                    BulletFormat.UseTextColor = value;
                    useTextColor = value;
                }
            }
        }

        private MsoTriState useTextFont;
        public MsoTriState UseTextFont {
            get { return (useTextFont); }
            set {
                if (value != useTextFont) {
                    BulletFormat.UseTextFont = value;
                    useTextFont = value;
                }
            }
        }

        private MsoTriState visible;
        public MsoTriState Visible {
            get { return (visible); }
            set {
                if (value != visible) {
                    BulletFormat.Visible = value;
                    visible = value;
                }
            }
        }

        public OfficeBulletFormat(BulletFormat2 bulletFormat) {
            BulletFormat = bulletFormat;
            // Assigns the backing fields rather than the properties, so building the wrapper
            // writes nothing back to PowerPoint.
            character = bulletFormat.Character;
            Font = new OfficeFont(bulletFormat.Font);
            relativeSize = bulletFormat.RelativeSize;
            startValue = bulletFormat.StartValue;
            style = bulletFormat.Style;
            type = bulletFormat.Type;
            useTextColor = bulletFormat.UseTextColor;
            useTextFont = bulletFormat.UseTextFont;
            visible = bulletFormat.Visible;
        }

        /// <summary>
        /// Makes bf match this bullet. Type is copied first because it decides which type-specific
        /// settings follow: Character only for unnumbered bullets, StartValue and Style only for
        /// numbered ones, and neither for any other type. Font, relative size, text color and font
        /// usage, and visibility are copied for every type.
        /// </summary>
        public void Apply(OfficeBulletFormat bf) {
            if (bf.type != this.Type) {
                bf.Type = this.Type;
            }
            if (this.Type == MsoBulletType.msoBulletUnnumbered) {
                if (bf.Character != this.Character) {
                    bf.Character = this.Character;
                }
            } else if (this.Type == MsoBulletType.msoBulletNumbered) {
                if (bf.StartValue != this.StartValue) {
                    bf.StartValue = this.StartValue;
                }
                if (bf.Style != this.Style) {
                    bf.Style = this.Style;
                }
            }
            // Font settings are copied by OfficeFont.Apply onto the target's font wrapper.
            this.Font.Apply(bf.Font);
            if (bf.RelativeSize != this.RelativeSize) {
                bf.RelativeSize = this.RelativeSize;
            }
            if (bf.UseTextColor != this.UseTextColor) {
                bf.UseTextColor = this.UseTextColor;
            }
            if (bf.UseTextFont != this.UseTextFont) {
                bf.UseTextFont = this.UseTextFont;
            }
            if (bf.Visible != this.Visible) {
                bf.Visible = this.Visible;
            }
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return (false);
            }
            if (obj == this) {
                return true;
            }
            if (obj.GetType() != GetType()) {
                return (false);
            }
            return (Equals(obj as OfficeBulletFormat));
        }

        /// <summary>
        /// Two hidden bullets are equal whatever their other settings. Otherwise every cached
        /// setting except UseTextColor and UseTextFont must match, and the fonts are compared
        /// through object.Equals on the OfficeFont wrappers.
        /// </summary>
        public bool Equals(OfficeBulletFormat other) {
            if (other == null) {
                return (false);
            }
            if (other.Visible == MsoTriState.msoFalse && this.Visible == MsoTriState.msoFalse) {
                return (true);
            }
            if (other.Visible == this.Visible && other.Character == this.Character && object.Equals(other.Font, this.Font) && other.RelativeSize == this.RelativeSize && other.StartValue == this.StartValue && other.Style == this.Style && other.Type == this.Type) {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Visible is left out of the hash, except that all hidden bullets share one hash
        /// because they are all equal.
        /// </summary>
        public override int GetHashCode() {
            // Hidden bullets return the seed 13 unchanged. For visible bullets, UseTextColor and
            // UseTextFont are also left out of the hash, matching Equals.
            const int prime = 7;
            int result = 13;
            if (Visible == MsoTriState.msoFalse) {
                return result;
            }
            result = result * prime + Character.GetHashCode();
            result = result * prime + Font.GetHashCode();
            result = result * prime + RelativeSize.GetHashCode();
            result = result * prime + StartValue.GetHashCode();
            result = result * prime + Style.GetHashCode();
            result = result * prime + Type.GetHashCode();
            return result;
        }

        /// <summary>
        /// An error while releasing the COM object is swallowed, so the font wrapper is still
        /// disposed.
        /// </summary>
        public void Dispose() {
            if (BulletFormat != null) {
                try {
                    Marshal.ReleaseComObject(BulletFormat);
                } catch { }
            }
            if (Font != null) {
                Font.Dispose();
            }
        }
    }
}
