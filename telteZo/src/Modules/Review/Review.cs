/*
 * Provides the review commands of a PowerPoint ribbon module: inserting, finding and deleting
 * comment and sticker shapes, and stamping or clearing slide-number badges. Execute checks for an
 * active presentation and sends each control id to a private worker. Insert, the split-button drop
 * menu and the ribbon dynamic menu all read the same element wizard XML. They list items under
 * hidden menus with thumbs='0' whose id starts with "Comment" or "Sticker". Shapes are recognised
 * only by their tags, and FindNext keeps a per-type position in lastIndex between calls. COM
 * objects taken from PowerPoint are released explicitly with Marshal.ReleaseComObject, mostly in
 * finally blocks.
 */
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Ribbon;
using telteZo.Modules.ElementWizard;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Bitmap = System.Drawing.Bitmap;
using File = System.IO.File;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using View = Microsoft.Office.Interop.PowerPoint.View;

namespace telteZo.Modules.Review
{
	using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
	public class Review : Module
	{
		/// <summary>
		/// Tag keys for comments and stickers. DeleteAll and FindNext treat a shape as a match when
		/// these keys hold any non-empty value.
		/// </summary>
		private const string COMMENT_TAG = "RENDAVO_COMMENT";
		private const string STICKER_TAG = "RENDAVO_STICKER";
		/// <summary>
		/// A second tag key that also marks shapes, by the value it holds: "CommentTagValue" for
		/// comments, "Sticker" for stickers and "PageNumber" for page-number badges.
		/// </summary>
		private const string DORVANEX_TAG = "DorvanexCustomTagKey";

		#region Constructors

		public Review() : base()
		{
		}

		#endregion Constructors
		#region Public Methods

		/*********************
		 * Must execute procedures
		 *********************/
		public override void Execute(string id, object sender, string tag)
		{
			// The check runs before the switch, so no worker starts without an active
			// presentation. Ids with no matching case are ignored without any message.
			if (!PowerPointHelpers.HasActivePresentation(true, true))
			{
				return;
			}

			switch (id)
			{
				case "InsertComment":
					Insert(tag, ReviewType.Comments);
					break;
				case "FindNextComment":
					this.FindNext(ReviewType.Comments);
					break;
				case "DeleteAllComments":
					this.DeleteAll(ReviewType.Comments);
					break;
				case "InsertSticker":
					this.Insert(tag, ReviewType.Stickers);
					break;
				case "FindNextSticker":
					this.FindNext(ReviewType.Stickers);
					break;
				case "DeleteAllStickers":
					this.DeleteAll(ReviewType.Stickers);
					break;
				case "InsertPageNumbers":
					this.InsertPageNumbers();
					break;
				case "DeletePageNumbers":
					this.DeletePageNumbers();
					break;
			}
		}

		/// <summary>
		/// Override to determine if the created image is restored to clipboard.
		/// </summary>
		/// <param name="id">Control id.</param>
		/// <returns>True or False.</returns>
		public override bool RestoreClipboard(string id)
		{
			// Only the two insert commands, which paste elements through the element wizard,
			// answer true; every other id answers false.
			return id == "InsertComment" || id == "InsertSticker";
		}

