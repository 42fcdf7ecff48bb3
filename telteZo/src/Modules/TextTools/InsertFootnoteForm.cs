/*
 * A one-keystroke dialog. Pressing a digit key stores that digit in FootnoteNumber and hides the
 * form; Escape hides it without changing the number, and any other key is ignored.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using System.Windows.Forms;

namespace telteZo.Modules.TextTools
{
    public partial class InsertFootnoteForm : XtraForm
    {
        private static global::telteZo.Resources.CustomizableResourceManager resources = new global::telteZo.Resources.CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.TextTools.InsertFootnoteForm));

        public int FootnoteNumber { get; private set; }

        public InsertFootnoteForm()
        {
            InitializeComponent();
            // -1 means no digit has been chosen, since a pressed digit is always between 0 and 9.
            FootnoteNumber = -1;
            Logo.Image = UiHelpers.GetLogo(Handle, false);
            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            // The heading is resized to fit its localized text, and the form is widened to leave
            // 10 pixels past the heading's right edge.
            Heading.Width = Heading.CalcBestSize().Width;
            ClientSize = new System.Drawing.Size(Heading.Right + 10, ClientSize.Height);
        }

        private void InsertFootnoteForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A single character parses only if it is one of 0 to 9, so letters, signs and control
            // keys fall through.
            if (int.TryParse(e.KeyChar.ToString(), out int number))
            {
                FootnoteNumber = number;
                Hide();
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                Hide();
            }
        }
    }
}
