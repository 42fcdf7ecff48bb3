/*
 * Edits the text style, size, content and number format of one kind of waterfall label. Initialize
 * reads the label's current properties and the document-wide separator, decimals and magnitude. It
 * fills the five dropdowns from caption lists, shows only the editors that apply and shrinks the
 * bar to fit, then attaches the change handlers. Style, size and content changes go through
 * UpdateControls to the overlay's update method for the label type. Format and scale changes write
 * attributes on the waterfall XML element, then refresh, redraw and reposition the labels. The
 * initialized flag is shared by every change handler, and opening a dropdown disables the
 * surrounding toolstrip until the last one closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.WaterfallWizard;

namespace telteZo.Modules.WaterfallWizard
{

	/// <summary>
	/// Floating toolbar for one kind of chart label. Initialize must run before use: it fills the
	/// dropdowns, shows the editors that apply to the label type and hooks the change handlers that
	/// write into the waterfall XML document.
	/// </summary>
	public class FormatBar : UserControl
	{
		/// <summary>
		/// Static, so every bar reads button texts and content captions from the same resource set.
		/// </summary>
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.WaterfallWizard.WaterfallWizard));
		private WaterfallOverlay WaterfallOverlay;
		private LabelType labelType;
		/// <summary>
		/// Last size sent to the labels. FontEdit_SelectedIndexChanged compares against it so that
		/// picking the size already in use writes nothing.
		/// </summary>
		private float fontSize = 10.0f;
		/// <summary>
		/// The caption lists are looked up by GetPlus, GetFormatAbs, GetFormatPercent and GetScale.
		/// Each dropdown item's Tag holds the same enum value that served as its caption index.
		/// </summary>
		private List<string> plusMenuCaption = new List<string>();
		private List<string> formatAbsMenuCaption = new List<string>();
		private List<string> formatPercentMenuCaption = new List<string>();
		private List<string> scaleMenuCaption = new List<string>();
		/// <summary>
		/// Checked first by every SelectedIndexChanged handler. It is set true only as the last
		/// step of Initialize.
		/// </summary>
		private bool initialized;


		public string TextRes { get; private set; }
		public bool BoldChecked { get; private set; }
		public bool ItalicChecked { get; private set; }
		public bool UnderlineChecked { get; private set; }
		public float FontRes { get; private set; }
		/// <summary>
		/// 1-based index into the content captions, so 1 is the first Plus caption.
		/// </summary>
		public int PlusRes { get; private set; }
		/// <summary>
		/// 1-based index into the value-format captions: 1 to 4 are dot formats with 0 to 3
		/// decimals, and 5 to 8 are the same formats with a comma.
		/// </summary>
		public int FormatResAbs { get; private set; }
		public int FormatResPercent { get; private set; }
		/// <summary>
		/// Used both as the magnitude attribute and, unchanged, as the 0-based index into the scale
		/// captions.
		/// </summary>
		public int ScaleRes { get; private set; }


		/// <summary>
		/// The overlay is kept for every later update call. No label type is known until Initialize
		/// runs.
		/// </summary>
		public FormatBar(WaterfallOverlay waterfallOverlay)
		{
			WaterfallOverlay = waterfallOverlay;
			// Must precede the focus hooks below, because it creates the five editors they attach
			// to.
			InitializeComponent();
			FontEdit.GotFocus += FontEdit_GotFocus;
			PlusEdit.GotFocus += FontEdit_GotFocus;
			FormatValueEdit.GotFocus += FontEdit_GotFocus;
			FormatPercentEdit.GotFocus += FontEdit_GotFocus;
			ScaleEdit.GotFocus += FontEdit_GotFocus;
		}


		/// <summary>
		/// Shared by all five combo boxes despite its name. It hands focus straight to the parent,
		/// so no editor keeps keyboard focus.
		/// </summary>
		private void FontEdit_GotFocus(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				Parent.Focus();
			}
		}


		/// <summary>
		/// Change handlers are attached only after every editor shows its starting value. The bar
		/// height is worked out from the rows that stay visible.
		/// </summary>
		public void Initialize(CurrentTextProperty currentTextProperty, LabelType labelType)
		{
			// While false, the change handlers return at once, so filling the editors below does
			// not write back into the document.
			initialized = false;

			// Raw label markup. The style flags are read from its tags.
			string txRes = currentTextProperty.Text;
			fontSize = currentTextProperty.FontSize;
			// Stored before the dropdowns are filled; GetPlus later turns it into the text shown
			// in PlusEdit.
			PlusRes = currentTextProperty.Plus;

			Bold.Top = 0;
			Italic.Top = 0;
			Underline.Top = 0;

			// Style flags come only from the tags present in the label markup.
			Bold.Checked = txRes.Contains("<b>");
			Italic.Checked = txRes.Contains("<i>");
			Underline.Checked = txRes.Contains("<u>");

			BoldChecked = Bold.Checked;
			ItalicChecked = Italic.Checked;
			UnderlineChecked = Underline.Checked;

			// Legend series labels get no size box. UpdateControls has no branch for them either.
			FontEdit.Visible = (labelType != LabelType.LegendSerie);
			int marginRight = WaterfallHelpers.Zoom(3);
			int comboHeight = WaterfallHelpers.Zoom(21);

			// Starts from the current height and subtracts one row for each row that is hidden
			// below.
			int height = Height;
			// The content row applies only to point and difference-arrow labels.
			bool show = (labelType == LabelType.ChartPoint || labelType == LabelType.DiffArrow);
			PlusEdit.Visible = show;
			if (!show)
			{
				// Without the Plus row the bar loses one combo row of height.
				height -= comboHeight;
			}
			// Value formats apply to these five types, but not to CAGR arrows.
			show = (
				labelType == LabelType.ChartPoint ||
				labelType == LabelType.ChartTotal ||
				labelType == LabelType.DiffArrow ||
				labelType == LabelType.LineValue ||
				labelType == LabelType.AxisValue
			);
			FormatValueEdit.Visible = show;

			// Saved because show is reused for the percent box, and the format row may be dropped
			// only when both boxes are hidden.
			bool show2 = show;
			// The percent box sits right of the value box when that is shown, otherwise flush
			// left.
			int left = (show ? FormatValueEdit.Width + marginRight : 0);

			// Percent formats apply only to labels that can show a percentage: points and both
			// arrow kinds.
			show = (
				labelType == LabelType.ChartPoint ||
				labelType == LabelType.DiffArrow ||
				labelType == LabelType.DiffArrowCagr
			);
			FormatPercentEdit.Left = left;
			FormatPercentEdit.Visible = show;
			// The format row is dropped only when both the value and percent boxes are hidden. If
			// a row is 21 pixels, a 68-pixel bar with both rows dropped becomes 26.
			if (!show && !show2)
			{
				height -= comboHeight;
			}
			// Scale sits on the top row next to the size box, so hiding it never changes the bar
			// height.
			show = (
				labelType == LabelType.ChartPoint ||
				labelType == LabelType.ChartTotal ||
				labelType == LabelType.DiffArrow ||
				labelType == LabelType.DiffArrowCagr ||
				labelType == LabelType.LineValue ||
				labelType == LabelType.AxisValue
			);
			ScaleEdit.Visible = show;

			// Kept for the handlers and UpdateControls, which branch on it.
			this.labelType = labelType;

			Bold.Text = resources.GetString("CheckButton_Bold");
			Italic.Text = resources.GetString("CheckButton_Italic");
			Underline.Text = resources.GetString("CheckButton_Underline");

			// The editor value is set to the float directly, while the items are strings. Both go
			// through Convert.ToSingle when compared.
			PopulateFontEdit(FontEdit);
			FontEdit.EditValue = fontSize;
			// As many rows as items, so the size list opens without a scrollbar.
			FontEdit.Properties.DropDownRows = FontEdit.Properties.Items.Count;

			// These calls must come before the Get lookups below, because those lookups index the
			// lists the calls fill.
			PopulatePlusEdit(PlusEdit);
			PopulateFormatAbsEdit(FormatValueEdit);
			PopulateFormatPercentEdit(FormatPercentEdit);
			PopulateScaleEdit(ScaleEdit);
			ScaleEdit.Properties.DropDownRows = ScaleEdit.Properties.Items.Count;

			// Document-wide settings. Difference arrows replace only the decimals, further down.
			string decimalSeparator = WaterfallOverlay.Waterfall.GetDecimalSeparator();
			string decimalsAbsolute = WaterfallOverlay.Waterfall.GetDecimalAbsolute();
			string decimalsPercent = WaterfallOverlay.Waterfall.GetDecimalsPercent();
			// Used unchanged as the scale caption index; for example, 3 shows "× 10³".
			int magnitude = WaterfallOverlay.Waterfall.GeScale();
			// Skips the first three characters of the stored format and parses the rest. Adding
			// one turns a decimal count into a 1-based caption index, e.g. 2 decimals gives 3,
			// "1,000.00".
			int formatAbs = (FileHelpers.ParseInt(decimalsAbsolute.Substring(3)) + 1);
			// With 0 percent decimals the index becomes 1, "10%".
			int formatPercent = (FileHelpers.ParseInt(decimalsPercent.Substring(3)) + 1);

			// Difference arrows use their own decimals instead of the document-wide ones. The
			// separator offset below still applies.
			if (labelType == LabelType.DiffArrow || labelType == LabelType.DiffArrowCagr)
			{
				formatAbs = currentTextProperty.DecimalsAbsolute;
				formatPercent = currentTextProperty.DecimalsPercent;
			}
			// Comma captions start four places later, so 3 becomes 7: "1.000,00" for values and
			// "10,00%" for percent.
			if (decimalSeparator == ",")
			{
				formatAbs += 4;
				formatPercent += 4;
			}
			// With 1 decimal and a dot separator the index is 2, shown as "1,000.0"; the same with
			// a comma gives 6, "1.000,0".
			FormatValueEdit.Text = GetFormatAbs(formatAbs);
			FormatResAbs = formatAbs;

			PlusEdit.Text = GetPlus(PlusRes);

			FormatPercentEdit.Text = GetFormatPercent(formatPercent);
			FormatResPercent = formatPercent;

			ScaleEdit.Text = GetScale(magnitude);
			ScaleRes = magnitude;

			// Attached only after all starting texts are set, so setting them raises nothing that
			// writes.
			FontEdit.SelectedIndexChanged += FontEdit_SelectedIndexChanged;
			PlusEdit.SelectedIndexChanged += PlusEdit_SelectedIndexChanged;
			FormatValueEdit.SelectedIndexChanged += FormatAbsEdit_SelectedIndexChanged;
			// DrawItem paints divider lines between the groups of entries in the open list.
			FormatValueEdit.Properties.DrawItem += FormatAbsEdit_DrawItem;
			FormatPercentEdit.SelectedIndexChanged += FormatPercentEdit_SelectedIndexChanged;
			FormatPercentEdit.Properties.DrawItem += FormatPercentEdit_DrawItem;
			ScaleEdit.SelectedIndexChanged += ScaleEdit_SelectedIndexChanged;
			ScaleEdit.Properties.DrawItem += ScaleEdit_DrawItem;

			// Applied once, after every visibility choice has adjusted the height.
			Height = height;

			// All five editors share one pair of popup handlers, so the toolstrip stays disabled
			// while any list is open.
			FontEdit.QueryPopUp += FontEdit_QueryPopUp;
			FontEdit.CloseUp += FontEdit_CloseUp;
			ScaleEdit.QueryPopUp += FontEdit_QueryPopUp;
			ScaleEdit.CloseUp += FontEdit_CloseUp;
			FormatValueEdit.QueryPopUp += FontEdit_QueryPopUp;
			FormatValueEdit.CloseUp += FontEdit_CloseUp;
			FormatPercentEdit.QueryPopUp += FontEdit_QueryPopUp;
			FormatPercentEdit.CloseUp += FontEdit_CloseUp;
			PlusEdit.QueryPopUp += FontEdit_QueryPopUp;
			PlusEdit.CloseUp += FontEdit_CloseUp;
			MouseDown += FormatBar_MouseDown;
			// The parent is hooked only if the bar already has one when Initialize runs.
			if (Parent != null)
			{
				Parent.MouseDown += FormatBar_MouseDown;
			}
			initialized = true;
		}


		/// <summary>
		/// True while any of the five lists is open. The CloseUp handler uses it so that the
		/// toolstrip is not re-enabled while another list is still open.
		/// </summary>
		public bool IsPopupOpen()
		{
			return (FontEdit.IsPopupOpen || PlusEdit.IsPopupOpen || FormatValueEdit.IsPopupOpen || FormatPercentEdit.IsPopupOpen || ScaleEdit.IsPopupOpen);
		}


		private void FontEdit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Disables the surrounding toolstrip items while a dropdown is open.
			SetEnabled(Parent, false);
		}


		private void FontEdit_CloseUp(object sender, CloseUpEventArgs e)
		{
			// Re-enables only when no other dropdown of this bar is still open.
			SetEnabled(Parent, !IsPopupOpen());
		}


		/// <summary>
		/// Acts only when the control is a ToolStrip. Plain items are switched directly. For hosted
		/// controls, the strip that owns the item's owner item is switched instead.
		/// </summary>
		private void SetEnabled(Control control, bool enabled)
		{
			if (control == null)
			{
				return;
			}
			System.Windows.Forms.ToolStrip toolStrip = control as System.Windows.Forms.ToolStrip;
			if (toolStrip != null)
			{
				// Host items are not disabled themselves, so the host that carries this bar keeps
				// working while its popup is open.
				foreach (System.Windows.Forms.ToolStripItem item in toolStrip.Items)
				{
					if (!(item is System.Windows.Forms.ToolStripControlHost))
					{
						item.Enabled = enabled;
					}
					else
					{
						// A hosted item without an owner item is left as it is.
						if (item.OwnerItem != null)
						{
							System.Windows.Forms.ToolStrip owner = item.OwnerItem.Owner;
							SetEnabled(owner, enabled);
						}
					}
				}
			}
		}


		/// <summary>
		/// A click on the bar or on its parent closes every open dropdown.
		/// </summary>
		private void FormatBar_MouseDown(object sender, MouseEventArgs e)
		{
			FontEdit.ClosePopup();
			ScaleEdit.ClosePopup();
			FormatValueEdit.ClosePopup();
			FormatPercentEdit.ClosePopup();
			PlusEdit.ClosePopup();
		}


		private void FormatAbsEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			// Row indices are 0-based and follow the enum order the items were added in. The line
			// marks the end of the dot formats.
			if (e.Index == 3)
			{
				e.Graphics.DrawLine(Pens.Gray, new Point(e.Bounds.Left, e.Bounds.Bottom - 1),
					new Point(e.Bounds.Right, e.Bounds.Bottom - 1));
			}
		}


		/// <summary>
		/// Divider under the third row, the last of the three dot percent formats.
		/// </summary>
		private void FormatPercentEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			if (e.Index == 2)
			{
				e.Graphics.DrawLine(Pens.Gray, new Point(e.Bounds.Left, e.Bounds.Bottom - 1),
					new Point(e.Bounds.Right, e.Bounds.Bottom - 1));
			}
		}


		private void ScaleEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			// Dividers under the first and the tenth rows of the scale list.
			if (e.Index == 0 || e.Index == 9)
			{
				e.Graphics.DrawLine(Pens.Gray, new Point(e.Bounds.Left, e.Bounds.Bottom - 1),
					new Point(e.Bounds.Right, e.Bounds.Bottom - 1));
			}
		}


		private void Bold_Click(object sender, EventArgs e)
		{
			// The property is flipped on every click rather than read from the button. Initialize
			// starts both from the same markup tag.
			BoldChecked = !BoldChecked;
			UpdateControls(SelectionProperty.Bold);
		}


		private void Italic_Click(object sender, EventArgs e)
		{
			ItalicChecked = !ItalicChecked;
			UpdateControls(SelectionProperty.Italic);
		}


		private void Underline_Click(object sender, EventArgs e)
		{
			UnderlineChecked = !UnderlineChecked;
			UpdateControls(SelectionProperty.Underline);
		}


		private void FontEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}
			// Convert.ToSingle turns the selected string item, such as "12", into 12f for the
			// comparison.
			if (fontSize == Convert.ToSingle(FontEdit.EditValue))
			{
				return;
			}
			fontSize = Convert.ToSingle(FontEdit.EditValue);
			UpdateControls(SelectionProperty.FontSize);
		}


		private void PopulateFontEdit(ComboBoxEdit dropdown)
		{
			dropdown.Properties.Items.Clear();

			// Ten sizes, so Initialize sets DropDownRows to 10.
			float[] values = {
				7f, 8f, 9f, 10f, 11f, 12f, 14f, 16f, 18f, 20f
			};
			foreach (float t in values)
			{
				dropdown.Properties.Items.Add(t.ToString());
			}
		}


		/// <summary>
		/// Index is 1-based, so values must run from 1 to the number of captions.
		/// </summary>
		private string GetPlus(int i)
		{
			// Any value outside 1 to the caption count throws ArgumentOutOfRangeException from the
			// list indexer.
			return plusMenuCaption[i - 1];
		}


		private void PopulatePlusEdit(ComboBoxEdit dropdown)
		{
			// Six captions in this order. Every PlusLabel value used as an index must lie between
			// 1 and 6.
			plusMenuCaption.Add(resources.GetString("CM_Plus_Abs"));
			plusMenuCaption.Add(resources.GetString("CM_Plus_Proc"));
			plusMenuCaption.Add(resources.GetString("CM_Plus_AbsProc"));
			plusMenuCaption.Add(resources.GetString("CM_Plus_ProcAbs"));
			plusMenuCaption.Add(resources.GetString("CM_Plus_AbsProcWrap"));
			plusMenuCaption.Add(resources.GetString("CM_Plus_ProcAbsWrap"));

			dropdown.Properties.Items.Clear();
			foreach (PlusLabel v in Enum.GetValues(typeof(PlusLabel)))
			{
				// The Tag carries the enum value back to PlusEdit_SelectedIndexChanged, which
				// stores it in PlusRes.
				dropdown.Properties.Items.Add(new ComboBoxItem()
				{
					Text = GetPlus((int)v),
					Tag = (int)v
				});
			}
		}


		private string GetFormatAbs(int i)
		{
			return formatAbsMenuCaption[i - 1];
		}


		private void PopulateFormatAbsEdit(ComboBoxEdit dropdown, int current = -1)
		{
			// Four dot formats with 0 to 3 decimals, then the same four with a comma. This is why
			// Initialize adds 4 for a comma separator.
			formatAbsMenuCaption.Add("1,000");
			formatAbsMenuCaption.Add("1,000.0");
			formatAbsMenuCaption.Add("1,000.00");
			formatAbsMenuCaption.Add("1,000.000");
			formatAbsMenuCaption.Add("1.000");
			formatAbsMenuCaption.Add("1.000,0");
			formatAbsMenuCaption.Add("1.000,00");
			formatAbsMenuCaption.Add("1.000,000");


			dropdown.Properties.Items.Clear();
			foreach (FormatLabel v in Enum.GetValues(typeof(FormatLabel)))
			{
				dropdown.Properties.Items.Add(new ComboBoxItem()
				{
					Text = GetFormatAbs((int)v),
					Tag = (int)v
				});
			}
		}


		private string GetFormatPercent(int i)
		{
			return formatPercentMenuCaption[i - 1];
		}


		private void PopulateFormatPercentEdit(ComboBoxEdit dropdown)
		{
			// The dash at position 4 pads the three dot formats to four entries, so the comma
			// formats start at 5 and the same +4 offset as for values works. For example, 2
			// ("10.0%") becomes 6 ("10,0%").
			formatPercentMenuCaption.Add("10%");
			formatPercentMenuCaption.Add("10.0%");
			formatPercentMenuCaption.Add("10.00%");
			formatPercentMenuCaption.Add("------");
			formatPercentMenuCaption.Add("10%");
			formatPercentMenuCaption.Add("10,0%");
			formatPercentMenuCaption.Add("10,00%");

			dropdown.Properties.Items.Clear();
			foreach (FormatLabelPercent v in Enum.GetValues(typeof(FormatLabelPercent)))
			{
				dropdown.Properties.Items.Add(new ComboBoxItem()
				{
					Text = GetFormatPercent((int)v),
					Tag = (int)v
				});
			}
		}


		/// <summary>
		/// Unlike the other caption lookups, this one is 0-based; the magnitude is used as the
		/// index directly.
		/// </summary>
		private string GetScale(int i)
		{
			// A magnitude outside 0 to 19 throws ArgumentOutOfRangeException.
			return scaleMenuCaption[i];
		}


		private void PopulateScaleEdit(ComboBoxEdit dropdown)
		{
			// Positions 0 to 12 are positive powers of ten, 13 is a dash entry, and 14 to 19 are
			// negative powers.
			scaleMenuCaption.Add("× 10⁰");
			scaleMenuCaption.Add("× 10¹");
			scaleMenuCaption.Add("× 10²");
			scaleMenuCaption.Add("× 10³");
			scaleMenuCaption.Add("× 10⁴");
			scaleMenuCaption.Add("× 10⁵");
			scaleMenuCaption.Add("× 10⁶");
			scaleMenuCaption.Add("× 10⁷");
			scaleMenuCaption.Add("× 10⁸");
			scaleMenuCaption.Add("× 10⁹");
			scaleMenuCaption.Add("× 10¹⁰");
			scaleMenuCaption.Add("× 10¹¹");
			scaleMenuCaption.Add("× 10¹²");
			scaleMenuCaption.Add("----");
			scaleMenuCaption.Add("× 10⁻¹");
			scaleMenuCaption.Add("× 10⁻²");
			scaleMenuCaption.Add("× 10⁻³");
			scaleMenuCaption.Add("× 10⁻⁴");
			scaleMenuCaption.Add("× 10⁻⁵");
			scaleMenuCaption.Add("× 10⁻⁶");

			dropdown.Properties.Items.Clear();
			foreach (ScaleLabel v in Enum.GetValues(typeof(ScaleLabel)))
			{
				dropdown.Properties.Items.Add(new ComboBoxItem()
				{
					Text = GetScale((int)v),
					Tag = (int)v
				});
			}
		}


		/// <summary>
		/// Shared Popup handler. The dropdown window is made topmost so it shows above the chart
		/// overlay. The cast assumes the popup window is a Form.
		/// </summary>
		private void FontEdit_Popup(object sender, EventArgs e)
		{
			((System.Windows.Forms.Form)((DevExpress.Utils.Win.IPopupControl)sender).PopupWindow).TopMost = true;
		}


		private void PlusEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}
			// A selection that is not a ComboBoxItem, or no selection, changes nothing.
			ComboBoxItem item = PlusEdit.SelectedItem as ComboBoxItem;
			if (item != null)
			{
				int n = (int)item.Tag;
				if (PlusRes != n)
				{
					PlusRes = n;
					UpdateControls(SelectionProperty.Plus);
				}
			}
		}


		private void FormatAbsEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}
			ComboBoxItem item = FormatValueEdit.SelectedItem as ComboBoxItem;

			// Picking the current entry again changes nothing.
			if (FormatResAbs == (int)item?.Tag)
			{
				return;
			}
			// For example, picking tag 7 ("1.000,00") makes curSep "," below.
			FormatResAbs = (int)item?.Tag;
			// Indices up to 4 count as dot formats, higher ones as comma formats.
			string curSep = (FormatResAbs <= 4 ? "." : ",");

			// The separator is read from the document rather than from this bar, so a change made
			// from another bar is seen.
			System.Xml.XmlElement waterfall = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
			string sep = waterfall.GetAttribute("decimalSeparator");
			// An empty attribute counts as a dot, so only a switch to a comma writes it. Example:
			// "" with "." leaves it empty, "" with "," writes ",".
			bool update = (sep != "" || curSep == ",") && curSep != sep;
			if (update)
			{
				waterfall.SetAttribute("decimalSeparator", curSep);
			}
			// The separator is document-wide, so a change refreshes labels beyond the selected
			// type.
			if (update || labelType == LabelType.ChartPoint || labelType == LabelType.ChartTotal || labelType == LabelType.AxisValue ||
				labelType == LabelType.DiffArrow || labelType == LabelType.LineValue)
			{
				// These label types share the document-wide decimals. Difference arrows keep their
				// own.
				if (labelType == LabelType.ChartPoint || labelType == LabelType.ChartTotal || labelType == LabelType.AxisValue || labelType == LabelType.LineValue)
				{
					// Decimals are written on the data child element, not on the waterfall element
					// that holds the separator.
					waterfall = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
					((System.Xml.XmlElement)waterfall.SelectSingleNode("data")).SetAttribute("decimalsAbsolute", FormatResAbs.ToString());
				}

				if (labelType == LabelType.DiffArrow)
				{
					// A difference-arrow label applies to both the Level and Total layouts.
					WaterfallOverlay.UpdateDiffArrowsLabelsFormat(LayoutDiffArrow.Level, update, FormatResAbs, FormatResPercent);
					WaterfallOverlay.UpdateDiffArrowsLabelsFormat(LayoutDiffArrow.Total, update, FormatResAbs, FormatResPercent);
				}

				// A difference-arrow change that does not switch the separator leaves point and
				// total labels alone.
				if (update || labelType == LabelType.ChartPoint || labelType == LabelType.ChartTotal || labelType == LabelType.AxisValue || labelType == LabelType.LineValue)
				{
					WaterfallOverlay.UpdatePtLabelsFormat();
					WaterfallOverlay.UpdateTotalLabelsFormat();
				}

				// The chart is redrawn before labels are repositioned, so positions are computed
				// for the new text.
				WaterfallOverlay.NoHighlights();
				WaterfallOverlay.CloseContextMenu();
				WaterfallOverlay.Waterfall.UpdateWaterfall(false, false, false);
				WaterfallOverlay.Waterfall.AutoLabelsPositioning();
			}
		}


		private void FormatPercentEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}
			// Same flow as the value box, but the decimals and refreshes apply to the
			// percent-capable types.
			ComboBoxItem item = FormatPercentEdit.SelectedItem as ComboBoxItem;

			if (FormatResPercent == (int)item?.Tag)
			{
				return;
			}
			FormatResPercent = (int)item?.Tag;
			// Tag 4 is the dash entry, so 1 to 4 count as dot and 5 to 7 as comma. For example, 6
			// ("10,0%") gives ",".
			string curSep = (FormatResPercent <= 4 ? "." : ",");

			System.Xml.XmlElement waterfall = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
			string sep = waterfall.GetAttribute("decimalSeparator");
			bool update = (sep != "" || curSep == ",") && curSep != sep;
			if (update)
			{
				waterfall.SetAttribute("decimalSeparator", curSep);
			}
			// A separator change alone also refreshes point and total labels.
			if (update || labelType == LabelType.ChartPoint || labelType == LabelType.DiffArrow || labelType == LabelType.DiffArrowCagr)
			{
				// Only point labels write the document-wide percent decimals.
				if (labelType == LabelType.ChartPoint)
				{
					// Point labels store their percent decimals on the data child element. Arrow
					// labels keep theirs per layout through UpdateDiffArrowsLabelsFormat.
					waterfall = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
					((System.Xml.XmlElement)waterfall.SelectSingleNode("data")).SetAttribute("decimalsPercent", FormatResPercent.ToString());
				}

				if (labelType == LabelType.DiffArrow || labelType == LabelType.DiffArrowCagr)
				{
					// Level arrows update both their layouts, and CAGR arrows update only the CAGR
					// layout.
					switch (labelType)
					{
						case LabelType.DiffArrow:
							WaterfallOverlay.UpdateDiffArrowsLabelsFormat(LayoutDiffArrow.Level, update, FormatResAbs, FormatResPercent);
							WaterfallOverlay.UpdateDiffArrowsLabelsFormat(LayoutDiffArrow.Total, update, FormatResAbs, FormatResPercent);
							break;
						case LabelType.DiffArrowCagr:
							WaterfallOverlay.UpdateDiffArrowsLabelsFormat(LayoutDiffArrow.Cagr, update, FormatResAbs, FormatResPercent);
							break;
					}
				}

				if (update || labelType == LabelType.ChartPoint)
				{
					WaterfallOverlay.UpdatePtLabelsFormat();
				}
				// Total labels are touched here only when the separator changes.
				if (update)
				{
					WaterfallOverlay.UpdateTotalLabelsFormat();
				}

				// Same closing order as the value handler: highlights and menu are cleared, the
				// chart is redrawn, then labels are repositioned for the new text.
				WaterfallOverlay.NoHighlights();
				WaterfallOverlay.CloseContextMenu();
				WaterfallOverlay.Waterfall.UpdateWaterfall(false, false, false);
				WaterfallOverlay.Waterfall.AutoLabelsPositioning();
			}
		}


		private void ScaleEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}
			ComboBoxItem item = ScaleEdit.SelectedItem as ComboBoxItem;

			if (ScaleRes == (int)item?.Tag)
			{
				return;
			}

			// The new value is stored before the document check, so picking the same scale again
			// returns early above.
			ScaleRes = (int)item?.Tag;
			System.Xml.XmlElement waterfall = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
			// A missing magnitude reads as 0. The document is written and the chart refreshed only
			// on a real change.
			if (FileHelpers.ParseInt(waterfall.GetAttribute("magnitude"), 0) != ScaleRes)
			{
				waterfall.SetAttribute("magnitude", ScaleRes.ToString());

				// Scale changes every number shown, so both point and total labels are refreshed,
				// whatever the label type.
				WaterfallOverlay.UpdatePtLabelsFormat();
				WaterfallOverlay.UpdateTotalLabelsFormat();
				WaterfallOverlay.NoHighlights();
				WaterfallOverlay.CloseContextMenu();
				WaterfallOverlay.Waterfall.UpdateWaterfall(false, false, false);
				WaterfallOverlay.Waterfall.AutoLabelsPositioning();
			}
		}


		/// <summary>
		/// Sends the current style, size and content choice to the labels of the bar's type. The
		/// size is read from the editor on each call. Types without a branch, such as LegendSerie,
		/// change nothing.
		/// </summary>
		private void UpdateControls(SelectionProperty selectionProperty)
		{
			if (labelType == LabelType.ChartPoint)
			{
				// PlusRes is passed only to the point, arrow and line-value branches. The other
				// types have no content row.
				WaterfallOverlay.UpdatePtLabels(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), PlusRes, selectionProperty);
			}
			else
			{
				if (labelType == LabelType.ChartTotal)
				{
					WaterfallOverlay.UpdateTotalLabels(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), selectionProperty);
				}
				else
				{
					if (labelType == LabelType.AxisCategory)
					{
						WaterfallOverlay.UpdateAxisLabels(AxisType.Category, BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), selectionProperty);
					}
					else
					{
						if (labelType == LabelType.AxisValue)
						{
							WaterfallOverlay.UpdateAxisLabels(AxisType.Values, BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), selectionProperty);
						}
						else
						{
							if (labelType == LabelType.DiffArrow)
							{
								// Level arrows update both the Level and Total layouts with the
								// same style, matching the format handlers.
								WaterfallOverlay.UpdateDiffArrowsLabels(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), PlusRes, LayoutDiffArrow.Level, selectionProperty);
								WaterfallOverlay.UpdateDiffArrowsLabels(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), PlusRes, LayoutDiffArrow.Total, selectionProperty);
								// A change of size or content clears highlights, since the label
								// is rebuilt.
								if (selectionProperty == SelectionProperty.FontSize || selectionProperty == SelectionProperty.Plus)
								{
									WaterfallOverlay.NoHighlights();
								}
							}
							else
							{
								if (labelType == LabelType.DiffArrowCagr)
								{
									WaterfallOverlay.UpdateDiffArrowsLabels(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), PlusRes, LayoutDiffArrow.Cagr, selectionProperty);
									if (selectionProperty == SelectionProperty.FontSize || selectionProperty == SelectionProperty.Plus)
									{
										WaterfallOverlay.NoHighlights();
									}
								}
								else
								{
									if (labelType == LabelType.LineValue)
									{
										// Line values go through the difference-arrow path with
										// their own layout.
										WaterfallOverlay.UpdateDiffArrowsLabels(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), PlusRes, LayoutDiffArrow.LineValue, selectionProperty);
										if (selectionProperty == SelectionProperty.FontSize || selectionProperty == SelectionProperty.Plus)
										{
											WaterfallOverlay.NoHighlights();
										}
									}
									else
									{
										if (labelType == LabelType.AxisTitle)
										{
											WaterfallOverlay.UpdateAxisTitle(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), selectionProperty);
										}
										else
										{
											if (labelType == LabelType.Legend)
											{
												WaterfallOverlay.UpdateLegend(BoldChecked, ItalicChecked, UnderlineChecked, Convert.ToSingle(FontEdit.EditValue), selectionProperty);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Three rows of 20 pixels, about 21 apart: style buttons, size and scale at y 0, the value
		/// and percent formats at y 21, and content at y 42. The 68-pixel bar height is what
		/// Initialize shrinks by whole rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.Underline = new DevExpress.XtraEditors.CheckButton();
			this.Italic = new DevExpress.XtraEditors.CheckButton();
			this.Bold = new DevExpress.XtraEditors.CheckButton();
			this.FontEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.FlowLayoutPanel = new DevExpress.XtraEditors.PanelControl();
			this.PlusEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.FormatPercentEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.FormatValueEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ScaleEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this.FontEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FlowLayoutPanel)).BeginInit();
			this.FlowLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PlusEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FormatPercentEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FormatValueEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ScaleEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// Underline
			// 
			this.Underline.AllowFocus = false;
			this.Underline.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline);
			this.Underline.Appearance.Options.UseFont = true;
			this.Underline.Location = new System.Drawing.Point(46, 0);
			this.Underline.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
			this.Underline.Name = "Underline";
			this.Underline.Size = new System.Drawing.Size(20, 20);
			this.Underline.TabIndex = 4;
			this.Underline.Text = "U";
			this.Underline.Click += new System.EventHandler(this.Underline_Click);
			// 
			// Italic
			// 
			this.Italic.AllowFocus = false;
			this.Italic.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
			this.Italic.Appearance.Options.UseFont = true;
			this.Italic.Location = new System.Drawing.Point(23, 0);
			this.Italic.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
			this.Italic.Name = "Italic";
			this.Italic.Size = new System.Drawing.Size(20, 20);
			this.Italic.TabIndex = 3;
			this.Italic.Text = "I";
			this.Italic.Click += new System.EventHandler(this.Italic_Click);
			// 
			// Bold
			// 
			this.Bold.AllowFocus = false;
			this.Bold.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Bold.Appearance.Options.UseFont = true;
			this.Bold.Location = new System.Drawing.Point(0, 0);
			this.Bold.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
			this.Bold.Name = "Bold";
			this.Bold.Size = new System.Drawing.Size(20, 20);
			this.Bold.TabIndex = 2;
			this.Bold.Text = "B";
			this.Bold.Click += new System.EventHandler(this.Bold_Click);
			// 
			// FontEdit
			// 
			this.FontEdit.EditValue = "10";
			this.FontEdit.Location = new System.Drawing.Point(69, 0);
			this.FontEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
			this.FontEdit.Name = "FontEdit";
			this.FontEdit.Properties.AllowFocused = false;
			this.FontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.FontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.FontEdit.Properties.DropDownRows = 9;
			this.FontEdit.Properties.EditFormat.FormatString = "##0.#";
			this.FontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.FontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.FontEdit.Size = new System.Drawing.Size(42, 20);
			this.FontEdit.TabIndex = 48;
			this.FontEdit.Popup += new System.EventHandler(this.FontEdit_Popup);
			// 
			// FlowLayoutPanel
			// 
			this.FlowLayoutPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.FlowLayoutPanel.AlwaysScrollActiveControlIntoView = false;
			this.FlowLayoutPanel.AutoSize = true;
			this.FlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.FlowLayoutPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.FlowLayoutPanel.Controls.Add(this.PlusEdit);
			this.FlowLayoutPanel.Controls.Add(this.FormatPercentEdit);
			this.FlowLayoutPanel.Controls.Add(this.FormatValueEdit);
			this.FlowLayoutPanel.Controls.Add(this.ScaleEdit);
			this.FlowLayoutPanel.Controls.Add(this.FontEdit);
			this.FlowLayoutPanel.Controls.Add(this.Underline);
			this.FlowLayoutPanel.Controls.Add(this.Italic);
			this.FlowLayoutPanel.Controls.Add(this.Bold);
			this.FlowLayoutPanel.Location = new System.Drawing.Point(0, 1);
			this.FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.FlowLayoutPanel.Name = "FlowLayoutPanel";
			this.FlowLayoutPanel.Size = new System.Drawing.Size(177, 63);
			this.FlowLayoutPanel.TabIndex = 50;
			// 
			// PlusEdit
			// 
			this.PlusEdit.EditValue = "Abs.";
			this.PlusEdit.Location = new System.Drawing.Point(0, 42);
			this.PlusEdit.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.PlusEdit.Name = "PlusEdit";
			this.PlusEdit.Properties.AllowFocused = false;
			this.PlusEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.PlusEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.PlusEdit.Properties.DropDownRows = 9;
			this.PlusEdit.Properties.EditFormat.FormatString = "##0.#";
			this.PlusEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.PlusEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.PlusEdit.Size = new System.Drawing.Size(143, 20);
			this.PlusEdit.TabIndex = 48;
			this.PlusEdit.Popup += new System.EventHandler(this.FontEdit_Popup);
			// 
			// FormatPercentEdit
			// 
			this.FormatPercentEdit.EditValue = "10";
			this.FormatPercentEdit.Location = new System.Drawing.Point(83, 21);
			this.FormatPercentEdit.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.FormatPercentEdit.Name = "FormatPercentEdit";
			this.FormatPercentEdit.Properties.AllowFocused = false;
			this.FormatPercentEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.FormatPercentEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.FormatPercentEdit.Properties.DropDownRows = 9;
			this.FormatPercentEdit.Properties.EditFormat.FormatString = "##0.#";
			this.FormatPercentEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.FormatPercentEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.FormatPercentEdit.Size = new System.Drawing.Size(60, 20);
			this.FormatPercentEdit.TabIndex = 48;
			this.FormatPercentEdit.Popup += new System.EventHandler(this.FontEdit_Popup);
			// 
			// FormatValueEdit
			// 
			this.FormatValueEdit.EditValue = "1,000";
			this.FormatValueEdit.Location = new System.Drawing.Point(0, 21);
			this.FormatValueEdit.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
			this.FormatValueEdit.Name = "FormatValueEdit";
			this.FormatValueEdit.Properties.AllowFocused = false;
			this.FormatValueEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.FormatValueEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.FormatValueEdit.Properties.DropDownRows = 9;
			this.FormatValueEdit.Properties.EditFormat.FormatString = "##0.#";
			this.FormatValueEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.FormatValueEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.FormatValueEdit.Size = new System.Drawing.Size(80, 20);
			this.FormatValueEdit.TabIndex = 48;
			this.FormatValueEdit.Popup += new System.EventHandler(this.FontEdit_Popup);
			// 
			// ScaleEdit
			// 
			this.ScaleEdit.EditValue = "10";
			this.ScaleEdit.Location = new System.Drawing.Point(114, 0);
			this.ScaleEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
			this.ScaleEdit.Name = "ScaleEdit";
			this.ScaleEdit.Properties.AllowFocused = false;
			this.ScaleEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.ScaleEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.ScaleEdit.Properties.DropDownRows = 9;
			this.ScaleEdit.Properties.EditFormat.FormatString = "##0.#";
			this.ScaleEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.ScaleEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ScaleEdit.Size = new System.Drawing.Size(60, 20);
			this.ScaleEdit.TabIndex = 48;
			this.ScaleEdit.Popup += new System.EventHandler(this.FontEdit_Popup);
			// 
			// FormatBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.FlowLayoutPanel);
			this.Name = "FormatBar";
			this.Size = new System.Drawing.Size(178, 68);
			((System.ComponentModel.ISupportInitialize)(this.FontEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FlowLayoutPanel)).EndInit();
			this.FlowLayoutPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PlusEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FormatPercentEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FormatValueEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ScaleEdit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.CheckButton Underline;
		private DevExpress.XtraEditors.CheckButton Italic;
		private DevExpress.XtraEditors.CheckButton Bold;
		public DevExpress.XtraEditors.ComboBoxEdit FontEdit;
		public DevExpress.XtraEditors.ComboBoxEdit ScaleEdit;
		public DevExpress.XtraEditors.ComboBoxEdit FormatPercentEdit;
		public DevExpress.XtraEditors.ComboBoxEdit FormatValueEdit;
		public DevExpress.XtraEditors.ComboBoxEdit PlusEdit;
		private DevExpress.XtraEditors.PanelControl FlowLayoutPanel;
	}
}
