// Stand-in for Microsoft.Office.Interop.PowerPoint.AddIns (VBA add-ins; the host has none unless added).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class AddIns : ComCollection<AddIn>
    {
        internal override string NameOf(AddIn item) => item.Name;

        public AddIn Add(string FileName)
        {
            var a = new AddIn { Name = System.IO.Path.GetFileNameWithoutExtension(FileName), FullName = FileName };
            Items.Add(a);
            return a;
        }
    }
}
