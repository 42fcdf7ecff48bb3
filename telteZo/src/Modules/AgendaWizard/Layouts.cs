/*
 * A list of Layout objects that keeps the layouts node. It reads firstAgendaSlideIndex once, with
 * 0 as default, and its constructor adds no items.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class Layouts : List<Layout>
    {
        public XmlElement Xml { get; private set; }
        public int FirstAgendaSlideIndex { get; private set; }
        public Layouts(XmlElement xLayouts)
        {
            Xml = xLayouts;
            FirstAgendaSlideIndex = FileHelpers.ParseInt(xLayouts.GetAttribute("firstAgendaSlideIndex"), 0);
        }
    }
}
