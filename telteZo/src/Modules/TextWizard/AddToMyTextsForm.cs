/*
 * Takes the text of the current PowerPoint selection and stores it as a named snippet, with
 * optional font settings, in the XML document passed to the constructor. The constructor sets the
 * localized captions. When the form is shown, the group combo is filled from the document's set
 * elements, and the text, font name, size and style fields are read from the selection. Add checks
 * the name, group and text, then AddText appends the snippet to the chosen group or to a newly
 * created one and saves the whole document to disk. Each checkbox enables its font editors and
 * decides which font attributes are written.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.TextWizard;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Drawing.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;
using System.Globalization;


namespace telteZo.Modules.TextWizard
{
	public partial class AddToMyTextsForm : XtraForm
	{
		/// <summary>
		/// This is the caller's document, changed in place. New ids, groups and snippets all land
		/// in it, so the caller sees them without reloading.
		/// </summary>
		private SafeXmlDocument xMyTexts;

		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TextWizard.AddToMyTextsForm));


		public AddToMyTextsForm(SafeXmlDocument xMyTexts)
		{
			this.InitializeComponent();

			this.Logo.Image = UiHelpers.GetLogo(this.Handle, false);

			this.xMyTexts = xMyTexts;

			this.Heading.Text = resources.GetString("AddToMyTextsForm_Heading");
			this.NameLabel.Text = resources.GetString("AddToMyTextsForm_NameLabel");
			this.TextLabel.Text = resources.GetString("TextLabel_Text");
			this.GroupLabel.Text = resources.GetString("AddToMyTextsForm_GroupLabel");
			this.Bold.Text = resources.GetString("AddToMyTextsForm_Bold");
			this.Italic.Text = resources.GetString("AddToMyTextsForm_Italic");
			this.Underline.Text = resources.GetString("AddToMyTextsForm_Underline");

			this.OkButton.Text = resources.GetString("OkButton_Text");
			this.CloseButton.Text = resources.GetString("CloseButton_Text");
			// Widths are recomputed after the localized captions are set so that longer
			// translations fit, with 10 px beyond the best size. The right-to-left panel keeps
			// both buttons aligned to the right edge.
			this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
			this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;
		}


		private void AddToMyTextsForm_Shown(object sender, EventArgs e)
		{
			// Fontauswahl befüllen 

			this.FontName.Properties.Items.Add("Aptos");
			this.FontName.Properties.Sorted = true;

			foreach (double ps in new double[] { 8, 9, 10, 10.5, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 44, 48, 54, 60, 66, 72, 80, 88, 96 })
			{
				this.FontSize.Properties.Items.Add(ps.ToString());
			}

			// Alle vorhandenen Gruppen suchen

			try
			{
				// Any failure while reading groups is swallowed and keeps the items added so far.
				// If none were added, the default group below takes over.
				foreach (XmlElement xGroup in xMyTexts.SelectNodes("/rendavo/set"))
				{
					string gName = xGroup.GetAttributeInCurrentCulture("name");
					string gId = xGroup.GetAttribute("id");

					// Sets with a blank name are skipped and cannot be chosen.
					if (!String.IsNullOrWhiteSpace(gName))
					{
						// A group without an id gets a new GUID written into the document so that
						// AddText can find it by id. This change only reaches disk if a snippet is
						// then saved.
						if (String.IsNullOrWhiteSpace(gId))
						{
							gId = Guid.NewGuid().ToString();
							xGroup.SetAttribute("id", gId);
						}

						this.GroupEdit.Properties.Items.Add(new GroupItem(gName, gId));
					}
				}
			}
			catch
			{ }

			if (this.GroupEdit.Properties.Items.Count == 0)
			{
				// The default is added as a plain string, not a GroupItem, so AddText treats it
				// like a typed name and creates a new set for it.
				this.GroupEdit.Properties.Items.Add(resources.GetString("AddToMyTextsForm_DefaultGroupName"));
				this.GroupEdit.SelectedIndex = 0;
			}
			else if (this.GroupEdit.Properties.Items.Count == 1)
			{
				this.GroupEdit.SelectedIndex = 0;
			}

			// Selected-Text auslesen

			this.NameEdit.Focus();

			DocumentWindow oDoc = PowerPointHelpers.PptApp.ActiveWindow;
			Selection oSel = oDoc.Selection;
			TextRange oText = oSel.TextRange;
			// Only the first character's font is read. For a selection with mixed formatting, the
			// fields show that character's format.
			TextRange oCharacters = oText.Characters(1);
			Microsoft.Office.Interop.PowerPoint.Font oFont = oCharacters.Font;

			this.TextMemo.Text = oText.Text;
			this.FontName.EditValue = oFont.Name;
			this.FontSize.EditValue = oFont.Size.ToString();
			this.Bold.Checked = oFont.Bold == MsoTriState.msoTrue;
			this.Italic.Checked = oFont.Italic == MsoTriState.msoTrue;
			this.Underline.Checked = oFont.Underline == MsoTriState.msoTrue;

			// The COM objects are released in the reverse order they were obtained, innermost
			// first.
			Marshal.ReleaseComObject(oFont);
			Marshal.ReleaseComObject(oCharacters);
			Marshal.ReleaseComObject(oText);
			Marshal.ReleaseComObject(oSel);
			Marshal.ReleaseComObject(oDoc);
		}


		private void CloseButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}


		private void OkButton_Click(object sender, EventArgs e)
		{
			// The trimmed name is written back, so both the check and the stored name ignore
			// surrounding spaces.
			this.NameEdit.Text = this.NameEdit.Text.Trim();

			if (this.NameEdit.Text.Length == 0)
			{
				UiHelpers.ShowWarning(resources.GetString("AddToMyTextsForm_EmptyNameWarning"), FormLocation.NearCursor);
				return;
			}

			if (String.IsNullOrWhiteSpace(this.GroupEdit.Text))
			{
				UiHelpers.ShowWarning(resources.GetString("AddToMyTextsForm_NoGroupWarning"), FormLocation.NearCursor);
				return;
			}

			if (String.IsNullOrWhiteSpace(this.TextMemo.Text))
			{
				UiHelpers.ShowWarning(resources.GetString("AddToMyTextsForm_NoTextWarning"), FormLocation.NearCursor);
				return;
			}

			this.AddText();

			// The dialog closes only after a successful add. Each warning above returns and leaves
			// the form open for correction.
			this.Close();
		}


		private void AddText()
		{
			XmlElement xGroup;
			// A GroupItem means an existing set chosen from the list. Anything else is text typed
			// into the combo, which becomes a new set.
			if (GroupEdit.SelectedItem is GroupItem)
			{
				GroupItem group = (GroupItem)this.GroupEdit.SelectedItem;
				// The id comes from the attribute read or assigned when the form was shown, so it
				// matches that set.
				xGroup = (XmlElement)this.xMyTexts.SelectSingleNode(String.Format("/rendavo/set[@id='{0}']", group.Id));
			}
			else
			{
				xGroup = this.xMyTexts.CreateElement("set");
				xGroup.SetAttributeInCurrentCulture("name", this.GroupEdit.Text.Trim());
				xGroup.SetAttribute("id", Guid.NewGuid().ToString());
				xMyTexts.DocumentElement.AppendChild(xGroup);
			}


			string snippetId = Guid.NewGuid().ToString();

			XmlElement xSnippet = this.xMyTexts.CreateElement("snippet");
			xSnippet.SetAttributeInCurrentCulture("name", this.NameEdit.Text);
			xSnippet.SetAttribute("id", snippetId);
			xSnippet.InnerText = this.TextMemo.Text;

			if (SaveFontName.Checked)
			{
				xSnippet.SetAttribute("fontName", this.FontName.EditValue.ToString());
			}

			if (SaveFontSize.Checked && float.TryParse(this.FontSize.EditValue?.ToString(), out float fontSize))
			{
				// The size is parsed in the current culture, matching how the combo items were
				// formatted, and stored invariant so the file reads the same on any machine; for
				// example, "10,5" under German settings is written as "10.5". A typed size that is
				// no number is left out, as the manage dialog does.
				xSnippet.SetAttribute("fontSize", fontSize.ToString(CultureInfo.InvariantCulture));
			}

			if (SaveFontDecoration.Checked)
			{
				// Style flags are stored as "1" or "0". All three are written together whenever
				// decoration saving is on.
				xSnippet.SetAttribute("fontBold", this.Bold.Checked ? "1" : "0");
				xSnippet.SetAttribute("fontItalic", this.Italic.Checked ? "1" : "0");
				xSnippet.SetAttribute("fontUnderline", this.Underline.Checked ? "1" : "0");
			}

			xGroup.AppendChild(xSnippet);

			// Each add writes the full document, including any group ids assigned when the form
			// was shown.
			this.xMyTexts.Save(TextWizard.MyTextsXmlPath);
		}


		private void SaveFontName_CheckedChanged(object sender, EventArgs e)
		{
			// The designer starts these editors disabled. Only a checked box makes its value
			// editable and stored.
			this.FontName.Enabled = this.SaveFontName.Checked;
		}

		private void SaveFontSize_CheckedChanged(object sender, EventArgs e)
		{
			this.FontSize.Enabled = this.SaveFontSize.Checked;
		}

		private void SaveFontDecoration_CheckedChanged(object sender, EventArgs e)
		{
			this.Bold.Enabled = this.SaveFontDecoration.Checked;
			this.Italic.Enabled = this.SaveFontDecoration.Checked;
			this.Underline.Enabled = this.SaveFontDecoration.Checked;
		}


		/// <summary>
		/// Pairs a group's display name with its id. ToString supplies the text the combo shows,
		/// while AddText uses the id to look up the set.
		/// </summary>
		private class GroupItem
		{
			public string Id { get; private set; }
			public string Name { get; private set; }

			public GroupItem(string name, string id)
			{
				this.Id = id;
				this.Name = name;
			}

			public override string ToString()
			{
				return this.Name;
			}
		}
	}
}
