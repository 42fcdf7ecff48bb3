/*
 * Wraps a template element from a style's XML. Name, description and group are read from
 * attributes in the current culture. The constructor resolves and checks the template's file path,
 * throwing ArgumentException when the name is blank or the file is missing.
 */
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Xml;

namespace telteZo.Styles
{
    public class Template { 
        public XmlElement XmlElement { get; private set; }
        public Style Style { get; private set; }
        public string Path { get; private set; }
        public bool User { get; private set; }
        public string Id { get; private set; }
        public bool Default { get; private set; }
        public bool Content { get; private set; }

        public string Name {
            get {
                return XmlElement.GetAttributeInCurrentCulture("name");
            }
            set {
                XmlElement.SetAttributeInCurrentCulture("name", value.Trim());
            }
        }

        public string Description {
            get {
                return XmlElement.GetAttributeInCurrentCulture("description");
            }
            set {
                XmlElement.SetAttributeInCurrentCulture("description", value.Trim());
            }
        }

        public string Group {
            get {
                return XmlElement.GetAttributeInCurrentCulture("group");
            }
        }

        public bool GroupExpanded {
            get {
                // True is passed to ParseBool here, while default and content pass false.
                return XmlElement.GetAttribute("groupExpanded").ParseBool(true);
            }
        }

        public Template(Style style, XmlElement xTemplate, bool user = false) {
            XmlElement = xTemplate;
            Style = style;
            Id = xTemplate.GetAttribute("id");

            // Name reads from XmlElement, so XmlElement has to be assigned before this check.
            if (string.IsNullOrWhiteSpace(Name)) throw new ArgumentException("Template name missing.");

            User = user;

            if (!string.IsNullOrWhiteSpace(Id)) {
                Path = Paths.Templates + Id + ".pptx";
                // If Id.pptx is not in the templates folder, Id.potx is used without checking it.
                // A missing .potx is caught by the existence check below.
                if (!File.Exists(Path)) Path = Paths.Templates + Id + ".potx";
            } else {
                string file = Environment.ExpandEnvironmentVariables(xTemplate.GetAttribute("file"));
                // Environment variables such as %APPDATA% are expanded first. A relative file is
                // joined to style.Path by plain concatenation, with no separator added.
                Path = System.IO.Path.IsPathRooted(file) ? file : style.Path + file;
            }

            // Paths starting with \\ (network shares) skip the existence check and are accepted as
            // they are.
            if (!File.Exists(Path) && !Path.StartsWith(@"\\")) throw new ArgumentException("Template file " + Path + " not found.");

            Default = xTemplate.GetAttribute("default").ParseBool(false);
            Content = xTemplate.GetAttribute("content").ParseBool(false);
        }

        public override string ToString() {
            return Name;
        }
    }
}
