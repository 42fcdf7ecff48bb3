/*
 * Opens a template presentation for the style wizard, adds two scratch slides to it, and fills
 * them with a preview that follows the form's editors as they change. OpenTemplate is the entry
 * point: it either reuses the active presentation or opens a file, then inserts the slides and
 * calls UpdateStyle. UpdateStyle copies a sample slide's shapes onto the content slide and then
 * applies the content area, colors and fonts. CloseTemplate reverses the setup, and the fields
 * pptx, slideIndex and slideCount carry state between these calls. Every COM reference obtained
 * here is released in a finally block, mostly in reverse order of acquisition.
 */
using telteZo.Core;
using telteZo.Helpers;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telteZo.Modules.ElementWizard;
using System.Collections.Generic;

namespace telteZo.Styles
{
	public partial class QuickCustomizationForm : XtraForm
	{
		/// <summary>
		/// Opens Template for new User Style
		/// </summary>
		private Boolean OpenTemplate()
		{
			// With the current-presentation option the active presentation is reused and nothing
			// is opened, so CloseTemplate must take the matching branch and delete the scratch
			// slides instead of closing the file.
			if(UseCurrentRadio.Checked)
				pptx = PowerPointHelpers.PptApp.ActivePresentation;
			else
			{
				Presentations ppts = null;
				try
				{
					ppts = PowerPointHelpers.PptApp.Presentations;
					String path;
					// When an existing style is being edited (xStyle set), the file comes from its
					// ./template element under Paths.Templates, and the path box is not used.
					if(xStyle != null)
					{
						XmlElement template = (XmlElement)xStyle.SelectSingleNode("./template");
						path = Paths.Templates + template.GetAttribute("file");
					}
					else
						path = TemplatePath.Text;
					// Arguments are ReadOnly false, Untitled false and WithWindow true; the file
					// must be editable, and it needs a window because later steps work through
					// ActiveWindow.
					pptx = ppts.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
					// Hiding and showing the form again after the presentation window opens puts
					// the form back on screen; this is done only if it was already visible.
					if(Visible)
					{
						Hide();
						Show();
					}
				}
				catch(Exception ex)
				{
					UiHelpers.LogError(ex);
					UiHelpers.ShowError(String.Format(resources.GetString("OpenTemplate_CannotOpen"), TemplatePath.Text), FormLocation.NearCursor);
					// The field is released and cleared so that a failed open leaves pptx null,
					// which the update methods test before touching the template.
					if(pptx != null)
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pptx);
					pptx = null;
					return false;
				}
				finally
				{
					// The Presentations collection is its own COM reference and is released
					// whether or not Open succeeded.
					if(ppts != null)
						System.Runtime.InteropServices.Marshal.ReleaseComObject(ppts);
				}
			}

			// If this check fails, the presentation is closed again through CloseTemplate, so a
			// file opened above does not stay open.
			if(!PartialDownloadHelpers.IsFullyDownloaded(null, false))
			{
				CloseTemplate();
				return false;
			}
			
			// Throw a warning if the file is read-only or in SharePoint
			// (SharePoint files may throw "permission" errors when you try to save w/ COM)
			if(pptx.ReadOnly == MsoTriState.msoTrue || PowerPointHelpers.IsSharePointOrPermissionReadOnly(pptx))
			{
				UiHelpers.ShowWarning(String.Format(resources.GetString("OpenTemplate_ReadOnly"), pptx.FullName), FormLocation.NearCursor);
				CloseTemplate();
				return false;
			}

