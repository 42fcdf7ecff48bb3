// Stand-in for Microsoft.Office.Interop.Word.Window: a document window.
namespace Microsoft.Office.Interop.Word
{
    public class Window
    {
    }
}