		/// <summary>
		/// One slot per ReviewType, indexed by the enum cast to int. Each slot holds how many
		/// matching shapes FindNext has already stepped past, so the next call selects the one
		/// after them.
		/// </summary>
		private int[] lastIndex = new int[2];

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Stamps every slide with a small badge showing its slide number. Existing badges are
		/// removed first on each slide, so running the command again replaces the badges instead of
		/// stacking new ones.
		/// </summary>
		private void InsertPageNumbers()
		{
			if (!PowerPointHelpers.HasActivePresentation(true, true)) return;
			Presentation pres = null;
			Slides slds = null;
			PageSetup pgs = null;
			try
			{
				pres = PowerPointHelpers.PptApp.ActivePresentation;
				slds = pres.Slides;
				pgs = pres.PageSetup;

				// The corporate red is converted once and reused as the fill colour of every
				// badge.
				int val = ColorHelpers.ToRgb(telteZo.Core.Constants.CORPORATE_RED);
				float width = PowerPointHelpers.CentimetersToPoints(0.75f);
				float height = PowerPointHelpers.CentimetersToPoints(0.5f);
				// The left and top values put the badge's right and bottom edges on the slide
				// edges. For example, 0.75 cm is about 21.26 pt, so on a 960 pt wide slide left is
				// about 938.7.
				float left = pgs.SlideWidth - width;
				float top = pgs.SlideHeight - height;

				foreach (Slide sld in slds)
				{
					Shapes shps = null;
					Shape shp = null;
					Tags tgs = null;
					Microsoft.Office.Interop.PowerPoint.TextFrame2 tb = null;
					TextRange2 tr = null;
					ParagraphFormat2 pf = null;
					BulletFormat2 bf = null;
					Microsoft.Office.Interop.PowerPoint.FillFormat bff = null;
					Microsoft.Office.Interop.PowerPoint.ColorFormat bffc = null;
					Microsoft.Office.Interop.PowerPoint.LineFormat lf = null;
					Microsoft.Office.Interop.PowerPoint.ColorFormat lffg = null;
					Font2 f = null;
					Microsoft.Office.Core.FillFormat ff = null;
					Microsoft.Office.Core.ColorFormat ffg = null;
					try
					{
						Cursor.Current = Cursors.WaitCursor;
						shps = sld.Shapes;
						DeletePageNumbers(shps);
						// The shape is created at zero size; its final size and position are
						// applied last, after autosize has been turned off.
						shp = shps.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0, 0);
						tgs = shp.Tags;
						// This tag is what DeletePageNumbers(Shapes) looks for when it clears
						// badges later.
						tgs.Add("rendavo_page_number", "1");
						tb = shp.TextFrame2;
						tr = tb.TextRange;
						// The number is written as plain text at insert time, so reordering slides
						// later leaves stale numbers until the command is run again.
						tr.Text = sld.SlideNumber.ToString();
						// The preset style is applied before the individual fill, line and text
						// settings. Applying it afterwards could override them.
						shp.ShapeStyle = MsoShapeStyleIndex.msoShapeStylePreset1;
						bff = shp.Fill;
						// Each property is compared before it is written, so only values that
						// differ are set.
						if (bff.Type != MsoFillType.msoFillSolid)
							bff.Solid();
						bffc = bff.ForeColor;
						if (bffc.RGB != val)
							bffc.RGB = val;
						lf = shp.Line;
						if (lf.Visible != MsoTriState.msoTrue)
							lf.Visible = MsoTriState.msoTrue;
						if (lf.Weight != 0.75f)
							lf.Weight = 0.75f;
						// Reading DashStyle can throw a COMException with this specific error
						// code. In that case the solid style is written directly; other errors
						// leave the slide loop.
						try
						{
							if (lf.DashStyle != MsoLineDashStyle.msoLineSolid)
								lf.DashStyle = MsoLineDashStyle.msoLineSolid;
						}
						catch (COMException ce) when (ce.ErrorCode == -2147467259)
						{ lf.DashStyle = MsoLineDashStyle.msoLineSolid; }
						lffg = lf.ForeColor;
						// The outline is white, and the text is also made white further down.
						if (lffg.RGB != 0xFFFFFF) lffg.RGB = 0xFFFFFF;
						pf = tr.ParagraphFormat;
						if (pf.Alignment != MsoParagraphAlignment.msoAlignCenter)
							pf.Alignment = MsoParagraphAlignment.msoAlignCenter;	//generated for every slide - always center align
						bf = pf.Bullet;
						if (bf.Visible != MsoTriState.msoFalse) bf.Visible = MsoTriState.msoFalse;
						if (pf.FirstLineIndent != 0.0f) pf.FirstLineIndent = 0.0f;
						if (pf.LeftIndent != 0.0f) pf.LeftIndent = 0.0f;
						f = tr.Font;
						// Size and name are written unconditionally, unlike the compared
						// properties around them.
						f.Size = 8;
						f.Name = "Segoe UI";
						if (f.Bold != MsoTriState.msoFalse) f.Bold = MsoTriState.msoFalse;
						if (f.Italic != MsoTriState.msoFalse) f.Italic = MsoTriState.msoFalse;
						if (f.UnderlineStyle != MsoTextUnderlineType.msoNoUnderline)
							f.UnderlineStyle = MsoTextUnderlineType.msoNoUnderline;
						if (f.Spacing != 0.0f) f.Spacing = 0.0f;
						ff = f.Fill;
						if (ff.Type != MsoFillType.msoFillSolid) ff.Solid();
						ffg = ff.ForeColor;
						if (ffg.RGB != 0xFFFFFF) ffg.RGB = 0xFFFFFF;

						// let's disable word wrap
						if (tb.AutoSize != MsoAutoSize.msoAutoSizeNone) tb.AutoSize = MsoAutoSize.msoAutoSizeNone;
						// With autosize off and wrapping off, the single-line number stays inside
						// the fixed 0.75 by 0.5 cm box.
						if (tb.WordWrap != MsoTriState.msoFalse) tb.WordWrap = MsoTriState.msoFalse;

						if (tb.HorizontalAnchor != MsoHorizontalAnchor.msoAnchorNone)
							tb.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
						if (tb.VerticalAnchor != MsoVerticalAnchor.msoAnchorMiddle)
							tb.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
						// Zero margins together with the middle anchor centre the digits
						// vertically in the small box.
						if (tb.MarginBottom != 0.0f) tb.MarginBottom = 0.0f;
						if (tb.MarginLeft != 0.0f) tb.MarginLeft = 0.0f;
						if (tb.MarginRight != 0.0f) tb.MarginRight = 0.0f;
						if (tb.MarginTop != 0.0f) tb.MarginTop = 0.0f;
						shp.Width = width;
						shp.Height = height;
						shp.Left = left;
						shp.Top = top;
					}
					finally
					{
						// The cursor is reset after every slide and set to waiting again at the
						// start of the next one.
						Cursor.Current = Cursors.Default;
						if (ffg != null)
							Marshal.ReleaseComObject(ffg);
						if (ff != null)
							Marshal.ReleaseComObject(ff);
						if (f != null)
							Marshal.ReleaseComObject(f);
						if (lffg != null)
							Marshal.ReleaseComObject(lffg);
						if (lf != null)
							Marshal.ReleaseComObject(lf);
						if (bffc != null)
							Marshal.ReleaseComObject(bffc);
						if (bff != null)
							Marshal.ReleaseComObject(bff);
						if (bf != null)
							Marshal.ReleaseComObject(bf);
						if (pf != null)
							Marshal.ReleaseComObject(pf);
						if (tr != null)
							Marshal.ReleaseComObject(tr);
						if (tb != null)
							Marshal.ReleaseComObject(tb);
						if (tgs != null)
							Marshal.ReleaseComObject(tgs);
						if (shp != null)
							Marshal.ReleaseComObject(shp);
						if (shps != null)
							Marshal.ReleaseComObject(shps);
						// The Slide handed out by foreach is released here after each iteration.
						Marshal.ReleaseComObject(sld);
					}
				}
			}
			catch (Exception e)
			{
				// An exception on any slide lands here, so the remaining slides are not processed.
				// Badges already added stay in place.
				UiHelpers.ReportError(e, EventLogEntryType.Warning);
			}
			finally
			{
				if (pgs != null)
					Marshal.ReleaseComObject(pgs);
				if (slds != null)
					Marshal.ReleaseComObject(slds);
				if (pres != null)
					Marshal.ReleaseComObject(pres);
			}
		}

