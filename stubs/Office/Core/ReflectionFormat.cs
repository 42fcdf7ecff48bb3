// Stand-in for Microsoft.Office.Core.ReflectionFormat.
namespace Microsoft.Office.Core
{
    public class ReflectionFormat
    {
        public MsoReflectionType Type { get; set; } = MsoReflectionType.msoReflectionTypeNone;
        public float Transparency { get; set; }
        public float Size { get; set; }
        public float Offset { get; set; }
        public float Blur { get; set; }
    }
}
