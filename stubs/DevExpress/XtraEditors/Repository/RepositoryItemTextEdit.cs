// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit: the settings of a TextEdit.
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;
        private bool useSystemPasswordChar;
        private char passwordChar;

        public MaskProperties Mask { get; } = new MaskProperties();
        public DevExpress.Utils.DefaultBoolean AllowNullInput { get; set; }
        public DevExpress.Utils.FormatInfo DisplayFormat { get; } = new DevExpress.Utils.FormatInfo();
        public DevExpress.Utils.FormatInfo EditFormat { get; } = new DevExpress.Utils.FormatInfo();
        /// <summary>
        /// TextEdit here ignores the delay and firing mode; DevExpress in Buffered mode delays
        /// EditValueChanged.
        /// </summary>
        public int EditValueChangedDelay { get; set; }
        public DevExpress.XtraEditors.Controls.EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }

        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; OnPropertiesChanged(); }
        }

        public bool UseSystemPasswordChar
        {
            get { return useSystemPasswordChar; }
            set { useSystemPasswordChar = value; OnPropertiesChanged(); }
        }

        public char PasswordChar
        {
            get { return passwordChar; }
            set { passwordChar = value; OnPropertiesChanged(); }
        }
    }
}
