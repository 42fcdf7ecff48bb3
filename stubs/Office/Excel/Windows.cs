// Stand-in for Microsoft.Office.Interop.Excel.Windows: the windows of the open workbooks (one each).
namespace Microsoft.Office.Interop.Excel
{
    public class Windows
    {
        private readonly Application application;

        internal Windows(Application application) { this.application = application; }

        public int Count => application.Workbooks.Count;
    }
}
