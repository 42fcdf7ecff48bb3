/*
 * A modal dialog for entering or changing a named custom prompt, plus the tree node type that
 * pairs such a name and prompt with an XML element. The caller sets ListEntryText and PromptText
 * before showing the form, and Load copies them into the editors. Only OK copies the edited text
 * back, so after Cancel the properties keep their earlier values. PromptTreeItem writes Name and
 * Prompt changes through to its XML element when one is attached.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources;

namespace telteZo.Modules.AIWizard
{
    public partial class EditPromptForm : DevExpress.XtraEditors.XtraForm
    {

        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.AIWizard.EditPromptForm));

        public enum EditMode
        {
            New,
            Change
        }

        string listEntryText = string.Empty;
        string promptText = string.Empty;

        /// <summary>
        /// The mode only chooses the heading and window title. InitializeComponent must run first
        /// because it creates the controls whose designer texts are then replaced by resource
        /// texts.
        /// </summary>
        public EditPromptForm(EditMode mode)
        {
            InitializeComponent();

            if (mode == EditMode.New)
            {
                HeadingLabel.Text = resources.GetString("HeadingLabelNew_Text");
                Text = resources.GetString("EditPromptFormNew_Text");
            }
            else
            {
                HeadingLabel.Text = resources.GetString("HeadingLabelChange_Text");
                Text = resources.GetString("EditPromptFormChange_Text");
            }
            // Reading Handle here forces the window handle to be created before the form is shown.
            Logo.Image = UiHelpers.GetLogo(Handle, false);

            //
            // Set texts from resource files
            //

            ListEntryLabel.Text = resources.GetString("ListEntryLabel_Text");

            ListEntryTextEdit.ToolTip = resources.GetString("ListEntryEdit_ToolTipText");
            ListEntryTextEdit.Properties.NullValuePrompt = resources.GetString("ListEntryEdit_Default");
            ListEntryTextEdit.Properties.NullValuePromptShowForEmptyValue = true;

            PromptTextLabel.Text = resources.GetString("PromptTextLabel_Text");

            PromptTextEdit.ToolTip = resources.GetString("PromptTextEdit_ToolTipText");
            PromptTextEdit.Properties.NullValuePrompt = resources.GetString("PromptTextEdit_Default");
            PromptTextEdit.Properties.NullValuePromptShowForEmptyValue = true;

            OKButton.Text = resources.GetString("OKButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");
        }

        /// <summary>
        /// Set before showing to prefill the editor; read after closing to get the entered name. It
        /// is not bound to the editor, so edits made while the dialog is open appear here only
        /// after OK.
        /// </summary>
        public string ListEntryText
        {
            get
            {
                return listEntryText;
            }
            set
            {
                listEntryText = value;
            }
        }

        public string PromptText
        {
            get
            {
                return promptText;
            }
            set
            {
                promptText = value;
            }
        }

        /// <summary>
        /// Runs on Load, so values assigned to the properties after construction but before showing
        /// still reach the editors; the check then starts OK disabled if either value is blank.
        /// </summary>
        private void EditCustomPromptForm_Load(object sender, EventArgs e)
        {
            ListEntryTextEdit.Text = listEntryText;
            PromptTextEdit.Text = promptText;
            EnableOKButton();
        }

        private void EnableOKButton()
        {
            // Both fields must contain non-whitespace; a name of two spaces leaves OK disabled
            // whatever the prompt holds.
            OKButton.Enabled = !String.IsNullOrWhiteSpace(ListEntryTextEdit.Text) && !String.IsNullOrWhiteSpace(PromptTextEdit.Text);
        }

        private void PromptTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            EnableOKButton();
        }

        private void ListEntryTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            EnableOKButton();
        }

        /// <summary>
        /// The designer gives this button DialogResult Cancel, so the caller sees Cancel and the
        /// backing fields stay unchanged.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the editor text into the backing fields before closing; the designer gives this
        /// button DialogResult OK, which is what the caller receives.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            listEntryText = ListEntryTextEdit.Text;
            promptText = PromptTextEdit.Text;
            Close();
        }
    }
    /// <summary>
    /// A node of the prompt tree; its type marks it as one of the two top groups, a folder or a
    /// prompt.
    /// </summary>
    internal class PromptTreeItem
    {
        private string name = string.Empty;
        private string prompt = string.Empty;
        private PromptTreeItemType promptTreeItemType = PromptTreeItemType.Prompt;
        /// <summary>
        /// When set, the Name and Prompt setters mirror their values into this element's name and
        /// prompt attributes through the culture-aware helper; when null, changes stay in the
        /// fields only.
        /// </summary>
        private System.Xml.XmlElement xPromptElement = null;

        public string Name
        {
            get { return name; }
            set 
            { 
                name = value;
                if (this.xPromptElement != null) telteZo.Helpers.XmlHelpers.SetAttributeInCurrentCulture(this.xPromptElement, "name", value);
            }
        }

        public string Prompt
        {
            get { return prompt; }
            set 
            { 
                prompt = value;
                if (this.xPromptElement != null) telteZo.Helpers.XmlHelpers.SetAttributeInCurrentCulture(this.xPromptElement, "prompt", value);
            }
        }

        public PromptTreeItemType PromptTreeItemType
        {
            get { return promptTreeItemType; }
            set { promptTreeItemType = value; }
        }

        public System.Xml.XmlElement XmlPromptElement
        {
            get { return xPromptElement; }
            set { xPromptElement = value; }
        }

        public bool IsPredefinedPromptsGroup { get { return PromptTreeItemType == PromptTreeItemType.PredefinedPromptsGroup; } }
        public bool IsUsersPromptsGroup { get { return PromptTreeItemType == PromptTreeItemType.UsersPromptsGroup; } }
        public bool IsFolder { get { return PromptTreeItemType == PromptTreeItemType.Folder; } }
        public bool IsPrompt { get { return PromptTreeItemType == PromptTreeItemType.Prompt; } }

        /// <summary>
        /// Creates an item with no XML element, so later edits are kept only in its fields.
        /// </summary>
        public PromptTreeItem(string name, PromptTreeItemType type)
        {
            this.name = name;
            promptTreeItemType = type;
        }

        /// <summary>
        /// Reads the name for every type but the prompt only for Prompt items, so folders and
        /// groups keep an empty prompt. The fields are assigned directly, so construction writes
        /// nothing back to the element.
        /// </summary>
        public PromptTreeItem(System.Xml.XmlElement xPromptElement, PromptTreeItemType type)
        {
            this.xPromptElement = xPromptElement;
            this.name = telteZo.Helpers.XmlHelpers.GetAttributeInCurrentCulture(xPromptElement, "name");

            promptTreeItemType = type;
            if (type == PromptTreeItemType.Prompt) prompt = telteZo.Helpers.XmlHelpers.GetAttributeInCurrentCulture(xPromptElement, "prompt");
        }

        public override string ToString()
        {
            // Falls back to the type name when Name is null.
            return Name ?? base.ToString();
        }
    }

}
