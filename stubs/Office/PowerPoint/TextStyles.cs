// Stand-in for Microsoft.Office.Interop.PowerPoint.TextStyles: the master's default, title and body text styles.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextStyles
    {
        private readonly Dictionary<PpTextStyleType, TextStyle> styles = new Dictionary<PpTextStyleType, TextStyle>();

        public int Count => 3;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public TextStyle this[PpTextStyleType Type] => Item(Type);

        public TextStyle Item(PpTextStyleType Type)
        {
            if (!styles.TryGetValue(Type, out var s))
                styles[Type] = s = new TextStyle();
            return s;
        }
    }
}
