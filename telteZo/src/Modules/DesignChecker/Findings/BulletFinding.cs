/*
 * Reports a text frame whose bullets differ from a target and fixes it by applying bullet levels
 * held as XML. Undo asks each paragraph of the frame to restore its own bullets, so it relies on
 * the paragraphs keeping that state rather than on anything stored here.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class BulletFinding : Finding
    {
        /// <summary>
        /// Target bullet definitions per level, passed unchanged to FormatHelpers.FormatBullets on
        /// every Fix.
        /// </summary>
        private XmlElement xLevels;
        
        public PowerPointTextFrame TextFrame { get; private set; }

        public BulletFinding(Rule rule, PowerPointSlide msld, PowerPointTextFrame tf, XmlElement xLevels, string label, string description = null)
            : base(rule, msld, label, description)
        {
            TextFrame = tf;
            this.xLevels = xLevels;
        }

        public override void Fix(FixOption option)
        {
            FormatHelpers.FormatBullets(TextFrame.TextRange.TextRange, xLevels);

            base.Fix(option);
        }

        public override void Undo()
        {
            foreach(var para in TextFrame.Paragraphs)
            {
                para.RestoreBullets();
            }

            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(TextFrame.TextRange);
        }

        public override string ToString()
        {
            // The finding is shown by the frame's current text, which reflects any fix that has
            // been applied.
            return TextFrame.TextRange.Text;
        }

        public override void Dispose()
        {
            //No action on purpose
        }
    }
}
