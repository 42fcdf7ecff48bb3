// Stand-in for Microsoft.Office.Interop.Outlook.MailItem.
namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        public string Subject { get; set; } = "";
        public string To { get; set; } = "";
        public string Body { get; set; } = "";
        public Attachments Attachments { get; } = new Attachments();

        public void Display(object Modal = null) => Application.Displayed.Add(this);
    }
}
