/*
 * Base for Team Elements storage providers, built from a provider XML element. GetProvider picks
 * the subclass from the "type" attribute. Attribute values are resolved through the template whose
 * id matches the provider's templateId, where a template policy flag overrides the location file.
 * Subclasses supply the client and may override the no-op lifecycle hooks;
 * GetServerFoldersAndFiles lists the server contents through that client.
 */
using Alphaleonis.Win32.Filesystem;
using talraNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.ElementWizard.TeamElements.Providers
{
    public abstract class Provider
    {
        private Client client;
        protected abstract Client GetClient();
        /// <summary>
        /// Unless a client was assigned, each read calls GetClient and so gets a new client object.
        /// </summary>
        public Client Client
        {
            get
            {
                return client ?? GetClient();
            }
            set
            {
                client = value;
            }
        }

        public XmlElement Xml { get; set; }

        public TeamElementsLocation TeamElementsLocation { get; private set; }

        /// <summary>
        /// Computed on every read from the "location" attribute; non-http values get environment
        /// variables expanded first.
        /// </summary>
        public string Location
        {
            get
            {
                string location = GetAttribute(Xml, "location");
                if (!location.StartsWith("http", StringComparison.Ordinal))
                {
                    location = Environment.ExpandEnvironmentVariables(location);
                }
                // A value "path|old|new" becomes path with every "old" replaced by "new":
                // "C:\Share\A|Share|Mirror" gives "C:\Mirror\A". Any other number of parts leaves
                // the value unchanged.
                string[] redirect = location.Split('|');
                if (redirect.Length == 3)
                {
                    location = redirect[0].Replace(redirect[1], redirect[2]);
                }
                return location;
            }
           
        }

        public bool NoSync { get; protected set; }

        protected Provider(XmlElement xProvider, TeamElementsLocation teamElementsLocation)
        {
            Xml = xProvider;
            TeamElementsLocation = teamElementsLocation;

            xProvider.GetAttribute("templateId");
        }


        /// <summary>
        /// Returns null for a null element or for a type other than the four listed; matching is
        /// case-sensitive.
        /// </summary>
        public static Provider GetProvider(XmlElement xProvider, TeamElementsLocation teamElementsLocation)
        {
            if (xProvider != null)
            {
                var type = GetAttribute(xProvider, "type");
                switch (type)
                {
                    case "NetworkShare":
                        return new NetworkShareProvider(xProvider, teamElementsLocation);
                    case "SharePoint":
                        return new SharePointProvider(xProvider, teamElementsLocation);
                    case "ThirdPartySync":
                        return new ThirdPartySyncProvider(xProvider, teamElementsLocation);
                    case "OneDrive":
                        return new OneDriveProvider(xProvider, teamElementsLocation);
                }
            }
            return null;
        }

        /// <summary>
        /// Precedence: a template with name+"Policy" equal to "1" wins; otherwise the provider's
        /// own attribute if present; otherwise the template value. Absent attributes read as empty
        /// strings.
        /// </summary>
        public static string GetAttribute(XmlElement xProvider, string name)
        {
            var templateId = xProvider.GetAttribute("templateId");
            XmlElement xTemplate = TeamElementsCore.Templates.FirstOrDefault(x =>x.GetAttribute("id") == templateId);
            string atValue;
            if (xTemplate.GetAttribute(name + "Policy") == "1") // Policy. Ignore value in location file.
            {
                atValue = xTemplate.GetAttribute(name);
            }
            else if (xProvider.HasAttribute(name))
            {
                atValue = xProvider.GetAttribute(name);
            }
            else
            {
                atValue = xTemplate.GetAttribute(name);
            }
            return atValue;
        }

        /// <summary>
        /// Returns false when the paths are equal or one lies inside the other, ignoring case and
        /// trailing separators. Example: "C:\Team\" and "C:\Team\Sub" trim to "C:\Team" and
        /// "C:\Team\Sub"; the remainder "\Sub" starts with a separator, so false. "C:\Team" and
        /// "C:\Teams" leave "s", so true.
        /// </summary>
        public static bool ValidatePath(string pathA, string pathB)
        {
            string otherPath = null;

            pathA = pathA.TrimEnd('\\').TrimEnd('/');
            pathB = pathB.TrimEnd('\\').TrimEnd('/');

            if (pathB.IndexOf(pathA, 0, StringComparison.OrdinalIgnoreCase) == 0)
            {
                otherPath = pathB.Substring(pathA.Length);
            }
            else if (pathA.IndexOf(pathB, 0, StringComparison.OrdinalIgnoreCase) == 0)
            {
                otherPath = pathA.Substring(pathB.Length);
            }

            if (otherPath != null)
            {
                if (otherPath == "" || otherPath.StartsWith("\\") || otherPath.StartsWith("/"))
                {
                    return false;
                }
            }
            return true;
        }

        public string GetAttribute(string name)
        {
            return GetAttribute(Xml, name);
        }

        /// <summary>
        /// Folders include every folder item; files include only those whose relative path contains
        /// a backslash, so files at the top level are excluded. Both results are keyed by relative
        /// path.
        /// </summary>
        public void GetServerFoldersAndFiles(ref List<string> serverFolders, 
            ref Dictionary<string, DateTime> serverFiles, string relativePath = "")
        {
            List<talraNex.Item> items = Client.GetItems(relativePath, true);            
            serverFolders = items.Where(i => i.ItemType == talraNex.ItemType.Folder).Select(i => i.RelativePath).ToList();
            serverFiles = items.Where(i => i.ItemType == talraNex.ItemType.File && i.RelativePath.Contains("\\")).ToDictionary(i => i.RelativePath, i => i.TimeLastModifiedUtc);
        }

        /// <summary>
        /// Lifecycle hooks default to doing nothing; RebuildRequired defaults to false and
        /// IsFileAvailable to true.
        /// </summary>
        public virtual void Initialize()
        {

        }

        public virtual void StartLocationMonitoring()
        {

        }

        public virtual void StopLocationMonitoring()
        {

        }

        public virtual void CreateRebuildFile()
        {
            
        }

        public virtual void DeleteRebuildFile()
        {

        }

        public virtual bool RebuildRequired()
        {
            return false;
        }

        public virtual bool IsFileAvailable(string path)
        {
            return true;
        }
    }
}
