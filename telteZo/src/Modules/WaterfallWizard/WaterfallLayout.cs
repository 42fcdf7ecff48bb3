/*
 * Wraps one layout element of a waterfall configuration document and caches its child sections
 * (standard, axes, legend, labels, difference arrows, columns, connections, colour schemes) as
 * properties during construction. For each section that carries text, it also keeps a font element
 * taken from the result of merging the standard section with that section, so callers can read a
 * single font. GetLayoutDiff and GetLayoutDiffFont choose a difference-arrow section by kind and
 * produce its label font the same way. The colour dictionaries stay null until SetColorScheme is
 * called, and each call rebuilds them from the chosen scheme.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.WaterfallWizard
{
    public class WaterfallLayout
    {
        /// <summary>
        /// The wrapped layout element; Name and Id read its attributes on every access.
        /// </summary>
        public XmlElement XmlElement { get; private set; }
        public string Name => this.XmlElement.GetAttribute("name");

        public string Id
        {
            get => this.XmlElement.GetAttribute("id");
            private set => this.XmlElement.SetAttribute("id", value);
        }

        /// <summary>
        /// Only set from outside this class; here it affects nothing but the text returned by
        /// ToString.
        /// </summary>
        public bool External { get; set; }
        public XmlElement xStandard { get; private set; }
        public XmlElement xStandardFont { get; private set; }
        public XmlElement xAxes { get; private set; }
        public XmlElement xAxisCategory { get; private set; }
        public XmlElement xAxisValues { get; private set; }
        public XmlElement xAxisCategoryFont { get; private set; }
        public XmlElement xAxisValuesFont { get; private set; }
        public XmlElement xAxisCategoryTitle { get; private set; }
        public XmlElement xAxisValuesTitle { get; private set; }
        public XmlElement xAxisCategoryTitleFont { get; private set; }
        public XmlElement xAxisValuesTitleFont { get; private set; }
        public XmlElement xLegend { get; private set; }
        public XmlElement xLegendFont { get; private set; }
        public XmlElement xChartLabels { get; private set; }
        public XmlElement xChartLabelsFont { get; private set; }
        public XmlElement xChartLabelsLine { get; private set; }
        public XmlElement xTotalLabels { get; private set; }
        public XmlElement xTotalLabelsFont { get; private set; }
        public XmlElement xColorschemes { get; private set; }
        public XmlElement xTotalDiff { get; private set; }
        public XmlElement xLevelDiff { get; private set; }
        public XmlElement xCagrDiff { get; private set; }
        public XmlElement xValueLine { get; private set; }
        public XmlElement xLabelsFormat { get; private set; }
        /// <summary>
        /// These colour properties, through dicFontColorsMinus, are filled only by SetColorScheme.
        /// </summary>
        public Dictionary<int, XmlElement> dicColors { get; private set; }
        public XmlElement xTotalColumnColor { get; private set; }
        public Dictionary<int, string> dicFillColorsPlus { get; private set; }
        public Dictionary<int, string> dicFillColorsMinus { get; private set; }
        public Dictionary<int, string> dicFontColorsPlus { get; private set; }
        public Dictionary<int, string> dicFontColorsMinus { get; private set; }
        public XmlElement xColumnsBorder { get; private set; }
        public XmlElement xConnections { get; private set; }

        public WaterfallLayout(XmlElement xLayout)
        {
            this.XmlElement = xLayout;
            this.Id = xLayout.GetAttribute("id");
            // The standard element and its font are read before the try. A layout with no standard
            // element therefore throws NullReferenceException from the constructor instead of
            // being logged.
            this.xStandard = (XmlElement)xLayout.SelectSingleNode(xpath: "./standard");
            this.xStandardFont = (XmlElement)this.xStandard.SelectSingleNode(xpath: "font");
            this.xAxes = (XmlElement)xLayout.SelectSingleNode(xpath: "./axes");
            this.xColumnsBorder = (XmlElement)xLayout.SelectSingleNode(xpath: "./columns");
            this.xConnections = (XmlElement)xLayout.SelectSingleNode(xpath: "./connections");
            // A failure anywhere in this block, such as dereferencing a missing chartlabels or
            // axes element, is logged and stops the remaining sections from being read, so their
            // properties stay null.
            try
            {
                this.xLegend = (XmlElement)xLayout.SelectSingleNode(xpath: "./legend");
                XmlElement mergedElement = (XmlElement)null;
                // The font is taken from the merged result of the standard section and the legend
                // section; the XPath "font" finds only a direct child of that result.
                if (this.xStandard != null)
                    mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                        xmlElement: (XmlElement)xLayout.SelectSingleNode(xpath: "./legend"));
                if (mergedElement != null)
                    this.xLegendFont = (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                this.xChartLabels = (XmlElement)xLayout.SelectSingleNode(xpath: "./chartlabels");
                if (this.xStandard != null)
                    mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                        xmlElement: this.xChartLabels);
                if (mergedElement != null)
                    this.xChartLabelsFont = (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                // The line child is read directly from chartlabels, not from a merged copy, so it
                // has no fallback from the standard section.
                this.xChartLabelsLine = (XmlElement)this.xChartLabels.SelectSingleNode(xpath: "line");
                this.xTotalLabels = (XmlElement)xLayout.SelectSingleNode(xpath: "./totallabels");
                if (this.xStandard != null)
                    mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                        xmlElement: (XmlElement)xLayout.SelectSingleNode(xpath: "./totallabels"));
                if (mergedElement != null)
                    this.xTotalLabelsFont = (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                this.xTotalDiff = (XmlElement)xLayout.SelectSingleNode(xpath: "./totaldiff");
                this.xLevelDiff = (XmlElement)xLayout.SelectSingleNode(xpath: "./leveldiff");
                this.xCagrDiff = (XmlElement)xLayout.SelectSingleNode(xpath: "./cagr");
                this.xValueLine = (XmlElement)xLayout.SelectSingleNode(xpath: "./valueline");
                this.xLabelsFormat = (XmlElement)xLayout.SelectSingleNode(xpath: "./labelsformat");
                // Each axis child is classified by its type attribute. If several axes are of the
                // same kind, the last one overwrites the earlier properties.
                foreach (XmlElement axisNode in this.xAxes.SelectNodes("axis"))
                {
                    // Type 1 marks the category axis; any other parsed value is treated as the
                    // value axis.
                    if (FileHelpers.ParseInt(value: axisNode.GetAttribute("type")) == 1)
                    {
                        this.xAxisCategory = axisNode;
                        if (this.xStandard != null)
                            mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                                xmlElement: axisNode);
                        if (mergedElement != null)
                            this.xAxisCategoryFont = (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                        // Axis titles get their own merged font, separate from the font of the
                        // axis labels.
                        this.xAxisCategoryTitle = (XmlElement)axisNode.SelectSingleNode(xpath: "./title");
                        if (this.xAxisCategoryTitle != null)
                        {
                            mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                                xmlElement: this.xAxisCategoryTitle);
                            if (mergedElement != null)
                                this.xAxisCategoryTitleFont =
                                    (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                        }
                    }
                    else
                    {
                        this.xAxisValues = axisNode;
                        if (this.xStandard != null)
                            mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                                xmlElement: axisNode);
                        if (mergedElement != null)
                            this.xAxisValuesFont = (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                        this.xAxisValuesTitle = (XmlElement)axisNode.SelectSingleNode(xpath: "./title");
                        if (this.xAxisValuesTitle != null)
                        {
                            mergedElement = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard,
                                xmlElement: this.xAxisValuesTitle);
                            if (mergedElement != null)
                                this.xAxisValuesTitleFont =
                                    (XmlElement)mergedElement.SelectSingleNode(xpath: "font");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and swallowed, so construction still succeeds with partial
                // data.
                UiHelpers.LogError(ex);
            }

            // This is read outside the try, so colour schemes still load even if an earlier
            // section failed. If it is null, SetColorScheme throws later.
            this.xColorschemes = (XmlElement)xLayout.SelectSingleNode(xpath: "./colorschemes");
        }

        /// <summary>
        /// Maps an arrow kind to its cached section; any kind not listed in the switch yields null.
        /// </summary>
        public XmlElement GetLayoutDiff(LayoutDiffArrow layoutDiffArrow)
        {
            XmlElement layoutDiff = (XmlElement)null;
            switch (layoutDiffArrow)
            {
                case LayoutDiffArrow.Level:
                    layoutDiff = this.xLevelDiff;
                    break;
                case LayoutDiffArrow.Total:
                    layoutDiff = this.xTotalDiff;
                    break;
                case LayoutDiffArrow.Cagr:
                    layoutDiff = this.xCagrDiff;
                    break;
                case LayoutDiffArrow.LineValue:
                    layoutDiff = this.xValueLine;
                    break;
            }

            return layoutDiff;
        }

        /// <summary>
        /// Takes a section returned by GetLayoutDiff and returns the font of its label child,
        /// merged with the standard section; a null section returns null.
        /// </summary>
        public XmlElement GetLayoutDiffFont(XmlElement xLayoutDiff)
        {
            XmlElement fontElement = (XmlElement)null;
            if (xLayoutDiff != null)
            {
                XmlElement labelElement = (XmlElement)xLayoutDiff.SelectSingleNode(xpath: "label");
                XmlElement mergedLabel = (XmlElement)null;
                if (this.xStandard != null)
                    mergedLabel = XmlHelpers.MergeXmlElementsCloned(overrule: this.xStandard, xmlElement: labelElement);
                if (mergedLabel != null)
                    fontElement = (XmlElement)mergedLabel.SelectSingleNode(xpath: "font");
            }

            return fontElement;
        }

        /// <summary>
        /// All colour properties are cleared first, so a scheme id that matches nothing leaves
        /// empty dictionaries and a null total colour rather than the previous scheme's values.
        /// </summary>
        public void SetColorScheme(string colorScheme)
        {
            this.dicColors = new Dictionary<int, XmlElement>();
            this.xTotalColumnColor = (XmlElement)null;
            this.dicFillColorsPlus = new Dictionary<int, string>();
            this.dicFillColorsMinus = new Dictionary<int, string>();
            this.dicFontColorsPlus = new Dictionary<int, string>();
            this.dicFontColorsMinus = new Dictionary<int, string>();
            foreach (XmlElement schemeNode in this.xColorschemes.SelectNodes("colorscheme"))
            {
                // Every scheme with a matching id is processed. A second match restarts the
                // counters at 0, so Add throws ArgumentException on the repeated keys.
                if (schemeNode.GetAttribute("id") == colorScheme)
                {
                    // Neutral, minus and plus colours are numbered separately from 0 in document
                    // order. For example, colours marked +, -, + and unmarked give plus keys 0 and
                    // 1, minus key 0 and neutral key 0.
                    int neutralIndex = 0;
                    int minusIndex = 0;
                    int plusIndex = 0;
                    foreach (XmlElement colorNode in schemeNode.SelectNodes("./color"))
                    {
                        // GetAttribute returns an empty string when auto is missing, which makes
                        // the colour neutral. Auto values other than total, empty, - and + are
                        // skipped and get no number.
                        string attribute = colorNode.GetAttribute("auto");
                        if (attribute == "total")
                            this.xTotalColumnColor = colorNode;
                        else if (string.IsNullOrEmpty(value: attribute))
                        {
                            this.dicColors.Add(key: neutralIndex, value: colorNode);
                            ++neutralIndex;
                        }
                        else if (attribute == "-")
                        {
                            this.dicFillColorsMinus.Add(key: minusIndex, value: colorNode.GetAttribute("value"));
                            // Contrast colours reuse the fill colour's index, so the font
                            // dictionaries have gaps wherever a colour has no contrast attribute,
                            // and lookups must check that the key exists.
                            if (colorNode.HasAttribute("contrast"))
                                this.dicFontColorsMinus.Add(key: minusIndex,
                                    value: colorNode.GetAttribute("contrast"));
                            ++minusIndex;
                        }
                        else if (attribute == "+")
                        {
                            this.dicFillColorsPlus.Add(key: plusIndex, value: colorNode.GetAttribute("value"));
                            if (colorNode.HasAttribute("contrast"))
                                this.dicFontColorsPlus.Add(key: plusIndex,
                                    value: colorNode.GetAttribute("contrast"));
                            ++plusIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The "[?] " prefix marks external layouts in displayed lists.
        /// </summary>
        public override string ToString() => (this.External ? "[?] " : "") + this.Name;
    }
}
