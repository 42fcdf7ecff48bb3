// Stand-in for Microsoft.Office.Interop.Word.Windows: the open document windows.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Windows
    {
        private readonly List<Window> items = new List<Window>();

        public int Count => items.Count;

        public Window Add(object Window = null)
        {
            var window = new Window();
            items.Add(window);
            return window;
        }
    }
}
