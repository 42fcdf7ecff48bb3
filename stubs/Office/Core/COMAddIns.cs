// Stand-in for Microsoft.Office.Core.COMAddIns: the add-ins the host loaded.
namespace Microsoft.Office.Core
{
    public class COMAddIns : ComCollection<COMAddIn>
    {
        internal override string NameOf(COMAddIn item) => item.ProgId;

        public COMAddIn Add(string progId, string description, object obj)
        {
            var a = new COMAddIn { ProgId = progId, Description = description, Object = obj, Connect = true };
            Items.Add(a);
            return a;
        }
    }
}
