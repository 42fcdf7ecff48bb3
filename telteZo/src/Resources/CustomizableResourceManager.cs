namespace telteZo.Resources
{
    using telteZo.Core;
    using telteZo.Helpers;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// Lets entries in Resources.xml in the customization folder override embedded string
    /// resources, per resource type and per culture.
    /// </summary>
    public class CustomizableResourceManager : ResourceManager
    {
        private static SafeXmlDocument resourcesXml;

        private string resourceFullName;

        /// <summary>
        /// Gets the resources XML.
        /// </summary>
        /// <value>The resources XML.</value>
        public static SafeXmlDocument ResourcesXml
        {
            get
            {
                // A missing or unreadable file keeps the field null, so the load is retried on
                // every access.
                if (resourcesXml == null)
                {
                    try
                    {
                        var filepath = Path.Combine(Paths.Customization, "Resources.xml");
                        if (File.Exists(filepath))
                        {
                            resourcesXml = new SafeXmlDocument();
                            resourcesXml.Load(filepath);
                        }
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
                return resourcesXml;
            }
        }

        /// <summary>
        /// Gets the full name of the resource.
        /// </summary>
        /// <value>The full name of the resource.</value>
        public string ResourceFullName
        {
            get
            {
                if (resourceFullName == null)
                {
                    // Reads a private field of the base ResourceManager by reflection to get the
                    // resource type; it is set only when constructed from a Type, otherwise the
                    // name is empty and overrides are skipped.
                    var type = GetType().BaseType.GetField("_locationInfo", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this) as Type;
                    if (type != null)
                    {
                        resourceFullName = type.FullName;
                    }
                    else
                    {
                        resourceFullName = "";
                    }
                }

                return resourceFullName;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizableResourceManager"/> class.
        /// </summary>
        /// <param name="resourceSource">The resource source.</param>
        public CustomizableResourceManager(Type resourceSource) : base(resourceSource) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizableResourceManager"/> class.
        /// </summary>
        /// <param name="baseName">Name of the base.</param>
        /// <param name="assembly">The assembly.</param>
        public CustomizableResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizableResourceManager"/> class.
        /// </summary>
        /// <param name="baseName">Name of the base.</param>
        /// <param name="assembly">The assembly.</param>
        /// <param name="usingResourceSet">The using resource set.</param>
        public CustomizableResourceManager(string baseName, Assembly assembly, Type usingResourceSet) : base(baseName, assembly, usingResourceSet) { }

        /// <summary>
        /// Returns the value of the specified string resource.
        /// </summary>
        /// <param name="name">The name of the resource to retrieve.</param>
        /// <param name="culture">An object that represents the culture for which the resource is localized.</param>
        /// <returns>The value of the resource localized for the specified culture, or <see langword="null" /> if
        /// <paramref name="name" /> cannot be found in a resource set.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="name" /> is <see langword="null" />.</exception>
        /// <exception cref="T:System.InvalidOperationException">The resource is not a string.</exception>
        public override string GetString(string name, CultureInfo culture)
        {
            if (ResourcesXml != null && !string.IsNullOrWhiteSpace(ResourceFullName))
            {
                // Resource and type names are inserted into the XPath without escaping, so a name
                // with an apostrophe breaks the query.
                var node = ResourcesXml.SelectSingleNode($"/rendavo/resources[@name='{ResourceFullName}']/resource[@name='{name}']") as XmlElement;
                if (node != null)
                {
                    // A null culture falls back to the current UI culture, as the base class does.
                    var cult = culture ?? Thread.CurrentThread.CurrentUICulture;
                    return node.GetAttributeInCulture("value", cult);
                }
            }

            // With no override file, no type name or no matching node, the embedded resource is
            // used.
            return base.GetString(name, culture);
        }
    }
}
