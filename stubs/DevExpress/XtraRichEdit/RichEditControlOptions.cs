// Stands in for the Options object of DevExpress.XtraRichEdit.RichEditControl.
namespace DevExpress.XtraRichEdit
{
    public class RichEditControlOptions
    {
        public AutoCorrectOptions AutoCorrect { get; } = new AutoCorrectOptions();
        public DocumentSaveOptions DocumentSaveOptions { get; } = new DocumentSaveOptions();
        public RichEditExportOptions Export { get; } = new RichEditExportOptions();
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
        public ScrollbarOptions HorizontalScrollbar { get; } = new ScrollbarOptions();
        public ScrollbarOptions VerticalScrollbar { get; } = new ScrollbarOptions();
    }
}
