/*
 * Helpers for reading and writing XML: building XPath string literals, handling culture-suffixed
 * attributes, merging elements, reading numbered attributes and escaping attribute text, plus an
 * XmlDocument subclass that keeps track of its file path. The culture helpers share one naming
 * scheme. The plain attribute `name` holds the invariant or English text, and `name_<culture>`
 * (for example `title_de` or `title_de-CH`) holds a translation, so the get and set methods
 * round-trip through that scheme. The merge helpers clone their inputs first and then copy source
 * attributes over destination ones, recursing into child elements with the same name.
 */
namespace telteZo.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using Alphaleonis.Win32.Filesystem;
    using telteZo.Core;
    using Directory = Alphaleonis.Win32.Filesystem.Directory;

    public static class XmlHelpers
    {
        /// <summary>
        /// XPath 1.0 string literals cannot escape quotes, so the value is wrapped in whichever
        /// quote it lacks. When it holds both kinds, it is split on double quotes and rebuilt with
        /// concat(). For example, a"b'c becomes concat("a", '"', "b'c").
        /// </summary>
        public static string XPathLiteral(string value)
        {
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            var result = new StringBuilder();
            result.Append("concat(");

            var substrings = value.Split('"');
            for (var i = 0; i < substrings.Length; i++)
            {
                // True when something has already been appended, so the quote literal added after
                // this part needs a leading comma.
                var needComma = i > 0;

                // Empty parts from leading or adjacent double quotes are skipped, so no empty ""
                // arguments are emitted.
                if (substrings[i] != string.Empty)
                {
                    if (i > 0)
                    {
                        result.Append(", ");
                    }

                    result.Append("\"");
                    result.Append(substrings[i]);
                    result.Append("\"");
                    needComma = true;
                }

                if (i < substrings.Length - 1)
                {
                    if (needComma)
                    {
                        result.Append(", ");
                    }

                    result.Append("'\"'");
                }
            }

            result.Append(")");
            return result.ToString();
        }

        public static string GetAttributeRecursive(XmlElement xElement, string name)
        {
            // recursively: GetAttribute(xElement, name) or "" if parent is not an XmlElement
            var attrValue = xElement.GetAttribute(name);
            // A whitespace-only value counts as absent, so the lookup keeps climbing to the
            // ancestors.
            if (!string.IsNullOrWhiteSpace(attrValue))
            {
                return attrValue;
            }

            if (!(xElement.ParentNode is XmlElement xParent))
            {
                return "";
            }

            return GetAttributeRecursive(xParent, name);
        }

        /// <summary>
        /// Lookup order for a culture such as de-CH: name_de-CH, then name_de, then the plain name,
        /// then the first name_&lt;suffix&gt; attribute in document order. With a null culture,
        /// only the plain name and that last fallback are tried. Returns "" when nothing matches.
        /// </summary>
        public static string GetAttributeInCulture(this XmlElement xElement, string name, CultureInfo culture)
        {
            if (culture == null && xElement.HasAttribute(name))
            {
                return xElement.GetAttribute(name);
            }

            if (culture != null && xElement.HasAttribute($"{name}_{culture.Name}"))
            {
                return xElement.GetAttribute($"{name}_{culture.Name}");
            }

            if (culture != null && xElement.HasAttribute($"{name}_{culture.TwoLetterISOLanguageName}"))
            {
                return xElement.GetAttribute($"{name}_{culture.TwoLetterISOLanguageName}");
            }

            // The plain attribute is the fallback when no translation exists for the requested
            // culture.
            if (xElement.HasAttribute(name))
            {
                return xElement.GetAttribute(name);
            }

            foreach (XmlAttribute attr in xElement.Attributes)
            {
                var attrName = attr.Name;
                // Requiring exactly two parts skips attributes whose suffix itself contains an
                // underscore. It also means a name that contains an underscore never matches here.
                if (!attrName.StartsWith(name + "_", StringComparison.Ordinal) || attrName.Split('_').Length != 2)
                {
                    continue;
                }

                return attr.Value;
            }

            return "";
        }

        /// <summary>
        /// Does nothing when oldName is absent. The new attribute is inserted right after the old
        /// one before the old one is removed, so the attribute keeps its position and the original
        /// node is still there to serve as the insertion reference.
        /// </summary>
        public static void RenameAttribute(this XmlElement xElement, string oldName, string newName)
        {
            if (!xElement.HasAttribute(oldName))
            {
                return;
            }

            var original = xElement.Attributes[oldName];
            var newAttribute = xElement.OwnerDocument.CreateAttribute(newName);
            newAttribute.Value = original.Value;
            xElement.Attributes.InsertAfter(newAttribute, original);
            xElement.RemoveAttributeNode(original);
        }

        public static string GetAttributeInCurrentCulture(this XmlElement xElement, string name)
        {
            return GetAttributeInCulture(xElement, name, UiHelpers.CurrentCulture);
        }

        /// <summary>
        /// Keys the plain attribute and name_en by CultureInfo.InvariantCulture. Every other
        /// parsable suffix is keyed by its own culture, so en-US stays separate from en. For each
        /// key, the first attribute in document order wins. For example, label_en="A" followed by
        /// label="B" gives Invariant = "A".
        /// </summary>
        public static Dictionary<CultureInfo, string> GetAttributeInAllCultures(XmlElement xElement, string name)
        {
            // name and name_<lang_ISO_code>
            var result = new Dictionary<CultureInfo, string>();
            foreach (XmlAttribute attr in xElement.Attributes)
            {
                var attrName = attr.Name;
                if (attrName == name && !result.ContainsKey(CultureInfo.InvariantCulture))
                {
                    result.Add(CultureInfo.InvariantCulture, attr.Value);
                    continue;
                }

                if (!attrName.StartsWith(name + "_", StringComparison.Ordinal))
                {
                    continue;
                }

                var strs = attrName.Split('_');
                if (strs.Length != 2)
                {
                    continue;
                }

                try
                {
                    // Suffixes that are not valid culture names make the constructor throw, and
                    // the empty catch skips them.
                    var culture = new CultureInfo(strs[1]);
                    if (culture.Name == "en" && !result.ContainsKey(CultureInfo.InvariantCulture))
                    {
                        result.Add(CultureInfo.InvariantCulture, attr.Value);
                        continue;
                    }

                    if (!result.ContainsKey(culture))
                    {
                        result.Add(culture, attr.Value);
                    }
                }
                catch
                {
                    // ignored
                }
            }

            return result;
        }

        public static void RemoveAttributeInAllCultures(XmlElement xElement, string name)
        {
            // The loop runs backwards because each removal shifts the indices of the attributes
            // that follow.
            for (var i = xElement.Attributes.Count; i > 0; i--)
            {
                var attrName = xElement.Attributes[i - 1].Name;
                if (attrName == name)
                {
                    xElement.RemoveAttribute(attrName);
                    continue;
                }

                if (!attrName.StartsWith(name + "_", StringComparison.Ordinal))
                {
                    continue;
                }

                var strs = attrName.Split('_');
                if (strs.Length != 2)
                {
                    continue;
                }

                try
                {
                    // Only suffixes that parse as a culture are removed; attributes such as
                    // name_foo that fail to parse are kept.
                    var culture = new CultureInfo(strs[1]);
                    if (culture != CultureInfo.InvariantCulture)
                    {
                        xElement.RemoveAttribute(attrName);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        public static void SetAttributeInCurrentCulture(this XmlElement xElement, string name, string value)
        {
            SetAttributeInCulture(xElement, name, value, UiHelpers.CurrentCulture);
        }

        /// <summary>
        /// A null culture, the invariant culture and exactly "en" all write the plain attribute,
        /// matching how GetAttributeInAllCultures reads it back. Other cultures use their full
        /// name, for example name_de-DE.
        /// </summary>
        public static void SetAttributeInCulture(XmlElement xElement, string name, string value, CultureInfo culture)
        {
            if (culture == null || culture == CultureInfo.InvariantCulture || culture.Name == "en")
            {
                xElement.SetAttribute(name, value);
            }
            else
            {
                xElement.SetAttribute($"{name}_{culture.Name}", value);
            }
        }

        /// <summary>
        /// Writes each entry through SetAttributeInCulture, so the Invariant entry lands on the
        /// plain name.
        /// </summary>
        public static void SetAttributeInAllCultures(
            XmlElement xElement,
            string name,
            Dictionary<CultureInfo, string> values)
        {
            foreach (var pair in values)
            {
                SetAttributeInCulture(xElement, name, pair.Value, pair.Key);
            }
        }

        /// <summary>
        /// Source attributes overwrite destination ones. Each source child element is then matched
        /// to a destination child with the same name. When the destination has only one child of
        /// that name, or either element has no attributes, the first one is used. Otherwise the
        /// match is the child whose first attribute value equals the source child's first attribute
        /// value.
        /// </summary>
        private static void MergeXmlElements(XmlElement xElementDst, XmlElement xElementSrc)
        {
            CombineAttributes(xElementDst, xElementSrc);

            foreach (var xChildSrc in xElementSrc.ChildNodes.OfType<XmlElement>())
            {
                XmlElement xChildDst = null;
                foreach (var xChild in xElementDst.ChildNodes.OfType<XmlElement>())
                {
                    if (xChild.Name != xChildSrc.Name)
                    {
                        continue;
                    }

                    xChildDst = xChild;
                    // SelectNodes with a bare name counts only the direct children of that name,
                    // which decides whether matching by key attribute is needed.
                    if (xChild.ParentNode.SelectNodes(xChild.Name).Count <= 1 ||
                        xChildDst.Attributes.Count <= 0 || xChildSrc.Attributes.Count <= 0)
                    {
                        break;
                    }

                    var child1Key = xChildDst.Attributes[0].Value;
                    var childSrcKey = xChildSrc.Attributes[0].Value;
                    if (child1Key == childSrcKey)
                    {
                        break;
                    }
                }

                // A copy of the source child is appended only when the destination has no child
                // element of that name at all.
                if (xChildDst == null)
                {
                    // ImportNode is needed because the source child can belong to a different
                    // document, and a node cannot be appended into a document that does not own
                    // it.
                    xElementDst.AppendChild((XmlElement)xElementDst.OwnerDocument.ImportNode(xChildSrc, true));
                }
                else
                {
                    CombineAttributes(xChildDst, xChildSrc);
                    MergeXmlElements(xChildDst, xChildSrc);
                }
            }
        }

        /// <summary>
        /// Both inputs are deep-cloned, so the callers' elements are left unchanged. Attributes of
        /// xmlElement override those of overrule. A null overrule returns null, and a null
        /// xmlElement returns a plain clone of overrule.
        /// </summary>
        public static XmlElement MergeXmlElementsCloned(XmlElement overrule, XmlElement xmlElement)
        {
            if (overrule == null)
            {
                return null;
            }

            var xResult = (XmlElement)overrule.Clone();
            if (xmlElement != null)
            {
                var xSrc = (XmlElement)xmlElement.Clone();
                MergeXmlElements(xResult, xSrc);
            }

            return xResult;
        }

        /// <summary>
        /// Adds or overwrites attributes by name and never removes any. A null argument on either
        /// side makes this a no-op.
        /// </summary>
        public static void CombineAttributes(XmlElement xElementDst, XmlElement xElementSrc)
        {
            if (xElementDst == null || xElementSrc == null)
            {
                return;
            }

            foreach (XmlAttribute attr in xElementSrc.Attributes)
            {
                xElementDst.SetAttribute(attr.Name, attr.Value);
            }
        }

        /// <summary>
        /// Collects attributes named name followed by digits, keyed numerically. For example, with
        /// name "item", item10="a" and item2="b" give {2: "b", 10: "a"}. name is used as part of a
        /// regex pattern. Digits outside the int range make int.Parse throw, and two names that
        /// parse to the same number, such as item1 and item01, make Add throw.
        /// </summary>
        public static SortedDictionary<int, string> GetIndexedAttributes(this XmlElement xMenu, string name)
        {
            var result = new SortedDictionary<int, string>();
            foreach (XmlAttribute attr in xMenu.Attributes)
            {
                var match = Regex.Match(attr.Name, "^" + name + "(\\d+)$");
                if (match.Success)
                {
                    result.Add(int.Parse(match.Groups[1].Value), attr.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Only direct children of xStandard named element receive the source attributes; deeper
        /// descendants are not touched.
        /// </summary>
        private static void MergeSpecial(XmlElement xStandard, XmlElement xElementSrc, string element)
        {
            foreach (var xChild in xStandard.ChildNodes.OfType<XmlElement>())
            {
                if (xChild.Name == element)
                {
                    CombineAttributes(xChild, xElementSrc);
                }
            }
        }


        /// <summary>
        /// Only xStandard is cloned. xElementSrc is only read from, so neither input is modified.
        /// </summary>
        public static XmlElement MergeSpecialCloned(XmlElement xStandard, XmlElement xElementSrc, string element)
        {
            var xResult = (XmlElement)xStandard.Clone();
            MergeSpecial(xResult, xElementSrc, element);
            return xResult;
        }

        /// <summary>
        /// Ampersands are replaced first, so the &amp; inside the entities added afterwards is not
        /// escaped again. For example, a&amp;"b becomes a&amp;amp;&amp;quot;b. With
        /// duplicateAmpersand, each &amp; decodes to two ampersands. A null value gives "".
        /// </summary>
        public static string EncodeAttribute(string attrValue, bool duplicateAmpersand = false)
        {
            if (attrValue == null)
            {
                return "";
            }

            var value = attrValue
                .Replace("&", duplicateAmpersand ? "&amp;&amp;" : "&amp;")
                .Replace("'", "&apos;")
                .Replace("\"", "&quot;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;");
            return value;
        }
    }

    public class SafeXmlDocument : XmlDocument
    {
        private string path; // file path where the document was loaded from (or stored the last time)
        private string lastSavePath; // file path where the document was stored the last time

        public string Path // returns the file path or (if not known) the path where the document was stored last
            => path ?? lastSavePath;

        /// <summary>
        /// Strips the customization directory prefix only when Path starts with it (ordinal,
        /// case-sensitive) and is longer than it; otherwise the full path is returned unchanged.
        /// </summary>
        public string RelativePath // file path relative to rendavo customization directory
        {
            get
            {
                if (Path.StartsWith(Paths.Customization, StringComparison.Ordinal) &&
                    Path.Length > Paths.Customization.Length)
                {
                    return Path.Substring(Paths.Customization.Length);
                }

                return Path;
            }
        }

        public SafeXmlDocument()
        {
            // With no resolver, external DTDs and entities referenced by loaded files are not
            // fetched.
            XmlResolver = null;
        }

        /// <summary>
        /// Path prefers the load path over the last save path, so a loaded document is written back
        /// to where it was read from.
        /// </summary>
        public void Save() // to lastly set path
        {
            Save(Path);
        }

        public override void Save(string path)
        {
            // Only lastSavePath is updated here. After a document loaded from file a is saved to
            // file b, Path still returns a.
            lastSavePath = path;
            File.WriteAllText(path, this.OuterXmlIndented(), Encoding.UTF8);
        }

        public override void Load(string path)
        {
            // The path is recorded before reading, so it is set even if opening or parsing then
            // throws.
            this.path = path;
            // FileShare.Read lets other readers open the file during the load but keeps writers
            // out. The using block closes the stream once the stream overload has parsed it.
            using (var xFileStream = File.Open(path, System.IO.FileMode.Open,
                       System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                Load(xFileStream);
            }
        }
    }
}
