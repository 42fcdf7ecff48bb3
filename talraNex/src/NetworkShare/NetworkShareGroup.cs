/*
 * Builds network share groups, always tagging them with the Domain group type.
 */
namespace talraNex.NetworkShare
{
    public class NetworkShareGroup : Group
    {
        public NetworkShareGroup(string id, string name)
            : base(id, name, GroupType.Domain)
        {
        }
    }
}
