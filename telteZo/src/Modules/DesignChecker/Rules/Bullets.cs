/*
 * Checks bulleted paragraphs in every non-title text frame against bullet rules read from the
 * current style's Indents.xml, and adds one finding per text frame whose bullets or indent
 * hierarchy differ. For each bulleted paragraph, Check builds two BulletLevel objects: the
 * expected one from the XML levels element and the actual one from the paragraph. It then compares
 * them with Equals, which allows small differences in sizes and indents and applies several colour
 * rules. The levels element's mode attribute selects how indents are worked out. In "simple" mode
 * they come once per text frame from FormatHelpers. Otherwise they are built up level by level
 * while paragraphs are read, and an optional hierarchy check also runs.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.Indents;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    /// <summary>
    /// A design rule that reports text frames whose bullet character, font, colour, size or indents
    /// break the style's level definitions.
    /// </summary>
    public class Bullets : Rule
    {
        public Bullets(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

        /// <param name="model">The presentation model.</param>
        /// <returns>A list of findings.</returns>
        public override List<Finding> Check(PowerPointPresentation model)
        {
            // Stays empty, and is returned as such, when the style has no Indents.xml.
            var result = new List<Finding>();

            var xmlDoc = FileHelpers.LoadXmlDocumentInCurrentStyle("Indents.xml");
            if (xmlDoc == null) return result;

            var xLevels = (XmlElement)xmlDoc.SelectSingleNode($"/rendavo/levels");
            xLevels.ApplyQCW();

            // Any mode value other than "simple", including a missing attribute, takes the
            // cumulative-indent branch below.
            if (xLevels.GetAttribute("mode") == "simple")
            {
                foreach (var slide in model.Slides)
                {
                    // Titles and frames without a text range are skipped in both modes.
                    foreach (var shape in slide.TextFrames.Where(t => t.TextRange != null && !t.IsTitle))
                    {

                        // Set on the first bad paragraph only; the loop then breaks, so a text
                        // frame yields at most one finding however many paragraphs are wrong.
                        bool changed = false;

                        // Font size does not have to be uniform on a text frame.
                        // E.g. paragraph with first letter formatted as a huge capital. 
                        // But we do not currently take this into account and use
                        // only the first (global) font size on the text frame.

                        // Get indents
                        float fontSizeMain = shape.TextRange.Font.Size;

                        // Nine slots, one per indent level, filled for the frame's main font size.
                        // BulletLevel reads slot level-1, so levels must be 1 to 9.
                        float[] leftIndents = new float[9];
                        float[] firstLineIndents = new float[9];
                        FormatHelpers.GetIndentsSimple(xLevels, fontSizeMain, leftIndents, firstLineIndents);

                        foreach (var mp in shape.Paragraphs)
                        {
                            var mpf = mp.ParagraphFormat;
                            var mpfb = mpf.Bullet;

                            if (mpfb.Visible == MsoTriState.msoTrue)
                            {

                                // Only unnumbered and picture bullets are compared; numbered
                                // bullets are passed over without a finding.
                                if (mpfb.Type == MsoBulletType.msoBulletUnnumbered || mpfb.Type == MsoBulletType.msoBulletPicture)
                                {
                                    // Correct bullet information in level
                                    var levelInfo = new BulletLevel(xLevels, mpf.IndentLevel, fontSizeMain, leftIndents, firstLineIndents);

                                    // Get paragraph bullet information                    
                                    var level = new BulletLevel(levelInfo.Colors != null ? mp : null, mpf, mpf.IndentLevel, fontSizeMain, leftIndents);

                                    // The static object.Equals ends in level.Equals(levelInfo), so
                                    // "this" is the paragraph side and "other" is the XML side
                                    // inside BulletLevel.Equals.
                                    if (Equals(level, levelInfo))
                                    {
                                        continue;
                                    };

                                    changed = true;
                                    break;
                                }
                                else
                                {
                                    var type = mpfb.Type; // MsoBulletType.msoBulletMixed
                                                          // Mixed bullet types on different levels within the same text frame impossible!?
                                }
                            }
                        }

                        if (changed)
                        {
                            // The finding gets the whole frame's text and the levels element, not
                            // the offending paragraph.
                            var finding = new BulletFinding(this, slide, shape, xLevels, shape.TextRange.Text);
                            finding.AddFixOption(new FixOption(""));
                            result.Add(finding);
                        }
                    }
                }
            }
            else  // simple == false!
            {
                // Defaults are level 2 and enforcement on when the attributes are missing or
                // unparsable.
                int firstBulletLevel = FileHelpers.ParseInt(xLevels.GetAttribute("firstBulletLevel"), 2);
                bool enforceHierarchy = FileHelpers.ParseBool(xLevels.GetAttribute("enforceHierarchy"), true);

                foreach (var slide in model.Slides)
                {
                    foreach (var shape in slide.TextFrames.Where(t => t.TextRange != null && !t.IsTitle))
                    {

                        // A new array per text frame. The XML-side BulletLevel constructor writes
                        // each level's cumulative left indent into it as paragraphs are met, so a
                        // later level builds on the indents of levels seen earlier in the same
                        // frame.
                        var leftIndents = new float[9];
                        bool changed = false;
                        // Starting one below firstBulletLevel lets the first paragraph sit at most
                        // at firstBulletLevel. For example, with firstBulletLevel 2, a first
                        // paragraph at level 3 fails because 3 > 1 + 1.
                        int previousLevel = firstBulletLevel - 1;
                        // Starts as not visible, so the first bulleted paragraph in a frame must
                        // be exactly at firstBulletLevel.
                        Microsoft.Office.Core.MsoTriState previousBulletVisible = Microsoft.Office.Core.MsoTriState.msoFalse;

                        // Font size does not have to be uniform on a text frame.
                        // E.g. paragraph with first letter formatted as a huge capital. 
                        // But we do not currently take this into account and use
                        // only the first (global) font size on the text frame.

                        foreach (var mp in shape.Paragraphs)
                        {
                            var mpf = mp.ParagraphFormat;
                            var mpfb = mpf.Bullet;

                            if (enforceHierarchy)
                            {
                                // A finding is raised if a paragraph jumps more than one level
                                // deeper than the previous one, if a bullet follows an unbulleted
                                // paragraph (or starts the frame) at a level other than
                                // firstBulletLevel, or if any bullet sits above firstBulletLevel.
                                // Example with firstBulletLevel 2: bullet at level 1 fails the
                                // third test; levels 2, 3, 2, 4 fail at 4 because 4 > 2 + 1.
                                if (mpf.IndentLevel > previousLevel + 1 || (mpfb.Visible == MsoTriState.msoTrue && previousBulletVisible == MsoTriState.msoFalse && mpf.IndentLevel != firstBulletLevel) || (mpfb.Visible == MsoTriState.msoTrue && mpf.IndentLevel < firstBulletLevel))
                                {
                                    changed = true;
                                    break;
                                }
                                // Only updated when the hierarchy is enforced, and only after the
                                // paragraph passed.
                                previousLevel = mpf.IndentLevel;
                                previousBulletVisible = mpfb.Visible;
                            }

                            var mptr = mp.TextRange;
                            var mptrf = mptr.Font;
                            // Unlike simple mode, the font size is taken per paragraph, so
                            // relative attributes in the XML scale with each paragraph's own size.
                            var fontSize = mptrf.Size;
                            Marshal.ReleaseComObject(mptrf);

                            if (mpfb.Visible == MsoTriState.msoTrue)
                            {

                                if (mpfb.Type == MsoBulletType.msoBulletUnnumbered || mpfb.Type == MsoBulletType.msoBulletPicture)
                                {
                                    // Correct bullet information in level
                                    var levelInfo = new BulletLevel(xLevels, mpf.IndentLevel, fontSize, leftIndents);

                                    // Get paragraph bullet information                    
                                    var level = new BulletLevel(mp, mpf, mpf.IndentLevel, fontSize, leftIndents);

                                    if (Equals(level, levelInfo))
                                    {
                                        continue;
                                    };

                                    changed = true;
                                    break;
                                }
                                else
                                {
                                    var type = mpfb.Type; // MsoBulletType.msoBulletMixed)
                                                          // Mixed bullet types on different levels within the same text frame impossible!?
                                }
                            }
                        }

                        if (changed)
                        {
                            var finding = new BulletFinding(this, slide, shape, xLevels, shape.TextRange.Text);
                            finding.AddFixOption(new FixOption(""));
                            result.Add(finding);
                        }
                    }
                }
            }



            return result;
        }
    }

    /// <summary>
    /// A bullet definition for one indent level, built either from the XML levels element
    /// (expected) or from a paragraph (actual), and compared with tolerance and colour rules in
    /// Equals.
    /// </summary>
    public class BulletLevel : IDisposable
    {
        public int Level { get; private set; }
        public bool IsPicture { get; private set; }
        public string Color { get; private set; }
        public string Colors { get; private set; }
        public List<string> AllowedColors { get; private set; }
        public bool UseTextColor { get; private set; }
        public bool UseTextFont { get; private set; }
        public string Font { get; private set; }
        public string FontColor { get; private set; }
        public MsoBulletType Type { get; private set; }
        public int Character { get; private set; }
        public float RelativeSize { get; private set; }
        public float[] LeftIndents { get; private set; }
        public float LeftIndent { get; private set; }
        public float[] FirstLineIndents { get; private set; }
        public float FirstLineIndent { get; private set; }


        /// <summary>
        /// Get bullet definition from the indents XML document.
        /// </summary>
        /// <param name="xLevels">The indents element</param>
        /// <param name="level">The paragraph level</param>
        /// <param name="fontSize">The font size (to calculate fonts that have there font relative size in the XML document to the font size)</param>
        /// <param name="leftIndents">A list of left indents for every indent level</param>
        /// <param name="firstLineIndents">A list of first line indents for every indent level</param>
        public BulletLevel(XmlElement xLevels, int level, float fontSize, float[] leftIndents, float[] firstLineIndents)
        {
            // Type stays msoBulletMixed when the XML has no bullet element for this level, and
            // Equals treats that as matching any paragraph.
            Level = level;
            Type = MsoBulletType.msoBulletMixed;
            LeftIndents = leftIndents;
            FirstLineIndents = firstLineIndents;

            var xBullet = (XmlElement)xLevels.SelectSingleNode($"level[@index='{level}']/bullet");
            if (xBullet != null)
            {

                // The mere presence of a picture attribute makes the expected type picture;
                // otherwise it is unnumbered.
                Type = xBullet.HasAttribute("picture") ? MsoBulletType.msoBulletPicture : MsoBulletType.msoBulletUnnumbered;

                if (xBullet.HasAttribute("color")) Color = xBullet.GetAttribute("color");
                if (xBullet.HasAttribute("colors")) Colors = xBullet.GetAttribute("colors");

                if (xBullet.HasAttribute("allowedColors"))
                    AllowedColors = xBullet.GetAttribute("allowedColors").Split(new char[] { ',', ';', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                // A missing attribute means false, not ParseBool's default.
                UseTextColor = (xBullet.HasAttribute("useTextColor") && FileHelpers.ParseBool(xBullet.GetAttribute("useTextColor")));
                UseTextFont = (xBullet.HasAttribute("useTextFont") && FileHelpers.ParseBool(xBullet.GetAttribute("useTextFont")));

                // GetAttribute gives an empty string when the attribute is missing.
                Font = xBullet.GetAttribute("font");
                Character = FileHelpers.ParseInt(xBullet.GetAttribute("character"), 0);
                // The value is parsed relative to fontSize, with 1.0 as the fallback.
                RelativeSize = FormatHelpers.ParseFloatForFontSize(xBullet.GetAttribute("relativeSize"), fontSize, 1.0f);
            }

            // Set even when no bullet element exists. It uses the precomputed arrays, with the
            // first-line value negated to match the sign of the paragraph's own FirstLineIndent.
            LeftIndent = leftIndents[level - 1];
            FirstLineIndent = -firstLineIndents[level - 1];
        }

        /// <summary>
        /// Get bullet definition from the indents XML document.
        /// </summary>
        /// <param name="xLevels">The indents element</param>
        /// <param name="level">The paragraph level</param>
        /// <param name="fontSize">The font size (to calculate fonts that have there font relative size in the XML document to the font size)</param>
        /// <param name="leftIndents">A list of left indents for every indent level</param>
        public BulletLevel(XmlElement xLevels, int level, float fontSize, float[] leftIndents)
        {
            Level = level;
            Type = MsoBulletType.msoBulletMixed;
            LeftIndents = leftIndents;

            // Same attribute reading as the simple-mode constructor; the difference lies in how
            // the indents are derived from bulletIndent and firstLineIndent below.
            var xBullet = (XmlElement)xLevels.SelectSingleNode($"level[@index='{level}']/bullet");
            if (xBullet != null)
            {

                Type = xBullet.HasAttribute("picture") ? MsoBulletType.msoBulletPicture : MsoBulletType.msoBulletUnnumbered;

                if (xBullet.HasAttribute("color")) Color = xBullet.GetAttribute("color");
                if (xBullet.HasAttribute("colors")) Colors = xBullet.GetAttribute("colors");

                if (xBullet.HasAttribute("allowedColors"))
                    AllowedColors = xBullet.GetAttribute("allowedColors").Split(new char[] { ',', ';', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                UseTextColor = (xBullet.HasAttribute("useTextColor") && FileHelpers.ParseBool(xBullet.GetAttribute("useTextColor")));
                UseTextFont = (xBullet.HasAttribute("useTextFont") && FileHelpers.ParseBool(xBullet.GetAttribute("useTextFont")));

                Font = xBullet.GetAttribute("font");
                Character = FileHelpers.ParseInt(xBullet.GetAttribute("character"), 0);
                RelativeSize = FormatHelpers.ParseFloatForFontSize(xBullet.GetAttribute("relativeSize"), fontSize, 1.0f);

                // Both values are multiplied by fontSize to give points. If parsing yields 0.5 and
                // 1.0 at size 20, bulletIndent is 10 and firstLineIndent is 20.
                var bulletIndent = FormatHelpers.ParseFloatForFontSize(xBullet.GetAttribute("bulletIndent"), fontSize, 0.0f) * fontSize;
                var firstLineIndent = FormatHelpers.ParseFloatForFontSize(xBullet.GetAttribute("firstLineIndent"), fontSize, 1.0f) * fontSize;

                var bulletIndentRound = FileHelpers.ParseInt(xBullet.GetAttribute("bulletIndentRound"), -1);
                var firstLineIndentRound = FileHelpers.ParseInt(xBullet.GetAttribute("firstLineIndentRound"), -1);
                // Rounding applies only when a positive step count is given; the default of -1
                // leaves the point values unrounded.
                if (bulletIndentRound > 0) bulletIndent = PowerPointHelpers.PointsToFractionalCentimeters(bulletIndent, bulletIndentRound);
                if (firstLineIndentRound > 0) firstLineIndent = PowerPointHelpers.PointsToFractionalCentimeters(firstLineIndent, firstLineIndentRound);

                if (level == 1)
                {
                    // No support for changing second level indents when changing first level indent: Paragraph text would be misaligned!
                    leftIndents[0] = bulletIndent + firstLineIndent;
                }
                else
                {
                    // Chnaging the left indent of a lower level changes the left indents of ALL higher indents too!
                    leftIndents[level - 1] = leftIndents.Take(level - 1).Max() + bulletIndent + firstLineIndent;
                }

                LeftIndent = leftIndents[level - 1];
                // Negated so it compares against the paragraph's hanging first-line indent.
                FirstLineIndent = -firstLineIndent;
            }
        }

        /// <summary>
        /// Get bullet definition from the paragraph.
        /// </summary>
        /// <param name="mp">The paragraph.</param>
        /// <param name="mpf">The paragraph format.</param>
        /// <param name="level">The paragraph level.</param>
        /// <param name="fontSize">The font size (to calculate fonts that have there font relative size in the XML document to the font size).</param>
        public BulletLevel(OfficeParagraph mp, OfficeParagraphFormat mpf, int level, float fontSize, float[] leftIndents)
        {
            // Reads the actual values straight from PowerPoint; the leftIndents argument is not
            // used on this side.
            var mpfb = mpf.Bullet;
            var fillColor = mpfb.Font.Fill.ForeColor;

            Level = level;
            LeftIndent = mpf.LeftIndent;
            FirstLineIndent = mpf.FirstLineIndent;

            Type = mpfb.Type;
            // Turned into a string so it can be compared with the XML colour strings and the
            // allowed-colour lists.
            Color = ColorHelpers.ToXml(fillColor.ColorFormat);
            UseTextColor = mpfb.UseTextColor == MsoTriState.msoTrue;
            UseTextFont = mpfb.UseTextFont == MsoTriState.msoTrue;

            Font = mpfb.Font.Name;
            Character = mpfb.Character;
            RelativeSize = mpfb.RelativeSize;


            if (mp != null)
            {
                // The colour of this character range becomes FontColor, which CompareColors
                // matches against the keys of the colors map. The COM wrappers are released in
                // reverse order of acquisition.
                var lastCharacter = mp.TextRange.get_Characters(-1, 0);
                var lastCharacterFont = lastCharacter.Font;
                var ff = lastCharacterFont.Fill;
                var fc = ff.ForeColor;
                FontColor = ColorHelpers.ToHtml(fc.RGB);

                Marshal.ReleaseComObject(fc);
                Marshal.ReleaseComObject(ff);
                Marshal.ReleaseComObject(lastCharacterFont);
                Marshal.ReleaseComObject(lastCharacter);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj == this) return true;
            if (obj.GetType() != GetType()) return false;
            // Only exact BulletLevel types reach the typed comparison; subclasses or other types
            // compare unequal.
            return Equals(obj as BulletLevel);
        }

        public bool Equals(BulletLevel other)
        {
            if (other == null) return false;
            // A missing XML bullet definition on either side counts as a match, so such levels
            // never produce a finding.
            if (other.Type == MsoBulletType.msoBulletMixed || Type == MsoBulletType.msoBulletMixed) return true;
            if (other.Type != Type) return false;
            if (other.Level != Level) return false;
            // Sizes and indents may differ by up to 0.01 to absorb float rounding between the XML
            // calculation and PowerPoint's stored values.
            if (Math.Abs(other.RelativeSize - RelativeSize) > 0.01) return false;
            if (Math.Abs(other.LeftIndent - LeftIndent) > 0.01) return false;
            if (Math.Abs(other.FirstLineIndent - FirstLineIndent) > 0.01) return false;
            // Picture bullets are judged on type, level, size and indents only; character, font
            // and colour are not checked.
            if (other.Type == MsoBulletType.msoBulletPicture) return true;
            if (other.UseTextFont != UseTextFont) return false;
            if (other.Character != Character) return false;
            // The font name matters only when the XML side does not make the bullet follow the
            // text font.
            if (!other.UseTextFont && other.Font != Font) return false;

            // Colour rules are tried in order of precedence: a colors map on either side, then an
            // allowed-colours list on either side, then a direct comparison. Both orders are
            // handled because either argument may be the XML side.
            if (other.Colors != null)
            {
                if (!CompareColors(other, this)) return false;
            }
            else if (Colors != null)
            {
                if (!CompareColors(this, other)) return false;
            }
            else if (other.AllowedColors != null)
            {
                // When the paragraph bullet uses the text colour, the list must contain "T";
                // otherwise it must contain the bullet's colour string exactly.
                if (UseTextColor && !other.AllowedColors.Contains("T")) return false;
                if (!UseTextColor && !other.AllowedColors.Contains(Color)) return false;
            }
            else if (AllowedColors != null)
            {
                if (other.UseTextColor && !AllowedColors.Contains("T")) return false;
                if (!other.UseTextColor && !AllowedColors.Contains(other.Color)) return false;
            }
            else
            {
                if (other.UseTextColor != UseTextColor) return false;
                // Plain colours are compared only when both are known; a missing colour on either
                // side is accepted.
                if (!other.UseTextColor && other.Color != null && Color != null && other.Color != Color) return false;
            }
            return true;
        }

        private bool CompareColors(BulletLevel xmlBulletLevel, BulletLevel pptBulletLevel)
        {
            // True when some map entry whose key is the paragraph's text colour, or "*" as a
            // wildcard, lists "T" (if the bullet uses the text colour) or the bullet's own colour.
            // With the map {A:[T], *:[B]}, a text-coloured bullet in text colour A passes, and so
            // does a bullet with colour B in any text colour.
            return xmlBulletLevel.GetColorsDictionary(xmlBulletLevel.Colors).Any(kvp => (kvp.Key == pptBulletLevel.FontColor || kvp.Key == "*") && (pptBulletLevel.UseTextColor && kvp.Value.Contains("T") || !pptBulletLevel.UseTextColor && kvp.Value.Contains(pptBulletLevel.Color)));
        }

        private Dictionary<string, List<string>> GetColorsDictionary(string colors)
        {
            // Parses "key:v1,v2|key2:v3" into key-to-list entries with ordinal key matching. A
            // duplicate key makes ToDictionary throw, and a part without a colon fails on kv[1].
            return colors.Split('|').Select(part => part.Split(':')).ToDictionary(kv => kv[0], kv => kv[1].Split(',').ToList(), StringComparer.Ordinal);
        }

        public override int GetHashCode()
        {
            // Unchecked so the multiply-and-add chain wraps on overflow instead of throwing.
            unchecked
            {
                var hashCode = 13;
                hashCode = (hashCode * 7) + Type.GetHashCode();
                hashCode = (hashCode * 7) + Level.GetHashCode();
                hashCode = (hashCode * 7) + UseTextColor.GetHashCode();
                hashCode = (hashCode * 7) + UseTextFont.GetHashCode();
                hashCode = (hashCode * 7) + Character.GetHashCode();
                hashCode = (hashCode * 7) + Font.GetHashCode();
                hashCode = (hashCode * 7) + (Color == null ? 0 : Color.GetHashCode());
                hashCode = (hashCode * 7) + RelativeSize.GetHashCode();
                hashCode = (hashCode * 7) + LeftIndent.GetHashCode();
                hashCode = (hashCode * 7) + FirstLineIndent.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Nothing is held to release; the paragraph constructor releases the COM objects for the
        /// character colour before it returns.
        /// </summary>
        public void Dispose() { }
    }
}