		/// <summary>
		/// Removes the badges from every slide by handing each slide's Shapes to the overload
		/// below.
		/// </summary>
		private void DeletePageNumbers()
		{
			if (!PowerPointHelpers.HasActivePresentation(true, true)) return;
			Presentation pres = null;
			Slides slds = null;
			try
			{
				pres = PowerPointHelpers.PptApp.ActivePresentation;
				slds = pres.Slides;
				foreach (Slide sld in slds)
				{
					Shapes shps = null;
					try
					{
						shps = sld.Shapes;
						DeletePageNumbers(shps);
					}
					finally
					{
						if (shps != null)
							Marshal.ReleaseComObject(shps);
						Marshal.ReleaseComObject(sld);
					}
				}
			}
			catch (Exception e)
			{
				UiHelpers.ReportError(e, EventLogEntryType.Warning);
			}
			finally
			{
				if (slds != null)
					Marshal.ReleaseComObject(slds);
				if (pres != null)
					Marshal.ReleaseComObject(pres);
			}
		}

		private void DeletePageNumbers(Shapes shps)
		{
			// The loop runs backwards because Delete shifts later indexes down. For example, with
			// three shapes, deleting shape 2 in a forward pass would move shape 3 to index 2, and
			// it would be skipped.
			for (int c = shps.Count; c > 0; c--)
			{
				Shape shp = null;
				Tags tgs = null;
				try
				{
					shp = shps[c];
					tgs = shp.Tags;
					// A shape counts as a badge if it carries this module's own badge tag, or if
					// the shared key holds "PageNumber".
					if (tgs["rendavo_page_number"] == "1" || tgs[DORVANEX_TAG] == "PageNumber")
						shp.Delete();
				}
				finally
				{
					if (tgs != null)
						Marshal.ReleaseComObject(tgs);
					if (shp != null)
						Marshal.ReleaseComObject(shp);
				}
			}
		}

