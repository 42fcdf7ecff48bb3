// Stand-in for Microsoft.Office.Interop.Word.Application (the code reads only its selection).
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public Selection Selection { get; } = new Selection();
    }
}
