// Stand-in for Microsoft.Office.Interop.PowerPoint.TableStyle.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class TableStyle
    {
        internal TableStyle(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }
}
