/*
 * Converts a small tag subset of HTML into formatted Office text and into plain strings. ParseText
 * walks the markup once, keeping on/off flags that opening and closing tags toggle, and cuts the
 * text between tags into runs that each carry the current flags. PasteHtmlToShape clears a
 * TextRange2 and hands those runs in order to SetText, which inserts each run and sets font and
 * bullet formatting on just that insertion. HtmlToPlainText is a separate path that strips every
 * tag and decodes entities. Errors from these calls are logged through UiHelpers rather than
 * thrown.
 */
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Web;

namespace telteZo.Helpers
{
    public static class HtmlHelpers
    {
        /// <summary>
        /// A tag must match one of the listed forms exactly, including case and with no attributes
        /// or spaces; any other tag is skipped without changing state. The flags are plain
        /// booleans, not depth counters, so in "&lt;b&gt;&lt;b&gt;x&lt;/b&gt;y&lt;/b&gt;" the first
        /// "&lt;/b&gt;" already makes "y" non-bold. For "a&lt;b&gt;c&lt;/b&gt;" the result is two
        /// runs: "a" unformatted and "c" bold.
        /// </summary>
        public static List<TextProperty> ParseText(string html)
        {
            List<TextProperty> textPropertyList = new List<TextProperty>();
            bool bold = false;
            bool italic = false;
            bool underline = false;
            // <ul> and <ol> share this one value, so a closing tag of either kind returns it to
            // None, even inside the other kind of list.
            BulletType bulletType = BulletType.None;
            bool superscript = false;
            bool subscript = false;
            bool block = false;
            // Entities are decoded per text run after tags are scanned, so an encoded "&lt;b&gt;"
            // in the input stays literal text.
            for (int index = 0; index < html.Length; ++index)
            {
                if (html[index] == '<')
                {
                    int tagEndIndex = html.IndexOf('>', index + 1);
                    // A '<' with no later '>' ends the scan, so no text after it is returned.
                    if (tagEndIndex != -1)
                    {
                        string tag = html.Substring(index, tagEndIndex - index + 1);
                        switch (tag)
                        {
                            case "<b>":
                                bold = true;
                                break;
                            case "</b>":
                                bold = false;
                                break;
                            case "<i>":
                                italic = true;
                                break;
                            case "</i>":
                                italic = false;
                                break;
                            case "<u>":
                                underline = true;
                                break;
                            case "</u>":
                                underline = false;
                                break;
                            case "<sup>":
                                superscript = true;
                                break;
                            case "</sup>":
                                superscript = false;
                                break;
                            case "<sub>":
                                subscript = true;
                                break;
                            case "</sub>":
                                subscript = false;
                                break;
                            case "<ul>":
                                bulletType = BulletType.Normal;
                                break;
                            case "</ul>":
                                bulletType = BulletType.None;
                                break;
                            case "<ol>":
                                bulletType = BulletType.Number;
                                break;
                            case "</ol>":
                                bulletType = BulletType.None;
                                break;
                            case "<block>":
                                block = true;
                                break;
                            case "</block>":
                                block = false;
                                break;
                        }
                        // Moves to the tag's '>' so the loop increment resumes on the character
                        // after the tag.
                        index += tag.Length - 1;
                    }
                    else
                        break;
                }
                else
                {
                    int nextTagIndex = html.IndexOf('<', index + 1);
                    // A run reaches up to the next '<' or the end of the input, and it always
                    // holds at least one character because it starts on a character other than
                    // '<'.
                    string run = nextTagIndex > -1 ? html.Substring(index, nextTagIndex - index) : html.Substring(index);
                    textPropertyList.Add(new TextProperty(HttpUtility.HtmlDecode(run), bold, italic, underline, bulletType, superscript, subscript, block));
                    // Lands on the run's last character, so the increment resumes at the next '<'.
                    index += run.Length - 1;
                }
            }
            return textPropertyList;
        }
        /// <summary>
        /// Any text from a '&lt;' to the next '&gt;' is removed, whether or not it is a known tag.
        /// If the call throws, for instance on a null source, the error is logged and the input
        /// comes back unchanged.
        /// </summary>
        public static string HtmlToPlainText(this string source)
        {
            try
            {
                // Tags are stripped before decoding, so encoded angle brackets in the text stay
                // as text.
                return HttpUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(source, "<[^>]*>", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return source;
            }
        }
        /// <summary>
        /// Puts HTML text to shape
        /// </summary>
        /// <param name="html">Text in HTML markup</param>
        /// <param name="tr">Target text range</param>
        public static void PasteHtmlToShape(string html, TextRange2 tr)
        {
            List<TextProperty> parseText = ParseText(html);
            // The markup is parsed before the range is cleared; the range's existing text is
            // deleted and the runs are then added one after another in the order they appeared.
            tr.Delete();
            foreach (TextProperty textProperty in parseText)
                SetText(tr, textProperty);
        }
        /// <summary>
        /// Inserts one run after the target range and formats only the inserted text. Each property
        /// is written only when it differs from the current value. Failures are logged and
        /// swallowed, so PasteHtmlToShape goes on with the next run.
        /// </summary>
        private static void SetText(TextRange2 tr, TextProperty tp)
        {
            if (string.IsNullOrEmpty(tp.Text))
                return;
            TextRange2 textRange = null;
            Font2 font = null;
            ParagraphFormat2 paragraphFormat = null;
            BulletFormat2 bullet = null;
            try
            {
                textRange = tr.InsertAfter(tp.Text);
                // A run that is exactly a line break is inserted without any formatting; the
                // finally block still releases the inserted range.
                if (!(tp.Text != Environment.NewLine))
                    return;
                font = textRange.Font;
                paragraphFormat = textRange.ParagraphFormat;
                MsoTriState msoTriState1 = tp.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (font.Bold != msoTriState1)
                    font.Bold = msoTriState1;
                MsoTriState msoTriState2 = tp.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (font.Italic != msoTriState2)
                    font.Italic = msoTriState2;
                MsoTextUnderlineType textUnderlineType = tp.Underline ? MsoTextUnderlineType.msoUnderlineSingleLine : MsoTextUnderlineType.msoNoUnderline;
                if (font.UnderlineStyle != textUnderlineType)
                    font.UnderlineStyle = textUnderlineType;
                MsoTriState msoTriState3 = tp.Superscript ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (font.Superscript != msoTriState3)
                    font.Superscript = msoTriState3;
                MsoTriState msoTriState4 = tp.Subscript ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (font.Subscript != msoTriState4)
                    font.Subscript = msoTriState4;
                bullet = paragraphFormat.Bullet;
                // Runs outside any list keep msoBulletNone, and the bullet is hidden below.
                MsoBulletType msoBulletType = MsoBulletType.msoBulletNone;
                switch (tp.BulletType)
                {
                    case BulletType.Normal:
                        msoBulletType = MsoBulletType.msoBulletUnnumbered;
                        break;
                    case BulletType.Number:
                        msoBulletType = MsoBulletType.msoBulletNumbered;
                        break;
                }
                if (bullet.Type != msoBulletType)
                    bullet.Type = msoBulletType;
                MsoTriState msoTriState5 = tp.BulletType != BulletType.None ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                if (bullet.Visible != msoTriState5)
                    bullet.Visible = msoTriState5;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Each COM object fetched here is released in reverse order of acquisition, also
                // on the early return and after an exception; any that was never obtained is still
                // null and is skipped.
                if (bullet != null)
                    Marshal.ReleaseComObject(bullet);
                if (paragraphFormat != null)
                    Marshal.ReleaseComObject(paragraphFormat);
                if (font != null)
                    Marshal.ReleaseComObject(font);
                if (textRange != null)
                    Marshal.ReleaseComObject(textRange);
            }
        }
    }
}
