/*
 * Loads plugin definitions once per process from an XML file in the customization folder into a
 * static dictionary keyed by id, then answers the module's command, image, label and tooltip
 * callbacks by that id. Every callback goes through GetPlugin, which yields null for unknown or
 * invalid ids, so callers either show an error (Execute) or return null. Each nested Plugin reads
 * its settings from one XML element and picks localized texts by current culture, then parent
 * culture, then an unsuffixed default. It runs its command as a macro from its file in the plugins
 * folder.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.Plugins
{
   public class Plugins : Module
    {
        #region Variables
        /// <summary>
        /// Shared by all instances and filled by the first constructed one; the first entry for an
        /// id wins because later duplicates are skipped.
        /// </summary>
        static private Dictionary<string, Plugin> plugins = new Dictionary<string, Plugin>();
        /// <summary>
        /// Set even when loading throws, so a broken or missing file is not read again by later
        /// instances.
        /// </summary>
        static private bool initialized = false;
        #endregion
        #region Init
        public Plugins() : base()
        {
            if (!initialized)
            {
                // Any read or parse error is swallowed; plugins added before the failing element
                // stay registered.
                try
                {
                    string dataFileName = Path.Combine(Core.Paths.Customization, "Plugins", "Plugins.xml");
                    // Without the file the dictionary stays empty and every lookup returns null.
                    if (File.Exists(dataFileName))
                    {
                        SafeXmlDocument xPluginsDoc = new SafeXmlDocument();
                        xPluginsDoc.Load(dataFileName);
                        foreach (XmlElement xPlugin in xPluginsDoc.SelectNodes("/rendavo/plugins/plugin"))
                        {
                            Plugin plugin = new Plugin(xPlugin);
                            // Invalid entries (blank id or command, or a missing file) are dropped
                            // here; a repeated id keeps the first definition.
                            if (plugin.IsValid && (!plugins.ContainsKey(plugin.Id)))
                                plugins.Add(plugin.Id, plugin);
                        }
                    }
                }
                catch
                {
                    // nothing to do
                }

                initialized = true;
            }
        }
        /// <summary>
        /// IsValid has a public setter, so validity is checked again on each lookup, not only at
        /// load time.
        /// </summary>
        private Plugin GetPlugin(string id)
        {
            if (!plugins.ContainsKey(id))
                return null;

            Plugin plugin = plugins[id];
            if (!plugin.IsValid)
                return null;

            return plugin;
        }
        #endregion

        #region Executions
        /// <summary>
        /// The error text is the "PluginNotFound" resource formatted with the id; sender and tag
        /// are not used.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            Plugin plugin = GetPlugin(id);
            if (plugin == null)
            {
                UiHelpers.ShowError(string.Format(ResourceManager.GetString("PluginNotFound"), id), FormLocation.NearCursor);
                return;
            }

            plugin.Execute();
        }
        #endregion

        #region Property Overrides
        public override System.Drawing.Bitmap GetImage(string id, string tag = null, object control = null)
        {
            Plugin plugin = GetPlugin(id);
            if (plugin == null)
                return null;

            string image = plugin.Image;
            string imageMso = plugin.ImageMso;
            // The extension test is case-insensitive, e.g. "Icon.PNG" matches; a .png name whose
            // file is missing returns null without falling back to ImageMso.
            if (image.ToLower().EndsWith(".png", StringComparison.Ordinal))
            {
                string fileName = Path.Combine(Core.Paths.Plugins, image);
                if (File.Exists(fileName))
                {
                    // use a bitmap copy so that the png file will not be locked (and could be overwritten)
                    using (System.Drawing.Bitmap loadedTmp = new System.Drawing.Bitmap(fileName))
                    {
                        return new System.Drawing.Bitmap(loadedTmp);
                    }
                }
            }
            else if (!string.IsNullOrWhiteSpace(imageMso))
            {
                // Used only when Image is not a .png name.
                return Helpers.PowerPointHelpers.GetImageMso(imageMso);
            }

            return null;
        }

        public override string GetLabel(string id, string tag = null, object control = null)
        {
            Plugin plugin = GetPlugin(id);

            return plugin?.Label;
        }

        public override string GetToolTipText(string id, string tag = null, object control = null)
        {
            Plugin plugin = GetPlugin(id);

            return plugin?.ToolTipText;
        }

        /// <summary>
        /// When no title text resolves (the default entry is an empty string if the attribute is
        /// absent), the label serves as the title.
        /// </summary>
        public override string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            Plugin plugin = GetPlugin(id);
            if(plugin ==null)
                return null;

            if (!string.IsNullOrEmpty(plugin.ToolTipTitle))
                return plugin.ToolTipTitle;

            return plugin.Label;
        }

        #endregion

        #region Plugin class
        private class Plugin
        {
            public string Id { get; private set; }
            public string Command { get; private set; }
            public string FileName { get; private set; }
            public string Image { get; private set; }
            public string ImageMso { get; private set; }
            public bool IsValid { get; set; }
            public Dictionary<string, string> Labels { get; private set; }
            public Dictionary<string, string> ToolTipTexts { get; private set; }
            public Dictionary<string, string> ToolTipTitles { get; private set; }

            /// <summary>
            /// Lookup order is the current culture name, then the lowercased parent culture name,
            /// then the "" default that the constructor always adds. Example: with a parent culture
            /// "de", an attribute label_de is used when no entry for the full culture name exists.
            /// </summary>
            public string Label
            {
                get
                {
                    string cultureName = UiHelpers.CurrentCultureName;
                    if (Labels.ContainsKey(cultureName))
                        return Labels[cultureName];
                    string parentCultureName = UiHelpers.CurrentCulture.Parent.Name.ToLower();
                    if (Labels.ContainsKey(parentCultureName))
                        return Labels[parentCultureName];
                    else
                        return Labels[""];
                }
            }

            public string ToolTipTitle
            {
                get
                {
                    string cultureName = UiHelpers.CurrentCultureName;
                    if (ToolTipTitles.ContainsKey(cultureName))
                        return ToolTipTitles[cultureName];
                    string parentCultureName = UiHelpers.CurrentCulture.Parent.Name.ToLower();
                    if (ToolTipTitles.ContainsKey(parentCultureName))
                        return ToolTipTitles[parentCultureName];
                    else
                        return ToolTipTitles[""];
                }
            }

            public string ToolTipText
            {
                get
                {
                    string cultureName = UiHelpers.CurrentCultureName;
                    if (ToolTipTexts.ContainsKey(cultureName))
                        return ToolTipTexts[cultureName];
                    string parentCultureName = UiHelpers.CurrentCulture.Parent.Name.ToLower();
                    if (ToolTipTexts.ContainsKey(parentCultureName))
                        return ToolTipTexts[parentCultureName];
                    else
                        return ToolTipTexts[""];
                }
            }

            /// <summary>
            /// GetAttribute returns an empty string for absent attributes, so the "" default keys
            /// always exist and the indexers in the properties cannot miss.
            /// </summary>
            public Plugin(XmlElement xPlugin)
            {
                Id = xPlugin.GetAttribute("id");
                Command = xPlugin.GetAttribute("command");
                FileName = xPlugin.GetAttribute("filename");
                Image = xPlugin.GetAttribute("image");
                ImageMso = xPlugin.GetAttribute("imageMso");
                Labels = new Dictionary<string, string>();
                ToolTipTitles = new Dictionary<string, string>();
                ToolTipTexts = new Dictionary<string, string>();
                Labels.Add("", xPlugin.GetAttribute("label"));
                ToolTipTitles.Add("", xPlugin.GetAttribute("toolTipTitle"));
                ToolTipTexts.Add("", xPlugin.GetAttribute("toolTipText"));
                // The plain attributes "label", "toolTipTitle" and "toolTipText" lack the
                // underscore and so do not match the suffixed prefixes.
                foreach (XmlAttribute xAttr in xPlugin.Attributes)
                {
                    AddToDictionary(xAttr, "label_", Labels);
                    AddToDictionary(xAttr, "toolTipTitle_", ToolTipTitles);
                    AddToDictionary(xAttr, "toolTipText_", ToolTipTexts);
                }

                // With an empty filename, Path.Combine yields the plugins folder itself, and
                // File.Exists is false for a directory, so the plugin is invalid.
                IsValid = !string.IsNullOrWhiteSpace(Id) && !string.IsNullOrWhiteSpace(Command) && File.Exists(Path.Combine(Core.Paths.Plugins, FileName));
            }

            private void AddToDictionary(XmlAttribute xAttr, string startsWith, Dictionary<string, string> dict)
            {
                if (xAttr.LocalName.StartsWith(startsWith, StringComparison.Ordinal))
                {
                    // The key is the text between the first and second underscore: "label_de"
                    // gives "de", while "label_en_US" gives only "en".
                    string[] nameParts = xAttr.LocalName.Split('_');
                    // The first attribute that maps to a key wins.
                    if (!dict.ContainsKey(nameParts[1]))
                        dict.Add(nameParts[1], xAttr.Value);
                }
            }

            #region Executions
            public void Execute()
            {
                Helpers.PowerPointHelpers.RunMacro(Path.Combine(Core.Paths.Plugins, FileName), Command, false);
            }
            #endregion
        }
        #endregion
    }
}
