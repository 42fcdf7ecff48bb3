/*
 * The dialog lets the user pick Ctrl, Alt and Shift plus one key for a single command, then
 * registers that choice with the global shortcut manager. The constructor fills the key list,
 * localizes captions and sizes controls to them. Populate then preloads any existing shortcut. OK
 * checks the input and builds a Shortcut from the stored module, id and tag. It registers the
 * shortcut only after the user confirms taking over a combination another command holds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Shortcuts;

namespace telteZo.Shortcuts
{
	/// <summary>
	/// Dialog that assigns a shortcut to one add-in command, identified by module, id and tag, and
	/// asks before taking a combination that another command already uses.
	/// </summary>
	public class AssignShortcutForm : XtraForm
	{
		/// <summary>
		/// Because this field is static, one manager serves every instance of the dialog. It
		/// supplies the title, the heading, the button captions and the validation messages.
		/// </summary>
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Shortcuts.AssignShortcutForm));

		/// <summary>
		/// Module, id and tag identify the command and are passed unchanged into the Shortcut built
		/// on OK.
		/// </summary>
		private string module;
		private string id;
		private string tag;
		/// <summary>
		/// The command's display name fills the heading and the second placeholder of the conflict
		/// question.
		/// </summary>
		private string label;
		private IContainer components;
		private FlowLayoutPanel ButtonPanel;
		private SimpleButton CloseButton;
		private SimpleButton OkButton;
		private PictureBox Logo;
		private LabelControl Heading;
		private telteZo.Controls.ComboBoxAutoWidth KeyEdit;
		private FlowLayoutPanel ShortcutPanel;
		private CheckEdit CtrlEdit;
		private CheckEdit AltEdit;
		private CheckEdit ShiftEdit;
		private SimpleButton ClearButton;

		public AssignShortcutForm(string module, string id, string tag, string label, Shortcut shortcut)
		{
			this.InitializeComponent();

			// Reading Handle creates the window if it does not exist yet. The image it yields
			// replaces the designer's Logo32 image.
			this.Logo.Image = UiHelpers.GetLogo(this.Handle, false);
			this.module = module;
			this.id = id;
			this.tag = tag;
			this.label = label;

			this.Text = resources.GetString("Form_Text");
			this.Heading.Text = string.Format(resources.GetString("Heading_Text"), label);
			this.OkButton.Text = resources.GetString("OkButton_Text");
			this.CloseButton.Text = resources.GetString("CloseButton_Text");
			this.ClearButton.Text = resources.GetString("ClearButton_Text");

			// These captions come from the same resource class that Shortcut uses for its display
			// text.
			this.CtrlEdit.Text = telteZo.Resources.Shortcuts.Shortcut.Ctrl;
			this.AltEdit.Text = telteZo.Resources.Shortcuts.Shortcut.Alt;
			this.ShiftEdit.Text = telteZo.Resources.Shortcuts.Shortcut.Shift;

			// Digit keys are listed without their "D" prefix, so Keys.D5 shows as "5". ParseKey
			// puts the "D" back and KeyToString strips it again, so all three places must stay in
			// step.
			for (Keys key = Keys.D0; key <= Keys.D9; key++)
			{
				this.KeyEdit.Properties.Items.Add(key.ToString().Substring(1));
			}

			// Letters and F1 to F12 are added under their enum names, such as "A" or "F5".
			// ParseKey reads these back with TryParse, and KeyToString returns them unchanged.
			for (Keys key = Keys.A; key <= Keys.Z; key++)
			{
				this.KeyEdit.Properties.Items.Add(key.ToString());
			}

			for (Keys key = Keys.F1; key <= Keys.F12; key++)
			{
				this.KeyEdit.Properties.Items.Add(key.ToString());
			}

			// These symbols must match the special cases in ParseKey and KeyToString exactly.
			// Otherwise a chosen key parses to Keys.None and is not shown when the dialog is
			// reopened.
			this.KeyEdit.Properties.Items.Add("+");
			this.KeyEdit.Properties.Items.Add("-");
			this.KeyEdit.Properties.Items.Add(".");
			this.KeyEdit.Properties.Items.Add(",");
			this.KeyEdit.Properties.Items.Add("←");
			this.KeyEdit.Properties.Items.Add("→");
			this.KeyEdit.Properties.Items.Add("↑");
			this.KeyEdit.Properties.Items.Add("↓");

			// The extra 10 pixels keep the localized captions from touching the button edges.
			this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
			this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;
			this.ClearButton.Width = this.ClearButton.CalcBestSize().Width;
			// The check boxes sit in a left-to-right flow panel, so fitting each one to its
			// caption also shifts KeyEdit along.
			this.CtrlEdit.Width = this.CtrlEdit.CalcBestSize().Width;
			this.AltEdit.Width = this.AltEdit.CalcBestSize().Width;
			this.ShiftEdit.Width = this.ShiftEdit.CalcBestSize().Width;

			// This runs after the key list is filled, so the saved KeyString can match one of its
			// items.
			this.Populate(shortcut);
		}

		/// <summary>
		/// A null shortcut leaves the editors as the designer set them: unchecked, with an empty
		/// key. A saved shortcut whose key parsed to Keys.None also shows an empty key, because
		/// KeyString is then "".
		/// </summary>
		private void Populate(Shortcut shortcut)
		{
			if (shortcut != null)
			{
				this.CtrlEdit.Checked = shortcut.Ctrl;
				this.AltEdit.Checked = shortcut.Alt;
				this.ShiftEdit.Checked = shortcut.Shift;
				this.KeyEdit.Text = shortcut.KeyString;
			}
		}

		/// <summary>
		/// Every failed check and every No answer returns without closing, so the user can change
		/// the choice.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			// The editor does not allow typing, so the text is either empty or one of the listed
			// keys.
			if (this.KeyEdit.Text.Length == 0)
			{
				UiHelpers.ShowInformation(resources.GetString("OkButton_Key_Missing"), FormLocation.NearCursor, false);
				// Opening the list right away lets the user pick the missing key.
				this.KeyEdit.ShowPopup();
				return;
			}

			// A bare key is rejected; at least one of Ctrl, Alt or Shift is required.
			if (!this.CtrlEdit.Checked && !this.AltEdit.Checked && !this.ShiftEdit.Checked)
			{
				UiHelpers.ShowInformation(resources.GetString("OkButton_CtrlAltShift_Missing"), FormLocation.NearCursor, false);
				return;
			}

			// ParseKey turns the chosen text into a key, so "5" becomes Keys.D5 and "←" becomes
			// Keys.Left.
			var shortcut = new Shortcut(this.module, this.id, this.tag, this.CtrlEdit.Checked, this.AltEdit.Checked, this.ShiftEdit.Checked, this.KeyEdit.Text);
			// Shortcut equality compares only the modifiers and the key. This lookup therefore
			// finds whichever command holds the same combination.
			var existing = Globals.ShortcutManager.GetShortcut(shortcut);
			// Re-saving the same command's own combination is not treated as a conflict.
			if (existing != null && existing.Command != shortcut.Command)
			{
				// No is the default button, so pressing Enter keeps the existing assignment.
				if (UiHelpers.AskQuestion(string.Format(resources.GetString("OkButton_Shortcut_Exists"), existing.Label, this.label), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
			}

			// The manager changes only here. Each earlier return leaves it untouched.
			Globals.ShortcutManager.RegisterShortcut(shortcut);

			this.Close();
		}

		/// <summary>
		/// CloseButton is also the form's CancelButton, so pressing Escape reaches this handler.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Clears only the editors; nothing is registered until OK is pressed.
		/// </summary>
		private void ClearButton_Click(object sender, EventArgs e)
		{
			this.CtrlEdit.Checked = false;
			this.AltEdit.Checked = false;
			this.ShiftEdit.Checked = false;
			// With the key text empty, OK refuses to register until a key is picked again.
			this.KeyEdit.Text = "";
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// KeyEdit uses DisableTextEditor, so its text can only be one of the listed items.
		/// StartPosition is Manual, so the dialog opens wherever Location is set.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Heading.Location = new System.Drawing.Point(52, 10);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(310, 42);
			this.Heading.TabIndex = 12;
			this.Heading.Text = "Please choose a shortcut for this feature. The shortcut will have priority over " +
    "any built-in shortcut. ";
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
			// AssignShortcutForm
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
			this.Name = "AssignShortcutForm";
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
