// Stands in for the AutoCorrect options of DevExpress.XtraRichEdit.RichEditControl (plain state).
namespace DevExpress.XtraRichEdit
{
    public class AutoCorrectOptions
    {
        public bool DetectUrls { get; set; } = true;
        public bool ReplaceTextAsYouType { get; set; } = true;
    }
}
