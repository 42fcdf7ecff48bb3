using telteZo.Helpers;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    /// <summary>
    /// Callers fill the list themselves. No constructor here reads indicators from Xml.
    /// </summary>
    public class Indicators : List<Indicator>
    {
        /// <summary>
        /// This property is only used to save the XML structure. It does not define what indicators exist.
        /// </summary>
        public XmlElement Xml { get; set; }
        /// <summary>
        /// Xml stays null until a caller assigns it.
        /// </summary>
        public Indicators()
        {
        }
    }
}
