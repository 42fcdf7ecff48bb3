using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;

namespace telteZo.Modules.DesignChecker.Rules
{
    /// <summary>
    /// Base of every check rule: its element in the style's Check.xml (id, active, level, autofix,
    /// values) and its category; a profile's rule element overrides the state and the values.
    /// </summary>
    public abstract class Rule
    {
        protected static CustomizableResourceManager Resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Rule));
        private static CustomizableResourceManager categoryResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Category));

        protected XmlElement xRule;
        private XmlElement xProfileRule;

        public string Id => xRule.GetAttribute("id");
        public string Name => Resources.GetString(Id + "_Name");
        public string Description => Resources.GetString(Id + "_Description");
        public string CategoryId { get; private set; }
        public string Category => categoryResources.GetString(CategoryId + "_Name");
        public bool Active { get; set; }
        public int Level { get; set; }
        public bool? AutoFix { get; set; }
        public bool NoFixAll => FileHelpers.ParseBool(xRule.GetAttribute("noFixAll"), false);

        /// <summary>
        /// True for rules with a settings form of their own.
        /// </summary>
        public bool Custom => GetType().GetMethod(nameof(Customize)).DeclaringType != typeof(Rule);

        public List<FixOption> FixOptions { get; set; }

        /// <summary>
        /// The rule's element in the style's Check.xml.
        /// </summary>
        public XmlElement Xml => xRule;

        /// <summary>
        /// The values of the profile's rule if it has any, otherwise those of the style's rule.
        /// </summary>
        public List<XmlElement> XmlValues
        {
            get
            {
                var values = xProfileRule?.SelectNodes("values/value").Cast<XmlElement>().ToList();
                return values != null && values.Count > 0 ? values : xRule.SelectNodes("values/value").Cast<XmlElement>().ToList();
            }
        }

        protected Rule(XmlElement xRule, XmlElement xCategory)
        {
            this.xRule = xRule;
            CategoryId = xCategory.GetAttribute("id");
            Reset();
        }

        public static Rule CreateInstance(Type type, XmlElement xRule, XmlElement xCategory)
        {
            if (type.IsAbstract || !typeof(Rule).IsAssignableFrom(type)) return null;
            try
            {
                return (Rule)Activator.CreateInstance(type, xRule, xCategory);
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Rules without a check of their own find nothing.
        /// </summary>
        public virtual List<Finding> Check(PowerPointPresentation model)
        {
            return null;
        }

        /// <summary>
        /// Checks with the values of the profile's rule element (null for the default profile).
        /// </summary>
        public List<Finding> Check(PowerPointPresentation model, XmlElement xProfileRule)
        {
            this.xProfileRule = xProfileRule;
            return Check(model);
        }

        public virtual void Customize(XmlElement xProfileRule)
        {
        }

        /// <summary>
        /// Back to the style's state (the default profile).
        /// </summary>
        public void Reset()
        {
            xProfileRule = null;
            Active = FileHelpers.ParseBool(xRule.GetAttribute("active"), true);
            Level = FileHelpers.ParseInt(xRule.GetAttribute("level"), 1);
            AutoFix = xRule.GetAttribute("autofix") == "" ? (bool?)null : FileHelpers.ParseBool(xRule.GetAttribute("autofix"), false);
        }

        /// <summary>
        /// Takes the state of a profile's rule element; attributes it leaves unset keep the style's.
        /// </summary>
        public void Update(XmlElement xProfileRule)
        {
            Reset();
            this.xProfileRule = xProfileRule;
            Active = FileHelpers.ParseBool(xProfileRule.GetAttribute("active"), Active);
            Level = FileHelpers.ParseInt(xProfileRule.GetAttribute("level"), Level);
            if (AutoFix != null) AutoFix = FileHelpers.ParseBool(xProfileRule.GetAttribute("autofix"), AutoFix.Value);
        }

        /// <summary>
        /// The values that apply to a layout: those naming it and those naming none.
        /// </summary>
        protected List<XmlElement> FilterValuesByLayout(string layoutName)
        {
            return XmlValues.Where(x => !x.HasAttribute("layout") || x.GetAttribute("layout") == layoutName).ToList();
        }
    }
}
