// Stand-in for Microsoft.Office.Interop.PowerPoint.Design: one slide master with its layouts.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Design
    {
        internal Design(Presentation pres, string name)
        {
            Presentation = pres;
            Name = name;
            SlideMaster = new Master(this);
        }

        internal Presentation Presentation;

        public dynamic Parent => Presentation;
        public string Name { get; set; }
        public Master SlideMaster { get; }
        internal Microsoft.Office.Core.OfficeTheme Theme = new Microsoft.Office.Core.OfficeTheme();
        public int Index => Presentation.Designs.Items.IndexOf(this) + 1;
        public Microsoft.Office.Core.MsoTriState Preserved { get; set; }

        public void Delete() => Presentation.Designs.Items.Remove(this);

        // Designs here have no title master, as new designs in PowerPoint have none.
        public Microsoft.Office.Core.MsoTriState HasTitleMaster => Microsoft.Office.Core.MsoTriState.msoFalse;
        public Master TitleMaster => throw new System.Runtime.InteropServices.COMException("Design.TitleMaster : This design does not have a title master.");
    }
}
