// Stands in for DevExpress.XtraRichEdit.API.Native.Paragraph: one paragraph's spacing (plain state).
namespace DevExpress.XtraRichEdit.API.Native
{
    public class Paragraph
    {
        public Paragraph(DocumentRange range)
        {
            Range = range;
        }

        public DocumentRange Range { get; }
        public float SpacingBefore { get; set; }
        public float SpacingAfter { get; set; }
        public ParagraphLineSpacing LineSpacingType { get; set; }
    }
}
