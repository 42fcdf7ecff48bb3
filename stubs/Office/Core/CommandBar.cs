// Stand-in for Microsoft.Office.Core.CommandBar.
namespace Microsoft.Office.Core
{
    public class CommandBar
    {
        internal CommandBar(string name) { Name = name; }

        public string Name { get; }
        public bool Visible { get; set; } = true;
        public int Height { get; set; } = 100;
        public int Width { get; set; } = 1000;
    }
}
