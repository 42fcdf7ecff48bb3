// Stand-in for Microsoft.Office.Interop.Excel.TextFrame2 (the text of a chart element).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class TextFrame2
    {
        private readonly TextStore store = new TextStore(null);

        public TextRange2 TextRange => new TextRange2(store, 0, store.Length, TextUnit.None);
        public MsoTriState HasText => store.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }
}
