// Stand-in for Microsoft.Office.Interop.PowerPoint.TextFrame (the shape's text frame with PowerPoint text ranges).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrame
    {
        private readonly TextStore store;

        internal TextFrame(TextStore store) { this.store = store; }

        public dynamic Parent => store.Owner;
        public TextRange TextRange => new TextRange(store, 0, store.Length, TextUnit.None);
        public MsoTriState HasText => store.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public float MarginLeft { get => store.MarginLeft; set => store.MarginLeft = value; }
        public float MarginRight { get => store.MarginRight; set => store.MarginRight = value; }
        public float MarginTop { get => store.MarginTop; set => store.MarginTop = value; }
        public float MarginBottom { get => store.MarginBottom; set => store.MarginBottom = value; }
        public MsoTriState WordWrap { get => store.WordWrap; set => store.WordWrap = value; }
        public PpAutoSize AutoSize { get => store.AutoSize == MsoAutoSize.msoAutoSizeShapeToFitText ? PpAutoSize.ppAutoSizeShapeToFitText : PpAutoSize.ppAutoSizeNone; set { store.AutoSize = value == PpAutoSize.ppAutoSizeShapeToFitText ? MsoAutoSize.msoAutoSizeShapeToFitText : MsoAutoSize.msoAutoSizeNone; store.FitShape(); } }
        public MsoVerticalAnchor VerticalAnchor { get => store.VerticalAnchor; set => store.VerticalAnchor = value; }

        public void DeleteText() => store.SetText("");
    }
}
