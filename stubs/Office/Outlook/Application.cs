// Stand-in for Microsoft.Office.Interop.Outlook.Application: creates mail items in memory; items shown with Display are
// kept in Displayed so a caller can see what would have opened.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        /// <summary>Every mail item or folder shown by Display, oldest first.</summary>
        public static List<object> Displayed { get; } = new List<object>();

        public Explorers Explorers { get; } = new Explorers();
        public NameSpace Session { get; } = new NameSpace();

        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType != OlItemType.olMailItem)
                throw new System.Runtime.InteropServices.COMException("CreateItem: item type not supported", unchecked((int)0x80004001));
            return new MailItem();
        }

        /// <summary>A mail item from a template; the stand-in reads the template file's text as the body.</summary>
        public object CreateItemFromTemplate(string TemplatePath, object InFolder = null)
        {
            if (!System.IO.File.Exists(TemplatePath))
                throw new System.Runtime.InteropServices.COMException("Cannot open file: " + TemplatePath, unchecked((int)0x80004005));
            return new MailItem { Body = System.IO.File.ReadAllText(TemplatePath) };
        }
    }
}
