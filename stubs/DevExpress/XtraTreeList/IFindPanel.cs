// Stands in for DevExpress.XtraTreeList.IFindPanel: the find panel a TreeList shows.
namespace DevExpress.XtraTreeList
{
    public interface IFindPanel
    {
        string FindText { get; set; }
    }
}
