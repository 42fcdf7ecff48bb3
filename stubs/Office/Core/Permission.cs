// Stand-in for Microsoft.Office.Core.Permission (rights management of a document; off unless set).
namespace Microsoft.Office.Core
{
    public class Permission : ComCollection<UserPermission>
    {
        public bool Enabled { get; set; }

        public UserPermission Add(string UserId, object Permission = null, object ExpirationDate = null)
        {
            var p = new UserPermission { UserId = UserId, Permission = Permission == null ? (int)MsoPermission.msoPermissionRead : System.Convert.ToInt32(Permission) };
            Items.Add(p);
            return p;
        }
    }
}
