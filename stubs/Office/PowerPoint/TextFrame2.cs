// Stand-in for Microsoft.Office.Interop.PowerPoint.TextFrame2 (the shape's text frame with Office text ranges).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrame2
    {
        private readonly TextStore store;

        internal TextFrame2(TextStore store) { this.store = store; }

        public dynamic Parent => store.Owner;
        public TextRange2 TextRange => new TextRange2(store, 0, store.Length, TextUnit.None);
        public MsoTriState HasText => store.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public float MarginLeft { get => store.MarginLeft; set => store.MarginLeft = value; }
        public float MarginRight { get => store.MarginRight; set => store.MarginRight = value; }
        public float MarginTop { get => store.MarginTop; set => store.MarginTop = value; }
        public float MarginBottom { get => store.MarginBottom; set => store.MarginBottom = value; }
        public MsoTriState WordWrap { get => store.WordWrap; set => store.WordWrap = value; }
        public MsoAutoSize AutoSize { get => store.AutoSize; set { store.AutoSize = value; store.FitShape(); } }
        public MsoVerticalAnchor VerticalAnchor { get => store.VerticalAnchor; set => store.VerticalAnchor = value; }
        public MsoHorizontalAnchor HorizontalAnchor { get => store.HorizontalAnchor; set => store.HorizontalAnchor = value; }
        public MsoTextOrientation Orientation { get => store.Orientation; set => store.Orientation = value; }

        public void DeleteText() => store.SetText("");

        /// <summary>The same text frame as the Office type (the host's TextFrame2 is Office's).</summary>
        public static implicit operator Microsoft.Office.Core.TextFrame2(TextFrame2 frame) => frame == null ? null : new Microsoft.Office.Core.TextFrame2(frame.store);
    }
}
