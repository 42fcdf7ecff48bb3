// Stand-in for Office's IRibbonControl: the control a ribbon callback is made for.
using Microsoft.Office.Core;

namespace PowerPoint
{
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag, object context)
        {
            Id = id;
            Tag = tag;
            Context = context;
        }

        public string Id { get; }
        public string Tag { get; }
        public object Context { get; }
    }
}