		/// <summary>
		/// Insert the comment or sticker to the current slide.
		/// </summary>
		/// <param name="tag">Tag from the control. If is null, the configured comment or sticker is inserted.</param>
		/// <param name="reviewType">The review type, comment or sticker.</param>
		private void Insert(string tag, ReviewType reviewType)
		{
			// Find element with tag to paste
			SafeXmlDocument xml = ElementWizard.ElementWizard.GetElementWizardXml(false);

			// A missing wizard XML ends the call silently, without the not-configured message
			// shown at the end.
			if (xml == null)
				return;

			string idName;

			switch (reviewType)
			{
				case ReviewType.Comments:
					idName = "Comment";
					break;
				case ReviewType.Stickers:
					idName = "Sticker";
					break;
				default:
					return;
			}
			// The XPath keeps items in hidden menus with thumbs='0' whose id starts with the type
			// word. The same query is used in DropMenu_Opening and GetContent.
			foreach (XmlElement item in xml.SelectNodes("//menu[@hidden='1' and @thumbs='0']/item[starts-with(@id, '" + idName + "')]"))
			{
				string id = item.GetAttribute("id");

				// With a tag, only the item whose id matches it exactly is used. With an empty
				// tag, the first valid item is inserted.
				if (!string.IsNullOrWhiteSpace(tag) && id != tag)
					continue;

				string name = XmlHelpers.GetAttributeInCurrentCulture(item, "name");

				// Items with no id, or with no name in the current culture, are skipped and are
				// never inserted.
				if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(name))
					continue;

				if (reviewType == ReviewType.Stickers)
				{
					// For stickers, the optional replace attribute lists sticker tag values
					// separated by '|'. On the first slide of the current selection, shapes whose
					// sticker tag equals one of them are deleted before pasting. For example,
					// "A|B" removes shapes tagged A or B.
					string replace = item.GetAttribute("replace");
					if (!string.IsNullOrWhiteSpace(replace))
					{
						var tags = replace.Split('|').ToList();
						DocumentWindow docu = null;
						Selection sel = null;
						SlideRange sldr = null;
						Slide sld = null;
						Shapes shps = null;

						try
						{
							docu = PowerPointHelpers.PptApp.ActiveWindow;
							sel = docu.Selection;
							sldr = sel.SlideRange;
							sld = sldr[1];
							shps = sld.Shapes;
							// The loop runs backwards so that deleting a shape does not shift the
							// shapes still to be checked.
							for (int i = shps.Count; i > 0; i--)
							{
								Shape shp = null;
								Tags tgs = null;
								try
								{
									shp = shps[i];
									tgs = shp.Tags;
									string tg = tgs[STICKER_TAG];
									if (!string.IsNullOrWhiteSpace(tg) &&
										tags.Contains(tg))
										shp.Delete();
								}
								catch { }
								finally
								{
									if (tgs != null)
										Marshal.ReleaseComObject(tgs);
									if (shp != null)
										Marshal.ReleaseComObject(shp);
								}
							}
						}
						catch { }
						finally
						{
							if (shps != null)
								Marshal.ReleaseComObject(shps);
							if (sld != null)
								Marshal.ReleaseComObject(sld);
							if (sldr != null)
								Marshal.ReleaseComObject(sldr);
							if (sel != null)
								Marshal.ReleaseComObject(sel);
							if (docu != null)
								Marshal.ReleaseComObject(docu);
						}
					}
				}

				// Stickers paste with PasteMode.Default and comments with PasteMode.Unknown; the
				// meaning of each mode belongs to ElementWizard.
				PasteMode pasteMode = reviewType == ReviewType.Stickers ? PasteMode.Default : PasteMode.Unknown;
				ElementWizard.ElementWizard.PasteElements(id, pasteMode);

				// select the added comment for editing
				if (reviewType == ReviewType.Comments)
				{
					DocumentWindow docu = null;
					Selection sel = null;
					TextRange2 trs = null;
					TextRange2 tr = null;

					try
					{
						docu = PowerPointHelpers.PptApp.ActiveWindow;
						sel = docu.Selection;
						trs = sel.TextRange2;
						// A zero-length range one character past the end puts the caret after the
						// pasted text, ready for typing. This relies on the selection after the
						// paste holding the new comment's text; any failure is ignored.
						tr = trs.Characters[trs.Length + 1, 0];
						tr.Select();
					}
					catch { }
					finally
					{
						if (tr != null)
							Marshal.ReleaseComObject(tr);
						if (trs != null)
							Marshal.ReleaseComObject(trs);
						if (sel != null)
							Marshal.ReleaseComObject(sel);
						if (docu != null)
							Marshal.ReleaseComObject(docu);
					}
				}

				// Returns after the first usable item, so at most one element is inserted per
				// call.
				return;
			}

