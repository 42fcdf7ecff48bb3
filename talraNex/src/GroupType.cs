/*
 * Tags a group as Domain or SharePoint; zero matches neither member.
 */
namespace talraNex
{
    public enum GroupType
    {
        Domain = 1,
        SharePoint = 2
    }
}
