// Stands in for the CustomHeaderButtons collection of DevExpress.XtraTab.XtraTabControl.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButtonCollection : Collection<CustomHeaderButton>
    {
        public void AddRange(CustomHeaderButton[] buttons)
        {
            foreach (var b in buttons) Add(b);
        }
    }
}
