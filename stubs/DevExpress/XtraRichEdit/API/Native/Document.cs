// Stands in for DevExpress.XtraRichEdit.API.Native.Document: the text of a RichEditControl, its paragraphs and caret.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Document
    {
        private readonly TextBoxBase box;

        public Document(TextBoxBase box)
        {
            this.box = box;
        }

        public string Text => box.Text;

        public DocumentRange Range => new DocumentRange(new DocumentPosition(0), new DocumentPosition(box.TextLength));

        public DocumentPosition CaretPosition
        {
            get { return new DocumentPosition(box.SelectionStart); }
            set { box.SelectionStart = value?.Offset ?? 0; box.SelectionLength = 0; }
        }

        /// <summary>One paragraph per line of the text.</summary>
        public List<Paragraph> Paragraphs
        {
            get
            {
                var list = new List<Paragraph>();
                int start = 0;
                foreach (var line in box.Text.Split('\n'))
                {
                    list.Add(new Paragraph(new DocumentRange(new DocumentPosition(start), new DocumentPosition(start + line.Length))));
                    start += line.Length + 1;
                }
                return list;
            }
        }
    }
}
