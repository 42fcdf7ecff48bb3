// Stand-in for Microsoft.Office.Interop.Outlook.Explorers (the stand-in has no open Outlook windows).
namespace Microsoft.Office.Interop.Outlook
{
    public class Explorers
    {
        public int Count => 0;
    }
}
