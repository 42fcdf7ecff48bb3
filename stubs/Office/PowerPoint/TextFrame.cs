// Stand-in for Microsoft.Office.Interop.PowerPoint.TextFrame (the shape's text frame with PowerPoint text ranges). A shape range's
// frame stands for the frames of all its shapes: reads give the first one's value (auto-size and wrap: mixed where they differ),
// writes go to all.
using System;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrame
    {
        private readonly TextStore store;
        private readonly TextStore[] stores;

        internal TextFrame(params TextStore[] stores)
        {
            this.stores = stores;
            store = stores[0];
        }

        private void Each(Action<TextStore> set) => Array.ForEach(stores, set);

        public dynamic Parent => store.Owner;
        public TextRange TextRange => new TextRange(store, 0, store.Length, TextUnit.None);
        public MsoTriState HasText => store.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public float MarginLeft { get => store.MarginLeft; set => Each(s => s.MarginLeft = value); }
        public float MarginRight { get => store.MarginRight; set => Each(s => s.MarginRight = value); }
        public float MarginTop { get => store.MarginTop; set => Each(s => s.MarginTop = value); }
        public float MarginBottom { get => store.MarginBottom; set => Each(s => s.MarginBottom = value); }
        public MsoTriState WordWrap { get => stores.Any(s => s.WordWrap != store.WordWrap) ? MsoTriState.msoTriStateMixed : store.WordWrap; set => Each(s => s.WordWrap = value); }
        public PpAutoSize AutoSize
        {
            get => stores.Any(s => s.AutoSize != store.AutoSize) ? PpAutoSize.ppAutoSizeMixed : store.AutoSize == MsoAutoSize.msoAutoSizeShapeToFitText ? PpAutoSize.ppAutoSizeShapeToFitText : PpAutoSize.ppAutoSizeNone;
            set => Each(s => { s.AutoSize = value == PpAutoSize.ppAutoSizeShapeToFitText ? MsoAutoSize.msoAutoSizeShapeToFitText : MsoAutoSize.msoAutoSizeNone; s.FitShape(); });
        }
        public MsoVerticalAnchor VerticalAnchor { get => store.VerticalAnchor; set => Each(s => s.VerticalAnchor = value); }

        public void DeleteText() => Each(s => s.SetText(""));
    }
}
