// Stand-in for Microsoft.Office.Core.UserPermission.
namespace Microsoft.Office.Core
{
    public class UserPermission
    {
        public string UserId { get; set; }
        public int Permission { get; set; }
    }
}