			Slides slds = null;
			DocumentWindow wnd = null;
			Microsoft.Office.Interop.PowerPoint.View vw = null;
			Slide cursld = null;
			Panes pnes = null;
			Pane pne = null;
			Slide lastsld = null;
			CustomLayout clout = null;
			Slide sld = null;
			Slide sld2 = null;
			try
			{
				// Get total slide count
				slds = pptx.Slides;
				// slideCount is taken before the scratch slides are added and fixes their
				// positions; with 12 slides, they become slides 13 and 14.
				slideCount = slds.Count;
				if(slideCount == 0)
				{
					UiHelpers.ShowWarning(String.Format(resources.GetString("OpenTemplate_NoSlides"), pptx.FullName), FormLocation.NearCursor);
					CloseTemplate();
					return false;
				}
				
				// Switch the window to normal view and remember the current slide
				wnd = PowerPointHelpers.PptApp.ActiveWindow;
				// The window is switched to slide view first. The reference is then released (a
				// failed release is ignored so it cannot abort opening) and fetched again before
				// normal view is set.
				PowerPointHelpers.DisableWindow(wnd);
				wnd.ViewType = PpViewType.ppViewSlide;
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);
				}
				catch
				{
					// Ignore
				}
				wnd = PowerPointHelpers.PptApp.ActiveWindow;
				wnd.ViewType = PpViewType.ppViewNormal;
				vw = wnd.View;
				cursld = vw.Slide;
				// slideIndex remembers the slide shown before the scratch slides were added;
				// CloseTemplate reselects it if it is still in range.
				slideIndex = cursld.SlideIndex;

				// Use all space in Slide pane
				try
				{
					// A failure to fit is only logged; opening goes on.
					wnd.FitToPage();
				}
				catch(Exception ex)
				{
					UiHelpers.LogError(ex);
				}
				 
				// Consume Outline pane, if present				 
				pnes = wnd.Panes;
				// Panes is 1-based, and pane 2 is activated only when there are at least two
				// panes.
				if(pnes.Count > 1)
				{
					pne = (Pane)pnes[2];
					pne.Activate();
				}

				// Add QCW content slide after last slide, reusing custom layout
				lastsld = slds[slideCount];
				clout = lastsld.CustomLayout;
				sld = slds.AddSlide(slideCount + 1, clout);
				sld2 = slds.AddSlide(slideCount + 2, clout);
				// Selecting sld makes it the view's current slide; UpdateStyle pastes into
				// ActiveWindow.View.Slide, so this selection decides where the sample shapes land.
				sld.Select();

				// Populate palettes
				PopulatePalettes(sld);

				// Populate layout choices
				PopulateLayouts();

				// Add content group
				PopulateContentArea(sld);

				// Add agenda row
				InsertAgendaArea(sld2);

