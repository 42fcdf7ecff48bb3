namespace talraNex
{
    /// <summary>
    /// A user group on the file platform or in the directory, as listed by GraphClient.
    /// </summary>
    public class Group
    {
        public string Id { get; private set; }
        public string Name { get; private set; }
        public GroupType GroupType { get; private set; }

        /// <summary>
        /// Groups read from the directory carry an on-premises security id, so they default to Domain.
        /// </summary>
        public Group(string id, string name, GroupType groupType = GroupType.Domain)
        {
            Id = id;
            Name = name;
            GroupType = groupType;
        }

        public override string ToString() => Name;
    }
}
