// Stand-in for Microsoft.Office.Interop.Outlook.Attachments: the attached file paths; a missing file fails as Outlook does.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Attachments
    {
        public List<string> Paths { get; } = new List<string>();

        public int Count => Paths.Count;

        public object Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            string path = (string)Source;
            if (!System.IO.File.Exists(path))
                throw new System.Runtime.InteropServices.COMException("Cannot find this file: " + path, unchecked((int)0x80004005));
            Paths.Add(path);
            return path;
        }
    }
}
