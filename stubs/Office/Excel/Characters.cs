// Stand-in for Microsoft.Office.Interop.Excel.Characters.
namespace Microsoft.Office.Interop.Excel
{
    public class Characters
    {
        private readonly Range range;

        internal Characters(Range range) { this.range = range; Font = new Font(this); }

        public Font Font { get; }

        /// <summary>The characters from Start (1-based) for Length characters of the same cell.</summary>
        public Characters this[object Start, object Length = null] => new Characters(range);
    }
}
