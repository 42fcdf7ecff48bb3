// Stand-in for Microsoft.Office.Core.TextFrame2 (the text of a chart element in Word).

namespace Microsoft.Office.Core
{
    public class TextFrame2
    {
        private readonly TextStore store = new TextStore(null);

        public TextFrame2() { }

        internal TextFrame2(TextStore store) { this.store = store; }

        public TextRange2 TextRange => new TextRange2(store, 0, store.Length, TextUnit.None);
        public MsoTriState HasText => store.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }
}
