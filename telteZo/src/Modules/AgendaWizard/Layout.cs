using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    /// <summary>
    /// Builds an object model from one layout XML element: each known child section is parsed into
    /// its own wrapper in the constructor, and the parsed parts are then exposed read-only. A
    /// missing section leaves its single-object field null, while the list-valued parts simply stay
    /// empty.
    /// </summary>
    public class Layout
    {
        /// <summary>
        /// Kept so that Name and Id read their attributes from the XML each time they are accessed
        /// instead of caching them.
        /// </summary>
        XmlElement xLayout;
        /// <summary>
        /// Kept after construction because the two heading spacing properties parse their
        /// attributes lazily from this node.
        /// </summary>
        XmlElement xHeadings;
        Agenda agenda;
        Position position;
        Settings settings;
        Element standard;
        /// <summary>
        /// Falls back to the same instance as standard when no backup variant exists, so it is null
        /// only when standard is also null.
        /// </summary>
        Element standardBackup;
        Element standardSingle;
        Element title;
        Element subtitle;
        List<Case> cases = new List<Case>();
        List<Element> elements = new List<Element>();
        Columns columns;
        List<Element> headings = new List<Element>();
        List<CultureInfo> cultures = new List<CultureInfo>();
        Indicators indicators = new Indicators();

        public XmlElement XmlElement { get { return this.xLayout; } }

        public string Name
        {
            get { return this.xLayout.GetAttribute("name"); }
        }

        public string Id
        {
            get { return this.xLayout.GetAttribute("id"); }
        }

        public bool External { get; set; }

        public Agenda Agenda { get { return this.agenda; } }
        public Position Position { get { return this.position; } }
        public Settings Settings { get { return this.settings; } }
        public Indicators Indicators { get { return this.indicators; } }
        public Element Standard { get { return this.standard; } }
        public Element StandardBackup { get { return this.standardBackup; } }
        public Element StandardSingle { get { return this.standardSingle; } }
        public Element Title { get { return this.title; } }
        public Element Subtitle { get { return this.subtitle; } }
        public List<Case> Cases { get { return this.cases; } }
        public List<Element> Elements { get { return this.elements; } }
        public Columns Columns { get { return this.columns; } }
        public List<Element> Headings { get { return this.headings; } }

        public List<CultureInfo> Cultures { get { return this.cultures; } }

        /// <summary>
        /// Queries are relative to xLayout, so only direct children are matched; for single-element
        /// sections, any duplicates after the first are ignored.
        /// </summary>
        public Layout(XmlElement xLayout)
        {
            this.xLayout = xLayout;
            XmlElement xAgenda = (XmlElement) this.xLayout.SelectSingleNode("agenda");
            XmlElement xPosition = (XmlElement) this.xLayout.SelectSingleNode("position");
            XmlElement xSettings = (XmlElement) this.xLayout.SelectSingleNode("settings");
            // This takes the first standard child in document order whatever its attributes, so a
            // backup or single variant listed first would also become the plain standard.
            XmlElement xStandard = (XmlElement) this.xLayout.SelectSingleNode("standard");
            // The XPath predicate matches only the literal attribute value 1, so for example
            // backup="true" does not select this variant.
            XmlElement xStandardBackup = (XmlElement) this.xLayout.SelectSingleNode("standard[@backup='1']");
            XmlElement xStandardSingle = (XmlElement) this.xLayout.SelectSingleNode("standard[@single='1']");
            XmlElement xTitle = (XmlElement) this.xLayout.SelectSingleNode("title");
            XmlElement xSubtitle = (XmlElement) this.xLayout.SelectSingleNode("subtitle");
            XmlElement xFormat = (XmlElement) this.xLayout.SelectSingleNode("format");
            XmlElement xCases = (XmlElement) this.xLayout.SelectSingleNode("cases");
            XmlElement xElements = (XmlElement) this.xLayout.SelectSingleNode("elements");
            XmlElement xIndicators = (XmlElement) this.xLayout.SelectSingleNode("indicators");

            if (xAgenda != null)
                this.agenda = new Agenda(xAgenda);
            if (xPosition != null)
                this.position = new Position(xPosition);
            if (xSettings != null)
                this.settings = new Settings(xSettings);

            if (xStandard != null)
                this.standard = new Element(xStandard);
            if (xStandardBackup != null)
                this.standardBackup = new Element(xStandardBackup);
            else
                this.standardBackup = this.standard;
            if (xStandardSingle != null)
                this.standardSingle = new Element(xStandardSingle);
            else
                this.standardSingle = this.standard;

            if (xTitle != null)
                this.title = new Element(xTitle);
            if (xSubtitle != null)
                this.subtitle = new Element(xSubtitle);

            if (xCases != null)
            {
                foreach (XmlElement xCase in xCases.SelectNodes("case"))
                    this.cases.Add(new Case(xCase));

                //sort
                this.cases = this.cases.OrderBy(c => c.Level).ToList();
            }

            if (xElements != null)
            {
                foreach (XmlElement xElement in xElements.SelectNodes("element"))
                    this.elements.Add(new Element(xElement));
            }

            if (xIndicators != null)
            {
                // The raw node is stored on the collection as well as being split into individual
                // Indicator objects.
                this.indicators.Xml = xIndicators;
                foreach (XmlElement xIndicator in xIndicators.SelectNodes("indicator"))
                {
                    this.indicators.Add(new Indicator(xIndicator));
                }
            }

            this.xHeadings = (XmlElement) this.xLayout.SelectSingleNode("headings");

            if (this.xHeadings != null)
            {
                foreach (XmlElement xElement in this.xHeadings.SelectNodes("element"))
                {
                    Element element = new Element(xElement);
                    this.headings.Add(element);
                }
            }

            XmlElement xColumns = (XmlElement) this.xLayout.SelectSingleNode("columns");
            if (xColumns != null)
            {
                this.columns = new Columns(xColumns);
            }

            XmlElement xCultures = (XmlElement) this.xLayout.SelectSingleNode("cultures");
            if (xCultures != null)
            {
                // When this check passes, a null entry is placed before every named culture, so
                // code iterating Cultures must expect a null item at the front.
                if (FileHelpers.ParseBool(xCultures.GetAttribute("noHeadings"), true))
                {
                    this.Cultures.Add(null);
                }

                foreach (XmlElement xCulture in xCultures.SelectNodes("culture"))
                {
                    // An unknown culture name makes the CultureInfo constructor throw; the empty
                    // catch drops just that entry and keeps the remaining cultures.
                    try
                    {
                        // GetAttribute returns an empty string for a missing attribute, so Trim is
                        // always called on a non-null value, and blank names are filtered out
                        // below.
                        string name = xCulture.GetAttribute("name").Trim();
                        if (name != "")
                        {
                            this.Cultures.Add(new CultureInfo(name));
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        public override string ToString()
        {
            // External layouts get a "[?] " prefix; e.g. an external layout named Weekly displays
            // as "[?] Weekly".
            return (this.External ? "[?] " : "") + this.Name;
        }

        /// <summary>
        /// Yields 0 when there is no headings section; otherwise the bottomMinSpacing attribute is
        /// parsed on every access, with 0 passed as the fallback.
        /// </summary>
        public float HeadingBottomMinSpacing
        {
            get
            {
                if (this.xHeadings != null)
                {
                    return FileHelpers.ParseFloat(this.xHeadings.GetAttribute("bottomMinSpacing"), 0);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Same lookup as the minimum, but reading bottomMaxSpacing; nothing here checks that the
        /// maximum is not below the minimum.
        /// </summary>
        public float HeadingBottomMaxSpacing
        {
            get
            {
                if (this.xHeadings != null)
                {
                    return FileHelpers.ParseFloat(this.xHeadings.GetAttribute("bottomMaxSpacing"), 0);
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// Pairs a display name with a SizingModeId; ToString returns the name, so a control that
    /// displays items through ToString shows the name.
    /// </summary>
    public class SizingMode
    {
        public string Name { get; set; }
        public SizingModeId Id { get; set; }


        public SizingMode(string name, SizingModeId id)
        {
            this.Name = name;
            this.Id = id;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Pairs a display name with a TimeFormatId in the same way, with ToString giving the name for
    /// display.
    /// </summary>
    public class TimeFormat
    {
        public string Name { get; set; }
        public TimeFormatId Id { get; set; }


        public TimeFormat(string name, TimeFormatId id)
        {
            this.Name = name;
            this.Id = id;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
