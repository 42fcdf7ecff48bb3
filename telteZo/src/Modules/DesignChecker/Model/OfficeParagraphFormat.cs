/*
 * Wraps a COM ParagraphFormat2 and caches each of its properties, reading them once in the
 * constructor. Every setter writes through to COM only when the new value differs from the cache,
 * and then updates the cache. Equals and GetHashCode work only on cached values, so two wrappers
 * match by formatting, not by COM identity. Apply pushes one wrapper's cached values through
 * another wrapper's setters, so values that already match cost no COM call. Dispose releases the
 * COM object and the owned bullet wrapper.
 */
using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    public class OfficeParagraphFormat : IDisposable {
        /// <summary>
        /// The COM object that every setter writes to. It is set once in the constructor and
        /// released in Dispose.
        /// </summary>
        public ParagraphFormat2 ParagraphFormat { get; private set; }
        private MsoParagraphAlignment alignment;
        /// <summary>
        /// The getter never touches COM. The setter updates the cache only after the COM write
        /// returns, so a throwing write propagates and leaves the old cached value. The other
        /// cached properties below follow the same pattern.
        /// </summary>
        public MsoParagraphAlignment Alignment {
            get { return alignment; }
            set {
                if (value != alignment) {
                    ParagraphFormat.Alignment = value;
                    alignment = value;
                }
            }
        }

        private MsoBaselineAlignment baselineAlignment;
        public MsoBaselineAlignment BaselineAlignment {
            get { return baselineAlignment; }
            set {
                if (value != baselineAlignment) {
                    ParagraphFormat.BaselineAlignment = value;
                    baselineAlignment = value;
                }
            }
        }

        /// <summary>
        /// Built in the constructor from the COM bullet. It takes part in Equals, GetHashCode,
        /// Apply and Dispose like the plain fields.
        /// </summary>
        public OfficeBulletFormat Bullet { get; private set; }

        private float firstLineIndent;
        public float FirstLineIndent {
            get { return firstLineIndent; }
            set {
                if (value != firstLineIndent) {
                    // Unlike the other setters, a rejected write is swallowed here. The cache
                    // keeps its old value, so the getter still matches what COM holds, and Apply
                    // carries on with the remaining properties.
                    try {
                        ParagraphFormat.FirstLineIndent = value;
                        firstLineIndent = value;
                    }
                    catch {
                        //No logging necessary.
                    }
                }
            }
        }

        private MsoTriState hangingPunctuation;
        public MsoTriState HangingPunctuation {
            get { return hangingPunctuation; }
            set {
                if (value != hangingPunctuation) {
                    ParagraphFormat.HangingPunctuation = value;
                    hangingPunctuation = value;
                }
            }
        }

        private int indentLevel;
        public int IndentLevel {
            get { return indentLevel; }
            set {
                if (value != indentLevel) {
                    ParagraphFormat.IndentLevel = value;
                    indentLevel = value;
                }
            }
        }

        private float leftIndent;
        public float LeftIndent {
            get { return leftIndent; }
            set {
                if (value != leftIndent) {
                    ParagraphFormat.LeftIndent = value;
                    leftIndent = value;
                }
            }
        }

        private MsoTriState lineRuleAfter;
        public MsoTriState LineRuleAfter {
            get { return lineRuleAfter; }
            set {
                if (value != lineRuleAfter) {
                    ParagraphFormat.LineRuleAfter = value;
                    lineRuleAfter = value;
                }
            }
        }

        private MsoTriState lineRuleBefore;
        public MsoTriState LineRuleBefore {
            get { return lineRuleBefore; }
            set {
                if (value != lineRuleBefore) {
                    ParagraphFormat.LineRuleBefore = value;
                    lineRuleBefore = value;
                }
            }
        }

        private MsoTriState lineRuleWithin;
        public MsoTriState LineRuleWithin {
            get { return lineRuleWithin; }
            set {
                if (value != lineRuleWithin) {
                    ParagraphFormat.LineRuleWithin = value;
                    lineRuleWithin = value;
                }
            }
        }


        private float rightIndent;
        public float RightIndent {
            get { return rightIndent; }
            set {
                if (value != rightIndent) {
                    ParagraphFormat.RightIndent = value;
                    rightIndent = value;
                }
            }
        }

        private float spaceAfter;
        public float SpaceAfter {
            get { return spaceAfter; }
            set {
                if (value != spaceAfter) {
                    ParagraphFormat.SpaceAfter = value;
                    spaceAfter = value;
                }
            }
        }

        private float spaceBefore;
        public float SpaceBefore {
            get { return spaceBefore; }
            set {
                if (value != spaceBefore) {
                    ParagraphFormat.SpaceBefore = value;
                    spaceBefore = value;
                }
            }
        }

        private float spaceWithin;
        public float SpaceWithin {
            get { return spaceWithin; }
            set {
                if (value != spaceWithin) {
                    ParagraphFormat.SpaceWithin = value;
                    spaceWithin = value;
                }
            }
        }

        private MsoTextDirection textDirection;
        public MsoTextDirection TextDirection {
            get { return textDirection; }
            set {
                if (value != textDirection) {
                    ParagraphFormat.TextDirection = value;
                    textDirection = value;
                }
            }
        }

        private MsoTriState wordWrap;
        public MsoTriState WordWrap {
            get { return wordWrap; }
            set {
                if (value != wordWrap) {
                    ParagraphFormat.WordWrap = value;
                    wordWrap = value;
                }
            }
        }

        /// <summary>
        /// Each property is read from COM exactly once. Changes made later directly on the COM
        /// object are not seen by the getters, Equals or GetHashCode.
        /// </summary>
        public OfficeParagraphFormat(ParagraphFormat2 paragraphFormat) {
            ParagraphFormat = paragraphFormat;
            alignment = paragraphFormat.Alignment;
            baselineAlignment = paragraphFormat.BaselineAlignment;
            Bullet = new OfficeBulletFormat(paragraphFormat.Bullet);
            firstLineIndent = paragraphFormat.FirstLineIndent;
            hangingPunctuation = paragraphFormat.HangingPunctuation;
            indentLevel = paragraphFormat.IndentLevel;
            leftIndent = paragraphFormat.LeftIndent;
            lineRuleAfter = paragraphFormat.LineRuleAfter;
            lineRuleBefore = paragraphFormat.LineRuleBefore;
            lineRuleWithin = paragraphFormat.LineRuleWithin;
            rightIndent = paragraphFormat.RightIndent;
            spaceAfter = paragraphFormat.SpaceAfter;
            spaceBefore = paragraphFormat.SpaceBefore;
            spaceWithin = paragraphFormat.SpaceWithin;
            textDirection = paragraphFormat.TextDirection;
            wordWrap = paragraphFormat.WordWrap;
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
            // Reached only for an object of exactly this runtime type, so a subclass instance
            // never equals a base instance.
            return Equals(obj as OfficeParagraphFormat);
        }

        public bool Equals(OfficeParagraphFormat other) {
            if(other == null) {
                return false;
            }

            // The line rule for spacing after or before is compared only when that spacing is
            // nonzero. For example, if both SpaceAfter values are 0 and the LineRuleAfter values
            // differ, the check passes. With both SpaceAfter at 6, differing rules return false.
            if(other.Alignment != Alignment ||
                !Equals(other.Bullet, Bullet) ||
                other.FirstLineIndent != FirstLineIndent ||
                other.HangingPunctuation != HangingPunctuation ||
                other.IndentLevel != IndentLevel ||
                other.LeftIndent != LeftIndent ||
                (other.SpaceAfter != 0f && other.LineRuleAfter != LineRuleAfter) ||
                (other.SpaceBefore != 0f && other.LineRuleBefore != LineRuleBefore)) {
                return false;
            }
            // Spacing values use exact float equality, so 6f and 6.0001f count as different
            // formats.
            return other.LineRuleWithin == LineRuleWithin &&
                other.RightIndent == RightIndent &&
                other.SpaceAfter == SpaceAfter &&
                other.SpaceBefore == SpaceBefore &&
                other.SpaceWithin == SpaceWithin &&
                other.TextDirection == TextDirection &&
                other.WordWrap == WordWrap;
        }

        /// <summary>
        /// Mixes the same fields that Equals compares, folding each in with
        /// a multiplier of 7; overflow wraps because of unchecked.
        /// </summary>
        public override int GetHashCode() {
            // Starts at 91 (13 * 7) and folds in one term per field. A line rule contributes only
            // when its spacing is nonzero, the same condition Equals uses. Two formats that Equals
            // treats as equal therefore hash alike: SpaceAfter 0 gives 0 for that slot whatever
            // LineRuleAfter holds.
            return unchecked(
                (((((((((((((((13 * 7 + alignment.GetHashCode()) * 7 +
                0) * 7 +
                Bullet.GetHashCode()) * 7 +
                firstLineIndent.GetHashCode()) * 7 +
                hangingPunctuation.GetHashCode()) * 7 +
                indentLevel.GetHashCode()) * 7 +
                leftIndent.GetHashCode()) * 7 +
                (spaceAfter != 0f ? lineRuleAfter.GetHashCode() : 0)) * 7 +
                (spaceBefore != 0f ? lineRuleBefore.GetHashCode() : 0)) * 7 +
                lineRuleWithin.GetHashCode()) * 7 +
                rightIndent.GetHashCode()) * 7 +
                spaceAfter.GetHashCode()) * 7 +
                spaceBefore.GetHashCode()) * 7 +
                spaceWithin.GetHashCode()) * 7 +
                textDirection.GetHashCode()) * 7 +
                wordWrap.GetHashCode());
        }

        /// <summary>
        /// Copies this instance's cached values onto pf through pf's setters, in the listed order.
        /// A null target is ignored. Any setter other than FirstLineIndent that throws stops the
        /// copy, leaving later properties unapplied.
        /// </summary>
        public void Apply(OfficeParagraphFormat pf) {
            if(pf == null) {
                return;
            }
            pf.Alignment = Alignment;
            pf.BaselineAlignment = BaselineAlignment;
            // The bullet is copied by the bullet wrapper's own Apply rather than by assigning a
            // property.
            Bullet.Apply(pf.Bullet);
            pf.FirstLineIndent = FirstLineIndent;
            pf.HangingPunctuation = HangingPunctuation;
            pf.IndentLevel = IndentLevel;
            pf.LeftIndent = LeftIndent;
            pf.LineRuleAfter = LineRuleAfter;
            pf.LineRuleBefore = LineRuleBefore;
            pf.LineRuleWithin = LineRuleWithin;
            pf.RightIndent = RightIndent;
            pf.SpaceAfter = SpaceAfter;
            pf.SpaceBefore = SpaceBefore;
            pf.SpaceWithin = SpaceWithin;
            pf.TextDirection = TextDirection;
            pf.WordWrap = WordWrap;
        }

        #region IDisposable Support
        /// <summary>
        /// A failing release is ignored so that the bullet wrapper is still disposed afterwards.
        /// </summary>
        public void Dispose() {
            if(ParagraphFormat != null) {
                try {
                    Marshal.ReleaseComObject(ParagraphFormat);
                }
                catch {
                    //No logging necessary.
                }
            }
            if(Bullet != null) {
                Bullet.Dispose();
            }
        }
        #endregion
    }
}
