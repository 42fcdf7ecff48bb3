/*
 * Wraps a PowerPoint TextRange2 together with its math zones, an optional table shape, and font
 * and paragraph-format wrappers. Text and language are cached with change-checked setters, while
 * the bounds are read live from COM and shifted by the table shape's position when there is one.
 * HasUniformFormat compares the range's runs with each other once and caches the result. Equals
 * uses that flag plus font and paragraph formatting, and Apply copies only the font and paragraph
 * formatting. Dispose releases the COM objects and disposes the child wrappers.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    public class OfficeTextRange : IDisposable {
        public TextRange2 TextRange { get; private set; }
        /// <summary>
        /// Obtained in the constructor with arguments (-1, -1) and released in Dispose. Nothing
        /// else in this class reads it.
        /// </summary>
        public TextRange2 MathZones { get; private set; }
        public bool IsTitle { get; private set; }

        public OfficeFont Font { get; private set; }
        public OfficeParagraphFormat ParagraphFormat { get; private set; }
        /// <summary>
        /// When set, its Left and Top are added to the range bounds. Whether it is released depends
        /// on disposeTableShape.
        /// </summary>
        public Shape TableShape { get; private set; }

        private MsoLanguageID languageID;
        public MsoLanguageID LanguageID {
            get { return languageID; }
            set {
                if (value != languageID) {
                    TextRange.LanguageID = value;
                    languageID = value;
                }
            }
        }

        private string text;
        public string Text {
            get { return text; }
            set {
                if (value != text) {
                    TextRange.Text = value;
                    text = value;
                }
            }
        }

        public float BoundLeft {
            // Example: a range with BoundLeft 10 in a table shape at Left 100 reports 110. Without
            // a table shape, the raw value is returned.
            get { return TextRange.BoundLeft + (TableShape != null ? TableShape.Left : 0f); }
        }
        public float BoundTop {
            get { return TextRange.BoundTop + (TableShape != null ? TableShape.Top : 0f); }
        }
        public float BoundWidth {
            // Width and height are read live from COM and are not shifted.
            get { return TextRange.BoundWidth; }
        }
        public float BoundHeight {
            get { return TextRange.BoundHeight; }
        }

        /// <summary>
        /// Set from the constructor argument. When it is false, Dispose leaves TableShape for its
        /// owner to release.
        /// </summary>
        private bool disposeTableShape;

        /// <summary>
        /// Null until the getter first runs. The result is then cached for the life of this
        /// wrapper.
        /// </summary>
        private bool? hasUniformFormat;
        public bool HasUniformFormat {
            get
            {
                if(!hasUniformFormat.HasValue) {
                    TextRange2 trr = null;
                    OfficeTextRange tr = null;
                    try {
                        trr = TextRange.get_Runs(-1, -1);
                        hasUniformFormat = true;
                        // With zero runs or one run, the range counts as uniform.
                        if(trr.Count > 1) {
                            // The first run is wrapped once and used as the reference. Every later
                            // run is compared with it through Equals, and the loop stops at the
                            // first mismatch. For example, with three runs where the second
                            // differs, the result is false after one comparison.
                            tr = new OfficeTextRange(trr.Item(1));
                            //Avoid verifying the properties twice in the For statement. Just use the initial ones for reference.
                            for (int i = 2; i <= trr.Count; i++) {
                                OfficeTextRange rtr = null;
                                try {
                                    rtr = new OfficeTextRange(trr.Item(i));
                                    // The comparison calls HasUniformFormat on both run wrappers,
                                    // which scans each run's own runs before comparing font and
                                    // paragraph format.
                                    if(!tr.Equals(rtr)) {
                                        hasUniformFormat = false;
                                        break;
                                    }
                                }
                                finally {
                                    // Each per-run wrapper is disposed even when the loop breaks.
                                    rtr.Dispose();
                                }
                            }
                        }
                    }
                    finally {
                        // The reference wrapper and the runs collection are released whether or
                        // not the scan completes.
                        if(tr != null) {
                            tr.Dispose();
                        }
                        if(trr != null) {
                            Marshal.ReleaseComObject(trr);
                        }
                    }
                }
                return hasUniformFormat.Value;
            }
        }

        /// <summary>
        /// Text and language are read once. The font and paragraph wrappers are built from the
        /// range's own COM children, and each is disposed with this wrapper.
        /// </summary>
        public OfficeTextRange(TextRange2 tr, bool isTitle = false, Shape tableShape = null, bool disposeTableShape = true) {
            TextRange = tr;
            MathZones = tr.get_MathZones(-1, -1);
            IsTitle = isTitle;

            text = tr.Text;
            languageID = tr.LanguageID;

            TableShape = tableShape;

            Font = new OfficeFont(tr.Font);
            ParagraphFormat = new OfficeParagraphFormat(tr.ParagraphFormat);

            this.disposeTableShape = disposeTableShape;
        }

        /// <summary>
        /// Copies only font and paragraph formatting. Text and LanguageID are left unchanged, and a
        /// null target is ignored.
        /// </summary>
        public void Apply(OfficeTextRange tr) {
            if(tr == null) {
                return;
            }

            if(Font != null) {
                Font.Apply(tr.Font);
            }
            if(ParagraphFormat != null) {
                ParagraphFormat.Apply(tr.ParagraphFormat);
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
            return Equals(obj as OfficeTextRange);
        }

        public bool Equals(OfficeTextRange other) {
            if(other == null) {
                return false;
            }
            // Text is not compared, so two ranges with different words but the same formatting and
            // uniformity are equal.
            return Equals(other.HasUniformFormat, HasUniformFormat) &&
                Equals(other.Font, Font) &&
                Equals(other.ParagraphFormat, ParagraphFormat);
        }

        public override int GetHashCode() {
            // Hashes the same three parts as Equals, which may trigger the run scan through
            // HasUniformFormat.
            return unchecked(
                ((13 * 7 + HasUniformFormat.GetHashCode()) * 7 +
                Font.GetHashCode()) * 7 +
                ParagraphFormat.GetHashCode());
        }

        #region IDisposable Support
        /// <summary>
        /// Each release is guarded separately, so one failure does not stop the rest. The table
        /// shape is released only when this instance was told to own it.
        /// </summary>
        public virtual void Dispose() {
            if(TextRange != null) {
                try {
                    Marshal.ReleaseComObject(TextRange);
                }
                catch {
                    //No logging necessary.
                }
            }

            if(MathZones != null) {
                try {
                    Marshal.ReleaseComObject(MathZones);
                }
                catch {
                    //No logging necessary.
                }
            }

            if(disposeTableShape && TableShape != null) {
                try {
                    Marshal.ReleaseComObject(TableShape);
                }
                catch {
                    //No logging necessary.
                }
            }

            if(Font != null) {
                Font.Dispose();
            }
            if(ParagraphFormat != null) {
                ParagraphFormat.Dispose();
            }
        }
        #endregion
    }
}
