// Stand-in for Microsoft.Office.Interop.Word.Application (the code reads its selection and windows).
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public Selection Selection { get; } = new Selection();
        public Windows Windows { get; } = new Windows();
    }
}
