/*
 * Holds translated text for one target language code and can split it into paragraphs marked by ►
 * and ◄.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace telteZo.Modules.AIWizard
{
    public class Translation
    {
        public string Text { get; set; }

        public string To { get; private set; }

        public List<string> AsParagraphs
        {
            get
            {
                string text = Text
                            .Replace("<body>", "")
                            .Replace("<ul>", "")
                            .Replace("</body>", "")
                            .Replace("</ul>", "");


                string pattern = @"►(.*?)◄";

                List<string> paragraphs = new List<string>();

                // Singleline lets a marked paragraph span line breaks, and the lazy match stops at
                // the first ◄, so "►a◄ x ►b◄" yields "a" and "b" and drops the text outside the
                // markers.
                MatchCollection matches = Regex.Matches(text, pattern, RegexOptions.Singleline);
                foreach (Match match in matches)
                    paragraphs.Add(match.Groups[1].Value);

                return paragraphs;
            }
        }

        public Translation(string text, string to)
        {
            Text = text;
            To = to; 
        }
    }
}
