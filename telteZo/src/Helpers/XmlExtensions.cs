using System.IO;
using System.Xml;

namespace telteZo.Helpers
{
    public static class XmlExtensions
    {
        /// <summary>
        /// The node's XML, indented by two spaces per level.
        /// </summary>
        public static string OuterXmlIndented(this XmlNode node)
        {
            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  ",
                OmitXmlDeclaration = true,
                ConformanceLevel = ConformanceLevel.Auto
            };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    node.WriteTo(writer);
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// The element's position in its parent's <see cref="XmlNode.ChildNodes"/>, or -1 without a parent.
        /// </summary>
        public static int GetIndex(this XmlElement element)
        {
            var parent = element.ParentNode;
            if (parent == null)
            {
                return -1;
            }

            for (var i = 0; i < parent.ChildNodes.Count; i++)
            {
                if (parent.ChildNodes[i] == element)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