				// Populate sizes
				if(!UpdateStyle())
				{
					// UpdateStyle returns false without closing when pptx is null or the style has
					// no sample file. When it fails with an exception it has already called
					// CloseTemplate, and this second call does nothing because pptx is then null.
					CloseTemplate();
					UiHelpers.ReportError("Quick Customization Wizard sample presentation not found.", EventLogEntryType.Warning);
					return false;
				}
			}
			catch(Exception ex)
			{
				// Any failure while building the preview closes the template before reporting, so
				// the scratch slides are removed or the opened file is closed.
				CloseTemplate();
				UiHelpers.ReportError(ex, EventLogEntryType.Warning);
				return false;
			}
			finally
			{
				// Only the local COM references are released here; pptx stays alive in the field
				// until CloseTemplate.
				if(sld2 != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sld2);
				if(sld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
				if(clout != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(clout);
				if(lastsld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(lastsld);
				if(pne != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pne);
				if(pnes != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pnes);
				if(cursld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(cursld);
				if(vw != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(vw);
				if(wnd != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);
				if(slds != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(slds);
			}
			return true;
		} 

		/// <summary>
		/// Adds a zero-size rectangle named QCW_AGENDAAREA with a yellow fill and no outline.
		/// UpdateAgendaArea later finds it by that name and gives it the agenda edits' position and
		/// size. The agenda edits start from the style's stored agenda values, or from the
		/// content-area edits if there are none.
		/// </summary>
		private void InsertAgendaArea(Slide sld)
		{
			Shapes shps = null;
			Shape shp = null;
			Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
			Microsoft.Office.Interop.PowerPoint.ColorFormat fore = null;
			Microsoft.Office.Interop.PowerPoint.LineFormat line = null;
			try
			{
				// Add Contents Drawing Area
				shps = sld.Shapes;
				shp = shps.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0, 0);
				shp.Name = QCW_AGENDAAREA;
				shp.ShapeStyle = MsoShapeStyleIndex.msoShapeStylePreset1;
				fill = shp.Fill;
				// Transparency is a fraction, so .5f draws the fill at 50 percent.
				fill.Transparency = .5f;
				fore = fill.ForeColor;
				fore.RGB = ColorTranslator.ToOle(Color.Yellow);
				line = shp.Line;
				line.Visible = MsoTriState.msoFalse;
				
				// When no style is being edited, or the style has no agenda element, this is null
				// and the fallback branch below copies the content-area values.
				XmlElement xAgenda = xStyle?.SelectSingleNode("./agenda") as XmlElement; // make sure it exists
				if(xAgenda != null)
				{
					XmlElement xDraw = (XmlElement)xAgenda.SelectSingleNode("./drawingarea");
					String currentUnit = (String)IndividualAgendaUnit.EditValue;
					// Drawing-area attributes are stored in points and converted to the unit
					// chosen in IndividualAgendaUnit before they fill the editors.
					AgendaLeftEdit.Value = PowerPointHelpers.ConvertUnit(FileHelpers.ParseDecimal(xDraw.GetAttribute("left")), "pt", currentUnit);
					AgendaTopEdit.Value = PowerPointHelpers.ConvertUnit(FileHelpers.ParseDecimal(xDraw.GetAttribute("top")), "pt", currentUnit);
					AgendaWidthEdit.Value = PowerPointHelpers.ConvertUnit(FileHelpers.ParseDecimal(xDraw.GetAttribute("width")), "pt", currentUnit);
					AgendaHeightEdit.Value = PowerPointHelpers.ConvertUnit(FileHelpers.ParseDecimal(xDraw.GetAttribute("height")), "pt", currentUnit);
					GetLayout(AgendaLayoutEdit, xAgenda, GetDesignLayout(LayoutEdit.EditValue));
				}
				else
				{
					AgendaLeftEdit.EditValue = LeftEdit.EditValue;
					AgendaTopEdit.EditValue = TopEdit.EditValue;
					AgendaWidthEdit.EditValue = WidthEdit.EditValue;
					AgendaHeightEdit.EditValue = HeightEdit.EditValue;
					// The first checked content layout is copied; FirstOrDefault gives null when
					// none is checked.
					SetLayout(AgendaLayoutEdit, LayoutEdit.CheckedValues.OfType<DesignLayout>().FirstOrDefault());
				}
			}
			finally
			{
				if(line != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
				if(fore != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(fore);
				if(fill != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
				if(shp != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
				if(shps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
			}
		}

		/// <summary>
		/// Undoes OpenTemplate. For the current presentation it deletes the sample slides and
		/// restores the earlier slide; for an opened file it closes that file. It then releases
		/// pptx and clears it, so repeated calls are no-ops.
		/// </summary>
		private void CloseTemplate()
		{
			if(pptx != null)
			{
				if(UseCurrentRadio.Checked)
				{
					Slides slds = null;
					Slide sld = null;
					try
					{
						slds = pptx.Slides;

						DeleteSampleSlides(slds);

						// Try to restore original slide view
						if(slideIndex > 0 && slideIndex <= slds.Count)
						{
							sld = (Slide)slds[slideIndex];
							sld.Select();
						}
					}
					finally
					{
						if(sld != null)
							System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
						if(slds != null)
							System.Runtime.InteropServices.Marshal.ReleaseComObject(slds);
					}
				}
				else
				{
					// We will need to recreate the form if we leave Office in an odd state
					Boolean recreate = Visible;
					// Visible is captured beforehand so that the form is shown again only if it
					// was showing before the close.
					if(recreate)
						Hide();

					ClosePresentation(pptx);

					if(recreate)
						Show();
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(pptx);
				pptx = null;
			}
		}

		/// <summary>
		/// Moving Forward is blocked only when the select-template option is chosen and the path is
		/// blank; Back is always allowed.
		/// </summary>
		private void SelectTemplatePage_PageValidating(Object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
		{
			// Check template box before continuing
			if((e.Direction == DevExpress.XtraWizard.Direction.Forward) && (SelectTemplateRadio.Checked) && String.IsNullOrWhiteSpace(TemplatePath.Text))
			{
				e.Valid = false;
				UiHelpers.ShowError(resources.GetString("SelectTemplatePage_NoTemplate"), FormLocation.NearCursor);
			}
		}

		private void TemplateRadio_CheckedChanged(Object sender, EventArgs e)
		{
			SelectTemplateButton.Visible = SelectTemplateRadio.Checked;
			TemplatePathLabel.Visible = SelectTemplateRadio.Checked;
			TemplatePath.Visible = SelectTemplateRadio.Checked;
			// The make-default checkbox is hidden for the default-template option, and the path
			// box shows the path remembered for each option.
			MakeDefaultCheck.Visible = !UseDefaultRadio.Checked;
			if(UseDefaultRadio.Checked)
				TemplatePath.Text = defaultTemplatePath;
			else if(UseCurrentRadio.Checked)
				TemplatePath.Text = currentPath;
			else
				TemplatePath.Text = selectTemplatePath;
		}

		private void SelectTemplateButton_Click(Object sender, EventArgs e)
		{
			// Get template file to open
			using(OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = resources.GetString("SelectTemplateDialog_Filter");
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					String path = dlg.FileName;
					// The extension is compared after ToLower, so .PPTX passes too. Any other file
					// is rejected with an error, and the previous path is kept.
					if(path.ToLower().EndsWith(".pptx", StringComparison.Ordinal) ||
						path.ToLower().EndsWith(".potx", StringComparison.Ordinal) ||
						path.ToLower().EndsWith(".pptm", StringComparison.Ordinal) ||
						path.ToLower().EndsWith(".potm", StringComparison.Ordinal))
					{
						selectTemplatePath = path;
						TemplatePath.Text = selectTemplatePath;
					}
					else
						UiHelpers.ShowError(resources.GetString("InvalidTemplate_Message"), FormLocation.NearCursor);
				}
			}
		}

		private void StyleEdit_SelectedIndexChanged(Object sender, EventArgs e)
		{
			UpdateStyle();
		}

		private void CustomizeStylePage_PageValidating(Object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
		{
			// All three colors must be picked before leaving the page, because UpdateColors reads
			// PaletteColor from each of these fields.
			if(lastFillColorField == null || lastFontColorField == null || lastTextColorField == null)
			{
				UiHelpers.ShowInformation(resources.GetString("CustomizeStylePage_MissingColor"), FormLocation.NearCursor, false);
				e.Valid = false;
			}
		}
	

		private void QuickCustomizationWizard_CancelClick(Object sender, CancelEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// An existing style is updated; otherwise a new style is created only when customizing
		/// now. makeDefault also needs the select-template option, and the form closes in every
		/// case.
		/// </summary>
		private void QuickCustomizationWizard_FinishClick(Object sender, CancelEventArgs e)
		{
			if(xStyle != null) // updating a user style
			{
				UpdateUserStyle();
			}
			else if(CustomizeNowRadio.Checked)
			{
				Boolean makeDefault = SelectTemplateRadio.Checked && MakeDefaultCheck.Checked;
				CreateUserStyle(makeDefault);
			}

			Close();
		}

		private void QuickCustomizationForm_Shown(Object sender, EventArgs e)
		{
			// Many copies of this window may be created; some of which will
			// end up hidden; in these cases, we don't want to disable windows
			// if we end up hiding the form
			PowerPointHelpers.DisableAllWindows();
		}

		/// <summary>
		/// Walks the content slide's shapes from last to first, because deleting a shape shifts the
		/// later indices down. It removes every shape whose QCW_TAG is not empty, which includes
		/// both copies tagged by AddTag.
		/// </summary>
		private void CleanUpSlide()
		{
			Slide sld = null;
			Shapes shps = null;
			try
			{
				sld = GetSlide(SlideType.Content);
				shps = sld.Shapes;
				for(Int32 i = shps.Count; i > 0; i--)
				{
					Shape shp = null;
					Tags tags = null;
					try
					{
						shp = shps[i];
						tags = shp.Tags;
						if(tags[QCW_TAG] != "") // is a qc shape
							shp.Delete();
					}
					finally
					{
						if(tags != null)
							System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
						if(shp != null)
							System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
					}
				}
			}
			finally
			{
				if(shps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
				if(sld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
			}
		}

		/// <summary>
		/// Rebuilds the preview for the style selected in StyleEdit. It clears earlier tagged
		/// shapes, opens the style's sample presentation, strips placeholders and hidden shapes
		/// from the sample slide, and copies the rest as one group. It pastes that group into the
		/// current slide as a visible tagged copy plus a hidden duplicate, then reapplies the
		/// content area, colors and fonts.
		/// </summary>
		private Boolean UpdateStyle()
		{
			if(pptx == null)
				return false;

			Presentations ppts = null;
			Presentation smppres = null;
			Slides smpslds = null;
			Slide smpsld = null;
			Shapes smpshps = null;
			ShapeRange smpshprng = null;
			Shape grpshp = null;
			DocumentWindow wnd = null;
			Microsoft.Office.Interop.PowerPoint.View vw = null;
			Slide dstsld = null;
			Shapes dstshps = null;
			ShapeRange cutshprng = null;
			ShapeRange dupshprng = null;
			try
			{
				Style style = (Style)StyleEdit.EditValue;
				String sampleFile = style.SamplePresentation;
				if(sampleFile == null)
					return false;

				CleanUpSlide();

				// Open sample file
				// Copy contents from sample presentation
				String samplePath = ElementWizard.GetElementsPath(style, sampleFile, false);
				ppts = PowerPointHelpers.PptApp.Presentations;
				// The sample is opened with ReadOnly true and WithWindow false, so ActiveWindow
				// still refers to the template when pasting below.
				smppres = ppts.Open(samplePath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
				smpslds = smppres.Slides;
				// SampleSlideIndex is used as a 1-based index into the sample's slides.
				smpsld = smpslds[style.SampleSlideIndex];
				smpshps = smpsld.Shapes;
				
				// Delete title shape & other non-content shapes
				for(Int32 i = smpshps.Count; i > 0; i--)
				{
					Shape smpshp = smpshps[i];
					if(smpshp.Type == MsoShapeType.msoPlaceholder || smpshp.Visible == MsoTriState.msoFalse)
						smpshp.Delete();
					System.Runtime.InteropServices.Marshal.ReleaseComObject(smpshp);
				}

				ClipboardHelpers.PreserveClipboard(() =>
				{
					// Copy remaining shapes
					smpshprng = smpshps.Range();
					// Grouping turns the remaining shapes into a single shape, which
					// UpdateContentArea later positions and sizes as one group.
					grpshp = smpshprng.Group();
					grpshp.Copy();
					ClipboardHelpers.WaitForShapes(10, 100);

					// Paste contents to target location
					wnd = PowerPointHelpers.PptApp.ActiveWindow;
					vw = wnd.View;
					dstsld = vw.Slide;
					dstshps = dstsld.Shapes;
					// The pasted range is tagged "1". Its duplicate is hidden, placed exactly over
					// it and tagged "2", so CleanUpSlide removes both copies on the next update.
					PowerPointHelpers.TryPaste(() =>
					{
						// Paste sample shapes
						cutshprng = dstshps.Paste();
						AddTag(cutshprng, "1");
						dupshprng = cutshprng.Duplicate();
						dupshprng.Visible = MsoTriState.msoFalse;
						dupshprng.Left = cutshprng.Left;
						dupshprng.Top = cutshprng.Top;
						AddTag(dupshprng, "2");
					}, 20, 50);

					// Replace colors so that the sample themselves don't draw attention
					foreach(Shape shp in dstshps)
					{
						String[] clrs = {"6", "7", "8", "9", "10", "16", "15"};
						String[] rplclrs = {"0", "0", "0", "0", "0", "0", "0"};
						ColorHelpers.ReplaceColors(shp, clrs, rplclrs, false);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
					}
				}, 10, 100);

				// Apply content area
				UpdateContentArea();

				// Update colors
				UpdateColors(dstsld);

				// Update fonts
				UpdateFonts();

				return true;
			}
			catch(Exception ex)
			{
				CloseTemplate();
				UiHelpers.ReportError(ex, EventLogEntryType.Warning);
				return false;
			}
			finally
			{
				if(dupshprng != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(dupshprng);
				if(cutshprng != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(cutshprng);
				if(dstshps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(dstshps);
				if(dstsld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(dstsld);
				if(vw != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(vw);
				if(wnd != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);

				if(grpshp != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(grpshp);
				if(smpshprng != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(smpshprng);
				if(smpshps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(smpshps);
				if(smpsld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(smpsld);
				if(smpslds != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(smpslds);
				// The sample presentation is closed and released even when copying fails.
				if(smppres != null)
				{
					ClosePresentation(smppres);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(smppres);
				}
				if(ppts != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(ppts);
			}
		}
						
		/// <summary>
		/// Adds QCW_TAG with the given value to each shape in the range, releasing each shape's
		/// Tags and the shape itself as it goes.
		/// </summary>
		private void AddTag(ShapeRange shprng, String value)
		{
			foreach(Shape shp in shprng)
			{
				Tags tags = shp.Tags;
				tags.Add(QCW_TAG, value);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
			}
		}

		/// <summary>
		/// Moves and resizes every group on the content slide, hidden duplicates included, to the
		/// Content* values. Each property is written only when it differs from the current value.
		/// </summary>
		private void UpdateContentArea()
		{
			if(pptx == null)
				return;
				
			Slide sld = null;
			Shapes shps = null;
			try
			{
				sld = GetSlide(SlideType.Content);
				shps = sld.Shapes;
				foreach(Shape shp in shps)
				{
					try
					{
						if(shp.Type == MsoShapeType.msoGroup)
						{
							if(shp.Left != ContentLeft)
								shp.Left = ContentLeft;
							if(shp.Top != ContentTop)
								shp.Top  = ContentTop;
							if(shp.Width != ContentWidth)
								shp.Width = ContentWidth;
							if(shp.Height != ContentHeight)
								shp.Height = ContentHeight;
						}
					}
					finally
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
					}
				}
			}
			finally
			{
				if(shps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
				if(sld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
			}
		}

		/// <summary>
		/// Looks up the agenda rectangle by its name through the Shapes indexer and applies the
		/// Agenda* values, writing each property only when it changed.
		/// </summary>
		private void UpdateAgendaArea()
		{
			if(pptx == null)
				return;

			Slide sld = null;
			Shapes shps = null;
			Shape shp = null;
			try
			{
				sld = GetSlide(SlideType.Agenda);
				shps = sld.Shapes;
				shp = shps[QCW_AGENDAAREA];
				if(shp.Left != AgendaLeft)
					shp.Left = AgendaLeft;
				if(shp.Top != AgendaTop)
					shp.Top  = AgendaTop;
				if(shp.Width != AgendaWidth)
					shp.Width = AgendaWidth;
				if(shp.Height != AgendaHeight)
					shp.Height = AgendaHeight;
			}
			finally
			{
				if(shp != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
				if(shps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
				if(sld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
			} 
		}

		/// <summary>
		/// Color codes 5, 14 and 13 are replaced with the palette XML of the fill, font and text
		/// color picks. Both lists go through SanitizeColorReplacement first, and only visible
		/// groups are recolored, so the hidden duplicate keeps its colors.
		/// </summary>
		private void UpdateColors(Slide sld)
		{
			Shapes shps = null;
			try
			{
				shps = sld.Shapes;
				List<String> clrs = new List<String>() {"5", "14", "13"};
				List<String> rplclrs = new List<String>() { lastFillColorField.PaletteColor.Xml, lastFontColorField.PaletteColor.Xml, lastTextColorField.PaletteColor.Xml};
				ColorHelpers.SanitizeColorReplacement(clrs, rplclrs);
				foreach(Shape shp in shps)
				{
					try
					{
						if(shp.Type == MsoShapeType.msoGroup && shp.Visible == MsoTriState.msoTrue)
							ColorHelpers.ReplaceColors(shp, clrs.ToArray(), rplclrs.ToArray(), false);
					}
					finally
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
					}
				}
			}
			finally
			{
				if(shps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
			}
		}

		private void DimensionEdit_EditValueChanged(Object sender, EventArgs e)
		{
			UpdateContentArea();
		}

		private void AgendaDimensionEdit_EditValueChanged(Object sender, EventArgs e)
		{
			UpdateAgendaArea();
		}

		/// <summary>
		/// Delay fires once: it stops itself and then shows the form with PowerPoint's window as
		/// the owner.
		/// </summary>
		private void Delay_Tick(Object sender, EventArgs e)
		{
			Delay.Stop();
			Show(PowerPointHelpers.IWin32Window());
		}

		private void NameEdit_Validating(Object sender, CancelEventArgs e)
		{
			// A blank or whitespace name cancels validation and keeps focus in the editor.
			e.Cancel = String.IsNullOrWhiteSpace(NameEdit.Text);
		}

		private void FontEdit_SelectedIndexChanged(Object sender, EventArgs e)
		{
			UpdateFonts();
		}

		/// <summary>
		/// Applies the font editors to every top-level shape on the content slide; the overload
		/// below recurses into tagged groups.
		/// </summary>
		private void UpdateFonts()
		{
			Slide sld = null;
			Shapes shps = null;
			try
			{
				sld = GetSlide(SlideType.Content);
				shps = sld.Shapes;
				foreach(Shape shp in shps)
				{
					try
					{
						UpdateFonts(shp);
					}
					finally
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
					}
				}
			}
			finally
			{
				if(shps != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shps);
				if(sld != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sld);
			}
		}

		/// <summary>
		/// A group is entered only if it carries QCW_TAG, and its items are handled recursively;
		/// untagged groups are left as they are. A shape with text gets the Latin, East Asian and
		/// complex-script font names, and then the bullet format.
		/// </summary>
		private void UpdateFonts(Shape shp)
		{
			Tags tags = null;
			Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
			Microsoft.Office.Core.TextRange2 tr2 = null;
			Microsoft.Office.Core.Font2 fnt2 = null;
			try
			{
				if(shp.Type == MsoShapeType.msoGroup)
				{
					tags = shp.Tags;
					if(tags[QCW_TAG] != "")
					{
						foreach(Shape item in PowerPointHelpers.GetGroupItems(shp))
						{
							try
							{
								UpdateFonts(item);
							}
							finally
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
							}
						}
						return;
					}
				}
				else if(shp.HasTextFrame == MsoTriState.msoTrue)
				{
					tf2 = shp.TextFrame2;
					if(tf2.HasText == MsoTriState.msoTrue)
					{
						tr2 = tf2.TextRange;
						fnt2 = tr2.Font;
						fnt2.Name = FontEdit.Text;
						fnt2.NameFarEast = FontFarEastEdit.Text;
						fnt2.NameComplexScript = FontComplexScriptEdit.Text;
						ApplyBulletFormat(tr2); // apply bullet format last since font name settings for a shape may trigger a reset
					}
				}
			}
			finally
			{
				if(fnt2 != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(fnt2);
				if(tr2 != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(tr2);
				if(tf2 != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(tf2);
				if(tags != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
			}
		}
	}
}
