// Stands in for the ruler options of DevExpress.XtraRichEdit.RichEditControl (plain state; no rulers are shown).
namespace DevExpress.XtraRichEdit
{
    public class RulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }
}
