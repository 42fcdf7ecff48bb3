// Stand-in for Microsoft.Office.Core.DocumentProperty.
namespace Microsoft.Office.Core
{
    public class DocumentProperty
    {
        internal DocumentProperty(string name, object value) { Name = name; Value = value; }

        public string Name { get; }
        public dynamic Value { get; set; }

        public void Delete() { Value = null; }
    }
}
