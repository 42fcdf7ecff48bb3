/*
 * Adds two PowerPoint commands, picked by id in Execute: applying a font preset from a style XML
 * file to the current text, and a search-and-replace of font names across the presentation or the
 * selection. Both reach text through one family of recursive Iterate overloads. The chain runs
 * from selection or presentation down through slides, notes pages, shapes, groups and table cells
 * to text ranges, and then to a callback that gets each range and whether it sits in a title
 * placeholder. Each level releases the COM objects it gets, so every step must pair each acquired
 * reference with Marshal.ReleaseComObject. Lazily built static lists record which installed font
 * names PowerPoint accepts for the Latin, East Asian and complex-script slots.
 */
using DevExpress.XtraEditors;
using telteZo.Controls;
using telteZo.Forms;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PPT = Microsoft.Office.Interop.PowerPoint;
using MsoB = Microsoft.Office.Core;
using DraB = System.Drawing;
using DevExp = DevExpress.XtraEditors;
namespace telteZo.Modules.Fonts
{
	using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
	public class Fonts : Module
	{
		#region Fields
		public const string XML_FONTS = "Fonts.xml";
		/// <summary>
		/// Filled together with the other two lists by InitializeFonts, so the first access to any
		/// of the three properties builds all of them.
		/// </summary>
		private static List<string> latinFonts;
		private static List<string> eastAsianFonts;
		private static List<string> complexScriptFonts;
		/// <summary>
		/// Flags for the text-range Iterate: ReturnRuns sends each character run to the callback
		/// instead of the whole range, and DontRelease leaves releasing the ranges passed to the
		/// callback to the callback's owner.
		/// </summary>
		[Flags]
		private enum IterateOptions
		{
			None = 0,
			ReturnRuns = 1,
			DontRelease = 2
		}
		#endregion
		#region Properties
		/// <summary>
		/// Each getter checks only its own field, but InitializeFonts assigns all three fields
		/// before any COM work. After one call no getter calls it again, even if the probing threw
		/// part way and left the lists partly filled.
		/// </summary>
		public static List<string> LatinFonts
		{
			get
			{
				if (latinFonts == null)
				{
					InitializeFonts();
				}
				return latinFonts;
			}
		}
		public static List<string> EastAsianFonts
		{
			get
			{
				if (eastAsianFonts == null)
				{
					InitializeFonts();
				}
				return eastAsianFonts;
			}
		}
		public static List<string> ComplexScriptFonts
		{
			get
			{
				if (complexScriptFonts == null)
				{
					InitializeFonts();
				}
				return complexScriptFonts;
			}
		}
		#endregion
		#region Override methods
		/// <summary>
		/// Always answers that focus should not be reset, whatever the id.
		/// </summary>
		public override void ResetFocus(string id, ref bool reset)
		{
			reset = false;
		}
		/// <summary>
		/// Ids other than the two listed are ignored without error.
		/// </summary>
		public override void Execute(string id, object sender, string tag)
		{
			switch (id)
			{
				case "ApplyFont":
					ApplyFont(sender);
					break;
				case "ReplaceFonts":
					ReplaceFonts();
					break;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Builds the three lists by trial. A hidden throwaway presentation gets one rectangle
		/// holding three text runs, one sample per script category. Each candidate name is written
		/// into the matching font slot and read back, and a name is kept only if PowerPoint returns
		/// it unchanged.
		/// </summary>
		private static void InitializeFonts()
		{
			latinFonts = new List<string>();
			eastAsianFonts = new List<string>();
			complexScriptFonts = new List<string>();

			PPT.Presentations presentations = null;
			var presentation = null as PPT.Presentation;
			PPT.Designs designs = null;
			var design = null as PPT.Design;
			PPT.Master layout = null;
			PPT.CustomLayouts layouts = null;
			var layout2 = null as PPT.CustomLayout;
			PPT.Slides slides = null;
			var slide = null as PPT.Slide;
			PPT.Shapes shapes = null;
			var shape = null as PPT.Shape;
			var textframe2 = null as PPT.TextFrame2;
			MsoB.TextRange2 textrange2 = null;
			MsoB.TextRange2 textrange2east = null;
			MsoB.TextRange2 textrange2complex = null;
			MsoB.Font2 font2 = null;
			MsoB.Font2 font2east = null;
			MsoB.Font2 font2complex = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The presentation is added with msoFalse for its window argument, so the probe
				// runs without a visible window.
				presentations = PowerPointHelpers.PptApp.Presentations;

				// A new temporary presentation is added each time and closed afterwards.
				presentation = presentations.Add(MsoTriState.msoFalse);
				designs = presentation.Designs;
				design = designs[1];
				layout = design.SlideMaster;
				layouts = layout.CustomLayouts;
				layout2 = layouts[1];
				slides = presentation.Slides;
				slide = slides.AddSlide(1, layout2);
				shapes = slide.Shapes;
				shape = shapes.AddShape(MsoB.MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 100);
				textframe2 = shape.TextFrame2;
				textrange2 = textframe2.TextRange;
				textrange2.Text = "Hallo";
				textrange2east = textrange2.InsertAfter("你好");
				textrange2complex = textrange2east.InsertAfter("مرحبًا");
				font2 = textrange2.Font;
				font2east = textrange2east.Font;
				font2complex = textrange2complex.Font;
				using (var installedFonts = new InstalledFontCollection())
				{
					// The candidates are the installed family names plus one fixed extra name,
					// sorted by ordinal-insensitive default string order, so each list comes out
					// alphabetical.
					foreach (var fontFamily in installedFonts.Families.Select(f => f.Name).Append("Aptos").OrderBy(n => n))
					{
						// Latin fonts
						font2.Name = fontFamily;
						// A substituted or rejected name reads back as a different string, so the
						// font is left out of that list. Each slot is tested on its own, so one
						// name can land in one, two or all three lists.
						if (font2.Name == fontFamily)
						{
							latinFonts.Add(fontFamily);
						}

						// East Asian fonts
						font2east.NameFarEast = fontFamily;
						if (font2east.NameFarEast == fontFamily)
						{
							eastAsianFonts.Add(fontFamily);
						}

						// Complex Script fonts
						font2complex.NameComplexScript = fontFamily;
						if (font2complex.NameComplexScript == fontFamily)
						{
							complexScriptFonts.Add(fontFamily);
						}
					}
				}
				presentation.Close();
			}
			finally
			{
				// References are released in reverse order of acquisition, innermost font objects
				// first and the Presentations collection last. Null checks cover an exception
				// partway through the chain.
				Cursor.Current = Cursors.Default;
				if (font2complex != null)
					Marshal.ReleaseComObject(font2complex);
				if (font2east != null)
					Marshal.ReleaseComObject(font2east);
				if (font2 != null)
					Marshal.ReleaseComObject(font2);
				if (textrange2complex != null)
					Marshal.ReleaseComObject(textrange2complex);
				if (textrange2east != null)
					Marshal.ReleaseComObject(textrange2east);
				if (textrange2 != null)
					Marshal.ReleaseComObject(textrange2);
				if (textframe2 != null)
					Marshal.ReleaseComObject(textframe2);
				if (shape != null)
					Marshal.ReleaseComObject(shape);
				if (shapes != null)
					Marshal.ReleaseComObject(shapes);
				if (slide != null)
					Marshal.ReleaseComObject(slide);
				if (slides != null)
					Marshal.ReleaseComObject(slides);
				if (layout2 != null)
					Marshal.ReleaseComObject(layout2);
				if (layouts != null)
					Marshal.ReleaseComObject(layouts);
				if (layout != null)
					Marshal.ReleaseComObject(layout);
				if (design != null)
					Marshal.ReleaseComObject(design);
				if (designs != null)
					Marshal.ReleaseComObject(designs);
				if (presentation != null)
					Marshal.ReleaseComObject(presentation);
				if (presentations != null)
					Marshal.ReleaseComObject(presentations);
			}
		}
		/// <summary>
		/// Shows a menu of font presets. With a task-pane drop button the button's own drop menu is
		/// cleared and reused. Otherwise a new context menu pops up 16 zoomed pixels right of and
		/// below the cursor.
		/// </summary>
		private void ApplyFont(object sender)
		{
			if (!PowerPointHelpers.HasActiveWindow(true, true))
			{
				return;
			}
			TaskPaneDropButton bp = sender as TaskPaneDropButton;
			ToolStripDropDown dd;
			if (bp == null)
			{
				dd = new ContextMenuStrip();
				dd.Renderer = new TaskPaneToolStripRenderer();
			}
			else
			{
				dd = bp.DropMenu;
				dd.Items.Clear();
			}
			SafeXmlDocument ssDoc = FileHelpers.LoadXmlDocumentInCurrentStyle(XML_FONTS);
			// A missing file (null document) and a file without matching font elements are handled
			// the same way, by the customization hint item.
			var fonts = ssDoc == null ? null : ssDoc.SelectNodes("/rendavo/fonts/font");
			if (fonts == null || fonts.Count == 0)
			{
				dd.Renderer = new TaskPaneToolStripRenderer();
				var mi = new ToolStripMenuItem();
				mi.Text = ResourceManager.GetString("CustomizationHint_Text");
				mi.Image = (DraB.Image)ResourceManager.GetObject("CustomizationHint_Image");
				mi.Click += CustomizationHint_Click;
				dd.Items.Add(mi);
			}
			else
			{
				// The cast relies on the dropdown being a ToolStripDropDownMenu. ContextMenuStrip
				// derives from it, and the button's DropMenu must as well.
				ToolStripDropDownMenu menu = (ToolStripDropDownMenu)dd;
				menu.ShowImageMargin = false;
				menu.ShowCheckMargin = false;
				dd.Renderer = new TaskPaneToolStripFontRenderer();
				foreach (XmlElement xfont in fonts)
				{
					var mi = new ToolStripMenuItem();
					// The label attribute is preferred for display. The element itself is kept in
					// Tag so the click handler can read every attribute.
					mi.Text = xfont.HasAttribute("label") ? xfont.GetAttribute("label") : xfont.GetAttribute("name");
					mi.Tag = xfont;
					mi.Click += FontMenuItem_Click;
					dd.Items.Add(mi);
				}
			}
			if (bp != null)
				bp.ShowDropdown();
			else
				dd.Show(Cursor.Position.X + UiHelpers.Zoom(16), Cursor.Position.Y + UiHelpers.Zoom(16));
		}
		/// <summary>
		/// Gathers the distinct font combinations in use and lets the user pick one to search and
		/// one to replace it with. It then writes the replacement into every matching run.
		/// </summary>
		private void ReplaceFonts()
		{
			List<FontCombination> fntCmbs = new List<FontCombination>();
			// The first pass covers the whole presentation and marks its combinations unselected.
			// The second pass covers only the selection and marks them selected.
			// AddFontCombination skips entries the list already contains, judged by
			// FontCombination's equality.
			Iterate(
				(tr, t) =>
				{
					AddFontCombination(fntCmbs, tr, false);
				},
				IterateOptions.ReturnRuns,
				false);
			Iterate(
				(tr, t) =>
				{
					AddFontCombination(fntCmbs, tr, true);
				},
				IterateOptions.ReturnRuns,
				true);
			// Returns when the list is empty or every collected entry is marked selected. The
			// dialog opens only if at least one unselected combination exists.
			if (!fntCmbs.Any(c => !c.Selected))
			{
				return;
			}
			using (ReplaceFontsForm frm = new ReplaceFontsForm(fntCmbs))
			{
				PowerPointHelpers.CenterForm(frm);
				if (frm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
				{
					// DontRelease keeps each run alive after the callback so it can be edited
					// after the dialog pass. Every key is released in the finally below.
					Dictionary<MsoB.TextRange2, bool> trs = new Dictionary<MsoB.TextRange2, bool>();
					Iterate(
						(tr, t) =>
						{
							trs.Add(tr, t);
						},
						IterateOptions.ReturnRuns | IterateOptions.DontRelease,
						frm.SelectionOnly);
					foreach (MsoB.TextRange2 tr in trs.Keys)
					{
						MsoB.Font2 font = null;
						try
						{
							font = tr.Font;
							FontCombination search = frm.Search;
							FontCombination replace = frm.Replace;
							bool title = trs[tr];
							// An Auto replacement takes the heading combination for title runs and
							// the body combination for all other runs.
							if (replace.ThemeFont == ThemeFont.Auto)
							{
								replace = (title ? FontCombination.Headings : FontCombination.Body);
							}
							// With Restrict set, runs are changed only when the replacement's
							// theme font matches their kind. Headings applies only to title runs
							// and Body only to non-title runs, and other runs are skipped.
							if (frm.Restrict
								&& !(replace.ThemeFont == ThemeFont.Headings && title)
								&& !(replace.ThemeFont == ThemeFont.Body && !title))
							{
								continue;
							}
							// Each of the three name slots is handled the same way. It is written
							// only if the replacement gives a name, the search name is unset or
							// equals the current one, and the value would change. For example,
							// with search Arial and replace Calibri, an Arial run becomes Calibri
							// while a Times run stays as it is. With no search name, every run not
							// already Calibri becomes Calibri.
							if (replace.Name != null
								&& (search.Name == null || search.Name == font.Name)
								&& font.Name != replace.Name)
							{
								font.Name = replace.Name;
							}
							if (replace.NameFarEast != null
								&& (search.NameFarEast == null || search.NameFarEast == font.NameFarEast)
								&& font.NameFarEast != replace.NameFarEast)
							{
								font.NameFarEast = replace.NameFarEast;
							}
							if (replace.NameComplexScript != null
								&& (search.NameComplexScript == null || search.NameComplexScript == font.NameComplexScript)
								&& font.NameComplexScript != replace.NameComplexScript)
							{
								font.NameComplexScript = replace.NameComplexScript;
							}
						}
						catch (Exception exc)
						{
							UiHelpers.LogError(exc);
							continue;
						}
						finally
						{
							if (font != null)
							{
								Marshal.ReleaseComObject(font);
							}
							Marshal.ReleaseComObject(tr);
						}
					}
				}
			}
		}
		/// <summary>
		/// Reads the range's font into a FontCombination tagged with the given selected flag.
		/// Errors are logged so that one unreadable run does not stop the scan.
		/// </summary>
		private void AddFontCombination(List<FontCombination> fntCmbs, MsoB.TextRange2 tr, bool selected)
		{
			MsoB.Font2 f = null;
			try
			{
				f = tr.Font;
				FontCombination fc = new FontCombination(f, selected);
				if (!fntCmbs.Contains(fc))
				{
					fntCmbs.Add(fc);
				}
			}
			catch (Exception exc)
			{
				UiHelpers.LogError(exc);
				return;
			}
			finally
			{
				if (f != null)
				{
					Marshal.ReleaseComObject(f);
				}
			}
		}
		/// <summary>
		/// Opens a fixed web address through the shell as help for setting up the fonts file.
		/// </summary>
		private void CustomizationHint_Click(object sender, EventArgs e)
		{
			Process.Start("https://www.vendor-docs.example/powerpoint/customization");
		}
		/// <summary>
		/// Applies the preset stored in the clicked item's Tag. Options None hands each text
		/// frame's range to the callback whole, not split into runs. Attributes missing from the
		/// element leave that font property unchanged, and an error stops the remaining properties
		/// only for that range.
		/// </summary>
		private void FontMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem mi = sender as ToolStripMenuItem;
			XmlElement xFont = (XmlElement)mi.Tag;
			Iterate(
				(tr, t) =>
				{
					MsoB.Font2 f = null;
					try
					{
						f = tr.Font;
						if (xFont.HasAttribute("name"))
						{
							f.Name = xFont.GetAttribute("name");
						}
						if (xFont.HasAttribute("nameAscii"))
						{
							f.NameAscii = xFont.GetAttribute("nameAscii");
						}
						if (xFont.HasAttribute("nameComplexScript"))
						{
							f.NameComplexScript = xFont.GetAttribute("nameComplexScript");
						}
						if (xFont.HasAttribute("nameFarEast"))
						{
							f.NameFarEast = xFont.GetAttribute("nameFarEast");
						}
						if (xFont.HasAttribute("nameOther"))
						{
							f.NameOther = xFont.GetAttribute("nameOther");
						}
						if (xFont.HasAttribute("bold"))
						{
							f.Bold = FileHelpers.ParseMsoTriState(xFont.GetAttribute("bold"));
						}
						if (xFont.HasAttribute("italic"))
						{
							f.Italic = FileHelpers.ParseMsoTriState(xFont.GetAttribute("italic"));
						}
					}
					catch (Exception exc)
					{
						UiHelpers.LogError(exc);
						return;
					}
					finally
					{
						if (f != null)
						{
							Marshal.ReleaseComObject(f);
						}
					}
				},
				IterateOptions.None);
		}
		/// <summary>
		/// Entry point for all traversals. When selectionOnly is set and something is selected,
		/// only the selected slides, shapes or text are visited. Otherwise every slide of the
		/// active presentation is visited.
		/// </summary>
		private void Iterate(Action<MsoB.TextRange2, bool> action, IterateOptions options, bool selectionOnly = true)
		{
			if (selectionOnly && PowerPointHelpers.HasSelection(false))
			{
				DocumentWindow win = null;
				Selection sel = null;
				try
				{
					win = PptApp.ActiveWindow;
					sel = win.Selection;
					switch (sel.Type)
					{
						case PpSelectionType.ppSelectionSlides:
							SlideRange sldrng = sel.SlideRange;
							Iterate(sldrng, action, options);
							Marshal.ReleaseComObject(sldrng);
							break;
						case PpSelectionType.ppSelectionShapes:
							// When the selection is inside a group, the child shape range holds
							// the selected members rather than the whole group.
							ShapeRange shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
							Iterate(shprng, action, options);
							Marshal.ReleaseComObject(shprng);
							break;
						case PpSelectionType.ppSelectionText:
							MsoB.TextRange2 tr = sel.TextRange2;
							// Detect whether the selected text is inside the title of the shape.
							bool title = false;
							ShapeRange shprng_ = null;
							PPT.Shape shp = null;
							PlaceholderFormat phfmt = null;
							try
							{
								// Title detection for a text selection looks only at the first
								// shape of the range. Any failure there is swallowed and leaves
								// title false, so the text is still visited.
								shprng_ = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
								shp = shprng_[1];
								if (shp.Type == MsoShapeType.msoPlaceholder)
								{
									phfmt = shp.PlaceholderFormat;
									if (phfmt.Type == PpPlaceholderType.ppPlaceholderTitle
										|| phfmt.Type == PpPlaceholderType.ppPlaceholderCenterTitle
										|| phfmt.Type == PpPlaceholderType.ppPlaceholderVerticalTitle)
									{
										title = true;
									}
								}
							}
							catch
							{ }
							finally
							{
								if (phfmt != null)
								{
									Marshal.ReleaseComObject(phfmt);
								}
								if (shp != null)
								{
									Marshal.ReleaseComObject(shp);
								}
								if (shprng_ != null)
								{
									Marshal.ReleaseComObject(shprng_);
								}
							}
							Iterate(tr, title, action, options);
							Marshal.ReleaseComObject(tr);
							break;
						// Other selection types visit nothing and still return, without falling
						// back to the whole presentation.
						default:
							break;
					}
				}
				finally
				{
					if (sel != null)
					{
						Marshal.ReleaseComObject(sel);
					}
					if (win != null)
					{
						Marshal.ReleaseComObject(win);
					}
				}
				return;
			}
			Presentation pres = null;
			PPT.Slides slds = null;
			SlideRange sldrng_ = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				pres = PptApp.ActivePresentation;
				slds = pres.Slides;
				// Range with Type.Missing yields a SlideRange over all slides, so the same
				// SlideRange overload serves both paths.
				sldrng_ = slds.Range(Type.Missing);
				Iterate(sldrng_, action, options);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				if (sldrng_ != null)
				{
					Marshal.ReleaseComObject(sldrng_);
				}
				if (slds != null)
				{
					Marshal.ReleaseComObject(slds);
				}
				if (pres != null)
				{
					Marshal.ReleaseComObject(pres);
				}
			}
		}
		/// <summary>
		/// Errors on one slide are logged and the loop goes on to the next. Each slide is released
		/// after its visit.
		/// </summary>
		private void Iterate(SlideRange sldrng, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			foreach (PPT.Slide sld in sldrng)
			{
				try
				{
					Iterate(sld, action, options);
				}
				catch (Exception e)
				{
					UiHelpers.LogError(e);
				}
				finally
				{
					Marshal.ReleaseComObject(sld);
				}
			}
		}
		/// <summary>
		/// Visits the slide's shapes and then its notes page shapes. An exception in the first part
		/// skips the notes for that slide.
		/// </summary>
		private void Iterate(PPT.Slide sld, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			PPT.Shapes shps = null;
			PPT.SlideRange nps = null;
			PPT.Shapes npshps = null;
			try
			{
				// Slide shapes
				shps = sld.Shapes;
				Iterate(shps, action, options);
				// Slide notes
				nps = sld.NotesPage;
				npshps = nps.Shapes;
				Iterate(npshps, action, options);
			}
			catch (Exception exc)
			{
				UiHelpers.LogError(exc);
			}
			finally
			{
				if (npshps != null)
					Marshal.ReleaseComObject(npshps);
				if (nps != null)
					Marshal.ReleaseComObject(nps);
				if (shps != null)
					Marshal.ReleaseComObject(shps);
			}
		}
		private void Iterate(Microsoft.Office.Interop.PowerPoint.Shapes shps, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			foreach (PPT.Shape shp in shps)
			{
				try
				{
					Iterate(shp, action, options);
				}
				catch (Exception expt)
				{
					UiHelpers.LogError(expt);
				}
				finally
				{
					if (shp != null)
					{
						Marshal.ReleaseComObject(shp);
					}
				}
			}
		}
		private void Iterate(ShapeRange shprng, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			foreach (PPT.Shape shp in shprng)
			{
				try
				{
					Iterate(shp, action, options);
				}
				catch (Exception expt)
				{
					UiHelpers.LogError(expt);
				}
				finally
				{
					Marshal.ReleaseComObject(shp);
				}
			}
		}
		/// <summary>
		/// Dispatches by shape kind: groups recurse into their items, tables into their cells, and
		/// other shapes with a text frame into their text. Shapes without text are ignored.
		/// </summary>
		private void Iterate(PPT.Shape shp, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			if (PowerPointHelpers.IsGroup(shp))
			{
				// Shape is group per se, iterate over children group.
				foreach (PPT.Shape child in PowerPointHelpers.GetGroupItems(shp))
				{
					try
					{
						Iterate(child, action, options);
					}
					catch (Exception expt)
					{
						UiHelpers.LogError(expt);
					}
					finally
					{
						Marshal.ReleaseComObject(child);
					}
				}
			}
			else if (PowerPointHelpers.IsTable(shp))
			{
				// Shape is table per se, iterate over cells.
				PPT.Table tbl = null;
				try
				{
					tbl = shp.Table;
					Iterate(tbl, action, options);
				}
				catch (Exception exc)
				{
					UiHelpers.LogError(exc);
					return;
				}
				finally
				{
					if (tbl != null)
						Marshal.ReleaseComObject(tbl);
				}
			}
			else if (shp.HasTextFrame == MsoTriState.msoTrue)
			{
				// Shape is not a group nor table, but has text frame.
				PPT.TextFrame2 tf = null;
				MsoB.TextRange2 tr = null;
				PPT.PlaceholderFormat phfmt = null;
				try
				{
					tf = shp.TextFrame2;
					tr = tf.TextRange;
					// Detect whether the text is inside the title of the shape.
					bool title = false;
					// Reading Type can throw for some shapes. The mixed default then makes the
					// shape count as a non-placeholder, so its text is treated as body text.
					MsoShapeType sht = MsoShapeType.msoShapeTypeMixed;
					try
					{
						sht = shp.Type;
					}
					catch
					{ }
					if (sht == MsoShapeType.msoPlaceholder)
					{
						phfmt = shp.PlaceholderFormat;
						if (phfmt.Type == PpPlaceholderType.ppPlaceholderTitle
							|| phfmt.Type == PpPlaceholderType.ppPlaceholderCenterTitle
							|| phfmt.Type == PpPlaceholderType.ppPlaceholderVerticalTitle)
						{
							title = true;
						}
					}
					Iterate(tr, title, action, options);
				}
				finally
				{
					if (phfmt != null)
					{
						Marshal.ReleaseComObject(phfmt);
					}
					if (tr != null)
					{
						Marshal.ReleaseComObject(tr);
					}
					if (tf != null)
					{
						Marshal.ReleaseComObject(tf);
					}
				}
			}
		}
		/// <summary>
		/// The first pass visits only selected cells and counts them. If none is selected, the
		/// second pass visits every cell. The fallback has no per-cell catch, so one failing cell
		/// ends it, and the enclosing shape overload logs the error.
		/// </summary>
		private void Iterate(PPT.Table tbl, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			PPT.Rows rows = null;
			PPT.Columns cols = null;
			try
			{
				int cells = 0;
				rows = tbl.Rows;
				cols = tbl.Columns;
				for (int r = 1; r <= rows.Count; r++)
				{
					for (int c = 1; c <= cols.Count; c++)
					{
						PPT.Cell cell = null;
						PPT.Shape shp = null;
						try
						{
							cell = tbl.Cell(r, c);
							if (cell.Selected)
							{
								// Iterate selected cells only.
								shp = cell.Shape;
								Iterate(shp, action, options);
								cells++;
							}
						}
						catch (Exception expt)
						{
							UiHelpers.LogError(expt);
						}
						finally
						{
							if (shp != null)
							{
								Marshal.ReleaseComObject(shp);
							}
							if (cell != null)
							{
								Marshal.ReleaseComObject(cell);
							}
						}
					}
				}
				if (cells == 0)
				{
					// Iterate all cells as fallback.
					for (int r = 1; r <= rows.Count; r++)
					{
						for (int c = 1; c <= cols.Count; c++)
						{
							PPT.Cell cell = null;
							PPT.Shape shp = null;
							try
							{
								cell = tbl.Cell(r, c);
								shp = cell.Shape;
								Iterate(shp, action, options);
							}
							finally
							{
								if (shp != null)
								{
									Marshal.ReleaseComObject(shp);
								}
								if (cell != null)
								{
									Marshal.ReleaseComObject(cell);
								}
							}
						}
					}
				}
			}
			finally
			{
				if (rows != null)
					Marshal.ReleaseComObject(rows);
				if (cols != null)
					Marshal.ReleaseComObject(cols);
			}
		}
		/// <summary>
		/// Hands the range to the callback either run by run or whole. The isTitle flag is passed
		/// through unchanged to every call.
		/// </summary>
		private void Iterate(MsoB.TextRange2 tr, bool isTitle, Action<MsoB.TextRange2, bool> action, IterateOptions options)
		{
			MsoB.TextRange2 trs = null;
			try
			{
				// Arguments of -1 and -1 request all runs of the range.
				trs = tr.get_Runs(-1, -1);
				// Empty text has no runs, so even with ReturnRuns the callback then gets the whole
				// range once.
				if (options.HasFlag(IterateOptions.ReturnRuns) && trs.Count > 0)
				{
					// Iterate by character runs.
					foreach (MsoB.TextRange2 t in trs)
					{
						try
						{
							action(t, isTitle);
						}
						catch (Exception exc)
						{
							UiHelpers.LogError(exc);
						}
						finally
						{
							if (!options.HasFlag(IterateOptions.DontRelease))
							{
								Marshal.ReleaseComObject(t);
							}
						}
					}
				}
				else
				{
					// Iterate as a whole.
					if (options.HasFlag(IterateOptions.DontRelease))
					{
						// The caller releases tr in its own finally. With DontRelease the callback
						// therefore gets a separate Characters range covering the full text, which
						// it can keep and release itself.
						action(tr.get_Characters(-1, -1), isTitle);
					}
					else
					{
						action(tr, isTitle);
					}
				}
			}
			catch (Exception exc)
			{
				UiHelpers.LogError(exc);
				return;
			}
			finally
			{
				if (trs != null)
				{
					Marshal.ReleaseComObject(trs);
				}
			}
		}
		#endregion
	}
}