			// Reached only when no item passed the tag, id and name checks.
			UiHelpers.ShowInformation(ResourceManager.GetString("NotConfiguredInfo"), FormLocation.NearCursor, false);
		}

		/// <summary>
		/// Delete all comments or stickers in all slides of the presentation.
		/// </summary>
		/// <param name="type">The review type, comment or sticker.</param>
		private void DeleteAll(ReviewType type)
		{
			if (!PowerPointHelpers.HasActivePresentation(true, true))
			{
				return;
			}

			// Matches from all slides are collected first so the confirmation can state a single
			// total. These shapes are kept unreleased until after the question.
			List<Shape> found = new List<Shape>();

			Presentation pres = null;
			Slides slides = null;

			try
			{
				pres = PowerPointHelpers.PptApp.ActivePresentation;
				slides = pres.Slides;

				foreach (Slide slide in slides)
				{
					Shapes shapes = slide.Shapes;
					foreach (Shape shape in shapes)
					{
						Tags tags = shape.Tags;

						// For comments or stickers, any non-empty value under the module's own key
						// counts, as does the matching value under the shared key.
						if ((type == ReviewType.Comments && (tags[COMMENT_TAG] != "" ||
							(tags[DORVANEX_TAG] == "CommentTagValue"))) ||
							(type == ReviewType.Stickers && (tags[STICKER_TAG] != "" ||
							(tags[DORVANEX_TAG] == "Sticker"))))
							found.Add(shape);
						else
							Marshal.ReleaseComObject(shape);
						Marshal.ReleaseComObject(tags);
					}
					Marshal.ReleaseComObject(shapes);
					Marshal.ReleaseComObject(slide);
				}
			}
			catch (Exception e)
			{
				// After an error, the shapes collected so far still go on to the question and can
				// be deleted.
				UiHelpers.ReportError(e, EventLogEntryType.Warning);
			}
			finally
			{
				if (slides != null) Marshal.ReleaseComObject(slides);
				if (pres != null) Marshal.ReleaseComObject(pres);
			}

			if (found.Count == 0)
			{
				UiHelpers.ShowInformation(type == ReviewType.Stickers ? ResourceManager.GetString("NoStickersFound_Info") :
					ResourceManager.GetString("NoCommentsFound_Info"), FormLocation.NearCursor, false);
				return;
			}

			// The format string receives the match count. The second button is the default, so
			// pressing Enter declines.
			bool doDelete = UiHelpers.AskQuestion(string.Format(type == ReviewType.Stickers ?
				ResourceManager.GetString("ConfirmDeleteStickers_Question") :
				ResourceManager.GetString("ConfirmDeleteComments_Question"), found.Count),
				MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes;

			// Each collected shape is released whether or not it was deleted.
			foreach (Shape shape in found)
			{
				if (doDelete)
				{
					shape.Delete();
				}
				Marshal.ReleaseComObject(shape);
			}
		}

		/// <summary>
		/// Find next comment or sticker in the presentation. Move the selection to that.
		/// </summary>
		/// <param name="type">The review type, comment or sticker.</param>
		private void FindNext(ReviewType type)
		{
			if (!PowerPointHelpers.HasActivePresentation(true, true))
			{
				return;
			}

			// Counts matching visible shapes in slide order, then in shape order within each
			// slide. This count is compared with the stored position for the type.
			int i = 0;
			Shape nextShape = null, firstShape = null;
			Presentation pres = null;
			DocumentWindow window = null;
			View view = null;
			Slides slides = null;

			try
			{
				pres = PowerPointHelpers.PptApp.ActivePresentation;
				window = PowerPointHelpers.PptApp.ActiveWindow;
				view = window.View;
				slides = pres.Slides;

				foreach (Slide slide in slides)
				{
					Shapes shapes = slide.Shapes;

					foreach (Shape shape in shapes)
					{
						// Hidden shapes are skipped and do not count towards the position.
						if (shape.Visible == MsoTriState.msoTrue)
						{
							Tags tags = shape.Tags;

							if ((type == ReviewType.Comments && (tags[COMMENT_TAG] != "" ||
								(tags[DORVANEX_TAG] == "CommentTagValue"))) ||
								(type == ReviewType.Stickers && (tags[STICKER_TAG] != "" ||
								(tags[DORVANEX_TAG] == "Sticker"))))
							{
								i++;
								// The first match is kept unreleased so the search can wrap around
								// to it when no later match exists.
								if (firstShape == null)
									firstShape = shape;

								// The match numbered one past the stored position is chosen, and
								// the position moves forward. For example, with lastIndex at 2,
								// the third match is selected and lastIndex becomes 3; on the
								// first call the first match is chosen.
								if (i == lastIndex[(int)type] + 1)
								{
									nextShape = shape;
									lastIndex[(int)type]++;
								}
								else
								{
									// The first match is not released here because it may still be
									// needed for the wrap-around or may be the chosen shape.
									if (shape != firstShape)
									{
										Marshal.ReleaseComObject(shape);
									}
								}
							}
							else
							{
								Marshal.ReleaseComObject(shape);
							}
							Marshal.ReleaseComObject(tags);
							if (nextShape != null)
							{
								break;
							}
						}
						else
						{
							Marshal.ReleaseComObject(shape);
						}
					}
					Marshal.ReleaseComObject(shapes);
					Marshal.ReleaseComObject(slide);
					if (nextShape != null)
					{
						break;
					}
				}
				// When no match lies past the stored position, the search wraps to the first match
				// and the position is set to 1, so the next call goes to the second match. For
				// example, with three matches and lastIndex at 3, the next call selects the first.
				if (nextShape == null)
				{
					nextShape = firstShape;
					lastIndex[(int)type] = 1;
				}
				if (nextShape != null)
				{
					// Outside the normal view, a built-in command is run and DoEvents lets
					// PowerPoint process it before GotoSlide is called.
					if (view.Type != PpViewType.ppViewNormal)
					{
						PowerPointHelpers.ExecuteMso("ViewThumbnailViewPowerPoint");
						System.Windows.Forms.Application.DoEvents();
					}
					// The shape's parent is taken as a Slide to find the slide index to go to.
					Slide parent = nextShape.Parent;
					view.GotoSlide(parent.SlideIndex);
					Marshal.ReleaseComObject(parent);
					nextShape.Select(MsoTriState.msoTrue);
				}
				else
					UiHelpers.ShowInformation(type == ReviewType.Stickers ? ResourceManager.GetString("NoStickersFound_Info") :
						ResourceManager.GetString("NoCommentsFound_Info"), FormLocation.NearCursor, false);
			}
			catch (Exception e)
			{
				UiHelpers.ReportError(e, EventLogEntryType.Warning);
			}
			finally
			{
				// If the first and the chosen shape are the same object, it is released only once.
				if (firstShape != null)
					Marshal.ReleaseComObject(firstShape);
				if (nextShape != null && nextShape != firstShape)
					Marshal.ReleaseComObject(nextShape);
				if (slides != null)
					Marshal.ReleaseComObject(slides);
				if (view != null)
					Marshal.ReleaseComObject(view);
				if (window != null)
					Marshal.ReleaseComObject(window);
				if (pres != null)
					Marshal.ReleaseComObject(pres);
			}
		}

		#endregion Private Methods

		#region Select controls methods and events

		/// <summary>
		/// Creates the split button and hooks its drop-down menu events.
		/// </summary>
		public override TaskPaneSplitButton CreateSplitButton(string id, bool showLabel, bool showImage,
			string label, string toolTipTitle, string toolTipText, string tag)
		{
			var button = base.CreateSplitButton(id, showLabel, showImage, label, toolTipTitle, toolTipText, tag);

			// The control id is stored in the menu's Tag so that DropMenu_Opening knows whether to
			// list comments or stickers.
			button.DropMenu.Opening += DropMenu_Opening;
			button.DropMenu.Closing += DropMenu_Closing;
			button.DropMenu.Tag = id;
			return button;
		}

		private void DropMenu_Opening(object sender, CancelEventArgs e)
		{
			var menu = (ContextMenuStrip)sender;
			// The items are rebuilt from the wizard XML each time the menu opens. DropMenu_Closing
			// disposes them again.
			menu.Items.Clear();

			SafeXmlDocument xml = ElementWizard.ElementWizard.GetElementWizardXml(false);

			if (xml != null)
			{
				string id = (string)menu.Tag;
				string type;

				switch (id)
				{
					case "InsertComment":
						type = "Comment";
						break;
					case "InsertSticker":
						type = "Sticker";
						break;
					default:
						// An id other than the two insert commands cancels the opening.
						e.Cancel = true;
						return;
				}

				Style style = StyleManager.GetStyle(false);

				foreach (XmlElement item in xml.SelectNodes("//menu[@hidden='1' and @thumbs='0']/item[starts-with(@id, '" + type + "')]"))
				{
					string itemId = item.GetAttribute("id");

					string itemName = XmlHelpers.GetAttributeInCurrentCulture(item, "name");

					if (string.IsNullOrWhiteSpace(itemId) || string.IsNullOrWhiteSpace(itemName))
						continue;

					Bitmap img = null;

					try
					{ 
						// Icons are looked up in order: style folder with zoom suffix, style
						// folder plain, shared icons with zoom suffix, shared icons plain, then a
						// "{id}_Image" resource. For example, item "Comment1" at zoom 150 is first
						// tried as "Comment1_150.png".
						string path = Path.Combine(style.Path, "Icons", $"{ itemId }_{ UiHelpers.ZoomPercent}.png");

						if (!File.Exists(path))
							path = Path.Combine(style.Path, "Icons", $"{ itemId }.png");
						if (!File.Exists(path))
							path = Path.Combine(Paths.Icons, $"{ itemId }_{ UiHelpers.ZoomPercent}.png");
						if (!File.Exists(path))
							path = Path.Combine(Paths.Icons, $"{ itemId }.png");

						if (File.Exists(path))
							img = new Bitmap(path);
						else
							img = ResourceManager.GetObject($"{ itemId }_Image") as Bitmap;
					}
					catch (Exception ex)
					{
						// A failed image load is only logged, and the item is still added without
						// an image.
						UiHelpers.LogError(ex);
					}

					var menuItem = new ToolStripMenuItem
					{
						Image = img,
						Tag = itemId,
						Text = itemName
					};
					menuItem.Click += Button_Click;
					menu.Items.Add(menuItem);
				}
			}

			// When nothing was added, including when the XML is missing, a disabled not-configured
			// entry keeps the menu from being empty.
			if (menu.Items.Count == 0)
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Enabled = false;
				menuItem.Text = ResourceManager.GetString("NotConfigured");
				menu.Items.Add(menuItem);
			}

			e.Cancel = false;
		}

		private void DropMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			var menu = (ContextMenuStrip)sender;

			// Every item added by Opening is a ToolStripMenuItem, so this cast holds. Images and
			// items are disposed in reverse order.
			for (int i = menu.Items.Count - 1; i >= 0; i--)
			{
				var item = (ToolStripMenuItem)menu.Items[i];
				if (item.Image != null)
				{
					item.Image.Dispose();
					item.Image = null;
				}
				item.Dispose();
			}
		}

		private void Button_Click(object sender, EventArgs e)
		{
			var tag = (string)((ToolStripMenuItem)sender).Tag;
			// An id starting with "Sticker" is treated as a sticker; anything else is handled as a
			// comment.
			var type = tag.StartsWith("Sticker", StringComparison.Ordinal) ? ReviewType.Stickers : ReviewType.Comments;
			Insert(tag, type);
		}

		/// <summary>
		/// Override to get the image for the control.
		/// </summary>
		/// <param name="id">Control id.</param>
		/// <param name="tag">Tag from the control.</param>
		/// <param name="control">The ribbon control.</param>
		/// <returns>The bitmap or null.</returns>
		public override Bitmap GetImage(string id, string tag = null, object control = null)
		{
			// For the insert controls with a tag, only the shared icon folder and resources are
			// searched, not the style folder used by the drop menu. If nothing is found or an
			// error occurs, the base image is used.
			if (id == "InsertComment" || id == "InsertSticker")
			{
				if (!string.IsNullOrWhiteSpace(tag))
				{
					try
					{
						string path = Path.Combine(Paths.Icons, $"{ tag }_{ UiHelpers.ZoomPercent}.png");

						if (!File.Exists(path))
							path = Path.Combine(Paths.Icons, $"{ tag }.png");

						if (File.Exists(path))
							return new Bitmap(path);
						else
						{
							Bitmap img = ResourceManager.GetObject($"{ tag }_Image") as Bitmap;
							if (img != null)
								return img;
						}
					}
					catch (Exception ex)
					{
						UiHelpers.LogError(ex);
					}
				}
			}
			return base.GetImage(id, tag, control);
		}

		/// <summary>
		/// This function is called in menu or gallery control.
		/// </summary>
		/// <param name="id">Control id.</param>
		/// <param name="tag">Tag from the control.</param>
		/// <param name="control">The ribbon control.</param>
		/// <returns>The XML.</returns>
		public override string GetContent(string id, string tag = null, object control = null)
		{
			// Builds the dynamic-menu XML for the ribbon: one button per configured element of the
			// requested type. Each button's tag carries the element id.
			StringBuilder xml = new StringBuilder("<menu xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\" >");

			int cnt = 0;

			string type = null;

			switch (id)
			{
				case "InsertCommentMenu":
					type = "Comment";
					break;
				case "InsertStickerMenu":
					type = "Sticker";
					break;
			}

			if (type != null)
			{
				SafeXmlDocument xmlDoc = ElementWizard.ElementWizard.GetElementWizardXml(false);

				if (xmlDoc != null)
				{
					foreach (XmlElement item in xmlDoc.SelectNodes("//menu[@hidden='1' and @thumbs='0']/item[starts-with(@id, '" + type + "')]"))
					{
						string itemId = item.GetAttribute("id");

						string itemName = XmlHelpers.GetAttributeInCurrentCulture(item, "name");

						if (string.IsNullOrWhiteSpace(itemId) || string.IsNullOrWhiteSpace(itemName))
							continue;

						// GetNextControlId keeps every button id unique across rebuilds. The label
						// is attribute-encoded.
						xml.Append($@"<button id=""telteZo.Review.Insert{ type }-{ RibbonManager.GetNextControlId() }"" label=""{ XmlHelpers.EncodeAttribute(itemName, true) }"" tag=""{ itemId }"" onAction=""OnAction"" getImage=""GetImage"" />");
						cnt++;
					}
				}
			}

			// With no usable items, or an unrecognised menu id, a single disabled not-configured
			// button is emitted instead.
			if (cnt == 0)
				xml.Append($@"<button id=""telteZo.ElementWizard.PasteElement-{ RibbonManager.GetNextControlId() }"" label=""{ ResourceManager.GetString("NotConfigured") }"" enabled=""false""/>");

			xml.Append("</menu>");
			return xml.ToString();
		}

		#endregion Select controls methods and events
	}
}
