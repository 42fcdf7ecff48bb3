using telteZo.Helpers;
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AgendaWizard
{
    /// <summary>
    /// Attribute-backed properties re-read the XML on each access. Width, Indent and Left are plain
    /// runtime values and are never written back.
    /// </summary>
    public class Column
    {
        private XmlElement xColumn;
        public Column(XmlElement xColumn)
        {
            this.xColumn = xColumn;
        }
        /// <summary>
        /// Parsed on every access, so repeated reads in a loop reparse the attribute each time.
        /// </summary>
        public Field Field { get { return AgendaWizardHelpers.ParseField(xColumn.GetAttribute("field")); } }
        public string Format { get { return xColumn.GetAttribute("format"); } }
        /// <summary>
        /// Visible and Checked default to true, so a column without these attributes is shown and
        /// checked.
        /// </summary>
        public bool Visible { get { return FileHelpers.ParseBool(xColumn.GetAttribute("visible"), true); } }
        public bool FitToSize { get { return FileHelpers.ParseBool(xColumn.GetAttribute("fitToSize"), false); } }
        public float LeftSpacing
        {
            get { return FileHelpers.ParseFloat(xColumn.GetAttribute("leftSpacing"), 0); }
            // Written with the invariant culture, so a value like 2.5 is stored as "2.5" and not
            // "2,5" under a German culture.
            set { xColumn.SetAttribute("leftSpacing", value.ToString(CultureInfo.InvariantCulture)); }
        }
        public float RightSpacing
        {
            get { return FileHelpers.ParseFloat(xColumn.GetAttribute("rightSpacing"), 0); }
            set { xColumn.SetAttribute("rightSpacing", value.ToString(CultureInfo.InvariantCulture)); }
        }
        /// <summary>
        /// Maximale Anzahl an Leerzeilen, die dieses Feld links zwischen Gliederungszeilen einfügen soll. Wird kein Wert angegeben, setzt ellaVel automatisch die Anzahl der für die Ebene des Layouts angegebenen Leerzeilen ein.
        /// </summary>
        public int LeftDistribute { get { return FileHelpers.ParseInt(xColumn.GetAttribute("leftDistribute"), 0); } }
        /// <summary>
        /// Defaults to 1 when absent.
        /// </summary>
        public float LeftDistributeRatio { get { return FileHelpers.ParseFloat(xColumn.GetAttribute("leftDistributeRatio"), 1f); } }
        /// <summary>
        /// Maximale Anzahl an Leerzeilen, die dieses Feld rechts zwischen Gliederungszeilen einfügen soll. Wird kein Wert angegeben, setzt ellaVel automatisch die Anzahl der für die Ebene des Layouts angegebenen Leerzeilen ein.
        /// </summary>
        public int RightDistribute { get { return FileHelpers.ParseInt(xColumn.GetAttribute("rightDistribute"), 0); } }
        public float RightDistributeRatio { get { return FileHelpers.ParseFloat(xColumn.GetAttribute("rightDistributeRatio"), 1f); } }
        /// <summary>
        /// Defaults to 1 when the attribute is absent or unparsable.
        /// </summary>
        public int Dock { get { return FileHelpers.ParseInt(xColumn.GetAttribute("dock"), 1); } }
        public float FixedWidth { get { return FileHelpers.ParseFloat(xColumn.GetAttribute("fixedWidth"), 0f); } }
        public float MinWidth { get { return FileHelpers.ParseFloat(xColumn.GetAttribute("minWidth"), 0f); } }
        /// <summary>
        /// Stored as "1" or "0".
        /// </summary>
        public bool Checked { get { return FileHelpers.ParseBool(xColumn.GetAttribute("checked"), true); } set { xColumn.SetAttribute("checked", value ? "1" : "0"); } }
        public string GetLabelInCulture(CultureInfo culture)
        {
            return XmlHelpers.GetAttributeInCulture(this.xColumn, "label", culture);
        }
        /// <summary>
        /// The label is trimmed before storing, and a null value throws.
        /// </summary>
        public void SetLabelInCulture(string value, CultureInfo culture)
        {
            XmlHelpers.SetAttributeInCulture(this.xColumn, "label", value.Trim(), culture);
        }

        /// <summary>
        /// Runtime layout results. They start at 0 and are neither read from nor saved to the XML.
        /// </summary>
        public float Width { get; set; } = 0;
        public float Indent { get; set; } = 0;
        public float Left { get; set; } = 0;
    }
}
