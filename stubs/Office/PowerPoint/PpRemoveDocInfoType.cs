// Stand-in for Microsoft.Office.Interop.PowerPoint.PpRemoveDocInfoType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpRemoveDocInfoType
    {
        ppRDIComments = 1,
        ppRDIRemovePersonalInformation = 4,
        ppRDIDocumentProperties = 8,
        ppRDISlideUpdateInformation = 17,
        ppRDIAll = 99
    }
}
