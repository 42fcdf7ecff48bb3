using System.Xml;

namespace telteZo.Modules.Indents
{
    public static class IndentsExtensions
    {
        /// <summary>
        /// <see cref="Indents.ApplyQCW(XmlElement)"/> as an extension of the levels element.
        /// </summary>
        public static void ApplyQCW(this XmlElement xLevels)
        {
            Indents.ApplyQCW(xLevels);
        }
    }
}
