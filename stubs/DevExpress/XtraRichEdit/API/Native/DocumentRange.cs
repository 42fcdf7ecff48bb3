// Stands in for DevExpress.XtraRichEdit.API.Native.DocumentRange: a span of a document.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentRange
    {
        public DocumentRange(DocumentPosition start, DocumentPosition end)
        {
            Start = start;
            End = end;
        }

        public DocumentPosition Start { get; }
        public DocumentPosition End { get; }
        public int Length => End.Offset - Start.Offset;
    }
}
