// Stands in for the OptionsFind object of DevExpress.XtraTreeList.TreeList (plain state: the stand-in shows no find panel).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFind
    {
        public bool AlwaysVisible { get; set; }
    }
}
