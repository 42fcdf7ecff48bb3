/*
 * Builds an ordered map from Field to Column out of the column children of an XML element. It
 * keeps that element so the spacing and distribution properties read and write its attributes
 * directly. Reads parse the attribute with a fallback value, and writes go straight into the XML.
 */
using System.Globalization;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Modules.AgendaWizard
{
    public class Columns : OrderedDictionary<Field, Column>
    {
        private XmlElement xColumns;

        public Columns(XmlElement xColumns)
        {
            this.xColumns = xColumns;
            // SelectNodes("column") matches only direct children named column, in document order,
            // which sets the insertion order.
            foreach (XmlElement xColumn in xColumns.SelectNodes("column"))
            {
                var column = new Column((XmlElement)xColumn);
                Add(column.Field, column);
            }
        }
        public float LeftSpacing
        {
            get
            {
                return telteZo.Helpers.FileHelpers.ParseFloat(xColumns.GetAttribute("leftSpacing"), 0f);
            }
            set
            {
                // Invariant culture keeps a period as the decimal separator whatever the user's
                // locale, so 1.5 is written as "1.5".
                xColumns.SetAttribute("leftSpacing", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public float RightSpacing
        {
            get
            {
                return telteZo.Helpers.FileHelpers.ParseFloat(xColumns.GetAttribute("rightSpacing"), 0f);
            }
            set
            {
                xColumns.SetAttribute("rightSpacing", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public int LeftDistribute
        {
            get
            {
                return Helpers.FileHelpers.ParseInt(xColumns.GetAttribute("leftDistribute"), 0);
            }
        }

        public float LeftDistributeRatio
        {
            get
            {
                // The ratios pass 1 as the fallback, while the counts and spacings pass 0.
                return Helpers.FileHelpers.ParseFloat(xColumns.GetAttribute("leftDistributeRatio"), 1f);
            }
        }

        public int RightDistribute
        {
            get
            {
                return Helpers.FileHelpers.ParseInt(xColumns.GetAttribute("rightDistribute"), 0);
            }
        }

        public float RightDistributeRatio
        {
            get
            {
                return Helpers.FileHelpers.ParseFloat(xColumns.GetAttribute("rightDistributeRatio"), 1f);
            }
        }
    }
}
