/*
 * Wraps one case node of the agenda layout XML. The constructor turns each child element node into
 * an Element, in document order, and keeps them in a list. Every other property rereads an
 * attribute of the node on each access and converts it through FileHelpers with a fixed default.
 * Later edits to the node's attributes therefore show in these values, but added or removed
 * element children do not.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class Case
    {
        private XmlElement xCase;
        private List<Element> elements = new List<Element>();
        /// <summary>
        /// Only direct children named element are taken. A case without any gets an empty list,
        /// never null.
        /// </summary>
        public Case(XmlElement xCase)
        {
            this.xCase = xCase;
            foreach (XmlElement xElement in xCase.SelectNodes("element"))
            {
                Element element = new Element(xElement);
                this.elements.Add(element);
            }
        }
        public int Level { get { return FileHelpers.ParseInt(xCase.GetAttribute("level"), 1); } }
        public bool Selected { get { return FileHelpers.ParseBool(xCase.GetAttribute("selected"), false); } }
        /// <summary>
        /// Indicates whether or not the specific case object is a light break or not.
        /// </summary>
        public bool IsBreak { get { return FileHelpers.ParseBool(xCase.GetAttribute("break"), false); } }
        public bool Single { get { return FileHelpers.ParseBool(xCase.GetAttribute("single"), false); } }
        /// <summary>
        /// Spacing defaults are 0.25 for the minimum and 1.5 for the maximum, at the top and at the
        /// bottom alike.
        /// </summary>
        public float TopMinSpacing { get { return FileHelpers.ParseFloat(xCase.GetAttribute("topMinSpacing"), 0.25f); } }
        public float TopMaxSpacing { get { return FileHelpers.ParseFloat(xCase.GetAttribute("topMaxSpacing"), 1.5f); } }
        public float BottomMinSpacing { get { return FileHelpers.ParseFloat(xCase.GetAttribute("bottomMinSpacing"), 0.25f); } }
        public float BottomMaxSpacing { get { return FileHelpers.ParseFloat(xCase.GetAttribute("bottomMaxSpacing"), 1.5f); } }
        public float MinHeight { get { return FileHelpers.ParseFloat(xCase.GetAttribute("minHeight"), 0f); } }
        /// <summary>
        /// Returns the same list instance each time, so adding or removing items changes this
        /// case's elements.
        /// </summary>
        public List<Element> Elements { get { return this.elements; } }
    }
}
