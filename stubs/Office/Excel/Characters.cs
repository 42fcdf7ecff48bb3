// Stand-in for Microsoft.Office.Interop.Excel.Characters.
namespace Microsoft.Office.Interop.Excel
{
    public class Characters
    {
        internal Characters(Range range) { Font = new Font(this); }

        public Font Font { get; }
    }
}
