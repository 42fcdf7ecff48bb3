/*
 * Dialog that lets the user pick Ctrl, Alt and Shift plus one key for a ShortcutItem and store it
 * on that item. The constructor loads localized captions, fills the key list, sizes the controls
 * to their text, then shows the current shortcut through Populate. OK checks the choice, builds a
 * Shortcut of the same kind as the item's, and looks for an equal shortcut in the shared list. On
 * a clash with another command it asks the user, and removes the clashing item on Yes.
 */
using DevExpress.XtraEditors;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Shortcuts {
    public class AssignShortcutItemForm : XtraForm {
        /// <summary>
        /// Static, so every instance shares one manager, read from the AssignShortcutForm resource
        /// type.
        /// </summary>
        static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Shortcuts.AssignShortcutForm));
        /// <summary>
        /// Edited item; its Shortcut is replaced only at the end of a successful OK.
        /// </summary>
        ShortcutItem item;
        /// <summary>
        /// List shared with the caller; a clashing item is removed from it.
        /// </summary>
        BindingList<ShortcutItem> shortcutItems;

        IContainer components;
        FlowLayoutPanel ButtonPanel;
        SimpleButton CloseButton;
        SimpleButton OkButton;
        PictureBox Logo;
        LabelControl Heading;
        ComboBoxAutoWidth KeyEdit;
        FlowLayoutPanel ShortcutPanel;
        CheckEdit CtrlEdit;
        CheckEdit AltEdit;
        CheckEdit ShiftEdit;
        SimpleButton ClearButton;

        public AssignShortcutItemForm(ShortcutItem item, BindingList<ShortcutItem> shortcutItems) {
            InitializeComponent();
            // Reading Handle forces the window handle to be created before the form is shown.
            Logo.Image = UiHelpers.GetLogo(this.Handle);
            this.item = item;
            this.shortcutItems = shortcutItems;

            Text                            = resources.GetString("Form_Text");
            // The item's label fills the {0} slot of the localized heading.
            Heading.Text                    = string.Format(resources.GetString("Heading_Text"), item.Label);
            OkButton.Text                   = resources.GetString("OkButton_Text");
            CloseButton.Text                = resources.GetString("CloseButton_Text");
            ClearButton.Text                = resources.GetString("ClearButton_Text");

            // Modifier captions come from the Shortcut resource class, not from resources.
            CtrlEdit.Text = telteZo.Resources.Shortcuts.Shortcut.Ctrl;
            AltEdit.Text = telteZo.Resources.Shortcuts.Shortcut.Alt;
            ShiftEdit.Text = telteZo.Resources.Shortcuts.Shortcut.Shift;

            // Digit key names are "D0" to "D9"; dropping the first character leaves "0" to "9".
            for (Keys key = Keys.D0; key <= Keys.D9; key++) KeyEdit.Properties.Items.Add(key.ToString().Substring(1));
            // Keys.A to Keys.Z are consecutive, giving 26 letter items; F1 to F12 add 12 more.
            for (Keys key = Keys.A; key <= Keys.Z; key++) KeyEdit.Properties.Items.Add(key.ToString());
            for (Keys key = Keys.F1; key <= Keys.F12; key++) KeyEdit.Properties.Items.Add(key.ToString());
            // These items are stored as shown, and OK passes KeyEdit.Text unchanged to the
            // Shortcut constructor.
            KeyEdit.Properties.Items.Add("+");
            KeyEdit.Properties.Items.Add("-");
            KeyEdit.Properties.Items.Add(".");
            KeyEdit.Properties.Items.Add(",");
            KeyEdit.Properties.Items.Add("←");
            KeyEdit.Properties.Items.Add("→");
            KeyEdit.Properties.Items.Add("↑");
            KeyEdit.Properties.Items.Add("↓");

            // Widths follow the localized captions; OK and Cancel get 10 extra pixels, the rest
            // fit exactly.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            ClearButton.Width = ClearButton.CalcBestSize().Width;
            CtrlEdit.Width = CtrlEdit.CalcBestSize().Width;
            AltEdit.Width = AltEdit.CalcBestSize().Width;
            ShiftEdit.Width = ShiftEdit.CalcBestSize().Width;

            // When the item has no shortcut the editors keep their empty defaults.
            Populate(item.Shortcut);
        }

        /// <summary>
        /// With a null shortcut the editors keep their designer state: unchecked and an empty key.
        /// </summary>
        void Populate(Shortcut shortcut) {
            if (shortcut != null) {
                CtrlEdit.Checked = shortcut.Ctrl;
                AltEdit.Checked = shortcut.Alt;
                ShiftEdit.Checked = shortcut.Shift;
                KeyEdit.Text = shortcut.KeyString;
            }
        }

        void OkButton_Click(object sender, EventArgs e) {
            Shortcut newShortcut;

            // The key box has its text editor disabled, so its text is either empty or one of the
            // listed items; ShowPopup opens that list.
            if (KeyEdit.Text.Length == 0) {
                resources.GetString("OkButton_Key_Missing").ShowInformation(FormLocation.NearCursor);
                KeyEdit.ShowPopup();
                return;
            }

            // A bare key without Ctrl, Alt or Shift is refused.
            if (!CtrlEdit.Checked && !AltEdit.Checked && !ShiftEdit.Checked) {
                resources.GetString("OkButton_CtrlAltShift_Missing").ShowInformation(FormLocation.NearCursor);
                return;
            }

            // Built-in commands are identified by IdMso; others need module, id and tag to be
            // rebuilt.
            if (item.Shortcut.Type == ShortcutType.PPT) {
                newShortcut = new Shortcut(item.Shortcut.IdMso, CtrlEdit.Checked, AltEdit.Checked, ShiftEdit.Checked, KeyEdit.Text);
            } else {
                newShortcut = new Shortcut(item.Shortcut.Module, item.Shortcut.Id, item.Shortcut.Tag, CtrlEdit.Checked, AltEdit.Checked, ShiftEdit.Checked, KeyEdit.Text);
            }

            // A clash is any other item whose shortcut equals the new one; only the first match is
            // considered.
            ShortcutItem existingShortcutItem = shortcutItems.Where(s => newShortcut.Equals(s.Shortcut)).FirstOrDefault();

            // A match here means the new combination is already stored on some item.
            if (existingShortcutItem != null) {
                Shortcut existingShortcut = existingShortcutItem.Shortcut;

                // Reassigning the same combination to the same command is not a clash and needs no
                // question.
                if (existingShortcut.Command != newShortcut.Command) {
                    // The default button is No, so pressing Enter keeps the existing assignment
                    // and leaves the dialog open.
                    if (string.Format(resources.GetString("OkButton_Shortcut_Exists"), existingShortcut.Label, newShortcut.Label).AskQuestion(MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor) == DialogResult.Yes) {
                        // The clashing item is removed from the shared list, not just cleared,
                        // before the new shortcut is stored.
                        shortcutItems.Remove(existingShortcutItem);
                    } else {
                        // Answering No leaves the dialog open and both the item and the list
                        // unchanged.
                        return;
                    }
                }
            }

            // Stored only after every check above has passed.
            item.Shortcut = newShortcut;
            Close();
        }

        /// <summary>
        /// Also reached through Esc, because the form's CancelButton is this button; nothing is
        /// changed.
        /// </summary>
        void CloseButton_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Only resets the editors; the item keeps its shortcut until OK succeeds.
        /// </summary>
        void ClearButton_Click(object sender, EventArgs e) {
            // If OK is pressed after Clear, the empty key is refused, so this button cannot remove
            // a shortcut by itself.
            CtrlEdit.Checked = false;
            AltEdit.Checked = false;
            ShiftEdit.Checked = false;
            KeyEdit.Text = "";

        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the constructor later replaces the captions set here and the Logo
        /// image. AcceptButton makes Enter run OkButton_Click.
        /// </summary>
        void InitializeComponent() {
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.ShortcutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CtrlEdit = new DevExpress.XtraEditors.CheckEdit();
            this.AltEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ShiftEdit = new DevExpress.XtraEditors.CheckEdit();
            this.KeyEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.ClearButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.ShortcutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AltEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShiftEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KeyEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 121);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(352, 23);
            this.ButtonPanel.TabIndex = 10;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(290, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 6;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(180, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 5;
            this.OkButton.Text = "&Assign Shortcut";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Logo
            // 
            this.Logo.Image = telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(10, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 11;
            this.Logo.TabStop = false;
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(52, 10);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(310, 42);
            this.Heading.TabIndex = 12;
            this.Heading.Text = "Please choose a shortcut for this feature. The shortcut will have priority over any built-in shortcut. ";
            // 
            // ShortcutPanel
            // 
            this.ShortcutPanel.BackColor = System.Drawing.Color.Transparent;
            this.ShortcutPanel.Controls.Add(this.CtrlEdit);
            this.ShortcutPanel.Controls.Add(this.AltEdit);
            this.ShortcutPanel.Controls.Add(this.ShiftEdit);
            this.ShortcutPanel.Controls.Add(this.KeyEdit);
            this.ShortcutPanel.Location = new System.Drawing.Point(52, 62);
            this.ShortcutPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ShortcutPanel.Name = "ShortcutPanel";
            this.ShortcutPanel.Size = new System.Drawing.Size(310, 23);
            this.ShortcutPanel.TabIndex = 78;
            // 
            // CtrlEdit
            // 
            this.CtrlEdit.Location = new System.Drawing.Point(0, 0);
            this.CtrlEdit.Margin = new System.Windows.Forms.Padding(0);
            this.CtrlEdit.Name = "CtrlEdit";
            this.CtrlEdit.Properties.Caption = "Ctrl";
            this.CtrlEdit.Size = new System.Drawing.Size(49, 19);
            this.CtrlEdit.TabIndex = 0;
            // 
            // AltEdit
            // 
            this.AltEdit.Location = new System.Drawing.Point(59, 0);
            this.AltEdit.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.AltEdit.Name = "AltEdit";
            this.AltEdit.Properties.Caption = "Alt";
            this.AltEdit.Size = new System.Drawing.Size(49, 19);
            this.AltEdit.TabIndex = 1;
            // 
            // ShiftEdit
            // 
            this.ShiftEdit.Location = new System.Drawing.Point(118, 0);
            this.ShiftEdit.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ShiftEdit.Name = "ShiftEdit";
            this.ShiftEdit.Properties.Caption = "Shift";
            this.ShiftEdit.Size = new System.Drawing.Size(49, 19);
            this.ShiftEdit.TabIndex = 2;
            // 
            // KeyEdit
            // 
            this.KeyEdit.EditValue = "";
            this.KeyEdit.Location = new System.Drawing.Point(177, 0);
            this.KeyEdit.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this.KeyEdit.Name = "KeyEdit";
            this.KeyEdit.Properties.AllowFocused = false;
            this.KeyEdit.Properties.Appearance.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyEdit.Properties.Appearance.Options.UseFont = true;
            this.KeyEdit.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyEdit.Properties.AppearanceDropDown.Options.UseFont = true;
            this.KeyEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.KeyEdit.Properties.DropDownRows = 10;
            this.KeyEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.KeyEdit.Size = new System.Drawing.Size(50, 22);
            this.KeyEdit.TabIndex = 3;
            // 
            // ClearButton
            // 
            this.ClearButton.Location = new System.Drawing.Point(52, 91);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(0);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(100, 20);
            this.ClearButton.TabIndex = 4;
            this.ClearButton.Text = "C&lear";
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // AssignShortcutItemForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(372, 154);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.ShortcutPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ButtonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AssignShortcutItemForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Assign Shortcut";
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ShortcutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CtrlEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AltEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShiftEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KeyEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
