/*
 * Applies bullet, numbering, indent-level and bullet-colour commands to whatever is selected in
 * PowerPoint, guided by level settings read from an XML file in the current style. Execute checks
 * the view and the selection. The Iterate overloads then walk down from slides (including their
 * notes pages), shape ranges, groups and table cells to text ranges, skipping title placeholders,
 * and apply the action paragraph by paragraph. When the XML's levels element has mode "simple",
 * bullet and numbering commands move paragraphs to levels listed in the file; otherwise they set
 * bullet visibility and type directly. After each text range, every action except the text-colour
 * one calls FormatTextFrame, which merges the current style's level-1 bullet settings into the XML
 * and formats the bullets of the enclosing text frame.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;

namespace telteZo.Modules.Indents
{
	public class Indents : Module
	{
		#region Constants

		/// <summary>
		/// Loaded through FileHelpers.LoadXmlDocumentInCurrentStyle; its /rendavo/levels element
		/// holds the mode, firstBulletLevel and per-level settings read below.
		/// </summary>
		public const string XML_INDENTS = "Indents.xml";

		#endregion

		#region Enumerations

		enum IndentAction
		{
			SetBullet = 1,
			SetNumbering = 2,
			DecreaseIndentLevel = 3,
			IncreaseIndentLevel = 4,
			SetDefault = 5,
			UseTextColor = 6
		}

		#endregion

		#region Override Methods

		public override void Execute(string id, object sender, string tag)
		{
			// Returns early unless the helper's view and selection checks pass; ids not listed
			// below do nothing.
			if (!PowerPointHelpers.IsView(false, true, true, false, false, false, false, true, true, false, true) || !PowerPointHelpers.HasSelection(true)) return;

			if (id == "SetBullet") Iterate(IndentAction.SetBullet);
			else if (id == "SetNumbering") Iterate(IndentAction.SetNumbering);
			else if (id == "IncreaseIndentLevel") Iterate(IndentAction.IncreaseIndentLevel);
			else if (id == "DecreaseIndentLevel") Iterate(IndentAction.DecreaseIndentLevel);
			else if (id == "SetDefault") Iterate(IndentAction.SetDefault);
			else if (id == "UseTextColor") Iterate(IndentAction.UseTextColor);
		}

		#endregion

		#region Private Methods

		private void Iterate(IndentAction action)
		{
			// Loaded once per command and handed down through the whole recursion; the methods
			// below allow it to be null.
			SafeXmlDocument xmlDoc = FileHelpers.LoadXmlDocumentInCurrentStyle(XML_INDENTS);
			DocumentWindow dw = PptApp.ActiveWindow;
			Selection sel = dw.Selection;
			// Other selection types match no case, so only sel and dw are released.
			switch (sel.Type)
			{
				case PpSelectionType.ppSelectionSlides:
					SlideRange sldrng = sel.SlideRange;
					Iterate(sldrng, action, xmlDoc);
					Marshal.ReleaseComObject(sldrng);
					break;
				case PpSelectionType.ppSelectionShapes:
					ShapeRange shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
					Iterate(shprng, action, xmlDoc);
					Marshal.ReleaseComObject(shprng);
					break;
				case PpSelectionType.ppSelectionText:
					// For a text selection only the selected text is processed, and the selection
					// is passed along so the title-placeholder check can use the selected shape.
					Microsoft.Office.Core.TextRange2 tr = sel.TextRange2;
					Iterate(tr, action, xmlDoc, sel);
					Marshal.ReleaseComObject(tr);
					break;
			}
			Marshal.ReleaseComObject(sel);
			Marshal.ReleaseComObject(dw);
		}
		/// <summary>
		/// Iterates all shapes in a slide range
		/// </summary>
		private void Iterate(SlideRange sldrng, IndentAction action, XmlDocument xmlDoc)
		{
			foreach (Slide sld in sldrng)
			{
				Iterate(sld.Shapes, action, xmlDoc);
				// Notes-page shapes of each selected slide are processed as well.
				Iterate(sld.NotesPage.Shapes, action, xmlDoc);
				Marshal.ReleaseComObject(sld);
			}
		}
		/// <summary>
		/// Iterates all shapes in a shapes object
		/// </summary>
		private void Iterate(Shapes shps, IndentAction action, XmlDocument xmlDoc)
		{
			foreach (Shape shp in shps)
			{
				Iterate(shp, action, xmlDoc);
				Marshal.ReleaseComObject(shp);
			}
		}
		/// <summary>
		/// Iterates all shapes in a shape range
		/// </summary>
		private void Iterate(ShapeRange shprng, IndentAction action, XmlDocument xmlDoc)
		{
			foreach (Shape shp in shprng)
			{
				Iterate(shp, action, xmlDoc);
				Marshal.ReleaseComObject(shp);
			}
		}
		/// <summary>
		/// Iterates all shapes in a shape
		/// </summary>
		private void Iterate(Shape shp, IndentAction action, XmlDocument xmlDoc)
		{
			// Title placeholders are skipped at every depth, including inside groups and tables.
			if (PowerPointHelpers.IsTitlePlaceholder(shp)) return;
			if (PowerPointHelpers.IsGroup(shp))
			{
				foreach (Shape grpShp in PowerPointHelpers.GetGroupItems(shp))
				{
					Iterate(grpShp, action, xmlDoc);
					Marshal.ReleaseComObject(grpShp);
				}
			}
			else if (PowerPointHelpers.IsTable(shp))
			{
				Microsoft.Office.Interop.PowerPoint.Table tbl = shp.Table;
				bool tableSelected = Iterate(tbl, action, xmlDoc);
				// When every cell was selected, the table shape itself is selected again after the
				// edits.
				if (tableSelected) shp.Select();
				Marshal.ReleaseComObject(tbl);
			}
			else
			{
				if (shp.HasTextFrame == MsoTriState.msoTrue)
				{
					Microsoft.Office.Interop.PowerPoint.TextFrame2 tf = shp.TextFrame2;
					Microsoft.Office.Core.TextRange2 tr = tf.TextRange;
					Iterate(tr, action, xmlDoc);
					Marshal.ReleaseComObject(tr);
					Marshal.ReleaseComObject(tf);
				}
			}
		}
		/// <summary>
		/// Iterates all cells in a table. Returns true if ALL cells were selected.
		/// </summary>
		private bool Iterate(Microsoft.Office.Interop.PowerPoint.Table tbl, IndentAction action, XmlDocument xmlDoc)
		{
			Rows rows = tbl.Rows;
			Columns cols = tbl.Columns;
			// Every cell's Selected flag is read before any cell is edited, so the second pass
			// works from the selection as it stood at the start. The array is zero-based while
			// Cell takes one-based indices, hence the -1. Example: a 2×3 table with only cells
			// (1,1) and (2,3) selected processes those two cells and returns false.
			bool[,] cSel = new bool[rows.Count, cols.Count];
			bool allSelected = true;
			for (int i = 1; i <= rows.Count; i++)
			{
				for (int j = 1; j <= cols.Count; j++)
				{
					Cell c = tbl.Cell(i, j);
					cSel[i - 1, j - 1] = c.Selected;
					if (!cSel[i - 1, j - 1]) allSelected = false;
					Marshal.ReleaseComObject(c);
				}
			}
			for (int i = 1; i <= rows.Count; i++)
			{
				for (int j = 1; j <= cols.Count; j++)
				{
					if (cSel[i - 1, j - 1])
					{
						Cell c = tbl.Cell(i, j);
						Microsoft.Office.Interop.PowerPoint.Shape shp = c.Shape;
						Iterate(shp, action, xmlDoc);
						Marshal.ReleaseComObject(shp);
						Marshal.ReleaseComObject(c);
					}
				}
			}
			Marshal.ReleaseComObject(cols);
			Marshal.ReleaseComObject(rows);
			return allSelected;
		}
		/// <summary>
		/// Sets bullets and numbering for a paragraph
		/// </summary>
		private void Iterate(Microsoft.Office.Core.TextRange2 tr, IndentAction action, XmlDocument xmlDoc, Selection sel = null)
		{
			// For a text selection, the first selected shape is checked; if it is a title
			// placeholder, nothing is changed. Lookup failures are swallowed so processing goes
			// on.
			if (sel != null)
			{
				ShapeRange shprng = null;
				Microsoft.Office.Interop.PowerPoint.Shape shp0 = null;
				try
				{
					shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
					shp0 = shprng[1];
					if (PowerPointHelpers.IsTitlePlaceholder(shp0)) return;
				}
				catch
				{
					//nop
				}
				finally
				{
					if (shp0 != null) Marshal.ReleaseComObject(shp0);
					if (shprng != null) Marshal.ReleaseComObject(shprng);
				}
			}
			// Collected first so that each sub-range can be released once its paragraph has been
			// handled.
			List<TextRange2> trs = new List<TextRange2>();
			// Each sub-range of tr.Paragraphs[-1, -1] is handled on its own. If there are none, the whole
			// range is treated as one.
			if (tr.Paragraphs[-1, -1].Count > 0)
			{
				foreach (TextRange2 sentenceTR in tr.Paragraphs[-1, -1])
				{
					trs.Add(sentenceTR);
				}
			}
			else
			{
				trs.Add(tr);
			}
			foreach (TextRange2 tr0 in trs)
			{
				ParagraphFormat2 pf = null;
				BulletFormat2 bf = null;
				try
				{
					pf = tr0.ParagraphFormat;
					bf = pf.Bullet;
					// SetDefault matches no case here, so for that action only FormatTextFrame
					// runs.
					switch (action)
					{
						case IndentAction.SetBullet:
							SetBullet(pf, bf, xmlDoc);
							break;
						case IndentAction.SetNumbering:
							SetNumbering(pf, bf, xmlDoc);
							break;
						case IndentAction.IncreaseIndentLevel:
						case IndentAction.DecreaseIndentLevel:
							SetIndentLevel(pf, action, xmlDoc);
							break;
						case IndentAction.UseTextColor:
							if (bf.UseTextColor != MsoTriState.msoTrue) bf.UseTextColor = MsoTriState.msoTrue;
							break;
					}
				}
				finally
				{
					if (bf != null) Marshal.ReleaseComObject(bf);
					if (pf != null) Marshal.ReleaseComObject(pf);
					// The range passed in belongs to the caller and is not released here.
					if (tr0 != tr) Marshal.ReleaseComObject(tr0);
				}
			}
			// Runs once per text range, after all its paragraphs have been changed.
			if (action != IndentAction.UseTextColor) FormatTextFrame(tr, xmlDoc);
		}
		/// <summary>
		/// Sets a bullet to a paragraph
		/// </summary>
		private void SetBullet(ParagraphFormat2 pf, BulletFormat2 bf, XmlDocument xmlDoc)
		{
			if (IsSimpleMode(xmlDoc))
			{
				// True when bullets are hidden or the paragraph is numbered; otherwise the
				// paragraph already has a bullet and the command removes it by moving to a text
				// level.
				bool useBullet = bf.Visible == MsoTriState.msoFalse || bf.Type == MsoBulletType.msoBulletNumbered;
				XmlElement xLevel;
				if (useBullet)
				{
					// Takes the first level element in document order that has a bullet child and
					// an index at or above the current level. Example: current level 1, bullet
					// levels 2 and 3 gives level 2.
					xLevel = (XmlElement)xmlDoc.SelectSingleNode(string.Format("/rendavo/levels/level[bullet and @index >= {0}]", pf.IndentLevel));
				}
				else
				{
					// Takes the last matching text level at or below the current level. Example:
					// text levels 1 and 2, current level 3 gives level 2.
					xLevel = (XmlElement)xmlDoc.SelectSingleNode(string.Format("(/rendavo/levels/level[text and @index <= {0}])[last()]", pf.IndentLevel));
				}
				// With no matching level in the file, the paragraph keeps both its level and its
				// bullet.
				if (xLevel != null)
				{
					pf.IndentLevel = FileHelpers.ParseInt(xLevel.GetAttribute("index"), 1);
					if (useBullet && bf.Type == MsoBulletType.msoBulletNumbered)
					{
						bf.Type = MsoBulletType.msoBulletUnnumbered;
					}
					else if (!useBullet && bf.Type != MsoBulletType.msoBulletNone)
					{
						bf.Type = MsoBulletType.msoBulletNone;
					}
				}
			}
			else
			{
				// Outside simple mode bullets are hidden; the type is switched to unnumbered only
				// when it is neither unnumbered nor picture.
				if (bf.Type == MsoBulletType.msoBulletUnnumbered || bf.Type == MsoBulletType.msoBulletPicture)
				{
					bf.Visible = MsoTriState.msoFalse;
				}
				else
				{
					bf.Visible = MsoTriState.msoFalse;
					bf.Type = MsoBulletType.msoBulletUnnumbered;
				}
			}
		}
		/// <summary>
		/// Sets a numbered bullet to a paragraph
		/// </summary>
		private void SetNumbering(ParagraphFormat2 pf, BulletFormat2 bf, XmlDocument xmlDoc)
		{
			if (IsSimpleMode(xmlDoc))
			{
				// Mirrors SetBullet: numbering is applied unless the paragraph already shows
				// numbering, in which case it moves back to a text level.
				bool useNumbering =  bf.Visible == MsoTriState.msoFalse || bf.Type != MsoBulletType.msoBulletNumbered;
				XmlElement xLevel;
				if (useNumbering)
				{
					xLevel = (XmlElement)xmlDoc.SelectSingleNode(string.Format("/rendavo/levels/level[numbering and @index >= {0}]", pf.IndentLevel));
				}
				else
				{
					xLevel = (XmlElement)xmlDoc.SelectSingleNode(string.Format("(/rendavo/levels/level[text and @index <= {0}])[last()]", pf.IndentLevel));
				}
				if (xLevel != null)
				{
					pf.IndentLevel = FileHelpers.ParseInt(xLevel.GetAttribute("index"), 1);
					if (useNumbering && bf.Type != MsoBulletType.msoBulletNumbered)
					{
						bf.Type = MsoBulletType.msoBulletNumbered;
					}
					else if (!useNumbering && bf.Type != MsoBulletType.msoBulletNone)
					{
						bf.Type = MsoBulletType.msoBulletNone;
					}
				}
			}
			else
			{
				// Outside simple mode numbering is hidden, and the type is switched to numbered
				// when it is not already numbered.
				if (bf.Type == MsoBulletType.msoBulletNumbered)
				{
					bf.Visible = MsoTriState.msoFalse;
				}
				else
				{
					bf.Visible = MsoTriState.msoFalse;
					bf.Type = MsoBulletType.msoBulletNumbered;
				}
			}
		}
		/// <summary>
		/// Returns whether the XML file specifies simple mode.
		/// In simple mode, only paragraphs on specific levels only can have bullets or numbering.
		/// Paragraphs on other levels become lvl with bullet or numbering, if on the previous levels antoher bullet/numbering is on.
		/// </summary>
		private bool IsSimpleMode(XmlDocument xmlDoc)
		{
			// A null document or a missing levels element both give false.
			XmlElement xLevels = (XmlElement)xmlDoc?.SelectSingleNode("/rendavo/levels");
			return xLevels?.GetAttribute("mode") == "simple";
		}
		/// <summary>
		/// Sets the indent level for a paragraph
		/// </summary>
		private void SetIndentLevel(ParagraphFormat2 pf, IndentAction action, XmlDocument xmlDoc)
		{
			// The value from firstBulletLevel falls back to 1 through the ParseInt default
			// argument.
			int firstBulletLevel = 1;
			if (xmlDoc != null)
			{
				XmlElement xLevel = (XmlElement)xmlDoc.SelectSingleNode("/rendavo/levels");
				firstBulletLevel = FileHelpers.ParseInt(xLevel.GetAttribute("firstBulletLevel"), 1);
			}
			// Levels stay within 1 to 9. Example with firstBulletLevel 2: raising from 1 to 2
			// makes the bullet unnumbered and visible, and lowering from 2 to 1 hides it because 1
			// < 2.
			if (action == IndentAction.IncreaseIndentLevel && pf.IndentLevel < 9)
			{
				pf.IndentLevel++;
				if (pf.IndentLevel == firstBulletLevel)
				{
					pf.Bullet.Type = MsoBulletType.msoBulletUnnumbered;
					pf.Bullet.Visible = MsoTriState.msoTrue;
				}
			}
			else if (action == IndentAction.DecreaseIndentLevel && pf.IndentLevel > 1)
			{
				pf.IndentLevel--;
				if (pf.IndentLevel < firstBulletLevel)
				{
					pf.Bullet.Visible = MsoTriState.msoFalse;
				}
			}
		}
		/// <summary>
		/// Adjusts bullets and numbering in XML levels considering the current style
		/// </summary>
		public static void ApplyQCW(XmlElement xLevels)
		{
			// Level 1 of the style must exist. Its bullet and numbering values are copied into
			// every level's bullet and numbering element, but only into attributes already
			// present, so the XML decides which properties the style controls.
			Styles.Style style = Styles.StyleManager.GetStyle(false);
			if (style != null && style.Levels != null && style.Levels.ContainsKey(1))
			{
				xLevels.SetAttribute("firstBulletLevel", style.FirstBulletLevel.ToString());
				if (style.Levels[1].Bullet != null)
				{
					Styles.Bullet bullet = style.Levels[1].Bullet;
					foreach (XmlElement xBullet in xLevels.SelectNodes("level/bullet"))
					{
						if (xBullet.HasAttribute("useTextFont")) xBullet.SetAttribute("useTextFont", bullet.UseTextFont ? "1" : "0");
						if (xBullet.HasAttribute("useTextColor")) xBullet.SetAttribute("useTextColor", bullet.UseTextColor ? "1" : "0");
						if (xBullet.HasAttribute("font")) xBullet.SetAttribute("font", bullet.Font);
						if (xBullet.HasAttribute("color")) xBullet.SetAttribute("color", bullet.Color);
						// Written with the invariant culture so the decimal separator does not
						// depend on the user's locale.
						if (xBullet.HasAttribute("relativeSize")) xBullet.SetAttribute("relativeSize", bullet.RelativeSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
						if (xBullet.HasAttribute("character")) xBullet.SetAttribute("character", bullet.Character.ToString());
					}
				}
				if (style.Levels[1].Numbering != null)
				{
					Styles.Numbering numbering = style.Levels[1].Numbering;
					foreach (XmlElement xNumbering in xLevels.SelectNodes("level/numbering"))
					{
						if (xNumbering.HasAttribute("useTextColor")) xNumbering.SetAttribute("useTextColor", numbering.UseTextColor ? "1" : "0");
						if (xNumbering.HasAttribute("color")) xNumbering.SetAttribute("color", numbering.Color);
						if (xNumbering.HasAttribute("relativeSize")) xNumbering.SetAttribute("relativeSize", numbering.RelativeSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
						if (xNumbering.HasAttribute("style")) xNumbering.SetAttribute("style", ((int)numbering.Style).ToString());
					}
				}
			}
		}
		/// <summary>
		/// Performs styling of the shape containing the specified text range
		/// </summary>
		public static void FormatTextFrame(Microsoft.Office.Core.TextRange2 tr, XmlDocument xmlDoc)
		{
			// ApplyQCW changes the loaded document in place before the bullets are formatted; a
			// null document skips formatting entirely.
			if (xmlDoc == null) return;
			XmlElement xLevels = (XmlElement)xmlDoc.SelectSingleNode("/rendavo/levels");
			ApplyQCW(xLevels);
			Microsoft.Office.Interop.PowerPoint.TextFrame2 tf = null;
			try
			{
				tf = tr.Parent as Microsoft.Office.Interop.PowerPoint.TextFrame2;
			}
			catch
			{
				//nop
			}
			// When the range's parent is not a TextFrame2, the frame is taken from the current
			// cell of the first selected shape's table; any failure leaves tf null and formatting
			// is skipped.
			if (tf == null)
			{
				DocumentWindow dw = null;
				Selection sel = null;
				ShapeRange shdrng = null;
				Microsoft.Office.Interop.PowerPoint.Shape shp = null;
				Microsoft.Office.Interop.PowerPoint.Table tbl = null;
				try
				{
					dw = PowerPointHelpers.PptApp.ActiveWindow;
					sel = dw.Selection;
					shdrng = sel.ShapeRange;
					shp = shdrng[1];
					tbl = shp.Table;
					tf = PowerPointHelpers.GetCurrentCell(tbl).Shape.TextFrame2;
				}
				catch
				{
					//nop
				}
				finally
				{
					if (tbl != null) Marshal.ReleaseComObject(tbl);
					if (shp != null) Marshal.ReleaseComObject(shp);
					if (shdrng != null) Marshal.ReleaseComObject(shdrng);
					if (sel != null) Marshal.ReleaseComObject(sel);
					if (dw != null) Marshal.ReleaseComObject(dw);
				}
			}
			if (tf != null)
			{
				// The whole frame's text is formatted, not only the range that was processed.
				TextRange2 tr0 = tf.TextRange;
				FormatHelpers.FormatBullets(tr0, xLevels);
				Marshal.ReleaseComObject(tr0);
				Marshal.ReleaseComObject(tf);
			}
		}

		#endregion
	}
}
