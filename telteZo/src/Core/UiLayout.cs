using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules;
using telteZo.Resources;

namespace telteZo.Core
{
    /// <summary>
    /// Reads UI.xml in the customization folder, the layout of the task pane and the ribbon:
    /// groups of module commands (button, toggleButton, dropButton and splitButton with item
    /// children, textEdit, dynamicMenu), each naming its module, id and optional tag.
    /// </summary>
    public static class UiLayout
    {
        private static SafeXmlDocument xml;

        /// <summary>
        /// The group elements of UI.xml; none when the file is missing.
        /// </summary>
        public static IEnumerable<XmlElement> Groups =>
            xml?.SelectNodes("/rendavo/group").Cast<XmlElement>() ?? Enumerable.Empty<XmlElement>();

        /// <summary>
        /// Loads UI.xml, fills <see cref="Globals.AllCommands"/> and creates one instance of each
        /// module it names for <see cref="Globals.AllModules"/>.
        /// </summary>
        public static void Load()
        {
            xml = FileHelpers.LoadXmlDocument(Path.Combine(Paths.Customization, Constants.UI_XML));
            Globals.AllCommands = new HashSet<Command>();
            foreach (var element in Groups.SelectMany(g => g.SelectNodes(".//*[@id]").Cast<XmlElement>()))
            {
                var name = GetModuleName(element);
                if (!Globals.AllModules.TryGetValue(name, out var module))
                {
                    module = CreateModule(name, null);
                    Globals.AllModules.Add(name, module);
                }
                Globals.AllCommands.Add(new Command(name, element.GetAttribute("id"), element.GetAttribute("tag")) { Module = module });
            }
        }

        /// <summary>
        /// The module of a command element: its own module attribute or its parent's.
        /// </summary>
        public static string GetModuleName(XmlElement element)
        {
            return element.HasAttribute("module") ? element.GetAttribute("module") : GetModuleName((XmlElement)element.ParentNode);
        }

        /// <summary>
        /// Creates the module class telteZo.Modules.N.N with the resources of
        /// telteZo.Resources.Modules.N.N.
        /// </summary>
        public static Module CreateModule(string name, TaskPane taskPane)
        {
            var assembly = typeof(UiLayout).Assembly;
            var module = (Module)Activator.CreateInstance(assembly.GetType($"telteZo.Modules.{name}.{name}", true));
            var resources = assembly.GetType($"telteZo.Resources.Modules.{name}.{name}");
            if (resources != null)
            {
                module.ResourceManager = new CustomizableResourceManager(resources);
            }
            module.TaskPane = taskPane;
            return module;
        }

        /// <summary>
        /// The ribbon: one tab with a group per UI.xml group, then the add-in's own group.
        /// ChartWizard's groups go on a tab of the chart tools, which PowerPoint shows (and whose
        /// controls it queries for the selected chart) only while a chart is selected.
        /// Control ids are telteZo.Module.Id-n, so that <see cref="Command"/> parses them; the
        /// commands repurpose built-in commands.
        /// </summary>
        public static string GetRibbonXml(IEnumerable<string> addInControls, IEnumerable<string> commands)
        {
            var ribbon = new StringBuilder();
            var chartTools = new StringBuilder();
            ribbon.Append("<customUI xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\" onLoad=\"OnLoad\"><commands>" + string.Concat(commands) + "</commands><ribbon><tabs><tab id=\"ee_0001\" getLabel=\"GetLabel\">");
            var number = 0;
            foreach (var group in Groups)
            {
                var tab = group.GetAttribute("module") == "ChartWizard" ? chartTools : ribbon;
                tab.Append($"<group id=\"ee_group{++number}\" label=\"{SecurityElement.Escape(group.GetAttribute("module"))}\" getVisible=\"GetVisible\">");
                foreach (XmlElement element in group.ChildNodes.OfType<XmlElement>())
                {
                    AppendControl(tab, element);
                }
                tab.Append("</group>");
            }
            ribbon.Append("<group id=\"ee_group\" getLabel=\"GetLabel\">");
            foreach (var control in addInControls)
            {
                ribbon.Append(control);
            }
            ribbon.Append("</group></tab></tabs>");
            if (chartTools.Length > 0)
            {
                ribbon.Append($"<contextualTabs><tabSet idMso=\"TabSetChartTools\"><tab id=\"ee_0002\" label=\"ChartWizard\">{chartTools}</tab></tabSet></contextualTabs>");
            }
            ribbon.Append("</ribbon></customUI>");
            return ribbon.ToString();
        }

        private static void AppendControl(StringBuilder ribbon, XmlElement element)
        {
            var common = $"id=\"telteZo.{GetModuleName(element)}.{element.GetAttribute("id")}-{telteZo.Ribbon.RibbonManager.GetNextControlId()}\" tag=\"{SecurityElement.Escape(element.GetAttribute("tag"))}\" getLabel=\"GetLabel\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" getVisible=\"GetVisible\" getEnabled=\"GetEnabled\"";
            switch (element.LocalName)
            {
                case "button":
                case "item":
                    ribbon.Append($"<button {common} getImage=\"GetImage\" onAction=\"OnAction\"/>");
                    break;
                case "toggleButton":
                    ribbon.Append($"<toggleButton {common} getImage=\"GetImage\" getPressed=\"GetPressed\" onAction=\"OnActionToggle\"/>");
                    break;
                case "dropButton":
                    ribbon.Append($"<menu {common} getImage=\"GetImage\">");
                    foreach (XmlElement item in element.ChildNodes.OfType<XmlElement>())
                    {
                        AppendControl(ribbon, item);
                    }
                    ribbon.Append("</menu>");
                    break;
                case "splitButton":
                    ribbon.Append($"<splitButton {common}><button {common.Replace("\" tag=", "-b\" tag=")} getImage=\"GetImage\" onAction=\"OnAction\"/><menu id=\"{element.GetAttribute("id")}-m{telteZo.Ribbon.RibbonManager.GetNextControlId()}\">");
                    foreach (XmlElement item in element.ChildNodes.OfType<XmlElement>())
                    {
                        AppendControl(ribbon, item);
                    }
                    ribbon.Append("</menu></splitButton>");
                    break;
                case "dynamicMenu":
                    ribbon.Append($"<dynamicMenu {common} getImage=\"GetImage\" getContent=\"GetContent\"/>");
                    break;
            }
        }
    }
}
