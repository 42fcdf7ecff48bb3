using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    /// <summary>
    /// Wraps a Font2 and caches its values at construction; each setter writes to Office only when
    /// the value differs from the cache.
    /// </summary>
    public class OfficeFont : IDisposable {
        public Font2 Font { get; private set; }

        public OfficeFillFormat Fill { get; private set; }

        private string name;
        public string Name {
            get { return name; }
            set {
                // The comparison is against the cache, not Office. If the font was changed
                // directly in Office, setting the cached value back counts as no change and writes
                // nothing.
                if (value != name) {
                    // Office is written first, so if the COM call throws, the cache keeps the old
                    // value and stays in step with the font.
                    Font.Name = value;
                    name = value;
                }
            }
        }

        private string nameFarEast;
        public string NameFarEast {
            get { return nameFarEast; }
            set {
                if (value != nameFarEast) {
                    Font.NameFarEast = value;
                    nameFarEast = value;
                }
            }
        }

        private string nameComplexScript;
        public string NameComplexScript {
            get { return nameComplexScript; }
            set {
                if (value != nameComplexScript) {
                    Font.NameComplexScript = value;
                    nameComplexScript = value;
                }
            }
        }

        private float size;
        public float Size {
            get { return size; }
            set {
                // Exact float comparison: any difference, however small, causes a write.
                if (value != size) {
                    Font.Size = value;
                    size = value;
                }
            }
        }

        private MsoTriState bold;
        public MsoTriState Bold {
            get { return bold; }
            set {
                if (value != bold) {
                    Font.Bold = value;
                    bold = value;
                }
            }
        }

        private MsoTriState italic;
        public MsoTriState Italic {
            get { return italic; }
            set {
                if (value != italic) {
                    Font.Italic = value;
                    italic = value;
                }
            }
        }

        private MsoTextUnderlineType underlineStyle;
        public MsoTextUnderlineType UnderlineStyle {
            get { return underlineStyle; }
            set {
                if (value != underlineStyle) {
                    Font.UnderlineStyle = value;
                    underlineStyle = value;
                }
            }
        }

        private float spacing;
        public float Spacing {
            get { return spacing; }
            set {
                if (value != spacing) {
                    Font.Spacing = value;
                    spacing = value;
                }
            }
        }

        private MsoTriState superscript;
        public MsoTriState Superscript {
            get { return superscript; }
            set {
                if (value != superscript) {
                    Font.Superscript = value;
                    superscript = value;
                }
            }
        }

        /// <summary>
        /// Every value is read once here; later changes made directly in Office are not seen.
        /// </summary>
        public OfficeFont(Font2 font) {
            Font = font;
            Fill = new OfficeFillFormat(font.Fill);
            name = font.Name;
            nameFarEast = font.NameFarEast;
            nameComplexScript = font.NameComplexScript;
            size = font.Size;
            bold = font.Bold;
            italic = font.Italic;
            underlineStyle = font.UnderlineStyle;
            spacing = font.Spacing;
            superscript = font.Superscript;
        }

        /// <summary>
        /// Copies this font onto f through its setters, so only changed values reach Office.
        /// </summary>
        public void Apply(OfficeFont f) {
            // A null target leaves nothing to copy and is not treated as an error.
            if(f == null) {
                return;
            }
            Fill.Apply(f.Fill);
            f.Name = Name;
            f.NameFarEast = NameFarEast;
            f.NameComplexScript = NameComplexScript;
            f.Size = Size;
            f.Bold = Bold;
            f.Italic = Italic;
            f.UnderlineStyle = UnderlineStyle;
            f.Spacing = Spacing;
            f.Superscript = Superscript;
        }

        public override bool Equals(object obj) {
            // The runtime types must match exactly, so a subclass instance never equals an
            // OfficeFont.
            if(obj == null || obj.GetType() != GetType()) {
                return false;
            }
            return Equals(obj as OfficeFont);
        }

        public bool Equals(OfficeFont other) {
            // Equals(other.Fill, Fill) is the static object.Equals, so two null fills count as
            // equal and a single null does not.
            return other != null &&
                Equals(other.Fill, Fill) &&
                other.Name == Name &&
                other.NameFarEast == NameFarEast &&
                other.NameComplexScript == NameComplexScript &&
                other.Size == Size &&
                other.Bold == Bold &&
                other.Italic == Italic &&
                other.UnderlineStyle == UnderlineStyle &&
                other.Spacing == Spacing &&
                other.Superscript == Superscript;
        }

        /// <summary>
        /// Only a subset of the fields compared by Equals is hashed, which keeps equal fonts at
        /// equal hashes. A null name hashes as the empty string. unchecked lets the multiplications
        /// wrap instead of throwing; the seed is 13 * 7 = 91.
        /// </summary>
        public override int GetHashCode() {
            return unchecked(
                ((((13 * 7 + (name ?? "").GetHashCode()) * 7 +
                size.GetHashCode()) * 7 +
                bold.GetHashCode()) * 7 +
                italic.GetHashCode()) * 7 +
                underlineStyle.GetHashCode());
        }

        #region IDisposable Support
        public void Dispose() {
            if(Font != null) {
                try {
                    // A failed release is swallowed so that Fill is still disposed below.
                    Marshal.ReleaseComObject(Font);
                }
                catch {
                    //No logging necessary.
                }
            }
            if(Fill != null) {
                Fill.Dispose();
            }
        }
        #endregion
    }
}
