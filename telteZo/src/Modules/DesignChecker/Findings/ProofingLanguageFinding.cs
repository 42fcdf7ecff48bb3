/*
 * A finding for the proofing language of a text range. The language is recorded at construction,
 * Fix sets the language from the option, and Undo restores the recorded language. The finding owns
 * the text range and disposes it.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using System;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class ProofingLanguageFinding : Finding
    {
        public OfficeTextRange TextRange { get; private set; }
        /// <summary>
        /// The language read when the finding is created. Undo restores it, and highlights compare
        /// against it.
        /// </summary>
        public Office.MsoLanguageID LanguageID { get; private set; }

        public ProofingLanguageFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description)
            : base(rule, msld, label, description)
        {
            TextRange = tr;
            LanguageID = tr.LanguageID;
        }

        /// <summary>
        /// Options of any other type leave the range unchanged.
        /// </summary>
        public override void Fix(FixOption option)
        {
            ProofingLanguageFixOption opt = option as ProofingLanguageFixOption;
            if (opt != null)
            {
                TextRange.LanguageID = opt.LanguageID;
                base.Fix(option);
            }
        }

        public override void Undo()
        {
            TextRange.LanguageID = LanguageID;
            base.Undo();
        }

        /// <summary>
        /// The border is green when the option's language equals the original language, and red
        /// otherwise. Highlights with no language option keep their border.
        /// </summary>
        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(TextRange);
            ProofingLanguageFixOption opt = highlight.Object as ProofingLanguageFixOption;
            if (opt != null)
                highlight.BorderColor = (opt.LanguageID == LanguageID)
                    ? telteZo.Modules.DesignChecker.Highlight.BORDER_GREEN
                    : telteZo.Modules.DesignChecker.Highlight.BORDER_RED;
        }

        /// <summary>
        /// Shows the range's text in lists of findings.
        /// </summary>
        public override string ToString()
        {
            return TextRange.Text;
        }

        /// <summary>
        /// Disposes the owned range if it is set.
        /// </summary>
        public override void Dispose()
        {
            if (TextRange != null)
                TextRange.Dispose();
        }
    }
}
