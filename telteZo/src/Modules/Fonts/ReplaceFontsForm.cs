/*
 * Collects a font replacement request: which fonts to look for, what to put in their place, and
 * whether to act on the selection or the whole presentation. The constructor localizes and resizes
 * the controls. It fills the search drop-downs from the supplied combinations and fills the
 * replacement drop-downs from the installed font lists. The radio handlers rebuild the search
 * lists or switch which replacement editors are usable. Choosing a theme font shows or hides the
 * restrict check and resizes the form. After the dialog closes, the caller reads Search, Replace,
 * SelectionOnly and Restrict; the buttons' designer-set DialogResult values give the outcome.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using Settings = telteZo.Core.Settings;

namespace telteZo.Modules.Fonts
{
	public partial class ReplaceFontsForm : XtraForm
	{
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.Fonts.ReplaceFontsForm));

		/// <summary>
		/// Combinations passed in by the caller; each PopulateSearchEdits call filters them by
		/// whether their Selected flag matches the selection radio.
		/// </summary>
		private List<FontCombination> combinations;

		/// <summary>
		/// Client size after the width fit, with its height still including the restrict check row;
		/// ThemeFontEdit_SelectedIndexChanged shrinks from or restores to it.
		/// </summary>
		private Size initialSize;

		/// <summary>
		/// Gets the search font combination.
		/// </summary>
		/// <value>
		/// The search font combination.
		/// </value>
		public FontCombination Search
		{
			get
			{
				// The "all fonts" entry has a null Name, so choosing it puts null into that slot
				// of the combination.
				return new FontCombination(((FontItem) SearchLatinEdit.EditValue).Name,
				                           ((FontItem) SearchEastAsianEdit.EditValue).Name,
				                           ((FontItem) SearchComplexScriptEdit.EditValue).Name,
				                           ThemeFont.None);
			}
		}

		/// <summary>
		/// Gets the replacement font combination.
		/// </summary>
		/// <value>
		/// The replacement font combination.
		/// </value>
		public FontCombination Replace
		{
			get
			{
				// The first entry of each replacement editor is the keep-font item, whose Name is
				// also null.
				if (ThemeFontRadio.Checked)
					return ThemeFontEdit.EditValue as FontCombination;
				else
					return new FontCombination(((FontItem) ReplaceLatinEdit.EditValue).Name,
					                           ((FontItem) ReplaceEastAsianEdit.EditValue).Name,
					                           ((FontItem) ReplaceComplexScriptEdit.EditValue).Name,
					                           ThemeFont.None);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the operation only affects the selected fonts.
		/// </summary>
		/// <value>
		/// <c>true</c> if fonts the affect the selection; otherwise, <c>false</c> if affecting the presentation.
		/// </value>
		public bool SelectionOnly
		{
			get { return SelectionRadio.Checked; }
		}

		/// <summary>
		/// Gets a value indicating a theme font should only replace the same conceptual theme font (head/body).
		/// </summary>
		/// <value>
		/// <c>true</c> if the fonts should be restricted; otherwise, <c>false</c> if a theme font can replace anything;
		/// </value>
		public bool Restrict
		{
			get
			{
				// Index 0 is Auto, so the designer's default true on the hidden check only counts
				// once Headings (1) or Body (2) is chosen.
				return ThemeFontEdit.SelectedIndex > 0 && RestrictCheck.Checked;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReplaceFontsForm"/> class.
		/// </summary>
		/// <param name="combinations">The font combinations.</param>
		public ReplaceFontsForm(List<FontCombination> combinations)
		{
			InitializeComponent();
			this.combinations = combinations;

			// The designer image is replaced by one obtained through the window handle, so this
			// must follow InitializeComponent.
			Logo.Image = UiHelpers.GetLogo(this.Handle, false);

			this.Text = resources.GetString("Form_Text");

			OkButton.Text     = resources.GetString("OkButton_Text");
			CloseButton.Text  = resources.GetString("CloseButton_Text");

			ApplyToLabel.Text              = resources.GetString("ApplyToLabel_Text");
			ReplaceLabel.Text              = resources.GetString("ReplaceLabel_Text");
			SearchLabel.Text               = resources.GetString("SearchLabel_Text");

			SearchLatinLabel.Text          = resources.GetString("LatinLabel_Text");
			SearchEastAsianLabel.Text      = resources.GetString("EastAsianLabel_Text");
			SearchComplexScriptLabel.Text  = resources.GetString("ComplexScriptLabel_Text");

			OtherRadio.Text                = resources.GetString("OtherRadio_Text");
			ThemeFontRadio.Text            = resources.GetString("ThemeFontRadio_Text");
			PresentationRadio.Text         = resources.GetString("PresentationRadio_Text");
			SelectionRadio.Text            = resources.GetString("SelectionRadio_Text");

			ReplaceLatinLabel.Text         = resources.GetString("LatinLabel_Text");
			ReplaceEastAsianLabel.Text     = resources.GetString("EastAsianLabel_Text");
			ReplaceComplexScriptLabel.Text = resources.GetString("ComplexScriptLabel_Text");

			// Widths are recomputed only after the localized captions are set, because the
			// designer captions have different lengths.
			OtherRadio.Width        = OtherRadio.CalcBestSize().Width;
			ThemeFontRadio.Width    = ThemeFontRadio.CalcBestSize().Width;
			PresentationRadio.Width = PresentationRadio.CalcBestSize().Width;
			SelectionRadio.Width    = SelectionRadio.CalcBestSize().Width;

			OkButton.Width     = OkButton.CalcBestSize().Width    + 10;
			CloseButton.Width  = CloseButton.CalcBestSize().Width + 10;

			// The fourth table column (121 px) is left out, so it falls outside the form; e.g.
			// column widths of 70, 120 and 184 give 52 + 374 + 10 = 436.
			this.ClientSize = new Size(Table.Left + Table.GetColumnWidths().Take(3).Sum() + this.Padding.Right, this.ClientSize.Height);
			this.initialSize = this.ClientSize;

			// Selection mode is offered only when at least one combination is marked selected.
			SelectionRadio.Enabled = (combinations.Any(c => c.Selected));

			// The presentation radio is checked at this point, so the lists hold the unselected
			// combinations; index 0 is the "all fonts" item.
			PopulateSearchEdits();
			SearchLatinEdit.SelectedIndex         = 0;
			SearchEastAsianEdit.SelectedIndex     = 0;
			SearchComplexScriptEdit.SelectedIndex = 0;

			ThemeFontEdit.Properties.Items.AddRange(new object[] { FontCombination.Auto, FontCombination.Headings, FontCombination.Body });
			// Moving from no selection to index 0 raises SelectedIndexChanged, which hides the
			// restrict check and shortens the form before it is shown.
			ThemeFontEdit.SelectedIndex = 0;

			var hideThemeFonts = Settings.Read("hideThemeFontsInReplacementDropdowns", false);

			// The null-name item shows as "keep font" and is selected below; with the theme
			// entries shown, the fonts start at index 3, otherwise at index 1.
			ReplaceLatinEdit.Properties.Items.Add(new FontItem((string) null));
			if (!hideThemeFonts)
			{
				ReplaceLatinEdit.Properties.Items.Add(new FontItem(ThemeFont.Headings, "+mj-lt"));
				ReplaceLatinEdit.Properties.Items.Add(new FontItem(ThemeFont.Body, "+mn-lt"));
			}
			foreach (var item in Fonts.LatinFonts)
				ReplaceLatinEdit.Properties.Items.Add(new FontItem(item));
			ReplaceLatinEdit.SelectedIndex = 0;

			ReplaceEastAsianEdit.Properties.Items.Add(new FontItem((string) null));
			if (!hideThemeFonts)
			{
				ReplaceEastAsianEdit.Properties.Items.Add(new FontItem(ThemeFont.Headings, "+mj-ea"));
				ReplaceEastAsianEdit.Properties.Items.Add(new FontItem(ThemeFont.Body, "+mn-ea"));
			}
			foreach (var item in Fonts.EastAsianFonts)
				ReplaceEastAsianEdit.Properties.Items.Add(new FontItem(item));
			ReplaceEastAsianEdit.SelectedIndex = 0;

			ReplaceComplexScriptEdit.Properties.Items.Add(new FontItem((string) null));
			if (!hideThemeFonts)
			{
				ReplaceComplexScriptEdit.Properties.Items.Add(new FontItem(ThemeFont.Headings, "+mj-cs"));
				ReplaceComplexScriptEdit.Properties.Items.Add(new FontItem(ThemeFont.Body, "+mn-cs"));
			}
			foreach (var item in Fonts.ComplexScriptFonts)
				ReplaceComplexScriptEdit.Properties.Items.Add(new FontItem(item));
			ReplaceComplexScriptEdit.SelectedIndex = 0;
		}

		/// <summary>
		/// Each list is rebuilt from scratch: the "all fonts" item first, then one item per
		/// distinct name, with theme fonts first and then alphabetical. For example, unselected
		/// combinations named B, A, B give "all fonts", A, B. The filter reads SelectionRadio, so
		/// the radio must already hold its new state.
		/// </summary>
		private void PopulateSearchEdits()
		{
			SearchLatinEdit.Properties.Items.Clear();
			SearchLatinEdit.Properties.Items.Add(new FontItem());
			foreach (var combination in combinations.Where(c => c.Selected == SelectionRadio.Checked).DistinctBy(c => c.Name).OrderByDescending(c => c.ThemeFont).ThenBy(c => c.Name))
				SearchLatinEdit.Properties.Items.Add(new FontItem(combination.Name));

			SearchEastAsianEdit.Properties.Items.Clear();
			SearchEastAsianEdit.Properties.Items.Add(new FontItem());
			foreach (var combination in combinations.Where(c => c.Selected == SelectionRadio.Checked).DistinctBy(c => c.NameFarEast).OrderByDescending(c => c.ThemeFont).ThenBy(c => c.NameFarEast))
				SearchEastAsianEdit.Properties.Items.Add(new FontItem(combination.NameFarEast));

			SearchComplexScriptEdit.Properties.Items.Clear();
			SearchComplexScriptEdit.Properties.Items.Add(new FontItem());
			foreach (var combination in combinations.Where(c => c.Selected == SelectionRadio.Checked).DistinctBy(c => c.NameComplexScript).OrderByDescending(c => c.ThemeFont).ThenBy(c => c.NameComplexScript))
				SearchComplexScriptEdit.Properties.Items.Add(new FontItem(combination.NameComplexScript));
		}

		/// <summary>
		/// Only closes; the Cancel DialogResult set in the designer is what ShowDialog returns.
		/// </summary>
		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Only closes; the designer-set OK result tells the caller to read the properties.
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The two scope radios share a group, so this runs on every switch between them. Items are
		/// matched by name across the rebuilt lists, so a font present in both scopes stays chosen,
		/// and the null-named "all fonts" item always matches.
		/// </summary>
		private void PresentationRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			var latinItem         = SearchLatinEdit.EditValue         as FontItem;
			var eastAsianItem     = SearchEastAsianEdit.EditValue     as FontItem;
			var complexScriptItem = SearchComplexScriptEdit.EditValue as FontItem;

			PopulateSearchEdits();

			SearchLatinEdit.EditValue         = SearchLatinEdit.Properties.Items.OfType<FontItem>().FirstOrDefault(i => i.Equals(latinItem));
			SearchEastAsianEdit.EditValue     = SearchEastAsianEdit.Properties.Items.OfType<FontItem>().FirstOrDefault(i => i.Equals(eastAsianItem));
			SearchComplexScriptEdit.EditValue = SearchComplexScriptEdit.Properties.Items.OfType<FontItem>().FirstOrDefault(i => i.Equals(complexScriptItem));

			// One message covers any number of slots whose font vanished; each such slot then
			// falls back to "all fonts".
			if ((SearchLatinEdit.EditValue == null || SearchEastAsianEdit.EditValue == null || SearchComplexScriptEdit.EditValue == null))
				UiHelpers.ShowInformation(resources.GetString("SearchChanged_Info"), FormLocation.NearCursor, false);

			if (SearchLatinEdit.EditValue == null)
				SearchLatinEdit.SelectedIndex = 0;

			if (SearchEastAsianEdit.EditValue == null)
				SearchEastAsianEdit.SelectedIndex = 0;

			if (SearchComplexScriptEdit.EditValue == null)
				SearchComplexScriptEdit.SelectedIndex = 0;
		}

		private void ThemeFontRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Wired only to ThemeFontRadio, but it also fires when that radio is unchecked by
			// OtherRadio, so it covers both choices.
			ThemeFontEdit.Enabled             = ThemeFontRadio.Checked;
			ReplaceLatinEdit.Enabled          = OtherRadio.Checked;
			ReplaceEastAsianEdit.Enabled      = OtherRadio.Checked;
			ReplaceComplexScriptEdit.Enabled  = OtherRadio.Checked;
		}

		private void ThemeFontEdit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			var index = ThemeFontEdit.SelectedIndex;

			if (index == 0)
			{
				// With the designer sizes, this removes 19 + 3 + 3 = 25 px, so 384 becomes 359.
				this.ClientSize = new Size(initialSize.Width, initialSize.Height - RestrictCheck.Height - RestrictCheck.Margin.Top - RestrictCheck.Margin.Bottom);
				RestrictCheck.Visible = false;
			}
			else
			{
				RestrictCheck.Visible = true;
				// Index 1 is Headings and 2 is Body, following the AddRange order.
				RestrictCheck.Text = resources.GetString(index == 1 ? "RestrictCheck_Text_Headings" : "RestrictCheck_Text_Body");
				RestrictCheck.Width = RestrictCheck.CalcBestSize().Width;
				this.ClientSize = initialSize;
			}
		}

		/// <summary>
		/// An entry of the font drop-downs.
		/// </summary>
		private class FontItem
		{
			/// <summary>
			/// Null both for the "all fonts" item and for the keep-font item.
			/// </summary>
			public string Name { get; private set; }

			public ThemeFont ThemeFont { get; private set; }

			/// <summary>
			/// Set only by the parameterless constructor, which marks the "all fonts" entry.
			/// </summary>
			public bool All { get; private set; }

			public FontItem()
			{
				All = true;
			}

			public FontItem(ThemeFont themeFont, string name)
			{
				this.ThemeFont = themeFont;
				Name = name;
			}

			public FontItem(string name)
			{
				Name = name;
			}

			public override string ToString()
			{
				if (All)
					return telteZo.Resources.Modules.Fonts.Fonts.AllFonts;

				// The prefix test gives search items built from plain names the same label as the
				// replacement theme entries.
				if (this.ThemeFont == ThemeFont.Headings || (Name != null && Name.StartsWith("+mj-")))
					return telteZo.Resources.Modules.Fonts.Fonts.Headings;

				if (this.ThemeFont == ThemeFont.Body || (Name != null && Name.StartsWith("+mn-")))
					return telteZo.Resources.Modules.Fonts.Fonts.Body;

				// Reached only by a non-"all" item with no name and no theme flag, which is the
				// keep-font entry.
				if (Name == null)
					return telteZo.Resources.Modules.Fonts.Fonts.KeepFont;

				return Name;
			}

			/// <summary>
			/// Only Name is compared, so the theme flag and All are ignored and the two null-named
			/// kinds of item count as equal.
			/// </summary>
			public override bool Equals(object obj)
			{
				var other = obj as FontItem;
				return other != null && Name == other.Name;
			}

			public override int GetHashCode()
			{
				// Built from Name alone, which keeps it consistent with Equals.
				return 539060726 + EqualityComparer<string>.Default.GetHashCode(Name);
			}
		}
	}
}
