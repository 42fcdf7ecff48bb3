/*
 * Wraps an Office TextRange2 and caches its text and language ID, so reads avoid COM calls, while
 * the setters write through to the range only when the value changes. Bounds come straight from
 * the range, with an optional offset added to left and top. Dispose releases the COM range.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace telteZo.Modules.AIWizard.Model
{
    public class OfficeTextRange : IDisposable
    {
        private MsoLanguageID languageID;
        private string text;

        public TextRange2 TextRange
        {
            get
            {
                return textRange;
            }
            set
            {
                textRange = value;
                text = textRange.Text;
            }
        }

        public bool IsTitle { get;  private set; }

        public Tuple<float, float> TableOffset{ get; private set; }

        public MsoLanguageID LanguageID
        {
            get
            {
                return languageID;
            }
            set
            {
                if (value != languageID)
                {
                    TextRange.LanguageID = value;
                    languageID = value;
                }
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (value != text)
                {
                    TextRange.Text = value;
                    text = value;
                }
            }
        }

        /// <summary>
        /// TableOffset shifts left and top only: a range with BoundLeft 100 and offset (20, 5)
        /// reports left 120, and width and height stay unchanged.
        /// </summary>
        public float BoundLeft { get { return (float)TextRange.BoundLeft + (TableOffset != null ? TableOffset.Item1 : 0); } }
        public float BoundTop { get { return (float)TextRange.BoundTop + (TableOffset != null ? TableOffset.Item2 : 0); } }
        public float BoundWidth { get { return TextRange.BoundWidth; } }
        public float BoundHeight { get { return TextRange.BoundHeight; } }

        private TextRange2 textRange;

        public OfficeTextRange(TextRange2 tr, bool isTitle = false, Tuple<float, float> tableOffset = null)
        {
            textRange = tr;
            IsTitle = isTitle;
            // Text and language ID are read once here; later changes made in PowerPoint are not
            // seen through the cached properties.
            text = tr.Text;
            languageID = tr.LanguageID;
            TableOffset = tableOffset;
        }

        public virtual void Dispose()
        {
            if (textRange != null)
            {
                try
                {
                    // A failed release is ignored so that disposal does not throw.
                    Marshal.ReleaseComObject(textRange);
                }
                catch { }
            }
        }
    }

}
