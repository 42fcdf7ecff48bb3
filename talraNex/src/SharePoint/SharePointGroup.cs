/*
 * Wraps Group with a numeric id turned into a string; the caller chooses the group type.
 */
namespace talraNex.SharePoint
{
    public class SharePointGroup : Group
    {
        public SharePointGroup(long id, string title, GroupType groupType)
            : base(id.ToString(), title, groupType)
        {
        }
    }
}
