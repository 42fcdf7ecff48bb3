/*
 * Reports a text range whose font differs from a wanted font. The constructor snapshots the font's
 * names and styles into a FontInfo. Fix applies the option's FontInfo, and Undo reapplies the
 * snapshot through the same ApplyFontInfo routine. The highlight border shows whether the snapshot
 * already matches the option being previewed.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class FontFinding : Finding
    {
        public OfficeTextRange TextRange { get; private set; }

        public OfficeFont Font{ get; private set; }
                
        public FontInfo FontInfo { get; private set; }

        public FontFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description = null)
            : base(rule, msld, label, description)
        {
            TextRange = tr;
            Font = tr.Font;
            // Snapshot taken before any fix; both Undo and the highlight comparison use it.
            FontInfo = new FontInfo(Font.Name, Font.NameFarEast, Font.NameComplexScript, Font.Bold, Font.Italic, Font.UnderlineStyle, FontDisplayFormat.Default, false);
        }

        public override void Fix(FixOption option)
        {
            var fontOption = option as FontFixOption;
            if (fontOption != null)
            {
                ApplyFontInfo(fontOption.FontInfo);

                base.Fix(option);
            }
        }

        private void ApplyFontInfo(FontInfo info)
        {
            // Name is always assigned. The other fields are applied only when present, so an
            // option whose Bold is null keeps the current bold setting, and an empty far-east name
            // leaves the existing one in place.
            Font.Name = info.Name;            
            if(!string.IsNullOrWhiteSpace(info.NameFarEast))            
                Font.NameFarEast = info.NameFarEast;            
            if(!string.IsNullOrWhiteSpace(info.NameComplexScript))            
                Font.NameComplexScript = info.NameComplexScript;            
            if(info.Bold.HasValue)           
                Font.Bold = info.Bold.Value;            
            if(info.Italic.HasValue)            
                Font.Italic = info.Italic.Value;            
            if(info.UnderlineStyle.HasValue)            
                Font.UnderlineStyle = info.UnderlineStyle.Value;            
        }

        public override void Undo()
        {
            ApplyFontInfo(FontInfo);
            
            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(TextRange);
            var fontOption = highlight.Object as FontFixOption;
            if (fontOption != null)
            {
                // Green when the original font already equals the option's FontInfo, and red when
                // applying that option would change it.
                highlight.BorderColor = FontInfo.Equals(fontOption.FontInfo) ? telteZo.Modules.DesignChecker.Highlight.BORDER_GREEN : telteZo.Modules.DesignChecker.Highlight.BORDER_RED;
            }
        }

        public override string ToString()
        {
            return TextRange.Text;
        }

        public override void Dispose()
        {
            if (TextRange != null)
            {
                TextRange.Dispose();
            }
        }
    }
}
