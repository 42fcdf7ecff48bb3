using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Resources;

namespace telteZo.Modules.Navigator
{
    /// <summary>
    /// Asks for the number of the first slide (PageSetup.FirstSlideNumber).
    /// </summary>
    public class SetFirstSlideNumberForm : XtraForm
    {
        /// <summary>
        /// Button captions come from the text input form's resources, not from this dialog's own.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.TextInput));

        private readonly SpinEdit NumberEdit = new SpinEdit { Left = 10, Top = 10, Width = 100 };
        private readonly SimpleButton OkButton = new SimpleButton { Left = 10, Top = 40, DialogResult = DialogResult.OK };
        private readonly SimpleButton CloseButton = new SimpleButton { Left = 100, Top = 40, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// The cast drops any fraction. Minimum and Maximum keep the result within 0..9999.
        /// </summary>
        public int FirstSlideNumber => (int)NumberEdit.Value;

        public SetFirstSlideNumberForm(int firstSlideNumber)
        {
            Text = Resources.Modules.Navigator.Navigator.SetFirstSlideNumber_Label;
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            NumberEdit.Minimum = 0;
            NumberEdit.Maximum = 9999;
            NumberEdit.Value = firstSlideNumber;
            Controls.AddRange(new Control[] { NumberEdit, OkButton, CloseButton });
            // Enter and Escape press these buttons. Their DialogResult closes the dialog with OK
            // or Cancel.
            AcceptButton = OkButton;
            CancelButton = CloseButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(200, 75);
        }
    }
}
