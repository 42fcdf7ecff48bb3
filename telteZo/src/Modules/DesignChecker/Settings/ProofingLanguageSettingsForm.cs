/*
 * Lets the user edit a list of proofing language IDs, kept as values/value elements with an lcid
 * attribute under a rule's XML. The constructor localizes captions and fills the grid's combo
 * editor with cultures built from Office language IDs. It then loads rows from the profile rule,
 * falling back to the base rule when the profile has none in range. Rows live in a BindingList of
 * Value objects, each wrapping a Culture and bound to a single grid column. Apply rewrites the
 * profile rule's values from that list, while Cancel or closing the window discards it.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
	public class ProofingLanguageSettingsForm : XtraForm
	{
		#region Properties

		/// <summary>
		/// xRule is only read, as the fallback source; xProfileRule is both read and rewritten.
		/// </summary>
		private XmlElement xRule, xProfileRule;
		/// <summary>
		/// This list is the grid's data source, so rows added through the new-item row and rows
		/// removed by Delete are already in it when WriteValues runs.
		/// </summary>
		private BindingList<Value> values;

		/// <summary>
		/// Static, so every instance of the form shares one resource manager for its captions.
		/// </summary>
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.DesignChecker.Settings.ProofingLanguageSettingsForm));

		private IContainer components;
		private FlowLayoutPanel ButtonPanel;
		private SimpleButton CloseButton;
		private SimpleButton OkButton;
		private PictureBox Logo;
		private LabelControl TitleLabel;
		private DevExpress.XtraGrid.Columns.GridColumn ProofingLanguageColumn;
		private DevExpress.XtraGrid.Views.Grid.GridView ValuesView;
		private DevExpress.XtraGrid.GridControl ValuesGrid;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox ProofingLanguageEdit;

		#endregion
		
		public ProofingLanguageSettingsForm(XmlElement xRule, XmlElement xProfileRule)
		{
			InitializeComponent();
			this.xRule = xRule;
			this.xProfileRule = xProfileRule;

			// Runs after InitializeComponent, so these resource strings replace the captions the
			// designer code sets.
			Text = resources.GetString("Form_Text");
			TitleLabel.Text = resources.GetString("TitleLabel_Text");
			ProofingLanguageColumn.Caption = resources.GetString("ProofingLanguageColumn_Caption");
			CloseButton.Text = resources.GetString("CloseButton_Text");
			OkButton.Text = resources.GetString("OkButton_Text");

			// The buttons are resized after their text is localized, so translated captions fit,
			// with 10 pixels to spare.
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

			var sortedCultures = new List<CultureInfo>();
			// Some Office language IDs have no matching .NET culture, so GetCultureInfo throws for
			// them; those IDs are skipped and left out of the list.
			foreach (int lcid in Enum.GetValues(typeof(Microsoft.Office.Core.MsoLanguageID)))
			{
				try
				{
					var culture = CultureInfo.GetCultureInfo(lcid);
					sortedCultures.Add(culture);
				}
				catch {	}
			}
			// The list is sorted by display name so the drop-down is alphabetical in the UI
			// language.
			sortedCultures = sortedCultures.OrderBy(l => l.DisplayName).ToList();

			foreach (var sortedCulture in sortedCultures)
			{
				// The items are Culture wrappers, so the combo shows each DisplayName and a pick
				// is stored as that object in the bound Culture property.
				ProofingLanguageEdit.Items.Add(new Culture(sortedCulture));
			}
			
			// Rows are loaded last, once the combo items exist.
			ReadValues();			
		}

		#region DataMethods

		private void ReadValues()
		{
			values = new BindingList<Value>();
			ReadValues(xProfileRule);
			// The rule defaults are shown only when the profile has no value in range. Applying
			// then copies them into the profile.
			if (values.Count == 0)
				ReadValues(xRule);
			ValuesGrid.DataSource = values;
		}

		private void ReadValues(XmlElement xElement)
		{
			foreach (XmlElement xValue in xElement.SelectNodes("values/value"))
			{
				int lcid = FileHelpers.ParseInt(xValue.GetAttribute("lcid"), 0);
				// Only IDs in this range are kept. A missing or unparsable attribute parses to 0
				// and is dropped.
				if (lcid >= 1024 && lcid <= 20490)
					values.Add(new Value(lcid));
			}
		}

		private void WriteValues()
		{
			// Values are written only to the profile rule, never to xRule.
			var xValues = (XmlElement)xProfileRule.SelectSingleNode("values");
			// Setting IsEmpty on an existing values element removes its children, so the old
			// entries are replaced rather than appended to; a missing element is created under the
			// profile rule.
			if (xValues == null)
			{
				xValues = xProfileRule.OwnerDocument.CreateElement("values");
				xProfileRule.AppendChild(xValues);
			}
			else xValues.IsEmpty = true;
			foreach (Value value in values)
			{
				var xValue = xValues.OwnerDocument.CreateElement("value");
				// Each row becomes one element, in grid order; for example, a row for English
				// (United States) writes lcid="1033".
				xValue.SetAttribute("lcid", value.Culture.Info.LCID.ToString());
				xValues.AppendChild(xValue);
			}
		}

		#endregion

		#region OtherEvents

		private void OkButton_Click(object sender, EventArgs e)
		{
			// The profile changes only here, so Cancel or closing the window discards the edits.
			WriteValues();
			Close();
		}

        private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ValuesGrid_ProcessGridKey(object sender, KeyEventArgs e)
		{
			var view = (sender as DevExpress.XtraGrid.GridControl).FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
			// Delete removes rows only when no cell editor is open. While editing, the key still
			// deletes text in the combo box.
			if (e.KeyData == Keys.Delete && view.ActiveEditor == null)
			{
				// MultiSelect is on in the view, so every selected row is removed, and Handled
				// stops the grid from processing the key further.
				view.DeleteSelectedRows();
				e.Handled = true;
			}
		}

		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ButtonPanel = new FlowLayoutPanel();
			CloseButton = new SimpleButton();
			OkButton = new SimpleButton();
			Logo = new PictureBox();
			ValuesGrid = new DevExpress.XtraGrid.GridControl();
			ValuesView = new DevExpress.XtraGrid.Views.Grid.GridView();
			ProofingLanguageColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			ProofingLanguageEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			TitleLabel = new LabelControl();
			ButtonPanel.SuspendLayout();
			((ISupportInitialize)Logo).BeginInit();
			((ISupportInitialize)ValuesGrid).BeginInit();
			((ISupportInitialize)ValuesView).BeginInit();
			((ISupportInitialize)ProofingLanguageEdit).BeginInit();
			SuspendLayout();
			// 
			// ButtonPanel
			// 
			ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ButtonPanel.BackColor = Color.Transparent;
			ButtonPanel.Controls.Add(CloseButton);
			ButtonPanel.Controls.Add(OkButton);
			ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
			ButtonPanel.Location = new Point(11, 232);
			ButtonPanel.Margin = new Padding(0, 10, 0, 0);
			ButtonPanel.Name = "ButtonPanel";
			ButtonPanel.Size = new Size(324, 23);
			ButtonPanel.TabIndex = 13;
			// 
			// CloseButton
			// 
			CloseButton.DialogResult = DialogResult.Cancel;
			CloseButton.Location = new Point(262, 0);
			CloseButton.Margin = new Padding(10, 0, 0, 0);
			CloseButton.Name = "CloseButton";
			CloseButton.Size = new Size(62, 23);
			CloseButton.TabIndex = 8;
			CloseButton.Text = "&Cancel";
			CloseButton.Click += new EventHandler(CloseButton_Click);
			// 
			// OkButton
			// 
			OkButton.Location = new Point(152, 0);
			OkButton.Margin = new Padding(10, 0, 0, 0);
			OkButton.Name = "OkButton";
			OkButton.Size = new Size(100, 23);
			OkButton.TabIndex = 7;
			OkButton.Text = "&Apply";
			OkButton.Click += new EventHandler(OkButton_Click);
			// 
			// Logo
			// 
			Logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			Logo.Image = global::telteZo.Properties.Resources.Logo32;
			Logo.Location = new Point(302, 10);
			Logo.Margin = new Padding(0);
			Logo.Name = "Logo";
			Logo.Size = new Size(32, 32);
			Logo.SizeMode = PictureBoxSizeMode.StretchImage;
			Logo.TabIndex = 45;
			Logo.TabStop = false;
			// 
			// ValuesGrid
			// 
			ValuesGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ValuesGrid.Location = new Point(10, 54);
			ValuesGrid.MainView = ValuesView;
			ValuesGrid.Margin = new Padding(0);
			ValuesGrid.Name = "ValuesGrid";
			ValuesGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { ProofingLanguageEdit });
			ValuesGrid.Size = new Size(325, 168);
			ValuesGrid.TabIndex = 46;
			ValuesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ValuesView });
			ValuesGrid.ProcessGridKey += new KeyEventHandler(ValuesGrid_ProcessGridKey);
			// 
			// ValuesView
			// 
			ValuesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { ProofingLanguageColumn });
			ValuesView.GridControl = ValuesGrid;
			ValuesView.Name = "ValuesView";
			ValuesView.OptionsSelection.MultiSelect = true;
			ValuesView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			ValuesView.OptionsView.ShowGroupPanel = false;
			// 
			// ProofingLanguageColumn
			// 
			ProofingLanguageColumn.AppearanceCell.Options.UseTextOptions = true;
			ProofingLanguageColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			ProofingLanguageColumn.Caption = "Proofing Language";
			ProofingLanguageColumn.ColumnEdit = ProofingLanguageEdit;
			ProofingLanguageColumn.FieldName = "Culture";
			ProofingLanguageColumn.Name = "ProofingLanguageColumn";
			ProofingLanguageColumn.OptionsFilter.AllowFilter = false;
			ProofingLanguageColumn.Visible = true;
			ProofingLanguageColumn.VisibleIndex = 0;
			// 
			// ProofingLanguageEdit
			// 
			ProofingLanguageEdit.Appearance.Options.UseTextOptions = true;
			ProofingLanguageEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			ProofingLanguageEdit.AutoHeight = false;
			ProofingLanguageEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			ProofingLanguageEdit.DropDownRows = 8;
			ProofingLanguageEdit.Name = "ProofingLanguageEdit";
			// 
			// TitleLabel
			// 
			TitleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			TitleLabel.Appearance.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			TitleLabel.Appearance.ForeColor = Color.FromArgb(192, 42, 38);
			TitleLabel.AutoSizeMode = LabelAutoSizeMode.None;
			TitleLabel.Location = new Point(10, 10);
			TitleLabel.Name = "TitleLabel";
			TitleLabel.Size = new Size(289, 32);
			TitleLabel.TabIndex = 47;
			TitleLabel.Text = "Allowed Proofing Languages";
			// 
			// ProofingLanguageSettingsForm
			// 
			AcceptButton = OkButton;
			Appearance.BackColor = Color.White;
			Appearance.Options.UseBackColor = true;
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			CancelButton = CloseButton;
			ClientSize = new Size(345, 265);
			Controls.Add(TitleLabel);
			Controls.Add(ValuesGrid);
			Controls.Add(Logo);
			Controls.Add(ButtonPanel);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MaximizeBox = false;
			Name = "ProofingLanguageSettingsForm";
			Padding = new Padding(10);
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Rule Settings";
			ButtonPanel.ResumeLayout(false);
			((ISupportInitialize)Logo).EndInit();
			((ISupportInitialize)ValuesGrid).EndInit();
			((ISupportInitialize)ValuesView).EndInit();
			((ISupportInitialize)ProofingLanguageEdit).EndInit();
			ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// One grid row; the column's FieldName "Culture" binds the cell to this row's Culture
		/// property.
		/// </summary>
		private class Value
		{
			public Culture Culture { get; set; }

			public Value(int lcid)
			{
				Culture = new Culture(lcid);
			}

			/// <summary>
			/// The grid's new-item row needs a parameterless constructor. A new row starts with the
			/// current UI culture.
			/// </summary>
			public Value()
			{
				Culture = new Culture();
			}

			public override string ToString()
			{
				return Culture.ToString();
			}
        }

		private class Culture
		{
			public CultureInfo Info { get; set; }

			public Culture()
			{
				Info = UiHelpers.CurrentCulture;
			}

			public Culture(int lcid)
			{
				Info = new CultureInfo(lcid);
			}

			public Culture(CultureInfo info)
			{
				Info = info;
			}

			/// <summary>
			/// This text is what the combo list and the grid cells display.
			/// </summary>
			public override string ToString()
			{
				return Info.DisplayName;
			}
		}
	}
}
