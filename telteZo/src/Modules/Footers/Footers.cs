/*
 * Opens the footer dialog modally when the command id is "SetFooters"; any other id is ignored,
 * and sender and tag are never read.
 */
using telteZo.Modules.Footers;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace telteZo.Modules.Footers
{
    public class Footers : Module
    {
        public override void Execute(string id, object sender, string tag)
        {
            if (id == "SetFooters")
            {
                // ShowDialog blocks until the dialog closes, then the using block disposes the
                // form.
                using (SetFootersForm f = new SetFootersForm())
                {
                    f.ShowDialog();
                }
            }
        }
    }
}
